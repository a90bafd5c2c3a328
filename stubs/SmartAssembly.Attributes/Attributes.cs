// Stand-in for the SmartAssembly obfuscator's marker attributes. They only mark types and members
// for the obfuscator, which is not run here, so they do nothing. A partial class may carry one on
// each of its parts, so each may be applied more than once.
using System;

namespace SmartAssembly.Attributes
{
    /// <summary>Marks a type that the obfuscator must not remove.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class DoNotPruneTypeAttribute : Attribute
    {
    }

    /// <summary>Marks a member that the obfuscator must not remove.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class DoNotPruneAttribute : Attribute
    {
    }

    /// <summary>Marks a type or member whose name the obfuscator must keep.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class DoNotObfuscateAttribute : Attribute
    {
    }
}

namespace SmartAssembly.ReportUsage
{
    /// <summary>Marks a method whose use the obfuscator's usage reporting would count.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class ReportUsageAttribute : Attribute
    {
    }
}
