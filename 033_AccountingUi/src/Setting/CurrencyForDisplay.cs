/*
 * Pairs one currency value with readable text so the setting can be shown by name.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Setting
{
    public class CurrencyForDisplay
    {
        public EnCurreny Currency { get; private set; }
        /// <summary>
        /// Computed again from GetDisplay on each read.
        /// </summary>
        public string CurrencyName => Currency.GetDisplay();

        public CurrencyForDisplay(EnCurreny _currency)
        {
            Currency = _currency;
        }
    }
}
