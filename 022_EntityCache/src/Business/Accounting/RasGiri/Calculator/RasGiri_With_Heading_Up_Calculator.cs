using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Business.Accounting.RasGiri.Calculator
{
    /// <summary>
    /// Calculator that charges interest on the full amount for every installment instead of on a
    /// reducing balance.
    /// </summary>
    public class RasGiri_With_Heading_Up_Calculator : RasGiriStandardCalculator
    {
        #region constructor
        public RasGiri_With_Heading_Up_Calculator(string contextGuid, List<RasGiriDetBusiness> lst) : base(contextGuid, lst)
        {
            // Every row takes the largest Enheraf in the list so all installments are calculated
            // with one common value. Max throws on an empty list, so a null or empty list is
            // skipped.
            if (lst == null || lst.Count == 0) return;
            var enheraf = lst.Max(q => q.Enheraf);
            foreach (var item in lst)
            {
                item.EnherafForCalculation = enheraf;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// محاسبه مبلغ سود اقساطی
        /// </summary>
        /// <param name="Totalcurrency">مبلغ کل قابل محاسبه سود</param>
        /// <param name="Percent">درصد سود</param>
        /// <param name="Price">مبلغ قسط</param>
        /// <param name="repeat">تعداد اقساط</param>
        /// <returns></returns>
        public override decimal CalcTotalSood_AghsatCalculator(decimal Totalcurrency, decimal Percent, decimal Price, int repeat)
        {
            try
            {
                // Flat interest: e.g. 1,000,000 at 2 percent over 12 installments gives 1,000,000
                // × 0.02 × 12 = 240,000. Price is not used here.
                return Totalcurrency * (Percent / 100) * repeat;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Any failure, such as overflow, is logged and yields zero interest instead of
                // throwing.
                return decimal.Zero;
            }
        }

        #endregion
    }
}
