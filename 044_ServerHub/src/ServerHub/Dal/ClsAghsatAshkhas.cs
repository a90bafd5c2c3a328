/*
 * Saves installment records (AghsatAshkhas) that arrive from a connection, replies with the save
 * results, and passes the records to the department's accounting connection and to the
 * department's other connections. It can also resend, one at a time, the records still marked as
 * not sent to a given connection. A single shared instance is created on first use through a
 * nested holder class. Two static dictionaries keyed by department id are shared by all callers:
 * one holds the time of the last UpdateDictionary call and the other a flag that
 * SendNotDeliveredAsync sets.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core;
using Server.Core.Connection;
using ServerHub.Connection;

namespace ServerHub.Dal
{
    public partial class ClsAghsatAshkhas : IEntity<WebAghsatAshkhas>
    {
        /// <summary>
        /// UpdateDictionary overwrites this entry with the current time by removing the old value
        /// and then adding the new one.
        /// </summary>
        private readonly static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// SendNotDeliveredAsync sets this to false for a department when no undelivered records
        /// are found.
        /// </summary>
        private readonly static ConcurrentDictionary<short, bool> dic_IsNewAghsatAshkhasExistsFromClient = new ConcurrentDictionary<short, bool>();
        /// <summary>
        /// Callers cannot create instances; they must use AghsatAshkhasInstance.
        /// </summary>
        private ClsAghsatAshkhas() { }

        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

      

        /// <summary>
        /// Connections in the accounting family get the list unchanged; every other connection gets
        /// null. The broadcast in the save handler and the sync code both rely on this result.
        /// </summary>
        public async Task<IEnumerable<WebAghsatAshkhas>> ApplyAccessAsync(IEnumerable<WebAghsatAshkhas> lst
            , IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily) return null;//اگر کلاینت حسابداری نباشد نباید تغییرات توزیع را دریافت کند

            return lst;
        }

        /// <summary>
        /// This token-based overload does no filtering.
        /// </summary>
        public async Task<IEnumerable<WebAghsatAshkhas>> ApplyAccessAsync(IEnumerable<WebAghsatAshkhas> lst
            , Guid token) => lst;



        /// <summary>
        /// The static field is initialized only when the nested type is first used, so the instance
        /// is created on first access.
        /// </summary>
        private class NestedAghsatAshkhas
        {
            internal static readonly ClsAghsatAshkhas AghsatAshkhasInstance = new ClsAghsatAshkhas();
        }
        public static ClsAghsatAshkhas AghsatAshkhasInstance => NestedAghsatAshkhas.AghsatAshkhasInstance;

        /// <summary>
        /// The handler follows these steps in order: check the connection, save, reply to the
        /// sender, forward to the accounting connection, then broadcast to the department's other
        /// connections.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> AghsatAshkhasInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebAghsatAshkhas> e)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor($"{nameof(AghsatAshkhasInstance_OnSaveRequest)}");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            {
                IEnumerable<PacketParser.EventArgs.SaveResponse> response = null;
                try
                {
                    // The packet is marked as processed before any check, so even rejected
                    // requests count as handled.
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.AghsatAshkhasSave, 1, true);
                    // A request from a cancelled or disposed connection gets an error result and
                    // is neither saved nor answered.
                    if (e?.Connection == null || e.Connection.IsDisposed || e?.Connection?.cancellationToken.IsCancellationRequested == true) return ret.AddErrorTokenIsCancelled();
                    if (e?.ConnectionData.Count <= 0) return ret;//نباید پیغام تاییدی به جایی ارسال شود
                    response = new System.Collections.Generic.List<PacketParser.EventArgs.SaveResponse>();
                    bool saveResult = true;
                    try
                    {
                        // The token comes from the connection looked up by unique id. Each
                        // response is stamped with the request's partition id so the reply matches
                        // the incoming packet.
                        response = await Initializer.Dal.AghsatAshkhas.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, e.Connection.Source, ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        foreach (PacketParser.EventArgs.SaveResponse item in response)
                            item.PartitionId = e.PartitionId;
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancellation is not handled here. The outer catch still logs it and
                        // sends a failure response.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                        // When SaveAsync throws before assigning, response is still the empty
                        // list, so the reply has one failed status.
                        response = response.Append(new PacketParser.EventArgs.SaveResponse { SaveResultStatus = false });
                        saveResult = false;
                    }
                    {
                        // The save response is sent only when PacketManager returns true for this
                        // part, total-parts count, reference id and save result.
                        if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, saveResult))
                        {
                            var con = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                            if (con != null) await con.SendPacketAsync(PacketParser.Entities.WebAghsatAshkhas.GenerateSaveResponse(response), Priority.High);
                        }
                    }
                    {
                        // Saves that came from the accounting hub are not forwarded back to it.
                        if (e?.Connection?.Source != ENSource.AccountingHub && e.ConnectionData?.Count > 0)
                        {
                            var con = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                            if (con != null)
                                con.SendPacketAsync(PacketParser.Entities.WebAghsatAshkhas.GenerateSaveRequest(e.ConnectionData,0), Priority.Normal);
                        }

                    }
                    {
                        if (e.ConnectionData?.Count > 0)
                        {
                            // Recipients are the department's connections, leaving out any that
                            // share the sender's HashId and any from the accounting hub.
                            var lstConnectionData = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p?.HashId != e.Connection.HashId).Where(p => p?.Source != ENSource.AccountingHub)?.ToList();
                            if (lstConnectionData!=null)
                            {
                                foreach (ClsConnectionData item in lstConnectionData)
                                {
                                    // The Guid condition skips only the connection that sent the
                                    // save.
                                    if (item == null || item.IsDisposed || e.ConnectionUniqueId == item.Guid) continue;

                                    var con = item;
                                    // Each recipient gets the records filtered for that
                                    // recipient's access.
                                    var lst = await ApplyAccessAsync(e.ConnectionData, item);
                                    con.SendPacketAsync(PacketParser.Entities.WebAghsatAshkhas.GenerateReadResponse(lst, 0,false), Priority.Normal);
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // On any failure the sender gets a single failed status, and PacketManager is
                    // told that this part failed.
                    ret.AddReturnedValue(ex);
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    response = new System.Collections.Generic.List<PacketParser.EventArgs.SaveResponse>
                                {
                             new PacketParser.EventArgs.SaveResponse { SaveResultStatus = false }
                                };
                    PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                    var con = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    if (con == null) return ret;
                    con.SendPacketAsync(PacketParser.Entities.WebAghsatAshkhas.GenerateSaveResponse(response), Priority.High);

                }
                return ret;
            }
        }


        /// <summary>
        /// The records come from the delivery-status table for this department. Each is sent to the
        /// connection as a separate save request with partition 0.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor($"{nameof(SendNotDeliveredAsync)}");
            {
                try
                {
                    List<Guid> lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,EntityPart.AghsatAshkhas, connection.cancellationToken);

                    connection.cancellationToken.ThrowIfCancellationRequested();
                    // An empty result clears the "new records from client" flag for the department
                    // and reports that there is nothing to send.
                    if (lst == null || !lst.Any())
                    {
                        dic_IsNewAghsatAshkhasExistsFromClient.TryRemove(connection.DepId, out _);
                        dic_IsNewAghsatAshkhasExistsFromClient.TryAdd(connection.DepId, false);
                        return ret.AddInformation("اقساط دریافتنی از شخاص برای ارسال به حسابداری موجود نیست.");
                    }
                    foreach (Guid guid in lst)
                    {
                        ret.AddInformation($"در حال ارسال قسط دریافتنی از اشخاص({guid})");
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        // A guid whose record can no longer be found is skipped.
                        WebAghsatAshkhas aghsat = Initializer.Dal.AghsatAshkhas.Get(guid, connection.DepId);
                        if (aghsat == null) continue;
                        // Each send is awaited, so records go out in the order the guids were
                        // returned.
                        await connection.SendPacketAsync(PacketParser.Entities.WebAghsatAshkhas.GenerateSaveRequest(new System.Collections.Generic.List<WebAghsatAshkhas>() { aghsat }, 0), Priority.Normal);
                    }
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                    // A cancellation is recorded and rethrown. Other errors are logged and
                    // returned in ret.
                    throw;
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }

        }
    
      
   

        
    }
}
