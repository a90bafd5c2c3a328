/*
 * Pairs a currency value, fixed at construction, with a display name computed from it.
 */
using PacketParser.Entities;

namespace AccountingUi.Setting.Setting.Classes
{
    public class CurrencyForDisplay
    {
        public EnCurreny Currency { get; private set; }

        public string CurrencyName
        {
            get
            {
                // Recomputed on each read: the result of GetDisplay is passed through
                // GetTranslate.
                return PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(Currency));
            }
        }
        public CurrencyForDisplay(EnCurreny _currency)
        {
            Currency = _currency;
        }
    }
}
