/*
 * Syncs ViewCheckM rows to the server one partition at a time. FetchAndSendAsync is the entry
 * point: it waits on the static IsSending flag, reads each partition through
 * List_Server_ViewCheckMAsync and LoadData, sends non-empty partitions through the buffer, and
 * records a partition as synced only once a sync-done packet arrives within twenty minutes. An
 * empty partition is recorded as synced at once. A null read result, from an error or thread
 * abort, leaves the partition unrecorded. Cancellation comes both from the caller's token and from
 * the buffer's own token, which is checked on every row.
 */
using JallaLio;
using ClientHub;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Buffer = ClientHub.Buffer;

namespace SolraTix
{
    public class ClsViewCheckM
    {
        static bool _Synced = false;
        static DateTime Last_dic_PrdMicroUpdate = DateTime.Now;
        /// <summary>
        /// Shared by every FetchAndSendAsync call in the process. It is set only by a run that got
        /// past the wait loop, and only that run clears it in its finally block.
        /// </summary>
        static bool IsSending = false;



        /// <summary>
        /// The try covers only scheduling the task. Exceptions inside the task, including rethrown
        /// cancellation, surface when FetchAndSendAsync awaits it, not in these catch blocks, and
        /// the monitor is disposed as soon as the task is scheduled.
        /// </summary>
        public static Task<List<WebViewCheckM>> List_Server_ViewCheckMAsync(short PartitinId, Buffer buffer, string connectionString)
        {
            using (var monitor = new JaegerMonitor("List_Server_ViewCheckMAsync"))
            {
                try
                {
                    return Task.Run(() => List_Server_ViewCheckM(PartitinId, buffer, connectionString));
                }
                catch (OperationCanceledException)
                {
                    throw; // let the caller (FetchAndSendAsync) know it was cancelled
                }
                catch (ThreadAbortException)
                {
                    throw; // also propagate thread aborts
                }
                catch (Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x);

                    return null;
                }
            }

        }


        /// <summary>
        /// Returns the rows of one partition. On cancellation it rethrows, and on a thread abort or
        /// any other error it returns null, which FetchAndSendAsync does not save as synced.
        /// </summary>
        static async Task<List<WebViewCheckM>> List_Server_ViewCheckM(short partitionId, Buffer buffer, string connectionString)
        {
            try
            {

                List<WebViewCheckM> LstViewCheckM = new List<WebViewCheckM>();
                using SqlConnection cn = new SqlConnection(connectionString);

                SqlCommand cmd = new SqlCommand("", cn);
                cn.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "sp_ViewCheckM_SelectByPartition";
                cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                using SqlDataReader dr = cmd.ExecuteReader();
                List<Task> lstTasks = new List<Task>();

                while (dr.Read())
                {
                    // Read again on every row, so cancelling the buffer in the middle of a
                    // partition stops the read. With no buffer an already cancelled token is used,
                    // but an empty result set still returns an empty list.
                    var token = buffer?.CancellationToken ?? new CancellationToken(true);
                    token.ThrowIfCancellationRequested();


                    // A row that LoadData cannot map comes back null and is skipped, so one bad
                    // row drops only itself and the partition can still be recorded as synced.
                    WebViewCheckM ViewCheckM = LoadData(dr, connectionString);
                    if (ViewCheckM != null)
                        LstViewCheckM.Add(ViewCheckM);


                }
                dr.Close();
                cn.Close();
                GC.SuppressFinalize(lstTasks);


                return LstViewCheckM;
            }
            catch (OperationCanceledException)
            {
                throw; // let the caller (FetchAndSendAsync) know it was cancelled
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception x)
            {
                WebErrorLog.ErrorLogInstance.StartLog(x);

                return null;
            }
        }

        /// <summary>
        /// Copies each column only when it is not DBNull, so missing values keep the WebViewCheckM
        /// defaults. Price and PoshtNomreh are parsed from their string form, while the other typed
        /// columns are unboxed directly, so a column of another type throws, is logged and turns
        /// the row into null.
        /// </summary>
        static WebViewCheckM LoadData(SqlDataReader dr, string connectionString)
        {
            try
            {

                WebViewCheckM ViewCheckM = new WebViewCheckM();
                if (dr["Guid"] != DBNull.Value)
                    ViewCheckM.Guid = (Guid)dr["Guid"];
                if (dr["BankName"] != DBNull.Value)
                    ViewCheckM.BankName = dr["BankName"].ToString();
                if (dr["Price"] != DBNull.Value)
                    ViewCheckM.Price = Utilities.ParseToDecimal(dr["Price"].ToString());
                if (dr["Status"] != DBNull.Value)
                    ViewCheckM.Status = (ENUMCheck)dr["Status"];
                if (dr["STName"] != DBNull.Value)
                    ViewCheckM.STName = dr["STName"].ToString();

                if (dr["DateSanad"] != DBNull.Value)
                    ViewCheckM.DateSanad = dr["DateSanad"].ToString();
                if (dr["DateSanadM"] != DBNull.Value)
                    ViewCheckM.DateCheckM = (DateTime)dr["DateSanadM"];
                if (dr["DateCheck"] != DBNull.Value)
                    ViewCheckM.DateCheck = dr["DateCheck"].ToString();
                if (dr["DateCheckM"] != DBNull.Value)
                    ViewCheckM.DateCheckM = (DateTime)dr["DateCheckM"];
                if (dr["DateBargashtORVosol"] != DBNull.Value)
                    ViewCheckM.DateBargashtORVosol = dr["DateBargashtORVosol"].ToString();
                if (dr["DateBargashtORVosolM"] != DBNull.Value)
                    ViewCheckM.DateBargashtORVosolM = (DateTime)dr["DateBargashtORVosolM"];
                if (dr["DateToPlace"] != DBNull.Value)
                    ViewCheckM.DateToPlace = dr["DateToPlace"].ToString();

                if (dr["Place"] != DBNull.Value)
                    ViewCheckM.Place = dr["Place"].ToString();

                if (dr["Description"] != DBNull.Value)
                    ViewCheckM.Description = dr["Description"].ToString();
                if (dr["Number"] != DBNull.Value)
                    ViewCheckM.Number = dr["Number"].ToString();
                if (dr["IDSanad"] != DBNull.Value)
                    ViewCheckM.IDSanad = (int)dr["IDSanad"];
                if (dr["GuidSanad"] != DBNull.Value)
                    ViewCheckM.GuidSanad = (Guid)dr["GuidSanad"];

                if (dr["Personal"] != DBNull.Value)
                    ViewCheckM.Personal = (bool)dr["Personal"];
                if (dr["HesabNum"] != DBNull.Value)
                    ViewCheckM.HesabNum = dr["HesabNum"].ToString();
                if (dr["CustomerFullName"] != DBNull.Value)
                    ViewCheckM.CustomerFullName = dr["CustomerFullName"].ToString();

                if (dr["Aval2re"] != DBNull.Value)
                    ViewCheckM.Aval2re = (bool)dr["Aval2re"];
                if (dr["PoshtNomreh"] != DBNull.Value)
                    ViewCheckM.PoshtNomreh = Utilities.ParseToLong(dr["PoshtNomreh"].ToString());
                if (dr["VisitorGuid"] != DBNull.Value)
                    ViewCheckM.VisitorGuid = (Guid)dr["VisitorGuid"];
                if (dr["PardakhtId"] != DBNull.Value)
                    ViewCheckM.PardakhtId = (int)dr["PardakhtId"];
                // A PardakhtId of 0, including one left at 0 by DBNull, skips the lookup. Any
                // other value costs one ClsPardakht.IdToGuid call per row on the same connection
                // string.
                if (ViewCheckM.PardakhtId != 0)
                {
                    ViewCheckM.PardakhtGuid = ClsPardakht.IdToGuid(ViewCheckM.PardakhtId, connectionString);
                }


                return ViewCheckM;

            }
            catch (Exception x)
            {
                WebErrorLog.ErrorLogInstance.StartLog(x);

                return null;
            }
        }


        public static async Task FetchAndSendAsync(SyncInformation _syncInformation, Buffer buffer, string connectionString, CancellationToken token, bool updateSyncTime)
        {
            using var monitor = new JaegerMonitor(nameof(FetchAndSendAsync));
            bool ownsSending = false;
            try
            {


                if (token.IsCancellationRequested) return;
                // Polls IsSending every 100 ms. When the flag stays set, the check at i = 991 ends
                // the wait after 992 delays, about 99.2 seconds.
                for (int i = 0; i < 1000; i++)
                {
                    if (token.IsCancellationRequested) return;
                    if (IsSending == false)
                        break;
                    await Task.Delay(100);
                    if (token.IsCancellationRequested) return;
                    // Returns before IsSending is set, so the finally block below leaves it to
                    // the run that holds it.
                    if (i > 990) return;
                }

                if (token.IsCancellationRequested) return;
                IsSending = true;
                ownsSending = true;

                foreach (var Partition in ClsSyncPartition.GetPartitions(EntityPart.ViewCheckM, connectionString))
                {
                    if (token.IsCancellationRequested) return;
                    // Taken before the rows are read, so the time recorded for the partition is
                    // when its read began, not when the server confirmed it.
                    var syncing = DateTime.Now;

                    var lstPrd = await List_Server_ViewCheckMAsync(Partition, buffer, connectionString);
                    // A null list and an empty list both fail this test, and the else branch tells
                    // them apart: an empty partition is recorded as synced, but a null from a
                    // failed read is not.
                    if (lstPrd?.Count > 0)
                    {
                        // The send runs in the background and its result is never awaited. Whether
                        // the partition counts as synced depends only on the sync-done wait below.
                        _ = Task.Run(() => buffer.SendAndWaitForResponse(
                               WebViewCheckM.GenerateSaveRequest(lstPrd, Partition), token, 20, 2, 10, 10));
                        // 20 * 60 * 1000 = 1,200,000 ms, which is twenty minutes. If the wait
                        // returns false, the partition is left unrecorded.
                        if (await new WaitForSaveResponse(Partition, 20 * 60 * 1000, buffer, token).WaitForViewCheckMSyncDonePacket(buffer.ContextHolder))
                        {
                            ClsSyncPartition.Save(Partition, EntityPart.ViewCheckM, syncing, connectionString, updateSyncTime);
                        }



                    }
                    else if (lstPrd != null) ClsSyncPartition.Save(Partition, EntityPart.ViewCheckM, syncing, connectionString, updateSyncTime);
                    if (token.IsCancellationRequested) return;




                }
            }
            catch (ThreadAbortException) { }
            catch (Exception x)
            {
                // Errors are logged and not rethrown, so the caller sees the run finish normally.
                WebErrorLog.ErrorLogInstance.StartLog(x);

            }
            finally
            {
                monitor?.Dispose();
                // Once this run holds the flag, it is cleared even on an early cancellation
                // return, so the next call is not blocked.
                if (ownsSending)
                    IsSending = false;
            }
        }

        /// <summary>
        /// Sets the class-wide _Synced flag and awaits nothing, so the returned task is already
        /// complete.
        /// </summary>
        static async Task ViewCheckMInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {

            _Synced = true;

        }
    }
}
