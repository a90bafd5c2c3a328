/*
 * Wraps a SanadType fixed at construction. SanadTypeForDisplay translates its GetDisplay text
 * through GetTranslate on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Sanad
{
    public class SanadTypeItem
    {
        public SanadType SanadType { get; private set; }
        public string SanadTypeForDisplay
        { get { return Utilities.GetTranslate(Utilities.GetDisplay(SanadType)); } }

        public SanadTypeItem(SanadType _doc)
        {
            SanadType = _doc;
        }
    }
}
