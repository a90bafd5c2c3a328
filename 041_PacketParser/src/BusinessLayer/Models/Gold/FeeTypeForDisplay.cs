/*
 * Wraps an EnFeeType fixed by the constructor, since the setter is private. TypeForDisplay is its
 * translated display text.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Gold
{
    public class FeeTypeForDisplay
    {
        public EnFeeType Type { get; private set; }
        public string TypeForDisplay => Utilities.GetTranslate(Utilities.GetDisplay(Type));

        public FeeTypeForDisplay(EnFeeType type)
        {
            Type = type;
        }
    }
}
