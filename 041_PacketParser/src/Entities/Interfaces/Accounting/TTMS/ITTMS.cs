/*
 * Declares a TTMS record with a file path, date, an EnSeason Priod, a short Year and a short
 * State.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.TTMS
{
    public interface ITTMS:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        string FilePath { get; set; }
        DateTime DateM { get; set; }
        EnSeason Priod { get; set; }
        Int16 Year { get; set; }
        short State { get; set; }
    }
}
