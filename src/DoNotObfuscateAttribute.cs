using System;

// Marks a member the obfuscator must keep by name. It has no effect at run time.
[AttributeUsage(AttributeTargets.All)]
public class DoNotObfuscateAttribute : Attribute
{
}
