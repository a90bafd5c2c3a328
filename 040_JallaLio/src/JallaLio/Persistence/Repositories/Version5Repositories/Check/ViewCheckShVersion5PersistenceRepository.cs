/*
 * Reads cheque rows through stored procedures into ViewCheckShBusiness objects and changes their
 * status, either by calling one procedure per cheque or by editing the tracked PardakhtCheckSh
 * entity. Every method gets its context from DatabaseContext for a tranName. The read methods
 * dispose that context only when tranName is empty. All write methods except
 * ForceUpdateChecqueStatusAsync require a non-empty tranName and leave the context, and its
 * transaction, to the caller. LoadData maps rows for the three ViewCheckSh procedures, and the
 * filtered GetAllAsync builds on the unfiltered one. Instances are also registered by context Guid
 * in a static map so that GetInstance can find them.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using System.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Check
{
    public class ViewCheckShVersion5PersistenceRepository : IViewCheckShRepository
    {
        /// <summary>
        /// Static, so one map is shared by every instance in the process. It is keyed by the
        /// context Guid and filled by the constructor with TryAdd, so the first repository built
        /// for a Guid stays registered and later ones for the same Guid are not stored.
        /// </summary>
        private static ConcurrentDictionary<string, ViewCheckShVersion5PersistenceRepository> _instance = new();

        #region Disposable

        private bool _isDisposed;

        public bool IsDisposed => _isDisposed;

        /// <summary>
        /// Dispose only sets _isDisposed. A second call returns at once.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Properties

        public ContextHolder DatabaseContext { get; private set; }

        #region context

        public WebContextHolder Context => DatabaseContext.Context;

        /// <summary>
        /// Null when Context is null. This value is handed to every ViewCheckShBusiness built by
        /// LoadData and to the cashier lookups in the batch methods.
        /// </summary>
        public string ContextGuid => Context?.Guid;

        #endregion

        #endregion

        #region Constructor

        public ViewCheckShVersion5PersistenceRepository(ContextHolder dbContext)
        {
            // Registration happens before DatabaseContext is assigned. A null dbContext or a null
            // Context throws here, so nothing is registered in that case.
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }

        #endregion

        /// <summary>
        /// Returns null when no repository has been registered for contextGuid. A null key makes
        /// ConcurrentDictionary throw ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static ViewCheckShVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            ViewCheckShVersion5PersistenceRepository ret = null;
            try
            {
                _instance.TryGetValue(contextGuid, out var res);
                ret = res;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Passes null as status to the bool? overload. The result is therefore every row from
        /// sp_ViewCheckSh_GetAll, ordered by DateSarresidM.
        /// </summary>
        public Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            return GetAllAsync(null, token, tranName);
        }

        #region IEditableDelivery Impelement

        #region Load Data

        /// <summary>
        /// Returns the cheque with the given Guid, or null when the procedure yields no row.
        /// </summary>
        public async Task<ViewCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            ViewCheckShBusiness res = null;
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var param = new List<SqlParameter>()
                {
                    new("@Guid", guid)
                };
                using var dr = await context.ExecuteReaderAsync("sp_ViewCheckSh_Get", param, tranName, token
                    , CommandType.StoredProcedure);
                // Only the first row is read. Any further rows with the same Guid are ignored.
                if (await dr.ReadAsync())
                    res = LoadData(dr);
                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A non-empty tranName means the context belongs to an open transaction, so it is
                // left open for the caller. Only a context obtained without a transaction is
                // disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            return res;
        }

        /// <summary>
        /// Returns the same result as GetAsync. No other store is consulted first.
        /// </summary>
        public Task<ViewCheckShBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Reads all rows and returns them sorted in ascending order of DateSarresidM. OrderBy is
        /// stable, so rows with equal dates keep the order the procedure returned.
        /// </summary>
        public async Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(bool? status, CancellationToken token,
            string tranName)
        {
            var ret = new List<ViewCheckShBusiness>();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                using var dr = await context.ExecuteReaderAsync("sp_ViewCheckSh_GetAll", null, tranName, token
                    , CommandType.StoredProcedure);
                while (await dr.ReadAsync())
                    ret.Add(LoadData(dr));
                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            return ret?.OrderBy(q => q.DateSarresidM).ToList();
        }

        /// <summary>
        /// Maps one reader row to a ViewCheckShBusiness. Each column is set only when it is not
        /// DBNull, so missing values keep the object's defaults. The reader must expose every named
        /// column, because DbDataReader's name indexer throws when a column is absent. The casts
        /// are unboxing conversions, so the column types must match exactly: Guid for the Guid
        /// columns, decimal for Price, int for DeliveryId and bool for the flags.
        /// </summary>
        private ViewCheckShBusiness LoadData(System.Data.Common.DbDataReader dr)
        {
            var res = new ViewCheckShBusiness(ContextGuid);
            try
            {
                if (dr["Guid"] != DBNull.Value)
                    res.Guid = (Guid)dr["Guid"];

                if (dr["Number"] != DBNull.Value)
                    res.Number = dr["Number"].ToString();
                if (dr["Price"] != DBNull.Value)
                    res.Price = (decimal)dr["Price"];
                // Status and ServerStatus come back boxed as short, so they are unboxed to short
                // before the enum conversion. Unboxing straight to the enum would fail for a boxed
                // short.
                if (dr["Status"] != DBNull.Value)
                    res.ChequeStatus = (ENCheckSHStatus)(short)dr["Status"];
                if (dr["BankName"] != DBNull.Value)
                    res.BankName = dr["BankName"].ToString();
                if (dr["CustomerFullName"] != DBNull.Value)
                    res.CustomerFullName = dr["CustomerFullName"].ToString();
                // PardakhtDate is kept as whatever text the column yields, while DateSarresidM is
                // read as a DateTime.
                if (dr["PardakhtDate"] != DBNull.Value)
                    res.PardakhtDate = dr["PardakhtDate"].ToString();
                // The masterGuid column fills GuidSanad.
                if (dr["masterGuid"] != DBNull.Value)
                    res.GuidSanad = (Guid)dr["masterGuid"];
                if (dr["Aval2re"] != DBNull.Value)
                    res.Aval2re = (bool)dr["Aval2re"];
                if (dr["DateSarresidM"] != DBNull.Value)
                    res.DateSarresidM = (DateTime)dr["DateSarresidM"];
                if (dr["PardakhtDesc"] != DBNull.Value)
                    res.PardakhtDesc = dr["PardakhtDesc"].ToString();
                if (dr["DeliveryId"] != DBNull.Value)
                    res.DeliveryId = (int)dr["DeliveryId"];
                if (dr["ServerStatus"] != DBNull.Value)
                    res.ServerStatus = (ServerStatusForClient)(short)dr["ServerStatus"];
                if (dr["BankGuid"] != DBNull.Value)
                    res.BankGuid = (Guid)dr["BankGuid"];
                if (dr["A2reMoeinGuid"] != DBNull.Value)
                    res.A2reMoeinGuid = (Guid)dr["A2reMoeinGuid"];
                if (dr["A2reTafsilGuid"] != DBNull.Value)
                    res.A2reTafsilGuid = (Guid)dr["A2reTafsilGuid"];
                if (dr["CreditMoeinGuid"] != DBNull.Value)
                    res.CreditMoeinGuid = (Guid)dr["CreditMoeinGuid"];
                if (dr["CreditTafsilGuid"] != DBNull.Value)
                    res.CreditTafsilGuid = (Guid)dr["CreditTafsilGuid"];
                if (dr["IsEnteghali"] != DBNull.Value)
                    res.IsEnteghali = (bool)dr["IsEnteghali"];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return res;
        }

        #endregion

        /// <summary>
        /// Sets the server status of one PardakhtCheckSh entity from a delivery result. Both
        /// arguments are checked before any work, and an empty tranName or a null del throws. When
        /// no entity has del.Guid, an empty result is returned and nothing changes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token
            , short tryCount = 10, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName is null!! tranName");
            if (del == null)
                throw new ArgumentNullException("Delivery is null!! del");
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName);
                var check = context.PardakhtCheckSh.FirstOrDefault(q => q.Guid == del.Guid);
                if (check == null)
                    return ret;
                // DeliveryStatus true gives USERSENTED and false gives SERVERRECIVED.
                check.ServerStatus = del.DeliveryStatus ? ServerStatusForClient.USERSENTED : ServerStatusForClient.SERVERRECIVED;
                // Only the tracked entity's state is changed on the context for tranName. No save
                // call is made in this method.
                context.Entry(check).State = EntityState.Modified;
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result without logging. Other exceptions are
                // logged and then recorded, so no exception leaves this method.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Maps each row from sp_ViewCheckSh_GetAllNotSent in full through LoadData, then keeps
        /// only the Guid of each row, in reader order.
        /// </summary>
        public async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            var ret = new List<ViewCheckShBusiness>();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                using var dr = await context.ExecuteReaderAsync("sp_ViewCheckSh_GetAllNotSent", null, tranName, token
                    , CommandType.StoredProcedure);
                while (await dr.ReadAsync())
                    ret.Add(LoadData(dr));
                dr.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            return ret?.Select(q => q.Guid).ToList();
        }

        /// <summary>
        /// Works like SetDeliveryAsync but is driven by a save response and matches the entity by
        /// item.Guid. An empty tranName throws. A missing entity returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount
            , string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName is null!! tranName");
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName);
                var check = context.PardakhtCheckSh.FirstOrDefault(q => q.Guid == item.Guid);
                if (check == null)
                    return ret;
                // SaveResultStatus false gives SAVEERROR and true gives SAVECOMPLETE.
                check.ServerStatus = !item.SaveResultStatus ? ServerStatusForClient.SAVEERROR : ServerStatusForClient.SAVECOMPLETE;
                context.Entry(check).State = EntityState.Modified;
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Filters the full list in memory after loading it through the unfiltered GetAllAsync. The
        /// filters are deferred Where clauses over the sorted list, so they run when the caller
        /// enumerates the result. Each filter is applied only when its argument is given, and the
        /// filters combine with AND.
        /// </summary>
        public async Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(ENCheckSHStatus? status, DateTime? date1
            , DateTime? date2, CancellationToken token, string tranName)
        {
            try
            {
                IEnumerable<ViewCheckShBusiness> checks = await GetAllAsync(token, tranName);
                // Returns null, not an empty sequence, when the table yields no rows. Callers must
                // handle null.
                if (checks == null || !checks.Any()) return null;
                if (status != null)
                    checks = checks?.Where(q => q.ChequeStatus == status);
                if (date1 != null)
                    checks = checks?.Where(q => q.DateSarresidM >= date1.Value.Date);
                if (date2 != null)
                    checks = checks?.Where(q => q.DateSarresidM <= date2.Value.Date);
                return checks;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Reads a single flag for the cheque Guid through sp_PardakhtCheckA2re_GetIsEnteghali. It
        /// disposes the context on the same rule as the other reads.
        /// </summary>
        public async Task<bool> CheckSHA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var param = new List<SqlParameter>()
                {
                    new("@guid", guid)
                };
                var obj = await context.ExecuteScalarAsync<object>("sp_PardakhtCheckA2re_GetIsEnteghali", param
                    , tranName, token);
                // A null result gives false. A DBNull result gives false because its ToString is
                // empty. Any other value must be a boxed bool, or the cast throws
                // InvalidCastException, which is logged and rethrown.
                return obj != null && !string.IsNullOrEmpty(obj.ToString()) && (bool)obj;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Calls sp_CheckSHPardakht_Insert once per VAREZ cheque, and every call uses the same
        /// dateM and sanadNo. Cheques with any other status are skipped without notice. A null or
        /// empty list returns an empty result after the context has already been obtained.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM
            , int sanadNo, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName is null!! tranName");
            using var monitor = new JaegerMonitor();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                if (checkList == null || !checkList.Any())
                    return res;
                foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.VAREZ))
                {
                    var param = new List<SqlParameter>();
                    // The current cashier is fetched again for every cheque in the loop.
                    param.Add(new("@CashierGuid"
                        , (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Guid));
                    param.Add(new("@Date", dateM));
                    param.Add(new("@SanadNO", sanadNo));
                    param.Add(new("@SanadST", (short)1));
                    param.Add(new("@BankMoeinGuid", MoeinCoding.CLSMoein4));
                    param.Add(new("@CheckGuid", item.Guid));
                    // Each call's outcome is merged into res, so the caller gets one combined
                    // result for the batch.
                    res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_CheckSHPardakht_Insert", param, tranName
                        , token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckShBusiness> checkList, DateTime dateM
            , int sanadNo, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName is null!! tranName");
            using var monitor = new JaegerMonitor();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                if (checkList == null || !checkList.Any())
                    return res;
                foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.VAREZ))
                {
                    var param = new List<SqlParameter>();
                    param.Add(new("@CashierGuid"
                        , (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).Guid));
                    param.Add(new("@Date", dateM));
                    param.Add(new("@SanadNO", sanadNo));
                    // The value given here is the same (short)1 passed by the other procedures.
                    param.Add(new("@SanadST", (short)1));
                    param.Add(new("@CheckGuid", item.Guid));
                    res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_CheckSHEbtal_Insert", param, tranName
                        , token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Has the same shape as EbtalAsync for VAREZ cheques, but calls sp_CheckSHBargasht_Insert.
        /// Errors are collected in the result in the same way.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> BargashtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM
            , int sanadNo, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName is null!! tranName");
            using var monitor = new JaegerMonitor();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                if (checkList == null || !checkList.Any())
                    return res;
                foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.VAREZ))
                {
                    var param = new List<SqlParameter>();
                    param.Add(new("@CashierGuid"
                        , (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).Guid));
                    param.Add(new("@Date", dateM));
                    param.Add(new("@SanadNO", sanadNo));
                    param.Add(new("@SanadST", (short)1));
                    param.Add(new("@CheckGuid", item.Guid));
                    res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_CheckSHBargasht_Insert", param
                        , tranName, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Acts only on CONFIRM cheques and calls sp_CheckSHPardakht_DeleteRow for each one. The
        /// same dateM and sanadNo are used for the whole list.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> PardakhtShode2PardakhtaniAsync(List<ViewCheckShBusiness> checkList
            , DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName is null!! tranName");
            using var monitor = new JaegerMonitor();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                if (checkList == null || !checkList.Any())
                    return res;
                foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.CONFIRM))
                {
                    var param = new List<SqlParameter>();
                    param.Add(new("@CashierGuid"
                        , (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).Guid));
                    // This procedure takes @DateM and @Guid in place of the @Date and @CheckGuid
                    // used by the insert procedures, and it is given no @SanadST.
                    param.Add(new("@DateM", dateM));
                    param.Add(new("@SanadNO", sanadNo));
                    param.Add(new("@BankMoeinGuid", MoeinCoding.CLSMoein4));
                    param.Add(new("@Guid", item.Guid));
                    res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_CheckSHPardakht_DeleteRow", param
                        , tranName, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> Bargashty2PardakhtaniAsync(List<ViewCheckShBusiness> checkList
            , DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName is null!! tranName");
            using var monitor = new JaegerMonitor();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                if (checkList == null || !checkList.Any())
                    return res;
                foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.BARGASHTI))
                {
                    var param = new List<SqlParameter>();
                    param.Add(new("@CashierGuid"
                        , (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).Guid));
                    param.Add(new("@Date", dateM));
                    param.Add(new("@SanadNO", sanadNo));
                    param.Add(new("@SanadST", (short)1));
                    param.Add(new("@Guid", item.Guid));
                    res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_CheckSHBargasht_DeleteRow", param
                        , tranName, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Acts only on EBTAL cheques. Each sp_CheckSHEbtal_DeleteRow call is given just the cheque
        /// Guid, with no date, document number or cashier.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Ebtal2PardakhtaniAsync(List<ViewCheckShBusiness> checkList
            , CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName is null!! tranName");
            using var monitor = new JaegerMonitor();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                if (checkList == null || !checkList.Any())
                    return res;
                foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.EBTAL))
                {
                    var param = new List<SqlParameter>
                    {
                        new("@Guid", item.Guid)
                    };
                    res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_CheckSHEbtal_DeleteRow", param
                        , tranName, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #region Not Delivery

        /// <summary>
        /// Sends the requested status for one cheque straight to
        /// sp_Acc_PardakhtCheckSh_ForceUpdateChequeStatus. The cheque's current status is not
        /// checked, and this method does not require tranName. Failures are logged and returned in
        /// the result instead of thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(Guid chequeGuid, ENCheckSHStatus status
            , CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var param = new List<SqlParameter>()
                {
                    new("@ChequeGuid", chequeGuid)
                    , new("@Status", status)
                };
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Acc_PardakhtCheckSh_ForceUpdateChequeStatus"
                    , param, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Returns one summary row per record from sp_Acc_PardakhtCheck_Summary. The context is
        /// disposed only when tranName is empty.
        /// </summary>
        public async Task<IEnumerable<ChequeSHSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2
            , CancellationToken token, string tranName)
        {
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var ret = new List<ChequeSHSummaryViewModel>();
                var param = new List<SqlParameter>();
                // Each date parameter is added only when it has a value. An absent bound is left
                // entirely to the procedure rather than sent as NULL.
                if (date1.HasValue)
                    param.Add(new("@date1", date1));
                if (date2.HasValue)
                    param.Add(new("@date2", date2));
                var dr = await context.ExecuteReaderAsync("sp_Acc_PardakhtCheck_Summary", param, tranName, token
                    , CommandType.StoredProcedure);
                while (await dr.ReadAsync())
                    ret.Add(LoadDataSummary(dr));
                dr.Close();
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Maps Status, ChequeCount and ChequeSum, and leaves defaults for DBNull values. Unlike
        /// LoadData, Status is unboxed straight to ENCheckSHStatus. That succeeds only when the
        /// column's boxed type is the enum's underlying type. ChequeCount must be an int and
        /// ChequeSum a decimal.
        /// </summary>
        private ChequeSHSummaryViewModel LoadDataSummary(System.Data.Common.DbDataReader dr)
        {
            try
            {
                var res = new ChequeSHSummaryViewModel();
                if (dr["Status"] != DBNull.Value)
                    res.Status = (ENCheckSHStatus)dr["Status"];
                if (dr["ChequeCount"] != DBNull.Value)
                    res.Count = (int)dr["ChequeCount"];
                if (dr["ChequeSum"] != DBNull.Value)
                    res.Sum = (decimal)dr["ChequeSum"];
                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion
    }
}
