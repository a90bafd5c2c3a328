/*
 * Adds a settable context id to the web error log entity, set from the constructor argument.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business
{
    public class ErrorLogBusiness : WebErrorLog, IHasContext
    {
        public override sealed string ContextGuid { get; set; }

        public ErrorLogBusiness(string context)
        {
            ContextGuid = context;
        }
    }
}
