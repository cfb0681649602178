using System;

/// <summary>
/// Marks a field that a debug view may show. It changes nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ShowInDebugAttribute : Attribute
{
}
