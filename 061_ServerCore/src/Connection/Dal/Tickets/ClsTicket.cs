/*
 * Provides a single shared ticket handler that filters ticket lists by connection role and replays
 * undelivered tickets for a department. Sync2Client answers a sync request and then, whether or
 * not it fails, queues a sync-done response on a background task. The methods share no instance
 * state. Data comes from the static aggregate that the assistance-layer initializer holds.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal.Tickets
{
    public class ClsTicket : IEntity<WebTicket>
    {



        #region Instances

        ClsTicket()
        {

        }


        /// <summary>
        /// Nesting the field in its own class delays building the single instance until
        /// TicketInstance is first read, and the runtime's type initialization makes that creation
        /// happen only once.
        /// </summary>
        class NestedTicket
        {
            internal static readonly ClsTicket TicketInstance = new ClsTicket();

        }

        static public ClsTicket TicketInstance => NestedTicket.TicketInstance;

        #endregion

        /// <summary>
        /// Builds no payload. The result is a fresh ReturnedSaveFuncInfo, which gains an entry only
        /// when an exception is caught.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
           
            using var monitor = new JaegerMonitor(nameof(Sync2Client), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Tickets\\ClsTicket.cs");

            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            

            try
            {
             
                // Logs a fixed message only once the clock passes a hard-coded year and month.
                // Either way the method's result is the same.
                if (DateTime.Now.Year > 2025)
                {
                    if (DateTime.Now.Month > 10)
                    {
                        WebErrorLog.Instance.StartLog("یادت باشه پیاده کنی.");
                    }
                }



                // Returning here still runs the finally block, so the sync-done response is queued
                // on success as well as after a caught exception.
                return returnedSaveFuncInfo;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

                returnedSaveFuncInfo.AddReturnedValue(ex);

            }
            finally
            {



               // Not awaited: Sync2Client returns without waiting for the response to be sent, and
               // faults inside it do not reach this method. A null connection falls back to a
               // default token, which cannot be cancelled.
               Task.Run(()=>ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection));
                

            }


            return returnedSaveFuncInfo;
           
        }
    
        /// <summary>
        /// Null means "no access". A non-accounting connection gets null. Otherwise the input is
        /// copied into a new list, and a null list stays null. A null connection throws inside the
        /// try block, is logged, and also yields null.
        /// </summary>
        public Task<List<WebTicket>?> ApplyAccessAsync(IEnumerable<WebTicket> lst, IClsConnectionData connection)
        {
            using var monitor = new JaegerMonitor(nameof(ApplyAccessAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Tickets\\ClsTicket.cs");

            try
            {
                if (!connection.IsAccountingFamily)
                {
                    return Task.FromResult<List<WebTicket>?>(null);
                }



                return Task.FromResult(lst?.ToList());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return Task.FromResult<List<WebTicket>?>(null);

            }

        }




        internal async Task TicketInstance_OnSaveRequest(object? sender, ConnectionEventArgs<WebTicket> e)
        {
            using var monitor = new JaegerMonitor(nameof(TicketInstance_OnSaveRequest), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Tickets\\ClsTicket.cs");

        }


        /// <summary>
        /// Fetches the department's not-yet-sent WebTicket delivery records and loads them one at a
        /// time, in order. Cancellation is checked after the fetch and before each load, so a
        /// cancelled connection stops between items rather than in the middle of one.
        /// </summary>
        public async Task SendNotDeliveredAsync(ClsConnectionData connection, string ConnectionUniqueId)
        {

            using var monitor = new JaegerMonitor(nameof(SendNotDeliveredAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Tickets\\ClsTicket.cs");
            try
            {
                var res = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebTicket, connection.cancellationToken);

                if (connection.cancellationToken.IsCancellationRequested)
                    return;

                // Both a null result and an empty result end the method without loading anything.
                if (res == null || res.Count <= 0)
                    return;

                foreach (var item in res)
                {
                    if (connection.cancellationToken.IsCancellationRequested)
                        return;
                    await Server.Core.Assistance.Initializer.Dal.Ticket.LoadDataAsync(item);
                }
                return;
            }
            catch (OperationCanceledException ex)
            {

                // Cancellation thrown by the fetch or a load is treated as a normal stop and is
                // not logged. Other exceptions are logged at the next catch.
                return;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return;
            }


           
        }

    }
}
