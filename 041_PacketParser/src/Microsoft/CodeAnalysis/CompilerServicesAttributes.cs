namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that a reference to an embedded declaration is being generated.
    /// </summary>
    internal sealed partial class EmbeddedAttribute : global::System.Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Holds nullability metadata flags.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class |
            AttributeTargets.Event | AttributeTargets.Field |
            AttributeTargets.GenericParameter | AttributeTargets.Parameter |
            AttributeTargets.Property | AttributeTargets.ReturnValue,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// A single flag is stored as a one-element array so both constructors fill NullableFlags
        /// the same way.
        /// </summary>
        public NullableAttribute(byte a)
        {
            NullableFlags = new byte[] { a };
        }
        public NullableAttribute(byte[] a)
        {
            // The array is stored as given, not copied.
            NullableFlags = a;
        }
    }
    /// <summary>
    /// Reserved to be used by the compiler for tracking metadata.
    /// This class should not be used by developers in source code.
    /// </summary>
    internal sealed class IsReadOnlyAttribute : Attribute { }
}
