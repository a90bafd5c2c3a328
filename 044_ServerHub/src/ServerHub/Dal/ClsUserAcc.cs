using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using Server.Core;
using Server.Core.Connection;
using ServerHub.Connection;
using ServerHub.EventArgsInformation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ServerHub.Dal
{
    public class ClsUserAcc : IEntity<WebUserAcc>
    {
        private ClsUserAcc() { }

        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out var v);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        public async Task<IEnumerable<WebUserAcc>> ApplyAccessAsync
        (
            IEnumerable<WebUserAcc> lst,
            IClsConnectionData connection
        )
        {
            if (!connection.IsAccountingFamily)
                return null;

            return lst;
        }


        public static ClsUserAcc UserAccInstance => NestedUserAcc.UserAccInstance;
        #region dic_isModifiedDepartmentData
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        #endregion

        internal async Task UserAccInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebUserAcc> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Entiy, (short)Entities.Entity.UserAccount, true);

                System.Diagnostics.Debug.WriteLine("www.UserAccInstance_OnSaveRequest.com star");
                if (e == null || e?.ConnectionData.Count <= 0)
                    return;

                List<SaveResponse> lstSaveResp = new List<SaveResponse>();
                var IsOk = true;
                try
                {
                    var c = Connection.ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    if (c is null)
                        return;

                    var lst = await Initializer.Dal.UserAcc.SaveAsync(
                                e.Connection.DepId,
                                e.Connection.HashId,
                                e.Connection.Source,
                                e.ConnectionData,
                                c.cancellationToken);

                    if (e.Connection.Source == ENSource.Agent)
                    {
                        await Initializer.Dal.Sync.ResetSyncsAsync(e.Connection.DepId, lst, c.cancellationToken);

                        //Send Broadcast, Other Clients To Update
                        var lstUserId = e.ConnectionData.Select(x => x.Id);
                        var lstGeneralConnectionData = Connection.ConnectionManager.GetConnectionsData(e.Connection.DepId)?
                                                        .Where(c => c.HashId != e.Connection.HashId);

                        if (lstGeneralConnectionData != null && lstGeneralConnectionData.Any())
                        {
#if DEBUG
                            foreach (var conn in lstGeneralConnectionData)
                            {
                                if (conn.ClientVersion < 10)
                                {
                                    conn?.Dispose("User Access Changed!");
                                }
                            }
#endif
                        }
                    }
                    else
                    {
                        if (e.ConnectionData?.Count > 0)
                        {
                            var accountingClient = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                            accountingClient?.SendPacketAsync(PacketParser.Entities.WebUserAcc.GenerateSaveRequest(e.ConnectionData));

                        }
                    }

                    var lstWebIdsSaveResult = e.ConnectionData.Select(p => new SaveResponse()
                    {
                        Guid = p.Guid,
                        SaveResultStatus = true,
                        Date = DateTime.Now
                    });
                    lstSaveResp.AddRange(lstWebIdsSaveResult);
                    if (lstSaveResp?.All(p => p.SaveResultStatus) == true)
                    {
                        var packets = WebUserAcc.GenerateReadResponse
                            (
                                    e.ConnectionData,
                                    nextLength: 0,
                                    destinationIsDiffrent: false
                                    );

                        var lstGeneralConnectionData = ConnectionManager.GetConnectionsData(e.Connection.DepId)?
                                                    .Where(c => !(c?.IsDisposed ?? true) && c.Guid != e.ConnectionUniqueId && c.IsAccountingFamily);


                        foreach (var conn in lstGeneralConnectionData ?? new List<ClsConnectionData>())
                        {
                            conn.SendPacketAsync(packets, Priority.Automatic);
                        }

                    }
                }
                catch (OperationCanceledException) { return; }
                catch (Exception ex)
                {
                    var lstWebIdsSaveResult = e.ConnectionData?.Select(p => new SaveResponse()
                    {
                        Guid = p.Guid,
                        SaveResultStatus = false,
                        Message = ex.Message,
                        Shortmessage = ex.Message,
                        Date = DateTime.Now
                    });
                    lstSaveResp.AddRange(lstWebIdsSaveResult);
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    IsOk = false;
                }

                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, IsOk))
                    Connection.ConnectionManager.GetConnection(e.ConnectionUniqueId)?
                        .SendPacketAsync(WebUserAcc.GenerateSaveResponse(lstSaveResp), Priority.Automatic);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        internal async Task<ReturnedSaveFuncInfo> SendNotDelivered(ClsConnectionData connection, string ConnectionUniqueId)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using var monitor = new JaegerMonitor();
            try
            {
                var lst = await Initializer.Dal.UserAcc.GetallFromClients_ListForServerAsync(connection.DepId, connection.cancellationToken);
                connection.cancellationToken.ThrowIfCancellationRequested();
                if (lst is null || !lst.Any())
                    return ret.AddInformation("کاربری برای سینک با سرور وجود ندارد.");

                #region sending
                Task.Run(() => connection.SendPacketAsync(PacketParser.Entities.WebUserAcc.GenerateSaveRequest(lst)));
                #endregion
            }
            catch (OperationCanceledException oce)
            {
                ret.AddReturnedValue(oce);
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// اگر همزمان زیاد کلاینت ها درخواست سینک کنند ، سرور بشدت تحت فشار قرار خواهد گرفت
        ///برای جلوگیری از این اتفاق ، لازم است یک کنترل همزمانی جهت دریافت های مربوط به کلاینت ها پیاده سازی شود
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Sync2ClientAsync(
            ClsConnectionData connection,
            short maxParalelTasks = 1,
            int waiterDelayTimeSeconds = 60 * 1000)
        {
            var retval = new ReturnedSaveFuncInfo();

            using var monitor = new JaegerMonitor();
            int lastStep = 0;
            try
            {
                if (connection.ClientVersion < 10)
                    return retval;

                lastStep = 1;

                if ((connection?.IsDisposed ?? true) || connection.cancellationToken.IsCancellationRequested)
                    return retval.AddErrorTokenIsCancelled();

                lastStep = 2; var syncInfo = await connection.GetSyncInfoAsync();
                if ((connection?.IsDisposed ?? true) || connection.cancellationToken.IsCancellationRequested)
                    return retval.AddErrorTokenIsCancelled();

                if (syncInfo == null) throw new NullReferenceException("syncInfo is null!! چرا باید سینک اینفو نال باشه !؟");

                lastStep = 3; syncInfo.User_Syncing = DateTime.Now;
                lastStep = 4; var users = await Initializer.Dal.UserAcc.GetAllAsync(connection.DepId, syncInfo?.User ?? DateTime.Now.AddYears(-10), connection.cancellationToken);
                lastStep = 5; if (users == null || !users.Any())
                {
                    lastStep = 6; var out1 = await Initializer.Dal.Sync.SaveSyncedAsync(0, Entities.EntityPart.UserAccount, syncInfo.User_Syncing, connection);
                    retval.AddReturnedValue(retval.AddReturnedValue(out1));
                    lastStep = 7; return retval; //No Data
                }

                lastStep = 8; connection.cancellationToken.ThrowIfCancellationRequested();
                lastStep = 9; var doneWatcher = new SyncDoneWaiter(connection.HashId, 0, Entities.EntityPart.UserAccount, 5 * 60 * 1000, connection.cancellationToken);

                lastStep = 10;
                connection.SendPacketAsync(PacketParser.Entities.WebUserAcc.GenerateReadResponse(users, nextLength: 0, RequestSyncingPacket: true), Priority.Hi);

                lastStep = 11;
                var isSuccess = await doneWatcher.WaitForSyncDonePacket();
                if (!isSuccess)
                {
                    lastStep = 12;
                    retval.AddReturnedValue(ReturnedState.CancelByTimeOut, "WaitForSyncDonePacket(clsuserAcc) timeOut");
                    return retval;
                }

                lastStep = 13;
                if (connection?.IsDisposed ?? true) return retval;

                lastStep = 14;
                retval.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, Entities.EntityPart.UserAccount, syncInfo.User_Syncing, connection));
            }
            catch (OperationCanceledException oce)
            {
                WebErrorLog.ErrorLogInstance.StartLog(oce, $"#Line_{lastStep}");
                retval.AddReturnedValue(oce);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                retval.AddReturnedValue(ex, $"#Line_{lastStep}");
            }
            return retval;
        }


        private class NestedUserAcc
        {
            internal static readonly ClsUserAcc UserAccInstance = new ClsUserAcc();
        }
    }
}
