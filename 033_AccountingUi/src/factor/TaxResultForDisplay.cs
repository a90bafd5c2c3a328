/*
 * Wraps an EnTaxResult for display, with ResultForDisplay recomputed from the stored value through
 * GetDisplay on every read.
 */
using System.Windows.Forms;
using AccountingDal;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser;

namespace AccountingUi.factor
{
    public class TaxResultForDisplay
    {
        public EnTaxResult TaxResult { get; private set; }

        public string ResultForDisplay => TaxResult.GetDisplay();

        public TaxResultForDisplay(EnTaxResult taxResult)
        {
            TaxResult = taxResult;

        }
    }
}
