/*
 * Wraps an EnTax from the constructor. TaxForDisplay is its untranslated Utilities.GetDisplay
 * text.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class TaxTypeForDisplay
    {
        public EnTax TaxType { get; set; }

        public string TaxForDisplay => Utilities.GetDisplay(TaxType);

        public TaxTypeForDisplay(EnTax tax)
        {
            TaxType = tax;
        }
    }
}
