/*
 * Sends the Visit rows changed since the last sync to a remote buffer, and writes completion flags
 * received back into the Visit table. FetchAndSend starts FetchAndSend_ on the thread pool.
 * FetchAndSend_ reads the visits modified on or after the stored sync date through
 * list_Server_Visit, which first runs FixDataBase to fill in missing Guid and Modified values. It
 * then sends them as one save request through buffer.SendAndWaitForResponse. Save goes the other
 * way: it applies VisitIsCompleted values matched by Guid and returns one WebDelivery for each
 * visit, recording whether that update succeeded. The static _Synced flag is shared by all callers
 * and is set by VisitInstance_OnSaveResponse.
 */
using ClientHub;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.AssistanceClasses;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;

namespace SolraTix
{
    public class ClsTourVisit
    {
        private static bool _Synced;

        /// <summary>
        /// Returns the visits whose Modified is on or after date. Cancellation is rethrown to the
        /// caller, a thread abort returns null, and any other error is logged and returns an empty
        /// list, so callers must handle both null and empty results.
        /// </summary>
        public static List<WebVisit> list_Server_Visit(DateTime date, CancellationToken token, string connectionString)
        {
            try
            {
                // Runs first so that every row has a Guid and rows with a NULL Modified get the
                // current time. Those rows are then on or after any earlier date and are included
                // in this read.
                FixDataBase(connectionString);
                var lst = new List<WebVisit>();
                using SqlConnection con = new SqlConnection(connectionString);
                using (SqlCommand cmd = new SqlCommand($"Select * From Visit where Modified>=@Date", con))
                {

                    cmd.Parameters.AddWithValue("@Date", date);
                    con.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Checked once for each row. The OperationCanceledException it throws
                            // is rethrown by the catch below, so a cancellation reaches the caller
                            // instead of producing a partial list.
                            token.ThrowIfCancellationRequested();
                            var item = new WebVisit();
                            if (dr["DateM"] != DBNull.Value)
                            {
                                item.ScheduledDate = (DateTime)dr["DateM"];
                            }

                            if (dr["CreateDate"] != DBNull.Value)
                            {
                                item.CreationdDate = (DateTime)dr["CreateDate"];
                            }

                            if (dr["Desc"] != DBNull.Value)
                            {
                                item.Description = dr["Desc"].ToString();
                            }

                            if (dr["VisitNo"] != DBNull.Value)
                            {
                                // The unboxing cast requires VisitNo to be a SQL int. Any other
                                // type goes to the general catch, and the whole read returns an
                                // empty list.
                                item.VisitNo = (int)dr["VisitNo"];
                            }

                            if (dr["Guid"] != DBNull.Value)
                            {
                                item.Guid = (Guid)dr["Guid"];
                            }

                            if (dr["StartDate"] != DBNull.Value)
                            {
                                item.StartDate = (DateTime)dr["StartDate"];
                            }


                            lst.Add(item);
                        }

                        dr.Close();
                        con.Close();

                        return lst;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return new List<WebVisit>();
            }
        }


        /// <summary>
        /// One UPDATE command is reused for every visit. Each visit gets its own WebDelivery:
        /// DeliveryStatus is true when ExecuteNonQuery did not throw, and false with the exception
        /// message when it did. The number of affected rows is not checked, so a Guid that matches
        /// no row still counts as delivered. If opening the connection fails, the error is logged
        /// and the deliveries built so far are returned, which may be none.
        /// </summary>
        internal static async Task<List<WebDelivery>> Save(List<WebVisit> lst, string connectionString)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(Save), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTourVisit.cs", 60000);

            var lstDelivery = new List<WebDelivery>();
            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand($"Update [dbo].[Visit] set [VisitIscompleted]=@VisitIscompleted Where Guid =@Guid", con)
                    {
                        CommandType = CommandType.Text
                    })
                    {
                        con.Open();
                        foreach (WebVisit visit in lst)
                        {
                            try
                            {
                                // Clear is required because the command is reused. Without it, the
                                // second visit would add duplicate @VisitIscompleted and @Guid
                                // parameters and the update would throw.
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@VisitIscompleted", visit.VisitIsCompleted);
                                cmd.Parameters.AddWithValue("@Guid", visit.Guid);
                                cmd.ExecuteNonQuery();
                                WebDelivery del = new WebDelivery
                                {
                                    Guid = visit.Guid,
                                    Message = "",
                                    DeliveryStatus = true,
                                    DeliveryDate = DateTime.Now,
                                    ShortMessage = "",
                                    Part = EntityPart.Visit

                                };
                                lstDelivery.Add(del);
                            }
                            catch (Exception ex)
                            {
                                WebErrorLog.ErrorLogInstance.StartLog(ex);

                                WebDelivery del = new WebDelivery
                                {
                                    Guid = visit.Guid,
                                    Message = ex.Message,
                                    DeliveryStatus = false,
                                    DeliveryDate = DateTime.Now,
                                    ShortMessage = ex.Message,
                                    Part = EntityPart.Visit

                                };
                                lstDelivery.Add(del);
                            }
                        }

                        con.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return lstDelivery;
        }

        /// <summary>
        /// Runs two UPDATE statements over one connection. Errors are only logged, so
        /// list_Server_Visit goes on to read the table even if this repair failed.
        /// </summary>
        private static void FixDataBase(string connectionString)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(FixDataBase), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTourVisit.cs", 60000);

            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("", con))
                    {
                        // Gives a new NEWID() Guid to rows whose guid is NULL or the empty Guid.
                        // Save and the sync messages identify visits by Guid, so the rows need
                        // one.
                        cmd.CommandText =
                            "update[Visit] set[guid] = NEWID() where isnull([guid],'00000000-0000-0000-0000-000000000000')= '00000000-0000-0000-0000-000000000000'";
                        cmd.CommandType = CommandType.Text;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        // Sets Modified to the current time on rows where it is NULL, so that the
                        // Modified>=@Date filter can select them.
                        cmd.CommandText =
                            "update [Visit] set [Modified]=getdate() where isnull([Modified],getdate())=getdate()";
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns the Task created by Task.Run as soon as it is scheduled. Errors inside
        /// FetchAndSend_ are handled there, so the catches here only cover starting the task, and
        /// Task.CompletedTask is returned only if Task.Run itself throws. The monitor declared here
        /// is disposed when this method returns, not when the task finishes.
        /// </summary>
        public static Task FetchAndSend(SyncInformation _syncInformation, ClientHub.Buffer buffer, CancellationToken token, string connectionString, bool updateSyncTime)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(FetchAndSend), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTourVisit.cs", 60000);

            try
            {
                return Task.Run(() => FetchAndSend_(_syncInformation, buffer, token, connectionString, updateSyncTime));
            }
            catch (OperationCanceledException)
            {
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        async public static Task FetchAndSend_(SyncInformation _syncInformation, ClientHub.Buffer buffer, CancellationToken token, string connectionString, bool updateSyncTime)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(FetchAndSend_), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsTourVisit.cs", 60000);

            try
            {
                // A null buffer counts as cancelled because of ?? true. This early return is also
                // what keeps the later buffer.SendAndWaitForResponse call from running on a null
                // buffer.
                if (buffer?.CancellationToken.IsCancellationRequested ?? true)
                {
                    return;
                }

                // _syncInformation.Visit supplies the sync date. Only visits with Modified on or
                // after it are fetched.
                List<WebVisit> lst = list_Server_Visit(_syncInformation.Visit, token, connectionString);
                // The buffer is checked again after the database read because that read can take a
                // while and the buffer may have been cancelled in the meantime.
                if (buffer?.CancellationToken.IsCancellationRequested ?? true)
                {
                    return;
                }

                // A null result (after a thread abort) and an empty list both skip the send.
                if (lst?.Count > 0)
               {
                   if (token.IsCancellationRequested)
                   {
                       return;
                   }

                   // The whole list goes out as one request with partition 1. A success message is
                   // shown only when the response has no error. A failed response is not logged or
                   // retried here.
                   if ((await buffer.SendAndWaitForResponse(
                           WebVisit.GenerateSaveRequest(lst, 1),
                           token, 20)).HasError == false)
                   {
                       MessageDisplay.MessageDisplayInstance.SetMessage($"FetchAndSend (WebVisit) Partition:{1}:Send  With Lst.Count={lst.Count}");
                   }
               }

               lst = null;
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sets _Synced to true on every save response, whatever the arguments are. The method
        /// contains no await, so it completes synchronously.
        /// </summary>
        private static async Task VisitInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            _Synced = true;
        }
    }
}
