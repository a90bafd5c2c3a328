/*
 * Declares an internal attribute that stores flags as a byte array and can be applied once to
 * classes, events, properties, fields, parameters, return values and generic parameters.
 */
namespace System.Runtime.CompilerServices;

#pragma warning disable

[System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
internal sealed class NullableAttribute : Attribute
{
    public readonly byte[] NullableFlags;

    /// <summary>
    /// A single flag is wrapped in a one-element array, so both constructors expose it through
    /// NullableFlags.
    /// </summary>
    public NullableAttribute(byte value)
    {
        NullableFlags = new byte[] { value };
    }

    public NullableAttribute(byte[] value)
    {
        NullableFlags = value;
    }
}
