/*
 * Declares an internal, module-level attribute that records one integer as Version.
 */
namespace System.Runtime.CompilerServices;

#pragma warning disable

[System.AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed class RefSafetyRulesAttribute : Attribute
{
    public readonly int Version;

    public RefSafetyRulesAttribute(int value)
    {
        Version = value;
    }
}
