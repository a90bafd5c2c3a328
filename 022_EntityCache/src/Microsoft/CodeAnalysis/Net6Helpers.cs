/*
 * Defines internal EmbeddedAttribute and NullableAttribute in their framework namespaces so the
 * assembly can name these types itself. Both allow one use per target and are not inherited;
 * NullableAttribute keeps its flags as a byte array.
 */
using System;

namespace Microsoft.CodeAnalysis
{
	[EmbeddedAttribute]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
	internal sealed class EmbeddedAttribute : Attribute
	{
	}
}
namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
	internal sealed class NullableAttribute : Attribute
	{
		public readonly byte[] NullableFlags;

		public NullableAttribute(byte flag)
		{
			// A single flag is wrapped into a one-element array, so NullableFlags is an array for
			// either constructor.
			this.NullableFlags = new byte[1] { flag };
		}

		public NullableAttribute(byte[] flags)
		{
			this.NullableFlags = flags;
		}
	}
}
