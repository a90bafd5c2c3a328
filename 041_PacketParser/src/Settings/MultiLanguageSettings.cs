/*
 * Number-format and currency settings: digits after the decimal point (0), a rounding digit count
 * (3) and a currency unit label.
 */
using PacketParser.Entities;
using System.ComponentModel;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        #region MultiLanguageSettings

        public class MultiLanguageSettings : Serializable<MultiLanguageSettings>
        {
            /// <summary>
            /// No initializer is needed here, because 0 is already the default for short.
            /// </summary>
            [DefaultValue((short)0)]
            public short DigitAfterPoint { get; set; }
            [DefaultValue((short)3)]
            public short DigitForRound { get; set; } = 3;
            [DefaultValue("ریال")]
            public string CurrencyUnit { get; set; } = "ریال";
        }

        #endregion MultiLanguageSettings
    }
}
