/*
 * Pairs one tax bill type with readable text so the setting can be shown.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Setting
{
    public class TaxBillTypeForDisplay
    {
        public EnTaxBillType Type { get; private set; }
        /// <summary>
        /// Computed again from GetDisplay on each read.
        /// </summary>
        public string TypeForDisplay => Type.GetDisplay();

        public TaxBillTypeForDisplay(EnTaxBillType _type)
        {
            Type = _type;
        }
    }
}
