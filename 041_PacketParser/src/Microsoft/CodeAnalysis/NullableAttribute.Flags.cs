namespace System.Runtime.CompilerServices
{
    internal sealed partial class NullableAttribute
    {
        /// <summary>
        /// The nullability flags the constructors store.
        /// </summary>
        public readonly byte[] NullableFlags;
    }
}
