/*
 * Wraps an EnKardexSearchType and exposes it as Utilities.GetDisplay text passed through
 * Utilities.GetTranslate on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Kardex
{
    public class KardexSearchTypeForDisplay
    {
        public EnKardexSearchType Type { get; set; }
        public string TypeForDisplay => Utilities.GetTranslate(Utilities.GetDisplay(Type));

        public KardexSearchTypeForDisplay(EnKardexSearchType type)
        {
            Type = type;
        }
    }
}
