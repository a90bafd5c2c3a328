/*
 * Wraps an EnTaxResult fixed at construction. ResultForDisplay is computed on each read by passing
 * the GetDisplay text through GetTranslate.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Tax
{
    public class TaxResultForDisplay
    {
        public EnTaxResult TaxResult { get; private set; }
        public string ResultForDisplay
        {
            get
            {
                return Utilities.GetTranslate(Utilities.GetDisplay(TaxResult));
            }
        }

        public TaxResultForDisplay(EnTaxResult taxResult)
        {
            TaxResult = taxResult;
        }
    }
}
