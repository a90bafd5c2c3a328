/*
 * Provides static helpers for status-report records. They save a batch one item at a time with
 * progress callbacks, look records up by name or code range through the per-context cache
 * repository, and check whether a secondary number (id2) lies within a status's allowed range.
 * They also reassign a document's id2 under a status and count the documents of a given type that
 * carry a status. Lookups go through ClsCache.GetCache(contextGuid), while reassignment and
 * counting hand off to the business class that matches the document type. Errors are logged with
 * Serilog: save-style methods fold them into a ReturnedSaveFuncInfo, and query-style methods
 * rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Business.Cost;
using EntityCache.Business.Query;
using EntityCache.Business.Report;
using PacketParser.Filters;
using EntityCache.Model.Report;
using EntityCache.Tools;
using EntityCache.Tools.ZoneLogger;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.QueryEntities;
using PacketParser.EventArgs;
using PacketParser.ServiceReference.ExoTaxService;
using EntityCache.Business.Accounting;
using PacketParser.Entities.Query;
using PacketParser.Entities.Validation;
using Serilog;

namespace EntityCache.Business.Report
{
    public partial class SanadStatusReportBusiness : BaseBusiness<SanadStatusReportBusiness>, IHasContext, ISanadStatusReport
    {
        #region  1 ===================================== Async Default

        private static System.Threading.SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Saves the items one after another through each item's SaveAsync and merges every result
        /// into a single ReturnedSaveFuncInfo. Cancellation is checked before each item. On
        /// cancellation the method returns a cancellation error, and items already saved stay
        /// saved. An exception thrown by a save is logged and added to the result rather than
        /// rethrown, and it stops the remaining items.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<SanadStatusReportBusiness> lst, bool send2Server, System.Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            CancellationTokenSource invokeToken;
            CancellationToken invokeTkn;
            var ret = new ReturnedSaveFuncInfo();
            invokeToken = new CancellationTokenSource();
            try
            {
                // A null or empty list returns an empty result, but the finally block still runs.
                // So a supplied percentCompleted still receives one 0-of-0 report.
                if (!(lst?.Any() ?? false)) return ret;
                var current = 0;
                foreach (var item in lst)
                {
                    // The counter is incremented before the save, so progress is 1-based: the
                    // third of five items reports percent 3 with total 5.
                    current++;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled(thisClassName: nameof(SanadStatusReportBusiness), methodName: nameof(SaveRangeAsync));
                    }

                    ret.AddReturnedValue(await item.SaveAsync(system, send2Server, null, false, token), methodName: nameof(SaveRangeAsync));
                    if (percentCompleted != null)
                    {
                        // The previous callback's token source is cancelled before a new one is
                        // created. Each progress callback therefore gets a token that ends when
                        // the next report starts or after one minute, whichever comes first.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                        var invokeTknDef = invokeToken.Token;

                        // totalPercent carries the item count, not 100. lst.Count() enumerates the
                        // sequence again on every item, so a lazily built sequence is re-evaluated
                        // each time.
                        percentCompleted(new PercenteCompletedEventArgs(totalPercent: lst.Count(), percent: current, name: item.Name, token: invokeTknDef));
                    }
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e, methodName: nameof(SaveRangeAsync), className: nameof(SanadStatusReportBusiness));
            }
            finally
            {
                // Runs after success, cancellation, an error or the empty-list return, and sends a
                // final count-of-count report with an empty name. It is started with Task.Run and
                // not awaited, so the method can return before the callback finishes.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                    invokeTkn = invokeToken.Token;
                    Task.Run(() => { percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)); });
                }
            }

            return ret;
        }

        public static Task<SanadStatusReportBusiness> GetAsync(string contextGuid, string name, Document asType, CancellationToken token = default, string tranName = "")
        {
            // Resolves the cache for the given context and delegates the lookup by name and
            // document type to its SanadStatusReport repository.
            return ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAsync(name, asType, token: token, tranName: tranName);
        }

        /// <summary>
        /// MinCode, MaxCode
        /// </summary>
        public static Task<List<SanadStatusReportBusiness>> IsDuplicateCodeAsync(string contextGuid,
            long minCode, long maxCode,
            Document asType, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            // Passes the inclusive-looking minCode/maxCode pair, the document type and the guid
            // straight to the repository's duplicate check and returns whatever records it
            // reports.
            return ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.IsDuplicateCodeAsync(minCode, maxCode, asType, guid, token: token, tranName: tranName);
        }

        /// <summary>
        /// Returns true whenever no restriction can be applied: the status is missing or not
        /// positive, no record is found, or either bound is null. Otherwise it checks id2 against
        /// an inclusive range. Example: with Id2From 100 and Id2To 200, id2 200 gives true and 201
        /// gives false.
        /// </summary>
        public static async Task<bool> IsId2InRangeAsync(string contextGuid, short? statusId, int id2, CancellationToken token, string tranName = "")
        {
            try
            {
                // A null statusId makes the comparison false, so the negation returns true without
                // any lookup.
                if (!(statusId > 0)) return true;
                var obj = await GetAsync(contextGuid, (int)statusId, token: token, tranName: tranName);

                if (obj?.Id2From == null || obj?.Id2To == null)
                {
                    return true;
                }

                var res = (id2 >= obj.Id2From && id2 <= obj.Id2To);

                return res;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // The exception is rethrown after logging, so callers see the failure instead of a
                // default answer.
                throw;
            }
        }

        /// <summary>
        /// وضعیت متفاوت بودن آن را چک می شود id2 درصورتی که
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixId2Async(string contextGuid,
            Guid asGuid, Document asType,
            short statusId, EnSystem system, CancellationToken token = default)
        {
            // Loads the document identified by asGuid and asType, asks it for the next id2 under
            // statusId, sets that value and saves the document with send2Server true. A
            // non-positive status or a document that is not found leaves the result empty.
            var res = new ReturnedSaveFuncInfo { };
            try
            {
                if (!(statusId > 0)) return res;
                int id2 = 0;
                switch (asType)
                {
                    case Document.KhazaneRaci:
                        var reception = await ReceptionBusiness.GetAsync(contextGuid: contextGuid, asGuid, system);
                        if (reception == null) break;
                        // The next id2 is computed before SetId2 so the document receives the
                        // value produced for this status, and the save that follows persists it.
                        id2 = await reception.NextId2Async(statusId, token: token);
                        reception.SetId2(id2, token: token);

                        // Saving passes saveChildren false and saveInSanad false, so only the
                        // reception itself is written.
                        res.AddReturnedValue(await reception.SaveAsync(
                            system: system, send2Server: true,
                            saveChildren: false, saveInSanad: false));
                        break;

                    case Document.KhazaneParda:
                        var pardakht = await PardakhtBusiness.GetAsync(contextGuid, asGuid);
                        if (pardakht == null) break;
                        id2 = await pardakht.NextId2Async(statusId, token: token);
                        pardakht.SetId2(id2, token: token);

                        res.AddReturnedValue(await pardakht.SaveAsync(
                            system: system, send2Server: true,
                            saveChildren: false, elaborateInSanad: false));
                        break;

                    case Document.Kharid:
                    case Document.Forosh:
                    case Document.BargashtKharid:
                    case Document.BargashtForosh:
                    case Document.BijakKharid:
                    case Document.BijakForosh:
                    case Document.PishFactorKharid:
                    case Document.PishFactorForosh:
                    case Document.GeneralCheque:
                        var order = await OrderBusiness.GetAsync(contextGuid: contextGuid, asGuid, asType);
                        if (order == null) break;
                        id2 = await order.NextId2Async(statusId, token: token);
                        order.SetId2(id2, token: token);

                        // The positional arguments mirror the named ones used for the other
                        // document types; send2Server is true here as well.
                        res.AddReturnedValue(await order.SaveAsync(system, true, false, false));
                        break;

                    case Document.KalaGardani:
                        var anbarGardani =
                            await PrdAnbarGardaniBusiness.GetAsync(contextGuid, asGuid, token: token);
                        if (anbarGardani == null) break;
                        id2 = await anbarGardani.NextId2Async(statusId, token: token);
                        anbarGardani.SetId2(id2, token: token);

                        // The anbar-gardani save takes its own argument order, with 0 as its
                        // second value.
                        res.AddReturnedValue(await anbarGardani.SaveAsync(system, 0, true, false));
                        break;

                    case Document.ReceiveCheque:
                        var resid = await ResidBusiness.GetAsync(contextGuid: contextGuid, asGuid, token: token);
                        if (resid == null) break;
                        id2 = await resid.NextId2Async(statusId, token: token);
                        resid.SetId2(id2, token: token);

                        // The cheque receipt is saved with its SaveAsync defaults, unlike the
                        // other cases, which pass explicit options.
                        res.AddReturnedValue(await resid.SaveAsync());
                        break;

                    default:
                        // Document types without an id2 handler throw here. The catch below turns
                        // this into an error entry in the result instead of propagating it.
                        throw new NotImplementedException($"AsType({asType})");
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        #endregion  1 ===================================== Async Default

        #region  2 ===================================== Async

        /// <summary>
        /// Counts documents of asType whose status equals id. It builds the filter that fits each
        /// type, fetches through that type's GetAllAsync and counts the rows. A null result counts
        /// as 0, and unlisted types return 0. Exceptions are logged and rethrown.
        /// </summary>
        internal static async Task<int> CheckCountAsync(string contextGuid, EnSystem system, int id, Document asType, CancellationToken token, string tranName)
        {
            try
            {
                switch (asType)
                {
                    case Document.KhazaneRaci:
                        // Treasury receipts and payments filter on StatusId only, without the
                        // Status flag that the order, anbar-gardani and sanad filters set.
                        var andKhaFilter = new KhazaneFilter { StatusId = id };
                        return (await ReceptionBusiness.GetAllAsync(contextGuid, system, filter: andKhaFilter, token: token, tranName: tranName))?.Count() ?? 0;
                    case Document.KhazaneParda:
                        var andPardaFilter = new KhazaneFilter { StatusId = id };
                        return (await PardakhtBusiness.GetAllAsync(contextGuid, system, filter: andPardaFilter, token: token, tranName: tranName))?.Count() ?? 0;

                    case Document.Kharid:
                    case Document.Forosh:
                    case Document.BargashtKharid:
                    case Document.BargashtForosh:
                    case Document.BijakKharid:
                    case Document.BijakForosh:
                    case Document.PishFactorKharid:
                    case Document.PishFactorForosh:
                    case Document.GeneralCheque:
                        // FactorType limits the count to the requested order type, so a status
                        // used by Forosh orders is not counted when asking about Kharid.
                        OrderFilter filterOrder = new OrderFilter { StatusId = id, Status = true, FactorType = asType };
                        return (await OrderBusiness.GetAllAsync(contextGuid, system, filter: filterOrder, token: token, tranName: tranName))?.Count() ?? 0;
                    case Document.KalaGardani:
                        var andfilter = new AnbarGardaniFilter { Status = true, StatusId = id };
                        return (await PrdAnbarGardaniBusiness.GetAllAsync(contextGuid, filter: andfilter, token: token, tranName: tranName))?.Count() ?? 0;
                    case Document.Sanad:
                        // The 1900 to 2999 date span keeps the sanad report's date filter from
                        // excluding any realistic document, so only status and StatusId narrow the
                        // count.
                        var andSanad = new SanadFilter
                        {
                            Status = true,
                            StatusId = id,
                            DateFrom = new DateTime(1900, 1, 1),
                            DateTo = new DateTime(2999, 1, 1)
                        };
                        return (await SanadBusiness.GetAllReportAsync(contextGuid, andSanad, token: token, tranName: tranName))?.Count() ?? 0;
                    case Document.ReceiveCheque:
                        // The cheque receipt filter takes a list of statuses, so the single id is
                        // wrapped in a one-element list.
                        var filter = new ResidFilter { SelectedStatus = new List<int> { id } };
                        return (await ResidBusiness.GetAllAsync(contextGuid, filter: filter, token: token, tranName: tranName))?.Count() ?? 0;
                    case Document.ChequeM:
                        var chequeM = new ChequeMOperationFilter { StatusId = id };
                        return (await Business.Accounting.Cheque.ChequeMOperationBusiness.GetAllAsync(
                            contextGuid: contextGuid, filter: chequeM, token: token, tranName: tranName))?.Count() ?? 0;
                    case Document.ChequeSh:
                        var chequeSh = new ChequeShOperationFilter { StatusId = id };
                        return (await Business.Accounting.Cheque.ChequeShOperationBusiness.GetAllAsync(
                            contextGuid: contextGuid, filter: chequeSh, token: token, tranName: tranName))?.Count() ?? 0;
                    // Types without a case, including any added to Document later, report zero
                    // usages.
                    default: return 0;
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }

        #endregion  2 ===================================== Async
    }
}
