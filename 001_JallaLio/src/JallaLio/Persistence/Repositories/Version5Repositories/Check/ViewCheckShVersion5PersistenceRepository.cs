/*
 * Reads cheque rows from stored procedures into ViewCheckShBusiness objects, and runs status
 * actions on lists of cheques with one procedure call for each cheque that qualifies. The
 * constructor stores each instance in a static map under its context's Guid, and GetInstance
 * returns it later by that key. Each database method gets a context from
 * DatabaseContext.GetContextAsync using the transaction name. Methods that accept a null or empty
 * name dispose that context in finally. The list actions and the two status setters refuse to run
 * without a name and leave the context open. Write methods collect errors in a
 * ReturnedSaveFuncInfo instead of throwing, while reads log the error and rethrow it, except that
 * two known connection messages become OperationCanceledException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using static PacketParser.DefaultsCoding.ParentDefaults;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Check
{
    public class ViewCheckShVersion5PersistenceRepository : IViewCheckShRepository
    {
        #region #  Dispose  ##########################################################################

        /// <summary>
        /// Set by the first Dispose call, so later calls return at once, and read back through
        /// IsDisposed.
        /// </summary>
        private bool _isDisposed;


        public bool IsDisposed
        {
            get => _isDisposed;
        }

        /// <summary>
        /// Supplies the per-call database contexts. It is assigned only in the constructor, so it
        /// never changes for the life of the instance.
        /// </summary>
        public ContextHolder DatabaseContext { get; private set; }

        /// <summary>
        /// Delegates to the holder on each access, so it reflects whatever context the holder
        /// carries at that moment.
        /// </summary>
        public WebContextHolder Context => DatabaseContext.Context;

        /// <summary>
        /// Null when Context is null. This string is handed to every ViewCheckShBusiness built by
        /// LoadData and to the current-cashier lookups in the list actions.
        /// </summary>
        public string ContextGuid => Context?.Guid;

        /// <summary>
        /// Registers this instance under the context's Guid and then keeps the holder. TryAdd keeps
        /// the first instance for a given Guid: a second repository built for the same Guid is not
        /// stored, and GetInstance keeps returning the first one. A null dbContext or a null
        /// Context throws here before anything is registered.
        /// </summary>
        public ViewCheckShVersion5PersistenceRepository(ContextHolder dbContext)
        {
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }


        /// <summary>
        /// Only sets the flag. Any exception is logged instead of thrown, so Dispose never fails
        /// for the caller.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this._isDisposed)
                    return;

                // Note disposing has been done.
                _isDisposed = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion Dispose


        /// <summary>
        /// Returns the repository the constructor registered for this context Guid, or null when
        /// none was registered. A null key makes ConcurrentDictionary throw ArgumentNullException,
        /// which is logged and then rethrown.
        /// </summary>
        public static ViewCheckShVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            try
            {
                if (_instance.TryGetValue(contextGuid, out ViewCheckShVersion5PersistenceRepository res))
                {
                    return res;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }


        #region ISyncRepository


        // Cheque a2re rows are not read from version 5.
        public Task<EntityCache.Business.Accounting.Cheque.Pardakhtcheque.PardakhtChequeSHA2reBusiness> GetA2reAsync(Guid guid, string tranName) => throw new NotSupportedException();
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(ViewCheckShBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(ViewCheckShBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ViewCheckShBusiness> items, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ViewCheckShBusiness> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Forwards with a null status, so it returns the same list, sorted by due date, as the
        /// overload below.
        /// </summary>
        public Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            return GetAllAsync(null, token, tranName);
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

        /// <summary>
        /// Reads at most one cheque. Only the first row from sp_ViewCheckSh_Get is mapped, and null
        /// is returned when the procedure yields no row.
        /// </summary>
        public async Task<ViewCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            ViewCheckShBusiness res = null;
            // Obtained before the try so the finally block can reach it. It is disposed only when
            // no transaction name is given.
            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var lstPrm = new List<SqlParameter>()
                {
                    new SqlParameter("@Guid", guid)
                };

                using (DbDataReader dr = await c.ExecuteReaderAsync("sp_ViewCheckSh_Get", lstPrm, tranName, token, CommandType.StoredProcedure, 30).ConfigureAwait(false))
                {

                    // A single ReadAsync is enough here, because any extra rows the procedure
                    // returns are ignored.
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
                // Treats these two driver messages as cancellation, so callers see a
                // user-cancelled or closed connection as OperationCanceledException. Every other
                // error is logged and rethrown unchanged. Thread aborts and genuine cancellations
                // are handled by the clauses above and are rethrown without logging.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // An empty or null tranName means the context was opened just for this call and is
                // disposed now. A name such as "T1" leaves the context open for the next call in
                // that transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Reads through the same stored procedure and mapping as GetAsync.
        /// </summary>
        public Task<ViewCheckShBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Loads every row from sp_ViewCheckSh_GetAll through LoadData, then sorts the rows in
        /// memory by DateSarresidM in ascending order. If there are no rows, the result is an empty
        /// list, not null.
        /// </summary>
        public async Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var lst = new List<ViewCheckShBusiness>();
            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {

                using (DbDataReader dr = await c.ExecuteReaderAsync("sp_ViewCheckSh_GetAll", null, tranName, token, CommandType.StoredProcedure, 30).ConfigureAwait(false))
                {

                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        lst.Add(LoadData(dr));
                    }

                    dr.Close();
                    // OrderBy is a stable sort, so two cheques due at the same moment keep the
                    // order in which the procedure returned them.
                    return lst?.OrderBy(q => q.DateSarresidM).ToList();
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
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Maps one reader row by column name. Each column is copied only when it is not DBNull, so
        /// a NULL leaves the property at whatever value the ViewCheckShBusiness constructor set.
        /// The casts are unboxing casts and need the exact stored type. A wrong type throws
        /// InvalidCastException, and a column missing from the result set makes the indexer throw.
        /// Both errors are logged and rethrown.
        /// </summary>
        private ViewCheckShBusiness LoadData(DbDataReader dr)
        {
            try
            {
                // Built with this repository's ContextGuid, so every mapped cheque carries the
                // same context key.
                var tmp = new ViewCheckShBusiness(this.ContextGuid);

                if (dr["Guid"] != DBNull.Value)
                {
                    tmp.Guid = (Guid)dr["Guid"];
                }

                if (dr["Number"] != DBNull.Value)
                {
                    // Read through ToString, so this column's stored type does not matter.
                    tmp.Number = dr["Number"].ToString();
                }

                if (dr["Price"] != DBNull.Value)
                {
                    // Needs a decimal column. A float or money value boxed as another type would
                    // fail the unbox.
                    tmp.Price = (decimal)dr["Price"];
                }


                if (dr["Status"] != DBNull.Value)
                {
                    // Unboxes to short and then converts to the enum. A stored 3 becomes
                    // (ENCheckSHStatus)3, while an int-typed column would fail at the short unbox.
                    tmp.ChequeStatus = (ENCheckSHStatus)(short)dr["Status"];
                }

                if (dr["BankName"] != DBNull.Value)
                {
                    tmp.BankName = dr["BankName"].ToString();
                }

                if (dr["CustomerFullName"] != DBNull.Value)
                {
                    tmp.CustomerFullName = dr["CustomerFullName"].ToString();
                }


                if (dr["PardakhtDate"] != DBNull.Value)
                {
                    // Kept as text. If the column is a date type, ToString formats it with the
                    // current culture.
                    tmp.PardakhtDate = dr["PardakhtDate"].ToString();
                }

                if (dr["masterGuid"] != DBNull.Value)
                {
                    // The masterGuid column is mapped to GuidSanad, so the column name and the
                    // property name differ.
                    tmp.GuidSanad = (Guid)dr["masterGuid"];
                }

                if (dr["Aval2re"] != DBNull.Value)
                {
                    tmp.Aval2re = (bool)dr["Aval2re"];
                }


                if (dr["DateSarresidM"] != DBNull.Value)
                {
                    // This value drives the sort in GetAllAsync and both date bounds in the
                    // filtered GetAllAsync.
                    tmp.DateSarresidM = (DateTime)dr["DateSarresidM"];
                }

                if (dr["PardakhtDesc"] != DBNull.Value)
                {
                    tmp.PardakhtDesc = dr["PardakhtDesc"].ToString();
                }

                if (dr["DeliveryId"] != DBNull.Value)
                {
                    // Needs an int column. Unboxing a smallint or bigint value here throws.
                    tmp.DeliveryId = (int)dr["DeliveryId"];
                }

                if (dr["ServerStatus"] != DBNull.Value)
                {
                    // Uses the same two-step conversion as Status: the value is unboxed to short,
                    // then cast to ServerStatusForClient.
                    tmp.ServerStatus = (ServerStatusForClient)(short)dr["ServerStatus"];
                }


                if (dr["BankGuid"] != DBNull.Value)
                {
                    tmp.BankGuid = (Guid)dr["BankGuid"];
                }

                if (dr["A2reMoeinGuid"] != DBNull.Value)
                {
                    tmp.A2reMoeinGuid = (Guid)dr["A2reMoeinGuid"];
                }

                if (dr["A2reTafsilGuid"] != DBNull.Value)
                {
                    tmp.A2reTafsilGuid = (Guid)dr["A2reTafsilGuid"];
                }

                if (dr["CreditMoeinGuid"] != DBNull.Value)
                {
                    tmp.CreditMoeinGuid = (Guid)dr["CreditMoeinGuid"];
                }

                if (dr["CreditTafsilGuid"] != DBNull.Value)
                {
                    tmp.CreditTafsilGuid = (Guid)dr["CreditTafsilGuid"];
                }

                if (dr["IsEnteghali"] != DBNull.Value)
                {
                    tmp.IsEnteghali = (bool)dr["IsEnteghali"];
                }


                return tmp;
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


        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName) => SetDeliveryAsync(del, token, tranName);
        /// <summary>
        /// Requires a transaction name and a delivery. It finds the PardakhtCheckSh entity whose
        /// Guid matches del.Guid, sets it to Delivered when del.DeliveryStatus is true and to
        /// NeedToDelivery otherwise, and marks the entry Modified. No save call is made here, so
        /// the change stays pending in the context obtained for tranName. When no cheque matches,
        /// an empty result is returned without error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName is null!! tranName");
            }

            if (del == null)
            {
                throw new ArgumentNullException("Delivery is null!! del");
            }

            JaegerMonitor monitor = new JaegerMonitor("SetDeliveryAsync");
            try
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    // The context for this tranName must be an Acc_ModelContext. Otherwise the
                    // cast throws InvalidCastException, which the general catch below records in
                    // ret instead of throwing.
                    var con = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var res = con.PardakhtCheckSh.FirstOrDefault(q => q.Guid == del.Guid);
                    if (res == null)
                    {
                        return ret;
                    }

                    res.ServerStatus = del.DeliveryStatus ? ServerStatusForClient.Delivered : ServerStatusForClient.NeedToDelivery;
                    con.Entry(res).State = EntityState.Modified;
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is recorded in ret under this method's name instead of being
                    // thrown.
                    ret.AddReturnedValue(ex, "", "SetDeliveryAsync");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }


        /// <summary>
        /// Checks the token before opening anything. It maps every row from
        /// sp_ViewCheckSh_GetAllNotSent with LoadData and returns only their Guids, in procedure
        /// order. An empty result gives an empty list.
        /// </summary>
        public async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var lst = new List<ViewCheckShBusiness>();
            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {

                using (DbDataReader dr = await c.ExecuteReaderAsync("sp_ViewCheckSh_GetAllNotSent", null, tranName, token, CommandType.StoredProcedure, 30).ConfigureAwait(false))
                {

                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        lst.Add(LoadData(dr));
                    }

                    dr.Close();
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
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
            // Runs after the finally block, so any context opened for this call is already
            // disposed. The rows were already read into lst, so the projection still works.
            return lst?.Select(q => q.Guid)?.ToList();
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName) => SetSaveResult(item, token, tranName);
        /// <summary>
        /// Follows the same steps as SetDeliveryAsync. A true SaveResultStatus marks the matching
        /// cheque Saved, and false marks it DeliveredError. The change is left as a pending
        /// modification in the tranName context, and a missing cheque returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName is null!! tranName");
            }

            JaegerMonitor monitor = new JaegerMonitor("SetSaveResult");
            try
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    var con = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var res = con.PardakhtCheckSh.FirstOrDefault(q => q.Guid == item.Guid);
                    if (res == null)
                    {
                        return ret;
                    }

                    res.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Saved : ServerStatusForClient.DeliveredError;
                    con.Entry(res).State = EntityState.Modified;
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex, "", "SetSaveResult");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }


        /// <summary>
        /// Loads every row and then filters in memory. It returns null when the procedure yields no
        /// rows at all. It returns an empty sequence when rows exist but none pass the filters. The
        /// Where calls are deferred, so the filters run each time the caller enumerates the result.
        /// </summary>
        public async Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(ENCheckSHStatus? status, DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            try
            {
                IEnumerable<ViewCheckShBusiness> res = await GetAllAsync(token, tranName).ConfigureAwait(false);
                if (res == null || !res.Any())
                {
                    return null;
                }

                if (status.HasValue)
                {
                    res = res?.Where(q => q.ChequeStatus == status.Value);
                }

                if (date1.HasValue)
                {
                    // The lower bound is cut to the start of its day, so every cheque due on that
                    // day or later passes, whatever time of day date1 carries.
                    res = res?.Where(q => q.DateSarresidM >= date1.Value.Date);
                }

                if (date2.HasValue)
                {
                    // The upper bound is also cut to midnight. A cheque due at 09:00 on the day of
                    // date2 is excluded because it falls after that day's midnight, while one due
                    // exactly at midnight is kept.
                    res = res?.Where(q => q.DateSarresidM <= date2.Value.Date);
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
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }


        /// <summary>
        /// Asks sp_PardakhtCheckA2re_GetIsEnteghali for a single value for this cheque Guid and
        /// turns it into a bool.
        /// </summary>
        public async Task<bool> CheckSHA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName)
        {
            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ls = new List<SqlParameter>
                    {
                        new SqlParameter("@guid", guid),
                    };
                var res = await c.ExecuteScalarAsync<object>("sp_PardakhtCheckA2re_GetIsEnteghali", ls, tranName, token).ConfigureAwait(false);

                // Returns true only for a non-empty scalar that unboxes to bool true. Null gives
                // false, and so does DBNull, because its ToString is empty. A non-bool scalar such
                // as an int throws InvalidCastException, which is logged and rethrown.
                return res != null && !string.IsNullOrEmpty(res.ToString()) && (bool)res;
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
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
        }





        public async Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName is null!! tranName");
            }

            JaegerMonitor monitor = new JaegerMonitor("ElamPardakhtAsync");
            try
            {
                var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {
                    // A null or empty list returns an empty result right after the context is
                    // obtained, and no procedure is called.
                    if (!(checkList?.Any() ?? false))
                    {
                        return res;
                    }

                    foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.Skip))
                    {
                        //@SanadST   @BankMoeinGuid   @CheckGuid
                        var ls = new List<SqlParameter>();
                        // The current cashier is looked up again for each cheque. A null cashier
                        // makes .Guid throw NullReferenceException, which the general catch
                        // records in res.
                        ls.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid).ConfigureAwait(false)).Guid));
                        ls.Add(new SqlParameter("@Date", dateM));
                        ls.Add(new SqlParameter("@SanadNO", sanadNo));
                        ls.Add(new SqlParameter("@SanadST", (short)1));
                        // Every cheque is sent with the fixed MoeinCoding.CLSMoein4 value, not
                        // with its own BankGuid.
                        ls.Add(new SqlParameter("@BankMoeinGuid", MoeinCoding.CLSMoein4));
                        ls.Add(new SqlParameter("@CheckGuid", item.Guid));

                        res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_CheckSHPardakht_Insert", ls, tranName, token).ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is turned into an error entry in res, so the caller must
                    // inspect the result instead of catching an exception.
                    res.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
            finally
            {
                monitor?.Dispose();
            }
        }


        /// <summary>
        /// Same loop as ElamPardakhtAsync over cheques with status Skip, but it calls
        /// sp_CheckSHEbtal_Insert and sends no bank moein. The token is also passed to the cashier
        /// lookup.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName is null!! tranName");
            }

            JaegerMonitor monitor = new JaegerMonitor("EbtalAsync");

            try
            {
                var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {
                    if (!(checkList?.Any() ?? false))
                    {
                        return res;
                    }

                    foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.Skip))
                    {
                        var ls = new List<SqlParameter>();
                        ls.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token).ConfigureAwait(false)).Guid));
                        ls.Add(new SqlParameter("@Date", dateM));
                        ls.Add(new SqlParameter("@SanadNO", sanadNo));
                        // Voucher state is passed as the same fixed value of 1 sent by the other
                        // actions.
                        ls.Add(new SqlParameter("@SanadST", (short)1));
                        ls.Add(new SqlParameter("@CheckGuid", item.Guid));

                        res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_CheckSHEbtal_Insert", ls, tranName, token).ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
            finally
            {
                monitor?.Dispose();
            }
        }


        /// <summary>
        /// Same loop over cheques with status Skip, calling sp_CheckSHBargasht_Insert with the
        /// cashier, date, voucher number, fixed voucher state and cheque Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> BargashtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName is null!! tranName");
            }

            JaegerMonitor monitor = new JaegerMonitor("BargashtAsync");
            try
            {
                var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {
                    if (!(checkList?.Any() ?? false))
                    {
                        return res;
                    }

                    foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.Skip))
                    {
                        var ls = new List<SqlParameter>();
                        ls.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token).ConfigureAwait(false)).Guid));
                        ls.Add(new SqlParameter("@Date", dateM));
                        ls.Add(new SqlParameter("@SanadNO", sanadNo));
                        ls.Add(new SqlParameter("@SanadST", (short)1));
                        ls.Add(new SqlParameter("@CheckGuid", item.Guid));

                        res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_CheckSHBargasht_Insert", ls, tranName, token).ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
            finally
            {
                monitor?.Dispose();
            }
        }


        public async Task<ReturnedSaveFuncInfo> PardakhtShode2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName is null!! tranName");
            }

            JaegerMonitor monitor = new JaegerMonitor("PardakhtShode2PardakhtaniAsync");
            try
            {
                var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {

                    if (!(checkList?.Any() ?? false))
                    {
                        return res;
                    }

                    foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.PardakhtShode))
                    {
                        var ls = new List<SqlParameter>();
                        ls.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token).ConfigureAwait(false)).Guid));
                        ls.Add(new SqlParameter("@DateM", dateM));
                        ls.Add(new SqlParameter("@SanadNO", sanadNo));
                        ls.Add(new SqlParameter("@BankMoeinGuid", MoeinCoding.CLSMoein4));
                        ls.Add(new SqlParameter("@Guid", item.Guid));

                        res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_CheckSHPardakht_DeleteRow", ls, tranName, token).ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        public async Task<ReturnedSaveFuncInfo> Bargashty2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName is null!! tranName");
            }

            JaegerMonitor monitor = new JaegerMonitor("Bargashty2PardakhtaniAsync");
            try
            {
                var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {

                    if (!(checkList?.Any() ?? false))
                    {
                        return res;
                    }

                    foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.Bargashti))
                    {
                        //@Date   @SanadST   @Guid
                        var ls = new List<SqlParameter>();
                        ls.Add(new SqlParameter("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token).ConfigureAwait(false)).Guid));
                        ls.Add(new SqlParameter("@Date", dateM));
                        ls.Add(new SqlParameter("@SanadNO", sanadNo));
                        ls.Add(new SqlParameter("@SanadST", (short)1));
                        ls.Add(new SqlParameter("@Guid", item.Guid));

                        res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_CheckSHBargasht_DeleteRow", ls, tranName, token).ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Handles only cheques whose status is Ebtal. It sends nothing but the cheque Guid to
        /// sp_CheckSHEbtal_DeleteRow, so it takes no date or voucher number and skips the cashier
        /// lookup.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Ebtal2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName is null!! tranName");
            }

            JaegerMonitor monitor = new JaegerMonitor("Ebtal2PardakhtaniAsync");
            try
            {
                var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {

                    if (!(checkList?.Any() ?? false))
                    {
                        return res;
                    }

                    foreach (var item in checkList.Where(item => item.ChequeStatus == ENCheckSHStatus.Ebtal))
                    {
                        var ls = new List<SqlParameter>()
                        {
                            new SqlParameter("@Guid", item.Guid)
                        };

                        res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_CheckSHEbtal_DeleteRow", ls, tranName, token).ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        public ViewCheckShBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        #endregion ISyncRepository


        #region ICheckRepository

        /// <summary>
        /// Writes the status straight to the cheque, bypassing the voucher procedures used by the
        /// other actions. Unlike them it needs no transaction name; without one the context is
        /// disposed here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(Guid chequeGuid, ENCheckSHStatus status, CancellationToken token, string tranName)
        {
            // Created before the context is obtained, so a failure inside GetContextAsync escapes
            // as an exception instead of being recorded in res.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                var ls = new List<SqlParameter>()
                {
                    new SqlParameter("@ChequeGuid", chequeGuid),
                    new SqlParameter("@Status", status)
                };

                res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_Acc_PardakhtCheckSh_ForceUpdateChequeStatus", ls, tranName, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                // Cancellation and other errors are stored in res. The disposal in finally still
                // runs when no transaction name was given.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync().ConfigureAwait(false);
            }

            return res;
        }


        #endregion


        #region ChequeSHSummaryViewModel

        /// <summary>
        /// Shared by all instances and threads, keyed by context Guid. The constructor fills it and
        /// GetInstance reads it. ConcurrentDictionary allows registration and lookup to run at the
        /// same time.
        /// </summary>
        static readonly ConcurrentDictionary<string, ViewCheckShVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, ViewCheckShVersion5PersistenceRepository>();

        /// <summary>
        /// Returns one summary row per status, each with a count and a sum, from
        /// sp_Acc_PardakhtCheck_Summary, optionally bounded by two dates. The token is checked
        /// before and after the reader opens and again on every row. Cancellation part-way through
        /// therefore throws OperationCanceledException, which passes through without logging.
        /// </summary>
        public async Task<IEnumerable<ChequeSHSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                var res = new List<ChequeSHSummaryViewModel>();

                var ls = new List<SqlParameter>();
                // A missing bound is left out of the parameter list rather than sent as DBNull, so
                // any default the procedure declares for it applies.
                if (date1.HasValue)
                {
                    ls.Add(new SqlParameter("@date1", date1));
                }

                if (date2.HasValue)
                {
                    ls.Add(new SqlParameter("@date2", date2));
                }


                token.ThrowIfCancellationRequested();
                var dr = await c.ExecuteReaderAsync("sp_Acc_PardakhtCheck_Summary", ls, tranName, token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();

                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    token.ThrowIfCancellationRequested();
                    res.Add(LoadDataSummary(dr));
                }

                dr.Close();

                token.ThrowIfCancellationRequested();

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
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Maps one summary row. Status is unboxed straight to the enum, unlike LoadData's
        /// short-then-enum step, so this column's type must match ENCheckSHStatus's underlying type
        /// exactly. ChequeCount must arrive as an int and ChequeSum as a decimal, and any mismatch
        /// is logged and rethrown.
        /// </summary>
        private ChequeSHSummaryViewModel LoadDataSummary(DbDataReader dr)
        {
            try
            {
                var tmp = new ChequeSHSummaryViewModel();

                if (dr["Status"] != DBNull.Value)
                {
                    tmp.Status = (ENCheckSHStatus)dr["Status"];
                }

                if (dr["ChequeCount"] != DBNull.Value)
                {
                    tmp.Count = (int)dr["ChequeCount"];
                }

                if (dr["ChequeSum"] != DBNull.Value)
                {
                    tmp.Sum = (decimal)dr["ChequeSum"];
                }

                return tmp;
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


        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public void ResetCache()
        {
            throw new NotImplementedException();
        }

        #endregion ChequeSHSummaryViewModel
    }
}
