/*
 * Holds the same request and response fields as WebTaxClientReportRequest plus a RequestGuid. It
 * has no display helpers, so serializing it writes only these stored values.
 */
using System;

namespace PacketParser.Entities.Accounting.TaxService
{
    public class WebTaxClientRequestQueueModel
    {
        public Guid RequestGuid { get; set; }
        public short DepId { get; set; }
        public int UserId { get; set; }
        public string TaxClinetId { get; set; }
        public string SenderId { get; set; }
        public EntityPart RequestType { get; set; }
        public string RequestBody { get; set; }
        public Guid? OrderGuid { get; set; }
        public ServerStatusForClient ResponseSt { get; set; }
        public string ResponseBody { get; set; }
        public DateTime InsertTime { get; set; }
        public DateTime? ResponseDate { get; set; }
        public DateTime Modified { get; set; }
    }
}
