/*
 * Builds one settlement row per party (tafsil) from sales orders and receptions. GetAll gathers
 * the distinct tafsil guids from both inputs, filters each input by guid and passes the filtered
 * lists to the private constructor. The constructor sums them into per-party totals. Both methods
 * log and swallow exceptions, so a failure leaves default values in a row, or a null result from
 * GetAll.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks.Dataflow;

namespace EntityCache.Business.Accounting.TozieList
{
  public  class TozieListTasvieReportBusiness
    {
        /// <summary>
        /// Null lists are allowed and yield empty-id and zero totals; if a step throws, every later
        /// property keeps its default.
        /// </summary>
        private TozieListTasvieReportBusiness(string contextGuid,  Guid tafsilGuid, List<ReceptionReportBusiness> recipts, List<OrderReportBusiness> orders   )
        {
            try
            {
                this.TafsilGuid = tafsilGuid;
                // Falls back to an empty name when the lookup returns null.
                this.TafsilName = EntityCache.Business.Accounting.TafsilBusiness.Get(contextGuid,this.TafsilGuid)?.Name ?? "";

                //فروش
                this.SellId2List = orders ?.Where(q => q.FactorType == Document.Sell)?.Select(q => q.Id2)?.ToList(); 

                // Only orders typed Sell count here; orders of other FactorTypes are skipped by
                // every sum except the BackSell ones.
                this.SellSum = orders?.Where(q => q.FactorType == Document.Sell)?.Sum(q => q.TotalSum) ?? decimal.Zero;
                this.SellDiscount = orders?.Where(q => q.FactorType == Document.Sell)?.Sum(q => q.Discount) ?? decimal.Zero;


                //برگشت فروش
                this.BackSellId2List = orders?.Where(q => q.FactorType == Document.BackSell)?.Select(q => q.Id2)?.ToList();
                this.BackSellSum = orders?.Where(q => q.FactorType == Document.BackSell)?.Sum(q => q.TotalSum) ?? decimal.Zero;


                //جمع کل دریافت  های این مشتری در این بازه
                this.ReceptionId2List = recipts?.Select(q => q.Id2)?.ToList();

                // Each reception total is summed separately per payment kind, so ReceptionSum is
                // read from the data, not computed from the four parts.
                this.ReceptionSum = recipts != null ? (recipts.Sum(p => p.Sum)) : decimal.Zero;
                this.ReceptionSumNaghd = recipts != null ? (recipts.Sum(q => q.SumNaghd)) : decimal.Zero;
                this.ReceptionSumHavale = recipts != null ? (recipts.Sum(q => q.SumHavale)) : decimal.Zero;
                this.ReceptionSumCheck = recipts != null ? (recipts.Sum(q => q.SumChequeSh)) : decimal.Zero;
                this.ReceptionSumEnteghal = recipts != null ? (recipts.Sum(q => q.SumEnteghal)) : decimal.Zero;


                

            }
            catch (Exception exc)
            { Log.Error(exc, ""); }
        }

       

        public Guid TafsilGuid { get; private set; }
        public string TafsilName { get; set; }

        public List<int> SellId2List { get; private set; } 
        /// <summary>
        /// For ids 3 and 7 this yields "3,7".
        /// </summary>
        public string SellId2Str { get { return string.Join(",", this.SellId2List); } }


        public decimal SellSum { get; private set; } 
        public decimal SellDiscount { get; private set; } 



        //برگشت فروش
        public List<int> BackSellId2List { get; private set; } 
        public string BackSellId2Str { get { return string.Join(",", this.BackSellId2List); } }


        public decimal BackSellSum { get; private set; } 



        public List<int> ReceptionId2List { get; private set; } 
        public string ReceptionId2Str { get { return string.Join(",", this.ReceptionId2List); } }
         

        public decimal ReceptionSum { get; private set; } 
        public decimal ReceptionSumNaghd { get; private set; }
        public decimal ReceptionSumHavale { get; private set; }
        public decimal ReceptionSumCheck { get; private set; } 
        public decimal ReceptionSumEnteghal { get; private set; }


        /// <summary>
        /// Discount is not subtracted. Sell 1000, receptions 600 and back-sell 100 give 1000 - 600
        /// - 100 = 300.
        /// </summary>
        public decimal Motalebat => this.SellSum - this.ReceptionSum - this.BackSellSum;

        public static List<TozieListTasvieReportBusiness> GetAll(string contextGuid,IEnumerable<ReceptionReportBusiness> recipts, IEnumerable<OrderReportBusiness> orders   )
        {

            List<TozieListTasvieReportBusiness> reslut = null;

            try
            {


                // A party appears once per order or reception, so this list holds duplicates until
                // Distinct below.
                List<Guid> tafsilsGuid = orders?.Select(p => p.TafsilGuid)?.ToList() ?? new List<Guid>();
                tafsilsGuid.AddRange(recipts?.Select(p => p.TafsilGuid)?.ToList() ?? new List<Guid>());

                // Orders for A, A, B plus a reception for B give guids A, B, so two rows result,
                // with B holding both its order and its reception.
                reslut = tafsilsGuid.Distinct().ToList().Select(p =>
                  new TozieListTasvieReportBusiness(contextGuid, p,
          recipts?.Where(r => r.TafsilGuid == p)?.ToList() ?? new List<ReceptionReportBusiness>(),
          orders?.Where(r => r.TafsilGuid == p)?.ToList() ?? new List<OrderReportBusiness>() 

          )).ToList() ?? new List<TozieListTasvieReportBusiness>();
            }
            catch (Exception exc)
            { Log.Error(exc, ""); }


            // Null if any step above threw.
            return reslut;
        }
    }
}
