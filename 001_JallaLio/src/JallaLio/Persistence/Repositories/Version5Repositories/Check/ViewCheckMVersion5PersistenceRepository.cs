/*
 * Reads cheque rows from a version 5 accounting database through stored procedures and runs batch
 * status changes on lists of cheques, each of which calls one procedure per cheque whose Status
 * qualifies. Each instance is registered in a static map keyed by its context Guid, and
 * GetInstance looks it up from there. Read methods take a context from DatabaseContext, map rows
 * with LoadData, log and rethrow errors, and dispose the context only when no transaction name is
 * given. Batch methods demand a transaction name, collect every procedure result or exception into
 * a returned info object, and pass a document number (sanadNo) along from one cheque's call to the
 * next. Delivery methods change ServerStatus on tracked ReceptionCheck entities without saving
 * them.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters.Configs;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Check
{
    /// <summary>
    /// Serves the IViewCheckMRepository contract for the version 5 schema. Many of its members only
    /// forward to another overload or throw, so callers must know which operations actually reach
    /// the database.
    /// </summary>
    public class ViewCheckMVersion5PersistenceRepository : IViewCheckMRepository
    {
        #region Fields, Properties, Indexer

        /// <summary>
        /// Shared by every thread and every instance. TryAdd keeps the first repository registered
        /// for a context Guid, so a second one built with the same Guid works normally but
        /// GetInstance never returns it.
        /// </summary>
        private static ConcurrentDictionary<string, ViewCheckMVersion5PersistenceRepository> _instance = new();
        /// <summary>
        /// Set once by Dispose and never cleared. GetAllNotSentAsync checks it while reading and
        /// returns null once it is set.
        /// </summary>
        private bool _isDisposed = false;

        public bool IsDisposed
        {
            get { return _isDisposed; }
        }
        /// <summary>
        /// Hands out a BaseModelContext for each transaction name. All database work in this class
        /// goes through it. It is set only in the constructor.
        /// </summary>
        public ContextHolder DatabaseContext
        {
            get;
            private set;
        }
        public WebContextHolder Context
        {
            // Reads through DatabaseContext, so it throws if DatabaseContext is null.
            get { return DatabaseContext.Context; }
        }
        public string ContextGuid
        {
            // Null when Context is null. This value is passed to every business lookup below and
            // to each ViewCheckMBusiness that LoadData creates.
            get { return Context?.Guid; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// dbContext.Context.Guid is read before DatabaseContext is assigned. A null holder or a
        /// null Context therefore throws before anything is stored. A null Guid makes TryAdd throw
        /// ArgumentNullException.
        /// </summary>
        public ViewCheckMVersion5PersistenceRepository(ContextHolder dbContext)
        {
            //ضبط ریپازیتوری در استاتیک کلاس
            _instance.TryAdd(dbContext.Context.Guid, this);

            DatabaseContext = dbContext;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when no repository is registered for the Guid. It does not create one.
        /// </summary>
        public static ViewCheckMVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            try
            {
                // A null contextGuid makes TryGetValue throw ArgumentNullException. The catch
                // below logs that exception and rethrows it.
                _instance.TryGetValue(contextGuid, out var res);
                return res;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        //===== SyncRepository<ViewCheckMBusiness>
        #region SyncRepository<ViewCheckMBusiness>
        public void Dispose()
        {
            // Releases nothing. It only raises the flag, and later calls are no-ops because the
            // flag stays set.
            try
            {
                //اگر قبلا از این متد استفاده شده است از تکرار آن خودداری کنیم
                if (_isDisposed) return;

                _isDisposed = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        // Cheque a2re rows are not read from version 5.
        public Task<EntityCache.Business.Accounting.Cheque.Receptioncheque.ReceptionChequeMA2reBusiness> GetByGuidChequeAsync(Guid guidCheque, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveA2reAsync(EntityCache.Business.Accounting.Cheque.Receptioncheque.ReceptionChequeMA2reBusiness item, short tryCount, string tranName) => throw new NotSupportedException();
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ISyncRepository<ViewCheckMBusiness>
        /// <summary>
        /// This tryCount overload and the others like it below drop the retry count and call the
        /// overload that has no tryCount.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(ViewCheckMBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(ViewCheckMBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ViewCheckMBusiness> items, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ViewCheckMBusiness> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => KeepRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => DeleteRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(guid, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IRepository<ViewCheckMBusiness>
        /// <summary>
        /// Goes through the bool? overload, which in turn runs the five-filter query with every
        /// filter null.
        /// </summary>
        public Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            return GetAllAsync(null, token, tranName);
        }

        /// <summary>
        /// Returns the first row that sp_ViewCheckM_Get yields for the Guid, mapped by LoadData.
        /// Returns null when there is no row. Any further rows are ignored.
        /// </summary>
        public async Task<ViewCheckMBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            ViewCheckMBusiness res = null;
            // The context is obtained outside the try block. If GetContextAsync throws, nothing is
            // disposed and nothing is logged here.
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> Params = new List<SqlParameter>
                {
                    new SqlParameter("@Guid", guid),
                };

                // The using block disposes the reader even when LoadData throws partway through a
                // row.
                using (var dr = await context
                   .ExecuteReaderAsync("sp_ViewCheckM_Get", Params, tranName, token).ConfigureAwait(false))
                {
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res = LoadData(dr);
                    }
                    dr.Close();
                    return res;
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two provider messages are turned into OperationCanceledException. Callers
                // then see a closed or cancelled connection the same way they see token
                // cancellation, and no log entry is written.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name, the context stays open so that later calls made under
                // the same name keep using it. Without one, the context was created only for this
                // call and is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs the same procedure as GetAsync. There is no cache in this class to bypass.
        /// </summary>
        public Task<ViewCheckMBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }
        #endregion

        #region ICheckRepository

        #region GetAll
        public Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            // Passes null for all four filters, so the procedure gets no parameters and every row
            // it returns comes back.
            return GetAllAsync(null, null, null, null, token, tranName);
        }

        public async Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(ENUMCheck? status, Guid? pardazandeGuid, DateTime? dateSarresid1, DateTime? dateSarresid2, CancellationToken token, string tranName)
        {
            List<ViewCheckMBusiness> res = new();
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> Params = new List<SqlParameter>();

                if (status != null)
                {
                    // The enum is sent as a short, so the procedure parameter must accept that
                    // width.
                    Params.Add(new SqlParameter("@status", (short)status));
                }

                // Guid.Empty is treated the same as null, meaning no payer filter.
                if (pardazandeGuid != null && pardazandeGuid != Guid.Empty)
                {
                    Params.Add(new SqlParameter("@pardazandeGuid", pardazandeGuid));
                }

                if (dateSarresid1.HasValue)
                {
                    Params.Add(new SqlParameter("@d1", dateSarresid1));
                }

                if (dateSarresid2.HasValue)
                {
                    Params.Add(new SqlParameter("@d2", dateSarresid2));
                }

                using (var dr = await context
                   .ExecuteReaderAsync("sp_ViewCheckM_GetAll", Params, tranName, token).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(LoadData(dr));
                    }
                    dr.Close();
                    // Rows are sorted by DateCheckM in ascending order after reading. OrderBy is
                    // stable, so cheques with equal dates keep the order the procedure returned
                    // them in.
                    return res.OrderBy(q => q.DateCheckM).ToList();
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
        #endregion

        #region CheckMA2re_ISEnteghaliAsync

        /// <summary>
        /// Asks sp_ReceptionCheckA2re_GetIsEnteghali for one scalar flag for the cheque Guid.
        /// </summary>
        public async Task<bool> CheckMA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> Params = new() { new SqlParameter("@guid", guid) };

                var result = await context.ExecuteScalarAsync<object>("sp_ReceptionCheckA2re_GetIsEnteghali", Params, tranName, token).ConfigureAwait(false);

                // A missing row gives null, and a DBNull value gives an empty ToString result.
                // Both cases return false. Any other value must be a boxed bool; otherwise the
                // cast throws InvalidCastException, which the general catch logs and rethrows.
                return result != null && !string.IsNullOrEmpty(result.ToString()) && (bool)result;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        #endregion

        #region ک

        /// <summary>
        /// For each cheque with Daryafty status, calls sp_BankCheck_Insert against the bank detail
        /// account given by guid. It returns the collected results plus the final document number
        /// in res.value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> VagozarKardanAsync(List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
            // Batch operations only run inside a named transaction. This check comes before the
            // monitor and the context are created, so nothing else happens when it fails.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("VagozarKardanAsync", timeout: 60000))
            {
                // This context is never disposed in this method. tranName is always non-empty
                // here, and like the read methods, contexts for a named transaction are left open.
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // A null list makes checkList?.Any() null, negation keeps it null, and ??
                    // gives true, so the method returns early. An empty list gives !false, which
                    // is also true. Both cases return res with value left at its default.
                    if (!checkList?.Any() ?? true)
                        return res;

                    SqlParameter sanadNoSqlParam = null;
                    // Cheques in any other status are skipped silently and leave no entry in res.
                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Daryafty))
                    {
                        Guid moeinGuid = Guid.Empty;
                        // Looks up the detail account for guid, then its group at the last level,
                        // then that group's moein. If either lookup returns null, moeinGuid stays
                        // Guid.Empty and is sent as it is.
                        var bankTafsilBusiness = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.MaliSarmayeAvalDore, guid, token, tranName).ConfigureAwait(false);
                        if (bankTafsilBusiness != null)
                        {
                            var bankGroup = await bankTafsilBusiness.GetTafsilGroupAsync(EnSystem.MaliMaliOfoghLastLevel, token, tranName).ConfigureAwait(false);
                            if (bankGroup != null)
                            {
                                moeinGuid = await bankGroup.GetMoeinGuidAsync().ConfigureAwait(false);
                            }
                        }

                        // Fetched again for each cheque. A null cashier throws
                        // NullReferenceException on cashier.Guid, which the general catch records
                        // in res.
                        var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);

                        var Params = new List<SqlParameter>
                        {
                            new SqlParameter("@GuidCheck", item.Guid),
                            new SqlParameter("@BankTafsilGuid", guid),
                            new SqlParameter("@BankMoeinGuid",  moeinGuid),
                            new SqlParameter("@Date", dateM),
                            new SqlParameter("@CashierGuid", cashier.Guid),
                            new SqlParameter("@SanadST", (short)1),
                            new SqlParameter("@DebitMoeinGuid", MoeinCoding.CLSMoein29978),
                        };

                        // Document-number threading. When sanadNo is 0 or less, @SanadNO is sent
                        // as an output parameter so the procedure can supply a number. Example:
                        // the caller passes 0, the first call returns 57, and the second cheque
                        // then sends 57 as a plain input.
                        if (sanadNo <= 0)
                        {
                            sanadNoSqlParam = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                            Params.Add(sanadNoSqlParam);
                        }
                        else
                            Params.Add(new SqlParameter("@SanadNO", sanadNo));

                        var result = await context
                           .ExecuteNoneQueryAsync("sp_BankCheck_Insert", Params, tranName, token, "@SanadNo")
                           .ConfigureAwait(false);

                        // The value is unboxed straight to int, so it must come back as a boxed
                        // int. When it is null, sanadNo keeps its previous value.
                        if (result.value != null)
                            sanadNo = (int)result.value;

                        // Merges this cheque's procedure outcome into the overall result, so one
                        // return value reports every call.
                        res.AddReturnedValue(result);
                    }

                    // If no cheque qualified, this is the number the caller passed in.
                    res.value = sanadNo;
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Calls sp_CheckMBargasht_Insert for each cheque in Daryafty, Pardakhty or vagozarshode
        /// status. The debit side always comes from the cheque's payer accounts, and the credit
        /// side depends on the status.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> BargashtZadanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("BargashtZadanAsync", timeout: 60000))
            {
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // Loaded before the empty-list check, so a failing settings lookup is recorded
                    // in res even when there is nothing to process.
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, tranName).ConfigureAwait(false);
                    if (!checkList?.Any() ?? true)
                        return res;

                    SqlParameter sanadNoSqlParam = null;
                    foreach (var item in checkList.Where(q => (q.Status == ENUMCheck.Daryafty || q.Status == ENUMCheck.Pardakhty || q.Status == ENUMCheck.vagozarshode)))
                    {
                        var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);

                        var Params = new List<SqlParameter>();

                        Params.Add(new SqlParameter("@GuidCheck", item.Guid));
                        Params.Add(new SqlParameter("@SanadST", (short)1));
                        Params.Add(new SqlParameter("@Date", dateM));
                        Params.Add(new SqlParameter("@CashierGuid", cashier.Guid));
                        // The payer's moein is resolved per cheque at the last account level. The
                        // payer detail account comes from the PardazandeTafsilGuid that LoadData
                        // filled in.
                        Params.Add(new SqlParameter("@DebitMoeinGuid", await item.GetPardazandeMoeinGuid(EnSystem.MaliMaliOfoghLastLevel, token, tranName).ConfigureAwait(false)));
                        Params.Add(new SqlParameter("@DebitTafsilGuid", item.PardazandeTafsilGuid));

                        switch (item.Status)
                        {
                            case ENUMCheck.Daryafty:
                                // Received cheques credit the reception accounts configured in the
                                // local settings. Both a moein and a detail account are sent.
                                Params.Add(new SqlParameter("@CreditMoeinGuid", setting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception));
                                Params.Add(new SqlParameter("@CreditTafsilGuid", setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception));
                                break;
                            case ENUMCheck.vagozarshode:
                                // Cheques in vagozarshode status credit a fixed moein, and no
                                // @CreditTafsilGuid parameter is added for them.
                                Params.Add(new SqlParameter("@CreditMoeinGuid", MoeinCoding.CLSMoein29978));
                                break;
                            case ENUMCheck.Pardakhty:
                                // Paid cheques credit the moein and detail account of the payment
                                // record given by PardakhtGuid. A missing payment makes the
                                // property reads throw NullReferenceException, which is recorded
                                // in res and stops the loop.
                                PardakhtBusiness pardakhtBusiness = await PardakhtBusiness.GetAsync(ContextGuid, item.PardakhtGuid, true, token).ConfigureAwait(false);
                                Params.Add(new SqlParameter("@CreditMoeinGuid", pardakhtBusiness.MoeinGuid));
                                Params.Add(new SqlParameter("@CreditTafsilGuid", pardakhtBusiness.TafsilGuid));
                                break;
                        }

                        // Same document-number threading as VagozarKardanAsync. A value of 0 or
                        // less is sent as an output parameter, and the first number that comes
                        // back is used for the remaining cheques.
                        if (sanadNo <= 0)
                        {
                            sanadNoSqlParam = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                            Params.Add(sanadNoSqlParam);
                        }
                        else
                            Params.Add(new SqlParameter("@SanadNO", sanadNo));

                        var result = await context
                           .ExecuteNoneQueryAsync("sp_CheckMBargasht_Insert", Params, tranName, token, "@SanadNo")
                           .ConfigureAwait(false);

                        if (result.value != null)
                            sanadNo = (int)result.value;

                        res.AddReturnedValue(result);
                    }

                    res.value = sanadNo;
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Calls sp_SandoghCheck_Insert for each cheque with Daryafty status, posting it to the
        /// cash-box detail account given by guid. It returns only the collected results and no
        /// document number.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> NaghdKardanAsync(List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("NaghdKardanAsync", timeout: 60000))
            {
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // Written differently from the sibling methods, but it behaves the same: a
                    // null or empty list returns res at once.
                    if (!(checkList?.Any() ?? false))
                        return res;

                    // Called without tranName, unlike the lookups in the other methods. A null
                    // result throws on the next line and is recorded in res.
                    var ee = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.MaliSarmayeAvalDore, guid, token).ConfigureAwait(false);

                    var sandoghEe = ee.TafsilGroupGuid;

                    // Uses the moein of the first relation returned for the detail account's
                    // group. When there is no relation or its moein is Guid.Empty, it falls back
                    // to MoeinCoding.CLSMoein7.
                    var sandoghMoeins = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, sandoghEe, token).ConfigureAwait(false);
                    var sandoghMoeinGuid = sandoghMoeins?.FirstOrDefault()?.MoeinGuid;
                    if (sandoghMoeinGuid == null || sandoghMoeinGuid == Guid.Empty)
                        sandoghMoeinGuid = MoeinCoding.CLSMoein7;


                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Daryafty))
                    {
                        var Params = new List<SqlParameter>();

                        Params.Add(new SqlParameter("@sandoghTafsilGuid", guid));
                        Params.Add(new SqlParameter("@sandoghMoeinGuid", sandoghMoeinGuid));
                        Params.Add(new SqlParameter("@GuidCheck", item.Guid));
                        Params.Add(new SqlParameter("@Date", dateM));
                        Params.Add(new SqlParameter("@SanadST", (short)1));
                        Params.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false)).Guid));
                        // sanadNo is sent as a plain input for every cheque, even when it is 0 or
                        // less, and it is never updated from the results.
                        Params.Add(new SqlParameter("@SanadNO", sanadNo));

                        res.AddReturnedValue(await context
                           .ExecuteNoneQueryAsync("sp_SandoghCheck_Insert", Params, tranName, token, "")
                           .ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("", "");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        public async Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("EbtalAsync", timeout: 60000))
            {
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    if (!checkList?.Any() ?? true)
                        return res;

                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Daryafty))
                    {
                        var Params = new List<SqlParameter>() {
                            new SqlParameter("@Guid", item.Guid),
                        };

                        Params.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false)).Guid));

                        res.AddReturnedValue(await context
                           .ExecuteNoneQueryAsync("sp_CheckM_Ebtal", Params, tranName, token, "")
                           .ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("", "");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Calls sp_CheckeVosol_Insert for each cheque in vagozarshode status, crediting the same
        /// fixed moein that VagozarKardanAsync debits. It threads sanadNo the same way.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> VosolKardanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("VosolKardanAsync", timeout: 60000))
            {
                SqlParameter sanadNoSqlParam = null;
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {

                    // A null or empty list returns res with value at its default, not the sanadNo
                    // the caller passed.
                    if (!checkList?.Any() ?? true)
                        return res;

                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.vagozarshode))
                    {
                        var Params = new List<SqlParameter>() {
                            new SqlParameter("@GuidCheck", item.Guid),
                            new SqlParameter("@SanadST", (short)1),
                        };

                        Params.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false)).Guid));
                        Params.Add(new SqlParameter("@Date", dateM));
                        Params.Add(new SqlParameter("@CreditMoeinGuid", MoeinCoding.CLSMoein29978));

                        if (sanadNo <= 0)
                        {
                            sanadNoSqlParam = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                            Params.Add(sanadNoSqlParam);
                        }
                        else
                            Params.Add(new SqlParameter("@SanadNO", sanadNo));

                        var result = await context
                           .ExecuteNoneQueryAsync("sp_CheckeVosol_Insert", Params, tranName, token, "@SanadNo")
                           .ConfigureAwait(false);

                        if (result.value != null)
                            sanadNo = (int)result.value;

                        res.AddReturnedValue(result);
                    }

                    res.value = sanadNo;
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        public async Task<ReturnedSaveFuncInfo> OdatBargashtiAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("OdatBargashtiAsync", timeout: 60000))
            {
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    if (!checkList?.Any() ?? true)
                        return res;

                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.bargashti))
                    {
                        var Params = new List<SqlParameter>() {
                            new SqlParameter("@GuidCheck", item.Guid),
                            new SqlParameter("@SanadST", (short)1),
                            new SqlParameter("@Date", dateM),
                        };

                        Params.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false)).Guid));
                        Params.Add(new SqlParameter("@ISOdat", true));
                        // Always sent as a plain input. This method never reads a number back, so
                        // a value of 0 or less goes to the procedure exactly as given.
                        Params.Add(new SqlParameter("@SanadNO", sanadNo));

                        res.AddReturnedValue(await context
                           .ExecuteNoneQueryAsync("sp_CheckMBargasht_DeleteRow", Params, tranName, token, "")
                           .ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("", "");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<int>> Bargashty2GhablAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("Bargashty2GhablAsync", timeout: 60000))
            {
                SqlParameter sanadNoSqlParam = null;
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    if (!checkList?.Any() ?? true)
                        return res;

                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.bargashti))
                    {
                        var Params = new List<SqlParameter>() {
                            new SqlParameter("@GuidCheck", item.Guid),
                            new SqlParameter("@SanadST", (short)1),
                            new SqlParameter("@Date", dateM),
                        };

                        Params.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false)).Guid));

                        // When sanadNo is 0 or less, the first call may supply the number through
                        // the output parameter. Later cheques then reuse that number.
                        if (sanadNo <= 0)
                        {
                            sanadNoSqlParam = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                            Params.Add(sanadNoSqlParam);
                        }
                        else
                            Params.Add(new SqlParameter("@SanadNO", sanadNo));

                        var result = await context
                           .ExecuteNoneQueryAsync("sp_CheckMBargasht_DeleteRow", Params, tranName, token, "@SanadNo")
                           .ConfigureAwait(false);

                        if (result.value != null)
                            sanadNo = (int)result.value;

                        res.AddReturnedValue(result);
                    }

                    res.value = sanadNo;
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Calls sp_BankCheck_DeleteRow for each cheque in vagozarshode status and threads sanadNo
        /// through the calls.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> Vagozar2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("Vagozar2MojoodAsync", timeout: 60000))
            {
                SqlParameter sanadNoSqlParam = null;
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    if (!checkList?.Any() ?? true)
                        return res;

                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.vagozarshode))
                    {
                        var Params = new List<SqlParameter>() {
                            new SqlParameter("@GuidCheck", item.Guid),
                            new SqlParameter("@SanadST", (short)1),
                            new SqlParameter("@DateM", dateM),
                        };

                        Params.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false)).Guid));

                        if (sanadNo <= 0)
                        {
                            sanadNoSqlParam = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                            Params.Add(sanadNoSqlParam);
                        }
                        else
                            Params.Add(new SqlParameter("@SanadNO", sanadNo));

                        var result = await context
                           .ExecuteNoneQueryAsync("sp_BankCheck_DeleteRow", Params, tranName, token, "@SanadNo")
                           .ConfigureAwait(false);

                        if (result.value != null)
                            sanadNo = (int)result.value;

                        res.AddReturnedValue(result);
                    }

                    res.value = sanadNo;
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Calls sp_SandoghCheck_DeleteRow for each cheque in Dasty status and threads sanadNo
        /// through the calls. This is the only method here that selects on Dasty.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> Naghd2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("Naghd2MojoodAsync", timeout: 60000))
            {
                SqlParameter sanadNoSqlParam = null;
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    if (!checkList?.Any() ?? true)
                        return res;

                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Dasty))
                    {
                        var Params = new List<SqlParameter>() {
                            new SqlParameter("@GuidCheck", item.Guid),
                            new SqlParameter("@SanadST", (short)1),
                            new SqlParameter("@Date", dateM),
                        };

                        Params.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false)).Guid));

                        if (sanadNo <= 0)
                        {
                            sanadNoSqlParam = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                            Params.Add(sanadNoSqlParam);
                        }
                        else
                            Params.Add(new SqlParameter("@SanadNO", sanadNo));

                        var result = await context
                           .ExecuteNoneQueryAsync("sp_SandoghCheck_DeleteRow", Params, tranName, token, "@SanadNo")
                           .ConfigureAwait(false);

                        if (result.value != null)
                            sanadNo = (int)result.value;

                        res.AddReturnedValue(result);
                    }

                    res.value = sanadNo;
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Calls sp_CheckM_Ebtal2Mojod for each cheque in Mardody status with the cheque Guid and
        /// the current cashier. No document number is involved.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Batel2MojoodAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("Batel2MojoodAsync", timeout: 60000))
            {
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    if (!checkList?.Any() ?? true)
                        return res;

                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Mardody))
                    {
                        var Params = new List<SqlParameter>() {
                            new SqlParameter("@Guid", item.Guid),
                        };

                        Params.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false)).Guid));

                        res.AddReturnedValue(await context
                           .ExecuteNoneQueryAsync("sp_CheckM_Ebtal2Mojod", Params, tranName, token, "")
                           .ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("", "");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Calls sp_CheckeVosol_DeleteRow for each cheque in Mostaradshode status and threads
        /// sanadNo like the other methods that return a value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> Vosol2VagozarAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("Vosol2VagozarAsync", timeout: 60000))
            {
                SqlParameter sanadNoSqlParam = null;
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    if (!checkList?.Any() ?? true)
                        return res;

                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Mostaradshode))
                    {
                        var Params = new List<SqlParameter>() {
                            new SqlParameter("@GuidCheck", item.Guid),
                            new SqlParameter("@SanadST", (short)1),
                            new SqlParameter("@Date", dateM),
                        };

                        Params.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false)).Guid));

                        if (sanadNo <= 0)
                        {
                            sanadNoSqlParam = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                            Params.Add(sanadNoSqlParam);
                        }
                        else
                            Params.Add(new SqlParameter("@SanadNO", sanadNo));

                        var result = await context
                           .ExecuteNoneQueryAsync("sp_CheckeVosol_DeleteRow", Params, tranName, token, "@SanadNo")
                           .ConfigureAwait(false);

                        if (result.value != null)
                            sanadNo = (int)result.value;

                        res.AddReturnedValue(result);
                    }

                    res.value = sanadNo;
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Calls sp_ReceptionCheck_ElamTahvil for each cheque in Mardody status. That procedure
        /// takes the integer id, not the Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ElamTahvilAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("ElamTahvilAsync", timeout: 60000))
            {
                BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    if (!checkList?.Any() ?? true)
                        return res;

                    foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Mardody))
                    {
                        // The lookup runs under the same tranName, so it shares this transaction's
                        // context and does not dispose it. It uses CancellationToken.None, so this
                        // step ignores the caller's token.
                        int IDCheck = await Guid_To_IdAsync(item.Guid, tranName).ConfigureAwait(false);

                        List<SqlParameter> Params = new() {
                            new SqlParameter("@IDCheck", IDCheck),
                        };

                        res.AddReturnedValue(await context
                           .ExecuteNoneQueryAsync("sp_ReceptionCheck_ElamTahvil", Params, tranName, token, "")
                           .ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled("", "");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        #endregion



        #endregion

        /// <summary>
        /// Builds one ViewCheckMBusiness from the current reader row. A column is copied only when
        /// it is not DBNull; otherwise the property keeps whatever the constructor set. Every
        /// procedure mapped here must return all of these columns, because reading a missing column
        /// name from the reader throws.
        /// </summary>
        private ViewCheckMBusiness LoadData(DbDataReader dr)
        {
            ViewCheckMBusiness res = new(ContextGuid);
            try
            {
                if (dr["Guid"] != DBNull.Value)
                {
                    res.Guid = (Guid)dr["Guid"];
                }

                if (dr["BankName"] != DBNull.Value)
                {
                    res.BankName = dr["BankName"].ToString();
                }

                if (dr["Status"] != DBNull.Value)
                {
                    // Unboxing needs the exact stored type, so Status must be an int column. It is
                    // unboxed first and then converted to the enum.
                    res.Status = (ENUMCheck)(int)dr["Status"];
                }

                if (dr["Description"] != DBNull.Value)
                {
                    res.Description = dr["Description"].ToString();
                }

                if (dr["Number"] != DBNull.Value)
                {
                    res.Number = dr["Number"].ToString();
                }

                if (dr["Price"] != DBNull.Value)
                {
                    // The column must be decimal. Any other numeric type fails the unboxing cast.
                    res.Price = (decimal)dr["Price"];
                }

                if (dr["Aval2re"] != DBNull.Value)
                {
                    res.Aval2re = (bool)dr["Aval2re"];
                }

                if (dr["DateCheckM"] != DBNull.Value)
                {
                    res.DateCheckM = (DateTime)dr["DateCheckM"];
                }

                if (dr["Personal"] != DBNull.Value)
                {
                    res.Personal = (bool)dr["Personal"];
                }

                if (dr["HesabNum"] != DBNull.Value)
                {
                    res.HesabNum = dr["HesabNum"].ToString();
                }

                if (dr["PoshtNomreh"] != DBNull.Value)
                {
                    // The value is converted to text and then parsed to a long, so any column type
                    // that prints as a number is accepted.
                    res.PoshtNomreh = dr["PoshtNomreh"].ToString().ParseToLong();
                }

                if (dr["Place"] != DBNull.Value)
                {
                    res.Place = dr["Place"].ToString();
                }

                if (dr["ReceptionGuid"] != DBNull.Value)
                {
                    // The ReceptionGuid column fills GuidSanad. No property with the column's own
                    // name is set.
                    res.GuidSanad = (Guid)dr["ReceptionGuid"];
                }

                if (dr["DateBargashtORVosolM"] != DBNull.Value)
                {
                    res.DateBargashtORVosolM = (DateTime)dr["DateBargashtORVosolM"];
                }

                if (dr["DateSanadM"] != DBNull.Value)
                {
                    res.DateSanadM = (DateTime)dr["DateSanadM"];
                }

                if (dr["DateToPlace"] != DBNull.Value)
                {
                    // Kept as text. The DateTime conversion used for the other date columns is not
                    // applied here.
                    res.DateToPlace = dr["DateToPlace"].ToString();
                }

                if (dr["PardazandeTafsilGuid"] != DBNull.Value)
                {
                    res.PardazandeTafsilGuid = (Guid)dr["PardazandeTafsilGuid"];
                }

                if (dr["DeliveryId"] != DBNull.Value)
                {
                    res.DeliveryId = dr["DeliveryId"].ToString().ParseToInt();
                }

                if (dr["ServerStatus"] != DBNull.Value)
                {
                    // The column must be smallint. It is unboxed as short, widened to int, and
                    // only then cast to the enum.
                    res.ServerStatus = (ServerStatusForClient)(int)(short)dr["ServerStatus"];
                }

                if (dr["PardakhtGuid"] != DBNull.Value)
                {
                    res.PardakhtGuid = (Guid)dr["PardakhtGuid"];
                }

                if (dr["CustomerFullName"] != DBNull.Value)
                {
                    res.CustomerFullName = dr["CustomerFullName"].ToString();
                }

                if (dr["IsEnteghali"] != DBNull.Value)
                {
                    res.IsEnteghali = (bool)dr["IsEnteghali"];
                }

                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }


        #region IEditableDelivery
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName) => SetDeliveryAsync(del, token, tranName);
        /// <summary>
        /// Requires a named transaction even though tranName defaults to an empty string, so
        /// calling it without one throws ArgumentNullException.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            if (del == null)
                throw new ArgumentNullException($"Delivery is null!! {nameof(del)}");

            using (JaegerMonitor monitor = new JaegerMonitor("SetDeliveryAsync", timeout: 60000))
            {
                ReturnedSaveFuncInfo ret = new();
                try
                {
                    // Casting to Acc_ModelContext throws InvalidCastException for any other
                    // context type. The general catch records that failure in ret.
                    var context = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // Runs a synchronous tracked query on the transaction's context. When no
                    // ReceptionCheck has the delivery's Guid, it returns an empty result with
                    // nothing changed.
                    ReceptionCheck recept =
                        context.ReceptionCheck.FirstOrDefault(q => q.Guid == del.Guid);
                    if (recept == null)
                        return ret;

                    // A successful delivery marks the row NeedSendToServer_3, and any other
                    // outcome marks it NeedSavePositive_5.
                    recept.ServerStatus = (del.DeliveryStatus) ? ServerStatusForClient.NeedSendToServer_3 : ServerStatusForClient.NeedSavePositive_5;
                    // Only marks the entity as modified. Nothing is saved here, so the change is
                    // written only when whoever owns the named transaction saves the context.
                    context.Entry(recept).State = EntityState.Modified;
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }
        #endregion

        #region IEditableDelivery
        /// <summary>
        /// Returns the Guids of rows from sp_ViewCheckM_GetAllNotSent. Each row goes through the
        /// full LoadData mapping before only its Guid is kept.
        /// </summary>
        public async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            // Cancellation before the call throws. After the reader opens, cancellation or
            // disposal makes the method return null instead of throwing, so callers must handle a
            // null list.
            token.ThrowIfCancellationRequested();
            var savedHesabNums = new List<ViewCheckMBusiness>();
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // The procedure is called with a null parameter list, so it takes no filters.
                using (var dr = await context
                .ExecuteReaderAsync("sp_ViewCheckM_GetAllNotSent", null, tranName, token).ConfigureAwait(false))
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return null;

                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return null;

                        savedHesabNums.Add(LoadData(dr));
                    }
                    dr.Close();

                    if (IsDisposed || token.IsCancellationRequested)
                        return null;

                    return savedHesabNums
                        ?.Select(q => q.Guid)
                        ?.ToList();
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName) => SetSaveResult(item, token, tranName);
        /// <summary>
        /// Like SetDeliveryAsync, but it sets ServerStatus from a save response: a failed save
        /// becomes Error_4 and a successful one becomes NoImportant_2. Nothing is saved here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException($"tranName is null!! {nameof(tranName)}");

            using (JaegerMonitor monitor = new JaegerMonitor("SetSaveResult", timeout: 60000))
            {
                ReturnedSaveFuncInfo ret = new();
                try
                {
                    var context = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                    ReceptionCheck recept =
                        context.ReceptionCheck.FirstOrDefault(q => q.Guid == item.Guid);
                    if (recept == null)
                        return ret;

                    recept.ServerStatus = (!item.SaveResultStatus) ? ServerStatusForClient.Error_4 : ServerStatusForClient.NoImportant_2;
                    context.Entry(recept).State = EntityState.Modified;
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }
        #endregion

        #region Convert
        /// <summary>
        /// Maps an integer id to a cheque Guid through sp_ViewCheckM_ID_To_Guid. It runs with
        /// CancellationToken.None, and the default empty tranName makes it dispose its own context.
        /// </summary>
        public async Task<Guid> Id_To_GuidAsync(int id, string tranName = "")
        {
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var Params = new List<SqlParameter>() {
                    new SqlParameter("@id", id),
                };

                return await context.ExecuteScalarAsync<Guid>("sp_ViewCheckM_ID_To_Guid", Params, tranName, CancellationToken.None).ConfigureAwait(false);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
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
        /// Maps a cheque Guid to its integer id. id starts at 0 and is only replaced by the scalar
        /// result, and exceptions are rethrown instead of returning 0.
        /// </summary>
        public async Task<int> Guid_To_IdAsync(Guid guid, string tranName = "")
        {
            int id = 0;
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var Params = new List<SqlParameter>() {
                    new SqlParameter("@Guid", guid),
                };

                id = await context.ExecuteScalarAsync<int>("sp_ViewCheckM_Guid_To_Id", Params, tranName, CancellationToken.None).ConfigureAwait(false);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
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
        #endregion

        public ViewCheckMBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the Guid that sp_GetBankChequeGuid yields for a cheque. It returns Guid.Empty
        /// when there is no row or the value is DBNull, since DBNull prints as an empty string.
        /// </summary>
        public async Task<Guid> GetBankVagozarGuidAsync(Guid chequeGuid, CancellationToken token, string tranName)
        {
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var res = Guid.Empty;

                var Params = new List<SqlParameter>() { new SqlParameter("@ChequeGuid", chequeGuid) };

                var result = await context.ExecuteScalarAsync<object>("sp_GetBankChequeGuid", Params, tranName, token).ConfigureAwait(false);

                if (result != null && !string.IsNullOrEmpty(result.ToString()))
                {
                    // Any non-empty value must be a boxed Guid; a string or other type throws
                    // InvalidCastException here.
                    res = (Guid)result;
                }

                return res;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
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
        /// Calls sp_Acc_ReceptionCheck_ForceUpdateChequeStatus with a cheque Guid and a status.
        /// Unlike the batch methods it accepts an empty tranName and then disposes its own context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(ViewChequeMForceUpdateConfig config, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // config is dereferenced here first, so a null config throws
                // NullReferenceException inside the try block and ends up in res instead of
                // propagating.
                var Params = new List<SqlParameter>() {
                    new SqlParameter("@ChequeGuid", config.ChequeGuid),
                    new SqlParameter("@Status", config.Status),
                }; 

                // The debit detail account is sent only when it is set and not Guid.Empty.
                // Otherwise the procedure gets no @DebitTafsilGuid at all.
                if ((config?.DebitTafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    Params.Add(new SqlParameter("@DebitTafsilGuid", config.DebitTafsilGuid));
                }

                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Acc_ReceptionCheck_ForceUpdateChequeStatus", Params, tranName, token, "").ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled("", "");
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

        /// <summary>
        /// Reads one summary row per group from sp_Acc_ReceptionCheck_Summary. Each date bound is
        /// sent only when it has a value.
        /// </summary>
        public async Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<ChequeMSummaryViewModel> list = new();

                var Params = new List<SqlParameter>();
                if (date1.HasValue)
                    Params.Add(new SqlParameter("@date1", date1));
                if (date2.HasValue)
                    Params.Add(new SqlParameter("@date2", date2));

                using (var dr = await context.ExecuteReaderAsync("sp_Acc_ReceptionCheck_Summary", Params, tranName, token).ConfigureAwait(false))
                {
                    // The token is checked before the first row, between rows and after the last
                    // row, so cancellation throws OperationCanceledException, which passes through
                    // the catch unchanged.
                    token.ThrowIfCancellationRequested();
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        token.ThrowIfCancellationRequested();
                        list.Add(LoadDataSummary(dr));
                    }
                    dr.Close();
                    token.ThrowIfCancellationRequested();
                }
                return list;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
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
        /// Maps status, count and sum from one summary row, leaving defaults for DBNull columns.
        /// </summary>
        private ChequeMSummaryViewModel LoadDataSummary(DbDataReader dr)
        {
            try
            {
                ChequeMSummaryViewModel res = new();
                if (dr["Status"] != DBNull.Value)
                    res.Status = (ENUMCheck)dr["Status"];
                if (dr["ChequeCount"] != DBNull.Value)
                    res.Count = (int)dr["ChequeCount"];
                if (dr["ChequeSum"] != DBNull.Value)
                    res.Sum = (decimal)dr["ChequeSum"];

                return res;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public void ResetCache()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
