/*
 * Internal definitions of three attributes in System.Runtime.CompilerServices that C# uses to
 * record nullable annotations and ref safety rules in metadata. Each constructor only stores its
 * arguments.
 */
namespace System.Runtime.CompilerServices
{
    [System.AttributeUsageAttribute(System.AttributeTargets.Class | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue | System.AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        public NullableAttribute(byte flag)
        {
            // A single flag is wrapped in a one-element array, so both constructors expose
            // NullableFlags in the same shape.
            NullableFlags = new byte[] { flag };
        }
        public NullableAttribute(byte[] flags)
        {
            // The array is stored by reference, so later changes the caller makes to it show
            // through NullableFlags.
            NullableFlags = flags;
        }
    }

    [System.AttributeUsageAttribute(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Method | System.AttributeTargets.Interface | System.AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }

    [AttributeUsageAttribute(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int version)
        {
            // Records which version of the ref safety rules applies to the module.
            Version = version;
        }
    }
}
