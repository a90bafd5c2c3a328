/*
 * Carries SanadNo and DateM plus an optional TafsilGuid and HesabType, all assigned once in the
 * constructor through private setters. TafsilGuid and HesabType are null unless passed.
 */
using PacketParser.Entities;
using System;

namespace EntityCache.EventArguments
{
    public class BedehiTalabEventArgs 
    {
        public BedehiTalabEventArgs(int sanadNo,DateTime date, Guid? tafsilGuid = null, HesabType? htype = null)
        {
            SanadNo = sanadNo;
            DateM = date;
            TafsilGuid = tafsilGuid;
            HesabType = htype;
        }

        public int SanadNo { get; private set; }
        public DateTime DateM { get; private set; }
        public Guid? TafsilGuid { get; private set; }
        public HesabType? HesabType { get; private set; }
    }
}
