/*
 * Variant of the standard calculator that weights every row by the largest Enheraf in the list,
 * and charges installment profit on the full amount for every installment.
 */
using static PacketParser.Utilities;
using Serilog;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Business.Accounting.RasGiri.Calculator
{
    public class RasGiri_WithOut_Heading_Up_Calculator : RasGiriStandardCalculator
    {
        public RasGiri_WithOut_Heading_Up_Calculator(string contextGuid, List<RasGiriDetBusiness> lst) : base(contextGuid, lst)
        {
            // The base constructor has already replaced a null list with an empty one, so Any is
            // safe. An empty list gives 0, and the price-weighted average then equals this
            // maximum.
            var maxday = _lst.Any() ? _lst.Max(q=> q.Enheraf) : 0;


            foreach(var q in _lst)
            {
                q.EnherafForCalculation = maxday;
            }
        }


        public override decimal CalcTotalSood_AghsatCalculator(decimal Totalcurrency, decimal Percent, decimal Price, int repeat)
        {
            try
            {
                // Flat profit with no shrinking balance. For example, 1000, Percent 2 and repeat 3
                // give 1000 * 0.02 * 3 = 60; Price is not used.
                return Totalcurrency * (Percent / 100) * repeat;
            }
            catch (System.Exception e)
            {
                Log.Error(e, "");
                return 0;
            }


        }
    }
}
