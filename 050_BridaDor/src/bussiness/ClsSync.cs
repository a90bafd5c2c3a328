/*
 * Reads and updates per-device sync rows through SQL Server stored procedures, with most methods
 * opening their own connection from ClsConnection.ConnectionString. The private reader-based
 * LoadDataAsync turns the current row into a Sync: it copies the identity columns, then the
 * per-part timestamps and reset flags into a SyncInformation, and optionally loads detail logs.
 * The public lookup by HashId wraps that mapping with a retry count and an online check. List
 * queries either map each row straight from the reader, or read only its HashId and call the
 * lookup per row on a second connection. Write methods run non-query procedures, and reset and
 * delete then ask ConnectionManager to drop the device connection; the interface members forward
 * to these methods and one shared instance is exposed through a nested holder.
 */
using Microsoft.Extensions.Logging;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core;
using Server.Core.Connection;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Holds no fields of its own, so every method works only from its arguments and the database;
    /// the shared SyncInstance and plain new instances behave the same.
    /// </summary>
    public class ClsSync : IDalSync
    {
        public ClsSync()
        {
        }
        /// <summary>
        /// Returns the syncs of one department and user account. Only HashId is read from each row;
        /// the full record comes from the HashId lookup, which opens a second connection while this
        /// reader is still open. Cancellation is swallowed silently, other errors are logged, and
        /// in both cases the rows gathered so far are returned.
        /// </summary>
        public async static Task<List<Sync>> GetAllAsync(short DepId, short userAccId, bool LoadDets, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            // Created before the try so the caller gets an empty or partial list rather than null
            // when a failure occurs.
            List<Sync> ret = new List<Sync>();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_Sync_SelectRowsByDepId", cn);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@DepId", DepId);
                    cmd.Parameters.AddWithValue("@UserAccId", userAccId);
                    cn.Open();
                    using SqlDataReader dr = cmd.ExecuteReader();
                    // Each row costs one extra round trip and may retry up to the lookup's
                    // tryCount, so a slow database multiplies the time per row.
                    while (dr.Read())
                        ret.Add((await LoadDataAsync((int)dr["HashId"], LoadDets, token)).value);
                    dr.Close();
                    cn.Close();
                }


            }
            catch (OperationCanceledException ex)
            {
                //Cancell token
            }
            catch (Exception ex)
            {
                // Logged to both the error log and the console; the exception is not passed back
                // to the caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                Console.WriteLine(ex);
            }
            return ret;
        }
        /// <summary>
        /// Returns every sync row from sp_Sync_SelectAll, mapped directly from the open reader.
        /// These rows therefore skip the HashId lookup's retries, its SyncInfo fill-in and its
        /// online check.
        /// </summary>
        public async static Task<List<Sync>> GetAllAsync(bool loadDets, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            List<Sync> ret = new List<Sync>();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_Sync_SelectAll", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cn.Open();
                    using SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                        ret.Add(await LoadDataAsync(dr, cn, loadDets, token));
                    dr.Close();
                }


            }
            catch (OperationCanceledException ex)
            {
                //Cancell token
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                Console.WriteLine(ex);
            }
            return ret;
        }
        /// <summary>
        /// Loads one sync by HashId and wraps it in a result that also carries errors. A zero
        /// HashId returns null, and no matching row gives a Sync with only HashId set. A
        /// non-cancellation error makes the method call itself with tryCount minus one and no
        /// delay, so the default of 10 allows eleven attempts; only the last failure is recorded
        /// and logged. A cancellation is recorded in the result and is not rethrown.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<Sync>> LoadDataAsync(long HashId, bool LoadDets, CancellationToken token, short tryCount = 10)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<Sync> ret = new ReturnedSaveFuncInfoWithValue<Sync>();
            // Progress marker written into the log message on failure, so the failing step can be
            // found; the values are labels and do not have to be consecutive.
            int line = 0;
            try
            {
                line = 1;
                token.ThrowIfCancellationRequested();
                line = 2;
                // Returns null itself, not a wrapper with an empty value, so callers that read
                // .value must first check the result.
                if (HashId == 0)
                    return null;
                line = 3;
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    line = 4;
                    SqlCommand cmd = new SqlCommand("sp_Sync_SelectRowsByHashId", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    line = 5;
                    cmd.Parameters.AddWithValue("@HashId", HashId);
                    line = 6;
                    token.ThrowIfCancellationRequested();
                    line = 7;
                    // The async open and read both take the token, so a cancellation can interrupt
                    // them and land in the OperationCanceledException handler below.
                    await cn.OpenAsync(token);
                    line = 8;
                    using SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                    line = 9;
                    // Only the first row is used. The placeholder Sync for a missing row means a
                    // successful call always carries a value.
                    if (await dr.ReadAsync(token))
                        ret.value = await LoadDataAsync(dr, cn, LoadDets, token);
                    else
                        ret.value = new Sync() { HashId = HashId };
                    line = 14;
                    dr.Close();
                    cn.Close();
                }
                line = 160;
                if (ret == null)
                    throw new NullReferenceException("Ret نباید نال باشد!");
                // The SyncInfo fill-in covers the placeholder Sync and a mapping that failed
                // before it created SyncInfo, so callers can read SyncInfo without a null check.
                Sync sync = ret.value;
                if(sync.SyncInfo == null)
                {
                    sync.SyncInfo = new SyncInformation();
                }
            }
            catch (OperationCanceledException ex)
            {
                //Cancell token
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // The retry starts a fresh call with a new connection and a new result, and that
                // call's result is returned as is; this frame's finally block still runs, but on
                // its own result.
                if (tryCount > 0)
                    return await LoadDataAsync(HashId, LoadDets, token, tryCount: (short)(tryCount - 1));
                ret.AddReturnedValue(ex);
                // The log entry records how far the last attempt got, using the progress marker.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//LoadDataAsync(int HashId, bool LoadDets, CancellationToken token, short tryCount = 10)");
            }
            finally
            {
                #region IsSignalROnline
                // Runs on every exit. The online flag is set only when details were requested and
                // Guids is non-null but empty; the state comes from ConnectionManager, keyed by
                // DepId and HashId. The null-conditional chain covers a result whose value was
                // never set.
                if (ret?.value?.Guids != null)
                    if (LoadDets)
                        if (ret.value.Guids.Any() == false)
                            ret.value.IsSignalROnline = ConnectionManager.Instance.IsOnline(ret.value.DepId, ret.value.HashId);
                #endregion
            }
            return ret;
        }
        /// <summary>
        /// Maps the reader's current row into a new Sync. Non-null columns are cast directly, so
        /// their SQL types must match the casts; nullable part columns are checked against DBNull
        /// first and keep the property's default when NULL. Cancellation is rethrown to the caller,
        /// while any other error is logged and the partly filled Sync is returned.
        /// </summary>
        private async static Task<Sync> LoadDataAsync(SqlDataReader dr, SqlConnection cn, bool LoadDets, CancellationToken token)
        {
            Sync ret = new Sync();
            using JaegerMonitor monitor = new JaegerMonitor(); int line = 0;
            try
            {
                line = 1;
                token.ThrowIfCancellationRequested();
                line = 2;
                // An unboxing cast: the column must be int, because a bigint value would throw
                // InvalidCastException here.
                int HashId = (int)dr["HashId"];
                line = 3;
                ret.HashId = HashId;
                line = 4;
                // DepId and UserAccId must come back as smallint, because they are unboxed
                // straight to short.
                ret.DepId = (short)dr["DepId"];
                line = 5;
                ret.UserId = (int)dr["UserId"];
                ret.UserAccId = (short)dr["UserAccId"];
                ret.Lk = (long)dr["Lk"];
                ret.Ime = (long)dr["Ime"];
                ret.DbGuid = (Guid)dr["DbGuid"];
                ret.InsertTime = (DateTime)dr["InsertTime"];
                ret.LastSync = (DateTime)dr["LastSync"];
                ret.Token = (Guid)dr["Token"];
                // An int column can be unboxed straight to LogLevel because the enum's underlying
                // type is int; a smallint or tinyint column would fail this cast.
                ret.MinLogLevel = (LogLevel)dr["MinLogLevel"];
                token.ThrowIfCancellationRequested();
                #region SyncInf
                line = 20;
                // Created before any part column is read, so a failure after this point still
                // leaves a non-null SyncInfo on the returned object.
                ret.SyncInfo = new SyncInformation();
                if (dr["Product"] != DBNull.Value)
                    ret.SyncInfo.Product = (DateTime)dr["Product"];
                if (dr["ProductGroup"] != DBNull.Value)
                    ret.SyncInfo.ProductGroup = (DateTime)dr["ProductGroup"];
                if (dr["ProductVahed"] != DBNull.Value)
                    ret.SyncInfo.ProductVahed = (DateTime)dr["ProductVahed"];
                if (dr["Depot"] != DBNull.Value)
                    ret.SyncInfo.Depot = (DateTime)dr["Depot"];
                if (dr["Customer"] != DBNull.Value)
                    ret.SyncInfo.Customer = (DateTime)dr["Customer"];
                if (dr["CustomerGroup"] != DBNull.Value)
                    ret.SyncInfo.CustomerGroup = (DateTime)dr["CustomerGroup"];
                if (dr["CustomerTitle"] != DBNull.Value)
                    ret.SyncInfo.CustomerTitle = (DateTime)dr["CustomerTitle"];
                if (dr["HesabTree"] != DBNull.Value)
                    ret.SyncInfo.HesabTree = (DateTime)dr["HesabTree"];
                line = 30;
                token.ThrowIfCancellationRequested();


                // The token is checked between groups of columns, so a cancellation stops the
                // mapping partway and is rethrown by the handler below.
                if (dr["FileInfo"] != DBNull.Value)
                    ret.SyncInfo.FileInfo = (DateTime)dr["FileInfo"];
                if (dr["Delivery"] != DBNull.Value)
                    ret.SyncInfo.Delivery = (DateTime)dr["Delivery"];
                if (dr["News"] != DBNull.Value)
                    ret.SyncInfo.News = (DateTime)dr["News"];
                if (dr["HyperLink"] != DBNull.Value)
                    ret.SyncInfo.HyperLink = (DateTime)dr["HyperLink"];
                if (dr["ContactUs"] != DBNull.Value)
                    ret.SyncInfo.ContactUs = (DateTime)dr["ContactUs"];

                if (dr["AghsatShakhsi"] != DBNull.Value)
                    ret.SyncInfo.AghsatShakhsi = (DateTime)dr["AghsatShakhsi"];
                if (dr["CallingLog"] != DBNull.Value)
                    ret.SyncInfo.CallingLog = (DateTime)dr["CallingLog"];
                if (dr["AghsatAshkhas"] != DBNull.Value)
                    ret.SyncInfo.AghsatAshkhas = (DateTime)dr["AghsatAshkhas"];
                if (dr["ViewCheckSh"] != DBNull.Value)
                    ret.SyncInfo.ViewCheckSh = (DateTime)dr["ViewCheckSh"];
                if (dr["ViewCheckM"] != DBNull.Value)
                    ret.SyncInfo.ViewCheckM = (DateTime)dr["ViewCheckM"];
                if (dr["TafsilLevel"] != DBNull.Value)
                    ret.SyncInfo.TafsilLevel = (DateTime)dr["TafsilLevel"];
                if (dr["Kol"] != DBNull.Value)
                    ret.SyncInfo.Kol = (DateTime)dr["Kol"];
                if (dr["Moein"] != DBNull.Value)
                    ret.SyncInfo.Moein = (DateTime)dr["Moein"];
                if (dr["Tafsil"] != DBNull.Value)
                    ret.SyncInfo.Tafsil = (DateTime)dr["Tafsil"];
                if (dr["ProductAttribute"] != DBNull.Value)
                    ret.SyncInfo.ProductAttribute = (DateTime)dr["ProductAttribute"];
                line = 40;
                token.ThrowIfCancellationRequested();


                // The reset flags are bit columns unboxed to bool; a NULL leaves the flag at its
                // default.
                if (dr["ProductReset"] != DBNull.Value)
                    ret.SyncInfo.ProductReset = (bool)dr["ProductReset"];
                if (dr["AghsatShakhsiReset"] != DBNull.Value)
                    ret.SyncInfo.AghsatShakhsiReset = (bool)dr["AghsatShakhsiReset"];
                if (dr["CallingLogReset"] != DBNull.Value)
                    ret.SyncInfo.CallingLogReset = (bool)dr["CallingLogReset"];
                if (dr["AghsatAshkhasReset"] != DBNull.Value)
                    ret.SyncInfo.AghsatAshkhasReset = (bool)dr["AghsatAshkhasReset"];
                if (dr["ViewCheckMReset"] != DBNull.Value)
                    ret.SyncInfo.ViewCheckMReset = (bool)dr["ViewCheckMReset"];
                if (dr["ViewCheckShReset"] != DBNull.Value)
                    ret.SyncInfo.ViewCheckShReset = (bool)dr["ViewCheckShReset"];
                if (dr["TafsilLevelReset"] != DBNull.Value)
                    ret.SyncInfo.TafsilLevelReset = (bool)dr["TafsilLevelReset"];
                if (dr["KolReset"] != DBNull.Value)
                    ret.SyncInfo.KolReset = (bool)dr["KolReset"];
                if (dr["MoeinReset"] != DBNull.Value)
                    ret.SyncInfo.MoeinReset = (bool)dr["MoeinReset"];
                if (dr["TafsilReset"] != DBNull.Value)
                    ret.SyncInfo.TafsilReset = (bool)dr["TafsilReset"];
                if (dr["ProductAttributeReset"] != DBNull.Value)
                    ret.SyncInfo.ProductAttributeReset = (bool)dr["ProductAttributeReset"];
                if (dr["CustomerReset"] != DBNull.Value)
                    ret.SyncInfo.CustomerReset = (bool)dr["CustomerReset"];
                if (dr["PrdGroupReset"] != DBNull.Value)
                    ret.SyncInfo.PrdGroupReset = (bool)dr["PrdGroupReset"];
                if (dr["CusGroupReset"] != DBNull.Value)
                    ret.SyncInfo.CusGroupReset = (bool)dr["CusGroupReset"];
                line = 50;
                if (dr["HesabTreeReset"] != DBNull.Value)
                    ret.SyncInfo.HesabTreeReset = (bool)dr["HesabTreeReset"];
                if (dr["DepotReset"] != DBNull.Value)
                    ret.SyncInfo.DepotReset = (bool)dr["DepotReset"];
                token.ThrowIfCancellationRequested();


                line = 60;
                // The ticket, desc and user timestamps follow the same NULL-guarded pattern as the
                // part timestamps above.
                if (dr["Ticket"] != DBNull.Value)
                    ret.SyncInfo.Ticket = (DateTime)dr["Ticket"];
                if (dr["TicketDet"] != DBNull.Value)
                    ret.SyncInfo.TicketDet = (DateTime)dr["TicketDet"];
                if (dr["TicketPart"] != DBNull.Value)
                    ret.SyncInfo.TicketPart = (DateTime)dr["TicketPart"];
                if (dr["Desc"] != DBNull.Value)
                    ret.SyncInfo.Desc = (DateTime)dr["Desc"];
                if (dr["User"] != DBNull.Value)
                    ret.SyncInfo.User = (DateTime)dr["User"];
                #endregion
                line = 61;
                // Details come from ClsSyncLog with its own retry count of 10, so a caller that
                // asks for details pays that extra query for each row.
                if (LoadDets)
                {
                    line = 62;
                    ret.ListDets = await ClsSyncLog.GetAllAsync(ret.HashId, token, tryCount: 10);
                    line = 63;
                }
            }
            catch (OperationCanceledException ex)
            {
                //Cancell token
                throw;
            }
            catch (Exception ex)
            {
                // The log names the reader overload and the last progress marker; the exception
                // goes no further.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//LoadDataAsync(SqlDataReader dr, SqlConnection cn, bool LoadDets, CancellationToken token)");
                Console.WriteLine(ex);
            }
            finally
            {

            }

            return ret;
        }
        /// <summary>
        /// Returns the rows of sp_getLastDataTransfer for a department and user, mapped without
        /// details, in a result that also carries errors. ThrowIfCancellationRequested throws
        /// OperationCanceledException, not its subclass TaskCanceledException, so that kind of
        /// cancellation reaches the general handler and is logged and recorded as an error.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<Sync>>> GetLastDataTransfer(short depId, int userId, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<List<Sync>> ret = new ReturnedSaveFuncInfoWithValue<List<Sync>>();
            try
            {
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("[sp_getLastDataTransfer]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@depId", depId);
                cmd.Parameters.AddWithValue("@userId", userId);
                cn.Open();
                using SqlDataReader dr = cmd.ExecuteReader();
                // Set before the loop, so a successful query with no rows gives an empty list
                // rather than a null value.
                ret.value = new List<Sync>();
                while (dr.Read())
                {
                    token.ThrowIfCancellationRequested();
                    ret.value.Add(await LoadDataAsync(dr, cn, false, token));
                }
                dr.Close();
                cn.Close();

            }
            catch (TaskCanceledException ex)
            {
                // Only cancellations thrown as TaskCanceledException are recorded here as a
                // cancelled-token error, without logging.
                ret.AddErrorTokenIsCancelled("token is Cancelled!");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// Resets one part of a sync through sp_Sync_Reset, then asks ConnectionManager to unhandle
        /// the device. The device's user type is found by reloading the sync, then its user. Depid
        /// goes only to ConnectionManager, not to the procedure.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> ResetAsync(short Depid, int hashId, EntityPart entityPart)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                using (SqlCommand cmd = new SqlCommand("[sp_Sync_Reset]", cn) { CommandType = CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("HashId", hashId);
                    // The enum is sent as int here, while ResetSyncsAsync sends the same kind of
                    // value as short.
                    cmd.Parameters.AddWithValue("SyncPart", (int)entityPart);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();

                    // A fresh, never-cancelled token is used, so this lookup and its retries
                    // cannot be stopped from outside.
                    ReturnedSaveFuncInfoWithValue<Sync> exists = await LoadDataAsync(hashId, false, new CancellationToken());
                    // A missing sync gives UserId -1, and a missing user falls back to
                    // ENSource.Unknown in the call below.
                    WebUser user = await CLSUser.UserInstance.LoadDataAsync(exists?.value?.UserId ?? -1);
                    // The returned task is discarded, so this method does not wait for the
                    // unhandle, and any failure there does not reach this handler.
                    _ = ConnectionManager.Instance.UnHandleConnection(Depid, hashId, "clssync.Reset", user?.Type ?? ENSource.Unknown);
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// Deletes a sync row through sp_Sync_Delete, then tells ConnectionManager to unhandle the
        /// device, using the user type of the deleted sync's owner.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> DeleteAsync(short dPTID, int hashId)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                // Loaded before the delete because the row, and with it the UserId needed for the
                // user lookup, is gone afterwards.
                ReturnedSaveFuncInfoWithValue<Sync> exists = await LoadDataAsync(hashId, false, new CancellationToken());
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                using (SqlCommand cmd = new SqlCommand("[sp_Sync_Delete]", cn) { CommandType = CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("HashId", hashId);

                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                    WebUser user = await CLSUser.UserInstance.LoadDataAsync(exists?.value?.UserId ?? -1);
                    _ = ConnectionManager.Instance.UnHandleConnection(dPTID, hashId, "ClsSync.Delete", user?.Type ?? ENSource.Unknown);
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// Sets the minimum log level of one sync through sp_Sync_MinLogLevelChange, sending the
        /// enum as int.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> MinLogLevelChange(int hashId, LogLevel logLevel)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("[sp_Sync_MinLogLevelChange]", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("HashId", hashId);
                cmd.Parameters.AddWithValue("logLevel", (int)logLevel);

                cn.Open();

                int Result = cmd.ExecuteNonQuery();

                // Zero affected rows is reported as not found. So is -1, which ExecuteNonQuery
                // returns when the procedure suppresses row counts; in that case even a successful
                // update is reported as not found.
                if (Result <= 0)
                    ret.AddError("Sync Not Found");

                cn.Close();

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {

            }
            return ret;
        }

        /// <summary>
        /// Like the department and account query, but selects by department and user. It checks the
        /// token before each row; every exception, cancellation included, is logged, and the
        /// partial list is returned.
        /// </summary>
        public async static Task<List<Sync>> GetByUserIdAsync(short dptid, int userId, bool LoadDets, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            List<Sync> ret = new List<Sync>();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    using SqlCommand cmd = new SqlCommand("[sp_Sync_SelectRowsByUserId]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@DepId", dptid);
                    cmd.Parameters.AddWithValue("@UserId", userId);
                    cn.Open();
                    using SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        token.ThrowIfCancellationRequested();
                        
                        ret.Add((await LoadDataAsync((int)dr["HashId"], LoadDets, token)).value);
                    }

                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Forwards without details. Because the online check needs details, this path never sets
        /// IsSignalROnline.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<Sync>> IDalSync.LoadDataAsync(long HashId, CancellationToken token)
        {
            return LoadDataAsync(HashId, false, token);
        }
        /// <summary>
        /// Rejects a null or disposed connection and an already cancelled save token before handing
        /// the save to ClsSyncPartition.SaveAsync, which takes the same connection. A cancellation
        /// thrown during the save leaves ret as it was created, with no error added.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> IDalSync.SaveSyncedAsync(int PartitionId, EntityPart SyncPart, DateTime Modified, IClsConnectionData connection)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection == null || connection.IsDisposed)
                    return new ReturnedSaveFuncInfo(ReturnedState.Error, "Connection is null or disposed");
                // Checks the connection's own save token, since this interface method takes no
                // token parameter.
                if (connection.GetSaveSyncToken().IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                ret = await ClsSyncPartition.SaveAsync(PartitionId, SyncPart, Modified, connection);

            }
            catch (OperationCanceledException ex)
            {


                //Cancel token

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// Inserts a sync row from the given ids through sp_Sync_Insert. The work runs
        /// synchronously and the result is wrapped in Task.FromResult, so the caller gets a task
        /// that has already completed. An empty dbGuid is rejected by throwing, and the exception
        /// is then recorded and logged like any database error.
        /// </summary>
        Task<ReturnedSaveFuncInfo> IDalSync.InsertFisrtSyncAsync(long HashId, short depId, int userId, short userAcc, long lkSerial, long androidIme, Guid dbGuid, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    // The message carries all inputs, so the log entry identifies the device that
                    // sent the empty guid.
                    if (dbGuid == Guid.Empty)
                        throw new Exception($"dbGuid is empty.hashid:{HashId},depId:{depId},userId:{userId},userAccId:{userAcc},lkSerial:{lkSerial},androidIme:{androidIme}");
                    using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                    SqlCommand cmd = new SqlCommand("[sp_Sync_Insert]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@HashId", HashId);
                    cmd.Parameters.AddWithValue("@DepId", depId);
                    cmd.Parameters.AddWithValue("@UserId", userId);
                    cmd.Parameters.AddWithValue("@UserAccId", userAcc);
                    cmd.Parameters.AddWithValue("@Lk", lkSerial);
                    cmd.Parameters.AddWithValue("@Ime", androidIme);
                    cmd.Parameters.AddWithValue("@DbGuid", dbGuid);

                    cn.Open();

                    cmd.ExecuteNonQuery();

                    cn.Close();
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return Task.FromResult(ret);
            }
        }
        /// <summary>
        /// Both hash calls forward to ClsSyncHash unchanged.
        /// </summary>
        Task<int> IDalSync.InsertHashAsync(byte[] hashData, CancellationToken token)
        {
            return ClsSyncHash.InsertHashAsync(hashData, token);
        }
        Task<int> IDalSync.GetHashIdAsync(byte[] hashData, CancellationToken token)
        {
            return ClsSyncHash.GetHashIdAsync(hashData, token);
        }
        /// <summary>
        /// The interface call runs with the default retry count of 10.
        /// </summary>
        Task<ReturnedSaveFuncInfo> IDalSync.SetSyncDoneAsync(short depId, long hashId, EntityPart part, CancellationToken token)
        {
            return SetSyncDoneAsync(depId, hashId, part, token);
        }

        Task<ReturnedSaveFuncInfo> IDalSync.ResetSyncsAsync(short DepId, List<PacketParser.Access.UserAccessChanges> result, CancellationToken token)
        {
            return ResetSyncsAsync(DepId, result, token);
        }
        /// <summary>
        /// Loads one sync by its HashGuid without details, retries or online check. An empty guid
        /// returns null itself, and only the first matching row is mapped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Sync>> LoadDataAsync(Guid HashGuid, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<Sync> ret = new ReturnedSaveFuncInfoWithValue<Sync>();
            // Progress marker for the error log, as in the HashId lookup.
            int line = 0;
            try
            {
                line = 1;
                token.ThrowIfCancellationRequested();
                line = 2;
                if (HashGuid == Guid.Empty)
                    return null;
                line = 3;
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    line = 4;
                    using SqlCommand cmd = new SqlCommand("sp_Sync_SelectRowsByHashGuid", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    line = 5;
                    cmd.Parameters.AddWithValue("@HashGuid", HashGuid);
                    line = 6;
                    token.ThrowIfCancellationRequested();
                    line = 7;

                    cn.Open();
                    line = 8;

                    using SqlDataReader dr = cmd.ExecuteReader();
                    line = 9;
                    if (dr.Read())
                    {
                        line = 10;
                        // The reader overload rethrows cancellation, so that is recorded by the
                        // OperationCanceledException handler here.
                        ret.value = await LoadDataAsync(dr, cn, false, token);
                        line = 11;
                    }


                    dr.Close();
                    cn.Close();
                    line = 13;
                    if (ret != null)
                        if (ret.value.SyncInfo == null)
                        {
                            line = 13;
                            ret.value.SyncInfo = new SyncInformation();
                            line = 14;
                        }
                    // Checked after the connection work, so a cancellation that arrives late still
                    // makes the result carry a cancellation error next to the loaded value.
                    token.ThrowIfCancellationRequested();
                    line = 15;
                }

            }
            catch (OperationCanceledException ex)
            {
                //Cancell token
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//LoadDataAsync(Guid HashGuid, CancellationToken token)");
            }
            return ret;
        }
        /// <summary>
        /// Marks one part of a sync as done through sp_Sync_SetSyncDone. A non-cancellation error
        /// waits one second and calls again with tryCount minus one, so the default of 10 allows
        /// eleven attempts and up to ten seconds of waiting; only the final failure is logged and
        /// recorded. Cancellation is rethrown.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> SetSyncDoneAsync(short depId, long hashId, EntityPart part, CancellationToken token, short tryCount = 10)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                token.ThrowIfCancellationRequested();
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("[sp_Sync_SetSyncDone]", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // The enum is converted to int, then to short, to match the procedure's SyncPart
                // parameter.
                cmd.Parameters.AddWithValue("@SyncPart", (short)(int)part);
                cmd.Parameters.AddWithValue("@HashId", hashId);
                cmd.Parameters.AddWithValue("@depId", depId);
                token.ThrowIfCancellationRequested();
                cn.Open();
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (OperationCanceledException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    // The delay takes no token, so a cancellation during the wait is noticed only
                    // at the next check inside the retried call.
                    await Task.Delay(1000);
                    return await SetSyncDoneAsync(depId, hashId, part, token, (short)(tryCount - 1));
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// For each entry whose HasChanged is true, resets the flagged parts of the matching syncs,
        /// one Sp_Sync_Reset call per part and sync. The sync list is fetched on the first changed
        /// entry, using that entry's UserAccId, and reused for later entries. A non-cancellation
        /// error waits one second and reruns the whole batch, so parts already reset are reset
        /// again.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResetSyncsAsync(short DepId, List<PacketParser.Access.UserAccessChanges> result, CancellationToken token, short tryCount = 10)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty change list is treated as success and returns at once.
                if (result == null || result.Count <= 0)
                    return ret;
                List<Sync> list = null;
                foreach (PacketParser.Access.UserAccessChanges sync in result)
                    if (sync.HasChanged)
                    {
                        token.ThrowIfCancellationRequested();
                        using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                        token.ThrowIfCancellationRequested();
                        cn.Open();
                        if (list == null)
                            list = await GetAllAsync(DepId, sync.UserAccId, false, token);
                        token.ThrowIfCancellationRequested();
                        // Keeps only the syncs whose UserAccId matches the current entry.
                        List<Sync> allSync = list.Where(e => e.UserAccId == sync.UserAccId).ToList();
                        foreach (Sync item in allSync)
                        {
                            token.ThrowIfCancellationRequested();
                            SqlCommand cmd = new SqlCommand("Sp_Sync_Reset", cn)
                            {
                                CommandType = CommandType.StoredProcedure
                            };
                            // One command per sync; the parameters are cleared before each part,
                            // so each call sends only the current HashId and SyncPart pair.
                            cmd.Parameters.Clear();
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetProductsGroup)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.ProductGroup);
                                cmd.ExecuteNonQuery();
                            }
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetProducts)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.Product);
                                cmd.ExecuteNonQuery();
                            }
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetHesabTree)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.HesabTree);
                                cmd.ExecuteNonQuery();
                            }
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetCustomers)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.Customer);
                                cmd.ExecuteNonQuery();
                            }
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetCustomersGroup)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.CustomerGroup);
                                cmd.ExecuteNonQuery();
                            }
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetDepot)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.Depot);
                                cmd.ExecuteNonQuery();
                            }
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetKol)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.Kol);
                                cmd.ExecuteNonQuery();
                            }
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetMoein)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.Moein);
                                cmd.ExecuteNonQuery();
                            }
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetTafsil)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.Tafsil);
                                cmd.ExecuteNonQuery();
                            }
                            token.ThrowIfCancellationRequested();
                            if (sync.ResetProductAttribute)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@HashId", item.HashId);
                                cmd.Parameters.AddWithValue("SyncPart", (short)EntityPart.ProductAttribute);
                                cmd.ExecuteNonQuery();
                            }

                        }

                        cn.Close();
                    }




            }
            catch (OperationCanceledException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                // When tryCount reaches zero, the error is logged but not added to ret, so the
                // caller sees the default result.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await ResetSyncsAsync(DepId, result, token, (short)(tryCount - 1));
                }
                else
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        /// <summary>
        /// Sets the last sync time of a sync through Sp_Sync_UpdateLastSync. A time whose year is
        /// more than ten below the current year is replaced by now minus ten years;
        /// DateTime.MinValue, year 1, becomes ten years before now. Errors and cancellations are
        /// not passed to the caller.
        /// </summary>
        public async Task UpdateLastSyncAsync(int hashId, DateTime minSync, CancellationToken token)
        {
            try
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                // Only the year is compared, so a value in the year exactly ten below the current
                // one is kept, even when it lies more than ten years back.
                if (minSync.Year < DateTime.Now.Year - 10)
                    minSync = DateTime.Now.AddYears(-10);
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                await cn.OpenAsync();
                SqlCommand cmd = new SqlCommand("Sp_Sync_UpdateLastSync", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@HashId", hashId);
                cmd.Parameters.AddWithValue("@lastSync", minSync);
                // The token is checked once after opening, and then passed to the execute call.
                if (token.IsCancellationRequested)
                {
                    cn.Close();
                    return;
                }
                await cmd.ExecuteNonQueryAsync(token);
                cn.Close();

            }
            catch (OperationCanceledException ex)
            {
                //Cancel token
            }
            catch (Exception ex)
            {
                // The log includes the clamped time and an equivalent exec statement, so the
                // failing call can be repeated by hand.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"MinSync:{minSync}//HashId:{hashId}// exec Sp_Sync_UpdateLastSync @HashId={hashId},lastSync='{minSync}'");

            }
        }


        /// <summary>
        /// The shared instance is created when NestedSync is first touched, which happens on the
        /// first read of this property.
        /// </summary>
        public static ClsSync SyncInstance { get => NestedSync.SyncInstance; }
        /// <summary>
        /// The nested class delays creation until first use; the runtime runs its static
        /// constructor once, even when several threads reach it together.
        /// </summary>
        private class NestedSync
        {
            internal static readonly ClsSync SyncInstance;
            static NestedSync()
            {
                SyncInstance = new ClsSync();
            }
            public NestedSync()
            {
            }
        }
        // The last sync time of one partition of a part (newer core): this class holds no such query, so it says so.
        Task<DateTime> IDalSync.GetLastSyncTime(long hashId, EntityPart part, int partitionId, CancellationToken token) =>
            throw new NotSupportedException(nameof(ClsSync) + " holds no last sync time by part and partition");
    }
}
