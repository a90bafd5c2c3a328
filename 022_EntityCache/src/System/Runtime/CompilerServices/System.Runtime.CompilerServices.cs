namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates the attributed type is to be synthesized by compiler in some way for .net framework 4.61.
    /// </summary>
    /// <remarks>
    /// In .net framework 4.8 currently you can NOT build a net standard 2.1 dll package or the compile will fail.
    /// The dll will requires net standard 2.1 compiler supports. One of the exception is a missing class named 'System.Runtime.CompilerServices.RefSafetyRulesAttribute'.
    /// In .net standard 2.1 or .net core 3.0 sdk, the compiler will include this missing class into the generated code on compile. So it will not cause compile failed.
    /// This file demonstrates an workaround to make .net framework 4.8 or lower compiler supports net standard 2.1 or higher.
    /// </remarks>
    [global::System.AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    sealed class RefSafetyRulesAttribute : global::System.Attribute
    {
        /// <summary>
        /// The ref safety rules version.
        /// </summary>
        public readonly int Version;

        /// <summary>
        /// Initializes a new instance of the <see cref="RefSafetyRulesAttribute"/> class.
        /// </summary>
        /// <param name="a">The ref safety rules version.</param>
        public RefSafetyRulesAttribute(int a) => Version = a;
    }
}
