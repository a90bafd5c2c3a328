/*
 * Pushes product data and accounting and customer data to a connected client, one section at a
 * time, and collects every section's outcome in one ReturnedSaveFuncInfo. SyncProducts and
 * SyncHesab both read the client's Source and ClientVersion from the ClsConnectionData to decide
 * which sections run. Independent sections run concurrently through Task.WhenAll. Exceptions are
 * logged and recorded in the returned result rather than rethrown, so callers must check HasError.
 */
#region Using

using Newtonsoft.Json;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using ServerHub.Connection;
using ServerHub.Dal;

using System;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;

#endregion

namespace ServerHub
{
    public class Sync2Client
    {

        #region Sync products

        /// <summary>
        /// waiterDelayTimeSeconds defaults to 1000 * 60, which is 60000, and is handed unchanged
        /// with maxParalelTasks to the product sync.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SyncProducts(ClsConnectionData Connection, string ConnectionUniqueId,
                                                                    short maxParalelTasks, int waiterDelayTimeSeconds = 1000 * 60)
        {
            var rsf = new ReturnedSaveFuncInfo();

            using var jm = new JaegerMonitor();

            var sw = Stopwatch.StartNew();

            try
            {
                // Only Telegram connections get this start notice. When Connection is null the
                // DepId tags fall back to -1.
                if (Connection?.Source == ENSource.Telegram)
                {
                    var message = WebTelegramMessage.Get_UnseenErrors_bot();
                    message.Sent2web("#depIdInstance_" + (Connection?.DepId ?? -1) + "\r\n" +
                                                      "#DepId_" + (Connection?.DepId ?? -1) + "\r\n" +
                                                      "#Caller:Sync2Client.SyncProducts\r\n#PacketAction:SyncProducts.start\r\n" +
                                                      $"maxParalel:{maxParalelTasks}\r\n" +
                                                      "🔍sb:" + "starting product sync to wordpress");
                }

                // Groups, units and depots have no ordering between them here, so their three
                // syncs run concurrently. Their combined results are added only after all three
                // finish.
                rsf.AddReturnedValue(await Task.WhenAll
                    (
                        ClsProductGroup.ProductGroupInstance.Sync2Client(Connection, ConnectionUniqueId),
                        ClsProductVahed.ProductVahedInstance.Sync2Client(Connection, ConnectionUniqueId),
                        ClsDepot.DepotInstance.Sync2Client(Connection, ConnectionUniqueId)
                    ));

                // Product attributes are sent only to clients at version 9 or later, at most 10
                // records at a time. Older clients skip this section and go straight to products.
                if (Connection.ClientVersion >= 9)
                {
                    rsf.AddReturnedValue(rsf.AddReturnedValue
                        (
                            await ClsProductAttribute.ProductAttributeInstance.Sync2Client(Connection, ConnectionUniqueId,
                                                                                           maxRecordNo: 10)
                        ));

                }

                // Products come after the groups, units and depots sections above have completed.
                rsf.AddReturnedValue(await ClsProduct.ProductInstance.Sync2ClientAsync(Connection, ConnectionUniqueId, maxParalelTasks, waiterDelayTimeSeconds));
                // Signals the client that the product sync finished. It is reached only when no
                // exception was thrown earlier in the try block.
                ClsSync.SendSyncDoneResponseAsync(Connection.cancellationToken, Connection);
            }
            catch (OperationCanceledException oce)
            {
                WebErrorLog.ErrorLogInstance.StartLog(oce);
                rsf.AddReturnedValue(oce);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                rsf.AddReturnedValue(e);
            }

            return rsf;
        }

        #endregion

        public static async Task<ReturnedSaveFuncInfo> SyncHesab(ClsConnectionData Connection, string ConnectionUniqueId, StringBuilder sb)
        {
            using var jm = new JaegerMonitor();

            var rsf = new ReturnedSaveFuncInfo();

            // depId is computed but not read anywhere later in this method.
            var depId = Connection?.DepId ?? -1;
            // line records the last step reached, so the error log in the catch block shows where
            // a failure happened. For example, an exception in the customer sync is logged as
            // "Line:21".
            var line = 0;

            try
            {
                line = 1;
                sb.AppendLine("start #Hesab_Sync User:#" + Connection?.Username?.FixForTelegram());

                line = 2;
                // Telegram clients and clients below version 5 skip tafsil groups.
                if (Connection.Source != ENSource.Telegram && Connection.ClientVersion >= 5)
                    rsf.AddReturnedValue(await ClsTafsilGroup.TafsilGroupInstance.Sync2Client(Connection, ConnectionUniqueId, sb));

                line = 5;

                if (Connection.Source != ENSource.Telegram && Connection.ClientVersion >= 10)
                {
                    line = 6;
                    // Kol, Moein and Tafsil run one after another in this order, each awaited
                    // before the next starts. They run only for non-Telegram clients at version 10
                    // or later.
                    rsf.AddReturnedValue(await ClsKol.KolInstance.Sync2Client(Connection, ConnectionUniqueId, sb, 10));

                    line = 10;
                    rsf.AddReturnedValue(await ClsMoein.MoeinInstance.Sync2Client(Connection, ConnectionUniqueId, sb, 10));

                    line = 12;
                    // Android clients receive tafsil with the last argument set to 1, while all
                    // other clients get 10.
                    if (Connection.Source == ENSource.Android)
                        rsf.AddReturnedValue(await ClsTafsil.TafsilInstance.Sync2Client(Connection, ConnectionUniqueId, sb, 1));
                    else
                        rsf.AddReturnedValue(await ClsTafsil.TafsilInstance.Sync2Client(Connection, ConnectionUniqueId, sb, 10));

                    line = 15;
                }

                line = 16;
                sb.AppendLine($"Syncing..... //sync of kol/Moein/Tafsil has been finished! result:{!rsf.HasError}");

                line = 17;
                line = 18;
                // The hesab tree, customer group and customer title syncs run on thread-pool tasks
                // at the same time. All three write to the same sb.
                rsf.AddReturnedValue(
                    await Task.WhenAll
                    (
                        Task.Run(() => ClsHesabTree.HesabTreeInstance.Sync2Client(Connection, ConnectionUniqueId, sb, 10)),
                        Task.Run(() => ClsCusGroup.CusGroupInstance.Sync2Client(Connection, ConnectionUniqueId, sb)),
                        Task.Run(() => ClsCusTitle.CusTitleInstance.Sync2Client(Connection, ConnectionUniqueId, sb))
                    ));

                line = 20;
                // Sends a sync-done response carrying the log in sb before customers are synced.
                ClsSync.SendSyncDoneResponseAsync(Connection.cancellationToken, Connection, sb);

                line = 21;
                rsf.AddReturnedValue(await ClsCustomer.CusInstance.Sync2Client(Connection, ConnectionUniqueId, rfid: 1, sb));

                line = 22;
                sb.AppendLine($"Syncing..... //sync of customer has been finished! result:{!rsf.HasError}");

                line = 25;
                ClsSync.SendSyncDoneResponseAsync(Connection.cancellationToken, Connection);

                // Installment and cheque data are sent only when nothing above has failed. The
                // client must also be at version 4 or later and not come from Telegram.
                if (!rsf.HasError && Connection.ClientVersion >= 4 && Connection.Source != ENSource.Telegram)
                {
                    line = 30;
                    rsf.AddReturnedValue(
                        await Task.WhenAll
                        (
                            Task.Run(() => ClsAghsatAshkhas.AghsatAshkhasInstance.Sync2ClientAsync(Connection, ConnectionUniqueId, sb, 10)),
                            Task.Run(() => ClsAghsatShakhsi.AghsatShakhsiInstance.Sync2ClientAsync(Connection, ConnectionUniqueId, sb, 10)),
                            Task.Run(() => ClsViewCheckM.ViewCheckMInstance.Sync2ClientAsync(Connection, ConnectionUniqueId, sb, 10)),
                            Task.Run(() => ClsViewCheckSh.ViewCheckShInstance.Sync2ClientAsync(Connection, ConnectionUniqueId, sb, 10))
                        ));
                }

                line = 35;
            }
            catch (Exception e)
            {
                // The failing step's line marker is written to the error log with the exception.
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}");
                rsf.AddReturnedValue(e);
            }
            finally
            {
                // Runs on success and on failure alike, so the client always gets a final
                // sync-done response with the accumulated sb log.
                ClsSync.SendSyncDoneResponseAsync(Connection.cancellationToken, Connection, sb);
            }

            return rsf;
        }
    }
}
