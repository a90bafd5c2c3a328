/*
 * Computes figures from a list of rows: a Price-weighted average of each row's
 * EnherafForCalculation, interest based on that average, and interest on a declining balance. The
 * constructor copies Enheraf and EnherafAsRas into their calculation copies on every row, and a
 * subclass constructor can overwrite these after it. Each method logs any exception, such as a
 * decimal overflow, and returns 0.
 */
using PacketParser.Entities;
using static PacketParser.Utilities;
using Serilog;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Business.Accounting.RasGiri.Calculator
{
    public class RasGiriStandardCalculator : IRasGiriBusinesCalculator
    {



        protected List<RasGiriDetBusiness> _lst;
        public string ContextGuid { private set; get; }

        public RasGiriStandardCalculator(string contextGuid, List<RasGiriDetBusiness> lst)
        {
            try
            {


                ContextGuid = contextGuid;
                // A null list becomes empty, so every method then returns 0.
                _lst = lst ?? new List<RasGiriDetBusiness>();

                foreach (var q in _lst)
                {
                    q.EnherafForCalculation = q.Enheraf;
                    q.EnherafForCalculationRas = q.EnherafAsRas;
                }


            }
            catch (System.Exception e)
            {
                Log.Error(e, "");
            }



        }


        /// <summary>
        /// Returns the weighted average truncated to int. Rows with Price 100 and value 10, and
        /// Price 300 and value 30, give (1000 + 9000) / 400 = 25. A zero total Price returns 0.
        /// </summary>
        public int CalCulateRasDaysCalculator()
        {
            try
            {

                decimal sum1 = 0 , sum2 = 0;
                if (_lst?.Any() == true)
                {


                    foreach (var q in _lst)
                    {
                        sum1 += q.Price * q.EnherafForCalculation;
                        sum2 += q.Price;
                    }
                }
                if (sum2 == 0) return 0;


                return (int)(sum1 / sum2);
            }
            catch (System.Exception e)
            {
                Log.Error(e, "");
                return 0;
            }


        }


        /// <summary>
        /// Multiplies that truncated average by the total Price and by Percent, then divides by
        /// 3000. An average of 25, a total of 400 and Percent 6 give 25 * 2400 / 3000 = 20.
        /// </summary>
        public virtual decimal CalcTotalSoodCalculator(decimal Percent)
        {
            try
            {
                decimal sum1 = 0, sum2 = 0;
                var day = 0;

                if (_lst?.Any() == true)
                {


                    foreach (var q in _lst)
                    {
                        sum1 += q.Price * q.EnherafForCalculation;
                        sum2 += q.Price;
                    }
                }
                if (sum2 == 0) day = 0;
                else day = (int)(sum1 / sum2);




                return day * (sum2 * Percent) / 3000;
            }
            catch (System.Exception e)
            {
                Log.Error(e, "");
                return 0;
            }


        }

        /// <summary>
        /// Adds Percent/100 of the remaining balance for each of repeat steps, lowering the balance
        /// by Price after each step. For example, 1000 at 10 with Price 300 and repeat 3 gives 100
        /// + 70 + 40 = 210. A repeat of zero or less returns 0.
        /// </summary>
        public virtual decimal CalcTotalSood_AghsatCalculator(decimal Totalcurrency , decimal Percent, decimal Price, int repeat)
        {
            try
            {

                decimal sum1 = 0, sum2 = 0;
                Percent = Percent / 100;
                for (; repeat > 0; repeat -= 1)
                {
                    sum1 = Totalcurrency * Percent;
                    sum2 = sum2 + sum1;
                    Totalcurrency -= Price;
                }
                return sum2;
            }
            catch (System.Exception e)
            {
                Log.Error(e, "");
                return 0;
            }

        }


    }
}
