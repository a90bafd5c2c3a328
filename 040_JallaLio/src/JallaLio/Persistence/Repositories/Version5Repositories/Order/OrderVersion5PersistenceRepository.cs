/*
 * Stores and reads orders for one database context by calling stored procedures and turning their
 * rows into order objects. Each instance registers itself in a static map keyed by the context
 * Guid, so other code can reach it through GetInstance. It builds helper repositories for details,
 * receptions, payments, production and relationships from the same ContextHolder. Reads go through
 * GetWebOrderAsync, which fills a WebOrder from one row and then loads its detail lines and ledger
 * rows, and GetAsync maps that result to an OrderBusiness. Lookups by reception, payment or
 * navigation position first fetch an order Guid and then reuse GetAsync. Most methods dispose
 * their per-call context only when no transaction name is given.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Version5Repositories.Pardakht;
using JallaLio.Persistence.Repositories.Version5Repositories.Reception;
using JallaLio.Persistence.Repositories.Version5Repositories.Tolid;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Filters;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.EventArgs.TaxService;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Order
{

    /// <summary>
    /// One repository per context Guid. The constructor is internal, so instances are created
    /// inside this assembly and later found through GetInstance.
    /// </summary>
    public class OrderVersion5PersistenceRepository: IOrderRepository
    {
        /// <summary>
        /// Set once by Dispose, so repeated Dispose calls return early. IsDisposed exposes it.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Released and cleared by Dispose. Detail reads and deletes in this class go through
        /// orderDetV5Repo or OrderDetailVersion5PersistenceRepository.GetInstance instead.
        /// </summary>
        public IOrderDetailRepository OrderDetailRepo { get; private set; }
        /// <summary>
        /// Reads through DatabaseContext. ContextGuid below uses this holder's Guid as the key for
        /// settings, the instance map and sibling repositories.
        /// </summary>
        public WebContextHolder Context
        {
            get => this.DatabaseContext.Context;
        }
        public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Null when Context is null, because of the null-conditional access. This Guid keys
        /// LocalSettingBusiness lookups, GetInstance calls on sibling repositories, and the
        /// connection string used by the direct SqlConnection methods.
        /// </summary>
        public string ContextGuid { get => Context?.Guid; }

        /// <summary>
        /// Source of the per-call BaseModelContext. The finally blocks below dispose only contexts
        /// obtained with an empty tranName and leave transaction-bound ones to the caller.
        /// </summary>
        public ContextHolder DatabaseContext { get; private set; }

        /// <summary>
        /// Used by LoadDataWebOrderAsync to read an order's detail lines. It is built from the same
        /// ContextHolder as this repository.
        /// </summary>
        private OrderDetailVersion5PersistenceRepository orderDetV5Repo;
        private JallaLio.Persistence.Repositories.Version5Repositories.Reception.ReceptionVersion5PersistenceRepository _receptionV5;
        private JallaLio.Persistence.Repositories.Version5Repositories.Pardakht.PardakhtVersion5PersistenceRepository _pardakhtV5;
        private JallaLio.Persistence.Repositories.Version5Repositories.Tolid.TolidVersion5PersistenceRepository _tolid;
        private TableRelatioShipPersistenceRepository _relationRepo;
        /// <summary>
        /// Registers this instance under the context Guid before building the helpers. TryAdd keeps
        /// any existing entry, so a second repository for the same Guid is still constructed, but
        /// GetInstance keeps returning the first one. ThreadAbortException is rethrown untouched,
        /// while other failures are logged and rethrown. Any map entry already added stays in place
        /// when that happens.
        /// </summary>
        internal OrderVersion5PersistenceRepository(ContextHolder context)
        {
            using (var logger = new JaegerMonitor())
            {
                try
                {
                    _instances.TryAdd(context.Context.Guid, this);
                    this.DatabaseContext = context;

                    // Every helper repository receives the same ContextHolder, so they all draw
                    // their contexts from one source.
                    this.orderDetV5Repo = new(context);
                    _receptionV5 = new(context);
                    _pardakhtV5 = new(context);
                    _tolid = new (context);
                    _relationRepo = new(context);
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    Log.Error(exp);
                    throw;
                }
            }
        }

        /// <summary>
        /// Static map shared across threads and contexts. The constructor adds to it and
        /// GetInstance reads it, and ConcurrentDictionary lets both happen without an explicit
        /// lock.
        /// </summary>
        static ConcurrentDictionary<string, OrderVersion5PersistenceRepository> _instances = new();
        /// <summary>
        /// Returns null when no repository was constructed for contextGuid. TryGetValue throws
        /// ArgumentNullException for a null key; that exception is logged and rethrown.
        /// </summary>
        public static OrderVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            OrderVersion5PersistenceRepository sanad = null;
            try
            {
                _instances.TryGetValue(contextGuid, out sanad);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }

            return sanad;
        }

        public bool IsDisposed => _isDisposed;

        /// <summary>
        /// The flag is set before OrderDetailRepo is released. If the release fails, the object is
        /// still marked disposed and a second call will not retry.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                OrderDetailRepo?.Dispose();
                OrderDetailRepo = null;
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                throw;
            }
        }

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes an order and its dependents in a fixed order: ledger detail rows, order detail
        /// rows, relationships, then the order row itself. Results accumulate in one
        /// ReturnedSaveFuncInfo, and the method returns early once HasError is set, so later steps
        /// do not run after a failed one. Exceptions are logged and added to the result instead of
        /// being thrown, so callers must check HasError.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, Document orderType, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // The context is obtained before the try. A failure here escapes as an exception, not
            // inside res, and the finally below does not run for it.
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                // The id is resolved with the order type the caller passed, before the remapping
                // below. A result of zero or less raises an exception that the catch records in
                // res.
                int orderId = await Guid_To_IdAsync(guid, orderType, token, tranName);
                if (orderId <= 0)
                    throw new ArgumentException($"value({orderId}) for orderId is not value");

                // Production raw-material receipt and reject orders are deleted under
                // TolidKhoroojMavadAvalieh. For example, a TolidRejeMavadAvalieh order passes
                // TolidKhoroojMavadAvalieh as SanadType and FactorType to every later step.
                if (orderType == Document.TolidDaryaftMavadAvalieh
                   || orderType == Document.TolidRejeMavadAvalieh)
                    orderType = Document.TolidKhoroojMavadAvalieh;

                var parms = new List<SqlParameter>()
                {
                    new SqlParameter("@SanadID", orderId),
                    new SqlParameter("@SanadType", orderType)
                };

                // Ledger rows keyed by SanadID and SanadType are removed first. Their result is
                // only checked together with the detail removal, at the HasError test after the
                // next call.
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_SanadDet_DeleteRows", parms, tranName: tranName));

                // Detail removal goes through the detail repository registered for this context
                // Guid and receives the same tranName as the other deletes.
                res.AddReturnedValue(await OrderDetailVersion5PersistenceRepository.GetInstance(ContextGuid).RemoveRangeDetailsAsync(orderId, orderType, tranName));
                if (res.HasError)
                    return res;

                //---- delete relation ship
                res.AddReturnedValue(await _relationRepo.RemoveRangeAsync(guid, orderType, token, tranName));
                if (res.HasError)
                    return res;

                // sp_Orders_Delete receives the discount and product account Guids for the sell,
                // buy, back-buy and back-sell codings from this context's local settings. It also
                // gets three fixed moein defaults. GetSetting is called once per parameter, always
                // with the same ContextGuid.
                parms = new List<SqlParameter>()
                {
                    new SqlParameter("@OrderId", orderId),
                    new SqlParameter("@FactorType", orderType),

                    new SqlParameter("@DiscountSellTafsilGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.SellCoding.Debit_TafsilGuid_Discount),
                    new SqlParameter("@DiscountSellMoeinGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.SellCoding.Debit_MoeinGuid_Discount),
                    new SqlParameter("@DiscountBuyTafsilGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.BuyCoding.Credit_TafsilGuid_Discount),
                    new SqlParameter("@DiscountBuyMoeinGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.BuyCoding.Credit_MoeinGuid_Discount),

                    new SqlParameter("@SellTafsilGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.SellCoding.Credit_TafsilGuid_Product),
                    new SqlParameter("@SellMoeinGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.SellCoding.Credit_MoeinGuid_Product),
                    new SqlParameter("@BuyTafsilGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.BuyCoding.Debit_TafsilGuid_Product),
                    new SqlParameter("@BuyMoeinGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.BuyCoding.Debit_MoeinGuid_Product),
                    new SqlParameter("@BackBuyTafsilGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product),
                    new SqlParameter("@BackBuyMoeinGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product),
                    new SqlParameter("@BackSellTafsilGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.BackSellCoding.Debit_TafsilGuid_Product),
                    new SqlParameter("@BackSellMoeinGuid", LocalSettingBusiness.GetSetting(ContextGuid, default).CodeSetting.BackSellCoding.Debit_MoeinGuid_Product),

                    new SqlParameter("@AmaniVoroodMoeinGuid", ParentDefaults.MoeinCoding.CLSMoein29860),
                    new SqlParameter("@AmaniKhoroojMoeinGuid", ParentDefaults.MoeinCoding.CLSMoein29957),
                    new SqlParameter("@ProductMoeinGuid", ParentDefaults.MoeinCoding.CLSMoein50),
                };

                // Last step. The HasError check after it leaves res unchanged, because res is
                // returned either way.
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Orders_Delete", parms, tranName: tranName));

                if (res.HasError)
                    return res;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                res.AddReturnedValue(exp);
            }
            finally
            {
                // Inside a named transaction the context stays open for the caller. Otherwise it
                // was created for this call and is disposed here, even after an error.
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }

            return res;
        }

        /// <summary>
        /// Runs SP_Set_OrderPrintCount with the order's Guid and the given date; only item.Guid is
        /// read from the order. Failures come back in the result instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetPrintCountAsync(OrderBusiness item, DateTime dateM, CancellationToken token, string tranName)
        {
            using var logger = new JaegerMonitor();
            ReturnedSaveFuncInfo res = new ();
            // As in the other methods, a failure while getting the context is thrown rather than
            // recorded in res.
            BaseModelContext context = await this.DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parms = new List<SqlParameter>()
                {
                    new SqlParameter("@OrderGuid", item.Guid),
                    new SqlParameter("@DateM", dateM)
                };

                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("SP_Set_OrderPrintCount", parms, tranName: tranName));
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }

            return res;
        }

        /// <summary>
        /// Chooses the sort procedure from the order type: SellInvoice runs SP_Sell_Sort and
        /// BuyInvoice runs SP_Buy_Sort. Errors are logged and returned in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> OrderSortAsync(Document orderType, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ();
            BaseModelContext context = await this.DatabaseContext.GetContextAsync(tranName);
            try
            {
                string spName = "";
                switch (orderType)
                {
                    case Document.SellInvoice:
                        spName = @"SP_Sell_Sort";
                        break;
                    case Document.BuyInvoice:
                        spName = @"SP_Buy_Sort";
                        break;
                }

                res.AddReturnedValue(await context.ExecuteNoneQueryAsync(spName, tranName: tranName));
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                res.AddReturnedValue(exp);
            }

            return res;
        }

        /// <summary>
        /// Returns null when no row matches both guid and factorType; otherwise it maps the loaded
        /// WebOrder to an OrderBusiness. Cancellation and thread aborts propagate without logging.
        /// Other exceptions are logged and rethrown, so callers never get a partly built order.
        /// </summary>
        public async Task<OrderBusiness> GetAsync(Guid guid, Document factorType, CancellationToken token, string tranName)
        {
            OrderBusiness item;

            try
            {
                var data = await GetWebOrderAsync(guid, factorType, token, tranName);

                if (data == null)
                    return null;

                // Marks the freshly read entity as unchanged before it is mapped.
                data.ChangeStatus = EntityChangeSt.None;

                // Mapping is keyed by ContextGuid, and the token and tranName are passed on to the
                // mapper.
                item = await OrderMapper.Instance.MapAsync(ContextGuid, data, tranName: tranName, token: token);

                // A SellExpenseInvoice stored without a counterparty tafsil is given
                // CLSTafsilZayeat under the Depot system. Such invoices therefore come back with a
                // tafsil set.
                if(item.FactorType == Document.SellExpenseInvoice
                    && item.GetTafsilGuid() == Guid.Empty)
                {
                    await item.SetTafsilGuid(ParentDefaults.TafsilCoding.CLSTafsilZayeat, EnSystem.Depot, false, token, tranName);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch(ThreadAbortException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }

            return item;
        }

        public Task<OrderBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("Please Use Get By FactorType !!");
        }

        public Task<OrderReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(OrderBusiness order, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ();
            BaseModelContext context = await this.DatabaseContext.GetContextAsync(tranName);

            try
            {
                throw new NotImplementedException();
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                res.AddReturnedValue(exp);
            }

            return res;
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Completes at once with a null list, so callers must handle null rather than an empty
        /// list.
        /// </summary>
        public Task<List<OrderBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            return Task.FromResult((List<OrderBusiness>)null);
        }

        public Task Add2CacheAsync(OrderBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads at most one row from sp_Orders_GetByGuid, with the Document sent as short. No row
        /// leaves the result null, which GetAsync turns into a null order. LoadDataWebOrderAsync
        /// runs its own queries on this same context while the reader is still open. The context is
        /// disposed only after loading finishes, and only when tranName is empty.
        /// </summary>
        private async Task<WebOrder> GetWebOrderAsync(Guid guid, Document type, CancellationToken token, string tranName = "")
        {
            WebOrder item = null;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                #region sp_Orders_GetByGuid

                List<SqlParameter> sqlParameter = new List<SqlParameter>()
                    { new SqlParameter("@guid", guid), new SqlParameter("@FactorType", (short)type) };

                using (DbDataReader dr = await context.ExecuteReaderAsync(@"sp_Orders_GetByGuid", parmeters: sqlParameter, tranName: tranName))
                {
                    // Only the first row is used; any further rows are not read.
                    if (dr.Read())
                    {
                        item = await LoadDataWebOrderAsync(context, dr, token, tranName);
                    }

                    dr.Close();
                }

                #endregion GetAllAsync
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if(String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }

            return item;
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
        /// Turns a per-type number Id2 into the order Guid through sp_Orders_ID2_To_Guid. The
        /// lookup is scoped by the factor type, sent as short.
        /// </summary>
        public async Task<Guid> GetById2Async(CancellationToken token, string tranName, int id2, Document factorType)
        {
            Guid guid = Guid.Empty;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqlParameter = new List<SqlParameter> { new SqlParameter("@id2", id2), new SqlParameter("@FactorType", (short)factorType) };

                guid = await context.ExecuteScalarAsync<Guid>(@"sp_Orders_ID2_To_Guid", parmeters: sqlParameter, tranName: tranName);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }
            return guid;
        }

        /// <summary>
        /// Returns the scalar from sp_Orders_NextId2 for one factor type. Exceptions are logged and
        /// rethrown rather than returned as 0.
        /// </summary>
        public async Task<int> NextId2Async(Document factorType, CancellationToken token, string tranName)
        {
            int res = 0;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);

            try
            {
                List<SqlParameter> sqlParameter = new List<SqlParameter> { new SqlParameter("@FactorType", (short)factorType) };

                res = await context.ExecuteScalarAsync<int>(@"sp_Orders_NextId2", parmeters: sqlParameter, tranName: tranName);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }

            return res;
        }

        public Task<bool> CustomerIsSend(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds optional filter parameters and loads report rows from sp_Order_SelectAll. It then
        /// narrows those rows in memory by the search terms and returns them sorted by Date. Unset
        /// range bounds are not sent, so the procedure uses its own defaults for them.
        /// </summary>
        public async Task<IEnumerable<OrderReportBusiness>> GetAllAsync(OrderFilter filter, CancellationToken token, string tranName)
        {
            IEnumerable <OrderReportBusiness> list = new List<OrderReportBusiness>();
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {                
                // @Numbers and @FactorType are always sent. Every other parameter is added only
                // when the filter supplies a value.
                var parameter = new List<SqlParameter> { new SqlParameter("@Numbers", filter.Numbers) };
                if (filter.DateFrom.HasValue)
                    parameter.Add(new SqlParameter("@Date1", filter.DateFrom));
                if (filter.DateTo.HasValue)
                    parameter.Add(new SqlParameter("@Date2", filter.DateTo));
                if (filter.IsLast30.HasValue)
                    parameter.Add(new SqlParameter("@last30", filter.IsLast30));
                // Guid filters need both HasValue and a non-empty value, so Guid.Empty counts as
                // no filter. The same rule applies to the visitor, cashier and customer-group
                // filters.
                if (filter.TafsilGuid.HasValue && (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty))
                    parameter.Add(new SqlParameter("@tafsilGuid", filter.TafsilGuid));
                if (filter.FareFrom.HasValue)
                    parameter.Add(new SqlParameter("@Fair1", filter.FareFrom));
                if (filter.FareTo.HasValue)
                    parameter.Add(new SqlParameter("@Fair2", filter.FareTo));
                if (filter.DiscountFrom.HasValue)
                    parameter.Add(new SqlParameter("@Discount1", filter.DiscountFrom));
                if (filter.DiscountTo.HasValue)
                    parameter.Add(new SqlParameter("@Discount2", filter.DiscountTo));
                if (filter.SumFrom.HasValue)
                    parameter.Add(new SqlParameter("@SUM1", filter.SumFrom));
                if (filter.SumTo.HasValue)
                    parameter.Add(new SqlParameter("@Sum2", filter.SumTo));
                // The value %% means no description filter; any other value is passed to the
                // procedure as @Description.
                if (filter.Description != "%%")
                    parameter.Add(new SqlParameter("@Description", filter.Description));
                if (filter.VisitorTafsilGuid.HasValue && (filter.VisitorTafsilGuid != null && filter.VisitorTafsilGuid != Guid.Empty))
                    parameter.Add(new SqlParameter("@VTafsilGuid", filter.VisitorTafsilGuid));
                if (filter.CashierGuid.HasValue && (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty))
                    parameter.Add(new SqlParameter("@CashierGuid", filter.CashierGuid));
                if (filter.VisitorPriceFrom.HasValue)
                    parameter.Add(new SqlParameter("@VisitorPrice1", filter.VisitorPriceFrom));
                if (filter.VisitorPriceTo.HasValue)
                    parameter.Add(new SqlParameter("@VisitorPrice2", filter.VisitorPriceTo));
                if (filter.TaxFrom.HasValue)
                    parameter.Add(new SqlParameter("@Tax1", filter.TaxFrom));
                if (filter.TaxTo.HasValue)
                    parameter.Add(new SqlParameter("@Tax2", filter.TaxTo));
                if (filter.Id2From.HasValue)
                    parameter.Add(new SqlParameter("@Number1", filter.Id2From));
                if (filter.Id2To.HasValue)
                    parameter.Add(new SqlParameter("@Number2", filter.Id2To));
                if (filter.CustomerGroupGuid.HasValue && (filter.CustomerGroupGuid != null && filter.CustomerGroupGuid != Guid.Empty))
                    parameter.Add(new SqlParameter("@CustGroupGuid", filter.CustomerGroupGuid));

                parameter.Add(new SqlParameter("@FactorType", (short)filter.FactorType));

                #region sp_Order_SelectAll
                using (System.Data.Common.DbDataReader dr =
                    await context.ExecuteReaderAsync("sp_Order_SelectAll",
                    parmeters: parameter,
                    commandType: CommandType.StoredProcedure,
                    tranName: tranName))
                {
                    // One item is added per returned row, so the list holds every row the
                    // procedure returned before the search narrows it.
                    while (await dr.ReadAsync())
                    {
                        OrderReportBusiness item = await LoadDataOrderReportAsync(dr);

                        ((List<OrderReportBusiness>)list).Add(item);
                    }

                    dr.Close();
                }
                #endregion GetAllAsync

                // A null search becomes an empty string before it is split.
                if (String.IsNullOrEmpty(filter.Search))
                    filter.Search = "";

                // Splits the search on whitespace, slashes, brackets, operators, quotes and
                // punctuation, including the Arabic-script question mark and comma, which are
                // listed in this string.
                var sterms = PacketParser.Text.SplitString(filter.Search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                if (sterms?.Count > 0)
                {
                    // Each non-blank term adds another Where, so the terms combine with AND. For
                    // example, 'Ali 1500' keeps only rows that match 'Ali' in some field and also
                    // match '1500' as text or as an amount.
                    foreach (var term in sterms)
                    {
                        if (!String.IsNullOrEmpty(term) && term.Trim() != "")
                        {
                            // When a term parses to a positive number, rows whose Sum, B1 to B4,
                            // discounts, fare, tax or Avarez equal it exactly also match. For
                            // '1500', a row with Tax 1500 passes even if no text field contains
                            // that string.
                            decimal price = PacketParser.Utilities.ParseToDecimal(term);

                            // The Where chain is lazy. Because term and price are declared inside
                            // the loop, each filter keeps its own values. String.Contains compares
                            // ordinally and case-sensitively, and all filters run when the list is
                            // sorted and copied at the return.
                            list = list.Where(x =>
                                x.CustomerFullName.Contains(term)
                                || x.Id2.ToString().Contains(term)
                                || x.Description.Contains(term)
                                || x.BazaryabFullName.Contains(term)
                                || (price > 0 && (x.Sum == price || x.B1 == price || x.B2 == price || x.B3 == price || x.B4 == price || x.Discount == price || x.DiscountRows == price || x.Keraye == price || x.Tax == price || x.Avarez == price))
                            );
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }

            // OrderBy followed by ToList runs the pending search filters and returns a new list
            // sorted by Date in ascending order.
            return list?.OrderBy(q => q.Date).ToList();
        }

        /// <summary>
        /// Finds the order linked to a reception. It tries the order as a SellInvoice first, then
        /// as a BuyReceipt when that lookup returns null. Returns null when neither type matches or
        /// no link exists.
        /// </summary>
        public async Task<OrderBusiness> GetAsyncByReceptionGuidAsync(Guid receptionGuid, CancellationToken token, string tranName)
        {
            OrderBusiness order = null;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqlParameter = new List<SqlParameter> { new SqlParameter("@receptionGuid", receptionGuid) };

                // The scalar is read as object so null or DBNull can be tested before the Guid
                // cast. DBNull.Value.ToString() is empty, so a missing link never reaches the
                // cast.
                object orderGuid = await context.ExecuteScalarAsync<object>(@"sp_GetOrderGuid_By_ReceptionGuid", parmeters: sqlParameter,
                    tranName: tranName);
             
                if (orderGuid != null && !String.IsNullOrEmpty(orderGuid.ToString()))
                {
                    order = await GetAsync((Guid)orderGuid, Document.SellInvoice, token, tranName);
                }

                if (order == null && orderGuid != null && !String.IsNullOrEmpty(orderGuid.ToString()))
                {
                    order = await GetAsync((Guid)orderGuid, Document.BuyReceipt, token, tranName);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close connection if method is running on transaction
                    await context.DisposeAsync();
                }
            }

            return order;
        }

        /// <summary>
        /// Same pattern for payments: the order is tried as a BuyInvoice first, then as
        /// BuyOtherDoc. Returns null when neither matches.
        /// </summary>
        public async Task<OrderBusiness> GetAsyncByPardakhtGuidAsync(Guid pardakhtGuid, CancellationToken token, string tranName)
        {
            OrderBusiness order = null;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqlParameter = new List<SqlParameter> { new SqlParameter("@pardakhtGuid", pardakhtGuid) };

                object orderGuid = await context.ExecuteScalarAsync<object>(@"sp_GetOrderGuid_By_PardakhtGuid", parmeters: sqlParameter, tranName: tranName);
                if (orderGuid != null && !String.IsNullOrEmpty(orderGuid.ToString()))
                    order = await GetAsync((Guid)orderGuid, Document.BuyInvoice, token, tranName);

                if (order == null && orderGuid != null && !String.IsNullOrEmpty(orderGuid.ToString()))
                    order = await GetAsync((Guid)orderGuid, Document.BuyOtherDoc, token, tranName);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close connection if method is running on transaction
                    await context.DisposeAsync();
                }
            }

            return order;
        }

        /// <summary>
        /// Reads the database through GetAsync; this class has no separate cache path.
        /// </summary>
        public Task<OrderBusiness> GetFromDbAsync(Guid guid, Document factorType, CancellationToken token, string tranName)
        {
            return GetAsync(guid, factorType, token, tranName);
        }

        public Task<IEnumerable<OrderBusiness>> GetAllAsyncSearchAsync(string search, CancellationToken token, short tasvieshode, short printshode, bool? status, string tranName)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Returns the procedure's total for one tafsil, factor type and date, or 0 when the scalar
        /// is null.
        /// </summary>
        public async Task<decimal> TotalSumOfSales(Guid tafsilGuid, DateTime date, Document orderType, CancellationToken token, string tranName)
        {
            decimal res = default;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parmeters = new List<SqlParameter>();
                parmeters.Add(new SqlParameter("@tafsilGuid", tafsilGuid));
                parmeters.Add(new SqlParameter("@FactorType", (short)orderType));
                parmeters.Add(new SqlParameter("@Date", date));

                object obj = await context.ExecuteScalarAsync<object>(@"Sp_Order_GetTotalSumOFOrderToCustomer", parmeters: parmeters, tranName: tranName);
                // (decimal)obj is an unboxing cast, so the procedure must return a decimal value.
                res = obj != null ? (decimal)obj : 0;
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }
            return res;
        }

        /// <summary>
        /// Maps an internal Id plus a factor type to the order Guid. It is the counterpart of
        /// Guid_To_IdAsync below.
        /// </summary>
        public async Task<Guid> Id_To_GuidAsync(int id, Document type, CancellationToken token, string tranName = "")
        {
            Guid guid = Guid.Empty;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                #region sp_Orders_ID_To_Guid

                List<SqlParameter> sqlParameter = new List<SqlParameter> { new SqlParameter("@id", id), new SqlParameter("@FactorType", (short)type) };

                guid = await context.ExecuteScalarAsync<Guid>(@"sp_Orders_ID_To_Guid", parmeters: sqlParameter, tranName: tranName);

                #endregion sp_Oeders_ID_To_Guid
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }
            return guid;
        }

        /// <summary>
        /// RemoveAsync relies on this returning a positive id for an existing order of the given
        /// type.
        /// </summary>
        public async Task<int> Guid_To_IdAsync(Guid guid, Document type, CancellationToken token, string tranName = "")
        {
            int id = 0;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqlParameter = new List<SqlParameter> { new SqlParameter("@Guid", guid), new SqlParameter("@FactorType", (short)type) };

                id = await context.ExecuteScalarAsync<int>(@"sp_Orders_Guid_To_Id", parmeters: sqlParameter, tranName: tranName);

            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }
            return id;
        }

        #region private
        private async Task<OrderReportBusiness> LoadDataOrderReportAsync(DbDataReader dr)
        {
            OrderReportBusiness item = new OrderReportBusiness(ContextGuid);

            #region Order.Sell

            try
            {
            }
            catch (Exception exp)
            {
                Log.Error(exp);
            }

            #endregion Order.Sell

            return item;
        }
        /// <summary>
        /// Copies one order row into a WebOrder and adjusts some accounts by type. It then loads
        /// the order's detail lines and ledger rows. Each column is read only when it is not
        /// DBNull, so absent values keep the WebOrder defaults. Any exception is logged and
        /// rethrown to GetWebOrderAsync.
        /// </summary>
        private async Task<WebOrder> LoadDataWebOrderAsync(BaseModelContext context, DbDataReader dr, CancellationToken token, string tranName)
        {
            WebOrder item = new WebOrder();
            try
            {
                item.ChangeStatus = EntityChangeSt.None;

                #region Order.Sell

                if (dr["Guid"] != DBNull.Value)
                    item.Guid = (Guid)dr["Guid"];
                // The Guid keys the detail and ledger lookups at the end, so a missing or empty
                // Guid stops the load here.
                if (item.Guid == Guid.Empty)
                    throw new InvalidOperationException("orderDetail guid is null or empty!");
                if (dr["Id"] != DBNull.Value)
                    item.Id = (int)dr["Id"];
                if (dr["Description"] != DBNull.Value)
                    item.Description = dr["Description"].ToString();
                if (dr["SanadSt"] != DBNull.Value)
                    item.SanadSt = (SanadSt)dr["SanadSt"];
                if (dr["B1"] != DBNull.Value)
                    item.B1 = (decimal)dr["B1"];
                if (dr["B2"] != DBNull.Value)
                    item.B2 = (decimal)dr["B2"];
                if (dr["B3"] != DBNull.Value)
                    item.B3 = (decimal)dr["B3"];
                if (dr["B4"] != DBNull.Value)
                    item.B4 = (decimal)dr["B4"];

                if (dr["B1TafsilGuid"] != DBNull.Value)
                    item.B1TafsilGuid = (Guid)dr["B1TafsilGuid"];
                if (dr["B2TafsilGuid"] != DBNull.Value)
                    item.B2TafsilGuid = (Guid)dr["B2TafsilGuid"];
                if (dr["B3TafsilGuid"] != DBNull.Value)
                    item.B3TafsilGuid = (Guid)dr["B3TafsilGuid"];
                if (dr["B4TafsilGuid"] != DBNull.Value)
                    item.B4TafsilGuid = (Guid)dr["B4TafsilGuid"];

                if (dr["B1MoeinGuid"] != DBNull.Value)
                    item.B1MoeinGuid = (Guid)dr["B1MoeinGuid"];
                if (dr["B2MoeinGuid"] != DBNull.Value)
                    item.B2MoeinGuid = (Guid)dr["B2MoeinGuid"];
                if (dr["B3MoeinGuid"] != DBNull.Value)
                    item.B3MoeinGuid = (Guid)dr["B3MoeinGuid"];
                if (dr["B4MoeinGuid"] != DBNull.Value)
                    item.B4MoeinGuid = (Guid)dr["B4MoeinGuid"];

                if (dr["Id2"] != DBNull.Value)
                    item.Id2 = (int)dr["Id2"];

                if (dr["Tax"] != DBNull.Value)
                    item.Tax = (decimal)dr["Tax"];

                if (dr["TaxTafsilGuid"] != DBNull.Value)
                    item.TaxTafsilGuid = (Guid)dr["TaxTafsilGuid"];
                if (dr["TaxMoeinGuid"] != DBNull.Value)
                    item.TaxMoeinGuid = (Guid)dr["TaxMoeinGuid"];

                if (dr["Avarez"] != DBNull.Value)
                    item.Avarez = (decimal)dr["Avarez"];
                if (dr["AvarezTafsilGuid"] != DBNull.Value)
                    item.AvarezTafsilGuid = (Guid)dr["AvarezTafsilGuid"];
                if (dr["AvarezMoeinGuid"] != DBNull.Value)
                    item.AvarezMoeinGuid = (Guid)dr["AvarezMoeinGuid"];

                // The CashierGuid column fills UserAccGuid.
                if (dr["CashierGuid"] != DBNull.Value)
                {
                    item.UserAccGuid = (Guid)dr["CashierGuid"];
                }

                if (dr["Discount"] != DBNull.Value)
                    item.Discount = (decimal)dr["Discount"];

                if (dr["DateM"] != DBNull.Value)
                    item.Date = (DateTime)dr["DateM"];

                // ServerId is kept as text in HostRefrenced.
                if (dr["ServerId"] != DBNull.Value)
                    item.HostRefrenced = dr["ServerId"].ToString();

                if (dr["TafsilGuid"] != DBNull.Value)
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];


                if (dr["SellerFactorNo"] != DBNull.Value)
                    item.SellerFactorNo = dr["SellerFactorNo"].ToString();

                if (dr["MoeinGuid"] != DBNull.Value)
                    item.MoeinGuid = (Guid)dr["MoeinGuid"];

                // FactorType is read through its string form and parsed to short, so the value is
                // not unboxed to a specific integer type before the Document cast.
                if (dr["FactorType"] != DBNull.Value)
                {
                    short val = PacketParser.Utilities.ParseToShort(dr["FactorType"].ToString());
                    item.FactorType = (Document)val;
                }

                // For the four listed type and moein pairs, the stored moein is replaced with
                // CLSMoein9. For example, a SellInvoice read with CLSMoein16 comes back with
                // CLSMoein9, while a BuyInvoice with CLSMoein16 keeps it.
                if (item.FactorType == Document.SellInvoice && item.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein16) //درحیف بودن در لیست های دیگر جستجو نشود
                    item.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                else if (item.FactorType == Document.BuyInvoice && item.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein17) //درحیف بودن در لیست های دیگر جستجو نشود
                    item.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                else if (item.FactorType == Document.BuyOtherDoc && item.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein32)
                    item.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                else if (item.FactorType == Document.BuyReceipt && item.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein33)
                    item.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;

                // The Fare column fills Keraye, which the fare checks further down depend on.
                if (dr["Fare"] != DBNull.Value)
                    item.Keraye = (decimal)dr["Fare"];

                if (dr["FareTafsilGuid"] != DBNull.Value)
                    item.FareTafsilGuid = (Guid)dr["FareTafsilGuid"];

                if (dr["FareMoeinGuid"] != DBNull.Value)
                    item.FareMoeinGuid = (Guid)dr["FareMoeinGuid"];

                if (dr["CustomerFullName"] != DBNull.Value)
                    item.CustomerFullName = dr["CustomerFullName"].ToString();

                if (dr["SanadNo"] != DBNull.Value)
                    item.SanadNo = (int)dr["SanadNo"];

                if (dr["ReceptionGuid"] != DBNull.Value)
                    item.ReceptionGuid = (Guid)dr["ReceptionGuid"];

                if (dr["PardakhtGuid"] != DBNull.Value)
                    item.PardakhtGuid = (Guid)dr["PardakhtGuid"];

                if (dr["DateSabt"] != DBNull.Value)
                    item.DateSabt = (DateTime)dr["DateSabt"];

                if (dr["TasviyeDay"] != DBNull.Value)
                    item.TasvieDay = (int)dr["TasviyeDay"];

                if (dr["IP"] != DBNull.Value)
                    item.Ip = dr["IP"].ToString();

                if (dr["Source"] != DBNull.Value)
                    item.Source = (ENSource)dr["Source"];

                if (dr["PrintCount"] != DBNull.Value)
                    item.PrintCount = (Int16)dr["PrintCount"];

                if (dr["TotalHazine"] != DBNull.Value)
                    item.TotalHazine = (decimal)dr["TotalHazine"];
                if (dr["TotalHazine1"] != DBNull.Value)
                    item.TotalHazine1 = (decimal)dr["TotalHazine1"];
                if (dr["TotalHazine2"] != DBNull.Value)
                    item.TotalHazine2 = (decimal)dr["TotalHazine2"];
                if (dr["TotalHazine3"] != DBNull.Value)
                    item.TotalHazine3 = (decimal)dr["TotalHazine3"];
                if (dr["TotalHazine4"] != DBNull.Value)
                    item.TotalHazine4 = (decimal)dr["TotalHazine4"];
                if (dr["TotalHazine5"] != DBNull.Value)
                    item.TotalHazine5 = (decimal)dr["TotalHazine5"];

                if (dr["HazineTafsilGuid1"] != DBNull.Value)
                    item.HazineTafsilGuid1 = (Guid)dr["HazineTafsilGuid1"];
                if (dr["HazineTafsilGuid2"] != DBNull.Value)
                    item.HazineTafsilGuid2 = (Guid)dr["HazineTafsilGuid2"];
                if (dr["HazineTafsilGuid3"] != DBNull.Value)
                    item.HazineTafsilGuid3 = (Guid)dr["HazineTafsilGuid3"];
                if (dr["HazineTafsilGuid4"] != DBNull.Value)
                    item.HazineTafsilGuid4 = (Guid)dr["HazineTafsilGuid4"];
                if (dr["HazineTafsilGuid5"] != DBNull.Value)
                    item.HazineTafsilGuid5 = (Guid)dr["HazineTafsilGuid5"];

                if (dr["HazineMoeinGuid1"] != DBNull.Value)
                    item.HazineMoeinGuid1 = (Guid)dr["HazineMoeinGuid1"];
                if (dr["HazineMoeinGuid2"] != DBNull.Value)
                    item.HazineMoeinGuid2 = (Guid)dr["HazineMoeinGuid2"];
                if (dr["HazineMoeinGuid3"] != DBNull.Value)
                    item.HazineMoeinGuid3 = (Guid)dr["HazineMoeinGuid3"];
                if (dr["HazineMoeinGuid4"] != DBNull.Value)
                    item.HazineMoeinGuid4 = (Guid)dr["HazineMoeinGuid4"];
                if (dr["HazineMoeinGuid5"] != DBNull.Value)
                    item.HazineMoeinGuid5 = (Guid)dr["HazineMoeinGuid5"];

                if (dr["BarnameNo"] != DBNull.Value)
                    item.BarnameNo = dr["BarnameNo"].ToString();

                if (dr["TransferDate"] != DBNull.Value)
                    item.TransferDate = (DateTime?)dr["TransferDate"];

                if (dr["ProductTafsilGuid"] != DBNull.Value)
                    item.ProductTafsilGuid = (Guid)dr["ProductTafsilGuid"];
                if (dr["ProductMoeinGuid"] != DBNull.Value)
                    item.ProductMoeinGuid = (Guid)dr["ProductMoeinGuid"];


                // For SellExpenseInvoice, the product accounts just read are overwritten with the
                // ZayeatCoding values from local settings, so the stored columns are not used for
                // this type.
                if(item.FactorType == Document.SellExpenseInvoice)
                {
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    item.ProductMoeinGuid = setting.CodeSetting.ZayeatCoding.Credit_MoeinGuid_Product;
                    item.ProductTafsilGuid = setting.CodeSetting.ZayeatCoding.Credit_TafsilGuid_Product;
                }


                if (dr["DiscountMoeinGuid"] != DBNull.Value)
                    item.DiscountMoeinGuid = (Guid)dr["DiscountMoeinGuid"];
                if (dr["DiscountTafsilGuid"] != DBNull.Value)
                    item.DiscountTafsilGuid = (Guid)dr["DiscountTafsilGuid"];

                #endregion Order.Sell

                // Details are requested by the Guid and FactorType read above, so both must be
                // filled before this call.
                var details = await orderDetV5Repo.GetAllDetailsAsync(item.Guid, item.FactorType, tranName);
                // An empty or null detail list is written to the error log with the type, Id2 and
                // Guid, and an empty list is set.
                if (details != null && details.Count > 0)
                {
                    item.ListKala = details;
                }
                else
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog($"فاکتور {item.FactorType.GetDisplay()} با اقلام خالی \r\n" +
                        $"شماره فاکتور: {item.Id2}\r\n" +
                        $"شناسه فاکتور: {item.Guid}");
                    item.ListKala = new List<WebOrderDetail>();
                }

                // First fare fallback: a BuyInvoice with fare but no fare moein gets CLSMoein31
                // and CLSTafsil29771. For example, Keraye 500 with an empty FareMoeinGuid
                // continues with both accounts set.
                if (item.Keraye > 0 
                    && item.FactorType == Document.BuyInvoice
                    && item.FareMoeinGuid == Guid.Empty)
                {
                    item.FareMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein31;
                    item.FareTafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil29771;
                }

                // After the BuyInvoice fill-in, any type other than SellInvoice that still has
                // fare but no fare moein stops the load. For example, a BuyReceipt with Keraye 500
                // and no fare account throws here, and GetAsync rethrows the exception.
                if (item.Keraye > 0 && item.FactorType != Document.SellInvoice && item.FareMoeinGuid == Guid.Empty)
                    throw new NotImplementedException($"FactorType({item.FactorType}) keraye moeinGuid is empty!");

                // Only a SellInvoice can reach this point with fare and no fare moein, because
                // other types threw above. The notice is appended to Description (or becomes it
                // when empty), and FareMoeinGuid is set to CLSMoein31 while FareTafsilGuid keeps
                // its value.
                if(item.Keraye > 0 && item.FareMoeinGuid == Guid.Empty)
                {
                    string message = $"OrderGuid:{item.Guid}\r\n" +
               $"Keraye:{item.Keraye}\r\n" +
               $"FactorType:{item.FactorType}\r\n" +
               $"FareMoeinGuid:{item.FareMoeinGuid}\r\n" +
               $"FareTafsilGuid:{item.FareTafsilGuid}\r\n" +
               $"طرف حساب کرایه مشخص نشده است ولیکن کرایه مقدار دهی شده.";

                    if (String.IsNullOrEmpty(item.Description))
                        item.Description = message;
                    else
                        item.Description += "\r\n" + message;

                    item.FareMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein31;
                }

                // ListKala is set again from details. When details is non-null, that same list is
                // used; when it is null, a new empty list is used. The service-line fallback below
                // adds to whichever list ends up here.
                item.ListKala = details ?? new List<WebOrderDetail>();
                // A SellInvoice with no detail lines gets one generated line so the customer
                // account still matches. sumKhadamat is read from [order.sell], and when it is
                // positive it becomes a quantity-1 line priced at that sum. For example, a sum of
                // 2000000 gives one line with Price 2000000 on the first depot and the first
                // NonInventory product.
                if (item.ListKala?.Any() != true 
                    && item.FactorType == Document.SellInvoice)
                {
                    // Depot list for the Depot system; its first entry supplies DepotGuid for the
                    // generated line.
                    var depots = await EntityCache.Business.DepotBusiness.GetAllAsync(ContextGuid, EnSystem.Depot, true, tranName);
                    decimal price;
                    // A plain-text query run on the same context and tranName as the header read.
                    using (DbDataReader sumReader = await context.ExecuteReaderAsync("Select sumKhadamat from [order.sell] where Guid=@Guid",
                        parmeters: new List<SqlParameter> { new SqlParameter("@Guid", item.Guid) },
                        commandType: CommandType.Text,
                        tranName: tranName))
                    {
                        await sumReader.ReadAsync();
                        // Reads the first column of the current row. The (decimal) unboxing cast
                        // needs a decimal column value.
                        price = (decimal)sumReader[0];
                    }
                    if (price > 0)
                    {
                        var products = await EntityCache.Business.ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Depot, null, default, tranName);
                        // The first NonInventory product from the product list; its Guid becomes
                        // ProductGuid on the generated line.
                        var product = products?.FirstOrDefault(p => p.Type == EnProductType.NonInventory);
                        item.ListKala.Add(new WebOrderDetail()
                        {
                            DepotGuid = depots.FirstOrDefault().Guid,
                            Description = "اطلاعاتی از حدمات فاکتور شده موجود نبود به همین دلیل از اولین خدمات موجود در سیستم جهت عدم بروز مغایرت در حساب مشتری فاکتور صادر شد.",
                            Guid = Guid.NewGuid(),
                            Price = price,
                            ProductGuid = product.Guid,
                            Quantity = 1
                        });
                    }
                   
                }

                // Ledger rows come from the sanad detail repository registered for this context
                // Guid. They are loaded by order Guid and factor type, like the details.
                JallaLio.Persistence.Repositories.Version5Repositories.Sanad.SanadDetailV5PersistenceRepository sanadDetV5Repo = JallaLio.Persistence.Repositories.Version5Repositories.Sanad.SanadDetailV5PersistenceRepository.GetInstance(ContextGuid);
                item.ListSanad = await sanadDetV5Repo.GetListAsync(item.Guid, item.FactorType,tranName: tranName);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }

            return item;
        }

        /// <summary>
        /// Returns Guid.Empty when the procedure gives null or DBNull, since DBNull's ToString is
        /// empty. Otherwise it returns the last order Guid for that type and date.
        /// </summary>
        public async Task<Guid> LastOrderGuidAsync(Document factorType, DateTime date, CancellationToken token, string tranName)
        {
            Guid res = Guid.Empty;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqlParameter = new List<SqlParameter>()
                    { new SqlParameter("@factorType", (short)factorType), new SqlParameter("@date", date) };

                object obj = await context.ExecuteScalarAsync<object>(@"sp_Order_GetLastGuid", parmeters: sqlParameter, tranName: tranName);
                if (obj != null && !String.IsNullOrEmpty(obj.ToString()))
                    res = (Guid)(obj);
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }

            return res;
        }
        #endregion

        #region Version5Methods

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("please use another overLoad and pass orderType");
        }

        /// <summary>
        /// Asks sp_order_SelectPreviewsOrder for the order before currentOrderGuid of the same type
        /// and loads it with GetAsync. Returns null when no Guid comes back. The cashier filter is
        /// sent only for a non-null, non-empty Guid.
        /// </summary>
        public async Task<OrderBusiness> GetPreviewsOrderAsync(Document factorType, Guid currentOrderGuid, Guid? cashierGuid, CancellationToken token, string tranName)
        {
            OrderBusiness ret = null;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                Guid? orderGuid = null;
                var parms = new List<SqlParameter>()
                {
                    new SqlParameter("@factorType", (short)factorType),
                    new SqlParameter("@currentOrderGuid", currentOrderGuid)
                };

                //if session error then when cashierGuid is null, check only affective transaction of current order
                //if session OK then when cashierGuid is not null, first check only affective transaction of current order then check only affective transaction of a cashier
                if (cashierGuid != null && cashierGuid != Guid.Empty)
                    parms.Add(new SqlParameter("cashierGuid", cashierGuid.Value));

                object obj = await context.ExecuteScalarAsync<object>("sp_order_SelectPreviewsOrder", parmeters: parms, tranName: tranName);
                if (obj != null && !String.IsNullOrEmpty(obj.ToString()))
                    orderGuid = (Guid)obj;

                // A return inside the try still passes through the finally, so the context is
                // disposed only after the nested GetAsync has finished.
                if (orderGuid != null && orderGuid != Guid.Empty)
                    return await GetAsync(orderGuid.Value, factorType, token, tranName);
                else
                    return null;

            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                //dont need to close connection if method is running on transaction
                if (String.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return ret;
        }

        /// <summary>
        /// Same flow as GetPreviewsOrderAsync, but asks sp_order_SelectNextOrder for the order
        /// after currentOrderGuid.
        /// </summary>
        public async Task<OrderBusiness> GetNextOrderAsync(Document factorType, Guid currentOrderGuid, Guid? cashierGuid, CancellationToken token, string tranName)
        {
            OrderBusiness ret = null;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                Guid? orderGuid = null;
                var parms = new List<SqlParameter>()
                {
                    new SqlParameter("@factorType", (short)factorType),
                    new SqlParameter("@currentOrderGuid", currentOrderGuid)
                };

                //if session error then when cashierGuid is null, check only affective transaction of current order
                //if session OK then when cashierGuid is not null, first check only affective transaction of current order then check only affective transaction of a cashier
                if (cashierGuid != null && cashierGuid != Guid.Empty)
                    parms.Add(new SqlParameter("cashierGuid", cashierGuid.Value));

                object obj = await context.ExecuteScalarAsync<object>("sp_order_SelectNextOrder", parmeters: parms, tranName: tranName);
                if (obj != null && !String.IsNullOrEmpty(obj.ToString()))
                    orderGuid = (Guid)obj;

                if (orderGuid != null && orderGuid != Guid.Empty)
                    return await GetAsync(orderGuid.Value, factorType, token, tranName);
                else
                    return null;

            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                //dont need to close connection if method is running on transaction
                if (String.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return ret;
        }

        /// <summary>
        /// Finds the first order of the type for a date through sp_order_SelectFirstOrder,
        /// optionally limited to a cashier. The order is then loaded with GetAsync, or null is
        /// returned.
        /// </summary>
        public async Task<OrderBusiness> GetFirstOrderAsync(Document factorType, DateTime date, Guid? cashierGuid, CancellationToken token, string tranName)
        {
            OrderBusiness ret = null;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                Guid? orderGuid = null;
                var parms = new List<SqlParameter>()
                {
                    new SqlParameter("@factorType", (short)factorType),
                    new SqlParameter("@date", date)
                };

                //if session error then when cashierGuid is null, check only affective transaction of current order
                //if session OK then when cashierGuid is not null, first check only affective transaction of current order then check only affective transaction of a cashier
                if (cashierGuid != null && cashierGuid != Guid.Empty)
                    parms.Add(new SqlParameter("cashierGuid", cashierGuid.Value));

                object obj = await context.ExecuteScalarAsync<object>("sp_order_SelectFirstOrder", parmeters: parms, tranName: tranName);
                if (obj != null && !String.IsNullOrEmpty(obj.ToString()))
                    orderGuid = (Guid)obj;

                if (orderGuid != null && orderGuid != Guid.Empty)
                    return await GetAsync(orderGuid.Value, factorType, token, tranName);
                else
                    return null;

            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                //dont need to close connection if method is running on transaction
                if (String.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return ret;
        }

        /// <summary>
        /// Mirror of GetFirstOrderAsync using sp_order_SelectLastOrder. It returns the loaded
        /// order, or null when no Guid comes back.
        /// </summary>
        public async Task<OrderBusiness> GetLastOrderAsync(Document factorType, DateTime date, Guid? cashierGuid, CancellationToken token, string tranName)
        {
            OrderBusiness ret = null;
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                Guid? orderGuid = null; 
                var parms = new List<SqlParameter>()
                {
                    new SqlParameter("@factorType", (short)factorType),
                    new SqlParameter("@date", date)
                };

                //if session error then when cashierGuid is null, check only affective transaction of current order
                //if session OK then when cashierGuid is not null, first check only affective transaction of current order then check only affective transaction of a cashier
                if (cashierGuid != null && cashierGuid != Guid.Empty)
                    parms.Add(new SqlParameter("cashierGuid", cashierGuid.Value));

                object obj = await context.ExecuteScalarAsync<object>("sp_order_SelectLastOrder", parmeters: parms, tranName: tranName);
                if (obj != null && !String.IsNullOrEmpty(obj.ToString()))
                    orderGuid = (Guid)obj;

                if(orderGuid != null && orderGuid != Guid.Empty)
                    return await GetAsync(orderGuid.Value, factorType, token, tranName);
                else
                    return null;

            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                //dont need to close connection if method is running on transaction
                if (String.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return ret;
        }

        /// <summary>
        /// Collects the Guid column of each row from sp_order_SelectNotTransfered for one factor
        /// type, in the order the rows are returned.
        /// </summary>
        public async Task<List<Guid>> GetNotTransferedAsync(Document factorType, CancellationToken token, string tranName)
        {
            List<Guid> res = new List<Guid>();
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parms = new List<SqlParameter>() { new SqlParameter("@FactorType", (short)factorType) };
                using (System.Data.Common.DbDataReader dr =
                   await context.ExecuteReaderAsync("sp_order_SelectNotTransfered",
                   parmeters: parms,
                   commandType: CommandType.StoredProcedure,
                   tranName: tranName))
                {
                    while (await dr.ReadAsync())
                    {
                        res.Add((Guid)dr["Guid"]);
                    }

                    dr.Close();
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }
            return res;
        }

        /// <summary>
        /// Writes filter.TransferDate for the order identified by ObjectGuid and ObjectType. Errors
        /// are returned in the result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
        {
            using var logger = new JaegerMonitor();
            ReturnedSaveFuncInfo res = new ();
            BaseModelContext context = await this.DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parms = new List<SqlParameter>()
                {
                    new SqlParameter("@OrderGuid", filter.ObjectGuid),
                    new SqlParameter("@FactorType", (short)filter.ObjectType),
                    new SqlParameter("@TransferDate", filter.TransferDate)
                };

                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("SP_Order_UpdateTransferDate", parms, tranName: tranName));
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    //dont need to close a transaction
                    await context.DisposeAsync();
                }
            }

            return res;
        }

        /// <summary>
        /// Opens its own SqlConnection from this context's connection string instead of going
        /// through DatabaseContext, so it takes no transaction name. The token is used only for
        /// opening, and errors are recorded rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateFareCreditAsync(Document factorType, Guid fareMoeinGuid, Guid fareTafsilGuid, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ();
            try
            {
                using (SqlConnection cn = new(Extensions.GetSqlConnectionString(ContextGuid)))
                using (SqlCommand cmd = new("sp_Order_UpdateFareCredit", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@factorType", (short)factorType);
                    cmd.Parameters.AddWithValue("@FareMoeinGuid", fareMoeinGuid);
                    cmd.Parameters.AddWithValue("@FareTafsilGuid", fareTafsilGuid);

                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                res.AddReturnedValue(exp);
            }

            return res;
        }

        /// <summary>
        /// Also uses a separate SqlConnection, and it rethrows after recording the error, so
        /// callers see the failure. The 60000 ms token covers only the connection open, not the
        /// procedure call.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateProductAsync(Document factorType, Guid prdGuid, string desc = "")
        {
            ReturnedSaveFuncInfo res = new ();
            
            try
            {
                using (SqlConnection cn = new(Extensions.GetSqlConnectionString(ContextGuid)))
                using (SqlCommand cmd = new("sp_Order_UpdateDetailsNotFound", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@factorType", (short)factorType);
                    cmd.Parameters.AddWithValue("@ProductGuid", prdGuid);
                    cmd.Parameters.AddWithValue("@Desc", desc);

                    await cn.OpenAsync(new CancellationTokenSource(60000).Token); //cancel at 1 minites  (60000)
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                res.AddReturnedValue(exp);

                throw; // it cause to rollback transaction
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

        public Task<IEnumerable<OrderSummaryViewModel>> GetAllSummaryAsync(Document factorType, DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<OrderReportBusiness> GetLastOrderByTafsilGuidAsync(Guid tafsilGuid, Document orderType, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<short> GetNextDailyFactorNoAsync(DateTime dateM, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<OrderNotPayedViewModel>> GetAllOrderNotPayedAsync(DateTime orderDate, Guid tafsilGuid, Guid orderGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateCustomerNameAsync(OrderBusiness item, string name, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<decimal> GetVisitorSumPriceAsync(OrderFilter filter, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetTaxResultAsync(TaxInvoiceResultEventArgs result, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetTaxResultAsync(List<TaxInvoiceTrackingEventArgs> list, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateSanadAffectiveAsync(bool value, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        public Task<IEnumerable<OrderDetailSerialModel>> GetAllDetailSerialAsync(string serial, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        #endregion

    }
}
