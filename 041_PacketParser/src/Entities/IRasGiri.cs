/*
 * Describes a RasGiri record with a title, a date, a base date, day and record counts, Sood
 * amounts, a total, and links to a tafsil account and a sanad of a given SanadSt.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IRasGiri : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Title { get; set; }
        string Description { get; set; }
        DateTime DateM { get; set; }
        DateTime BaseDateM { get; set; }

        /// <summary>
        /// BaseDateSh is get-only, while BaseDateM beside it is settable.
        /// </summary>
        string BaseDateSh { get; }

        int DayCount { get; set; }
        int RecordCount { get; set; }
        decimal Sood_Mounthly { get; set; }
        decimal Sood_Total { get; set; }
        decimal Sood_Percent { get; set; }
        decimal Total_Sum { get; set; }
        Guid TafsilGuid { get; set; }
        Guid SanadGuid { get; set; }
        SanadSt SanadType { get; set; }
    }
}
