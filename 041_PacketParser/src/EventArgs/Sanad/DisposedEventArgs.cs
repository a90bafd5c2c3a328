/*
 * Event data carrying the EnSystem value that raised the event; a derived type adds a detail guid
 * with its old and new ordinal. All values are set once in the constructors and cannot be changed
 * from outside afterwards.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.EventArgs.Sanad
{
    public class DisposedEventArgs : System.EventArgs
    {
        public EnSystem System { get; private set; }

        public DisposedEventArgs(EnSystem system)
        {
            System = system;
        }
    }

    public class OrdinalChangedEventArgs : DisposedEventArgs
    {
        public Guid DetailGuid { get; private set; }
        public int OldOrdinal { get; private set; }
        public int NewOrdinal { get; private set; }

        public OrdinalChangedEventArgs(int oldOrdinal, int newOrdinal, Guid detailGuid, EnSystem system) : base(system)
        {
            OldOrdinal = oldOrdinal;
            NewOrdinal = newOrdinal;
            DetailGuid = detailGuid;
        }
    }
}
