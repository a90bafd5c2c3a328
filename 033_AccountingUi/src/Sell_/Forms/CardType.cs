/*
 * Wraps a card type enum value together with a name that GetDisplay computes from it.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Sell_.Forms
{
    public class CardType
    {
        public EnCardType Type { get; set; }
        /// <summary>
        /// Recomputed on every read, so it follows later changes to Type.
        /// </summary>
        public string TypeName => Type.GetDisplay();
        public CardType(EnCardType _type)
        {
            this.Type = _type;
        }

    }
}
