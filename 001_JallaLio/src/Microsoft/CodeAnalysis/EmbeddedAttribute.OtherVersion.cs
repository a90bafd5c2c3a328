/*
 * Declares an empty, internal, sealed attribute class named EmbeddedAttribute.
 */
namespace Microsoft.CodeAnalysis
{
    using System;

    internal sealed class EmbeddedAttribute : Attribute { }
}
