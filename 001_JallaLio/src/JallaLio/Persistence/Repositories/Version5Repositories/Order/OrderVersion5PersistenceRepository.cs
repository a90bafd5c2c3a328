/*
 * Reads invoice headers (orders) of several document types through SQL Server stored procedures
 * and turns them into OrderBusiness objects, with one repository registered per web context.
 * GetAsync is the central read path. GetWebOrderAsync runs sp_Orders_GetByGuid, and
 * LoadDataWebOrderAsync maps the header row, adds detail rows from
 * OrderDetailVersion5PersistenceRepository and sanad rows from SanadDetailV5PersistenceRepository.
 * GetAsync then maps the result through OrderMapper and corrects its discounts and tafsil account.
 * The lookup and navigation methods first resolve a guid with a scalar procedure and then reuse
 * GetAsync. Most methods take a context from DatabaseContext.GetContextAsync(tranName) and dispose
 * it only when tranName is empty.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Version5Repositories.Pardakht;
using JallaLio.Persistence.Repositories.Version5Repositories.Reception;
using JallaLio.Persistence.Repositories.Version5Repositories.Sanad;
using JallaLio.Persistence.Repositories.Version5Repositories.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using Microsoft.EntityFrameworkCore.Internal;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.EventArgs.TaxService;
using PacketParser.Exceptions;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using CLSMoein = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding;
using CLSTafsil = PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Order
{
   /// <summary>
   /// Instances are created through the internal constructor with a ContextHolder and found again
   /// by context guid through GetInstance. Database work goes either through that holder or through
   /// a connection string derived from ContextGuid.
   /// </summary>
   public class OrderVersion5PersistenceRepository
        : IOrderRepository, IEntityRepository<EntityCache.Business.OrderBusiness, EntityCache.Business.OrderReportBusiness>, IEditableDelivery, IDisposable
    {
        /// <summary>
        /// Guard flag for Dispose; once it is true, later Dispose calls return immediately.
        /// IsDisposed exposes it to callers.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Detail repository built on the same ContextHolder; LoadDataWebOrderAsync uses it to
        /// fetch the line items of each header it loads.
        /// </summary>
        private OrderDetailVersion5PersistenceRepository orderDetV5Repo;
        /// <summary>
        /// singeltone
        /// </summary>
        private static ConcurrentDictionary<string, OrderVersion5PersistenceRepository> _instances
                = new ConcurrentDictionary<string, OrderVersion5PersistenceRepository>();

        private ReceptionVersion5PersistenceRepository _receptionV5;
        private PardakhtVersion5PersistenceRepository _pardakhtV5;
        private TolidVersion5PersistenceRepository _tolid;
        private TableRelatioShipPersistenceRepository _relationRepo;

        /// <summary>
        /// Registration in _instances happens before any other field is set. TryAdd never replaces
        /// an existing entry, so if a repository is already registered for this context guid, that
        /// first one keeps the slot and GetInstance will not return this new instance.
        /// </summary>
        internal OrderVersion5PersistenceRepository(ContextHolder context)
        {
            // The monitor scope covers the whole constructor, including the construction of the
            // sibling repositories below.
            using (new JaegerMonitor())
            {
                try
                {

                    // Keyed by the web context guid, the same string that ContextGuid returns
                    // later, so GetInstance(ContextGuid) finds the registered repository.
                    _instances.TryAdd(context.Context.Guid, this);
                    DatabaseContext = context;

                    // Each sibling repository receives the same ContextHolder, so they all obtain
                    // contexts from the same holder and the same transaction names as this one.
                    orderDetV5Repo = new OrderDetailVersion5PersistenceRepository(context);
                    _receptionV5 = new ReceptionVersion5PersistenceRepository(context);
                    _pardakhtV5 = new PardakhtVersion5PersistenceRepository(context);
                    _tolid = new TolidVersion5PersistenceRepository(context);
                    _relationRepo = new TableRelatioShipPersistenceRepository(context);
                }
                catch (ThreadAbortException)
                {
                    // ThreadAbortException is rethrown without logging. Every other exception is
                    // logged through WebErrorLog and then rethrown, so a failed construction never
                    // hands an instance to the caller.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        public IOrderDetailRepository OrderDetailRepo { get; private set; }

        /// <summary>
        /// Reads DatabaseContext.Context directly, with no null check on DatabaseContext itself;
        /// only ContextGuid below guards against a null Context.
        /// </summary>
        public WebContextHolder Context => DatabaseContext.Context;
        public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Null when Context is null. This string keys _instances, is passed to the mapper and the
        /// settings caches, and produces the connection strings used in UpdateFareCreditAsync and
        /// UpdateProductAsync.
        /// </summary>
        public string ContextGuid => Context?.Guid;

        /// <summary>
        /// Assigned in the constructor; the shown methods draw every ContextHolder-based context
        /// from it.
        /// </summary>
        public ContextHolder DatabaseContext { get; private set; }

        /// <summary>
        /// Returns null when no repository is registered for the guid.
        /// ConcurrentDictionary.TryGetValue throws ArgumentNullException for a null key, and that
        /// exception is logged and rethrown.
        /// </summary>
        public static OrderVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            OrderVersion5PersistenceRepository result = null;
            try
            {
                _instances.TryGetValue(contextGuid, out var  rvalue);
                result = rvalue;
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return result;
        }
        public bool IsDisposed => this._isDisposed;

        public void Dispose()
        {
            try
            {
                // The flag is set before the detail repository is disposed, so a second call
                // returns early even if the first dispose threw.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                OrderDetailRepo?.Dispose();
                OrderDetailRepo = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Loads one header of the given document type and returns null when sp_Orders_GetByGuid
        /// yields no row. The WebOrder is marked unchanged, mapped into an OrderBusiness for this
        /// context, and its date is set again. Two corrections are then applied to the mapped
        /// object. Row discounts that cover their whole row are moved to the header. An
        /// opening-balance document with no tafsil account gets a default one. Cancellation and
        /// thread aborts pass through unlogged; other errors are logged and rethrown.
        /// </summary>
        public async Task<EntityCache.Business.OrderBusiness> GetAsync(Guid guid, Document factorType,CancellationToken token, string tranName)
        {
            EntityCache.Business.OrderBusiness result = null;
            try
            {

                var item = await GetWebOrderAsync(guid, factorType,token, tranName).ConfigureAwait(false);

                if (item == null)
                    return null;


                // Set to None before mapping; the row was just read from the database and carries
                // no pending edit.
                item.ChangeStatus = EntityChangeSt.None;
                result = await EntityCache.Mapping.BusinessMappers.OrderDepot.OrderMapper.Instance.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                // The mapped object's date is set again from item.Date through its async setter,
                // tagged EnSystem.System.
                await result.SetDateAsync(item.Date, EnSystem.System, token, tranName).ConfigureAwait(false);

                #region Handle Discount Rows

                // Runs only when the header has no positive discount and at least one row's
                // discount is at least its row sum. Example: rows (RowSum 100, Discount 100) and
                // (RowSum 50, Discount 0), header Discount 0. The first row's 100 moves to the
                // header, which becomes 100, and that row's discount is set to 0. The second row
                // is skipped by the continue. Any header discount above zero disables the block.
                if (result?.ListKala?.Any() == true && result.Discount <= decimal.Zero &&
                    result.ListKala.Any(q => q.Discount >= q.RowSum))
                {
                    foreach (var row in result.ListKala)
                    {
                        // This is the Any test above, inverted. Only rows with Discount >= RowSum
                        // are moved; rows whose RowSum exceeds their discount keep it.
                        if (row.RowSum > row.Discount) continue;
                        result.Discount += row.Discount;
                        await row.SetDiscountAsync(EnSystem.System, 0, token, tranName).ConfigureAwait(false);
                    }
                }
                #endregion


                #region fixtafsilGuid


                // For an opening balance document (SanadAvalieh) whose tafsil guid is Guid.Empty,
                // CLSTafsilZayeat is applied through SetTafsilGuid with EnSystem.Express and the
                // arguments shown.
                if (result.FactorType == Document.SanadAvalieh && result.GetTafsilGuid() == Guid.Empty)
                {
                    await result.SetTafsilGuid(PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsilZayeat,EnSystem.Express,false, token, tranName).ConfigureAwait(false);
                }

                #endregion
            }
            catch (OperationCanceledException)
            {
                // OperationCanceledException is rethrown first and without logging, so a cancelled
                // load is not recorded as an error.
                throw;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
              WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Callers must use the overload that takes a Document, because every header read here is
        /// keyed by guid and factor type together.
        /// </summary>
        public Task<EntityCache.Business.OrderBusiness> GetAsync(Guid guid,CancellationToken token, string tranName)
        {
            throw new NotImplementedException("Please Use Get By FactorType !!");
        }
        public Task<EntityCache.Business.OrderReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The retry-count overloads here and below forward to the overload without tryCount; the
        /// count itself goes nowhere.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName) => SetSaveResultAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName) => SetDeliveryAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a completed task whose result is null, not an empty list, so callers must check
        /// for null before enumerating.
        /// </summary>
        public Task<List<EntityCache.Business.OrderBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            return Task.FromResult<List<EntityCache.Business.OrderBusiness>>(null);
        }

        public Task Add2CacheAsync(EntityCache.Business.OrderBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// کپسوله کردن منطق گرفتن اطلاعات هدر فاکتور
        /// به این دلایل انجام شد
        /// 1.کد تمیز و خوانا تر
        /// 2.رفع باگ مربوط به استفاده همزمان از سربرگ فاکتور به صورت همروندی
        /// در این مقوله خطا دریافت می شود به دلیل اینکه کانتکست به صورت همروند می خواهد به چند نخ مختلف پاس شود
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="type"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        private async Task<WebOrder> GetWebOrderAsync(Guid guid, Document type, CancellationToken token, string tranName = "")
        {
            WebOrder result = null;
            // When tranName is empty this method owns the context and disposes it in finally. With
            // a transaction name, disposal is left to whoever owns that transaction. The other
            // methods below follow the same rule.
            var context = await this.DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The Document value is cast to short before being sent, so its numeric value is
                // what the procedure compares.
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@guid", guid),
                    new SqlParameter("@FactorType", (short)type)

                };

                using (var dr =
                    await context.ExecuteReaderAsync("sp_Orders_GetByGuid", ps, tranName, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    // Only the first record is mapped; any further rows are ignored.
                    // LoadDataWebOrderAsync receives this same context and runs its follow-up
                    // query on it while this reader is still open.
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        result = await LoadDataWebOrderAsync(context, dr, token, tranName).ConfigureAwait(false);
                    }

                    // Close is explicit here; the using block disposes the reader as well.
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            return result;
        }

        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task ClearCachedAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resolves the secondary number Id2 within one document type to the header guid through
        /// sp_Orders_ID2_To_Guid. The status argument is not sent to the procedure.
        /// </summary>
        public async Task<Guid> GetById2Async(bool? status, CancellationToken token, string tranName, int id2, Document factorType)
        {
            var result = Guid.Empty;
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@id2", id2),
                    new SqlParameter("@FactorType", (short)factorType),
                };

                // Scalar typed directly as Guid; no null or DBNull check is made on it in this
                // method.
                result = await context.ExecuteScalarAsync<Guid>("sp_Orders_ID2_To_Guid", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);

            }
            catch (Exception ex)
            {
              WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            return result;
        }

        /// <summary>
        /// The context obtained here is disposed only when no transaction name is given. The
        /// status arguments are not sent.
        /// </summary>
        public Task<int> NextId2Async(Document factorType, bool? status, CancellationToken token = default, string tranName = "")
            => NextId2Async(factorType, status, null, token, tranName);
        /// <summary>
        /// Only FactorType reaches sp_Orders_NextId2, and statusId is ignored as well. The returned
        /// scalar is used as the next Id2 as is, with no local increment.
        /// </summary>
        public async Task<int> NextId2Async(Document factorType,
            bool? status,
            int? statusId,
            CancellationToken token,
            string tranName)
        {
            int result = 0;
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@FactorType", (short)factorType),
                };

                result = await context.ExecuteScalarAsync<int>("sp_Orders_NextId2", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            return result;
        }

        public Task<bool> CustomerIsSend(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Report list: builds the optional filter parameters, reads every row of
        /// sp_Order_SelectAll, then narrows the list in memory by the free-text search and finally
        /// sorts it by Date.
        /// </summary>
        public async Task<IEnumerable<EntityCache.Business.OrderReportBusiness>> GetAllAsync(OrderFilter filter,
            CancellationToken token,
            string tranName)
        {
            IEnumerable<EntityCache.Business.OrderReportBusiness> list = new List<EntityCache.Business.OrderReportBusiness>();

            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // @Numbers and @FactorType are always sent. Every other parameter is added only
                // when its filter value is set, and the guid filters also skip Guid.Empty. Unset
                // filters leave the matching procedure parameters absent from the call.
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@Numbers", filter.Numbers),
                };

                #region filters
                if (filter.DateFrom != null)
                {
                    ps.Add(new SqlParameter("@Date1", filter.DateFrom));

                }
                if (filter.DateTo != null)
                {
                    ps.Add(new SqlParameter("@Date2", filter.DateTo));

                }
                if (filter.IsLast30 != null)
                {
                    ps.Add(new SqlParameter("@last30", filter.IsLast30));

                }
                if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                {
                    ps.Add(new SqlParameter("@tafsilGuid", filter.TafsilGuid));

                }
                // Fare bounds go to @Fair1/@Fair2, Id2 bounds to @Number1/@Number2 and IsLast30 to
                // @last30. Filter and parameter names differ, so renaming either side breaks the
                // match.
                if (filter.FareFrom != null)
                {
                    ps.Add(new SqlParameter("@Fair1", filter.FareFrom));

                }
                if (filter.FareTo != null)
                {
                    ps.Add(new SqlParameter("@Fair2", filter.FareTo));

                }
                if (filter.DiscountFrom != null)
                {
                    ps.Add(new SqlParameter("@Discount1", filter.DiscountFrom));

                }
                if (filter.DiscountTo != null)
                {
                    ps.Add(new SqlParameter("@Discount2", filter.DiscountTo));

                }
                if (filter.SumFrom != null)
                {
                    ps.Add(new SqlParameter("@SUM1", filter.SumFrom));

                }
                if (filter.SumTo != null)
                {
                    ps.Add(new SqlParameter("@Sum2", filter.SumTo));

                }
                // The exact string "%%" counts as no description filter and is not sent. Any other
                // value is passed as is, including one with no wildcards.
                if (filter.Description != "%%")
                {
                    ps.Add(new SqlParameter("@Description", filter.Description));

                }
                if (filter.VisitorTafsilGuid != null && filter.VisitorTafsilGuid != Guid.Empty)
                {
                    ps.Add(new SqlParameter("@VTafsilGuid", filter.VisitorTafsilGuid));

                }
                if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
                {
                    ps.Add(new SqlParameter("@CashierGuid", filter.CashierGuid));

                }

                if (filter.VisitorPriceFrom != null)
                {
                    ps.Add(new SqlParameter("@VisitorPrice1", filter.VisitorPriceFrom));

                }
                if (filter.VisitorPriceTo != null)
                {
                    ps.Add(new SqlParameter("@VisitorPrice2", filter.VisitorPriceTo));

                }
                if (filter.TaxFrom != null)
                {
                    ps.Add(new SqlParameter("@Tax1", filter.TaxFrom));

                }
                if (filter.TaxTo != null)
                {
                    ps.Add(new SqlParameter("@Tax2", filter.TaxTo));

                }
                if (filter.Id2From != null)
                {
                    ps.Add(new SqlParameter("@Number1", filter.Id2From));

                }
                if (filter.Id2To != null)
                {
                    ps.Add(new SqlParameter("@Number2", filter.Id2To));

                }

                if (filter.CustomerGroupGuid != null && filter.CustomerGroupGuid != Guid.Empty)
                {
                    ps.Add(new SqlParameter("@CustGroupGuid", filter.CustomerGroupGuid));

                }
                // Added last but unconditionally, so every report query is scoped to one document
                // type.
                ps.Add(new SqlParameter("@FactorType", (short)filter.FactorType));
                #endregion

                using (var dr =
                    await context.ExecuteReaderAsync("sp_Order_SelectAll", ps, tranName, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    // The list is still the concrete List at this point, which is why the cast
                    // inside the loop succeeds. After the search loop below it becomes a deferred
                    // Where chain.
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        ((List<EntityCache.Business.OrderReportBusiness>)list).Add(await LoadDataOrderReportAsync(dr).ConfigureAwait(false));
                    }
                    dr.Close();
                }

                #region Search
                // A null search is replaced by "", so SplitString is never called on null.
                if (string.IsNullOrEmpty(filter.Search)) { filter.Search = ""; }

                // Splits on spaces, slashes, brackets, punctuation and tab or line breaks,
                // including the Arabic-script question mark and comma, so each word of the search
                // is matched separately.
                var searchList = filter.Search.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");

                if (searchList?.Count > 0)
                {
                    // Each term adds another Where, so terms combine with AND and a row must match
                    // every term. Within a term, the match is an OR over customer name, Id2 text,
                    // description and BazaryabFullName. When the term parses to a positive number,
                    // exact equality on the amount fields is also tried. Example: "Ali 500" keeps
                    // a row for Ali whose Sum is 500. It drops a row for Ali that has no 500 in
                    // its text or amounts.
                    foreach (var item in searchList)
                    {
                        if (string.IsNullOrEmpty(item) || item.Trim() == "")
                            continue;

                        // Parsed once per term. When the result is not above zero, the amount
                        // comparisons are switched off and only the text fields are searched.
                        var price = item.ParseToDecimal();

                        // string.Contains(string) is ordinal and case-sensitive, and each amount
                        // must equal the parsed value exactly, not fall within a range.
                        list = list.Where(x => x.CustomerFullName.Contains(item) ||
                              x.Id2.ToString().Contains(item) ||
                              x.Description.Contains(item) ||
                              x.BazaryabFullName.Contains(item) ||
                              ((price > decimal.Zero) &&
                              (x.Sum == price ||
                              x.B1 == price ||
                              x.B2 == price ||
                              x.B3 == price ||
                              x.B4 == price ||
                              x.Discount == price ||
                              x.DiscountRows == price ||
                              x.Keraye == price ||
                              x.Tax == price ||
                              x.Avarez == price)
                              )
                              );
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            // ToList materializes the deferred Where chain, so the search predicates actually run
            // here, on rows already held in memory, followed by the sort on Date.
            return list?.OrderBy(q => q.Date)?.ToList();
        }

        /// <summary>
        /// Finds the header linked to a reception through sp_GetOrderGuid_By_ReceptionGuid. It
        /// tries the guid first as ForoshFaktorVorodBeAnbar and, if GetAsync finds no such header,
        /// as BargashtKharidKalaBeAnbar. Returns null when the procedure returns nothing or neither
        /// type matches.
        /// </summary>
        public async Task<EntityCache.Business.OrderBusiness> GetAsyncByReceptionGuidAsync(Guid receptionGuid, CancellationToken token, string tranName)
        {
            EntityCache.Business.OrderBusiness order = null;
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@receptionGuid", receptionGuid)
                };
                // Read as object rather than Guid, so an empty result can be detected before
                // casting.
                var orderGuid = await context.ExecuteScalarAsync<object>("sp_GetOrderGuid_By_ReceptionGuid", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);

                // The scalar is null when no row comes back and DBNull when the column is NULL.
                // DBNull.ToString() returns an empty string, so both cases skip the lookup.
                if (orderGuid != null && !string.IsNullOrEmpty(orderGuid.ToString()))
                {
                    // tranName is passed through, so the nested GetAsync uses the same transaction
                    // name. Without one, it opens and disposes its own context, separate from the
                    // one held here.
                    order = await this.GetAsync((Guid)orderGuid, Document.ForoshFaktorVorodBeAnbar, token, tranName).ConfigureAwait(false);

                }

                if (order == null && orderGuid != null && !string.IsNullOrEmpty(orderGuid.ToString()))
                {
                    order = await this.GetAsync((Guid)orderGuid, Document.BargashtKharidKalaBeAnbar, token, tranName).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return order;

        }

        /// <summary>
        /// Same pattern as the reception lookup, for payments. It calls
        /// sp_GetOrderGuid_By_PardakhtGuid and tries the guid as KharidFaktorKharidAzAnbar, then as
        /// BargashtForoshKalaAzAnbar.
        /// </summary>
        public async Task<EntityCache.Business.OrderBusiness> GetAsyncByPardakhtGuidAsync(Guid pardakhtGuid, CancellationToken token, string tranName)
        {
            EntityCache.Business.OrderBusiness order = null;
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@pardakhtGuid", pardakhtGuid)
                };
                var orderGuid = await context.ExecuteScalarAsync<object>("sp_GetOrderGuid_By_PardakhtGuid", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);

                if (orderGuid != null && !string.IsNullOrEmpty(orderGuid.ToString()))
                {
                    order = await this.GetAsync((Guid)orderGuid, Document.KharidFaktorKharidAzAnbar, token, tranName).ConfigureAwait(false);

                }

                if (order == null && orderGuid != null && !string.IsNullOrEmpty(orderGuid.ToString()))
                {
                    order = await this.GetAsync((Guid)orderGuid, Document.BargashtForoshKalaAzAnbar, token, tranName).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return order;
        }

        /// <summary>
        /// Performs the same database read as GetAsync; no separate cache layer sits in between.
        /// </summary>
        public Task<EntityCache.Business.OrderBusiness> GetFromDbAsync(Guid guid, Document factorType, CancellationToken token, string tranName)
        {
            return GetAsync(guid, factorType, token, tranName);
        }

        public Task<IEnumerable<EntityCache.Business.OrderBusiness>> GetAllAsyncSearchAsync(string search, CancellationToken token, short tasvieshode, short printshode, bool? status, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps Id, not Id2, together with the document type to the header guid through
        /// sp_Orders_ID_To_Guid.
        /// </summary>
        public async Task<Guid> Id_To_GuidAsync(int id, Document type, CancellationToken token, string tranName = "")
        {
            var guid = Guid.Empty;
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@id", id),
                    new SqlParameter("@FactorType", (short)type)

                };
                guid = await context.ExecuteScalarAsync<Guid>("sp_Orders_ID_To_Guid", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }


            return guid;
        }

        /// <summary>
        /// Reverse of Id_To_GuidAsync through sp_Orders_Guid_To_Id, also keyed by document type.
        /// </summary>
        public async Task<int> Guid_To_IdAsync(Guid guid, Document type, CancellationToken token, string tranName = "")
        {
            int id = 0;
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@Guid", guid),
                    new SqlParameter("@FactorType", (short)type)

                };
                id = await context.ExecuteScalarAsync<int>("sp_Orders_Guid_To_Id", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            return id;
        }

        /// <summary>
        /// لود اطلاعات رکورد هدر فاکتور های مورد بررسی
        /// به جز فاکتور خرید و فروش تمامی هدر ها دارای یک فیلد بس حساب هستند که تعیین کننده حساب اصلی در هر تراکنش فاکتوری است
        /// در موبشت وب این مقدار را به عنوان شناسه حساب اصلی می گیریم
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private async Task<EntityCache.Business.OrderReportBusiness> LoadDataOrderReportAsync(DbDataReader dr)
        {
            EntityCache.Business.OrderReportBusiness result = new EntityCache.Business.OrderReportBusiness(ContextGuid);
            try
            {
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
            }

            return result;
        }


        /// <summary>
        /// کپسوله کردن منطق گرفتن اطلاعات هدر فاکتور
        /// به این دلایل انجام شد
        /// 1.کد تمیز و خوانا تر
        /// 2.رفع باگ مربوط به استفاده همزمان از سربرگ فاکتور به صورت همروندی
        /// در این مقوله خطا دریافت می شود به دلیل اینکه کانتکست به صورت همروند می خواهد به چند نخ مختلف پاس شود
        /// </summary>
        /// <param name="context"></param>
        /// <param name="dr"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        private async Task<WebOrder> LoadDataWebOrderAsync(BaseModelContext context, DbDataReader dr, CancellationToken token, string tranName)
        {
            // Builds a WebOrder from the reader's current row. Each column is copied only when it
            // is not DBNull, so NULL columns leave properties at their defaults. It then fixes the
            // fare and opening-balance accounts, attaches detail rows, adds one synthetic row for
            // a sale with no rows and a service total, and attaches sanad rows. Only a missing
            // Guid aborts the load; an empty detail list is logged but still returned.
            var item = new WebOrder();
            try
            {
                item.ChangeStatus = EntityChangeSt.None;
                #region لود اطلاعات

                // Guid is the only mandatory column. If it is NULL or Guid.Empty, an
                // InvalidOperationException is thrown, which the outer catch logs and rethrows.
                if (dr["Guid"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["Guid"];
                }
                if (item.Guid == Guid.Empty)
                {
                    throw new InvalidOperationException("orderDetail guid is null or empty!");
                }

                if (dr["Id"] != DBNull.Value)
                {
                    item.Id = (int)dr["Id"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }
                if (dr["SanadSt"] != DBNull.Value)
                {
                    item.SanadSt = (SanadSt)dr["SanadSt"];
                }
                if (dr["B1"] != DBNull.Value)
                {
                    item.B1 = (decimal)dr["B1"];
                }
                if (dr["B2"] != DBNull.Value)
                {
                    item.B2 = (decimal)dr["B2"];
                }
                if (dr["B3"] != DBNull.Value)
                {
                    item.B3 = (decimal)dr["B3"];
                }
                if (dr["B4"] != DBNull.Value)
                {
                    item.B4 = (decimal)dr["B4"];
                }

                if (dr["B1TafsilGuid"] != DBNull.Value)
                {
                    item.B1TafsilGuid = (Guid)dr["B1TafsilGuid"];
                }
                if (dr["B2TafsilGuid"] != DBNull.Value)
                {
                    item.B2TafsilGuid = (Guid)dr["B2TafsilGuid"];
                }
                if (dr["B3TafsilGuid"] != DBNull.Value)
                {
                    item.B3TafsilGuid = (Guid)dr["B3TafsilGuid"];
                }
                if (dr["B4TafsilGuid"] != DBNull.Value)
                {
                    item.B4TafsilGuid = (Guid)dr["B4TafsilGuid"];
                }


                if (dr["B1MoeinGuid"] != DBNull.Value)
                {
                    item.B1MoeinGuid = (Guid)dr["B1MoeinGuid"];
                }
                if (dr["B2MoeinGuid"] != DBNull.Value)
                {
                    item.B2MoeinGuid = (Guid)dr["B2MoeinGuid"];
                }
                if (dr["B3MoeinGuid"] != DBNull.Value)
                {
                    item.B3MoeinGuid = (Guid)dr["B3MoeinGuid"];
                }
                if (dr["B4MoeinGuid"] != DBNull.Value)
                {
                    item.B4MoeinGuid = (Guid)dr["B4MoeinGuid"];
                }




                if (dr["Id2"] != DBNull.Value)
                {
                    item.Id2 = (int)dr["Id2"];
                }

                if (dr["Tax"] != DBNull.Value)
                {
                    item.Tax = (decimal)dr["Tax"];
                }
                if (dr["TaxTafsilGuid"] != DBNull.Value)
                {
                    item.TaxTafsilGuid = (Guid)dr["TaxTafsilGuid"];
                }

                if (dr["TaxMoeinGuid"] != DBNull.Value)
                {
                    item.TaxMoeinGuid = (Guid)dr["TaxMoeinGuid"];
                }

                if (dr["Avarez"] != DBNull.Value)
                {
                    item.Avarez = (decimal)dr["Avarez"];
                }

                if (dr["AvarezTafsilGuid"] != DBNull.Value)
                {
                    item.AvarezTafsilGuid = (Guid)dr["AvarezTafsilGuid"];
                }

                if (dr["AvarezMoeinGuid"] != DBNull.Value)
                {
                    item.AvarezMoeinGuid = (Guid)dr["AvarezMoeinGuid"];
                }

                // Column and property names differ in several places: CashierGuid fills
                // UserAccGuid, DateM fills Date, ServerId fills HostRefrenced, Fare fills Keraye,
                // TasviyeDay fills TasvieDay and IP fills Ip. Renaming one side requires renaming
                // the other.
                if (dr["CashierGuid"] != DBNull.Value)
                {
                    item.UserAccGuid = (Guid)dr["CashierGuid"];
                }

                if (dr["Discount"] != DBNull.Value)
                {
                    item.Discount = (decimal)dr["Discount"];
                }

                if (dr["DateM"] != DBNull.Value)
                {
                    item.Date = (DateTime)dr["DateM"];
                }
                if (dr["ServerId"] != DBNull.Value)
                {
                    item.HostRefrenced = dr["ServerId"].ToString();
                }

                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];
                }

                if (dr["SellerFactorNo"] != DBNull.Value)
                {
                    item.SellerFactorNo = dr["SellerFactorNo"].ToString();
                }

                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                if (item.FactorType == Document.ForoshFaktorVorodBeAnbar &&
                    item.MoeinGuid == CLSMoein.CLSMoein16)
                {
                    item.MoeinGuid = CLSMoein.CLSMoein9;
                }
                else if (item.FactorType == Document.KharidFaktorKharidAzAnbar &&
                    item.MoeinGuid == CLSMoein.CLSMoein17)
                {
                    item.MoeinGuid = CLSMoein.CLSMoein9;
                }
                else if (item.FactorType == Document.BargashtForoshKalaAzAnbar &&
                    item.MoeinGuid == CLSMoein.CLSMoein32)
                {
                    item.MoeinGuid = CLSMoein.CLSMoein9;
                }
                else if (item.FactorType == Document.BargashtKharidKalaBeAnbar &&
                    item.MoeinGuid == CLSMoein.CLSMoein33)
                {
                    item.MoeinGuid = CLSMoein.CLSMoein9;
                }

                if (dr["Fare"] != DBNull.Value)
                {
                    item.Keraye = (decimal)dr["Fare"];
                }
                if (dr["FareTafsilGuid"] != DBNull.Value)
                {
                    item.FareTafsilGuid = (Guid)dr["FareTafsilGuid"];
                }
                if (dr["FareMoeinGuid"] != DBNull.Value)
                {
                    item.FareMoeinGuid = (Guid)dr["FareMoeinGuid"];
                }

                if (dr["CustomerFullName"] != DBNull.Value)
                {
                    item.CustomerFullName = dr["CustomerFullName"].ToString();
                }
                if (dr["SanadNo"] != DBNull.Value)
                {
                    item.SanadNo = (int)dr["SanadNo"];
                }
                if (dr["ReceptionGuid"] != DBNull.Value)
                {
                    item.ReceptionGuid = (Guid)dr["ReceptionGuid"];
                }

                if (dr["PardakhtGuid"] != DBNull.Value)
                {
                    item.PardakhtGuid = (Guid)dr["PardakhtGuid"];
                }

                if (dr["DateSabt"] != DBNull.Value)
                {
                    item.DateSabt = (DateTime)dr["DateSabt"];
                }

                if (dr["TasviyeDay"] != DBNull.Value)
                {
                    item.TasvieDay = (int)dr["TasviyeDay"];
                }

                if (dr["IP"] != DBNull.Value)
                {
                    item.Ip = dr["IP"].ToString();
                }

                if (dr["Source"] != DBNull.Value)
                {
                    item.Source = (ENSource)dr["Source"];
                }
                if (dr["PrintCount"] != DBNull.Value)
                {
                    item.PrintCount = (short)dr["PrintCount"];
                }


                if (dr["TotalHazine"] != DBNull.Value)
                {
                    item.TotalHazine = (decimal)dr["TotalHazine"];
                }


                if (dr["TotalHazine1"] != DBNull.Value)
                {
                    item.TotalHazine1 = (decimal)dr["TotalHazine1"];
                }

                if (dr["TotalHazine2"] != DBNull.Value)
                {
                    item.TotalHazine2 = (decimal)dr["TotalHazine2"];
                }

                if (dr["TotalHazine3"] != DBNull.Value)
                {
                    item.TotalHazine3 = (decimal)dr["TotalHazine3"];
                }

                if (dr["TotalHazine4"] != DBNull.Value)
                {
                    item.TotalHazine4 = (decimal)dr["TotalHazine4"];
                }

                if (dr["TotalHazine5"] != DBNull.Value)
                {
                    item.TotalHazine5 = (decimal)dr["TotalHazine5"];
                }

                if (dr["HazineTafsilGuid1"] != DBNull.Value)
                {
                    item.HazineTafsilGuid1 = (Guid)dr["HazineTafsilGuid1"];
                }

                if (dr["HazineTafsilGuid2"] != DBNull.Value)
                {
                    item.HazineTafsilGuid2 = (Guid)dr["HazineTafsilGuid2"];
                }

                if (dr["HazineTafsilGuid3"] != DBNull.Value)
                {
                    item.HazineTafsilGuid3 = (Guid)dr["HazineTafsilGuid3"];
                }

                if (dr["HazineTafsilGuid4"] != DBNull.Value)
                {
                    item.HazineTafsilGuid4 = (Guid)dr["HazineTafsilGuid4"];
                }

                if (dr["HazineTafsilGuid5"] != DBNull.Value)
                {
                    item.HazineTafsilGuid5 = (Guid)dr["HazineTafsilGuid5"];
                }
                if (dr["HazineMoeinGuid1"] != DBNull.Value)
                {
                    item.HazineMoeinGuid1 = (Guid)dr["HazineMoeinGuid1"];
                }

                if (dr["HazineMoeinGuid2"] != DBNull.Value)
                {
                    item.HazineMoeinGuid2 = (Guid)dr["HazineMoeinGuid2"];
                }

                if (dr["HazineMoeinGuid3"] != DBNull.Value)
                {
                    item.HazineMoeinGuid3 = (Guid)dr["HazineMoeinGuid3"];
                }

                if (dr["HazineMoeinGuid4"] != DBNull.Value)
                {
                    item.HazineMoeinGuid4 = (Guid)dr["HazineMoeinGuid4"];
                }

                if (dr["HazineMoeinGuid5"] != DBNull.Value)
                {
                    item.HazineMoeinGuid5 = (Guid)dr["HazineMoeinGuid5"];
                }
                if (dr["BarnameNo"] != DBNull.Value)
                {
                    item.BarnameNo = dr["BarnameNo"].ToString();
                }
                // FactorType is read through ToString and ParseToShort instead of a direct unbox,
                // so the cast to Document works whatever integer type the column uses.
                if (dr["FactorType"] != DBNull.Value)
                {
                    var factortTypeNo = dr["FactorType"].ToString().ParseToShort();
                    item.FactorType = (Document)factortTypeNo;
                }

                if (dr["TransferDate"] != DBNull.Value)
                {
                    // TransferDate is nullable; a NULL column leaves it null rather than a default
                    // date.
                    item.TransferDate =  (DateTime?)dr["TransferDate"];

                }
                if (dr["ProductMoeinGuid"] != DBNull.Value)
                {
                    item.ProductMoeinGuid = (Guid)dr["ProductMoeinGuid"];

                }

           
                // For opening balance documents (SanadAvalieh), the product moein comes from the
                // Credit_MoeinGuid_Product entry of the local ZayeatCoding setting. It overrides
                // any ProductMoeinGuid read from the row just above.
                if (item.FactorType == Document.SanadAvalieh)
                {
                    var cacheItem = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid).ConfigureAwait(false);
                    item.ProductMoeinGuid = cacheItem.CodeSetting.ZayeatCoding.Credit_MoeinGuid_Product;
                }

                if (dr["DiscountMoeinGuid"] != DBNull.Value)
                {
                    item.DiscountMoeinGuid = (Guid)dr["DiscountMoeinGuid"];
                }
                if (dr["DiscountTafsilGuid"] != DBNull.Value)
                {
                    item.DiscountTafsilGuid = (Guid)dr["DiscountTafsilGuid"];
                }



                /*Order Detail Section*/

                var detailList = await this.orderDetV5Repo.GetAllDetailsAsync(item.Guid, item.FactorType, tranName, token).ConfigureAwait(false);


                // Details are loaded with this header's guid, type and tranName, but not with this
                // context. A null or empty list only produces a log entry naming the type, Id2 and
                // guid; the header still loads, and ListKala becomes an empty list below.
                if (detailList == null || detailList.Count <= 0)
                {
           WebErrorLog.Instance.StartLog("فاکتور " + Utilities.GetDisplay(item.FactorType) + " با اقلام خالی \r\n" +
                                                           $"شماره فاکتور: {item.Id2}\r\n" +
                                                           $"شناسه فاکتور: {item.Guid}");
                }


                #region fix karaye
                // Fare corrections run in order. A purchase (KharidFaktorKharidAzAnbar) with fare
                // but no fare moein gets the CLSMoein31 / CLSTafsil29771 pair. Any other type
                // except sale (ForoshFaktorVorodBeAnbar) with fare and no fare moein then throws.
                // So the third block, which appends a note and sets only the moein, can be reached
                // only by sale invoices, provided those defaults are not Guid.Empty.
                if (item.Keraye > decimal.Zero && item.FactorType == Document.KharidFaktorKharidAzAnbar)
                {
                    if (!item.FareMoeinGuid.HasValue || item.FareMoeinGuid.Value == Guid.Empty)
                    {
                        item.FareMoeinGuid = CLSMoein.CLSMoein31;
                        item.FareTafsilGuid = CLSTafsil.CLSTafsil29771;
                    }
                }
                // The throw aborts the whole load. Each enclosing catch, here, in GetWebOrderAsync
                // and in GetAsync, logs it again on the way out.
                if (item.Keraye > decimal.Zero && item.FactorType != Document.ForoshFaktorVorodBeAnbar)
                {
                    if (!item.FareMoeinGuid.HasValue || item.FareMoeinGuid.Value == Guid.Empty)
                    {
                        throw new NotImplementedException(string.Format("FactorType({0}) keraye moeinGuid is empty!", item.FactorType));
                    }
                }

                // The note is appended on a new line after any existing description, or becomes
                // the description when there is none. Only FareMoeinGuid is set here;
                // FareTafsilGuid keeps whatever value it had.
                if (item.Keraye > decimal.Zero && (!item.FareMoeinGuid.HasValue || item.FareMoeinGuid.Value == Guid.Empty))
                {
                    var desc = $"OrderGuid:{item.Guid}\r\n" +
                         $"Keraye:{item.Keraye}\r\n" +
                         $"FactorType:{item.FactorType}\r\n" +
                         $"FareMoeinGuid:{item.FareMoeinGuid}\r\n" +
                         $"FareTafsilGuid:{item.FareTafsilGuid}\r\n" +
                         Utilities.GetTranslate("طرف حساب کرایه مشخص نشده است ولیکن کرایه مقدار دهی شده.");
                    if (string.IsNullOrEmpty(item.Description))
                    {
                        item.Description = desc;
                    }
                    else
                    {
                        item.Description += "\r\n" + desc;
                    }
                    item.FareMoeinGuid = CLSMoein.CLSMoein31;
                }


                // Product tafsil comes from the ProductTafsilGuid column, which is null when that
                // column is NULL. For opening balance documents it comes from the ZayeatCoding
                // setting instead. The result is then copied onto every non-null detail row.
                var productMoeinTafsilGuid = (Guid?)null;
                if (dr["ProductTafsilGuid"] != DBNull.Value)
                {
                    productMoeinTafsilGuid = (Guid)dr["ProductTafsilGuid"];
                }

                if (item.FactorType == Document.SanadAvalieh)
                {
                    // A second settings read for the same document type as the ProductMoeinGuid
                    // override above; both come from LocalSettingBusiness for this context.
                    var cache = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid).ConfigureAwait(false);
                    productMoeinTafsilGuid = cache.CodeSetting.ZayeatCoding.Credit_TafsilGuid_Product;
                }


                #endregion

                //For Avalie Sanad
                if (detailList != null && detailList.Count() > 0)
                {
                    foreach (var od in detailList)
                    {


                        if (od != null)
                        {
                            // Overwrites each row's ProductTafsilGuid, even with null when the
                            // header column is NULL.
                            od.ProductTafsilGuid = productMoeinTafsilGuid;
                        }
                    }
                }
                // ListKala is never null after this line, so the code below can call Any and Add
                // on it.
                item.ListKala = detailList ?? new List<WebOrderDetail>();

                // A sale invoice with no detail rows may get one synthetic row. The service total
                // is read from the sumKhadamat column of [order.sell]. When that total is above
                // zero, a row with quantity 1 and that price is added, using the first depot and
                // the first product of type Product.
                if (!(item?.ListKala?.Any()==true) && item.FactorType == Document.ForoshFaktorVorodBeAnbar)
                {
                    // Loads all depots for this context; the synthetic row takes the first one
                    // returned.
                    var deps = await EntityCache.Business.DepotBusiness.GetAllAsync(ContextGuid, EnSystem.Express, true, tranName).ConfigureAwait(false);

                    // Runs on the context passed in from GetWebOrderAsync, with the order guid as
                    // its only parameter. The using declaration disposes this reader at the end of
                    // the enclosing if block.
                    using var sumkhadamat1 = await context.ExecuteReaderAsync(
                        "Select sumKhadamat from [order.sell] where Guid=@orderGuid",
                        new List<SqlParameter>
                        {
                            new SqlParameter("@orderGuid", item.Guid)
                        }, tranName, default, CommandType.Text).ConfigureAwait(false);

                    await sumkhadamat1.ReadAsync(token).ConfigureAwait(false);

                    // Column 0 is the only selected column, and its value is unboxed directly as
                    // decimal.
                    var sumKhadamat1 = (decimal)sumkhadamat1[0];
                    if (sumKhadamat1 > decimal.Zero)
                    {
                        #region Check All Proudcts
                        // Loads all compact products for this context and keeps the first whose
                        // Type is EnProductType.Product; its guid becomes the synthetic row's
                        // product.
                        var checkServices = await EntityCache.Business.
                            ProductCompactBusiness.GetAllAsync(ContextGuid, 
                            EnSystem.Express, null, default, tranName)
                            .ConfigureAwait(false);

                        var isProductExist = checkServices?.FirstOrDefault(p => p.Type == EnProductType.Product);
                        #endregion
                        // The row gets a fresh guid, quantity 1 and a price equal to the service
                        // total, so its value equals sumKhadamat. Example: a total of 250000
                        // yields a single row of 1 × 250000.
                        var rw = new WebOrderDetail
                        {
                            DepotGuid = deps.FirstOrDefault().Guid,
                            Description = Utilities.GetTranslate("اطلاعاتی از حدمات فاکتور شده موجود نبود به همین دلیل از اولین خدمات موجود در سیستم جهت عدم بروز مغایرت در حساب مشتری فاکتور صادر شد."),
                            Guid = Guid.NewGuid(),
                            Price = sumKhadamat1,
                            ProductGuid = isProductExist.Guid,
                            Quantity = 1
                        };
                        // Because this branch runs only when ListKala has no items, the added row
                        // becomes its only row.
                        item.ListKala.Add(rw);
                    }
                }

                /*Sanad Section*/
                var sanadRepo = SanadDetailV5PersistenceRepository.GetInstance(ContextGuid);

                // The sanad repository is fetched per context through GetInstance(ContextGuid).
                // Rows are loaded for this header's guid and type, with a default cancellation
                // token rather than the caller's.
                item.ListSanad = await sanadRepo.GetListAsync(item.Guid, item.FactorType, Guid.Empty, Guid.Empty, tranName, default).ConfigureAwait(false);
                #endregion
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return item;
        }

        /// <summary>
        /// Returns the guid that sp_Order_GetLastGuid reports for a type and date, or Guid.Empty
        /// when the scalar is null or DBNull.
        /// </summary>
        public async Task<Guid> LastOrderGuidAsync(Document factorType, DateTime date, CancellationToken token, string tranName)
        {
            Guid res = Guid.Empty;
            var context = await this.DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ps = new List<SqlParameter> {
                    new SqlParameter("@factorType", (short)factorType),
                new SqlParameter("@date", date),
                };

                var guid = await context.ExecuteScalarAsync<object>("sp_Order_GetLastGuid", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);

                if (guid != null && !string.IsNullOrEmpty(guid.ToString()))
                {
                    res = (Guid)guid;
                }

            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            return res;
        }

        /// <summary>
        /// Forwards without tryCount to the Guid-only overload, which refuses the call and asks for
        /// the overload that takes the order type.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName) => RemoveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("please use another overLoad and pass orderType");
        }

        /// <summary>
        /// گرفتن فاکتور قبل از فاکتور فعلی
        /// با فرض اینکه تاریخ فاکتورهای قبل از فاکتور فعلی کوچکتر دو تاریخ فاکتور قبل از آن باشد
        /// </summary>
        /// <param name="factorType"></param>
        /// <param name="currentOrderGuid"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<EntityCache.Business.OrderBusiness> GetPreviewsOrderAsync(Document factorType,
            Guid currentOrderGuid, Guid? cashierGuid, CancellationToken token, string tranName)
        {

            // Asks sp_order_SelectPreviewsOrder for the neighbouring guid and loads it with
            // GetAsync for the same type. The context acquired here is used only for the scalar.
            // The finally block disposes it after the awaited GetAsync has returned.
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                var orderGuid = default(Guid?);

                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@factorType", (short)factorType),
                    new SqlParameter("@currentOrderGuid", currentOrderGuid)
                };

                // A cashier parameter is added only for a non-empty guid; with a null or empty
                // cashier the procedure gets no cashier parameter at all.
                if ((cashierGuid ?? Guid.Empty) != Guid.Empty)
                    ps.Add(new SqlParameter("cashierGuid", cashierGuid.Value));

                var result = await context.ExecuteScalarAsync<object>("sp_order_SelectPreviewsOrder", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
                if (result != null && !string.IsNullOrEmpty(result.ToString()))
                {
                    orderGuid = (Guid)result;
                }

                // Returns null both when the scalar was null or DBNull and when it was Guid.Empty.
                if ((orderGuid ?? Guid.Empty) != Guid.Empty)
                {
                    return await GetAsync((Guid)orderGuid, factorType, token, tranName).ConfigureAwait(false);
                }
                return null;
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same flow as GetPreviewsOrderAsync, through sp_order_SelectNextOrder.
        /// </summary>
        public async Task<EntityCache.Business.OrderBusiness> GetNextOrderAsync(
            Document factorType,
            Guid currentOrderGuid,
            Guid? cashierGuid,
            CancellationToken token,
            string tranName)
        {

            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var orderGuid = default(Guid?);

                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@factorType", (short)factorType),
                    new SqlParameter("@currentOrderGuid", currentOrderGuid)
                };

                if ((cashierGuid ?? Guid.Empty) != Guid.Empty)
                    ps.Add(new SqlParameter("cashierGuid", cashierGuid.Value));

                var result = await context.ExecuteScalarAsync<object>("sp_order_SelectNextOrder", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
                if (result != null && !string.IsNullOrEmpty(result.ToString()))
                {
                    orderGuid = (Guid)result;
                }

                if ((orderGuid ?? Guid.Empty) != Guid.Empty)
                {
                    return await GetAsync((Guid)orderGuid, factorType, token, tranName).ConfigureAwait(false);
                }
                return null;
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
        public async Task<EntityCache.Business.OrderBusiness> GetFirstOrderAsync(
            Document factorType,
            DateTime date,
            Guid? cashierGuid,
            CancellationToken token,
            string tranName)
        {
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                var orderGuid = default(Guid?);

                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@factorType", (short)factorType),
                    new SqlParameter("@date", date)
                };

                if ((cashierGuid ?? Guid.Empty) != Guid.Empty)
                    ps.Add(new SqlParameter("cashierGuid", cashierGuid.Value));

                var result = await context.ExecuteScalarAsync<object>("sp_order_SelectFirstOrder", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
                if (result != null && !string.IsNullOrEmpty(result.ToString()))
                {
                    orderGuid = (Guid)result;
                }

                if ((orderGuid ?? Guid.Empty) != Guid.Empty)
                {
                    return await GetAsync((Guid)orderGuid, factorType, token, tranName).ConfigureAwait(false);
                }
                return null;
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// گرفتن آخرین فاکتور
        /// با فراهم بودن امکان گرفتن به صورت روزانه یا ماهیانه 
        /// فیلتر دیت به صورت دیت میانگین ماه بودن فاکتور گرفتن به صورت ماهیانه است
        /// </summary>
        /// <param name="factorType"></param>
        /// <param name="date"></param>
        /// <param name="cashierGuid"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<EntityCache.Business.OrderBusiness> GetLastOrderAsync(
            Document factorType,
            DateTime date,
            Guid? cashierGuid,
            CancellationToken token,
            string tranName)
        {


            // Same flow through sp_order_SelectLastOrder; the date is sent exactly as the caller
            // passed it.
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                var orderGuid = default(Guid?);

                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@factorType", (short)factorType),
                    new SqlParameter("@date", date)
                };

                if ((cashierGuid ?? Guid.Empty) != Guid.Empty)
                    ps.Add(new SqlParameter("cashierGuid", cashierGuid.Value));

                var result = await context.ExecuteScalarAsync<object>("sp_order_SelectLastOrder", ps, tranName, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
                if (result != null && !string.IsNullOrEmpty(result.ToString()))
                {
                    orderGuid = (Guid)result;
                }

                if ((orderGuid ?? Guid.Empty) != Guid.Empty)
                {
                    return await GetAsync((Guid)orderGuid, factorType, token, tranName).ConfigureAwait(false);
                }
                return null;
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Collects the guids returned by sp_order_SelectNotTransfered for one document type; an
        /// empty list means none were returned.
        /// </summary>
        public async Task<List<Guid>> GetNotTransferedAsync(Document factorType, CancellationToken token, string tranName)
        {
            List<Guid> res = new List<Guid>();
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ps = new List<SqlParameter>
                {
                    new SqlParameter("@FactorType", (short)factorType)
                };
                using (var dr =
                    await context.ExecuteReaderAsync("sp_order_SelectNotTransfered", ps, tranName, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Each Guid is unboxed directly from the column named Guid.
                        res.Add((Guid)dr["Guid"]);
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Writes filter.TransferDate for one header through SP_Order_UpdateTransferDate. Unlike
        /// the read methods, it does not rethrow failures: the exception is logged and stored in
        /// the returned ReturnedSaveFuncInfo, so callers must inspect that result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {

                var res = new ReturnedSaveFuncInfo();
                var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {
                    var ps = new List<SqlParameter>
                    {
                        new SqlParameter("@OrderGuid", filter.ObjectGuid),
                        new SqlParameter("@FactorType", (short)filter.ObjectType),
                        new SqlParameter("@TransferDate", filter.TransferDate),
                    };

                    // Whatever ExecuteNoneQueryAsync returns is added to the result; no row-count
                    // check happens here.
                    res.AddReturnedValue(await context.ExecuteNoneQueryAsync("SP_Order_UpdateTransferDate", ps, tranName, token, "", CommandType.StoredProcedure).ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }

                return res;
            }
        }


        /// <summary>
        /// Sets the fare moein and tafsil accounts for a whole document type through
        /// sp_Order_UpdateFareCredit. It opens its own SqlConnection from ContextGuid instead of
        /// going through DatabaseContext, so it takes no transaction name.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateFareCreditAsync(Document factorType,
            Guid fareMoeinGuid,
            Guid fareTafsilGuid, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The using blocks dispose the command and connection even when execution throws.
                using (var connection = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("sp_Order_UpdateFareCredit", connection)
                {
                    CommandType = CommandType.StoredProcedure
                })
                {

                    // AddWithValue infers parameter types from the values: the factor type as a
                    // short, the two accounts as uniqueidentifier.
                    cmd.Parameters.AddWithValue("@factorType", (short)factorType);
                    cmd.Parameters.AddWithValue("@FareMoeinGuid", fareMoeinGuid);
                    cmd.Parameters.AddWithValue("@FareTafsilGuid", fareTafsilGuid);
                    await connection.OpenAsync(token).ConfigureAwait(false);
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
                // The error is stored in res and also rethrown, so callers see an exception and
                // never receive that res.
                throw;
            }
            return res;
        }

        /// <summary>
        /// Calls sp_Order_UpdateDetailsNotFound for a document type with a product guid and a
        /// description, on its own connection like UpdateFareCreditAsync. The command may run for
        /// up to 120 seconds.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateProductAsync(Document factorType, Guid prdGuid, string desc = "", CancellationToken token = default(CancellationToken))
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                using (var connection = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("sp_Order_UpdateDetailsNotFound", connection)
                {
                    CommandType = CommandType.StoredProcedure,
                    CommandTimeout = 120
                })
                {
                    cmd.Parameters.AddWithValue("@factorType", (short)factorType);
                    cmd.Parameters.AddWithValue("@ProductGuid", prdGuid);
                    cmd.Parameters.AddWithValue("@Desc", desc);
                    // The open uses a fresh 60000 ms (one minute) cancellation source instead of
                    // the caller's token, so it gives up after one minute whatever the caller
                    // passes. The caller's token applies only to execution.
                    await connection.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
                // As in UpdateFareCreditAsync, the error goes into res and is then rethrown.
                throw;
            }
            return res;
        }

        public Task<int> NextAttachmentNoAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateAttachmentNoAsync(Guid orderGuid, int attachmentNo, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<Guid> GetDepotGuidAsync(Guid detailGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<OrderSummaryViewModel>> GetAllSummaryAsync(Document factorType,
            DateTime? date1,
            DateTime? date2,
            CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<EntityCache.Business.OrderReportBusiness> GetLastOrderByTafsilGuidAsync(Guid tafsilGuid, Document orderType,
            CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<short> GetNextDailyFactorNoAsync(DateTime dateM, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<OrderNotPayedViewModel>> GetAllOrderNotPayedAsync(DateTime orderDate,
            Guid tafsilGuid,
            Guid orderGuid,
            CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateCustomerNameAsync(EntityCache.Business.OrderBusiness item, string name, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<decimal> GetVisitorSumPriceAsync(OrderFilter filter, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetTaxResultAsync(TaxInvoiceResultEventArgs result, CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetTaxResultAsync(List<TaxInvoiceTrackingEventArgs> list, CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateSanadAffectiveAsync(bool value, CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<OrderDetailSerialModel>> GetAllDetailSerialAsync(string serial, CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateKardexAffectiveAsync(Document factorType, bool kardexAffective, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<OrderTtmsReport>> GetOrderTtmsReportAsync(List<Guid> orderGuidList, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public async Task<EntityCache.Business.OrderReportBusiness> GetReportById2Async(int id2, Document type, bool status, CancellationToken token,
            string tranName)
        {
            return null;
        }

        public Task<ReturnedSaveFuncInfo> ChangeStatusIdAsync(Guid orderGuid, int statusId, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<List<EntityCache.Business.OrderReportBusiness>> GetAllMoghayerat50Async(List<Guid> kolGuidList, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<OrdersForUpdateCashBackModel>> GetAllForUpdateCashBackAsync(DateTime? startDate, DateTime? endDate, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateCashBackAsync(Guid orderGuid, Guid? cashBackGuid, bool isProgressed, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<decimal> GetRelatedBackSellSumAsync(Guid orderGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<decimal> TotalSumOfSales(Guid tafsilGuid, DateTime date, Document orderType,
            CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(EntityCache.Business.OrderBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetPrintCountAsync(EntityCache.Business.OrderBusiness item, DateTime dateM, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> OrderSortAsync(Document orderType, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Forwards without tryCount, like the other retry-count overloads.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.OrderBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.OrderBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

    }
}
