/*
 * Exposes static customer report queries. Each query resolves the per-context cache from
 * contextGuid and forwards to its CustomerReports repository. Most methods hand back the
 * repository task unchanged. The visit-period report also loads the compact customer list for the
 * PosPishrafte system and keeps only the report rows that belong to those customers.
 */
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Customers;

namespace EntityCache.Business.Report
{
    public class CustomerReportBusiness
    {
        /// <summary>
        /// دریافت آخرین گردش هر مشتری
        /// </summary>
        /// <param name="factorType"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<IEnumerable<OrderReportBusiness>> GetAllLastTransactionAsync(string contextGuid, Document factorType, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CustomerReports.GetAllLastTransactionAsync(factorType, token, tranName);
        }

        /// <summary>
        /// صورت حساب ماده 188
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="Date1"></param>
        /// <param name="Date2"></param>
        /// <param name="darsad"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<IEnumerable<RasBedahiBusiness>> GetAllRasBedahi(string contextGuid,DateTime Date1,DateTime Date2,short darsad, CancellationToken token, string tranName = "")
        {
            // Unlike the sibling calls, contextGuid is passed on to the repository as well as used
            // to pick the cache.
            return ClsCache.GetCache(contextGuid).CacheRepository.CustomerReports.GetAllRasBedahi(contextGuid, Date1,Date2,darsad, token, tranName);
        }

        #region گزارش وضعیت چک های مشتریان
        /// <summary>
        /// گردش ارزی تفصیل
        /// </summary>
        /// <param name="tafsilGuid"></param>
        /// <param name="date1"></param>
        /// <param name="date2"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<List<TafsilCurrencyGardeshModel>> GetAllTafsilCurrencyAsync(string contextGuid, Guid tafsilGuid, DateTime? date1 = null, DateTime? date2 = null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CustomerReports.GetAllTafsilCurrencyAsync(tafsilGuid, date1, date2, token, tranName);
        }

        #endregion



        /// <summary>
        /// گزارش اشخاص دارای آخرین فاکتور از دوره های مشخص
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async static Task<List<CustomerVisitPriodModel>> GetAllCustomerVisitPriodAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var list = await ClsCache.GetCache(contextGuid).CacheRepository.CustomerReports.GetAllCustomerVisitPriodAsync(token, tranName);
                // A null or empty report returns null, not an empty list, so callers must handle
                // null. The customer lookup is skipped in that case.
                if (list == null || !list.Any())
                    return null;
                var customers = await CusCompactBusiness.GetAllAsync(contextGuid, EnSystem.PosPishrafte, token, null, null, true, tranName);
                // If no customers come back, null is returned too, even when report rows exist.
                if (customers == null || !customers.Any())
                    return null;
                // Keeps a row only when its TafsilGuid equals the Guid of some returned customer.
                // For example, rows for tafsil A, B and C with customers A and C leave two rows.
                list = list.Where(q => customers.Select(w => w.Guid).Contains(q.TafsilGuid)).ToList();
                return list;
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown with a bare throw, so the caller still sees the
                // original exception and stack trace.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
