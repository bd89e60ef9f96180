using System;

// Marks a prefab field that may be left empty and resolved later by its id (see AssetId).
[AttributeUsage(AttributeTargets.Field)]
public class LateAttribute : Attribute
{
}
