/*
 * Reads and writes payment records (WebPardakht) in SQL Server through stored procedures, behind a
 * singleton that implements IDalPardakht. Every read passes through the private reader-mapping
 * LoadData, which prefers the row's stored serialized copy and falls back to its columns and child
 * tables. The public SaveAsync validates the item and fills numeric ids from guids. It then runs
 * one SqlTransaction through DeleteDetails, the private SaveAsync and the detail saves, and
 * retries the whole sequence on failure. SendNotification reads unread payments and recent
 * deliveries and pushes them to the department's open connections.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Holds no instance fields, so the shared PardakhtInstance and an object made with the public
    /// constructor behave the same.
    /// </summary>
    public class CLSPardakht : IDalPardakht
    {
        #region Singleton
        public static CLSPardakht PardakhtInstance => NestedPardakht.PardakhtInstance;

        public CLSPardakht()
        {
        }

        /// <summary>
        /// The explicit static constructor keeps the nested type from being marked beforefieldinit,
        /// so the single instance is created on first access to PardakhtInstance.
        /// </summary>
        class NestedPardakht
        {
            static NestedPardakht() { }

            internal static readonly CLSPardakht PardakhtInstance = new CLSPardakht();
        }
        #endregion

        /// <summary>
        /// Reads one payment by its row id. DepId is not sent to the procedure; it only reaches the
        /// row mapper. Returns null when no row matches, or when any step throws, after logging;
        /// `line` holds the last step reached so the log shows where it stopped.
        /// </summary>
        public WebPardakht LoadData(short DepId, int Id)
        {
            using (new JaegerMonitor(nameof(LoadData)))
            {
                int line = 0;
                try
                {
                    line = 1;
                    WebPardakht ret = null;
                    line = 2;

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        line = 3;
                        SqlCommand cmd = new SqlCommand("[sp_Web_Pardakht_SelectRow]", cn) { CommandType = CommandType.StoredProcedure };
                        line = 4;
                        cmd.Parameters.AddWithValue("ID", Id);
                        line = 5;
                        cn.Open();
                        line = 6;
                        using (var dr = cmd.ExecuteReader())
                        {
                            line = 7;
                            // Only the first row is mapped; any further rows are ignored.
                            if (dr.Read())
                                ret = LoadData(dr, DepId);

                            dr.Close();
                            line = 8;
                        }
                    }

                    line = 10;
                    return ret;
                }
                catch (Exception ex1)
                {


                    WebErrorLog.ErrorLogInstance.StartLog(ex1, "depId/Id//Line:" + line.ToString());
                    return null;
                }
            }
        }

        /// <summary>
        /// Looks up by Guid and department, otherwise like the id overload. It contains no await,
        /// so it runs synchronously and hands back a completed task, with null on no row or on
        /// error.
        /// </summary>
        public async Task<WebPardakht> LoadData(Guid guid, short depId)
        {
            using (new JaegerMonitor(nameof(LoadData)))
            {
                int line = 0;
                try
                {
                    line = 1;
                    WebPardakht ret = null;
                    line = 2;

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        line = 3;
                        SqlCommand cmd = new SqlCommand("[sp_Web_Pardakht_SelectByGuid]", cn) { CommandType = CommandType.StoredProcedure };
                        line = 4;
                        cmd.Parameters.AddWithValue("GUID", guid);
                        cmd.Parameters.AddWithValue("depId", depId);
                        line = 5;
                        cn.Open();
                        line = 6;
                        using (var dr = cmd.ExecuteReader())
                        {
                            line = 7;
                            if (dr.Read())
                                ret = LoadData(dr, depId);

                            dr.Close();
                            line = 8;
                        }
                    }
                    line = 9;
                    return ret;
                }
                catch (Exception ex1)
                {


                    WebErrorLog.ErrorLogInstance.StartLog(ex1, "by guid/depId" + "//" + "Line:" + line.ToString());
                    return null;
                }
            }
        }
        /// <summary>
        /// Builds a payment from the reader's current row. A non-empty SerializedData is
        /// deserialized first and returned unchanged when it passes CheckValidation and has a
        /// positive Sum; otherwise the columns and the child tables fill the object. Any exception
        /// is logged and the partly filled item is still returned, so a caller can get an object
        /// with only some fields set rather than null.
        /// </summary>
        private WebPardakht LoadData(SqlDataReader dr, short DepId)
        {
            WebPardakht item = new WebPardakht();
            int line = 0;
            try
            {
                line = 1;
                item.Id = (int)dr["ID"];
                line = 2;
                if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                {
                    line = 3;
                    item = Serializable<WebPardakht>.FromString(dr["SerializedData"].ToString());
                    if (item != null)
                    {
                        // The serialized copy may carry no id, so the row's ID column takes its
                        // place.
                        if (item.Id <= 0)
                            item.Id = (int)dr["ID"];
                        line = 10;
                        // For example, a serialized payment with Sum 0, or one that fails
                        // validation, falls through to the column load below.
                        if (item.CheckValidation().HasError == false && item.Sum > 0)
                            return item;
                    }
                    else
                        line = 15;
                }

                line = 20;
                // Reached with null only when FromString returned null.
                if (item == null)
                    item = new WebPardakht();

                object tmp = null;
                // A deserialized object that failed validation keeps its other properties; only
                // the fields assigned below are replaced.
                item.Id = (int)dr["ID"];
                line = 25;
                tmp = dr["ID2"];
                if (tmp == null)
                    item.Id2 = 0;
                else
                    item.Id2 = (int)tmp;
                line = 30;
                tmp = dr["SanadNO"];
                if (tmp == null)
                    item.SanadNo = 0;
                else
                    item.SanadNo = (int)tmp;
                line = 35;
                tmp = dr["Description"];
                if (tmp == null)
                    item.Description = "";
                else
                    item.Description = tmp.ToString();
                line = 40;
                if (dr["MoeinId"] != DBNull.Value)
                    item.MoeinId = (int)dr["MoeinId"];
                if (dr["TafsilId"] != DBNull.Value)
                    item.TafsilId = (int)dr["TafsilId"];
                if (dr["TafsilGuid"] != DBNull.Value)
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];
                line = 45;
                // These direct casts need non-null columns of exactly these types (IDUser as
                // smallint); a DBNull throws and ends in the catch with the fields set so far.
                item.IdUser = (short)dr["IDUser"];
                item.Date = (DateTime)dr["date"];
                item.Modified = (DateTime)dr["Modified"];
                line = 50;
                item.Guid = (Guid)dr["GUID"];
                // Each child collection is loaded by its own call keyed by the payment id.
                item.Bank = CLSPardakhtBank.getall(item.Id);
                item.CheckM = CLSPardakhtCheckM.getall(item.Id);
                line = 55;
                item.CheckSh = CLSPardakhtCheckSh.GetAll(item.Id);
                item.Naghd = CLSPardakhtNaghd.GetAll(item.Id);
                item.Enteghal = ClsSanad_Det.getall(DepId, item.Id, Document.SND_DAR);
                item.Source = (ENSource)(short)dr["Source"];
                item.DateSabt = (DateTime)dr["DateSabt"];
                line = 60;
                // DBNull.ToString() gives an empty string, so these four fields and Ip never end
                // up null.
                item.LkSerial = dr["LkSerial"].ToString();
                item.HddSerial = dr["HDDSerial"].ToString();
                item.CpuSerial = dr["CpuSerial"].ToString();
                item.AndroidIme = dr["AndroidIme"].ToString();
                line = 65;
                item.Ip = dr["IP"].ToString();
                line = 66;

            }
            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex, "by dr" + "//" + "Line:" + line.ToString());
            }



            return item;


        }

        /// <summary>
        /// Saves a payment and its details as a replacement keyed by item.Guid. Validation errors
        /// return at once without touching the database, after the failure is stamped on the item's
        /// delivery fields. On any exception the whole sequence, lookups included, is retried after
        /// one second with tryCount reduced; the default of 10 allows up to 11 attempts, after
        /// which the error is logged and rethrown. Success returns the validation result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short depId, long hashId, WebPardakht item, int userId, string ip, ENSource source, short tryCount = 10)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor(nameof(SaveAsync)))
            {
                try
                {
                    ret = item.CheckValidation();
                    if (ret.HasError)
                    {
                        item.DeliveryShortMessage = ret.ErrorMessage;
                        item.DeliveryMessage = ret.InformationMessage;
                        item.DeliveryStatus = false;
                        item.ReferencedId = -1;
                        item.HostRefrenced = "";
                        item.DeliveryId = 0;
                        // Id 0 marks the item as not stored.
                        item.Id = 0;
                        return ret;
                    }
                    using (SqlConnection tr = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await tr.OpenAsync();
                        var listItem = await LoadData(item.Guid, depId);
                        listItem = null;

                        // A missing user id is resolved from UserGuid; an unknown user gives 0.
                        if (item?.IdUser <= 0)
                        {

                            var tmpResult2 = await CLSUserACC.UserAccInstance.LoadDataAsync(depId, item.UserGuid);
                            item.IdUser =
                            (tmpResult2 == null) ? (short)0 : tmpResult2.Id;
                            tmpResult2 = null;
                        }

                        // TafsilId is taken from the account node's TafsilId here; a guid that is
                        // not found leaves 0.
                        if (item.TafsilId <= 0) item.TafsilId = ClsHesabtree.HesabTreeInstance.LoadData(depId, item.TafsilGuid, false)?.TafsilId ?? 0;

                        // Every Bank, Naghd and CheckSh line that lacks its numeric id gets the
                        // HId of the node found by its guid, or 0 when none is found; null entries
                        // are skipped.
                        if (item?.Bank?.Count > 0)
                        {
                            foreach (var el in item.Bank)
                            {
                                if (el != null)

                                    if (el.BankId <= 0)
                                        el.BankId = (short)(ClsHesabtree.HesabTreeInstance.LoadData(depId, el.TafsilGuid, false)?.HId ?? 0);
                            }
                        }
                        if (item?.Naghd?.Count > 0)
                        {
                            foreach (var el in item.Naghd)
                            {
                                if (el != null)
                                    if (el.IdSandogh <= 0)
                                        el.IdSandogh = ClsHesabtree.HesabTreeInstance.LoadData(depId, el.TafsilGuid, false)?.HId ?? 0;
                            }
                        }
                        if (item?.CheckSh?.Count > 0)
                        {
                            foreach (var el in item.CheckSh)
                            {
                                if (el != null)
                                    if (el.Idbank <= 0)
                                        el.Idbank = ClsHesabtree.HesabTreeInstance.LoadData(depId, el.BankTafsilGuid, false)?.HId ?? 0;
                            }
                        }

                        // The detail delete, header insert and detail inserts share this
                        // transaction. When anything throws before Commit, disposing the
                        // uncommitted transaction rolls all of them back before the retry.
                        var tran = tr.BeginTransaction();
                        try
                        {

                            // Forces the private SaveAsync into its new-id branch, so item.Id
                            // becomes the freshly inserted row id even when an earlier attempt had
                            // already set it.
                            item.Id = 0;
                            item.Ip = (ip ?? item.Ip) ?? "";
                            // Runs the guid-keyed delete inside the transaction, so saving the
                            // same payment again replaces its stored rows rather than adding more.
                            DeleteDetails(tran, item.Guid);

                            await SaveAsync(tran, item, depId, hashId, userId, ip, source);
                            // The detail rows need a real parent id, so a missing one aborts the
                            // transaction and triggers a retry.
                            if (item.Id <= 0)
                                throw new Exception("خطا در ثبت پرداخت _ Pardakht.Save(tr)");


                            // Each non-null Naghd, CheckM, CheckSh and Enteghal entry is stored
                            // against the new payment id; null entries are skipped.
                            if (item.Naghd != null)
                            {
                                foreach (var el in item.Naghd)
                                {

                                    if (el != null)
                                        CLSPardakhtNaghd.Save(tran, item.Id, el);
                                }
                            }
                            if (item.CheckM != null)
                            {
                                foreach (var el in item.CheckM)
                                {
                                    if (el != null)
                                        CLSPardakhtCheckM.Save(tran, item.Id, el);
                                }
                            }
                            if (item.CheckSh != null)
                            {
                                foreach (var el in item.CheckSh)
                                {
                                    if (el != null)
                                        CLSPardakhtCheckSh.Save(tran, item.Id, el);
                                }
                            }
                            if (item.Enteghal != null)
                            {
                                foreach (var el in item.Enteghal)
                                {
                                    if (el != null)
                                        ClsSanad_Det.Save(tran, depId, item.Id, Document.SND_PAR, el);
                                }
                            }
                            item.DeliveryShortMessage = "";
                            item.DeliveryMessage = "";
                            item.DeliveryStatus = true;

                            tran.Commit();
                            tr.Close();
                            return ret;
                        }
                        finally
                        {
                            tran?.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Recursive retry: for example, tryCount 10 sleeps 1 s and calls again with 9,
                    // down to a call with 0 that logs and rethrows.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(depId, hashId, item, userId, ip, source, tryCount: --tryCount);
                    }

                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{depId}//hashId:{hashId}//TafsilGuid:{item?.TafsilGuid}");
                    throw;
                }
                finally
                {
                }
            }
        }
        /// <summary>
        /// Inserts the payment header on the caller's transaction through
        /// sp_Web_Pardakht_SaveSerializedData and returns the new id in item.Id. It also updates
        /// the saving user's last Id2 and, for non-CommandMessage sources, a delivery-status
        /// record. Any exception is added to ret and rethrown, so the public SaveAsync rolls back
        /// and retries.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(SqlTransaction tr, WebPardakht item, short depId, long hashId, int userId, string ip, ENSource source)
        {
            using (new JaegerMonitor(nameof(SaveAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    item.Ip = (ip ?? item.Ip) ?? "";
                    using (SqlCommand cmd = new SqlCommand("[sp_Web_Pardakht_SaveSerializedData]", tr.Connection, tr) { CommandType = CommandType.StoredProcedure })
                    {
                        // Here a still-missing TafsilId comes from the node's Id, and only when
                        // TafsilGuid is set.
                        if (item.TafsilId <= 0 && item.TafsilGuid != Guid.Empty)
                            item.TafsilId = ClsHesabtree.HesabTreeInstance.LoadData(depId, item.TafsilGuid, false)?.Id ?? 0;

                        if (item.IdUser <= 0 && item.UserGuid != Guid.Empty)
                        {
                            var tmpres = await CLSUserACC.UserAccInstance.LoadDataAsync(depId, item.UserGuid);
                            item.IdUser = (tmpres == null ? (short)0 : tmpres.Id);
                            tmpres = null;
                        }
                        if (item.MoeinId <= 0 && item.MoeinGuid != Guid.Empty)
                            item.MoeinId = ClsHesabtree.HesabTreeInstance.LoadData(depId, item.MoeinGuid, false)?.Id ?? 0;

                        cmd.Parameters.AddWithValue("ID2", item.Id2);
                        cmd.Parameters.AddWithValue("SanadST", item.SanadSt);
                        cmd.Parameters.AddWithValue("SanadNO", item.SanadNo);
                        cmd.Parameters.AddWithValue("TafsilId", item.TafsilId);
                        cmd.Parameters.AddWithValue("TafsilGuid", item.TafsilGuid);
                        cmd.Parameters.AddWithValue("MoeinId", item.MoeinId);
                        cmd.Parameters.AddWithValue("IDUser", item.IdUser);
                        cmd.Parameters.AddWithValue("Description", item.Description);
                        cmd.Parameters.AddWithValue("date", item.Date);
                        cmd.Parameters.AddWithValue("DepID", depId);
                        // The guid is fixed before it becomes a parameter, so the stored row and
                        // the returned item carry the same one.
                        if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
                        cmd.Parameters.AddWithValue("Guid", item.Guid);
                        cmd.Parameters.AddWithValue("Sum", item.Sum);
                        cmd.Parameters.AddWithValue("Source", (short)item.Source);
                        cmd.Parameters.AddWithValue("LKSerial", item.LkSerial);
                        cmd.Parameters.AddWithValue("HDDSerial", item.HddSerial);
                        cmd.Parameters.AddWithValue("CpuSerial", item.CpuSerial);
                        cmd.Parameters.AddWithValue("AndroidIme", item.AndroidIme);
                        cmd.Parameters.AddWithValue("IP", item.Ip);
                        // Stores the whole item in serialized form; the reader mapper returns this
                        // copy first when it validates.
                        cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));
                        var ResultID = cmd.ExecuteScalar();

                        // ExecuteScalar's first column of the first row is taken as the new id,
                        // and the cast needs an int there.
                        if (item.Id == 0)
                        {
                            item.Id = (int)ResultID;
                            item.ReferencedId = item.Id;

                            var tmpUser = await CLSUser.UserInstance.LoadDataAsync(userId);
                            var tmpUser2 = tmpUser;
                            tmpUser = null;
                            // If the user with userId is not found, this line throws a
                            // NullReferenceException, which is rethrown and leads to a retry of
                            // the whole save.
                            tmpUser2.LastSaved.LastPardakhtId2 = item.Id2;
                            await CLSUser.UserInstance.SaveAsync(depId, tmpUser2, "clsPardakht" + "." + nameof(SaveAsync));
                            tmpUser2 = null;
                        }
                        item.ReferencedId = item.Id;
                        // The host prefix is joined to the id as a string; for example, an id of
                        // 57 gives the prefix followed by "57".
                        item.HostRefrenced = ClsConnection.HostPrefix + item.ReferencedId;

                        // Command-message saves get no delivery-status record; every other source
                        // gets one, written in the same transaction.
                        if (source != ENSource.CommandMessage)
                        {
                            WebEntitiesDeliveryStatus deli = new WebEntitiesDeliveryStatus() { Guid = item.Guid, DepId = depId, SenderHashId = hashId, EntityPart = EntityPart.Pardakht };
                            CLSEntitiesDeliveryStatus.Save(deli, tr);
                            deli = null;
                        }
                    }
                }
                catch (Exception eex1)
                {

                    ret.AddReturnedValue(eex1, "", nameof(SaveAsync));
                    throw;
                }
                return ret;
            }
        }


        /// <summary>
        /// Reads the payments whose ids are listed, sent as one comma-joined string: [3, 7, 9]
        /// becomes "3,7,9", and an empty list sends "". Errors are logged and rethrown.
        /// </summary>
        public async Task<List<WebPardakht>> GetAll(List<int> listOfIds, short depId)
        {
            using (new JaegerMonitor(nameof(GetAll)))
            {
                try
                {
                    var pardakhtList = new List<WebPardakht>();
                    var ids = string.Join(",", listOfIds);
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (var cmd = new SqlCommand("sp_Web_Pardakht_SelectAll_ByIDS", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@RefrencedIDS", ids);
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                                pardakhtList.Add(LoadData(dr, depId));

                            return pardakhtList;
                        }
                    }
                }
                catch (Exception ex1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex1);
                    throw;
                }
            }
        }

        public async Task<List<WebPardakht>> GetAllAsync(short DepId, ReadStatus status, bool ChangeReadSt,
            short Top, System.Threading.CancellationToken? cancellationToken = null)
        {
            using (new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    var lst = new List<WebPardakht>();
                    bool? ReadST = null;
                    if (status == ReadStatus.OnlyRead)
                        ReadST = true;
                    else if (status == ReadStatus.OnlyNotRead)
                        ReadST = false;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (var cmd = new SqlCommand("sp_Web_Pardakht_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@ISRead", ReadST);
                        cmd.Parameters.AddWithValue("@ChangeReadST", ChangeReadSt);
                        cmd.Parameters.AddWithValue("@Top", Top);

                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                // Cancellation is checked once per row and returns null, not the
                                // rows read so far.
                                if (cancellationToken?.IsCancellationRequested == true)
                                {
                                    cn.Close();
                                    return null;
                                }
                                WebPardakht ret = LoadData(dr, DepId);
                                // The result set must also carry the delivery columns; when they
                                // are missing, LoadDeliveryData logs the error and the row is kept
                                // without them.
                                LoadDeliveryData(ret, dr);
                                lst.Add(ret);
                            }

                            if (cn.State == ConnectionState.Open) cn.Close();
                            return lst;
                        }
                    }
                }
                catch (Exception ex1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex1, $"DepID:{DepId}//ISRead{status}/ChangeReadST:{ChangeReadSt}/Top{Top}");
                    throw;
                }
                finally
                {

                }
            }
        }

        /// <summary>
        /// Copies the delivery columns that are not DBNull onto the payment. A null payment is
        /// ignored, and errors are logged and swallowed, so fields set before a failure stay set.
        /// </summary>
        void LoadDeliveryData(WebPardakht ret, SqlDataReader dr)
        {
            using (new JaegerMonitor(nameof(LoadDeliveryData)))
            {
                try
                {
                    if (ret == null) return;
                    if (dr["DeliveryStatus"] != DBNull.Value)
                        ret.DeliveryStatus = (bool)dr["DeliveryStatus"];
                    if (dr["Message"] != DBNull.Value)
                        ret.DeliveryMessage = dr["Message"].ToString();
                    if (dr["ShortMessage"] != DBNull.Value)
                        ret.DeliveryShortMessage = dr["ShortMessage"].ToString();
                    // DeliveryID goes through its string form and Utilities.ParseToInt.
                    if (dr["DeliveryID"] != DBNull.Value)
                        ret.DeliveryId = Utilities.ParseToInt(dr["DeliveryID"].ToString());
                    if (dr["DeliveryDate"] != DBNull.Value)
                        ret.DeliveryDate = (DateTime)dr["DeliveryDate"];

                }
                catch (Exception ex1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex1);
                }
            }
        }

        /// <summary>
        /// Runs sp_Web_Pardakht_DeleteRowsByGUID for one guid on the transaction's connection, so
        /// the delete commits or rolls back with the save. Returns true, or logs and rethrows.
        /// </summary>
        static bool DeleteDetails(SqlTransaction tr, Guid guid)
        {
            using (new JaegerMonitor(nameof(DeleteDetails)))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (var cmd = new SqlCommand("[sp_Web_Pardakht_DeleteRowsByGUID]", tr.Connection, tr) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("guid", guid);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                    }
                    return true;
                }
                catch (Exception ex1)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex1);

                    throw;
                }
            }
        }
        /// <summary>
        /// Runs sp_Web_Pardakht_DeleteByDepId for one department; a failure is logged and returned
        /// in ret rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short DepId)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor(nameof(DeleteAsync)))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (var cmd = new SqlCommand("[sp_Web_Pardakht_DeleteByDepId]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
                catch (Exception eex1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(eex1);
                    ret.AddReturnedValue(eex1, "", nameof(DeleteAsync));
                }
                return ret;
            }
        }


        /// <summary>
        /// Same lookup as LoadData by guid, including null on no row or on error.
        /// </summary>
        public async Task<WebPardakht> GetAsync(Guid guid, short depId)
        {
            return await LoadData(guid, depId);
        }

        /// <summary>
        /// Reads up to 100 unread payments with ChangeReadSt set, plus the deliveries of the last
        /// hour, then pushes them to the department's connections. Errors are logged and returned
        /// in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotification(short DepartmentId, PacketType Type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor(nameof(SendNotification)))
            {
                try
                {

                    bool isSet = false;
                    List<WebPardakht> pardakhtList = await GetAllAsync(DepartmentId, ReadStatus.OnlyNotRead, true, 100);
                    List<WebDelivery> deliveryList = ClsDelivery.DeliveryInstance.GetAll(DepartmentId, DateTime.Now.AddHours(-1));
                    var conns = ConnectionManager.Instance.GetConnectionsData(DepartmentId);
                    // With no open connections it returns here, after the payment read has already
                    // run with ChangeReadSt set.
                    if (conns == null || conns?.Count <= 0)
                        return ret;

                    foreach (var cn in conns)
                    {
                        // isSet limits the payment packet to the first CommandMessage connection;
                        // an empty or null payment list is not sent.
                        if (isSet == false && cn.Source == ENSource.CommandMessage && pardakhtList?.Count > 0)
                        {
                            isSet = true;
                            // The send runs on Task.Run and is not awaited, so its outcome is not
                            // seen by this method.
                            Task.Run(() => cn.SendPacketAsync(
                              WebPardakht.GenerateSaveRequest(pardakhtList), Priority.Normal));
                        }
                        // Every connection in the list gets the delivery packet when deliveries
                        // exist.
                        if (deliveryList?.Count > 0)
                            Task.Run(() => cn.SendPacketAsync(
                                WebDelivery.GenerateReadResponse(deliveryList, false), Priority.Normal));
                    }
                }
                catch (Exception ex1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex1);
                    ret.AddReturnedValue(ex1, "", nameof(SendNotification));
                }
                finally
                {

                }

                return ret;
            }
        }

        /// <summary>
        /// Stamps the connection's source, user account id, that account's Guid and the current
        /// time onto the item. If the account lookup returns null, the exception is recorded in
        /// ret, and Source and IdUser are already changed by then.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> FixAsync(ConnectionData connection, WebPardakht item)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor(nameof(FixAsync)))
            {
                try
                {
                    item.Source = connection.Source;
                    item.IdUser = connection.UserAccId;
                    item.UserGuid = (await CLSUserACC.UserAccInstance.LoadDataAsync(connection.DepId, connection.UserAccId)).Guid;
                    item.DateSabt = DateTime.Now;
                }
                catch (Exception ex1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex1);
                    ret.AddReturnedValue(ex1, "", nameof(FixAsync));
                }
                return ret;
            }
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<WebPardakht> global::Server.Core.IDalPardakht.LoadDataAsync(short DepId, int Id) => Task.FromResult<WebPardakht>(LoadData(DepId, Id));
        // A list of statuses reads one status, or all (Both) where it names more; only the rows modified since `modified`.
        async Task<List<WebPardakht>> global::Server.Core.IDalPardakht.GetAllAsync(short DepId, List<ReadStatus> status, bool ChangeReadSt, short Top, DateTime modified, System.Threading.CancellationToken? cancellationToken)
        {
            // One status is used as given; an empty list or several statuses read Both. Top limits
            // the read before the date filter, so fewer than Top rows can come back.
            var lst = await GetAllAsync(DepId, status.Count == 1 ? status[0] : ReadStatus.Both, ChangeReadSt, Top, cancellationToken);
            // A null list, as returned after cancellation, stays null.
            return lst?.FindAll(p => p != null && p.Modified >= modified);
        }
        // A request model's page: its status, changed since LastModified, without marking the rows read.
        async Task<List<WebPardakht>> global::Server.Core.IDalPardakht.GetAllAsync(short DepId, PacketParser.DepartmentApiModel.RequestModel.PaymentRequestModelcs filter, System.Threading.CancellationToken? cancellationToken)
        {
            // Reads enough rows to reach the end of the requested page; for example, Page 3 and
            // PageSize 20 give Top 60, capped at short.MaxValue.
            var lst = await ((IDalPardakht)this).GetAllAsync(DepId, new List<ReadStatus> { filter.readStatus }, false, (short)Math.Min(filter.Page * filter.PageSize, short.MaxValue), filter.LastModified, cancellationToken);
            // Skips the earlier pages: with Page 3 and PageSize 20 it skips 40, leaving rows 41 to
            // 60 of what was read.
            return lst == null ? null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Skip(lst, (filter.Page - 1) * filter.PageSize));
        }
    }
}
