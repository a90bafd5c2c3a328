/*
 * Declares four attribute types. Each is nested in a static class and holds one readonly value set
 * by its constructor: one short order and three strings.
 */
using System;
namespace PacketParser
{
    public static class OrdinalAttribute
    {
        public class Ordinal : Attribute
        {
            public readonly short Order;

            public Ordinal(short order)
            {
                Order = order;
            }
        }
    }

    public static class GetValueOrdinal
    {
        /// <summary>
        /// This type shares the name Ordinal with OrdinalAttribute.Ordinal, so code must qualify it
        /// by its outer class. None of the four declares AttributeUsage, so the language defaults
        /// apply.
        /// </summary>
        public class Ordinal : Attribute
        {
            public readonly string Value;

            public Ordinal(string value)
            {
                Value = value;
            }
        }
    }

    public static class IdentityAttribute
    {
        public class IdentityValue : Attribute
        {
            public readonly string Value;

            public IdentityValue(string value)
            {
                Value = value;
            }
        }
    }

    public static class DescriptionAttAttribute
    {
        public class DescriptionAtt : Attribute
        {
            public readonly string Text;

            public DescriptionAtt(string text)
            {
                this.Text = text;
            }
        }
    }
}
