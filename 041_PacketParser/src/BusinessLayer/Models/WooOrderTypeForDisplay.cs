/*
 * Wraps a WooOrderType fixed at construction. Name translates its GetDisplay text through
 * GetTranslate each time it is read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class WooOrderTypeForDisplay
    {
        public WooOrderType Type { get; private set; }
        public string Name
        { get { return Utilities.GetTranslate(Utilities.GetDisplay(Type)); } }

        public WooOrderTypeForDisplay(WooOrderType _doc)
        {
            Type = _doc;
        }
    }
}
