/*
 * Builds one report row per bank, pairing the bank's account balance with the count and total of
 * matching received and paid cheques up to a given date. GetAllAsync loads the banks first and
 * returns null when none come back. It then loads each cheque list once and splits them per bank
 * in memory. Remain and the two Tashkhis properties derive their values from the stored amounts,
 * and any failure is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Filters;

namespace EntityCache.Business.Report
{
    public class BankFinanceReportBusiness
    {
        public Guid Guid { get; set; }

        public long Code { get; set; }

        public string Name { get; set; }

        public decimal Account { get; set; }
        /// <summary>
        /// Gives one label for a positive balance, another for a negative one, and an empty string
        /// for exactly zero.
        /// </summary>
        public string AccountTashkhis
        {
            get
            {
                if (Account > 0)
                    return "بس";
                else if (Account < 0)
                    return "بد";
                else return "";
            }
        }

        public int ReceptionChequeCount { get; set; }
        public decimal ReceptionChequeSum { get; set; }

        public int PardakhtChequeCount { get; set; }
        public decimal PardakhtChequeSum { get; set; }

        /// <summary>
        /// Adds both cheque sums to Account as they are stored. For example, Account -500 with
        /// ReceptionChequeSum 300 and PardakhtChequeSum 100 gives -100, so RemainTashkhis picks the
        /// negative label.
        /// </summary>
        public decimal Remain
        {
            get
            {
                return Account + ReceptionChequeSum + PardakhtChequeSum;
            }
        }
        public string RemainTashkhis
        {
            get
            {
                if (Remain > 0)
                    return "بس";
                else if (Remain < 0)
                    return "بد";
                else return "";
            }
        }

        public bool IsPos { get; set; }
        public string Shobe { get; set; }
        public string ShobeCode { get; set; }
        public string HesabNo { get; set; }
        public string HesabType { get; set; }


        /// <summary>
        /// dateM is passed as DateTo to both cheque filters, and each filter also fixes one status
        /// value. contextGuid and token go to every loader; system goes only to the bank loader.
        /// </summary>
        public static async Task<IEnumerable<BankFinanceReportBusiness>> GetAllAsync(string contextGuid, DateTime dateM, EnSystem system, CancellationToken token)
        {
            try
            {
                var result = new List<BankFinanceReportBusiness>();
                // گرفتن لیست بانک‌ها
                var bankList = await BankBusiness.GetAllAsync(contextGuid, system, "", token, mojodi: true).ConfigureAwait(false);
                // A null or empty bank list stops the method before the cheque queries run, so
                // callers get null rather than an empty list.
                if (bankList?.Any() != true)
                    return null;


                // گرفتن لیست چک‌های دریافتی
                var receptionChequeList = await ReceptionCheckBusiness.GetAllAsync(contextGuid, new ReceptionChequeFilter()
                {
                    Status = ENUMCheck.vagozarshode,
                    DateTo = dateM,
                }, token).ConfigureAwait(false);

                // گرفتن لیست چک‌های پرداختی
                var pardakhtChequeList = await PardakhtCheckShBusiness.GetAllAsync(contextGuid, new PardakhtChequeFilter()
                {
                    Status = ENCheckSHStatus.Aghab,
                    DateTo = dateM,
                }, token).ConfigureAwait(false);

                foreach (var bank in bankList)
                {
                    // Copies the bank's identity and account fields. Cheque counts and sums start
                    // at zero and stay there when no cheque matches.
                    var business = new BankFinanceReportBusiness()
                    {
                        Account = bank.Account,
                        Name = bank.Name,
                        Code = bank.Code,
                        Guid = bank.Guid,
                        HesabNo = bank.HesabNo,
                        HesabType = bank.HesabType,
                        IsPos = bank.IsPos,
                        Shobe = bank.Shobe,
                        ShobeCode = bank.ShobeCode
                    };

                    // چک‌های دریافتی مربوط به همین بانک
                    var receptionChequeForBank = receptionChequeList?.Where(q => (q.PlaceGuid ?? Guid.Empty) == bank.Guid);
                    // چک‌های پرداختی مربوط به همین بانک
                    var pardakhtChequeForBank = pardakhtChequeList?.Where(q => q.BankTafsilGuid == bank.Guid);

                    // A reception cheque with a null PlaceGuid is compared as Guid.Empty, so it
                    // joins no bank that has a real Guid. Both filters are deferred, so Any, Count
                    // and Sum each scan the whole cheque list again. A null cheque list leaves the
                    // filter null, and these blocks are skipped.
                    if (receptionChequeForBank?.Any() == true)
                    {
                        business.ReceptionChequeCount = receptionChequeForBank.Count();
                        business.ReceptionChequeSum = receptionChequeForBank.Sum(q => q.Price);
                    }

                    if (pardakhtChequeForBank?.Any() == true)
                    {
                        business.PardakhtChequeSum = pardakhtChequeForBank.Sum(q => q.Price);
                        business.PardakhtChequeCount = pardakhtChequeForBank.Count();
                    }

                    result.Add(business);
                }

                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
