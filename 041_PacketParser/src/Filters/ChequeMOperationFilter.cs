/*
 * Holds search criteria for cheque operations. Every member except SanadNO is nullable, so a
 * caller can leave it unset; SanadNO is a plain int and starts at 0.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    public class ChequeMOperationFilter
    {
        public Guid? ChequeGuid { get; set; }
        public ENUMCheck? LastStatus { get; set; }
        public int SanadNO { get; set; }
        public Guid? AsGuid { get; set; }
        public Document? AsType { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public short? StatusId { get; set; }
    }
}
