/*
 * Wraps an EntityPart as RequestType. Its display text comes from GetDisplay only, with no
 * GetTranslate step.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Tax
{
    public class RequestTypeDisplay
    {
        public EntityPart RequestType { get; set; }

        public string RequestTypeForDisplay
        { get { return PacketParser.Utilities.GetDisplay(RequestType); } }

        public RequestTypeDisplay(EntityPart requesttype)
        {
            RequestType = requesttype;
        }
    }
}
