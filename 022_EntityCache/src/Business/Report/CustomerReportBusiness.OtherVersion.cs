/*
 * Runs customer report queries. Each method resolves the per-context cache with
 * ClsCache.GetCache(contextGuid) and hands its arguments straight to the CustomerReports
 * repository. It returns that repository's task without awaiting it, so results, cancellation and
 * errors all come from the repository.
 */
using EntityCache.Business.Customers;
using Newtonsoft.Json;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Service;
using PacketParser.Enums;
using PacketParser.Exceptions;
using PacketParser.Filters;
using PacketParser.HesabdariReports;
using PacketParser.Models;
using PacketParser.PacketParserLogger;
using PacketParser.Reports;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Report
{
    /// <summary>
    /// Holds no state; every method needs a contextGuid that GetCache can resolve before any query
    /// runs.
    /// </summary>
    public class CustomerReportBusiness
    {

        public static Task<IEnumerable<OrderReportBusiness>> GetAllLastTransactionAsync(string contextGuid, Document factorType
            , CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CustomerReports.GetAllLastTransactionAsync(factorType, token, tranName);
        }
        public static Task<IEnumerable<RasBedahiBusiness>> GetAllRasBedahi(string contextGuid, DateTime Date1, DateTime Date2, short darsad,
            CancellationToken token, string tranName = "")
        {
            // Unlike the other methods, this one also passes contextGuid itself to the repository,
            // along with the two dates and darsad.
            return ClsCache.GetCache(contextGuid).CacheRepository.CustomerReports.GetAllRasBedahi(contextGuid, Date1, Date2, darsad, token, tranName);
        }
        public static Task<List<TafsilCurrencyGardeshModel>> GetAllTafsilCurrencyAsync(string contextGuid, Guid tafsilGuid,
            DateTime? date1 = null, DateTime? date2 = null, CancellationToken token = default, string tranName = "")
        {
            // Both dates are optional and go through as null when omitted.
            return ClsCache.GetCache(contextGuid).CacheRepository.CustomerReports.GetAllTafsilCurrencyAsync
                (tafsilGuid, date1, date2, token, tranName);
        }
        /// <summary>
        /// The result type allows a null list, so callers should check for null as well as for an
        /// empty list.
        /// </summary>
        public static Task<List<CustomerVisitPriodModel>?> GetAllCustomerVisitPriodAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CustomerReports.GetAllCustomerVisitPriodAsync(token, tranName);
        }

    }

}
