/*
 * Report variant of TafsilNumberBusiness that adds a display Name and a CallIcon read from
 * ImageResourceManager.Telephone.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache.Business.Accounting;
using Newtonsoft.Json;
using EntityCache.Utilities;

namespace EntityCache.Business.Accounting
{
    public class TafsilNumberReportBusiness : TafsilNumberBusiness
    {
        public string Name { get; set; }
        public byte[] CallIcon { get { return ImageResourceManager.Telephone; } }
        public TafsilNumberReportBusiness(string contextGuid) : base(contextGuid)
        {
        }
    }
}
