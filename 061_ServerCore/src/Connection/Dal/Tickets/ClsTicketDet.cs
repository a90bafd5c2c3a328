/*
 * Handles ticket detail records through one shared instance, following the same pattern as the
 * ticket handler. Access filtering returns a copy of the list only for accounting-family
 * connections. Undelivered detail records for a department are fetched and loaded one at a time,
 * stopping early on cancellation. Sync2Client returns a result object and always queues a
 * sync-done response on a background task, whether or not it fails.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal.Tickets
{
    public class ClsTicketDet : IEntity<WebTicketDet>
    {

        /// <summary>
        /// A non-accounting connection, a null connection (the exception is caught and logged) and
        /// a null list all produce null. An accounting connection gets a new list with the same
        /// items in the same order.
        /// </summary>
        public Task<List<WebTicketDet>?> ApplyAccessAsync(IEnumerable<WebTicketDet> lst, IClsConnectionData connection)
        {

            using var monitor = new JaegerMonitor(nameof(ApplyAccessAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Tickets\\ClsTicketDet.cs");
            try
            {
                if (!connection.IsAccountingFamily)
                {
                    return Task.FromResult<List<WebTicketDet>?>(null);
                }

               
                return Task.FromResult(lst?.ToList());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return Task.FromResult<List<WebTicketDet>?>(null);

            }

        }
        /// <summary>
        /// Unlike the ticket version, this method records a cancellation in the returned info
        /// without logging it. Any other exception is both logged and recorded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
           

            using var monitor = new JaegerMonitor(nameof(Sync2Client), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Tickets\\ClsTicketDet.cs");
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();

            try
            {
              
                // Writes the fixed log message only after a hard-coded year and month have passed.
                // The return value does not depend on this check.
                if (DateTime.Now.Year > 2025)
                {
                    if (DateTime.Now.Month > 10)
                        WebErrorLog.Instance.StartLog("یادت باشه پیاده کنی.");
                }



                // The finally block still runs after this return, so every path out of the try
                // block queues the sync-done response.
                return returnedSaveFuncInfo;

            }
            catch (OperationCanceledException ex)
            {
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

                returnedSaveFuncInfo.AddReturnedValue(ex);

            }
            finally
            {

              
                
                     // Fire-and-forget: the caller's result is returned before this send
                     // completes, and its exceptions are not observed here. A null connection
                     // passes a default token.
                     Task.Run(()=>ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default,connection));

                

            }


            return returnedSaveFuncInfo;
           

        }


        private ClsTicketDet()
        {

        }

        #region Instances

        /// <summary>
        /// The nested holder delays creating the private-constructor instance until
        /// TicketDetInstance is first read, and the runtime guarantees one creation.
        /// </summary>
        class NestedTicketDet
        {
            internal static readonly ClsTicketDet TicketDetInstance = new ClsTicketDet();

        }

        static public ClsTicketDet TicketDetInstance => NestedTicketDet.TicketDetInstance;

        #endregion

        #region Functions

        internal async Task TicketDetInstance_OnSaveRequest(object? sender, ConnectionEventArgs<WebTicketDet> e)
        {      
        }

        internal async Task TicketDetInstance_OnDeliverdRequest(object arg1, ConnectionEventArgs<Guid> e)
        {         
        }


        private async void SendToOthers(List<WebTicketDet> ticketDets, short depId, long hashId, StringBuilder? sb = null)
        {
          
        }


        internal async Task TicketDetInstance_OnSeenRequest(object? sender, ConnectionEventArgs<WebTicketDet> e)
        {
          
        }


        /// <summary>
        /// Reads the not-sent WebTicketDet records for the connection's department and awaits each
        /// load before starting the next.
        /// </summary>
        public async Task SendNotDeliveredAsync(ClsConnectionData connection, string ConnectionUniqueId)
        {

            using var monitor = new JaegerMonitor(nameof(SendNotDeliveredAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\Server.Core\\Connection\\Dal\\Tickets\\ClsTicketDet.cs");
            try
            {
                var res = await Server.Core.Assistance.Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebTicketDet, connection.cancellationToken);

                if (connection.cancellationToken.IsCancellationRequested)
                    return;

                // A null or empty result ends the method quietly without loading anything.
                if (res == null || res.Count <= 0)
                    return;

                foreach (var item in res)
                {
                    // Checked before every item, so a cancellation stops the loop before the next
                    // load begins.
                    if (connection.cancellationToken.IsCancellationRequested)
                        return;
                    await Server.Core.Assistance.Initializer.Dal.TicketDet.LoadDataAsync(item);
                }
                return;
            }
            catch (OperationCanceledException ex)
            {

                // Cancellation is swallowed without logging. The next catch logs every other
                // exception, and the method never rethrows.
                return;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return;
            }

          
        }

        #endregion
    }
}
