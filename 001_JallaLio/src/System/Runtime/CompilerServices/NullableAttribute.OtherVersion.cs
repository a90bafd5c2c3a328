/*
 * Defines an attribute that carries nullability flags as a byte array for classes, fields,
 * parameters, properties, return values, events and generic parameters.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte[] args)
        {
            NullableFlags = args;
        }
        /// <summary>
        /// The single-byte form wraps its argument in a one-element array.
        /// </summary>
        public NullableAttribute(byte arg)
        {
            NullableFlags = new[] { arg };
        }
    }
}
