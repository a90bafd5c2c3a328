using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.MessageData;
using PacketParser.MessageData.Users;
using EntityCache.Business.Users;
using EntityCache.Business.Accounting;
using EntityCache.Business.Tasks;
using Newtonsoft.Json;
using PacketParser.MessageData.Accounting;
using EntityCache.Utilities;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Report row over the base number data; Name is the only added state, and every row shares the
    /// same telephone image.
    /// </summary>
    public class TafsilNumberReportBusiness : TafsilNumberBusiness
    {
        public string Name { get; set; }
        public byte[] CallIcon { get { return ImageResourceManager.Telephone; } }
        public TafsilNumberReportBusiness(string contextGuid) : base(contextGuid)
        {
        }
    }
}
