/*
 * Base for frame fields. Each field carries a name, a width and an Order, and Order alone decides
 * both where the field lands when a message sorts its fields and whether two fields count as the
 * same.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal abstract class MessageBuilder : IComparer<MessageBuilder>, IEquatable<MessageBuilder>
    {
        public abstract int Length { get; }

        public int MaxLength { get; set; }

        public string Name { get; set; }

        public int Order { get; set; }

        #region *** Constructor ***
        protected MessageBuilder() { }
        #endregion

        #region ***Methods***

        public int Compare(MessageBuilder x, MessageBuilder y)
        {
            return x.Order.CompareTo(y.Order);
        }

        /// <summary>
        /// List.Contains uses this, so AddToFrame treats any field with an already present Order as
        /// a duplicate and skips it.
        /// </summary>
        public bool Equals(MessageBuilder other)
        {
            return Order.Equals(other.Order);
        }

        #endregion
    }
}
