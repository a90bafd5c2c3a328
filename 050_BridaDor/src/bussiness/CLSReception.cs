/*
 * Reads and writes reception records in SQL Server through stored procedures, and implements
 * Server.Core.IDalReception through one shared instance. Every read goes through the row-mapping
 * LoadData(SqlDataReader, short). It first tries to deserialize the SerializedData column, and if
 * that fails it rebuilds the object column by column and loads its ListCheck, ListBank,
 * ListEnteghal and ListNaghd children. The public SaveAsync validates the item, opens one
 * connection and transaction, and passes that transaction to the private SaveAsync. The private
 * SaveAsync writes the header row and then each child list, and the public one commits, rolls back
 * or retries. Failures are logged through WebErrorLog; some methods rethrow, others return null or
 * an error result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core.Connection.Dal;
using WebErrorLog = PacketParser.Entities.WebErrorLog;
using WebHesabDAL;
using WebReception = PacketParser.Entities.WebReception;
using WebDelivery = PacketParser.Entities.WebDelivery;
using Server.Core.Connection;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Carries no per-call state: every method opens its own SqlConnection, or uses the transaction
    /// it is given. This is why the single instance below can be shared.
    /// </summary>
    public class CLSReception : Server.Core.IDalReception
    {
        #region LoadData
        /// <summary>
        /// Looks a row up by ID only, through sp_Web_Reception_SelectRow. DepId is not sent to the
        /// procedure; it only reaches the row mapper, which uses it to load ListEnteghal. Returns
        /// null when no row matches. Exceptions are logged and rethrown.
        /// </summary>
        public WebReception LoadData(short DepId, int Id)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                WebReception ret = null;
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Web_Reception_SelectRow]", cn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("ID", Id);

                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            // Only the first row is mapped. The mapper logs any failure and
                            // returns null instead of throwing, so a null here can mean either no
                            // row or an unreadable row.
                            ret = LoadData(dr, DepId);
                        }
                        dr.Close();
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
        /// Finds a reception by GUID within one department. The private SaveAsync uses it to decide
        /// between inserting a new row and updating an existing one, and GetAsync exposes it
        /// directly.
        /// </summary>
        private async Task<WebReception> LoadData(Guid GUID, short depId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                WebReception ret = null;
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("SP_Web_Reception_SelectRowBY_GUID", cn)
                        { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("GUID", GUID);
                        cmd.Parameters.AddWithValue("DepId", depId);

                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync())
                            {
                                ret = LoadData(dr, depId);
                            }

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
        /// Turns the current reader row into a WebReception. The serialized copy wins when it is
        /// usable; otherwise the columns are read and the child lists are fetched with further
        /// queries. Any exception, such as an unexpected NULL in a column cast without a guard, is
        /// logged and yields null.
        /// </summary>
        private WebReception LoadData(SqlDataReader dr, short DepId)
        {
            using var monitor = new JaegerMonitor();
            WebReception ret = null;
            try
            {
                // Fast path: the SerializedData column holds the text that the private SaveAsync
                // writes from item.ToString(false).
                if (dr["SerializedData"] != DBNull.Value &&
                    !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                {
                    ret = Serializable<WebReception>
                        .FromString(dr["SerializedData"].ToString());
                    if (ret != null)
                    {
                        // A new row is serialized while item.Id is still 0, because the ID comes
                        // back from the insert afterwards. The stored copy therefore usually lacks
                        // its ID, and it is taken from the ID column here.
                        if (ret.Id <= 0)
                            ret.Id = (int) dr["ID"];
                        // The deserialized object is accepted only if it validates and has a
                        // positive Sum. For example, a copy with Sum 0 falls through, is
                        // discarded, and the reception is rebuilt from columns instead.
                        if (!ret.CheckValidation().HasError && ret.Sum > decimal.Zero)
                            return ret;
                    }
                }

                ret = new WebReception();

                object val = null;

                ret.Id = (int) dr["ID"];
                val = dr["ID2"];
                int Id2 = 0;
                // A reader yields DBNull rather than null for SQL NULL. DBNull's ToString() is the
                // empty string, so TryParse fails and leaves Id2 at 0. A value of 17 parses to 17.
                if (val == null)
                {
                    Id2 = 0;
                }
                else
                {
                    Int32.TryParse(val.ToString(), out Id2);
                }

                ret.Id2 = Id2;
                ret.SanadSt = (short) dr["SanadST"];
                val = dr["SanadNO"];

                int SanadNo = 0;
                if (val == null)
                {
                    SanadNo = 0;
                }
                else
                {
                    Int32.TryParse(val.ToString(), out SanadNo);
                }

                ret.SanadNo = SanadNo;

                // A NULL Description becomes the empty string through DBNull's ToString() in the
                // else branch.
                val = dr["Description"];
                if (val == null)
                {
                    ret.Description = "";
                }
                else
                {
                    ret.Description = val.ToString();
                }

                // Only these three columns are checked for DBNull before casting; the casts below
                // assume non-NULL values of exactly the cast type.
                if (dr["MoeinId"] != DBNull.Value)
                    ret.MoeinId = (int) dr["MoeinId"];
                if (dr["TafsilId"] != DBNull.Value)
                    ret.TafsilId = (int) dr["TafsilId"];
                if (dr["TafsilGuid"] != DBNull.Value)
                    ret.TafsilGuid = (Guid) dr["TafsilGuid"];
                ret.IdUser = (short) dr["IDUser"];
                ret.Date = (DateTime) dr["Date"];
                ret.Guid = (Guid) dr["GUID"];
                // Source is stored as a smallint, so it is unboxed as short before the conversion
                // to the enum.
                ret.Source = (ENSource) (short) dr["Source"];
                ret.DateSabt = (DateTime) dr["DateSabt"];

                // ToString() turns NULL serial and IP columns into empty strings.
                ret.LkSerial = dr["LKSerial"].ToString();
                ret.HddSerial = dr["HddSerial"].ToString();
                ret.CpuSerial = dr["CpuSerial"].ToString();
                ret.AndroidIme = dr["AndroidIme"].ToString();
                ret.Ip = dr["IP"].ToString();

                // Each mapped row costs four more queries, one per child list. GetAllAsync pays
                // this for every row it returns.
                ret.ListCheck = CLSReceptionCheck.GetAll(ret.Id);
                ret.ListBank = CLSReceptionHavale.getall(ret.Id);
                ret.ListEnteghal = ClsSanad_Det.getall(DepId, ret.Id, Document.Reception);

                ret.ListNaghd = CLSReceptionNaghd.getall(ret.Id);
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // A null is returned instead of an exception, so list readers can receive null
                // entries.
                return null;
            }
        }

        /// <summary>
        /// Public save entry point. Each exception triggers a retry after one second, up to
        /// tryCount times. With the default of 10 there are at most 11 attempts; the last failure
        /// is logged and rethrown. A validation or save error result is returned at once without
        /// any retry.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short depId, int userId,
            long hashID, ENSource _source, WebReception item, int tryCount = 10)
        {
            // Marks the item as not delivered and clears its ids, so the caller sees a failed save
            // as ReferencedId -1 with Id 0.
            void SetDeliveryError(string message, string shortMessage)
            {
                item.DeliveryShortMessage = message;
                item.DeliveryMessage = shortMessage;
                item.DeliveryStatus = false;
                item.ReferencedId = -1;
                item.DeliveryId = 0;
                item.Id = 0;
            }

            using var monitor = new JaegerMonitor();
            SqlConnection cn = null;
            SqlTransaction tr = null;
            ReturnedSaveFuncInfo innerRet = null;

            try
            {
                cn = new SqlConnection(ClsConnection.ConnectionString);

                innerRet = new ReturnedSaveFuncInfo();

                // Validation runs before any connection is opened, so an invalid item costs no
                // database work.
                ReturnedSaveFuncInfo ret = item.CheckValidation();
                if (ret.HasError)
                {
                    SetDeliveryError(ret.ErrorMessage, ret.InformationMessage);
                    return ret;
                }

                WebReception toCheck = await LoadData(item.Guid, depId);
                cn.Open();
                // This one transaction is shared by the header insert, the delivery status row and
                // every child save in the private SaveAsync. All of them commit or roll back
                // together.
                tr = cn.BeginTransaction();
                innerRet.AddReturnedValue(await SaveAsync(_source, hashID, item.UserGuid, userId, depId,
                    item, tr));

                // The private SaveAsync turns its own exceptions into error results. Those results
                // land here and are rolled back without a retry.
                if (innerRet.HasError)
                {
                    tr.Rollback();
                    SetDeliveryError(innerRet.ErrorMessage, innerRet.InformationMessage);
                    return innerRet;
                }

                // On success the item's delivery fields are cleared and it is marked as delivered.
                tr.Commit();
                cn.Close();
                item.DeliveryMessage = "";
                item.DeliveryShortMessage = "";
                item.DeliveryStatus = true;
                return ret;
            }
            catch (Exception ex)
            {
                // tr is still null if the failure came before BeginTransaction, for example in
                // LoadData or Open. The empty catch absorbs that case as well as rollback
                // failures.
                try
                {
                    tr.Rollback();
                }
                catch
                {
                }

                // The retry is a recursive call with its own connection and transaction. Because
                // it is awaited inside catch, this attempt's connection is disposed by the finally
                // block only after the nested call returns.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    tryCount--;
                    return await SaveAsync(depId, userId, hashID, _source, item, tryCount);
                }

                SetDeliveryError(ex.Message, ex.Message);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            finally
            {
                if (cn != null)
                    cn.Dispose();
            }
        }

        /// <summary>
        /// Does the actual writes inside the caller's transaction. It resolves ids from GUIDs,
        /// upserts the header, records delivery status, and saves the child lists in order.
        /// Exceptions are logged and returned as an error result, with item.Id reset to 0.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(ENSource source, long hashId, Guid userAccGuid,
            int userId, short depId, WebReception item, SqlTransaction tr)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                SqlCommand cmd =
                    new SqlCommand("[sp_Web_Reception_SaveSerializedData]", tr.Connection, tr);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                if (item == null)
                    throw new Exception("Item is null");

                // Id is cleared so that it reflects only an existing row found by Guid. A nonzero
                // Id sent by the client is never trusted.
                item.Id = 0;

                // The lookup runs on its own connection, outside tr. An existing row sets item.Id,
                // which makes the insert-only branch below skip.
                WebReception toCheck = await LoadData(item.Guid, depId);
                if (toCheck?.Id > 0)
                {
                    item.Id = toCheck.Id;
                }

                // TafsilId is taken from the hesab tree entry for TafsilGuid when only the GUID
                // was supplied. It becomes 0 when no entry is found.
                if (item.TafsilId <= 0 && item.TafsilGuid != Guid.Empty)
                {
                    var TafsilTree =
                        ClsHesabtree.HesabTreeInstance.LoadData(depId, item.TafsilGuid, false);

                    item.TafsilId = TafsilTree?.TafsilId ?? 0;
                }

                // MoeinId is resolved from MoeinGuid in the same way, using the tree entry's Id.
                if (item.MoeinId <= 0 && item.MoeinGuid != Guid.Empty)
                    item.MoeinId = ClsHesabtree.HesabTreeInstance
                        .LoadData(depId, item.MoeinGuid, false)?.Id ?? 0;

                // The lookup uses the userAccGuid argument; the public SaveAsync passes
                // item.UserGuid for it.
                if (item.IdUser <= 0 && item.UserGuid != Guid.Empty)
                {
                    item.IdUser = (await CLSUserACC.UserAccInstance.LoadDataAsync(depId, userAccGuid))?.Id ?? 0;
                }

                cmd.Parameters.AddWithValue("ID2", item.Id2);
                cmd.Parameters.AddWithValue("SanadST", item.SanadSt);
                cmd.Parameters.AddWithValue("SanadNO", item.SanadNo);
                cmd.Parameters.AddWithValue("TafsilId", item.TafsilId);
                cmd.Parameters.AddWithValue("MoeinId", item.MoeinId);
                cmd.Parameters.AddWithValue("TafsilGuid", item.TafsilGuid);
                cmd.Parameters.AddWithValue("IDUser", item.IdUser);
                cmd.Parameters.AddWithValue("Description", item.Description);
                cmd.Parameters.AddWithValue("Date", item.Date);
                cmd.Parameters.AddWithValue("Sum", item.Sum);
                cmd.Parameters.AddWithValue("DepID", depId);
                // A GUID is assigned before it is bound and serialized, so both the column and
                // SerializedData carry the same value.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                cmd.Parameters.AddWithValue("@GUID", item.Guid);
                cmd.Parameters.AddWithValue("@Source", (Int16) item.Source);
                cmd.Parameters.AddWithValue("@LkSerial", item.LkSerial);
                cmd.Parameters.AddWithValue("@HDDSerial", item.HddSerial);
                cmd.Parameters.AddWithValue("@CpuSerial", item.CpuSerial);
                cmd.Parameters.AddWithValue("@AndroidIme", item.AndroidIme);
                cmd.Parameters.AddWithValue("@ip", item.Ip);
                cmd.Parameters.AddWithValue("@SerializedData", item.ToString(false));

                // The scalar result is used only for a new row, below, where it is unboxed as int
                // to become the reception's ID.
                object val = cmd.ExecuteScalar();

                // Saves from a source other than LocalServer also record a delivery status row,
                // keyed by GUID, department and sender hash, in the same transaction.
                if (source != ENSource.LocalServer)
                {
                    WebEntitiesDeliveryStatus deliveryStatus = new WebEntitiesDeliveryStatus()
                    {
                        Guid = item.Guid, DepId = depId, SenderHashId = hashId,
                        EntityPart = EntityPart.Reception
                    };

                    ret.AddReturnedValue(CLSEntitiesDeliveryStatus.Save(deliveryStatus, tr));
                }

                // New row only: takes the generated ID and stores this Id2 as the user's
                // LastReceptionId2.
                if (item.Id == 0)
                {
                    item.Id = (int) val;
                    item.ReferencedId = item.Id;

                    var us = await CLSUser.UserInstance.LoadDataAsync(userId);
                    us.LastSaved.LastReceptionId2 = item.Id2;
                    await CLSUser.UserInstance.SaveAsync(depId, us, "ClsReception.SaveAsync");
                }

                // Runs for both new and existing rows. HostRefrenced is the connection's host
                // prefix followed by the ID; for example, ID 42 gives the prefix plus "42".
                item.ReferencedId = item.Id;
                item.HostRefrenced = ClsConnection.HostPrefix + item.ReferencedId.ToString();

                // Child rows are saved against item.Id. The first error result stops the loop and
                // is returned, and the public SaveAsync then rolls the whole transaction back.
                if (item.ListCheck != null)
                    foreach (var i in item.ListCheck)
                    {
                        if (i != null)
                        {
                            ret.AddReturnedValue(CLSReceptionCheck.Save(tr, depId, item.Id, i));
                            if (ret.HasError)
                                return ret;
                        }
                    }


                if (item.ListNaghd != null)
                    foreach (var i in item.ListNaghd)
                    {
                        if (i != null)
                        {
                            ret.AddReturnedValue(CLSReceptionNaghd.Save(tr, depId, item.Id, i));
                            if (ret.HasError)
                                return ret;
                        }
                    }

                if (item.ListBank != null)
                    foreach (var i in item.ListBank)
                    {
                        if (i != null)
                        {
                            ret.AddReturnedValue(CLSReceptionHavale.Save(tr, item.Id, depId, i));
                            if (ret.HasError)
                                return ret;
                        }
                    }

                if (item.ListEnteghal != null)
                    foreach (var i in item.ListEnteghal)
                    {
                        if (i != null)
                        {
                            ret.AddReturnedValue(ClsSanad_Det.Save(tr, depId, item.Id, Document.Reception, i));
                            if (ret.HasError)
                                return ret;
                        }
                    }


                cmd = null;
                val = null;
            }
            catch (Exception ex)
            {
                // The exception becomes part of the returned result rather than propagating, so
                // the public SaveAsync treats it as an error result.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
                item.Id = 0;
            }

            return ret;
        }


        /// <summary>
        /// Reads a department's receptions filtered by read status. NotRead maps to false,
        /// ReadrdAlready maps to true, and any other status maps to null. ChangeReadST and Top are
        /// passed to the procedure unchanged.
        /// </summary>
        public async Task<IEnumerable<WebReception>> GetAllAsync(short DepId, ReadStatus ST,
            bool ChangeReadST, int Top, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<WebReception> ret = new List<WebReception>();
                bool? ReadST = null;
                if (ST == ReadStatus.ReadrdAlready)
                    ReadST = true;
                else if (ST == ReadStatus.NotRead)
                    ReadST = false;

                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_Web_Reception_SelectAll", cn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@ISRead", ReadST);
                    cmd.Parameters.AddWithValue("@ChangeReadST", ChangeReadST);
                    cmd.Parameters.AddWithValue("@Top", Top);

                    await cn.OpenAsync();
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            // Cancellation is checked once per row and discards the rows read so
                            // far, returning null rather than a partial list.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                cn.Close();
                                return null;
                            }

                            // The same reader row also carries the delivery columns. A null
                            // reception from the mapper is still added to the list.
                            var reception = LoadData(dr, DepId);
                            LoadDeliveryData(reception, dr);
                            ret.Add(reception);
                        }
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // Errors are logged and turn into null rather than an exception.
                return null;
            }
        }

        /// <summary>
        /// Copies whichever delivery columns are non-NULL onto the reception. A failure part way
        /// through leaves the fields already set in place.
        /// </summary>
        private static void LoadDeliveryData(WebReception ret, SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (ret == null)
                    return;

                if (dr["DeliveryStatus"] != DBNull.Value)
                    ret.DeliveryStatus = (bool) dr["DeliveryStatus"];
                if (dr["Message"] != DBNull.Value)
                    ret.DeliveryMessage = dr["Message"].ToString();
                if (dr["ShortMessage"] != DBNull.Value)
                    ret.DeliveryShortMessage = dr["ShortMessage"].ToString();
                // DeliveryID goes through ParseToInt with a fallback of 0 rather than a direct
                // cast.
                if (dr["DeliveryID"] != DBNull.Value)
                    ret.DeliveryId = PacketParser.Utilities.ParseToInt(dr["DeliveryID"].ToString(),0);
                if (dr["DeliveryDate"] != DBNull.Value)
                    ret.DeliveryDate = (DateTime) dr["DeliveryDate"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        /// <summary>
        /// Returns an empty list for a null or empty id list without touching the database.
        /// Otherwise it fetches the matching rows, and any exception is logged and rethrown.
        /// </summary>
        public async Task<List<WebReception>> GetAllAsync(List<int> RefrencedIDS,
            short DepId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<WebReception> ret = new List<WebReception>();

                if (RefrencedIDS == null || RefrencedIDS.Count == 0)
                {
                    return ret;
                }

                if (RefrencedIDS != null && RefrencedIDS.Count > 0)
                {
                    // The ids travel as one comma-separated string parameter; for example, [5, 8,
                    // 13] is sent as "5,8,13".
                    string IDS = string.Join(",", RefrencedIDS);
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Reception_SelectAll_ByIDS", cn);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("@RefrencedIDS", IDS);

                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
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
        /// Removes every Web_Reception row of the department with one text command. No other table
        /// is touched here. Failures are returned in the result instead of thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short DepID)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("delete from Web_Reception where DepID=@DepId", cn);
                    cmd.CommandType = System.Data.CommandType.Text;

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


        private void SendSMSReception(CLSReception reception)
        {
            using var monitor = new JaegerMonitor();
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
            using var monitor = new JaegerMonitor();
            try
            {
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Uses only depId from its arguments. Up to 100 unread receptions are fetched and marked
        /// read in the same call, because ChangeReadST is true. Deliveries from the last hour are
        /// also gathered. Both are sent as packets over the department's accounting connection,
        /// when there is one.
        /// </summary>
        public async Task SendNotification(short depId, PacketType Type, PacketAction action, List<int> ids,
            List<Guid> guids)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var res = await GetAllAsync(depId, ReadStatus.NotRead, true, 100, default);
                List<WebReception> receptionList = res?.ToList();

                var deliveryList = ClsDelivery.DeliveryInstance.GetAll(depId, DateTime.Now.AddHours(-1));
                ClsConnectionData cn = ConnectionManager.Instance.GetAccountingConnection(depId);


                cn?.SendPacketAsync(WebReception.GenerateSaveRequest(receptionList));
                cn?.SendPacketAsync(WebDelivery.GenerateReadResponse(deliveryList));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Stamps the item with the sending connection's source and user account, and sets DateSabt
        /// to the current local time.
        /// </summary>
        public async Task FixAsync(PacketParser.Entities.ConnectionData connection, WebReception item)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                item.Source = connection.Source;
                item.IdUser = connection.UserAccId;
                item.UserGuid = connection.UserAccGuid;
                item.DateSabt = System.DateTime.Now;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public async Task<WebReception> GetAsync(Guid GUID, short DepId)
        {
            return await LoadData(GUID, DepId);
        }

        #endregion

        #region Instance

        /// <summary>
        /// The instance lives in a nested class's static field, so the CLR creates it once, on
        /// first access, under its type-initialization lock.
        /// </summary>
        public static CLSReception ReceptionInstance => NestedReception.ReceptionInstance;

        private class NestedReception
        {
            internal static readonly CLSReception ReceptionInstance = new CLSReception();

            public NestedReception()
            {
            }
        }

        #endregion
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<WebReception> global::Server.Core.IDalReception.LoadDataAsync(short DepId, int Id) => Task.FromResult<WebReception>(LoadData(DepId, Id));
        /// <summary>
        /// Goes through the public SaveAsync with its default of 10 retries.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> global::Server.Core.IDalReception.SaveAsync(short depId, int depUserId, long hashId, ENSource _source, WebReception item) => await SaveAsync(depId, depUserId, hashId, _source, item);
        // A list of statuses reads one status, or all (Both) where it names more; only the rows modified since `Modified`.
        async Task<List<WebReception>> global::Server.Core.IDalReception.GetAllAsync(short DepId, List<ReadStatus> ST, bool ChangeReadST, DateTime Modified, CancellationToken cancellationToken, int top)
            => (await GetAllAsync(DepId, ST.Count == 1 ? ST[0] : ReadStatus.Both, ChangeReadST, top, cancellationToken))?.Where(r => r != null && r.Modified >= Modified).ToList();
        // A request model's page: its status, changed since LastModified, without marking the rows read.
        async Task<List<WebReception>> global::Server.Core.IDalReception.GetAllAsync(short DepId, PacketParser.DepartmentApiModel.RequestModel.RecptionRequestModelcs filter, CancellationToken cancellationToken)
            => (await ((global::Server.Core.IDalReception)this).GetAllAsync(DepId, new List<ReadStatus> { filter.readStatus }, false, filter.LastModified, cancellationToken, filter.Page * filter.PageSize))?.Skip((filter.Page - 1) * filter.PageSize).ToList();
    }
}
