/*
 * Routes hub traffic to handlers: Init subscribes the data-access singletons to the per-entity
 * request and response events of each web context, and connects the server's receive and
 * disconnect events to the static handlers in this class. Raw data from an unknown connection id
 * goes to the login packet parser, and data from a registered connection is parsed by that
 * connection's own receive method. A successful login registers the connection through
 * ConnectionManager, and the login status packet goes back to the client whether or not the login
 * succeeded. Init also starts background jobs that delete temporary files and refresh file CRCs,
 * and, when asked, a WordPress sync on the first context.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using SharedWpApi;
using System.Threading;
using WooCommerceNET.WooCommerce.v2;
using WooCommerceNET;
using static SharedWpApi.WooPendingRequests;
using PacketParser.Compression;
using ServerHub.Dal;

namespace ServerHub.Connection
{
    /// <summary>
    /// Holds only static members and no instance state, so all wiring and every handler is shared
    /// by the whole process.
    /// </summary>
    public class HubConnection
    {
        #region Fields

        /// <summary>
        /// Once set, later Init calls return at once. The flag is set before any subscription, so a
        /// first call that throws partway still counts as done and is not retried.
        /// </summary>
        private static bool _initialized = false;
        #endregion

        #region Init

        
        /// <summary>
        /// Must run before traffic arrives, because handlers only exist after these subscriptions.
        /// The sync flag and the pending-request store are both needed to start the WordPress sync,
        /// and the last argument is passed to that sync unchanged.
        /// </summary>
        public static void Init(IEnumerable<WebContextHolder> contexts, bool startWordPressSync, WooPendingRequests wooPendingRequests, short countOfReceiveDataFromWp)
        {
            try
            {
                // Runs before the flag is set, so only the first call gets past this check; a call
                // racing with it can still pass before the assignment below.
                if (_initialized)
                    return;

                _initialized = true;

                // A null context list skips only the per-context wiring; the server-level
                // subscriptions and background jobs below still run.
                if (contexts != null)
                {
                    foreach (var context in contexts)
                    {
                        // Null entries are skipped so that one bad item does not stop the wiring
                        // of the remaining contexts.
                        if (context == null)
                            continue;

                        // Each handler is removed before it is added. For field-like events,
                        // removing a handler that is not attached does nothing, so this pair
                        // leaves exactly one subscription even if the same context object is wired
                        // twice.
                        context.LoginExtention.OnLoginRequest -= Instance_OnLogin;
                        context.LoginExtention.OnLoginRequest += Instance_OnLogin;

                        // Save requests for most entities go to a singleton instance in the Dal
                        // layer. Each entity type keeps its own handler, so adding a new entity
                        // means adding a matching pair here.
                        context.WebCusTitle.OnSaveRequest -= Dal.ClsCusTitle.CusTitleInstance.CusTitleInstance_OnSaveRequest;
                        context.WebCusTitle.OnSaveRequest += Dal.ClsCusTitle.CusTitleInstance.CusTitleInstance_OnSaveRequest;

                        context.WebAghsatAshkhas.OnSaveRequest -= Dal.ClsAghsatAshkhas.AghsatAshkhasInstance.AghsatAshkhasInstance_OnSaveRequest;
                        context.WebAghsatAshkhas.OnSaveRequest += Dal.ClsAghsatAshkhas.AghsatAshkhasInstance.AghsatAshkhasInstance_OnSaveRequest;

                        context.WebAghsatShakhsi.OnSaveRequest -= Dal.ClsAghsatShakhsi.AghsatShakhsiInstance.AghsatShakhsiInstance_OnSaveRequest;
                        context.WebAghsatShakhsi.OnSaveRequest += Dal.ClsAghsatShakhsi.AghsatShakhsiInstance.AghsatShakhsiInstance_OnSaveRequest;

                        context.WebApplicationSetting.OnSaveRequest -= Dal.ClsAppicationSettings.AppicationSettingsInstance.AppSettingInstance_OnSaveRequest;
                        context.WebApplicationSetting.OnSaveRequest += Dal.ClsAppicationSettings.AppicationSettingsInstance.AppSettingInstance_OnSaveRequest;

                        context.WebCallingLog.OnSaveRequest -= Dal.ClsCallingLog.CallingLogInstance.CallingLogInstance_OnSaveRequest;
                        context.WebCallingLog.OnSaveRequest += Dal.ClsCallingLog.CallingLogInstance.CallingLogInstance_OnSaveRequest;

                        context.WebContactUs.OnSaveRequest -= Dal.ClsContactsUs.ContactsUsInstance.ContactUsInstance_OnSaveRequestAsync;
                        context.WebContactUs.OnSaveRequest += Dal.ClsContactsUs.ContactsUsInstance.ContactUsInstance_OnSaveRequestAsync;

                        // The customer temp-save, temp-commit and password-recovery handlers are
                        // referenced as static members of ClsCustomer, not through CusInstance
                        // like the save and read-response handlers below.
                        context.WebCus.OnTempSaveRequest -= ClsCustomer.CustomerInstance_OnTempSaveRequest;
                        context.WebCus.OnTempSaveRequest += ClsCustomer.CustomerInstance_OnTempSaveRequest;

                        context.WebCus.OnTempCommitRequest -= ClsCustomer.CustomerInstance_OnTempCommitRequest;
                        context.WebCus.OnTempCommitRequest += ClsCustomer.CustomerInstance_OnTempCommitRequest;

                        context.WebCus.OnPasswordRecoveryRequest -= ClsCustomer.CustomerInstance_OnPasswordRecoveryRequest;
                        context.WebCus.OnPasswordRecoveryRequest += ClsCustomer.CustomerInstance_OnPasswordRecoveryRequest;

                        // The customer context wires both a save request and a read response, so
                        // both directions of customer traffic pass through the same Dal instance.
                        context.WebCus.OnSaveRequest -= Dal.ClsCustomer.CusInstance.CustomerInstance_OnSaveRequest;
                        context.WebCus.OnSaveRequest += Dal.ClsCustomer.CusInstance.CustomerInstance_OnSaveRequest;
                        context.WebCus.OnReadResponse -= Dal.ClsCustomer.CusInstance.WebCus_OnReadResponse;
                        context.WebCus.OnReadResponse += Dal.ClsCustomer.CusInstance.WebCus_OnReadResponse;

                        context.WebCusGroup.OnSaveRequest -= Dal.ClsCusGroup.CusGroupInstance.CusGroupInstance_OnSaveRequest;
                        context.WebCusGroup.OnSaveRequest += Dal.ClsCusGroup.CusGroupInstance.CusGroupInstance_OnSaveRequest;

                        // Deliveries take both read requests and read responses, and both go to
                        // the partitioned delivery instance.
                        context.WebDelivery.OnReadRequest -= Dal.ClsDeliveryPartitioned.DeliveriInstance.Delivery_OnReadRequest;
                        context.WebDelivery.OnReadRequest += Dal.ClsDeliveryPartitioned.DeliveriInstance.Delivery_OnReadRequest;

                        context.WebDelivery.OnReadResponse -= Dal.ClsDeliveryPartitioned.DeliveriInstance.ClsDeliveryPartitioned_OnReadResponse;
                        context.WebDelivery.OnReadResponse += Dal.ClsDeliveryPartitioned.DeliveriInstance.ClsDeliveryPartitioned_OnReadResponse;

                        context.WebDepot.OnSaveRequest -= Dal.ClsDepot.DepotInstance.DepotInstance_OnSaveRequest;
                        context.WebDepot.OnSaveRequest += Dal.ClsDepot.DepotInstance.DepotInstance_OnSaveRequest;

                        context.WebDesc.OnSaveRequest -= Dal.ClsDesc.DescInstance.DescInstance_OnSaveRequest;
                        context.WebDesc.OnSaveRequest += Dal.ClsDesc.DescInstance.DescInstance_OnSaveRequest;

                        // Error-log summary reads are answered by the handler in this class, which
                        // builds the response itself instead of handing it to a Dal instance.
                        context.WebErrorLogSum.OnReadRequest -= ErrorLogInstance_OnReadRequest;
                        context.WebErrorLogSum.OnReadRequest += ErrorLogInstance_OnReadRequest;

                        // File info uses four separate events (write, save, delete, commit), all
                        // handled by the same FileInfoInstance.
                        context.WebFileInfo.OnWriteRequest -= Dal.ClsFileInfo.FileInfoInstance.FileInstance_OnWriteRequest;
                        context.WebFileInfo.OnWriteRequest += Dal.ClsFileInfo.FileInfoInstance.FileInstance_OnWriteRequest;

                        context.WebFileInfo.OnSaveRequest -= Dal.ClsFileInfo.FileInfoInstance.WebFileInfo_OnSaveRequest;
                        context.WebFileInfo.OnSaveRequest += Dal.ClsFileInfo.FileInfoInstance.WebFileInfo_OnSaveRequest;

                        context.WebFileInfo.OnDeleteRequest -= Dal.ClsFileInfo.FileInfoInstance.FileInstance_OnDeleteRequest;
                        context.WebFileInfo.OnDeleteRequest += Dal.ClsFileInfo.FileInfoInstance.FileInstance_OnDeleteRequest;

                        context.WebFileInfo.OnCommitRequest -= Dal.ClsFileInfo.FileInfoInstance.FileInstance_OnCommitRequest;
                        context.WebFileInfo.OnCommitRequest += Dal.ClsFileInfo.FileInfoInstance.FileInstance_OnCommitRequest;

                        context.WebGPS.OnSaveRequest -= Dal.ClsGps.GpsInstance.GpsInstance_OnSaveRequest;
                        context.WebGPS.OnSaveRequest += Dal.ClsGps.GpsInstance.GpsInstance_OnSaveRequest;

                        // Products have the most wiring here: save and read requests plus save and
                        // read responses.
                        context.WebProduct.OnSaveRequest -= Dal.ClsProduct.ProductInstance.ProductInstance_OnSaveRequest;
                        context.WebProduct.OnSaveRequest += Dal.ClsProduct.ProductInstance.ProductInstance_OnSaveRequest;

                        context.WebProduct.OnReadRequest -= Dal.ClsProduct.ProductInstance.ProductInstance_OnReadRequest;
                        context.WebProduct.OnReadRequest += Dal.ClsProduct.ProductInstance.ProductInstance_OnReadRequest;

                        context.WebProduct.OnSaveResponse -= Dal.ClsProduct.ProductInstance.WebProduct_OnSaveResponse;
                        context.WebProduct.OnSaveResponse += Dal.ClsProduct.ProductInstance.WebProduct_OnSaveResponse;

                        context.WebProduct.OnReadResponse -= Dal.ClsProduct.ProductInstance.ProductInstance_OnReadResponse;
                        context.WebProduct.OnReadResponse += Dal.ClsProduct.ProductInstance.ProductInstance_OnReadResponse;

                        context.WebPrdGroup.OnSaveRequest -= Dal.ClsProductGroup.ProductGroupInstance.PrdGroupInstance_OnSaveRequest;
                        context.WebPrdGroup.OnSaveRequest += Dal.ClsProductGroup.ProductGroupInstance.PrdGroupInstance_OnSaveRequest;

                        context.WebPrdVahed.OnSaveRequest -= Dal.ClsProductVahed.ProductVahedInstance.PrdVahedInstance_OnSaveRequest;
                        context.WebPrdVahed.OnSaveRequest += Dal.ClsProductVahed.ProductVahedInstance.PrdVahedInstance_OnSaveRequest;

                        context.WebNews.OnReadRequest -= Dal.ClsNews.NewsInstance.NewsInstance_OnReadRequest;
                        context.WebNews.OnReadRequest += Dal.ClsNews.NewsInstance.NewsInstance_OnReadRequest;

                        context.WebNews.OnSaveRequest -= Dal.ClsNews.NewsInstance.NewsInstance_OnSaveRequest;
                        context.WebNews.OnSaveRequest += Dal.ClsNews.NewsInstance.NewsInstance_OnSaveRequest;

                        context.WebHyperLink.OnReadRequest -= Dal.ClsHyperLink.HyperLinkInstance.HyperLinkInstance_OnReadRequest;
                        context.WebHyperLink.OnReadRequest += Dal.ClsHyperLink.HyperLinkInstance.HyperLinkInstance_OnReadRequest;

                        context.WebHyperLink.OnSaveRequest -= Dal.ClsHyperLink.HyperLinkInstance.HyperLinkInstance_OnSaveRequest;
                        context.WebHyperLink.OnSaveRequest += Dal.ClsHyperLink.HyperLinkInstance.HyperLinkInstance_OnSaveRequest;

                        context.WebUserAcc.OnSaveRequest -= Dal.ClsUserAcc.UserAccInstance.UserAccInstance_OnSaveRequest;
                        context.WebUserAcc.OnSaveRequest += Dal.ClsUserAcc.UserAccInstance.UserAccInstance_OnSaveRequest;

                        context.WebCustomerAddress.OnSaveRequest -= Dal.ClsCustomerAddress.CustomerAddressInstance_OnSaveRequest;
                        context.WebCustomerAddress.OnSaveRequest += Dal.ClsCustomerAddress.CustomerAddressInstance_OnSaveRequest;

                        context.WebTicket.OnSaveRequest -= Dal.Tickets.ClsTicket.TicketInstance.TicketInstance_OnSaveRequest;
                        context.WebTicket.OnSaveRequest += Dal.Tickets.ClsTicket.TicketInstance.TicketInstance_OnSaveRequest;

                        context.WebTicketDet.OnSaveRequest -= Dal.Tickets.ClsTicketDet.TicketDetInstance.TicketDetInstance_OnSaveRequest;
                        context.WebTicketDet.OnSaveRequest += Dal.Tickets.ClsTicketDet.TicketDetInstance.TicketDetInstance_OnSaveRequest;

                        // Ticket details also report delivered and seen states, each with its own
                        // handler alongside the ordinary save.
                        context.WebTicketDet.OnDeliverdRequest -= Dal.Tickets.ClsTicketDet.TicketDetInstance.TicketDetInstance_OnDeliverdRequest;
                        context.WebTicketDet.OnDeliverdRequest += Dal.Tickets.ClsTicketDet.TicketDetInstance.TicketDetInstance_OnDeliverdRequest;

                        context.WebTicketDet.OnSeenRequest -= Dal.Tickets.ClsTicketDet.TicketDetInstance.TicketDetInstance_OnSeenRequest;
                        context.WebTicketDet.OnSeenRequest += Dal.Tickets.ClsTicketDet.TicketDetInstance.TicketDetInstance_OnSeenRequest;

                        context.WebTicketPart.OnSaveRequest -= Dal.Tickets.ClsTicketPart.TicketPartInstance.TicketPartInstance_OnSaveRequest;
                        context.WebTicketPart.OnSaveRequest += Dal.Tickets.ClsTicketPart.TicketPartInstance.TicketPartInstance_OnSaveRequest;

                        // Order events go to handlers named after factors on the order instance,
                        // covering read, save and temporary save.
                        context.WebOrder.OnReadRequest -= Dal.ClsOrder.OrderInstance.FactorInstance_OnReadRequest;
                        context.WebOrder.OnReadRequest += Dal.ClsOrder.OrderInstance.FactorInstance_OnReadRequest;

                        context.WebOrder.OnSaveRequest -= Dal.ClsOrder.OrderInstance.FactorInstance_OnSaveRequest;
                        context.WebOrder.OnSaveRequest += Dal.ClsOrder.OrderInstance.FactorInstance_OnSaveRequest;

                        context.WebOrder.OnSaveTempRequest -= Dal.ClsOrder.OrderInstance.FactorInstance_OnSaveTempRequest;
                        context.WebOrder.OnSaveTempRequest += Dal.ClsOrder.OrderInstance.FactorInstance_OnSaveTempRequest;
                        
                        context.WebReception.OnReadRequest -= Dal.ClsReception.ReceptionInstance.ReceptionInstance_OnReadRequest;
                        context.WebReception.OnReadRequest += Dal.ClsReception.ReceptionInstance.ReceptionInstance_OnReadRequest;

                        context.WebReception.OnSaveRequest -= Dal.ClsReception.ReceptionInstance.ReceptionInstance_OnSaveRequest;
                        context.WebReception.OnSaveRequest += Dal.ClsReception.ReceptionInstance.ReceptionInstance_OnSaveRequest;

                        context.WebPardakht.OnSaveRequest -= Dal.ClsPardakht.PardakhtInstance.PardakhtInstance_OnSaveRequest;
                        context.WebPardakht.OnSaveRequest += Dal.ClsPardakht.PardakhtInstance.PardakhtInstance_OnSaveRequest;

                        context.WebPardakht.OnReadRequest -= Dal.ClsPardakht.PardakhtInstance.PardakhtInstance_OnReadRequest;
                        context.WebPardakht.OnReadRequest += Dal.ClsPardakht.PardakhtInstance.PardakhtInstance_OnReadRequest;

                        context.WebHesabTree.OnSaveRequest -= Dal.ClsHesabTree.HesabTreeInstance.HesabTreeInstance_OnSaveRequest;
                        context.WebHesabTree.OnSaveRequest += Dal.ClsHesabTree.HesabTreeInstance.HesabTreeInstance_OnSaveRequest;

                        context.WebVisit.OnSaveRequest -= Dal.ClsVisit.VisitInstance.VisitInstance_OnSaveRequest;
                        context.WebVisit.OnSaveRequest += Dal.ClsVisit.VisitInstance.VisitInstance_OnSaveRequest;

                        context.WebTafsilGroup.OnSaveRequest -= Dal.ClsTafsilGroup.TafsilGroupInstance.TafsilLevelInstance_OnSaveRequest;
                        context.WebTafsilGroup.OnSaveRequest += Dal.ClsTafsilGroup.TafsilGroupInstance.TafsilLevelInstance_OnSaveRequest;

                        context.WebViewCheckM.OnSaveRequest -= Dal.ClsViewCheckM.ViewCheckMInstance.ViewCheckMInstance_OnSaveRequest;
                        context.WebViewCheckM.OnSaveRequest += Dal.ClsViewCheckM.ViewCheckMInstance.ViewCheckMInstance_OnSaveRequest;

                        context.WebViewCheckSh.OnSaveRequest -= Dal.ClsViewCheckSh.ViewCheckShInstance.ViewCheckShInstance_OnSaveRequest;
                        context.WebViewCheckSh.OnSaveRequest += Dal.ClsViewCheckSh.ViewCheckShInstance.ViewCheckShInstance_OnSaveRequest;

                        context.WebKol.OnSaveRequest -= Dal.ClsKol.KolInstance.KolInstance_OnSaveRequest;
                        context.WebKol.OnSaveRequest += Dal.ClsKol.KolInstance.KolInstance_OnSaveRequest;

                        context.WebMoein.OnSaveRequest -= Dal.ClsMoein.MoeinInstance.MoeinInstance_OnSaveRequest;
                        context.WebMoein.OnSaveRequest += Dal.ClsMoein.MoeinInstance.MoeinInstance_OnSaveRequest;

                        context.WebTafsil.OnSaveRequest -= Dal.ClsTafsil.TafsilInstance.TafsilInstance_OnSaveRequest;
                        context.WebTafsil.OnSaveRequest += Dal.ClsTafsil.TafsilInstance.TafsilInstance_OnSaveRequest;

                        context.WebProductAttribute.OnSaveRequest -= Dal.ClsProductAttribute.ProductAttributeInstance.ProductAttributeInstance_OnSaveRequest;
                        context.WebProductAttribute.OnSaveRequest += Dal.ClsProductAttribute.ProductAttributeInstance.ProductAttributeInstance_OnSaveRequest;


                        // Packet responses are acknowledgements and go to
                        // PacketInstance_OnResponse, which marks the referenced packet part as
                        // delivered on its connection.
                        context.Packet.OnResponse -= PacketInstance_OnResponse;
                        context.Packet.OnResponse += PacketInstance_OnResponse;

                        context.WebLastPrice.OnSaveRequest -= Dal.ClsLastPrice.Instance.LastPriceInstance_OnSaveRequest;
                        context.WebLastPrice.OnSaveRequest += Dal.ClsLastPrice.Instance.LastPriceInstance_OnSaveRequest;

                        context.WebUserLog.OnSaveRequest -= Dal.ClsUserLog.UserLogInstance.UserLogInstance_OnSaveRequest;
                        context.WebUserLog.OnSaveRequest += Dal.ClsUserLog.UserLogInstance.UserLogInstance_OnSaveRequest;

                        // Query execution requests go to the query instance, which receives the
                        // request args directly from this context.
                        context.WebExecuteQuery.OnExecuteQueryRequest -= Dal.ClsExecuteQuery.QueryInstance.WebExecuteQuery_OnExecuteQueryRequest;
                        context.WebExecuteQuery.OnExecuteQueryRequest += Dal.ClsExecuteQuery.QueryInstance.WebExecuteQuery_OnExecuteQueryRequest;
                    }
                }

                // The server events are wired once per Init, outside the context loop, because a
                // single ServerFactory instance serves every context.
                ServerFactory.Instance.DataReceived -= Server_DataReceived;
                ServerFactory.Instance.DataReceived += Server_DataReceived;
                ServerFactory.Instance.Disconnected -= Server_OnDisconnected;
                ServerFactory.Instance.Disconnected += Server_OnDisconnected;

                //  WordPress front_End
                if (startWordPressSync && wooPendingRequests != null) Task.Run(() => StatWordPressSyncAsync(contexts.FirstOrDefault(), wooPendingRequests, countOfReceiveDataFromWp));
                // Started without awaiting, so Init returns while temporary files are still being
                // deleted; failures inside the task do not reach the catch below.
                _ = Task.Run(() => Initializer.Dal.FileInfo.DeleteTempsAsync());
                // The CRC refresh runs in parallel with the temp deletion, and its order relative
                // to that deletion is not controlled.
                _ = Task.Run(() => Initializer.Dal.FileInfo.UpdateAllFilesCrcAsync());
            }
            catch (Exception exx)
            {
                // Errors are only logged with an empty message and not rethrown, so the caller
                // cannot tell that Init stopped partway.
                Log.Error(exx, "");
            }
        }

        #endregion

        #region Events

        #region PacketInstance

        /// <summary>
        /// Marks one Info packet as processed, finds the connection by the event's unique id, and
        /// reports the referenced packet part as delivered. A null event or an unknown connection
        /// is silently ignored.
        /// </summary>
        private static async Task PacketInstance_OnResponse(object sender, BaseEventArgs e)
        {
            // The tracing monitor is disposed in finally, so the span closes even when the lookup
            // or the delivery call throws.
            var monitor = new JaegerMonitor("PacketInstance_OnResponse");
            try
            {
                // This is counted before the null check, so a null event still counts as one
                // processed Info packet.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Info, 1);

                if (e != null)
                {
                    ClsConnectionData connecion = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    if (connecion != null)
                        await connecion.PacketDeliveredAsync(e.PacketReferenceId, e.Part);
                }
            }
            catch (Exception exx)
            {
                Log.Error(exx, "");
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        #endregion

        #region Server

        /// <summary>
        /// Writes the send-request log row, with packet, source, department, user and target
        /// connections, on the thread pool, so the blocking insert does not run on the caller's
        /// thread.
        /// </summary>
        private static async Task Server_OnSendRequst(object sender, LoggerSendEventArgs e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                await Task.Run(() => Initializer.Dal.SignalRLogger.SlogSendReq_Insert(e.pack, e.Source, e.DepId, e.UserId, e.Connections));
            }
            catch (Exception exx)
            {
                Log.Error(exx, "");
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Logs a packet as sent to the given connections on the thread pool, mirroring the
        /// send-request log above.
        /// </summary>
        private static async Task Server_OnSent(object sender, LoggerSendEventArgs e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                await Task.Run(() => Initializer.Dal.SignalRLogger.SlogSent_Insert(e.pack, e.Connections));
            }
            catch (Exception exx)
            {
                Log.Error(exx, "");
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Builds the error summary for one source and department. Temporary entries come first,
        /// then the requested page of stored errors, and the combined list is sent back to the
        /// requesting connection.
        /// </summary>
        private static async Task ErrorLogInstance_OnReadRequest(object sender, ErrorLogSumEventArgs e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                // Starting from an empty list means a null result from either query simply adds
                // nothing, so the response may be an empty list but is never null.
                List<IErrorLogSum> errors = new List<IErrorLogSum>();
                var err = await Initializer.Dal.ErrorLogSum.GetAllTempAsync(e.Source, e.DepId);
                if (err != null)
                    errors.AddRange(err);

                // WoPageNumber selects which page of stored errors follows the temporary entries;
                // the temporary entries are not paged here.
                var err2 = await Initializer.Dal.ErrorLogSum.GetAllErrorsAsync(e.Source, e.DepId, e.WoPageNumber);
                if (err2 != null)
                    errors.AddRange(err2);

                // If the requester has already disconnected, the lookup returns null and the
                // response is dropped without error.
                var ddep = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                ddep?.SendPacketAsync(WebErrorLogSum.GenerateReadResponse(errors));
            }
            catch (Exception exx)
            {
                Log.Error(exx, "");
            }
            finally
            {
                monitor?.Dispose();
            }
        }


        #endregion

        #region ConnectionManager

        /// <summary>
        /// Routes raw data by connection id. An unknown id means the client has not logged in, so
        /// the data goes to the login parser; otherwise the registered connection parses the packet
        /// itself.
        /// </summary>
        private static async Task Server_DataReceived(object sender, ConnectionDataEventArgs e)
        {
            try
            {
                var cn = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                // On the login path cn is always null here, and it is passed along as-is to the
                // parser.
                if (cn == null)
                    await Packet.ParseLoginPacket(e.context, e.Data, e.ConnectionUniqueId, cn, e.Sb);
                else
                    await cn.RecievePacketAndParse(Packet.GetPacket(e.Data, e.Sb), e.context, e.ConnectionUniqueId, e.Ip, e.Sb);

                // The received message is logged only after parsing returns normally; if parsing
                // throws, the catch skips this log.
                Initializer.Dal.SignalRLogger.SlogReceviedMsg_Insert(e.Data, e.ConnectionUniqueId);
            }
            catch (Exception exx)
            {
                Log.Error(exx, "");
            }
        }

        /// <summary>
        /// Releases a closed connection. The method does its work synchronously and returns a
        /// completed task, with the unregistering pushed to the thread pool.
        /// </summary>
        private static Task Server_OnDisconnected(object sender, ConnectionDataEventArgs e)
        {
            using (var _ = new JaegerMonitor())
            {
                try
                {
                    // Disposal comes before unregistering, so the connection stops its own work
                    // before ConnectionManager removes it. An id with no connection does nothing.
                    var cn = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    cn?.Dispose($"HubConnection.Server_OnDisconnected");
                    if (cn != null)
                        Task.Run(() => ConnectionManager.UnHandleConnection(cn, "Server_OnDisconnected", cn.Source));
                }
                catch (OperationCanceledException)
                {
                    // Suppress – expected during app shutdown
                }
                catch (Exception exx)
                {
                    Log.Error(exx, "");
                }
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Handles one login: validates it through ConnectionManager, records a login history row,
        /// registers the connection on success, and always sends the status packet back to the
        /// client.
        /// </summary>
        private static async Task Instance_OnLogin(object sender, LoginRequestEventArgs e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Login, 1);
                // The history row takes the server time when handling starts, before validation,
                // so it reflects arrival time rather than completion.
                var loginHistory = new ClientLoginHistory()
                {
                    LoginDateM = DateTime.Now,
                    ConnectionUniqueId = e.ConnectionUniqueId
                };
                LoginExtention res = await ConnectionManager.ProcessLoginAsync(e);
                // Clock skew of five minutes or more either way is only logged, not rejected. For
                // example, a client at 10:00 against a server at 10:06 gives 6 minutes and is
                // logged, while 4.9 minutes is not.
                if (e.ConnectionData.ClientTime.HasValue && Math.Abs((e.ConnectionData.ClientTime.Value - DateTime.Now).TotalMinutes) >= 5)
                    WebErrorLog.ErrorLogInstance.Debug($"Client Time is wrong.DepId:{e.ConnectionData?.UserInfo?.DepId}.User:{e.ConnectionData.Username},ClientTime:{e.ConnectionData.ClientTime}.ServerTime:{DateTime.Now}");
                ClsConnectionData connectionData = null;
                // The history row is filled from the request data whatever the outcome, so failed
                // attempts are recorded too.
                loginHistory.LoadFromLoginExtention(e.ConnectionData);
                loginHistory.Ip = e?.Ip ?? "";
                
                // Only an OK result registers the connection. Every other status leaves
                // connectionData null, which also blocks the sync step at the end.
                if (res.Status == EnLoginResult.OK)
                {
                    // The department id comes from the validated user info, not from the client
                    // request.
                    connectionData = await ConnectionManager.HandleConnection(e.Context, e.ConnectionUniqueId, res.UserInfo.DepId, e.ConnectionData, res.UserInfo, e.Ip);
                    // A missing or empty sync token is filled from stored sync data keyed by the
                    // new connection's hash id; a null load leaves SyncInfo null.
                    if ((res.UserInfo?.SyncInfo?.Token ?? Guid.Empty) == Guid.Empty)
                    {
                        res.UserInfo.SyncInfo = (await Initializer.Dal.Sync.LoadDataAsync(connectionData.HashId))?.value;
                    }
                    // The hash id falls back to 0 when registration returned null.
                    loginHistory.HashId = connectionData?.HashId ?? 0;
                }
                else
                {
                    // A failed login is recorded as disconnected at once, with the failure message
                    // as the reason.
                    loginHistory.DisconnectDateM = DateTime.Now;
                    loginHistory.DisconnectDescription= res.LoginResultMessage;
                }
                // The history insert is not awaited, so the status packet below is sent without
                // waiting for the log write.
                Initializer.Dal.ClientLoginHistory.InsertLogAsync(loginHistory);

                // The status packet uses the compression mode requested by the client and goes to
                // the raw context and id, so it also reaches clients that were not registered.
                await ServerFactory.Instance.SendToClient(res.GenerateLoginStatusPacket(e.Context), e.Context, e.ConnectionUniqueId, e.ConnectionData.CompressedMode, $"instance_onLogin!");
                // Sync starts only after the status packet has been sent, and only when the client
                // asked for it and registration succeeded; it is not awaited.
                if (e?.ConnectionData?.SyncRequested == true && connectionData != null)
                    connectionData.SyncAsync();
            }
            catch (Exception exx)
            {
                Log.Error(exx, "");
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        #endregion

        #endregion
    }
}
