/*
 * Computes price-weighted day averages and profit figures over a list of RasGiriDetBusiness rows.
 * The constructor copies each row's Enheraf and EnherafAsRas into working fields. The calculations
 * read only EnherafForCalculation, so subclasses can overwrite that field after the base
 * constructor runs. Each calculation logs any exception and returns zero instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;

namespace EntityCache.Business.Accounting.RasGiri.Calculator
{
    public class RasGiriStandardCalculator : IRasGiriBusinesCalculator
    {
        protected List<RasGiriDetBusiness> _lst;

        public string ContextGuid { get; private set; }

        public RasGiriStandardCalculator(string contextGuid, List<RasGiriDetBusiness> lst)
        {
            try
            {
                this.ContextGuid = contextGuid;
                // A null list becomes empty, so _lst is never null after construction and
                // subclasses can use it directly.
                this._lst = lst ?? new List<RasGiriDetBusiness>();
                foreach (var item in this._lst)
                {
                    item.EnherafForCalculation = item.Enheraf;
                    item.EnherafForCalculationRas = item.EnherafAsRas;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Implementation of IRasGiriBusinesCalculator

        /// <summary>
        /// محاسبه میزان محاسبه رس به روز بر اساس ریز ردیف های فعلی
        /// </summary>
        public int CalCulateRasDaysCalculator()
        {
            try
            {
                decimal total = 0M;
                decimal totalPrice = 0M;

                if (_lst?.Any() == true)
                {
                    foreach (var item in this._lst)
                    {
                        total += item.Price * item.EnherafForCalculation;
                        totalPrice += item.Price;
                    }
                }

                // Weighted average truncated to whole days. For example, rows of price 100 at 10
                // days and 300 at 30 days give (1000 + 9000) / 400 = 25. An empty list or a zero
                // price total returns 0 rather than dividing by zero.
                return totalPrice == 0 ? 0 : (int)(total / totalPrice);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0;
            }
        }
        /// <summary>
        /// محاسبه میزان سبد خرید
        /// </summary>
        public virtual decimal CalcTotalSoodCalculator(decimal Percent)
        {
            try
            {
                decimal total = 0M;
                decimal totalPrice = 0M;
                int RasDays = 0;
                if (_lst?.Any() == true)
                {
                    foreach (var item in this._lst)
                    {
                        total += item.Price * item.EnherafForCalculation;
                        totalPrice += item.Price;
                    }

                }

                if (totalPrice == 0)
                {
                    RasDays = 0;
                }
                else
                {
                    RasDays = (int)(total / totalPrice);
                }


                // Uses the same truncated average as CalCulateRasDaysCalculator. For example, an
                // average of 25 days, totalPrice 400 and Percent 3 give 25 * 1200 / 3000 = 10.
                return (decimal)RasDays * (totalPrice * Percent) / 3000;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0M;
            }
        }
        /// <summary>
        /// برای محاسبه موارد فروش اقساطی
        /// </summary>
        /// <param name="Totalcurrency">جمع موجودی</param>
        /// <param name="Percent">درصد</param>
        /// <param name="Price">مبلغ هر قسط</param>
        /// <param name="repeat">دفعات</param>
        public virtual decimal CalcTotalSood_AghsatCalculator(decimal Totalcurrency, decimal Percent, decimal Price, int repeat)
        {
            try
            {
                decimal Sood = 0M;
                decimal TotalSood = 0M;
                // Percent arrives as a whole number and is turned into a fraction. Profit is then
                // taken on a balance that shrinks by Price each round. For example, 1000, Percent
                // 2, Price 300 and repeat 3 give 20 + 14 + 8 = 42. A repeat of zero or less
                // returns 0.
                Percent = Percent / 100;
                for (int i = 0; i < repeat; i++)//تعداد تکرار اقساط
                {
                    //محاسبه میزان سود 
                    Sood = (decimal)Totalcurrency * Percent;

                    //محاسبه جمع میزان سود 
                    TotalSood += (decimal)Sood;

                    //کسر قیمت قسط از جمع سبد خرید تاریخ چک , در مرحله بعد چک
                    Totalcurrency -= Price;

                }

                return TotalSood;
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
