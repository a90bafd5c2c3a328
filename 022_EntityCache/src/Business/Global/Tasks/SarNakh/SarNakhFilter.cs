using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace EntityCache.Business.Global.Tasks.SarNakh
{
    /// <summary>
    /// Price-list tasks; a null or empty member leaves its criterion unset.
    /// </summary>
    public class SarNakhFilter
    {
        public Guid? CashierGuid { get; set; }
        public Guid? IntroductionGuid { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public bool? Status { get; set; }
        public short? StatusId { get; set; }
    }
}
