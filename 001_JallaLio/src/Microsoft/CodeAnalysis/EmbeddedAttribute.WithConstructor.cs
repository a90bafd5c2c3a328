/*
 * Declares an empty internal sealed attribute with a parameterless constructor.
 */
using System;
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}
