using System;
using System.Collections.Generic;

namespace PacketParser.Entities.Filters
{
    /// <summary>
    /// Filter of an account turnover report. Null or empty members do not filter; MaxCount null
    /// returns every row.
    /// </summary>
    public class GardeshTafsiliFilter
    {
        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
        public Guid? KolGuid { get; set; }
        public List<Guid> MoeinGuids { get; set; }
        public Guid? TafsilGuid { get; set; }
        /// <summary>The department whose account tree the server reads the turnover from (050 DalTurnover).</summary>
        public short DepId { get; set; }
        public Guid? TafsilGuid2 { get; set; }
        public Guid? TafsilGuid3 { get; set; }
        public Guid? TafsilGuid4 { get; set; }
        public Guid? CashierGuid { get; set; }
        public int? MaxCount { get; set; }
        /// <summary>
        /// Recalculates the interest rows while reading.
        /// </summary>
        public bool IsLoadSood { get; set; }
        public bool IsLoadTafsilName { get; set; }

        /// <summary>
        /// The execute-query request that asks the accounting side for this turnover; the answer is
        /// matched to it by its new PacketReferenceId.
        /// </summary>
        public static PacketParser.EventArgs.ExecuteQueryRequestEventArgs GetPacket(GardeshTafsiliFilter filter)
            => new PacketParser.EventArgs.ExecuteQueryRequestEventArgs
            {
                Type = PacketType.GardeshTafsili,
                JsonRequest = Json.ToStringJson(filter ?? new GardeshTafsiliFilter()),
                PacketReferenceId = Guid.NewGuid()
            };
    }
}
