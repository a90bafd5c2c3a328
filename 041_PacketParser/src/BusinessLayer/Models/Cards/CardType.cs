/*
 * Wraps an EnCardType set once by the constructor. TypeName passes its display text through
 * Utilities.GetTranslate on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Cards
{
    public class CardType
    {
        public EnCardType Type { get; set; }

        public string TypeName => Utilities.GetTranslate(Utilities.GetDisplay(Type));

        public CardType(EnCardType _type)
        {
            Type = _type;
        }
    }
}
