/*
 * Pushes server data to a connected client in staged batches: product data in SyncProducts, and
 * accounting and customer data in SyncHesab. Each stage awaits a Task.WhenAll over independent
 * entity syncs and merges the results into one ReturnedSaveFuncInfo before the next stage starts.
 * Both methods turn exceptions into entries in the returned result instead of rethrowing them. In
 * their finally blocks they start ClsSync.SendSyncDoneResponseAsync without awaiting it, so the
 * done notice is sent whether the stages succeeded, failed or were cancelled.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core.Connection.Dal;
using SharedServer.Core.Connection.Dal;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
namespace Server.Core.Connection
{
    public class Sync2Client
    {

        /// <summary>
        /// maxParalelTasks and waiterDelayTimeSeconds are passed unchanged to the product sync
        /// only. The default delay value is 1000 * 60 = 60000.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SyncProducts(ClsConnectionData connection,string ConnectionUniqueId, short maxParalelTasks,int waiterDelayTimeSeconds = 1000 *  60 )
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SyncProducts)))
            {
                try
                {


                    // These six syncs run concurrently. If any of them throws, the await rethrows
                    // and control jumps to a catch block, so the product sync below is skipped.
                    ret.AddReturnedValue(await Task.WhenAll(
                        ClsProductGroup.ProductGroupInstance.Sync2Client(connection, ConnectionUniqueId), 
                        ClsProductVahed.ProductVahedInstance.Sync2Client(connection,ConnectionUniqueId),
                        clsTaxClass.Instance.Sync2ClientAsync(connection, ConnectionUniqueId, 5),
                        clsPrdSerial.Instance.Sync2ClientAsync(connection, ConnectionUniqueId, 10),
                        ClsDepot.DepotInstance.Sync2Client(connection, ConnectionUniqueId),
                        clsProductPriceLevel.Instance.SyncToClientAsync(connection,5)
                    ));


                    // Products are synced only after all six tasks above have completed.
                    ret.AddReturnedValue(await ClsProduct.ProductInstance.Sync2ClientAsync(connection, ConnectionUniqueId, maxParalelTasks, waiterDelayTimeSeconds));

                }
                catch(OperationCanceledException ex)
                {
                    // In this method a cancellation is logged just like any other error. SyncHesab
                    // records cancellations without logging them.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);

                }
                finally
                {

                   // The task is discarded rather than awaited, so the method returns without
                   // waiting for the response to finish. A null connection falls back to a default
                   // token, which is never cancelled.
                   var _ =  ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection);

                }



                return ret;
            }
        }

        /// <summary>
        /// Syncs accounting and customer entities in version-gated stages. Progress lines go into
        /// the caller's sb, which every parallel task in this method also receives.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SyncHesab(ClsConnectionData Connection, string ConnectionUniqueId, StringBuilder sb)
        {

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SyncHesab)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // Line holds the last checkpoint reached. The general catch logs it so a failure
                // can be traced to a stage.
                int Line = 0;
                try
                {
                    Line = 1;
                    sb.AppendLine("start #Hesab_Sync User:#" + Connection?.Username?.FixForTelegram("_"));
                    Line = 2;
                    // Tafsil groups are sent only to clients that are not Web and are at version 5
                    // or higher.
                    if (Connection.Source!=ENSource.Web && Connection.ClientVersion >= 5)
                    {
                        
                        ret.AddReturnedValue(await ClsTafsilGroup.TafsilGroupInstance.Sync2Client(Connection, ConnectionUniqueId, sb));
                       
                    }

                    Line = 5;
                    // At version 10 or higher, Kol is synced and then Moein, one after the other,
                    // before the four parallel tasks.
                    if (Connection.Source != ENSource.Web && Connection.ClientVersion >= 10)
                    {
                        Line = 6;
                        ret.AddReturnedValue(await ClsKol.KolInstance.Sync2Client(Connection, ConnectionUniqueId, sb, 10));
                        Line = 10;
                        // Desktop clients get 5 parallel packets for the Tafsil sync. Other
                        // clients get 10.
                        short maxParalelPacketForSyncTafsil = 10;

                        if (Connection.Source == ENSource.DesktopClient)
                            maxParalelPacketForSyncTafsil = 5;
                        
                        ret.AddReturnedValue(await ClsMoein.MoeinInstance.Sync2Client(Connection, ConnectionUniqueId, sb, 10));

                        // CusGroup, CusTitle and CustomerRole also run again in the next stage,
                        // whatever the client version.
                        ret.AddReturnedValue(await Task.WhenAll(
                            Task.Run(() => ClsCusGroup.CusGroupInstance.Sync2Client(Connection, ConnectionUniqueId, sb)),
                            Task.Run(() => ClsCusTitle.CusTitleInstance.Sync2Client(Connection, ConnectionUniqueId, sb)),
                            Task.Run(() => ClsCustomerRole.CustomerRoleInstance.Sync2Client(Connection, ConnectionUniqueId, sb,5)),
                            Task.Run(() => ClsTafsil.TafsilInstance.Sync2Client(Connection, ConnectionUniqueId, sb, maxParalelPacketForSyncTafsil))));

                        Line = 15;

                    }

                    Line = 16;
                    // The result flag is true when no error has been recorded up to this point.
                    sb.AppendLine(string.Format("Syncing..... //sync of kol/Moein/Tafsil has been finished! result:{0}", !ret.HasError));

                    Line = 17;

                    // A cancellation between stages returns early with an error. The finally block
                    // still sends the done response.
                    if (Connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    
                    ret.AddReturnedValue( await Task.WhenAll(
                      Task.Run(() => ClsHesabTree.HesabTreeInstance.Sync2Client(Connection, ConnectionUniqueId, sb, 10)),
                      Task.Run(() => ClsCusGroup.CusGroupInstance.Sync2Client(Connection, ConnectionUniqueId, sb)),
                      Task.Run(() => ClsCustomerRole.CustomerRoleInstance.Sync2Client(Connection, ConnectionUniqueId, sb,5)),
                      Task.Run(() => ClsCusTitle.CusTitleInstance.Sync2Client( Connection, ConnectionUniqueId, sb)))
                      );

                    Line = 21;
                    if (Connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    
                    // The account sync is given Connection.Guid, where the other syncs get
                    // ConnectionUniqueId.
                    ret.AddReturnedValue(await Task.WhenAll(
                        Task.Run(() => ClsCustomer.CusInstance.Sync2Client( Connection, ConnectionUniqueId,5, sb)),
                        Task.Run(() => clsAccount.Instance.Sync2Client(Connection, Connection.Guid, 5)),
                        Task.Run(() => clsDiscountCoupon.Instance.Sync2ClientAsync(Connection, ConnectionUniqueId,5)),
                        Task.Run(() => ClsDesc.DescInstance.Sync2Client(Connection, ConnectionUniqueId, 10)),
                        Task.Run(() => clsSanadPrint.Instance.Sync2ClientAsync(Connection, ConnectionUniqueId, 5))
                        ));

                    Line = 22;

                    sb.AppendLine(string.Format("Syncing..... //sync of customer has been finished! result:{0}", !ret.HasError));
                    ReturnedSaveFuncInfo temp;
                    // Installment and cheque data load only if there are no earlier errors, the
                    // client version is 12 or higher and the source is not Web.
                    bool load = !ret.HasError && Connection.ClientVersion >= 12 && Connection.Source != ENSource.Web;
                    // A further requirement is that Connection.Version, parsed with ParseToLong,
                    // is not below the parse of "6.2.43". The result of this comparison depends on
                    // how ParseToLong turns dotted strings into numbers.
                    if (load && PacketParser.Utilities.ParseToLong(Connection.Version) < PacketParser.Utilities.ParseToLong("6.2.43"))
                        load = false;
                    if (load)
                    {
                        Line = 30;
                        ret.AddReturnedValue(await Task.WhenAll(
                        Task.Run(()=>clsAghsatMGroup.Instance.Sync2ClientAsync(Connection,ConnectionUniqueId,sb,10)),
                        Task.Run(()=> ClsAghsatShakhsi.AghsatShakhsiInstance.Sync2ClientAsync(Connection,ConnectionUniqueId,sb,10)),
                        Task.Run(()=>ClsViewCheckM.ViewCheckMInstance.Sync2ClientAsync(Connection,ConnectionUniqueId,sb,10)),
                        Task.Run(()=> ClsViewCheckSh.ViewCheckShInstance.Sync2ClientAsync(Connection,ConnectionUniqueId,sb,10))
                            ));

                        // AghsatAshkhas runs on its own, only after the four parallel syncs above
                        // have finished.
                        temp = await ClsAghsatAshkhas.AghsatAshkhasInstance.Sync2ClientAsync(Connection, ConnectionUniqueId,sb,10);

                        ret.AddReturnedValue(temp);
                    }
     
                    Line = 35;
                }
                catch (OperationCanceledException ex)
                {
                    // A cancellation is recorded in the result but not logged.
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, string.Format("Line:{0}",Line));
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                   
                    // Passes sb along with the done response, so the progress text written above
                    // travels with it.
                    var _ = ClsSync.SendSyncDoneResponseAsync(Connection?.cancellationToken ?? new CancellationToken(), Connection, sb);


                }
                // Early cancellation returns leave from inside the try instead. Every other path
                // reaches this line, including those caught as exceptions.
                return ret;
            }
        }




    }
}
