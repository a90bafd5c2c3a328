/*
 * Pairs a Guid with a short ordinal, so the ordinal ranges from -32768 to 32767.
 */
using System;

namespace PacketParser.Records.Products
{
    public record ChangeOrdinalRecord
    {
        public Guid Guid { get; private set; }

        public short Ordinal { get; private set; }

        /// <summary>
        /// The private setters mean that only this constructor can assign both values.
        /// </summary>
        public ChangeOrdinalRecord(Guid guid, short ordinal)
        {
            Guid = guid;
            Ordinal = ordinal;
        }
    }
}
