/*
 * Reads, saves and deletes warehouse-return records (PrdAnbarGardani) in SQL Server, and pushes
 * unread ones to an accounting connection. A record is rebuilt in two steps: its serialized
 * payload is deserialized, then the row's own columns overwrite the matching properties. List
 * reads also copy delivery columns onto each record. Batch saves share one transaction and use a
 * savepoint per item, so one failed item is undone without losing the others. The class is used
 * through the shared instance that the nested holder class creates on first access.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using Server.Core;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;
using System.Data;
using PacketParser;

namespace BridaDor.bussiness
{
    public class CLSPrdAnbarGardani : IDalPrdAnbarGardani
    {
        /// <summary>
        /// Only the first row returned by the procedure is used; the result is null when there is
        /// no row or when LoadData fails. Errors here are logged and rethrown.
        /// </summary>
        public async Task<WebPrdAnbarGardani> LoadDataAsync(short depId, Guid guid)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                WebPrdAnbarGardani ret = null;
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                using (var cmd = new SqlCommand("sp_Web_PrdAnbarGardani_SelectRow", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("GUID", guid);
                    cmd.Parameters.AddWithValue("DepId", depId);
                    await cn.OpenAsync();
                    using var dr = await cmd.ExecuteReaderAsync();
                    if (await dr.ReadAsync())
                        ret = LoadData(dr, depId);
                    return ret;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Takes a reader already positioned on a row. Errors are logged and turned into a null
        /// return instead of being thrown.
        /// </summary>
        private WebPrdAnbarGardani LoadData(SqlDataReader dr, short DepId)
        {
            using var monitor = new JaegerMonitor();
            WebPrdAnbarGardani ret = null;
            try
            {
                // The payload is deserialized only when the column is neither DBNull nor empty.
                // Otherwise ret stays null, the next assignment throws, and the catch returns
                // null.
                if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                {
                    ret = Serializable<WebPrdAnbarGardani>.FromString(dr["SerializedData"].ToString());
                    if (ret != null)
                    { }
                }
                // These column values replace whatever the deserialized payload held for the same
                // properties, so the table columns win over the payload.
                ret.Guid = (Guid)dr["Guid"];
                ret.KasrCreditMoeinGuid = (Guid)dr["KasrCreditMoeinGuid"];
                ret.KasrCreditTafsilGuid = (Guid)dr["KasrCreditTafsilGuid"];
                ret.KasrDebitMoeinGuid = (Guid)dr["KasrDebitMoeinGuid"];
                ret.KasrDebitTafsilGuid = (Guid)dr["KasrDebitTafsilGuid"];
                ret.EzafeCreditMoeinGuid = (Guid)dr["EzafeCreditMoeinGuid"];
                ret.EzafeCreditTafsilGuid = (Guid)dr["EzafeCreditTafsilGuid"];
                ret.EzafeDebitMoeinGuid = (Guid)dr["EzafeDebitMoeinGuid"];
                ret.EzafeDebitTafsilGuid = (Guid)dr["EzafeDebitTafsilGuid"];
                ret.SanadNo = (int)dr["SanadNo"];
                // A boxed value can only be unboxed to its exact type, so the smallint column is
                // unboxed to short first and then converted to the enum.
                ret.SanadSt = (SanadSt)(short)dr["SanadSt"];
                ret.Number = (int)dr["Number"];
                ret.DateM = (DateTime)dr["DateM"];
                ret.DateSabt = (DateTime)dr["DateSabt"];
                ret.DeliveryDate = (DateTime)dr["DeliveryDate"];
                ret.Status = (bool)dr["Status"];
                // The direct cast needs a non-null Description. A DBNull there throws, and the
                // whole row then loads as null.
                ret.Description = (string)dr["Description"];
                ret.Date = (DateTime)dr["Date"];
                // Unboxing a boxed Int16 straight to int would throw InvalidCastException. The
                // value goes short first, then int, then enum.
                ret.Source = (ENSource)(int)(short)dr["Source"];
                // ToString on DBNull gives an empty string, so a missing serial loads as "" rather
                // than null.
                ret.LkSerial = dr["LKSerial"].ToString();
                ret.HddSerial = dr["HddSerial"].ToString();
                ret.CpuSerial = dr["CpuSerial"].ToString();
                ret.AndroidIme = dr["AndroidIme"].ToString();
                ret.DepID = (short)dr["DepID"];
                ret.Ip = dr["IP"].ToString();
                ret.ISRead = (bool)dr["ISRead"];
                ret.HashID = (long)dr["HashID"];
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        // The interface's save names the sender's hash; this class saves every row with hash 0 (below).
        Task<IEnumerable<SaveResponse>> IDalPrdAnbarGardani.SaveAsync(short DepId, long hashId, IEnumerable<WebPrdAnbarGardani> lst, ENSource source, CancellationToken token) => SaveAsync(DepId, lst, source, token);
        /// <summary>
        /// Returns one SaveResponse per input item, in input order. A failed item gives Success
        /// false with its error message, and a saved one gives the Guid returned by the procedure.
        /// Only exceptions outside the per-item save, such as a failed Open or Commit, roll back
        /// everything and are rethrown.
        /// </summary>
        public async Task<IEnumerable<SaveResponse>> SaveAsync(short DepId, IEnumerable<WebPrdAnbarGardani> lst, ENSource source, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            SqlTransaction tr = null;
            using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
            {

                List<SaveResponse> ret = new List<SaveResponse>();
                try
                {
                    cn.Open();
                    tr = cn.BeginTransaction();
                    foreach (var item in lst)
                    {
                        // Reusing the name "item" for each iteration sets a fresh savepoint. A
                        // later Rollback("item") therefore undoes only the current item's
                        // procedure call and delivery-status row.
                        tr.Save("item");
                        var SaveResult = await SaveAsync(source, 0, Guid.Empty, DepId, item, tr);
                        if (SaveResult.HasError)
                        {
                            // Only this item's work is rolled back to its savepoint; the loop
                            // goes on with the same transaction.
                            tr.Rollback("item");
                            ret.Add(new SaveResponse(0, Guid.Empty, DateTime.Now, false, SaveResult.ErrorMessage, ""));
                        }
                        else
                        {
                            ret.Add(new SaveResponse(0, SaveResult.value, DateTime.Now, true, "Ok", ""));
                        }
                    }
                    // The commit runs even when some items failed. Their work has already been
                    // rolled back to the savepoint, so only successful items persist.
                    tr.Commit();
                    cn.Close();
                }
                catch (Exception ex)
                {
                    // tr is still null when Open or BeginTransaction throws. Any failure of this
                    // rollback is swallowed so the original exception is the one logged and
                    // rethrown.
                    try
                    {
                        tr.Rollback();
                    }
                    catch { }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
                finally
                {
                }
                return ret;
            }
        }

        /// <summary>
        /// Reports failure through the returned HasError and ErrorMessage instead of throwing. The
        /// batch caller depends on that to roll back to the item's savepoint and carry on.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<Guid>> SaveAsync(ENSource source, long hashId, Guid userAccGuid, short depId, WebPrdAnbarGardani item, SqlTransaction tr)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<Guid>();
            try
            {
                // The command is bound to the caller's open connection and transaction. That keeps
                // the save and the delivery-status write inside the same savepoint.
                SqlCommand cmd = new SqlCommand("[sp_Web_PrdAnbarGardani_SaveSerializedData]", tr.Connection, tr) { CommandType = CommandType.StoredProcedure };
                if (item == null)
                    throw new Exception("Item is null");
                // The user guid is replaced only when one is already set and userAccGuid is given;
                // the lookup uses userAccGuid, not item.UserGuid, and falls back to Guid.Empty when
                // no account is found.
                if (item.UserGuid != Guid.Empty && userAccGuid != Guid.Empty)
                    item.UserGuid = (await CLSUserACC.UserAccInstance.LoadDataAsync(depId, userAccGuid))?.Guid ?? Guid.Empty;
               
                cmd.Parameters.AddWithValue("Guid", item.Guid);
                cmd.Parameters.AddWithValue("Modified", item.Modified);
                cmd.Parameters.AddWithValue("DateM", item.DateM);
                cmd.Parameters.AddWithValue("SanadST", item.SanadSt);
                cmd.Parameters.AddWithValue("DateSabt", item.DateSabt);
                cmd.Parameters.AddWithValue("@Number", item.Number);
                cmd.Parameters.AddWithValue("SanadNo", item.SanadNo);
                cmd.Parameters.AddWithValue("SanadSt", item.SanadSt);
                cmd.Parameters.AddWithValue("Source", source);
                cmd.Parameters.AddWithValue("KasrDebitTafsilGuid", item.KasrDebitTafsilGuid);
                cmd.Parameters.AddWithValue("KasrDebitMoeinGuid", item.KasrDebitMoeinGuid);
                cmd.Parameters.AddWithValue("KasrCreditTafsilGuid", item.KasrCreditTafsilGuid);
                cmd.Parameters.AddWithValue("KasrCreditMoeinGuid", item.KasrCreditMoeinGuid);
                cmd.Parameters.AddWithValue("EzafeDebitTafsilGuid", item.EzafeDebitTafsilGuid);
                cmd.Parameters.AddWithValue("EzafeCreditTafsilGuid", item.EzafeCreditTafsilGuid);
                cmd.Parameters.AddWithValue("EzafeDebitMoeinGuid", item.EzafeDebitMoeinGuid);
                cmd.Parameters.AddWithValue("EzafeCreditMoeinGuid", item.EzafeCreditMoeinGuid);
                cmd.Parameters.AddWithValue("Description", item.Description);
                cmd.Parameters.AddWithValue("ISRead", item.ISRead);
                cmd.Parameters.AddWithValue("DepId", depId);
                cmd.Parameters.AddWithValue("SerializedData", item.SerializedData);
                cmd.Parameters.AddWithValue("DeliveryDate", item.DeliveryDate);
                cmd.Parameters.AddWithValue("Status", item.Status);
                cmd.Parameters.AddWithValue("UserGuid", item.UserGuid);
                cmd.Parameters.AddWithValue("HashId", hashId);
                // The procedure's scalar result must be a Guid. Null or another type makes the
                // cast throw, and the catch then marks the item as failed.
                var temp = cmd.ExecuteScalar();
                ret.value = (Guid)temp;
                // Records from the Accounting source get no delivery-status row. Other sources get
                // one tied to the sender hash, which the batch path always passes as 0.
                if (source != ENSource.Accounting)
                {
                    var entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                    {
                        Guid = item.Guid,
                        DepId = depId,
                        SenderHashId = hashId,
                        EntityPart = EntityPart.PrdAnbarGardani
                    };
                    // The delivery-status save uses the same transaction, so it is undone together
                    // with the item when the caller rolls back to the savepoint.
                    ret.AddReturnedValue(CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, tr), default(ReturnedState));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex, "");
                // On failure the caller's item object is changed too: its Guid is cleared to
                // Guid.Empty.
                item.Guid = Guid.Empty;
            }

            return ret;
        }
        /// <summary>
        /// Passing a null read status means no ISRead parameter is sent, and Top is fixed at 1000.
        /// </summary>
        async Task<IEnumerable<WebPrdAnbarGardani>> IDalPrdAnbarGardani.GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            return await GetAllAsync(DepId, null, 1000, cancellationToken);
        }
        /// <summary>
        /// Returns null on cancellation or on any exception, not a partial list. A row whose
        /// LoadData fails is added to the list as null.
        /// </summary>
        public async Task<IEnumerable<WebPrdAnbarGardani>> GetAllAsync(short DepId, ReadStatus? ST, int Top, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<WebPrdAnbarGardani> list = new List<WebPrdAnbarGardani>();
                bool? ReadST = null;
                // Read maps to 1 and UnRead to 0. Null or any other status leaves ReadST null, and
                // the @ISRead parameter is then omitted altogether.
                if (ST == ReadStatus.Read) ReadST = true;
                else if (ST == ReadStatus.UnRead) ReadST = false;


                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                using (var cmd = new SqlCommand("sp_Web_PrdAnbarGardani_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    if (ReadST.HasValue)
                        cmd.Parameters.AddWithValue("@ISRead", ReadST);
                    cmd.Parameters.AddWithValue("@Top", Top);
                    await cn.OpenAsync();
                    using var dr = await cmd.ExecuteReaderAsync();
                    while (await dr.ReadAsync())
                    {
                        // Cancellation is checked once per row read. Rows already collected are
                        // dropped when it fires.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            cn.Close();
                            return null;
                        }

                        var ret = LoadData(dr, DepId);

                        LoadDeliveryData(ret, dr);
                        list.Add(ret);
                    }
                    return list;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Each delivery column is copied only when it is not DBNull, so missing values keep what
        /// LoadData set. For example, DeliveryDate from this column replaces the one loaded earlier
        /// only when present. Exceptions are logged and swallowed, so fields copied before the
        /// failure stay set.
        /// </summary>
        private static void LoadDeliveryData(WebPrdAnbarGardani ret, SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // LoadData returns null for a row it could not build; skipping here avoids a
                // second failure on the same row.
                if (ret == null) return;
                if (dr["DeliveryStatus"] != DBNull.Value)
                    ret.DeliveryStatus = (bool)dr["DeliveryStatus"];
                if (dr["Message"] != DBNull.Value)
                    ret.DeliveryMessage = dr["Message"].ToString();
                if (dr["ShortMessage"] != DBNull.Value)
                    ret.DeliveryShortMessage = dr["ShortMessage"].ToString();
                if (dr["DeliveryID"] != DBNull.Value)
                    ret.DeliveryId = dr["DeliveryID"].ToString().ParseToInt();
                if (dr["DeliveryDate"] != DBNull.Value)
                    ret.DeliveryDate = (DateTime)dr["DeliveryDate"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Deletes by Guid alone, with no department filter. Errors are logged and reported through
        /// the returned info instead of being thrown. Deleting a Guid that does not exist still
        /// succeeds.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(Guid Guid)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                using (SqlCommand cmd = new SqlCommand("delete from Web_PrdAnbarGardani where Guid=@Guid", cn) { CommandType = CommandType.Text })
                {
                    cmd.Parameters.AddWithValue("@Guid", Guid);
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
               
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// Sends the department's accounting connection up to 100 unread records as a save request,
        /// then delivery entries from the last hour as a read response, both at High priority. When
        /// no accounting connection exists for the department, nothing is sent. Errors are only
        /// logged.
        /// </summary>
        public async Task SendNotification(short depId, PacketType Type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var res = await GetAllAsync(depId, ReadStatus.UnRead, 100, default);
                // When GetAllAsync returns null, because of an error or cancellation,
                // receptionList is null as well and is passed on as is.
                var receptionList = res?.ToList();
                var deliveryList = ClsDelivery.DeliveryInstance.GetAll(depId, DateTime.Now.AddHours(-1));
                var cn = ConnectionManager.Instance.GetAccountingConnection(depId);
                cn?.SendPacketAsync(WebPrdAnbarGardani.GenerateSaveRequest(receptionList, 0), Priority.High);
                cn?.SendPacketAsync(WebDelivery.GenerateReadResponse(deliveryList, false), Priority.High);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
            }
        }

        public async Task<WebPrdAnbarGardani> GetAsync(Guid GUID,short DepId)
        {
            return await LoadDataAsync(DepId, GUID);
        }
        /// <summary>
        /// Every caller shares this one instance, so the class keeps no per-call state in fields.
        /// </summary>
        public static CLSPrdAnbarGardani PrdAnbarGardaniInstance
        {
            get
            {
                return NestedPrdAnbarGardani.PrdAnbarGardaniInstance;
            }
        }
        /// <summary>
        /// Holds the single shared instance of the <see cref="CLSPrdAnbarGardani"/> class.
        /// </summary>
        private class NestedPrdAnbarGardani
        {
            /// <summary>
            /// The shared instance
            /// </summary>
            internal static readonly CLSPrdAnbarGardani PrdAnbarGardaniInstance;
            /// <summary>
            /// The explicit static constructor delays creating the instance until the nested class
            /// is first used, which happens through the PrdAnbarGardaniInstance property.
            /// </summary>
            static NestedPrdAnbarGardani()
            {
                PrdAnbarGardaniInstance = new CLSPrdAnbarGardani();
            }
        }
    }
}
