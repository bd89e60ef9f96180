using System;

/// <summary>
/// Marks a prefab field that may be left empty and resolved later by its id (see AssetId).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class LateAttribute : Attribute
{
}
