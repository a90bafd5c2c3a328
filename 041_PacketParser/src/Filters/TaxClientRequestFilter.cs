using PacketParser.Entities;
using System;

namespace PacketParser.Filters
{
    /// <summary>
    /// Filter of the tax requests clients sent through the server. Null members do not filter;
    /// the dates bound the insert time.
    /// </summary>
    public class TaxClientRequestFilter
    {
        public short? DepId { get; set; }
        public int? UserId { get; set; }
        public string TaxClinetId { get; set; }
        public Guid? OrderGuid { get; set; }
        public EntityPart? RequestType { get; set; }
        public ServerStatusForClient? ResponseSt { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }
}
