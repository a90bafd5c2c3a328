/*
 * Stores and reads DepEnteghal records (WebDepEnteghal) in SQL Server through stored procedures,
 * keyed by department id and Guid. A read uses the SerializedData column when it holds text and
 * otherwise builds the object column by column. A save first validates the item. It then runs the
 * save procedure inside a transaction and, unless the source is Pos, writes a delivery-status row
 * in the same transaction. The whole save is retried after a one-second pause when an exception
 * escapes. SendNotification pushes unread records and recent deliveries to the department's
 * accounting connection, and one shared instance is exposed through a nested static holder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core;
using Server.Core.Connection;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Each public method opens its own SqlConnection from ClsConnection.ConnectionString. The
    /// private save instead works on the connection of the transaction it is handed.
    /// </summary>
    public class CLSDepEnteghal : IDalDepEnteghal
    {
        #region Implement Member

        /// <summary>
        /// Returns null when the procedure yields no row. Errors are logged and then rethrown, so
        /// callers see the original exception.
        /// </summary>
        public async Task<WebDepEnteghal> LoadData(short depId, Guid GUID)
        {
            try
            {
                WebDepEnteghal ret = null;
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                using (var cmd = new SqlCommand("sp_Web_DepEnteghal_SelectRow", cn) {CommandType = CommandType.StoredProcedure})
                {
                    cmd.Parameters.AddWithValue("GUID", GUID);
                    cmd.Parameters.AddWithValue("DepId", depId);
                    await cn.OpenAsync();
                    {
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            // Only the first row is mapped; any further rows are ignored.
                            if (await dr.ReadAsync())
                                ret = LoadData(dr, depId);
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// If SerializedData is non-null and non-empty, the whole object comes from deserializing
        /// it and the other columns are not read. Any exception, such as a missing column or a bad
        /// cast, is logged and turned into a null result, so list readers can receive null entries.
        /// </summary>
        private WebDepEnteghal LoadData(SqlDataReader dr, short DepId)
        {
            WebDepEnteghal ret = null;
            try
            {
                if (!(dr["SerializedData"] == DBNull.Value) && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                {
                    ret = Serializable<WebDepEnteghal>.FromString(dr["SerializedData"].ToString());
                }
                else
                {
                    ret = new WebDepEnteghal();
                    // The direct casts throw when Guid, GirandeName, No, Source or DateSabt is
                    // DBNull, which ends in the catch below. The ToString() columns turn DBNull
                    // into an empty string instead.
                    ret.Guid = (Guid) dr["Guid"];
                    ret.GirandeName = (string) dr["GirandeName"];
                    ret.No = (int) dr["No"];
                    ret.MashinNo = dr["MashinNo"].ToString();
                    ret.RanandehName = dr["RanandehName"].ToString();
                    ret.Description = dr["Description"].ToString();
                    // The column is read as a boxed short, so it is unboxed to short before the
                    // conversion to ENSource.
                    ret.Source = (ENSource) (short) dr["Source"];
                    ret.DateSabt = (DateTime) dr["DateSabt"];
                    ret.LkSerial = dr["LKSerial"].ToString();
                    ret.HddSerial = dr["HddSerial"].ToString();
                    ret.CpuSerial = dr["CpuSerial"].ToString();
                    ret.AndroidIme = dr["AndroidIme"].ToString();
                    ret.IP = dr["IP"].ToString();
                }

                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Runs the validated save in a transaction. A validation error is copied onto the item via
        /// Rp and that result is returned without touching the database. An error reported by the
        /// inner save is rolled back and returned. An exception is rolled back and retried through
        /// a recursive call with its own connection. On success the item's delivery fields are set
        /// to success.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short depId, int userId, long hashID, ENSource _source, WebDepEnteghal item, int tryCount = 10)
        {
            SqlTransaction tr = null;
            using (var cn = new SqlConnection(ClsConnection.ConnectionString))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    var res = item.CheckValidation();
                    if (res.HasError)
                    {
                        Rp(res.ErrorMessage, res.InformationMessage, item);
                        return res;
                    }

                    WebDepEnteghal tempOnline = await LoadData(depId, item.Guid);

                    cn.Open();
                    tr = cn.BeginTransaction();
                    // The inner save catches its own exceptions and reports them in its result. A
                    // database failure there therefore arrives here as HasError and is rolled back
                    // without a retry.
                    ret.AddReturnedValue(await SaveAsync(_source, hashID, item.UserGuid, userId, depId, item, tr), ReturnedState.Error);

                    if (ret.HasError)
                    {
                        tr.Rollback();
                        return ret;
                    }

                    tr.Commit();
                    cn.Close();
                    // Clears any earlier delivery messages so the caller sees success on the item
                    // itself. The value returned is the validation result, which reached this
                    // point with no error.
                    item.DeliveryMessage = "";
                    item.DeliveryShortMessage = "";
                    item.DeliveryStatus = true;
                    return res;
                }
                catch (Exception ex)
                {
                    try
                    {
                        // tr is still null when the exception came before BeginTransaction, for
                        // example from LoadData or Open. That exception, like any rollback
                        // failure, is swallowed by the empty catch.
                        tr.Rollback();
                    }
                    catch
                    {
                    }

                    // With the default tryCount of 10, the retries run with 9, 8, … 0, and the
                    // call with 0 rethrows. That gives 11 attempts and up to 10 seconds of delay
                    // in total.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(depId, userId, hashID, _source, item, --tryCount);
                    }

                    Rp(ex.Message, ex.Message, item);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Marks the item as failed and resets DeliveryId to 0. The first argument is stored in
        /// DeliveryShortMessage and the second in DeliveryMessage.
        /// </summary>
        static void Rp(string message, string shortMessage, WebDepEnteghal item)
        {
            item.DeliveryShortMessage = message;
            item.DeliveryMessage = shortMessage;
            item.DeliveryStatus = false;
            item.DeliveryId = 0;
        }

        /// <summary>
        /// Works entirely inside the caller's transaction, so the caller's rollback undoes both the
        /// record and the delivery-status row. A null item throws and is caught below. Like every
        /// other exception here, it is logged and added to the result rather than rethrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(ENSource source, long hashId, Guid userAccGuid, int userId, short depId, WebDepEnteghal item, SqlTransaction tr)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                var cmd = new SqlCommand("[sp_Web_DepEnteghal_SaveSerializedData]", tr.Connection, tr) {CommandType = CommandType.StoredProcedure};
                if (item == null)
                    throw new Exception("Item is null");

                {
                    WebDepEnteghal tempDepEnteghal = await LoadData(depId, item.Guid);
                    // A non-empty UserGuid is replaced by the Guid of the user account loaded for
                    // userAccGuid. The public save passes item.UserGuid as userAccGuid, and the
                    // field becomes Guid.Empty when no account is found.
                    if (item.UserGuid != Guid.Empty)
                    {
                        item.UserGuid = (await CLSUserACC.UserAccInstance.LoadDataAsync(depId, userAccGuid))?.Guid ?? Guid.Empty;
                    }

                    cmd.Parameters.AddWithValue("Guid", item.Guid);
                    cmd.Parameters.AddWithValue("Modified", item.Modified);
                    cmd.Parameters.AddWithValue("DateM", item.DateM);
                    cmd.Parameters.AddWithValue("DateSabt", item.DateSabt);
                    cmd.Parameters.AddWithValue("No", item.No);
                    // The ToString() calls throw NullReferenceException when these strings are
                    // null. The exception is caught below and reported as an error in the result.
                    cmd.Parameters.AddWithValue("MashinNo", item.MashinNo.ToString());
                    cmd.Parameters.AddWithValue("GirandeName", item.GirandeName.ToString());
                    cmd.Parameters.AddWithValue("RanandehName", item.RanandehName.ToString());
                    cmd.Parameters.AddWithValue("ServerStatus", item.ServerStatus);
                    // .Value throws InvalidOperationException when DeliveryDate has no value; this
                    // is caught and reported the same way.
                    cmd.Parameters.AddWithValue("DeliveryDate", item.DeliveryDate.Value);
                    cmd.Parameters.AddWithValue("UserGuid", item.UserGuid);
                    cmd.Parameters.AddWithValue("Description", item.Description);
                    cmd.Parameters.AddWithValue("Source", item.Source);
                    cmd.Parameters.AddWithValue("LkSerial", item.LkSerial.ToString());
                    cmd.Parameters.AddWithValue("CpuSerial", item.CpuSerial.ToString());
                    cmd.Parameters.AddWithValue("IP", item.IP.ToString());
                    cmd.Parameters.AddWithValue("HDDSerial", item.HddSerial.ToString());
                    cmd.Parameters.AddWithValue("AndroidIME", item.AndroidIme.ToString());
                    cmd.Parameters.AddWithValue("SerializedData", item.SerializedData.ToString());
                    // The stored DepId comes from item.DepID, while the lookups above and the
                    // delivery-status row use the depId argument.
                    cmd.Parameters.AddWithValue("DepId", item.DepID);
                    cmd.Parameters.AddWithValue("Status", item.Status);


                    // Executes synchronously on the transaction's connection.
                    object temp = cmd.ExecuteScalar();

                    // Pos-sourced saves get no delivery-status row. For other sources, the row
                    // ties the record's Guid and department to the sender's hash id.
                    if (source != ENSource.Pos)
                    {
                        WebEntitiesDeliveryStatus entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                        {
                            Guid = item.Guid,
                            DepId = depId,
                            SenderHashId = hashId,
                            EntityPart = EntityPart.DepEnteghal,
                        };
                        ret.AddReturnedValue(CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, tr), ReturnedState.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        public async Task<IEnumerable<WebDepEnteghal>> GetAllAsync(short DepId, ReadStatus ST, int Top, CancellationToken cancellationToken)
        {
            try
            {
                var ret = new List<WebDepEnteghal>();
                bool? ReadST = null;
                if (ST == ReadStatus.Read) ReadST = true;
                else if (ST == ReadStatus.Unread) ReadST = false;
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                using (var cmd = new SqlCommand("sp_Web_DepEnteghal_SelectAll", cn) {CommandType = CommandType.StoredProcedure})
                {
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@ISRead", ReadST);
                    cmd.Parameters.AddWithValue("@Top", Top);

                    await cn.OpenAsync();
                    using (var dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            // Cancellation is checked once per row. When requested, the method
                            // returns null rather than a partial list or an exception, and errors
                            // also produce null, so callers must handle null.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                cn.Close();
                                return null;
                            }

                            // LoadData can return null for a row it cannot map. LoadDeliveryData
                            // then does nothing, and the null is still added to the list.
                            var ret1 = LoadData(dr, DepId);
                            LoadDeliveryData(ret1, dr);
                            ret.Add(ret1);
                        }

                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Copies each delivery column only when it is non-null, leaving the item's existing value
        /// otherwise. A failure is logged and swallowed, so fields set before it stay set.
        /// </summary>
        private static void LoadDeliveryData(WebDepEnteghal ret, SqlDataReader dr)
        {
            try
            {
                if (ret == null) return;
                if (dr["DeliveryStatus"] != DBNull.Value)
                    ret.DeliveryStatus = (bool) dr["DeliveryStatus"];

                if (dr["Message"] != DBNull.Value)
                    ret.DeliveryMessage = dr["Message"].ToString();

                if (dr["ShortMessage"] != DBNull.Value)
                    ret.DeliveryShortMessage = dr["ShortMessage"].ToString();
                if (dr["DeliveryID"] != DBNull.Value)
                    ret.DeliveryId = Utilities.ParseToInt(dr["DeliveryID"].ToString());
                if (dr["DeliveryDate"] != DBNull.Value)
                    ret.DeliveryDate = (DateTime?) (dr["DeliveryDate"]);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Returns an empty list without querying when the id list is null or empty. Unlike the
        /// read-status overload, it does not fill delivery fields, and errors are logged and
        /// rethrown.
        /// </summary>
        public async Task<List<WebDepEnteghal>> GetAllAsync(List<int> RefrencedIDS, short DepId)
        {
            try
            {
                List<WebDepEnteghal> ret = new List<WebDepEnteghal>();
                if (RefrencedIDS == null || RefrencedIDS.Count == 0)
                {
                    return ret;
                }

                if (RefrencedIDS != null && RefrencedIDS.Count > 0)
                {
                    // For example, ids [3, 7, 12] become the single string "3,7,12", which is
                    // passed to the procedure as one parameter.
                    var IDS = string.Join(",", RefrencedIDS);

                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_DepEnteghal_SelectAll_ByIDS", cn) {CommandType = CommandType.StoredProcedure};
                        cmd.Parameters.AddWithValue("@RefrencedIDS", IDS);
                        cn.Open();
                        // The reader is used synchronously even though the method is async.
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                ret.Add(LoadData(dr, DepId));
                            }

                            dr.Close();
                        }
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Deletes every row for the department in one parameterized statement. Errors are logged
        /// and reported in the returned result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short DepID)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                using (var cmd = new SqlCommand("delete from Web_DepEnteghal where DepID=@DepId", cn) {CommandType = CommandType.Text})
                {
                    cmd.Parameters.AddWithValue("@DepId", DepID);
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        private void SendSMSDepEnteghal(CLSDepEnteghal DepEnteghal)
        {
            try
            {
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        private void SendSMS_User()
        {
            try
            {
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        #endregion

        /// <summary>
        /// The instance is created by the nested class's static initializer when
        /// DepEnteghalInstance is first read. The constructor stays public, so other instances can
        /// still be created.
        /// </summary>
        public static CLSDepEnteghal DepEnteghalInstance => NestedDepEnteghal.DepEnteghalInstance;

        private static class NestedDepEnteghal
        {
            internal static readonly CLSDepEnteghal DepEnteghalInstance = new CLSDepEnteghal();
        }

        /// <summary>
        /// Reads up to 100 unread records and the deliveries from the last hour, then sends both on
        /// the department's accounting connection. Nothing is sent when no such connection exists.
        /// Exceptions from the reads are logged and swallowed.
        /// </summary>
        public async Task SendNotification(short depId, PacketType Type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            try
            {
                var res = await GetAllAsync(depId, ReadStatus.Unread, 100, default);
                var DepEnteghalList = res?.ToList();

                var deliveryList = ClsDelivery.DeliveryInstance.GetAll(depId, DateTime.Now.AddHours(-1));
                var cn = ConnectionManager.Instance.GetAccountingConnection(depId);
                // The send tasks are not awaited, so failures inside SendPacketAsync are not
                // caught by this try block.
                cn?.SendPacketAsync(WebDepEnteghal.GenerateSaveRequest(DepEnteghalList));
                cn?.SendPacketAsync(WebDelivery.GenerateReadResponse(deliveryList, false));
            }

            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Stamps an incoming item with the connection's source and user-account Guid and the
        /// current local time as DateSabt. The method completes synchronously, since nothing inside
        /// is awaited.
        /// </summary>
        public async Task FixAsync(ConnectionData connection, WebDepEnteghal item)
        {
            try
            {
                item.Source = connection.Source;
                item.UserGuid = connection.UserAccGuid;
                item.UserGuid = connection.UserAccGuid;
                item.DateSabt = DateTime.Now;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Only reorders the arguments to match LoadData(depId, guid); a missing record gives null.
        /// </summary>
        public async Task<WebDepEnteghal> GetAsync(Guid GUID, short DepId)
        {
            return await LoadData(DepId, GUID);
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        async Task<WebDepEnteghal?> global::Server.Core.IDalDepEnteghal.LoadDataAsync(short DepId, Guid guid) => await LoadData(DepId, guid);
        // The callers ask for one status in a list; more than one reads them all (Both).
        async Task<List<WebDepEnteghal>?> global::Server.Core.IDalDepEnteghal.GetAllAsync(short DepId, List<ReadStatus> ST, int top, CancellationToken cancellationToken) => (await GetAllAsync(DepId, ST.Count == 1 ? ST[0] : ReadStatus.Both, top, cancellationToken))?.ToList();
    }
}
