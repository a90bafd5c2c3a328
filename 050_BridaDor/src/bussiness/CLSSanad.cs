/*
 * Reads and writes WebSanad records in SQL Server through stored procedures, and exposes them
 * through the IDalSanad interface and one shared instance. Every read path ends in one row mapper,
 * which starts from the SerializedData text column and then applies the individual columns on top.
 * Saving has two layers. The public SaveAsync validates, opens a transaction, commits or rolls
 * back, and retries on thrown exceptions. The private SaveAsync resolves ids, writes the row and
 * records delivery status inside that transaction. Other members list records by read status or by
 * id, delete a whole department, and push unread records and recent deliveries to the accounting
 * connection.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using Server.Core;
using Server.Core.Connection.Dal;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;
using Server.Core.Connection;
using System.Linq;
using System.Threading.Tasks;

namespace BridaDor.bussiness
{
    public class CLSSanad : IDalSanad
    {
        /// <summary>
        /// Loads one record by its numeric ID and returns null when the procedure yields no row.
        /// DepId is not sent to the procedure; it is only passed to the row mapper. Only the first
        /// row is read. Errors are logged and rethrown.
        /// </summary>
        public WebSanad LoadData(short DepId, int Id)
        {
            using var monitor = new JaegerMonitor("LoadData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            try
            {
                WebSanad ret = null;
                using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Web_Sanad_SelectRow]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("ID", Id);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {

                        if (dr.Read())
                            ret = LoadData(dr, DepId);
                        dr.Close();
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "LoadData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 42);
                throw;
            }
        }

        /// <summary>
        /// The explicit interface member swaps the argument order to match the private overload,
        /// which takes (guid, depId).
        /// </summary>
        Task<WebSanad> IDalSanad.LoadDataAsync(short DepId, Guid guid) => LoadData(guid, DepId);
        /// <summary>
        /// Looks a record up by GUID within a department and returns null when no row matches. Both
        /// SaveAsync layers call this to find an existing record, so a thrown error here surfaces
        /// inside their own try blocks.
        /// </summary>
        private async Task<WebSanad> LoadData(Guid GUID, short depId)
        {
            using var monitor = new JaegerMonitor("LoadData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            try
            {
                WebSanad ret = null;
                using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("SP_Web_Sanad_SelectRowBY_GUID", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("GUID", GUID);
                    cmd.Parameters.AddWithValue("DepId", depId);
                    await cn.OpenAsync();
                    using (var dr = await cmd.ExecuteReaderAsync())
                    {
                        if (await dr.ReadAsync())
                            ret = LoadData(dr, depId);

                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "LoadData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 68);
                throw;
            }
        }

        /// <summary>
        /// Maps the reader's current row to a WebSanad. Any failure, such as a cast on a DBNull in
        /// IDUser, Date, GUID, Source or DateSabt, is logged and yields null instead of an
        /// exception. Callers that add the result to a list can therefore receive null entries.
        /// </summary>
        private WebSanad LoadData(SqlDataReader dr, short DepId)
        {
            using var monitor = new JaegerMonitor("LoadData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            WebSanad ret = null;
            try
            {
                // Deserialization is attempted only when the column holds non-empty text. A DBNull
                // or an empty string skips straight to a fresh WebSanad.
                if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                {
                    ret = Serializable<WebSanad>.FromString(dr["SerializedData"].ToString());
                    if (ret != null)
                        if (ret.Id <= 0)
                        {
                            // This Id fix-up is overwritten unconditionally a few lines below,
                            // where ID is read again.
                            ret.Id = (int)dr["ID"];
                        }
                }

                // The object deserialized from SerializedData above is kept when present, and the
                // individual columns below are applied on top of it.
                if (ret == null)
                    ret = new WebSanad();
                object obj = null;
                ret.Id = (int)dr["ID"];
                obj = dr["ID2"];
                int idChong = 0;
                if (obj == null)
                {
                    idChong = 0;
                }
                else
                {
                    int.TryParse(obj.ToString(), out idChong);
                }
                ret.SanadSt = (SanadSt)Utilities.ParseToShort(dr["SanadST"].ToString());
                obj = dr["SanadNO"];
                int SanadNO = 0;
                if (obj == null)
                {
                    SanadNO = 0;
                }
                else
                {
                    int.TryParse(obj.ToString(), out SanadNO);
                }
                ret.SanadNO = SanadNO;
                // A DBNull Description also ends up as empty text, because DBNull.ToString returns
                // an empty string.
                obj = dr["Description"];
                if (obj == null)
                {
                    ret.Description = "";
                }
                else
                {
                    ret.Description = obj.ToString();
                }
                // TafsilId and TafsilGuid are optional. When the column is DBNull, the value
                // already on the object is kept, either from SerializedData or the default.
                if (dr["TafsilId"] != DBNull.Value)
                    ret.TafsilId = (int)dr["TafsilId"];
                if (dr["TafsilGuid"] != DBNull.Value)
                    ret.TafsilGuid = (Guid)dr["TafsilGuid"];

                ret.IdUser = (short)dr["IDUser"];
                ret.Date = (DateTime)dr["Date"];
                ret.Guid = (Guid)dr["GUID"];
                // Source is stored as a smallint, so it is unboxed as short before the enum cast.
                // Unboxing directly to the enum would throw.
                ret.Source = (ENSource)(short)dr["Source"];
                ret.DateSabt = (DateTime)dr["DateSabt"];
                ret.LkSerial = dr["LKSerial"].ToString();
                ret.HddSerial = dr["HddSerial"].ToString();
                ret.CpuSerial = dr["CpuSerial"].ToString();
                ret.AndroidIme = dr["AndroidIme"].ToString();
                ret.Ip = dr["IP"].ToString();
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "LoadData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 175);
                return null;
            }
        }

        /// <summary>
        /// Saves one record and reports the outcome both in the returned info and on the item's
        /// Delivery fields, which the interface batch save turns into its response. A validation
        /// failure returns at once, before any connection is opened, and is never retried. An error
        /// returned by the private SaveAsync rolls the transaction back and is also not retried.
        /// Only exceptions thrown in this method's own steps, such as opening the connection,
        /// BeginTransaction or Commit, lead to the retry path.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short depId, int userId, long hashID, ENSource _source, WebSanad item, int tryCount = 10)
        {
            using var monitor = new JaegerMonitor("SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            SqlTransaction tr = null;
            using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
            {
                var retFunc = new ReturnedSaveFuncInfo();
                try
                {
                    // On success the validation result itself is what gets returned, not retFunc.
                    var ret = item.CheckValidation();
                    if (ret.HasError)
                    {
                        rv(ret.ErrorMessage, ret.InformationMessage);
                        return ret;
                    }
                    var q = await LoadData(item.Guid, depId);
                    var existingSanad = q;
                    q = null;
                    cn.Open();
                    // The private SaveAsync receives only the transaction and reaches the
                    // connection through tr.Connection. The row write and the delivery status save
                    // therefore commit or roll back together.
                    tr = cn.BeginTransaction();
                    retFunc.AddReturnedValue(await SaveAsync(_source, hashID, item.UserGuid, userId, depId, item, tr));
                    if (retFunc.HasError)
                    {
                        tr.Rollback();
                        rv(retFunc.ErrorMessage, retFunc.InformationMessage);
                        return retFunc;
                    }
                    tr.Commit();
                    cn.Close();
                    // On success the item is marked delivered with empty messages. Its Id,
                    // ReferencedId and HostRefrenced keep the values set by the private SaveAsync.
                    item.DeliveryMessage = "";
                    item.DeliveryShortMessage = "";
                    item.DeliveryStatus = true;
                    return ret;
                }
                catch (Exception ex)
                {
                    try
                    {
                        // tr is still null when the exception happened before BeginTransaction.
                        // The empty catch absorbs the resulting exception so that retrying or
                        // logging still runs.
                        tr.Rollback();
                    }
                    catch
                    {
                    }
                    // Any exception, including one thrown by Rollback or by Commit, triggers up to
                    // tryCount further attempts spaced one second apart.
                    // The default of 10 gives at most 11 attempts in total. Each attempt opens a
                    // new connection and transaction.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // The decremented count is passed on, so the chain stops when tryCount
                        // reaches 0. Each attempt re-runs validation and the GUID lookup from the
                        // start.
                        return await SaveAsync(depId, userId, hashID, _source, item, --tryCount);
                    }
                    // After the last attempt the item is marked failed, the exception is logged
                    // and then rethrown to the caller.
                    rv(ex.Message, ex.Message);
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 253);
                    throw;
                }
                finally
                {
                }
            }

            // Marks the item as failed. Id and DeliveryId become 0 and ReferencedId becomes -1, so
            // a batch response built from the item carries -1 as its reference.
            void rv(string message, string shortMessage)
            {
                item.DeliveryShortMessage = message;
                item.DeliveryMessage = shortMessage;
                item.DeliveryStatus = false;
                item.ReferencedId = -1;
                item.DeliveryId = 0;
                item.Id = 0;
            }
        }

        /// <summary>
        /// Writes one record inside the caller's transaction and returns errors in retFunc instead
        /// of throwing. Every exception in the body, including the null-item check, is caught. The
        /// caught path logs the error, resets item.Id to 0 and returns, and the public SaveAsync
        /// then rolls back.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(ENSource source, long hashId, Guid userAccGuid, int userId, short depId, WebSanad item, SqlTransaction tr)
        {
            using var monitor = new JaegerMonitor("SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            var retFunc = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                var cmd = new SqlCommand("[sp_Web_Sanad_SaveSerializedData]", tr.Connection, tr);
                cmd.CommandType = CommandType.StoredProcedure;
                if (item == null)
                    throw new Exception("Item is null");
                // Id is cleared so the caller-supplied value is ignored. It is set again only from
                // an existing row with the same GUID, which decides below whether this is a new
                // record.
                item.Id = 0;

                // This lookup opens its own connection rather than using tr, so it runs outside
                // the transaction.
                var q = await LoadData(item.Guid, depId);
                var existingSanad = q;
                q = null;
                if (existingSanad?.Id > 0)
                {
                    item.Id = existingSanad.Id;
                }

                // A missing TafsilId is resolved from TafsilGuid. If no matching tree entry is
                // found, it becomes 0.
                if (item.TafsilId <= 0 && item.TafsilGuid != Guid.Empty)
                {
                    var helsaveTafsil = ClsHesabtree.HesabTreeInstance.LoadData(depId, item.TafsilGuid, false);
                    item.TafsilId = helsaveTafsil?.TafsilId ?? 0;
                    helsaveTafsil = null;
                }

                // The condition tests item.UserGuid, but the lookup uses userAccGuid. The public
                // SaveAsync passes item.UserGuid for that argument, so on that path they are the
                // same value. An unknown user gives IdUser 0.
                if ((item.IdUser <= 0 && item.UserGuid != Guid.Empty))
                {
                    var csluser = item;
                    var useracc = await CLSUserACC.UserAccInstance.LoadDataAsync(depId, userAccGuid);
                    csluser.IdUser = useracc?.Id ?? 0;
                    csluser = null;
                    useracc = null;
                }

                cmd.Parameters.AddWithValue("SanadST", item.SanadSt);
                cmd.Parameters.AddWithValue("SanadNO", item.SanadNO);
                cmd.Parameters.AddWithValue("TafsilId", item.TafsilId);
                cmd.Parameters.AddWithValue("TafsilGuid", item.TafsilGuid);
                cmd.Parameters.AddWithValue("IDUser", item.IdUser);
                cmd.Parameters.AddWithValue("Description", item.Description);
                cmd.Parameters.AddWithValue("Date", item.Date);
                cmd.Parameters.AddWithValue("DepID", depId);
                // A GUID is generated before it is bound as a parameter, so a new record always
                // reaches the procedure with a non-empty GUID, and the caller's item keeps it.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                cmd.Parameters.AddWithValue("@GUID", item.Guid);
                cmd.Parameters.AddWithValue("@Source", (short)item.Source);
                cmd.Parameters.AddWithValue("@LkSerial", item.LkSerial);
                cmd.Parameters.AddWithValue("@HDDSerial", item.HddSerial);
                cmd.Parameters.AddWithValue("@CpuSerial", item.CpuSerial);
                cmd.Parameters.AddWithValue("@AndroidIme", item.AndroidIme);
                cmd.Parameters.AddWithValue("@ip", item.Ip);
                cmd.Parameters.AddWithValue("@SerializedData", item.ToString(false));
                // The scalar is used below as the new row's ID, but only when no existing record
                // was found, that is, when item.Id is still 0.
                var ret = cmd.ExecuteScalar();
                // SMS-sourced saves record no delivery status. All other sources record one for
                // this GUID and sender in the same transaction.
                if (source != ENSource.SMS)
                {
                    var status = new WebEntitiesDeliveryStatus()
                    {
                        Guid = item.Guid,
                        DepId = depId,
                        SenderHashId = hashId,
                        EntityPart = EntityPart.Sanad
                    };
                    retFunc.AddReturnedValue(CLSEntitiesDeliveryStatus.Save(status, tr));
                    status = null;
                }
                if (item.Id == 0)
                {
                    // The cast requires the procedure to return an int. Any other type throws and
                    // takes the caught path, which makes the caller roll back.
                    item.Id = (int)ret;
                    item.ReferencedId = item.Id;
                    // Only new records update the user's LastSaved.LastReceptionId2 to this
                    // SanadNO. That save goes through CLSUser's own method without tr. If no user
                    // is found for userId, the property access throws and the whole save is rolled
                    // back.
                    var user = await CLSUser.UserInstance.LoadDataAsync(userId);
                    var cLSUser = user;
                    user = null;
                    cLSUser.LastSaved.LastReceptionId2 = item.SanadNO;
                    await CLSUser.UserInstance.SaveAsync(depId, cLSUser, "ClsSanad.SaveAsync");
                    cLSUser = null;
                }
                item.ReferencedId = item.Id;
                // Both new and updated records get a host reference built by appending
                // ReferencedId as text after ClsConnection.HostPrefix. For example, id 42 gives
                // the prefix followed by "42".
                item.HostRefrenced = ClsConnection.HostPrefix + item.ReferencedId;
                cmd = null;
                existingSanad = null;
                ret = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 381);
                retFunc.AddReturnedValue(ex, "", "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 382);
                item.Id = 0;
                return retFunc;
            }
            return retFunc;
        }

        /// <summary>
        /// Lists a department's records with their delivery columns, limited by Top and filtered by
        /// read status. Readed sends true, NotReaded sends false, and any other status sends null.
        /// ChangeReadST is passed to the procedure unchanged. Cancellation and any error both
        /// return null rather than throwing, and rows already read are discarded.
        /// </summary>
        public async Task<IEnumerable<WebSanad>> GetAllAsync(short DepId, ReadStatus ST, bool ChangeReadST, int Top, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            try
            {
                List<WebSanad> list = new List<WebSanad>();
                bool? ReadST = null;
                switch (ST)
                {
                    case ReadStatus.Readed: ReadST = true; break;
                    case ReadStatus.NotReaded: ReadST = false; break;
                    default:
                        break;
                }
                using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_Web_Sanad_SelectAll", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@ISRead", ReadST);
                    cmd.Parameters.AddWithValue("@ChangeReadST", ChangeReadST);
                    cmd.Parameters.AddWithValue("@Top", Top);
                    await cn.OpenAsync();
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                cn.Close();
                                return null;
                            }
                            // The row mapper may return null for a bad row. LoadDeliveryData skips
                            // a null, and the null is still added to the list.
                            var ret = LoadData(dr, DepId);
                            LoadDeliveryData(ret, dr);

                            list.Add(ret);
                        }
                        return list;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 426);
                return null;
            }
        }

        /// <summary>
        /// Copies the optional delivery columns onto a mapped record. Each column is applied only
        /// when it is not DBNull, so earlier values stay otherwise. An exception is logged and
        /// swallowed, which can leave the record with only part of its delivery data.
        /// </summary>
        private static void LoadDeliveryData(WebSanad ret, SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor("LoadDeliveryData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            try
            {
                if (ret == null)
                    return;
                if (dr["DeliveryStatus"] != DBNull.Value)
                    ret.DeliveryStatus = (bool?)dr["DeliveryStatus"];
                if (dr["Message"] != DBNull.Value)
                    ret.DeliveryMessage = dr["Message"].ToString();
                if (dr["ShortMessage"] != DBNull.Value)
                    ret.DeliveryShortMessage = dr["ShortMessage"].ToString();
                if (dr["DeliveryID"] != DBNull.Value)
                    ret.DeliveryId = Utilities.ParseToInt(dr["DeliveryID"].ToString(), 0);
                if (dr["DeliveryDate"] != DBNull.Value)
                    ret.DeliveryDate = (DateTime?)dr["DeliveryDate"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "LoadDeliveryData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 445);
            }
        }

        /// <summary>
        /// Loads records by a list of IDs sent as one comma-joined string. For example, [3, 7, 12]
        /// becomes "3,7,12". A null or empty list returns an empty list without touching the
        /// database. Rows that fail to map are added as null. Other errors are logged and rethrown.
        /// </summary>
        public async Task<List<WebSanad>> GetAllAsync(List<int> RefrencedIDS, short DepId)
        {
            using var monitor = new JaegerMonitor("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            List<WebSanad> list = new List<WebSanad>();
            try
            {
                if (RefrencedIDS == null || RefrencedIDS.Count == 0)
                {
                    return list;
                }
                if (RefrencedIDS != null && RefrencedIDS.Count > 0)
                {
                    var IDS = string.Join(",", RefrencedIDS);
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Sanad_SelectAll_ByIDS", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@RefrencedIDS", IDS);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                list.Add(LoadData(dr, DepId));
                            }
                            dr.Close();
                        }
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 493);
                throw;
            }
        }

        /// <summary>
        /// Deletes every record of the department with a plain text command. A failure is logged
        /// and returned in the result info instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short DepID)
        {
            using var monitor = new JaegerMonitor("DeleteAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("delete from Web_Sanad where DepID=@DepId", cn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@DepId", DepID);
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "DeleteAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 520);
                ret.AddReturnedValue(ex, "", "DeleteAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 521);
            }
            return ret;
        }

        private void SendSMSReception(CLSReception reception)
        {
            using var monitor = new JaegerMonitor("SendSMSReception", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            try
            {
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "SendSMSReception", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 550);
            }
        }

        /// <summary>
        /// Reads up to 100 unread records of the department, passing ChangeReadST as true, plus
        /// deliveries from the last hour. It then sends both to the department's accounting
        /// connection. When no connection is returned, nothing is sent. Errors are logged and
        /// swallowed.
        /// </summary>
        public async Task SendNotification(short depId, PacketType Type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            using var monitor = new JaegerMonitor("SendNotification", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            try
            {
                var res = await GetAllAsync(depId, ReadStatus.NotReaded, true, 100, new CancellationToken());
                var receptionList = res?.ToList();
                var deliveryList = ClsDelivery.DeliveryInstance.GetAll(depId, DateTime.Now.AddHours(-1), new CancellationToken());
                ClsConnectionData cn = ConnectionManager.Instance.GetAccountingConnection(depId);
                cn?.SendPacketAsync(WebSanad.GenerateSaveRequest(receptionList));
                cn?.SendPacketAsync(WebDelivery.GenerateReadResponse(deliveryList));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SendNotification", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 576);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Stamps the item with the connection's source, user account id and GUID, and sets
        /// DateSabt to the server's local time, overwriting whatever the client sent.
        /// </summary>
        public async Task FixAsync(ConnectionData connection, WebSanad item)
        {
            using var monitor = new JaegerMonitor("FixAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 60000);
            try
            {
                item.Source = connection.Source;
                item.IdUser = connection.UserAccId;
                item.UserGuid = connection.UserAccGuid;
                item.DateSabt = DateTime.Now;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "FixAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\BridaDorStandard\\bussiness\\CLSSanad.cs", 602);
            }
            finally
            {
            }
        }

        // Server.Core's IDalSanad saves a packet's list: each item in turn, one response an item from what its save left on it.
        async Task<List<PacketParser.EventArgs.SaveResponse>> IDalSanad.SaveAsync(short DepId, long hashid, ENSource source, List<WebSanad> lst, CancellationToken token)
        {
            var ret = new List<PacketParser.EventArgs.SaveResponse>();
            foreach (var item in lst)
            {
                // Cancellation is checked before each item. Items already saved stay committed,
                // and the exception ends the loop without returning a response list.
                token.ThrowIfCancellationRequested();
                // The public SaveAsync's result is ignored, so the response is read from the item
                // fields. A thrown exception, after its retries, stops the whole batch.
                await SaveAsync(DepId, item.UserId, hashid, source, item);
                // After a failed save, ReferencedId is -1 and a null DeliveryStatus counts as
                // false.
                ret.Add(new PacketParser.EventArgs.SaveResponse(item.ReferencedId, item.Guid, DateTime.Now, item.DeliveryStatus.GetValueOrDefault(), item.DeliveryShortMessage, item.DeliveryMessage) { HostRefrenced = item.HostRefrenced });
            }
            return ret;
        }

        /// <summary>
        /// Public wrapper over the GUID lookup. It returns null when no record exists in the
        /// department.
        /// </summary>
        public async Task<WebSanad> GetAsync(Guid GUID, short DepId)
        {
            return await LoadData(GUID, DepId);
        }

        /// <summary>
        /// The shared instance lives in a nested class, so it is created on first access to this
        /// property rather than when CLSSanad itself is first touched.
        /// </summary>
        public static CLSSanad SanadInstance => NestedSanad.SanadInstance;

        private class NestedSanad
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static NestedSanad()
            {
            }

            internal static readonly CLSSanad SanadInstance = new CLSSanad();
        }
    }
}
