/*
 * Event data that carries a calling-log record, a system value and a flag for whether the call
 * came from sync.
 */
using EntityCache.Business.Crm;
using PacketParser.Entities;

namespace EntityCache.EventArguments
{
    public class CallingLogEventArgs
    {
        public CallingLogBusiness Call { get; set; }

        public EnSystem System { get; set; }

        public bool IsFromSync { get; set; }
    }
}
