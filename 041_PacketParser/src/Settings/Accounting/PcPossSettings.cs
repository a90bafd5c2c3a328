using PacketParser.Entities;
using System;
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    public class PcPossSettings : Serializable<PcPossSettings>
    {
        /// <summary>
        /// DefaultValue only informs serializers and designers; the property itself starts at the
        /// enum's zero value.
        /// </summary>
        [DefaultValue(EnCurreny.Rial)]
        public EnCurreny CurrencyMode { get; set; }

        /// <summary>Before a card-reader receipt, compare the bank balance shown with the amount (frmHavale).</summary>
        public bool ChBalanceBeforePay { get; set; }
    }
}
