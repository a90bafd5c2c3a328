/*
 * Wraps an EnCurreny value for display, where CurrencyName is recomputed from Currency through
 * GetDisplay on every read.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Setting.Setting.Classes
{
    public class CurrencyForDisplay
    {
        #region Properties

        public EnCurreny Currency { get; private set; }
        public string CurrencyName => Currency.GetDisplay();

        #endregion Properties

        #region Constructor

        public CurrencyForDisplay(EnCurreny _currency)
        {
            Currency = _currency;
        }

        #endregion Constructor
    }
}
