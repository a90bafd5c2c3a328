/*
 * Describes one tax table row for a year: a start and end date, each held as DateTime and as
 * string, a price range, a tax percentage and an initial value.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Attendance.InterFaces
{
    public interface ITaxTable : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        short Year { get; set; }
        string Description { get; set; }
        DateTime StartDateM { get; set; }
        string StartDateSh { get; set; }
        DateTime EndDateM { get; set; }
        string EndDateSh { get; set; }
        decimal FromPrice { get; set; }
        decimal ToPrice { get; set; }
        decimal TaxPercentage { get; set; }
        decimal InitialValue { get; set; }

    }
}
