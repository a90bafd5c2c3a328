/*
 * Wraps an EnRasGiriType fixed at construction. TypeForDisplay translates its display text via
 * GetDisplay and GetTranslate on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.RaasGiri
{
    public class RasGiriTypeForDisplay
    {
        public EnRasGiriType Type { get; private set; }
        public string TypeForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(Type)); } }

        public RasGiriTypeForDisplay(EnRasGiriType _type)
        {
            Type = _type;
        }
    }
}
