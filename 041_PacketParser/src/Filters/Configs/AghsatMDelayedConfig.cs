using System;

namespace PacketParser.Filters.Configs
{
    /// <summary>
    /// Options of the delayed-instalment report: instalments overdue up to MaxDelayDayCount days at
    /// DateM, with PenaltyPercent applied; TafsilGuid narrows it to one account when set.
    /// </summary>
    public class AghsatMDelayedConfig
    {
        public int MaxDelayDayCount { get; set; }

        public DateTime DateM { get; set; } = DateTime.Now;

        public decimal PenaltyPercent { get; set; }

        public bool IsLoadAllPenalties { get; set; }

        public Guid? TafsilGuid { get; set; }
    }
}
