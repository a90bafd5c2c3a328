/*
 * Variant of the standard calculator that gives every row the largest Enheraf in the list, so the
 * weighted average becomes that maximum. Its installment interest is Percent of the full amount
 * for each installment, ignoring Price: 1000 at 10 over 3 installments gives 300.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;

namespace EntityCache.Business.Accounting.RasGiri.Calculator
{
    public class RasGiri_With_Heading_Up_Calculator : RasGiriStandardCalculator
    {
        #region Implementation of IRasGiriBusinesCalculator

        public RasGiri_With_Heading_Up_Calculator(string contextGuid, List<RasGiriDetBusiness> lst) : base(contextGuid, lst)
        {
            // The base constructor has already turned a null list into an empty one; this check
            // only keeps Max from throwing on an empty list.
            if (_lst.Any())
            {
                var lstMax = _lst.Max(q => q.Enheraf);
                foreach (var item in _lst)
                {
                    item.EnherafForCalculation = lstMax;
                }
            }
        }

        public override decimal CalcTotalSood_AghsatCalculator(decimal Totalcurrency, decimal Percent, decimal Price, int repeat)
        {
            try
            {
                return Totalcurrency * (Percent / 100) * repeat;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0M;
            }
        }

        #endregion

    }
}
