/*
 * Connects the server's web contexts to the data-layer handlers and reacts to the transport's
 * receive, disconnect, delivery and login events. Init runs once per process: it stores the tax
 * connection manager, calls HandleEvents to subscribe every context event and the ServerFactory
 * events, then starts background maintenance tasks. Incoming bytes reach Server_DataReceived,
 * which sends traffic from connections not yet registered to login parsing and traffic from known
 * connections to that connection's own parser. Login requests come back through Instance_OnLogin,
 * which registers the connection with ConnectionManager, records login history and replies with a
 * status packet. Handlers catch their own exceptions, and most log them to WebErrorLog instead of
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using PacketParser.EventArgs.Connection;
using Server.Core.Connection.Dal;
using Serilog;
using PacketParser.Entities;
using SharedServer.Core.Connection.Dal;
using PacketParser.LogPacket;
using PacketParser.BusinessLayer;

namespace Server.Core.Connection
{
    public partial class HubConnection
    {
        #region Initial
        /// <summary>
        /// Set only inside Init, before HandleEvents runs, so the per-context tax service and order
        /// objects built there and the HandleConnection call in Instance_OnLogin all receive the
        /// manager passed to Init rather than a null value.
        /// </summary>
        public static PacketParser.TaxService.ITaxConnectionManager TaxConnectionManager { get; private set; }
        /// <summary>
        /// Set at the start of Init, before any subscription work, so a second call returns at once
        /// even if the first one threw partway through.
        /// </summary>
        static bool _initialized;

        /// <summary>
        /// tanzim event haii ke ayand  be contextha agahi mishavand
        /// </summary>
        static void HandleEvents(IEnumerable<PacketParser.Entities.WebContextHolder> contexts)
        {
            // One try covers the whole method, so an exception while wiring one context stops the
            // loop and also skips the ServerFactory subscriptions at the end; the catch only logs.
            try
            {
                // With null contexts no context events are wired, but the ServerFactory receive
                // and disconnect handlers below are still subscribed.
                if (contexts != null)
                {
                    foreach (var context in contexts)
                    {
                        // Both objects are created once per loop pass from the shared
                        // TaxConnectionManager, and their instance methods become the order and
                        // tax-login handlers for that context only.
                        var taxService = new clsTaxService(TaxConnectionManager);
                        var orderClass = new Connection.Dal.ClsOrder(TaxConnectionManager);

                        // Null entries in the sequence are skipped, so every subscription below
                        // runs only for real contexts.
                        if (context is not null)
                        {
                            // Each event is first unsubscribed and then subscribed with the same
                            // delegate; removing a handler that is not attached does nothing, so
                            // this leaves exactly one copy attached even if the same context
                            // appears twice.
                            context.LoginExtention.OnLoginRequest -= Instance_OnLogin;
                            context.LoginExtention.OnLoginRequest += Instance_OnLogin;

                            // From here on, each entity event of the context is routed to a method
                            // on a data-layer singleton, so every context shares one handler
                            // object per entity type.
                            context.WebLkInfo.OnSaveRequest -= Server.Core.Connection.Dal.Department.ClsLkInfo.Instance.WebLkInfo_OnSaveRequest;
                            context.WebLkInfo.OnSaveRequest += Server.Core.Connection.Dal.Department.ClsLkInfo.Instance.WebLkInfo_OnSaveRequest;

                            context.WebCusTitle.OnSaveRequest -= ClsCusTitle.CusTitleInstance.CusTitleInstance_OnSaveRequest;
                            context.WebCusTitle.OnSaveRequest += ClsCusTitle.CusTitleInstance.CusTitleInstance_OnSaveRequest;

                            context.CustomerRole.OnSaveRequest -= ClsCustomerRole.CustomerRoleInstance.CustomerRoleInstance_OnSaveRequest;
                            context.CustomerRole.OnSaveRequest += ClsCustomerRole.CustomerRoleInstance.CustomerRoleInstance_OnSaveRequest;

                            context.AghsatMGroup.OnSaveRequest -= clsAghsatMGroup.Instance.AghsatMGroupInstance_OnSaveRequestAsync;
                            context.AghsatMGroup.OnSaveRequest += clsAghsatMGroup.Instance.AghsatMGroupInstance_OnSaveRequestAsync;

                            context.WebAghsatAshkhas.OnSaveRequest -= ClsAghsatAshkhas.AghsatAshkhasInstance.AghsatAshkhasInstance_OnSaveRequest;
                            context.WebAghsatAshkhas.OnSaveRequest += ClsAghsatAshkhas.AghsatAshkhasInstance.AghsatAshkhasInstance_OnSaveRequest;

                            context.WebAghsatShakhsi.OnSaveRequest -= ClsAghsatShakhsi.AghsatShakhsiInstance.AghsatShakhsiInstance_OnSaveRequest;
                            context.WebAghsatShakhsi.OnSaveRequest += ClsAghsatShakhsi.AghsatShakhsiInstance.AghsatShakhsiInstance_OnSaveRequest;

                            context.WebApplicationSetting.OnSaveRequest -= ClsAppicationSettings.AppicationSettingsInstance.AppSettingInstance_OnSaveRequest;
                            context.WebApplicationSetting.OnSaveRequest += ClsAppicationSettings.AppicationSettingsInstance.AppSettingInstance_OnSaveRequest;

                            context.WebCallingLog.OnSaveRequest -= ClsCallingLog.CallingLogInstance.CallingLogInstance_OnSaveRequest;
                            context.WebCallingLog.OnSaveRequest += ClsCallingLog.CallingLogInstance.CallingLogInstance_OnSaveRequest;

                            context.WebContactUs.OnSaveRequest -= ClsContactsUs.ContactsUsInstance.ContactUsInstance_OnSaveRequestAsync;
                            context.WebContactUs.OnSaveRequest += ClsContactsUs.ContactsUsInstance.ContactUsInstance_OnSaveRequestAsync;

                            // Temporary save, temporary commit and password recovery for customers
                            // use static ClsCustomer methods, while normal save and read response
                            // use the CusInstance singleton.
                            context.WebCus.OnTempSaveRequest -= ClsCustomer.CustomerInstance_OnTempSaveRequest;
                            context.WebCus.OnTempSaveRequest += ClsCustomer.CustomerInstance_OnTempSaveRequest;

                            context.WebCus.OnTempCommitRequest -= ClsCustomer.CustomerInstance_OnTempCommitRequest;
                            context.WebCus.OnTempCommitRequest += ClsCustomer.CustomerInstance_OnTempCommitRequest;

                            context.WebCus.OnPasswordRecoveryRequest -= ClsCustomer.CustomerInstance_OnPasswordRecoveryRequest;
                            context.WebCus.OnPasswordRecoveryRequest += ClsCustomer.CustomerInstance_OnPasswordRecoveryRequest;

                            context.WebCus.OnSaveRequest -= ClsCustomer.CusInstance.CustomerInstance_OnSaveRequest;
                            context.WebCus.OnSaveRequest += ClsCustomer.CusInstance.CustomerInstance_OnSaveRequest;

                            context.WebCus.OnReadResponse -= ClsCustomer.CusInstance.WebCus_OnReadResponse;
                            context.WebCus.OnReadResponse += ClsCustomer.CusInstance.WebCus_OnReadResponse;

                            context.WebCusGroup.OnSaveRequest -= ClsCusGroup.CusGroupInstance.CusGroupInstance_OnSaveRequest;
                            context.WebCusGroup.OnSaveRequest += ClsCusGroup.CusGroupInstance.CusGroupInstance_OnSaveRequest;

                            // Delivery reads go to the partitioned delivery class for both the
                            // request and the response side.
                            context.WebDelivery.OnReadRequest -= ClsDeliveryPartitioned.DeliveriInstance.Delivery_OnReadRequest;
                            context.WebDelivery.OnReadRequest += ClsDeliveryPartitioned.DeliveriInstance.Delivery_OnReadRequest;

                            context.WebDelivery.OnReadResponse -= ClsDeliveryPartitioned.DeliveriInstance.ClsDeliveryPartitioned_OnReadResponse;
                            context.WebDelivery.OnReadResponse += ClsDeliveryPartitioned.DeliveriInstance.ClsDeliveryPartitioned_OnReadResponse;

                            context.WebDepot.OnSaveRequest -= ClsDepot.DepotInstance.DepotInstance_OnSaveRequest;
                            context.WebDepot.OnSaveRequest += ClsDepot.DepotInstance.DepotInstance_OnSaveRequest;

                            context.WebDesc.OnSaveRequest -= ClsDesc.DescInstance.DescInstance_OnSaveRequest;
                            context.WebDesc.OnSaveRequest += ClsDesc.DescInstance.DescInstance_OnSaveRequest;

                            context.WebIntroductionMethod.OnSaveRequest -= ClsIntroductionMethod.IntroductionMethodInstance.DescInstance_OnSaveRequest;
                            context.WebIntroductionMethod.OnSaveRequest += ClsIntroductionMethod.IntroductionMethodInstance.DescInstance_OnSaveRequest;

                            context.WebEntitySync.OnSaveRequest -= ClsSyncEntity.Instance.SyncInstance_OnSaveRequest;
                            context.WebEntitySync.OnSaveRequest += ClsSyncEntity.Instance.SyncInstance_OnSaveRequest;

                            // Error-log summary reads are served by ErrorLogInstance_OnReadRequest
                            // in this class rather than by a data-layer singleton.
                            context.WebErrorLogSum.OnReadRequest -= ErrorLogInstance_OnReadRequest;
                            context.WebErrorLogSum.OnReadRequest += ErrorLogInstance_OnReadRequest;

                            // The four file events (write, save, delete, commit) are all handled
                            // by the same FileInfoInstance object.
                            context.WebFileInfo.OnWriteRequest -= ClsFileInfo.FileInfoInstance.FileInstance_OnWriteRequest;
                            context.WebFileInfo.OnWriteRequest += ClsFileInfo.FileInfoInstance.FileInstance_OnWriteRequest;

                            context.WebFileInfo.OnSaveRequest -= ClsFileInfo.FileInfoInstance.WebFileInfo_OnSaveRequest;
                            context.WebFileInfo.OnSaveRequest += ClsFileInfo.FileInfoInstance.WebFileInfo_OnSaveRequest;

                            context.WebFileInfo.OnDeleteRequest -= ClsFileInfo.FileInfoInstance.FileInstance_OnDeleteRequest;
                            context.WebFileInfo.OnDeleteRequest += ClsFileInfo.FileInfoInstance.FileInstance_OnDeleteRequest;

                            context.WebFileInfo.OnCommitRequest -= ClsFileInfo.FileInfoInstance.FileInstance_OnCommitRequest;
                            context.WebFileInfo.OnCommitRequest += ClsFileInfo.FileInfoInstance.FileInstance_OnCommitRequest;

                            context.WebGPS.OnSaveRequest -= ClsGps.GpsInstance.GpsInstance_OnSaveRequest;
                            context.WebGPS.OnSaveRequest += ClsGps.GpsInstance.GpsInstance_OnSaveRequest;

                            context.WebProduct.OnSaveRequest -= ClsProduct.ProductInstance.ProductInstance_OnSaveRequest;
                            context.WebProduct.OnSaveRequest += ClsProduct.ProductInstance.ProductInstance_OnSaveRequest;
                            
                            // Product has separate handlers for save, read request and read
                            // response on the same singleton.
                            context.WebProduct.OnReadRequest -= ClsProduct.ProductInstance.ProductInstance_OnReadRequest;
                            context.WebProduct.OnReadRequest += ClsProduct.ProductInstance.ProductInstance_OnReadRequest;

                            context.WebProduct.OnReadResponse -= ClsProduct.ProductInstance.ProductInstance_OnReadResponse;
                            context.WebProduct.OnReadResponse += ClsProduct.ProductInstance.ProductInstance_OnReadResponse;

                            context.WebPrdGroup.OnSaveRequest -= ClsProductGroup.ProductGroupInstance.PrdGroupInstance_OnSaveRequest;
                            context.WebPrdGroup.OnSaveRequest += ClsProductGroup.ProductGroupInstance.PrdGroupInstance_OnSaveRequest;

                            context.WebPrdVahed.OnSaveRequest -= ClsProductVahed.ProductVahedInstance.PrdVahedInstance_OnSaveRequest;
                            context.WebPrdVahed.OnSaveRequest += ClsProductVahed.ProductVahedInstance.PrdVahedInstance_OnSaveRequest;

                            context.WebNews.OnReadRequest -= ClsNews.NewsInstance.NewsInstance_OnReadRequest;
                            context.WebNews.OnReadRequest += ClsNews.NewsInstance.NewsInstance_OnReadRequest;

                            context.WebNews.OnSaveRequest -= ClsNews.NewsInstance.NewsInstance_OnSaveRequest;
                            context.WebNews.OnSaveRequest += ClsNews.NewsInstance.NewsInstance_OnSaveRequest;

                            context.WebHyperLink.OnReadRequest -= ClsHyperLink.HyperLinkInstance.HyperLinkInstance_OnReadRequest;
                            context.WebHyperLink.OnReadRequest += ClsHyperLink.HyperLinkInstance.HyperLinkInstance_OnReadRequest;

                            context.WebHyperLink.OnSaveRequest -= ClsHyperLink.HyperLinkInstance.HyperLinkInstance_OnSaveRequest;
                            context.WebHyperLink.OnSaveRequest += ClsHyperLink.HyperLinkInstance.HyperLinkInstance_OnSaveRequest;

                            context.WebUserAcc.OnSaveRequest -= ClsUserAcc.UserAccInstance.UserAccInstance_OnSaveRequest;
                            context.WebUserAcc.OnSaveRequest += ClsUserAcc.UserAccInstance.UserAccInstance_OnSaveRequest;

                            context.WebCustomerAddress.OnSaveRequest -= ClsCustomerAddress.CustomerAddressInstance_OnSaveRequest;
                            context.WebCustomerAddress.OnSaveRequest += ClsCustomerAddress.CustomerAddressInstance_OnSaveRequest;

                            // Order read, save and temporary save go to this context's own
                            // orderClass instance created at the top of the loop pass.
                            context.WebOrder.OnReadRequest -= orderClass.FactorInstance_OnReadRequest;
                            context.WebOrder.OnReadRequest += orderClass.FactorInstance_OnReadRequest;

                            context.WebOrder.OnSaveRequest -= orderClass.FactorInstance_OnSaveRequest;
                            context.WebOrder.OnSaveRequest += orderClass.FactorInstance_OnSaveRequest;

                            context.WebOrder.OnSaveTempRequest -= orderClass.FactorInstance_OnSaveTempRequest;
                            context.WebOrder.OnSaveTempRequest += orderClass.FactorInstance_OnSaveTempRequest;

                            context.WebReception.OnReadRequest -= ClsReception.ReceptionInstance.ReceptionInstance_OnReadRequest;
                            context.WebReception.OnReadRequest += ClsReception.ReceptionInstance.ReceptionInstance_OnReadRequest;

                            context.WebReception.OnSaveRequest -= ClsReception.ReceptionInstance.ReceptionInstance_OnSaveRequest;
                            context.WebReception.OnSaveRequest += ClsReception.ReceptionInstance.ReceptionInstance_OnSaveRequest;

                            context.WebPardakht.OnSaveRequest -= ClsPardakht.PardakhtInstance.PardakhtInstance_OnSaveRequest;
                            context.WebPardakht.OnSaveRequest += ClsPardakht.PardakhtInstance.PardakhtInstance_OnSaveRequest;

                            context.WebPardakht.OnReadRequest -= ClsPardakht.PardakhtInstance.PardakhtInstance_OnReadRequest;
                            context.WebPardakht.OnReadRequest += ClsPardakht.PardakhtInstance.PardakhtInstance_OnReadRequest;

                            context.WebHesabTree.OnSaveRequest -= ClsHesabTree.HesabTreeInstance.HesabTreeInstance_OnSaveRequest;
                            context.WebHesabTree.OnSaveRequest += ClsHesabTree.HesabTreeInstance.HesabTreeInstance_OnSaveRequest;

                            context.WebVisit.OnSaveRequest -= ClsVisit.VisitInstance.VisitInstance_OnSaveRequest;
                            context.WebVisit.OnSaveRequest += ClsVisit.VisitInstance.VisitInstance_OnSaveRequest;

                            context.WebTafsilGroup.OnSaveRequest -= ClsTafsilGroup.TafsilGroupInstance.TafsilLevelInstance_OnSaveRequest;
                            context.WebTafsilGroup.OnSaveRequest += ClsTafsilGroup.TafsilGroupInstance.TafsilLevelInstance_OnSaveRequest;

                            context.WebViewCheckM.OnSaveRequest -= ClsViewCheckM.ViewCheckMInstance.ViewCheckMInstance_OnSaveRequest;
                            context.WebViewCheckM.OnSaveRequest += ClsViewCheckM.ViewCheckMInstance.ViewCheckMInstance_OnSaveRequest;

                            context.WebViewCheckSh.OnSaveRequest -= ClsViewCheckSh.ViewCheckShInstance.ViewCheckShInstance_OnSaveRequest;
                            context.WebViewCheckSh.OnSaveRequest += ClsViewCheckSh.ViewCheckShInstance.ViewCheckShInstance_OnSaveRequest;

                            context.WebKol.OnSaveRequest -= ClsKol.KolInstance.KolInstance_OnSaveRequest;
                            context.WebKol.OnSaveRequest += ClsKol.KolInstance.KolInstance_OnSaveRequest;

                            context.WebMoein.OnSaveRequest -= ClsMoein.MoeinInstance.MoeinInstance_OnSaveRequest;
                            context.WebMoein.OnSaveRequest += ClsMoein.MoeinInstance.MoeinInstance_OnSaveRequest;

                            context.WebTafsil.OnSaveRequest -= ClsTafsil.TafsilInstance.TafsilInstance_OnSaveRequest;
                            context.WebTafsil.OnSaveRequest += ClsTafsil.TafsilInstance.TafsilInstance_OnSaveRequest;

                            // Delivery confirmations for packets return through
                            // PacketInstance_OnResponse in this class, which hands them to the
                            // matching connection.
                            context.Packet.OnResponse -= PacketInstance_OnResponse;
                            context.Packet.OnResponse += PacketInstance_OnResponse;

                            context.WebLastPrice.OnSaveRequest -= ClsLastPrice.Instance.LastPriceInstance_OnSaveRequest;
                            context.WebLastPrice.OnSaveRequest += ClsLastPrice.Instance.LastPriceInstance_OnSaveRequest;

                            context.WebUserLog.OnSaveRequest -= ClsUserLog.UserLogInstance.UserLogInstance_OnSaveRequest;
                            context.WebUserLog.OnSaveRequest += ClsUserLog.UserLogInstance.UserLogInstance_OnSaveRequest;

                            context.WebExecuteQuery.OnExecuteQueryRequest -= ClsExecuteQuery.QueryInstance.WebExecuteQuery_OnExecuteQueryRequest;
                            context.WebExecuteQuery.OnExecuteQueryRequest += ClsExecuteQuery.QueryInstance.WebExecuteQuery_OnExecuteQueryRequest;

                            // Cheque operation handlers are referenced by their full namespace
                            // path on their own singletons.
                            context.WebChequeMOperation.OnSaveRequest -= Server.Core.Connection.Dal.Cheque.ChequeMOperation.ChequeMOperationInstance.WebChequeMOperation_OnSaveRequest;
                            context.WebChequeMOperation.OnSaveRequest += Server.Core.Connection.Dal.Cheque.ChequeMOperation.ChequeMOperationInstance.WebChequeMOperation_OnSaveRequest;

                            context.WebChequeShOperation.OnSaveRequest -= Server.Core.Connection.Dal.Cheque.ChequeShOperation.ChequeShOperationInstance.WebChequeShOperation_OnSaveRequest;
                            context.WebChequeShOperation.OnSaveRequest += Server.Core.Connection.Dal.Cheque.ChequeShOperation.ChequeShOperationInstance.WebChequeShOperation_OnSaveRequest;

                            context.WebSanad.OnSaveRequest -= ClsSanad.SanadInstance.SanadInstance_OnSaveRequest;
                            context.WebSanad.OnSaveRequest += ClsSanad.SanadInstance.SanadInstance_OnSaveRequest;

                            context.WebPrdAnbarGardani.OnSaveRequest -= ClsPrdAnbarGardani.PrdAnbarGardaniInstance.PrdAnbarGardaniInstance_OnSaveRequest;
                            context.WebPrdAnbarGardani.OnSaveRequest += ClsPrdAnbarGardani.PrdAnbarGardaniInstance.PrdAnbarGardaniInstance_OnSaveRequest;

                            context.WebPrdSerial.OnSaveRequest -= clsPrdSerial.Instance.Instance_OnSaveRequest;
                            context.WebPrdSerial.OnSaveRequest += clsPrdSerial.Instance.Instance_OnSaveRequest;

                            context.WebAccount.OnSaveRequest -= clsAccount.Instance.AccountInstance_OnSaveRequest;
                            context.WebAccount.OnSaveRequest += clsAccount.Instance.AccountInstance_OnSaveRequest;

                            context.Note.OnSaveRequest -= ClsNote.Instance.NoteInstance_OnSaveRequest;
                            context.Note.OnSaveRequest += ClsNote.Instance.NoteInstance_OnSaveRequest;

                            // Tax login uses the per-context taxService, so it works with the
                            // TaxConnectionManager stored by Init.
                            context.TaxLogin.OnLoginRequest -= taxService.TaxInstance_OnLoginRequestAsync;
                            context.TaxLogin.OnLoginRequest += taxService.TaxInstance_OnLoginRequestAsync;

                            // The three tax-related order requests share the same orderClass
                            // instance as the order read and save handlers above.
                            context.WebOrder.OnSendToTaxServiceRequest -= orderClass.OrderInstance_OnSendToTaxServiceRequestAsync;
                            context.WebOrder.OnSendToTaxServiceRequest += orderClass.OrderInstance_OnSendToTaxServiceRequestAsync;

                            context.WebOrder.OnTaxEconomicCodeStateRequest -= orderClass.OrderInstance_OnTaxEconomicCodeStateRequestAsync;
                            context.WebOrder.OnTaxEconomicCodeStateRequest += orderClass.OrderInstance_OnTaxEconomicCodeStateRequestAsync;

                            context.WebOrder.OnTaxServiceTrackRequest -= orderClass.OrderInstance_OnTaxServiceTracykingRequestAsync;
                            context.WebOrder.OnTaxServiceTrackRequest += orderClass.OrderInstance_OnTaxServiceTracykingRequestAsync;

                            context.AttPersonLeave.OnSaveRequest -= ClsAttPersonLeave.Instance.AttPersonLeaveInstance_OnSaveRequestAsync;
                            context.AttPersonLeave.OnSaveRequest += ClsAttPersonLeave.Instance.AttPersonLeaveInstance_OnSaveRequestAsync;

                            context.DiscoupntCoupon.OnSaveRequest -= clsDiscountCoupon.Instance.Instance_OnSaveRequest;
                            context.DiscoupntCoupon.OnSaveRequest += clsDiscountCoupon.Instance.Instance_OnSaveRequest;

                            // The department handler for attendance comes from the SharedServer
                            // data layer, unlike most others here.
                            context.AttDepartment.OnSaveRequest -= SharedServer.Core.Connection.Dal.AttPersonLeave.ClsAttDepartment.Instance.Instance_OnSaveRequest;
                            context.AttDepartment.OnSaveRequest += SharedServer.Core.Connection.Dal.AttPersonLeave.ClsAttDepartment.Instance.Instance_OnSaveRequest;

                            context.Tax.OnSaveRequest -= clsTaxClass.Instance.Instance_OnSaveRequest;
                            context.Tax.OnSaveRequest += clsTaxClass.Instance.Instance_OnSaveRequest;

                            context.TaxOrderLog.OnSaveRequest -= clsTaxOrderLog.Instance.InstanceOnSaveRequestAsync;
                            context.TaxOrderLog.OnSaveRequest += clsTaxOrderLog.Instance.InstanceOnSaveRequestAsync;

                            context.ProductPriceLevel.OnSaveRequest -= clsProductPriceLevel.Instance.OnSaveRequestAsync;
                            context.ProductPriceLevel.OnSaveRequest += clsProductPriceLevel.Instance.OnSaveRequestAsync;

                            context.SanadStatusReport.OnSaveRequest -= clsSanadStatusReport.Instance.OnSaveRequestAsync;
                            context.SanadStatusReport.OnSaveRequest += clsSanadStatusReport.Instance.OnSaveRequestAsync;

                            // Device log events for persons go to the attendance device
                            // communication service singleton.
                            context.DeviceLogOnPerson.OnSaveRequest -= Server.Core.Connection.Dal.TcpConnection.Attendance.clsDeviceCommunicationService.Instance.Instance_OnSaveRequest;
                            context.DeviceLogOnPerson.OnSaveRequest += Server.Core.Connection.Dal.TcpConnection.Attendance.clsDeviceCommunicationService.Instance.Instance_OnSaveRequest;

                            context.SanadPrint.OnSaveRequest -= clsSanadPrint.Instance.Instance_OnSaveRequest;
                            context.SanadPrint.OnSaveRequest += clsSanadPrint.Instance.Instance_OnSaveRequest;
                        }
                    }
                }

                // These subscriptions are process-wide and sit outside the loop, so they are made
                // once however many contexts there are; the remove-then-add pattern again keeps a
                // single copy.
                ServerFactory.Instance.DataReceived -= Server_DataReceived;
                ServerFactory.Instance.DataReceived += Server_DataReceived;

                ServerFactory.Instance.Disconnected -= Server_OnDisconnected;
                ServerFactory.Instance.Disconnected += Server_OnDisconnected;

            }
            catch (Exception ex)
            {
                // The error is only logged, so Init goes on to start its background tasks even if
                // wiring failed.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// shorooa  tanzimat  Server
        /// </summary>
        /// <param name="contexts">ba eslam khod  context haii ke ayand be unha  elam shod  peyda shavand</param>
        public static void Init(
            IEnumerable<PacketParser.Entities.WebContextHolder> contexts,
            short countOfReceiveDataFromWp,
            PacketParser.TaxService.ITaxConnectionManager taxManager)
        {
            // Covers only the synchronous part of Init; exceptions inside the tasks started below
            // stay in those tasks and do not reach this catch.
            try
            {
                // Makes Init run once per process; later calls with other contexts or another tax
                // manager have no effect.
                if (_initialized)
                    return;

                _initialized = true;
                // Must come before HandleEvents, which builds the per-context tax and order
                // objects from this property.
                TaxConnectionManager = taxManager;

                // Handlers are wired before any background work starts; HandleEvents logs its own
                // failures, so execution always continues here.
                HandleEvents(contexts);
                // The web-shop sync (its sites scanned, their pending requests taken countOfReceiveDataFromWp at a time).
                if (Server.Core.Assistance.Initializer.Dal.WooCommerce != null)
                    Task.Run(() => Server.Core.Assistance.Initializer.Dal.WooCommerce.StatWordPressSyncAsync(contexts.FirstOrDefault(), countOfReceiveDataFromWp));

                // The three file maintenance jobs are started on the thread pool and not awaited,
                // so they run concurrently with each other and with the rest of startup, with no
                // order between them.
                if (Server.Core.Assistance.Initializer.Dal.FileInfo != null)
                {
                    Task.Run(Server.Core.Assistance.Initializer.Dal.FileInfo.DeleteTempsAsync);
                    Task.Run(Server.Core.Assistance.Initializer.Dal.FileInfo.UpdateAllFilesCrcAsync);
                    Task.Run(Server.Core.Assistance.Initializer.Dal.FileInfo.FillUrlAsync);
                }
                // Barcode relation updating is also started in the background without waiting, and
                // only when the product data layer is present.
                if (Server.Core.Assistance.Initializer.Dal.Product != null)
                {
                    Task.Run(Server.Core.Assistance.Initializer.Dal.Product.UpdateBarcodeRelationsAsync);
                }
            }
            catch (Exception ex)
            {
                // Logs failures from the guard, the assignment and task scheduling; the background
                // jobs report nothing here.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// event jahat javabe packet
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static async Task PacketInstance_OnResponse(object sender, BaseEventArgs e)
        {
            // The monitor is named after the method and disposed through using when the method
            // exits, including after a caught exception.
            using var monitor = new PacketParser.Entities.JaegerMonitor("PacketInstance_OnResponse");
            try
            {
                // The response is marked as processed before the null checks, so it is counted
                // even when the event data or the connection is missing.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.SendResponse, 1, true);

                if (e != null)
                {
                    // Lookup by the unique id; if the connection has already been closed and
                    // removed, the result is null and the delivery notice is dropped.
                    var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    if (connection != null)
                    {
                        // Passes the packet reference id and part number so the connection can
                        // record which part of which outgoing packet the client confirmed.
                        await connection.PacketDeliveredAsync(e.PacketReferenceId, e.Part);
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Writes a send-request log entry through the SignalR logger on the thread pool; Task.Run
        /// unwraps the async call, so awaiting it waits for the insert to finish.
        /// </summary>
        static async Task Server_OnSendRequst(object sender, LoggerSendEventArgs e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("Server_OnSendRequst");
            try
            {
                // If the SignalRLogger data layer is null the lambda throws, and that exception
                // surfaces through the await and is logged by the catch.
                await Task.Run(() => Server.Core.Assistance.Initializer.Dal.SignalRLogger.SlogSendReq_InsertAsync(e.pack, e.Source, e.DepId, e.UserId, e.Connections));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Same pattern as the send-request logger, recording that the packet was sent to the
        /// listed connections.
        /// </summary>
        static async Task Server_OnSent(object sender, LoggerSendEventArgs e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("Server_OnSent");
            try
            {
                await Task.Run(() => Server.Core.Assistance.Initializer.Dal.SignalRLogger.SlogSent_InsertAsync(e.pack, e.Connections));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Answers an error-log summary read for the requesting department and source and sends the
        /// result back on the same connection.
        /// </summary>
        static async Task ErrorLogInstance_OnReadRequest(object sender, ErrorLogSumEventArgs e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("ErrorLogInstance_OnReadRequest");
            try
            {
                // Queries the whole date range, from DateTime.MinValue to DateTime.MaxValue,
                // filtered to a one-item list holding the request's source, with the remaining
                // arguments fixed.
                var res = await Server.Core.Assistance.Initializer.Dal.ErrorLogSum.GetAllAsync(e.DepId, DateTime.MinValue, DateTime.MaxValue, new List<ENSource> { e.Source }, 0, false, 100, "", default);
                // With a null result the null-conditional chain leaves list as null, and that null
                // is still passed on to build the response.
                var list = res?.Cast<PacketParser.Entities.IErrorLogSum>()?.ToList();

                var conn = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                // The send is started but not awaited, so the handler returns without waiting for
                // it and a failing send does not reach the catch below; with no live connection
                // nothing is sent.
                conn?.SendPacketAsync(PacketParser.Entities.WebErrorLogSum.GenerateReadResponse(list));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// zamani ke server packet jadid daryaft mikonad
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">etelaat context + packet</param>
        static async Task Server_DataReceived(object sender, ConnectionDataEventArgs e)
        {
            // Every incoming chunk of data goes through here, and the connection registry decides
            // which parse path it takes.
            try
            {
                // A missing entry means the client has not completed login yet, because
                // connections are only registered in Instance_OnLogin after a successful login.
                var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                if (connection is null)
                {
                    // For unregistered clients the raw data is treated as a login packet; the null
                    // connection is passed on as is, and a valid login request comes back through
                    // the OnLoginRequest event wired in HandleEvents.
                    await PacketParser.Packet.ParseLoginPacket(e.context, e.Data, e.ConnectionUniqueId, connection,e.Sb);
                }
                else
                {
                    // For registered clients the bytes are first turned into a packet object and
                    // then handed to that connection along with its context, id and IP.
                    var pc = PacketParser.Packet.GetPacket(e.Data, e.Sb);
                    await connection.RecievePacketAndParse(pc, e.context, e.ConnectionUniqueId, e.Ip,e.Sb);
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// in function  ba disconnect shodan  client seda zade shode ast
        /// </summary>
        static Task Server_OnDisconnected(object sender, ConnectionDataEventArgs e)
        {
            // The method is not async; every path returns an already completed task.
            using var monitor = new PacketParser.Entities.JaegerMonitor("Server_OnDisconnected");
            // Cancellation exceptions are swallowed without logging; other exceptions are logged,
            // and both cases fall through to the final return.
            try
            {
                var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                // The connection is disposed right away, with this method's name as the reason,
                // before it is removed from the manager.
                connection?.Dispose("HubConnection.Server_OnDisconnected");
                if (connection is not null)
                {
                    // Removal from ConnectionManager runs in the background and is not awaited, so
                    // the disconnect handler returns without waiting for cleanup.
                    _ = Task.Run(() => ConnectionManager.Instance.UnHandleConnection(connection, "Server_OnDisconnected", connection.Source));
                }
                return Task.CompletedTask;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// tabe ee ke dar zamani ke process gereftan login ra shoro mikonad seda zade mishavad
        /// </summary>
        /// <param name="e"></param>
        static async Task Instance_OnLogin(object sender, LoginRequestEventArgs e)
        {
            // Handles login for a new client: it validates through ConnectionManager, registers
            // the connection on success, logs history, replies with the status and can start a
            // sync.
            using var monitor = new PacketParser.Entities.JaegerMonitor("Instance_OnLogin");
            try
            {
                // A username equal to clientacc in any letter case ends processing here: no result
                // is marked, no history is saved and no status packet is sent.
                if (!string.IsNullOrEmpty(e.ConnectionData.Username) && e.ConnectionData.Username.ToLower() == "clientacc")
                {
                    return;
                }

                // The login is counted as processed before validation, so failed logins are
                // counted too.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Login, 1, true);

                // The history record is time-stamped before ProcessLoginAsync, so LoginDateM is
                // the moment handling began rather than when validation finished.
                var loginHistory = new ClientLoginHistory()
                {
                    LoginDateM = DateTime.Now,
                    ConnectionUniqueId = e.ConnectionUniqueId
                };
                //gereftan etelaat vorod 
                var res = await ConnectionManager.Instance.ProcessLoginAsync(e, default);

                // Clock skew only produces a debug log and never blocks login; for example a
                // client time of 10:00 against a server time of 10:06 gives an absolute difference
                // of 6 minutes, which is at least 5 and is logged, while 10:04 against 10:06 gives
                // 2 and is not.
                if (e.ConnectionData.ClientTime.HasValue)
                {
                    if (Math.Abs((e.ConnectionData.ClientTime.Value - DateTime.Now).TotalMinutes) >= 5)
                    {
                        Serilog.Log.Debug($"Client Time is wrong.DepId:{e.ConnectionData?.UserInfo?.DepId}.User:{e.ConnectionData.Username},ClientTime:{e.ConnectionData.ClientTime}.ServerTime:{DateTime.Now}");
                    }
                }

                // Stays null unless login succeeds and HandleConnection returns data; the sync
                // step at the end depends on this.
                ClsConnectionData connectionData = null;
                loginHistory.LoadFromLoginExtention(e.ConnectionData);
                // Stored as an empty string when no IP is available, so the history record never
                // carries a null IP.
                loginHistory.Ip = e?.Ip ?? "";
                // Only a Success status registers the connection; every other status is recorded
                // as an immediate disconnect.
                if (res.Status == PacketParser.Entities.EnLoginResult.Success)
                    {
                        // Registers the connection under the user's department with the tax
                        // manager from Init; after this, Server_DataReceived finds the connection
                        // and stops routing its data to login parsing.
                        var connData = await ConnectionManager.Instance.HandleConnection(e.Context, e.ConnectionUniqueId, res.UserInfo.DepId, e.ConnectionData, res.UserInfo, e.Ip, TaxConnectionManager);
                        connectionData = connData;
                        // When the user info carries no sync token (a null SyncInfo or
                        // Guid.Empty), sync data is loaded by the connection's HashId and stored
                        // on the same UserInfo object that res holds, so the status packet built
                        // later includes it.
                        if ((res.UserInfo?.SyncInfo?.Token ?? Guid.Empty) == Guid.Empty && connectionData is not null)
                        {
                            var hasInfo = res.UserInfo;
                            hasInfo.SyncInfo = (await Server.Core.Assistance.Initializer.Dal.Sync.LoadDataAsync(connectionData.HashId, connectionData.cancellationToken))?.value;
                        }
                        // HashId is 0 in the history when registration returned no connection
                        // data.
                        loginHistory.HashId = connectionData?.HashId ?? 0;

                    }
                    else
                    {
                        // Failed logins are written with a disconnect time equal to the handling
                        // time and the result message as the reason.
                        loginHistory.DisconnectDateM = DateTime.Now;
                        loginHistory.DisconnectDescription = res.LoginResultMessage;
                    }

                // The history insert is started in the background and not awaited, and only when
                // the history data layer is present, so a slow insert does not delay the reply.
                if (Server.Core.Assistance.Initializer.Dal.ClientLoginHistory != null)
                {
                    _ = Task.Run(() => Server.Core.Assistance.Initializer.Dal.ClientLoginHistory.InsertLogAsync(loginHistory, 10));
                }


                // The status packet goes out for both success and failure, using the compression
                // mode the client requested, and is awaited before any sync starts.
                await ServerFactory.Instance.SendToClient(
                    packetData: res.GenerateLoginStatusPacket(e.Context),
                    context: e.Context,
                    ConnectionUniqueId: e.ConnectionUniqueId, CompressedMode: e.ConnectionData.CompressedMode, "instance_onLogin!");

                // Sync starts only when the client asked for it and a connection was registered,
                // and only after the status packet has been sent, so the client gets its login
                // result first.
                if (e?.ConnectionData?.SyncRequested == true && connectionData is not null)
                {
                    // The sync uses the entity summary the client sent at login and runs in the
                    // background without blocking this handler.
                    _ = Task.Run(() => connectionData!.SyncAsync(e.ConnectionData.DepartmentEntitySummery));
                }
            }
            catch (Exception ex)
            {
                // An exception before the send step means the client gets no status packet; the
                // error is only logged.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
    }
}
