/*
 * Declares an internal, non-inherited attribute holding one byte flag, applicable once to classes,
 * methods, structs, interfaces and delegates.
 */
namespace System.Runtime.CompilerServices;

#pragma warning disable

[System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
internal sealed class NullableContextAttribute : Attribute
{
    public readonly byte Flag;

    public NullableContextAttribute(byte value)
    {
        Flag = value;
    }
}
