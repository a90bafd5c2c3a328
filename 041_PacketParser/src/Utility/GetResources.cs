using System;

namespace PacketParser.Utility
{
    /// <summary>
    /// Display texts built from stored values (sizes and dates) for the entity views.
    /// </summary>
    public static class GetResources
    {
        /// <summary>
        /// A byte count as text with its unit (B, KB, MB, GB, TB).
        /// </summary>
        public static string GetTotalyFileSize(long size) => size.ToUnit();

        /// <summary>
        /// The date in the Persian (Shamsi) calendar; dates before the calendar's range give "".
        /// </summary>
        public static string ToFarsi(this DateTime date) => Calendar.MiladiToShamsi(date);
    }
}
