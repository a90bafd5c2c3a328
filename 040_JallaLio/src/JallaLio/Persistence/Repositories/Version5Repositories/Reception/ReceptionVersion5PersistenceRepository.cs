/*
 * Reads and updates receipt-and-payment (Reception) records in a SQL database through stored
 * procedures, and returns them as web models, business objects or report rows. Each public method
 * gets a database model from the shared ContextHolder under an optional transaction name. It
 * disposes that model only when no transaction name was given, so work inside a named transaction
 * leaves the context open for the caller. Read methods log and rethrow exceptions, while the write
 * methods record the exception in the returned ReturnedSaveFuncInfo instead. Loading a full record
 * also pulls its cheque, bank transfer, cash and transfer lines from four sub-repositories that
 * share the same ContextHolder.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Version5Repositories.Sanad;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Reception
{
    public partial class ReceptionVersion5PersistenceRepository : IReceptionRepository
    {
        #region fields

        /// <summary>
        /// Set once by Dispose so that repeated Dispose calls do nothing.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Static registry shared by all instances and keyed by the context Guid, so GetInstance
        /// can find the repository created for a given web context.
        /// </summary>
        private static ConcurrentDictionary<string, ReceptionVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, ReceptionVersion5PersistenceRepository>();
        /// <summary>
        /// Sub-repository that supplies the cheque lines added to ListCheck when a record is
        /// loaded.
        /// </summary>
        private ReceptionCheckVersion5PersistenceRepository _receptionV5CheckRepo;
        /// <summary>
        /// Supplies the transfer lines (ListEnteghal), looked up by the record's Guid, document
        /// kind, MoeinGuid and TafsilGuid.
        /// </summary>
        private SanadDetailV5PersistenceRepository _receptionEnteghalV5Repo;
        /// <summary>
        /// Supplies the bank transfer lines added to ListBank, looked up by the record's numeric
        /// Id.
        /// </summary>
        private ReceptionHavaleVersion5PersistenceRepository _receptionHavaleV5Repo;
        /// <summary>
        /// Supplies the cash lines added to ListNaghd, looked up by the record's numeric Id.
        /// </summary>
        private ReceptionNaghdVersion5PersistenceRepository _receptionNaghV5Repo;
        /// <summary>
        /// Built in the constructor on the same ContextHolder; none of the methods here read it.
        /// </summary>
        private TableRelatioShipPersistenceRepository _relationRepo;

        #endregion fields

        #region constructor

        /// <summary>
        /// Registers the new instance under its context Guid, then builds every sub-repository on
        /// the same ContextHolder so that all of them work against one connection holder. The
        /// JaegerMonitor is disposed when the constructor ends, and any failure is logged and
        /// rethrown.
        /// </summary>
        public ReceptionVersion5PersistenceRepository(ContextHolder dbContext)
        {
            using JaegerMonitor j = new JaegerMonitor(".ctor");
            try
            {
                // TryAdd keeps the first instance stored for a Guid: a later repository built with
                // the same context Guid is not registered, and GetInstance keeps returning the
                // earlier one.
                _instance.TryAdd(dbContext.Context.Guid, this);
                DbContext = dbContext;
                _receptionV5CheckRepo = new ReceptionCheckVersion5PersistenceRepository(dbContext);
                _receptionEnteghalV5Repo = new SanadDetailV5PersistenceRepository(dbContext);
                _receptionHavaleV5Repo = new ReceptionHavaleVersion5PersistenceRepository(dbContext);
                _receptionNaghV5Repo = new ReceptionNaghdVersion5PersistenceRepository(dbContext);
                _relationRepo = new TableRelatioShipPersistenceRepository(dbContext);
                DbContext = dbContext;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        #endregion constructor

        #region properties

        /// <summary>
        /// Read through DbContext each time it is used, so after Dispose has set DbContext to null
        /// this property can no longer reach a context.
        /// </summary>
        public WebContextHolder Context => DbContext.Context;

        public string ContextGuid => Context.Guid;

        protected ContextHolder DbContext { get; private set; }

        #endregion properties

        #region Factory Method

        /// <summary>
        /// Looks up the repository registered for contextGuid by the constructor. When no instance
        /// is registered, TryGetValue leaves instance null and null is returned.
        /// </summary>
        public static ReceptionVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            ReceptionVersion5PersistenceRepository res = null;
            try
            {
                _instance.TryGetValue(contextGuid, out var instance);
                res = instance;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            return res;
        }

        #endregion Factory Method

        #region IDisposable members

        public bool IsDisposed => _isDisposed;

        /// <summary>
        /// Releases all resources used by the current instance of the <see cref="ReceptionVersion5PersistenceRepository"/> class.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The guard makes Dispose idempotent: only the first call disposes the
                // ContextHolder. Any exception is logged and swallowed, so Dispose never throws.
                if (_isDisposed) return;

                _isDisposed = true;
                DbContext?.Dispose();
                DbContext = null;
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        #endregion IDisposable members

        #region general functions

        /// <summary>
        /// Deletes through a stored procedure, passing the given id together with the Guid of the
        /// current cashier. Failures, including a failure while fetching the cashier, are logged
        /// and recorded in the returned ReturnedSaveFuncInfo instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token, string? tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // The same 60000 value and a method name for the context request appear in every
            // method of this class. A non-empty tranName ties this call into an existing
            // transaction.
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(DeleteAsync));
            try
            {

                // The cashier lookup is awaited inside the list initializer, so it runs before the
                // delete procedure is called.
                var paramList = new List<SqlParameter>
                {
                    new SqlParameter("@ID", id),
                    new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, CancellationToken.None)).Guid)
                };
                res.AddReturnedValue(await model.ExecuteNoneQueryAsync("sp_Reception_DeleteRowBySanadID", paramList, tranName, CancellationToken.None, commandType: System.Data.CommandType.StoredProcedure, timeout: 30));
            }
            catch (Exception ex) { Log.Error(ex, ""); res.AddReturnedValue(ex, "", nameof(DeleteAsync)); }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(DeleteAsync)); }
            return res;
        }

        /// <summary>
        /// Reads one row by Guid, turns it into a WebReception with its detail lines through
        /// LoadReceptionAsync, and maps that into a ReceptionBusiness for the given order. The
        /// order and system arguments are not passed to the query.
        /// </summary>
        public async Task<ReceptionBusiness> GetAsync(Guid guid, OrderBusiness order, EnSystem system, CancellationToken token, string? tranName)
        {
            ReceptionBusiness res = default;
            WebReception receptionV5 = null;
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(GetAsync));
            try
            {
                var paramList = new List<SqlParameter>();
                paramList.Add(new SqlParameter("@Guid", guid));
                using var dr = await model.ExecuteReaderAsync("sp_Reception_SelectRowByGuid", paramList, tranName, CancellationToken.None, CommandType.StoredProcedure, 30);
                {
                    if (await dr.ReadAsync())
                    {
                        // The detail queries inside LoadReceptionAsync run while this reader is
                        // still open. They use the same tranName.
                        receptionV5 = await LoadReceptionAsync(dr, false, token, tranName);
                    }
                    dr.Close();
                    // Mapping runs even when receptionV5 stayed null, either because no row
                    // matched or because the row had no detail lines. What comes back in that case
                    // is up to ReceptionMapper.
                    res = await ReceptionMapper.Instance.MapAsync(Context.Guid, receptionV5, new ReceptionBusiness(ContextGuid, order), tranName, token);
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(GetAsync)); }
            return res;
        }

        /// <summary>
        /// Runs no query and returns a completed task whose result is null.
        /// </summary>
        public Task<List<ReceptionBusiness>> GetAllNotSentAsync(CancellationToken token, string? tranName)
        {
            return Task.FromResult((List<ReceptionBusiness>)null);
        }

        /// <summary>
        /// Returns the value of sp_Reception_NextID2. The starting value 1 is replaced by the
        /// scalar result and survives only if the call fails, in which case the exception is
        /// rethrown anyway.
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string? tranName)
        {
            int res = 1;
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(NextId2Async));
            try
            {
                // No commandType argument is given here, unlike most calls in this class, so the
                // helper's default command type is used.
                res = await model.ExecuteScalarAsync<int>("sp_Reception_NextID2", null, tranName, CancellationToken.None, timeout: 30);
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(NextId2Async)); }
            return res;
        }

        /// <summary>
        /// Maps a receipt number (ID2) to its Guid. If the procedure returns null, Guid.Empty is
        /// returned.
        /// </summary>
        public async Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string? tranName)
        {
            Guid res = Guid.Empty;
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(Id2ToGuidAsync));
            try
            {
                var paramList = new List<SqlParameter>();
                paramList.Add(new SqlParameter("@ID2", id2));
                var result = await model.ExecuteScalarAsync<object>("sp_Reception_ID2_TO_Guid", paramList, tranName, CancellationToken.None, timeout: 30);
                if (result != null)
                {
                    res = (Guid)result;
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(Id2ToGuidAsync)); }
            return res;
        }

        /// <summary>
        /// Delegates to GetAsync, so the record is read from the database the same way.
        /// </summary>
        public async Task<ReceptionBusiness> GetFromDbAsync(Guid guid, OrderBusiness order, EnSystem system, CancellationToken token, string? tranName)
        {
            return await GetAsync(guid, order, system, token, tranName);
        }

        /// <summary>
        /// Runs the report procedure with the filter values and returns one ReceptionReportBusiness
        /// per row, sorted by date.
        /// </summary>
        public async Task<List<ReceptionReportBusiness>> GetAllAsync(KhazaneFilter filters, CancellationToken token, string? tranName)
        {
            List<ReceptionReportBusiness> list = new List<ReceptionReportBusiness>();
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(GetAllAsync));
            try
            {
                // Builds a comma-separated list of source codes with a trailing comma. For
                // example, sources with codes 1 and 3 give "1,3,", and no sources give an empty
                // string.
                string SourceStr = "";

                foreach (ENSource item in filters.Sources) SourceStr = SourceStr + (short)item + ",";

                // Saves the Id2 list through StimulQueryBusiness and passes the value it returns
                // as @ReferencedId. If SaveAsync returns null, @ReferencedId is 0.
                int referencedId = (await StimulQueryBusiness.SaveAsync(ContextGuid, filters.Id2, token, tranName))?.value ?? 0;

                // These seven parameters are always sent. The ones below are added only when their
                // filter is set, so the procedure sees them as absent otherwise.
                var paramList = new List<SqlParameter>() { new SqlParameter("@Sum1", filters.SumFrom), new SqlParameter("@Sum2", filters.SumTo),
                                new SqlParameter("@Num1", filters.Id2From), new SqlParameter("@Num2", filters.Id2To),
                                new SqlParameter("@ReferencedId", referencedId), new SqlParameter("@SourceSTR", SourceStr),
                                new SqlParameter("@ErjaSTR", filters.HostRefrences)
                };
                if (filters.DateFrom != null)
                {
                    paramList.Add(new SqlParameter("@Date1", filters.DateFrom));
                }
                if (filters.DateTo != null)
                {
                    paramList.Add(new SqlParameter("@Date2", filters.DateTo));
                }
                // "%%" is treated as "no description filter"; any other text is sent as @Desc.
                if (filters.Description != "%%")
                {
                    paramList.Add(new SqlParameter("@Desc", filters.Description));
                }
                // Guid.Empty means "not filtered" for the cashier, tafsil and customer group
                // filters.
                if (filters.CashierGuid != Guid.Empty)
                {
                    paramList.Add(new SqlParameter("@CashierGuid", filters.CashierGuid));
                }
                if (filters.TafsilGuid != Guid.Empty)
                {
                    paramList.Add(new SqlParameter("@TafsilGuid", filters.TafsilGuid));
                }
                if (filters.CustomerGroupGuid != Guid.Empty)
                {
                    paramList.Add(new SqlParameter("@CustomerGroupGuid", filters.CustomerGroupGuid));
                }
                if (filters.Type != null)
                {
                    paramList.Add(new SqlParameter("@TypeBySell", (int)filters.Type));
                }
                // Ids are sent as one comma-joined string. For example, ids 5, 8 and 13 become
                // "5,8,13". A null or empty Id2 list omits @Numbers.
                if (filters.Id2 != null && filters.Id2.Any())
                {
                    paramList.Add(new SqlParameter("@Numbers", string.Join(",", filters.Id2)));
                }
                // Unlike most reads in this class, this call passes the caller's token, so
                // cancellation can reach the report query.
                using var dr = await model.ExecuteReaderAsync("sp_Reception_GetAllForReport", paramList, tranName, token, CommandType.StoredProcedure, 30);
                {
                    while (await dr.ReadAsync())
                    {
                        list.Add(LoadReceptionReport(dr, token));
                    }
                    dr.Close();
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(GetAllAsync)); }

            // Rows are sorted by DateM in ascending order. OrderBy is stable, so rows with equal
            // dates keep the order returned by the procedure.
            return list?.OrderBy(q => q.DateM)?.ToList();
        }

        /// <summary>
        /// Runs one stored procedure call per Guid: sp_Reception_SetTypeBySell for each entry of
        /// lst1, then sp_Sell_SetTasviyeDay for each entry of lst2. Empty lists make no calls.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetReceptionTypeBySellAsync(List<Guid> lst1, List<Guid> lst2, CancellationToken token, string? tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(SetReceptionTypeBySellAsync));
            try
            {
                foreach (Guid guid in lst1)
                {
                    var paramList = new List<SqlParameter>() { new SqlParameter("@Guid", guid) };
                    res.AddReturnedValue(await model.ExecuteNoneQueryAsync("sp_Reception_SetTypeBySell", paramList, tranName, token, commandType: System.Data.CommandType.StoredProcedure, timeout: 30));
                }
                foreach (Guid guid in lst2)
                {
                    var paramList = new List<SqlParameter>() { new SqlParameter("@Guid", guid) };
                    res.AddReturnedValue(await model.ExecuteNoneQueryAsync("sp_Sell_SetTasviyeDay", paramList, tranName, token, commandType: System.Data.CommandType.StoredProcedure, timeout: 30));
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); res.AddReturnedValue(ex, "", nameof(SetReceptionTypeBySellAsync)); }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(SetReceptionTypeBySellAsync)); }
            return res;
        }

        /// <summary>
        /// Maps a Guid to the numeric Id. Guid.Empty returns 0 without a query, and a null scalar
        /// also yields 0.
        /// </summary>
        public async Task<int> Guid_To_IdAsync(Guid guid, CancellationToken token, string? tranName = "")
        {
            int res = 0;
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(Guid_To_IdAsync));
            try
            {
                if (guid == Guid.Empty)
                {
                    // The early return happens after the context was obtained. Because it is
                    // inside try, the finally block still runs and disposes an owned context.
                    return 0;
                }
                var paramList = new List<SqlParameter>() { new SqlParameter("@Guid", guid) };
                var oRes = await model.ExecuteScalarAsync<object>("sp_Reception_Guid_To_ID", paramList, tranName, token, timeout: 30);
                // The scalar is unboxed as int, so the procedure must return an int value for a
                // non-null result.
                if (oRes != null) { res = (int)oRes; }
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(Guid_To_IdAsync)); }
            return res;
        }

        #endregion general functions

        #region V4 functions for table Reception

        /// <summary>
        /// گرفتن یک ردیف از جدول دریافت و پرداخت
        /// </summary>
        public async Task<WebReception> GetAsync(Guid guid, bool isLoadForReport, CancellationToken token, string? tranName = "")
        {
            // Returns null when no row matches the Guid, or when LoadReceptionAsync finds the row
            // but no detail lines.
            WebReception res = null;
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(GetAsync));
            try
            {
                using var dr = await model.ExecuteReaderAsync("sp_Reception_SelectRowByGuid", new List<SqlParameter>() { new SqlParameter("@Guid", guid)
                    }, tranName, CancellationToken.None, commandType: System.Data.CommandType.StoredProcedure, timeout: 30);
                {
                    if (await dr.ReadAsync())
                    {
                        res = await LoadReceptionAsync(dr, isLoadForReport, token, tranName);
                    }
                    dr.Close();
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(GetAsync)); }
            return res;
        }


        /// <summary>
        /// اطلاعات دریافت و پرداخت که به صورت داده رشته‌ای در جدول دریافت پرداخت ذخیره شده است را به صورت شی تبدیل می نماید
        /// </summary>
        /// <param name="dr">داده‌های خوانده شده برای تبدیل به فرمت مناسب</param>
        /// <returns>اطلاعات دریافت و پرداخت به صورت شی</returns>
        private async Task<WebReception> LoadReceptionAsync(DbDataReader dr, bool isLoadForReport, CancellationToken token, string? tranName = "")
        {
            WebReception item = new WebReception();
            try
            {
                item.Guid = (Guid)dr["Guid"];
                item.Id = (int)dr["ID"];
                if (dr["ID2"] != DBNull.Value)
                {
                    item.Id2 = (int)dr["ID2"];
                }
                if (dr["SanadSt"] != DBNull.Value)
                {
                    item.SanadSt = (short)dr["SanadSt"];
                }
                if (dr["SanadNo"] != DBNull.Value)
                {
                    item.SanadNumber = (int)dr["SanadNo"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["CashierGuid"] != DBNull.Value)
                {
                    item.UserGuid = (Guid)dr["CashierGuid"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }
                if (dr["Date"] != DBNull.Value)
                {
                    item.Date = (DateTime)dr["Date"];
                }
                if (dr["Status"] != DBNull.Value)
                {
                    item.Status = (bool)dr["Status"];
                }
                // DateSabt copies Date after the Date column has been read. When Date is DBNull,
                // it copies the model's default or unset value.
                item.DateSabt = item.Date;
                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                if (dr["TypeBySell"] != DBNull.Value)
                {
                    item.DependencyType = (DependencyType)dr["TypeBySell"];
                }
                // ServerID, IP and CustomerFullName are read only in report mode. Otherwise those
                // properties keep their defaults.
                if (isLoadForReport)
                {
                    if (dr["ServerID"] != DBNull.Value)
                    {
                        item.ReferencedId = (int)dr["ServerID"];
                    }
                    if (dr["IP"] != DBNull.Value)
                    {
                        item.Ip = dr["IP"].ToString();
                    }
                    if (dr["CustomerFullName"] != DBNull.Value)
                    {
                        item.FullName = dr["CustomerFullName"].ToString();
                    }
                }
                // Both a missing and an empty description are replaced by the fixed placeholder
                // text, so callers never see a blank description.
                if (string.IsNullOrEmpty(item.Description))
                {
                    item.Description = "** فاقد توضیحات **";
                }

                // The ??= steps make sure each list exists before AddRange, whether or not
                // WebReception creates them itself.
                item.ListCheck ??= new List<WebReceptionCheck>();
                item.ListBank ??= new List<WebReceptionHavale>();
                item.ListNaghd ??= new List<WebReceptionNaghd>();
                item.ListEnteghal ??= new List<WebSanad_Det>();
                // The cheque, bank and cash queries use the numeric Id, while the transfer query
                // uses the Guid plus the Moein and Tafsil values read above. Those header fields
                // must therefore be filled before this point.
                item.ListCheck.AddRange(await _receptionV5CheckRepo.GetAllChecksAsync(item.Id, token, tranName));
                item.ListBank.AddRange(await _receptionHavaleV5Repo.GetAllHavaleAsync(item.Id, tranName));
                item.ListNaghd.AddRange(await _receptionNaghV5Repo.GetAllNaghdAsync(item.Id, tranName));
                item.ListEnteghal.AddRange(await _receptionEnteghalV5Repo.GetListAsync(item.Guid, Document.Reception, item.MoeinGuid, item.TafsilGuid, tranName, token));
                // A header with no lines of any kind is treated as not found.
                if (!item.ListCheck.Any() && !item.ListBank.Any() && !item.ListNaghd.Any() && !item.ListEnteghal.Any())
                {
                    return null;
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            return item;
        }

        /// <summary>
        /// Maps one report row to a ReceptionReportBusiness. It reads the header columns plus the
        /// four per-type sums, and skips DBNull values so the defaults remain.
        /// </summary>
        private ReceptionReportBusiness LoadReceptionReport(DbDataReader dr, CancellationToken token)
        {
            ReceptionReportBusiness item = new ReceptionReportBusiness(ContextGuid);
            try
            {
                item.Guid = (Guid)dr["Guid"];
                if (dr["ID2"] != DBNull.Value)
                {
                    item.Id2 = (int)dr["ID2"];
                }
                if (dr["SanadStatus"] != DBNull.Value)
                {
                    // This column arrives as an int and is narrowed to short. Unboxing it straight
                    // to short would throw an InvalidCastException.
                    item.SanadSt = (short)(int)dr["SanadStatus"];
                }
                if (dr["SanadNo"] != DBNull.Value)
                {
                    item.SanadNo = (int)dr["SanadNo"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["CashierGuid"] != DBNull.Value)
                {
                    item.CashierGuid = (Guid)dr["CashierGuid"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }
                if (dr["Date"] != DBNull.Value)
                {
                    item.DateM = (DateTime)dr["Date"];
                }
                if (dr["Status"] != DBNull.Value)
                {
                    item.Status = (bool)dr["Status"];
                }
                if (dr["TypeBySell"] != DBNull.Value)
                {
                    item.DependencyType = (DependencyType)dr["TypeBySell"];
                }
                if (dr["ServerID"] != DBNull.Value)
                {
                    // ServerID is converted to text and then parsed with ParseToInt, whatever its
                    // database type is.
                    item.DeliveryId = dr["ServerID"].ToString().ParseToInt();
                }
                if (dr["IP"] != DBNull.Value)
                {
                    item.Ip = dr["IP"].ToString();
                }
                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                // The sums are unboxed as decimal, so these columns must come back as decimal
                // values.
                if (dr["Sum_Naghd"] != DBNull.Value)
                {
                    item.SumNaghd = (decimal)dr["Sum_Naghd"];
                }
                if (dr["Sum_Havale"] != DBNull.Value)
                {
                    item.SumHavale = (decimal)dr["Sum_Havale"];
                }
                if (dr["Sum_Check"] != DBNull.Value)
                {
                    item.SumChequeSh = (decimal)dr["Sum_Check"];
                }
                if (dr["Sum_Enteghal"] != DBNull.Value)
                {
                    item.SumEnteghal = (decimal)dr["Sum_Enteghal"];
                }
                if (string.IsNullOrEmpty(item.Description))
                {
                    item.Description = "** فاقد توضیحات **";
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            return item;
        }

        /// <summary>
        /// تبدیل شماره دریافت و پرداخت به شماره شی
        /// </summary>
        /// <param name="id2">قسمت قبل از / در شماره دریافت و پرداخت</param>
        /// <returns>شماره شی دریافت و پرداخت</returns>
        public async Task<int> ID2_TO_IDAsync(int id2, CancellationToken token, string? tranName = "")
        {
            int res = 0;
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(ID2_TO_IDAsync));
            try
            {
                var paramList = new List<SqlParameter>() { new SqlParameter("@ID2", id2) };
                // Returns the procedure's scalar as int. The initial 0 remains only if the call
                // throws, and that exception is rethrown.
                res = await model.ExecuteScalarAsync<int>("sp_Reception_ID2_TO_ID", paramList, tranName, CancellationToken.None, timeout: 30);
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(ID2_TO_IDAsync)); }
            return res;
        }

        /// <summary>
        /// تبدیل شماره شی به شماره دریافت و پرداخت
        /// </summary>
        /// <param name="id">شماره شی دریافت و پرداخت</param>
        /// <returns>شماره دریافت و پرداخت</returns>
        public async Task<Guid> Id_To_GuidAsync(int id, CancellationToken token, string? tranName = "")
        {
            Guid res = Guid.Empty;
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(Id_To_GuidAsync));
            try
            {
                var paramList = new List<SqlParameter>() { new SqlParameter("@id", id) };
                // The scalar is requested directly as Guid, with no null check like the one in
                // Id2ToGuidAsync. What happens for a missing row depends on ExecuteScalarAsync.
                res = await model.ExecuteScalarAsync<Guid>("sp_Reception_ID_To_Guid", paramList, tranName, CancellationToken.None, timeout: 30);
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(Id_To_GuidAsync)); }
            return res;
        }

        /// <summary>
        /// گرفتن لیست دریافت و پرداخت هایی که نقشه برداری تاریخ تراکنش در آنها صورت نگرفته است
        /// </summary>
        public async Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string? tranName)
        {
            // Collects the Guid column of every row the procedure returns. The result is an empty
            // list when there are no rows.
            List<Guid> res = new List<Guid>();
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(GetNotTransferedAsync));
            try
            {
                using var dr = await model.ExecuteReaderAsync("sp_Reception_SelectNotTransfered", null, tranName, CancellationToken.None, commandType: System.Data.CommandType.StoredProcedure, timeout: 30);
                while (await dr.ReadAsync())
                {
                    res.Add((Guid)dr["Guid"]);
                }
                dr.Close();
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(GetNotTransferedAsync)); }
            return res;
        }

        /// <summary>
        /// بروزرسانی تاریخ تراکنش برای ردیف مورد نظر
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string? tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(UpdateTransferDateAsync));
            var res = new ReturnedSaveFuncInfo();
            var model = await DbContext.GetContextAsync(tranName, 60000, nameof(UpdateTransferDateAsync));
            try
            {
                // Sends the object Guid and transfer date from the filter. Any failure is logged
                // and recorded in res instead of being thrown.
                var paramList = new List<SqlParameter>() { new SqlParameter("@Guid", filter.ObjectGuid),
                                                    new SqlParameter("@TransferDate", filter.TransferDate)
                                                    };
                res.AddReturnedValue(await model.ExecuteNoneQueryAsync("SP_Reception_UpdateTransferDate", paramList, tranName, CancellationToken.None, commandType: System.Data.CommandType.StoredProcedure, timeout: 30));
            }
            catch (Exception ex) { Log.Error(ex, ""); res.AddReturnedValue(ex, "", nameof(UpdateTransferDateAsync)); }
            finally { if (string.IsNullOrEmpty(tranName)) await model.DisposeAsync(nameof(UpdateTransferDateAsync)); }
            return res;
        }

        #endregion V4 functions for table Reception
    }
}
