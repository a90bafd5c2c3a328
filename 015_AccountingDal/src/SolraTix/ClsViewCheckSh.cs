/*
 * Syncs ViewCheckSh rows to the server one partition at a time. FetchAndSendAsync waits on the
 * static IsSending flag, then for each partition reads rows through List_Server_ViewCheckShAsync
 * and LoadData. It sends non-empty partitions through the buffer and records a partition as synced
 * after its sync-done packet arrives within twenty minutes. Empty partitions are recorded at once
 * and failed reads (null) are not. Row mapping uses only the reader, with no extra database
 * lookups.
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
    public class ClsViewCheckSh
    {
        static bool _Synced = false;
        static DateTime Last_dic_PrdMicroUpdate = DateTime.Now;
        /// <summary>
        /// Shared by every FetchAndSendAsync call in this class. It is cleared only by the run that
        /// set it, which is tracked through the acquired local.
        /// </summary>
        static bool IsSending = false;



        /// <summary>
        /// Only scheduling happens inside this try. Faults and cancellation raised inside the task
        /// reach the caller when it awaits the returned task.
        /// </summary>
        public static Task<List<WebViewCheckSh>> List_Server_ViewCheckShAsync(short PartitinId, Buffer buffer, string connectionString)
        {
            using (var monitor = new JaegerMonitor("List_Server_ViewCheckShAsync"))
            {
                try
                {
                    return Task.Run(() => List_Server_ViewCheckSh(PartitinId, buffer, connectionString));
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
        /// Returns null on a thread abort or other errors, and rethrows on
        /// cancellation. With no buffer it throws as soon as the first row is read.
        /// </summary>
        static async Task<List<WebViewCheckSh>> List_Server_ViewCheckSh(short partitionId, Buffer buffer, string cn)
        {
            try
            {

                List<WebViewCheckSh> LstViewCheckSh = new List<WebViewCheckSh>();
                using SqlConnection cn0 = new SqlConnection(cn);

                SqlCommand cmd = new SqlCommand("", cn0);
                cn0.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "sp_ViewCheckSh_SelectByPartition";
                cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                using SqlDataReader dr = cmd.ExecuteReader();
                List<Task> lstTasks = new List<Task>();

                while (dr.Read())
                {
                    // Read again on every row, so cancelling the buffer stops a partition mid-read
                    // and the exception reaches FetchAndSendAsync.
                    var token = buffer?.CancellationToken ?? new CancellationToken(true);
                    token.ThrowIfCancellationRequested();


                    // Rows that LoadData cannot map come back null and are dropped without failing
                    // the partition.
                    WebViewCheckSh ViewCheckSh = LoadData(dr);
                    if (ViewCheckSh != null)
                        LstViewCheckSh.Add(ViewCheckSh);


                }
                dr.Close();
                cn0.Close();
                GC.SuppressFinalize(lstTasks);


                return LstViewCheckSh;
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
        /// Columns that are DBNull keep the WebViewCheckSh defaults. Status comes from the column
        /// named Statuse. Unboxing straight to ENCheckSHStatus, int, bool, Guid or DateTime needs
        /// the exact stored type, otherwise it throws, is logged and the row becomes null.
        /// </summary>
        static WebViewCheckSh LoadData(SqlDataReader dr)
        {
            try
            {

                WebViewCheckSh ViewCheckSh = new WebViewCheckSh();
                if (dr["Guid"] != DBNull.Value)
                    ViewCheckSh.Guid = (Guid)dr["Guid"];
                if (dr["Number"] != DBNull.Value)
                    ViewCheckSh.Number = dr["Number"].ToString();
                if (dr["Price"] != DBNull.Value)
                    ViewCheckSh.Price = Utilities.ParseToDecimal(dr["Price"].ToString());
                if (dr["Statuse"] != DBNull.Value)
                    ViewCheckSh.Status = (ENCheckSHStatus)dr["Statuse"];
                if (dr["DateSarresid"] != DBNull.Value)
                    ViewCheckSh.DateSarresid = dr["DateSarresid"].ToString();
                if (dr["BankName"] != DBNull.Value)
                    ViewCheckSh.BankName = dr["BankName"].ToString();
                if (dr["ST"] != DBNull.Value)
                    ViewCheckSh.ST = dr["ST"].ToString();
                if (dr["CustomerFullName"] != DBNull.Value)
                    ViewCheckSh.CustomerFullName = dr["CustomerFullName"].ToString();
                if (dr["PardakhtDate"] != DBNull.Value)
                    ViewCheckSh.PardakhtDate = dr["PardakhtDate"].ToString();
                if (dr["IDSanad"] != DBNull.Value)
                    ViewCheckSh.IDSanad = (int)dr["IDSanad"];
                if (dr["GuidSanad"] != DBNull.Value)
                    ViewCheckSh.GuidSanad = (Guid)dr["GuidSanad"];

                if (dr["Aval2re"] != DBNull.Value)
                    ViewCheckSh.Aval2re = (bool)dr["Aval2re"];
                if (dr["DateSarresidM"] != DBNull.Value)
                    ViewCheckSh.DateSarresidM = (DateTime)dr["DateSarresidM"];
                if (dr["PardakhtDesc"] != DBNull.Value)
                    ViewCheckSh.PardakhtDesc = dr["PardakhtDesc"].ToString();


                return ViewCheckSh;

            }
            catch (Exception x)
            {

                WebErrorLog.ErrorLogInstance.StartLog(x);

                return null;
            }
        }


        /// <summary>
        /// Cancellation is checked before the wait, during it, and after each partition. An error
        /// stops the remaining partitions, but partitions already recorded stay recorded.
        /// </summary>
        public static async Task FetchAndSendAsync(SyncInformation _syncInformation, Buffer buffer, string connectionString, CancellationToken token, bool updateSyncTime)
        {
            using var monitor = new JaegerMonitor(nameof(FetchAndSendAsync));
            bool acquired = false;
            try
            {


                if (token.IsCancellationRequested) return;
                // The first pass checks the flag before any delay. After that the token is checked
                // only after each 100 ms delay, and a flag that stays set ends the wait at i =
                // 991, after about 99.2 seconds, without taking the flag.
                for (int i = 0; i < 1000; i++)
                {

                    if (IsSending == false)
                        break;
                    await Task.Delay(100);
                    if (token.IsCancellationRequested) return;
                    if (i > 990) return;
                  
                    if (token.IsCancellationRequested) return;
                }

                IsSending = true;
                // Marks that this run set IsSending, so the finally block clears the flag only for
                // the run that holds it.
                acquired = true;

                // The token is not checked before the first partition's read. It is checked only
                // after each partition finishes.
                foreach (var Partition in ClsSyncPartition.GetPartitions(EntityPart.ViewCheckSh, connectionString))
                {

                    // Taken before reading, so the recorded sync time is when this partition's
                    // read started.
                    var syncing = DateTime.Now;

                    var lstPrd = await List_Server_ViewCheckShAsync(Partition, buffer, connectionString);
                    // A null list and an empty list both fail this test. The else branch records
                    // only the empty partition, so a failed read is left for a later sync.
                    if (lstPrd?.Count > 0)
                    {
                        // Runs in the background with its result ignored. Success is decided by
                        // the sync-done wait that follows.
                        _ = Task.Run(() => buffer.SendAndWaitForResponse(
                             WebViewCheckSh.GenerateSaveRequest(lstPrd, Partition), token, 20, 2, 10, 10));
                        // 20 * 60 * 1000 = 1,200,000 ms, which is twenty minutes. A false result
                        // leaves the partition unrecorded.
                        if (await new WaitForSaveResponse(Partition, 20 * 60 * 1000, buffer, token).WaitForViewCheckShSyncDonePacket(buffer.ContextHolder))
                        {
                            ClsSyncPartition.Save(Partition, EntityPart.ViewCheckSh, syncing, connectionString, updateSyncTime);
                        }


                    }
                    else if (lstPrd != null) ClsSyncPartition.Save(Partition, EntityPart.ViewCheckSh, syncing, connectionString, updateSyncTime);
            
                    if (token.IsCancellationRequested) return;




                }
                if (token.IsCancellationRequested) return;
            }
            catch (ThreadAbortException) { }
            catch (Exception x)
            {

                // Logged and swallowed, so callers see normal completion even when partitions were
                // skipped.
                WebErrorLog.ErrorLogInstance.StartLog(x);

            }
            finally
            {
                monitor?.Dispose();
                // A run that gave up waiting never set the flag, so it leaves the holder's flag in
                // place.
                if (acquired) IsSending = false;
            }
        }

        /// <summary>
        /// Sets the class-wide _Synced flag and completes synchronously.
        /// </summary>
        static async Task ViewCheckShInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            _Synced = true;

        }
    }
}
