/*
 * Wraps a SanadSt status fixed at construction. SanadStatusForDisplay is its GetDisplay text
 * translated through GetTranslate on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Sanad
{
    public class SanadStatusItem
    {
        public SanadSt SanadStatus { get; private set; }
        public string SanadStatusForDisplay
        { get { return Utilities.GetTranslate(Utilities.GetDisplay(SanadStatus)); } }

        public SanadStatusItem(SanadSt _doc)
        {
            SanadStatus = _doc;
        }
    }
}
