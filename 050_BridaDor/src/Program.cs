using System.Net;
using Microsoft.Extensions.Configuration;
using PacketParser.Entities;
using Serilog;
using Server.Core.Connection;

namespace BridaDor
{
    /// <summary>
    /// The main server's start: reads the address and port of its listener from appsettings.json (or
    /// --Server:Ip / --Server:Port), creates the ServerFactory (the key exchange with each client) and its
    /// TCP listener, and runs until it is stopped (Ctrl+C or SIGTERM).
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            Log.Logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();
            var config = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: false)
                .AddCommandLine(args)
                .Build();
            var ip = IPAddress.Parse(config["Server:Ip"] ?? "127.0.0.1");
            int port = int.Parse(config["Server:Port"] ?? "7600");
            WebHesabDAL.ClsConnection.ConnectionString = config["WebHesabDAL:ConnectionString"];
            bussiness.ClsDepartment.AdminUser = config["Department:AdminUser"];
            bussiness.ClsDepartment.AdminPass = config["Department:AdminPass"];
            ServerHub.Assistance.EncriptDecriptUrlData.EncryptionKey = config["UrlData:EncryptionKey"];
            ServerHub.Assistance.EncriptDecriptUrlData.Salt = config["UrlData:Salt"];

            var stopped = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped.TrySetResult(true); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stopped.TrySetResult(true);

            // BridaDor's Initializer: the messages between servers (once a process).
            Initializer.Initialize();
            using (var server = Start(ip, port, config["Server:ContextGuid"], short.Parse(config["Server:CountOfReceiveDataFromWp"] ?? "0")))
            {
                StartEbio(config.GetSection("Ebio:Ports").GetChildren().Select(p => int.Parse(p.Value)));
                Log.Information("Main server listening on {Ip}:{Port}", ip, port);
                await stopped.Task;
                Log.Information("Main server stopping");
            }
            Log.CloseAndFlush();
            return 0;
        }

        /// <summary>
        /// Creates the server factory (one a process), wires the packet handlers as the code does (the data layer,
        /// then HubConnection's events on the context and the factory, once a process) and opens the listener on
        /// the given address.
        /// </summary>
        public static TcpServer Start(IPAddress ip, int port, string contextGuid = null, short countOfReceiveDataFromWp = 0)
        {
            ServerFactory.Instance ??= new ServerFactory();
            var context = WebContextHolder.GetWebContextHolder(contextGuid ?? "");
            Server.Core.Connection.Dal.Initializer.Init(DataLayer(), new[] { context }, countOfReceiveDataFromWp, PacketParser.TaxService.TaxConnectionManagerHolder.Instance);
            return new TcpServer(ServerFactory.Instance, context, ip, port, null, Log.Logger);
        }

        /// <summary>
        /// The Ebio attendance terminals' servers, one a port of the Ebio:Ports setting, raise their logs into the
        /// server's handlers (EbioServerConnectionManager), wired as 049's EbioRealTimeProcess wires its own.
        /// </summary>
        public static void StartEbio(IEnumerable<int> ports)
        {
            var handlers = SharedBridaDor.bussiness.Attendance.EbioServerConnectionManager.instance;
            foreach (var port in ports)
            {
                var ebioServer = new PacketParser.Assistance.Net.Ebio.EbioServerInstanceHolder().GetInstance(port, Log.Logger);
                ebioServer.AdminLog += handlers.EbioServer_AdminLogAsync;
                ebioServer.TimeLog += handlers.EbioServer_TimeLogAsync;
                ebioServer.AlarmLog += handlers.EbioServer_AlarmLogAsync;
                ebioServer.PingLog += handlers.EbioServer_PingLogAsync;
                Log.Information("Ebio terminals' server on port {Port}", port);
            }
        }

        /// <summary>
        /// The data layer the handlers read (Initializer.Dal): BridaDor's classes that implement its interfaces over
        /// SQL Server and are built; the places of those that wait (README, "Left out") are empty, and the handlers
        /// take the code's own paths for a missing data class.
        /// </summary>
        private static Server.Core.AggregateDal DataLayer() => new Server.Core.AggregateDal(
                cus: bussiness.CLSCus.CusInstance, cusGroup: bussiness.CLSCusGroup.CusGroupInstance, cusTitle: bussiness.CLSCusTitle.CusTitleInstance, depot: bussiness.ClsDepot.DepotInstance, hesabtree: bussiness.ClsHesabtree.HesabTreeInstance, order: bussiness.ClsOrder.OrderInstance, pardakht: bussiness.CLSPardakht.PardakhtInstance,
                reception: bussiness.CLSReception.ReceptionInstance, product: bussiness.ClsProducts.ProductsInstance, productGroup: bussiness.ClsPrdGroup.PrdGroupInstance, productVahed: bussiness.CLSPrdVahed.PrdVahedInstance, userAcc: bussiness.CLSUserACC.UserAccInstance, sync: bussiness.ClsSync.SyncInstance,
                settings: bussiness.CLSSettings.SettingInstance, contactUs: bussiness.CLSContactUs.ContactUsInstance, delivery: bussiness.ClsDelivery.DeliveryInstance, news: bussiness.CLSNews.NewsInstance, hyperLink: bussiness.CLSHyperLink.HyperLinkInstance, gps: bussiness.CLSGPS.GpsInstance, user: bussiness.CLSUser.UserInstance,
                department: bussiness.ClsDepartment.DepartmentInstance, userInformation: bussiness.CLSUserInformation.UserInformationInstance, errorLogSum: bussiness.CLSErrorLogSum.ClsErrorLogSumInstance, fileInfo: bussiness.CLSFileInfo.FileInfoInstance, signalRLogger: SignalrLogger.SignalrLoggerInstance,
                applicationSetting: bussiness.CLSApplicationSetting.ApplicationSettingInstance, bufferPackets: Assistance.ClsBufferPacket.BufferPacketInstance, ticket: Tickets.ClsTicket.TicketInstance, ticketDet: Tickets.ClsTicketDet.TicketDetInstance, ticketPart: Tickets.ClsTicketPart.TicketPartInstance,
                desc: bussiness.ClsDesc.DescInstance, visit: bussiness.ClsVisits.VisitsInstance, serverLog: null, wooPendingRequest: bussiness.CLSWooPendingRequest.WooPendingRequestInstance, aghsatShakhsi: new bussiness.CLSAghsatShakhsi(),
                aghsatAshkhas: bussiness.CLSAghsatAshkhas.AghsatAshkhasInstance, clientLoginHistory: bussiness.ClsClientLoginHistory.ClientLoginHistoryInstance, dalViewCheckM: bussiness.CLSViewCheckM.ViewCheckMInstance, dalViewCheckSh: bussiness.CLSViewCheckSh.ViewCheckShInstance,
                dalTafsilGroup: bussiness.CLSTafsilGroup.TafsilLevelInstance, callingLog: bussiness.CLSCallingLog.CallingLogInstance, dalDeliveryPartitioned: bussiness.ClsDeliveryPartitioned.DeliveryInstance,
                dalPacketLog: new bussiness.PacketLog.ClsPacketLog(), dalPacketLogSum: bussiness.PacketLogSum.ClsPacketLogSum.PacketLogSumsInstance,
                entitiesDeliveryStatus: bussiness.CLSEntitiesDeliveryStatus.EntitiesDeliveryStatusInstance, attendaceLogOnAdminRepository: null, attendaceLogOnAlarmRepository: null,
                attendaceLogOnPersoneRepository: bussiness.Attendance.AttendaceLogOnPersonePersistenseRepository.AttendaceLogOnPersoneInstance, attendanceDeviceInfoRepository: bussiness.Attendance.AttendanceDeviceInfoPersistenseRepository.AttendaceDeviceInfoInstance, lastPriceRepository: null,
                kol: bussiness.ClsKol.KolInstance, moein: bussiness.ClsMoein.MoeinInstance, tafsil: bussiness.ClsTafsil.TafsilInstance, userLog: bussiness.ClsUserLog.Instance, sanad: bussiness.CLSSanad.SanadInstance, prdAnbargardani: bussiness.CLSPrdAnbarGardani.PrdAnbarGardaniInstance,
                depEnteghal: bussiness.CLSDepEnteghal.DepEnteghalInstance, lkInfo: null, chequeMOperation: null, chequeShOperation: null, serial: null,
                introductionMethod: null, dalSyncEntity: null, wooMapping: bussiness.CLSWooMapping.WooMappingInstance, account: null, role: null, note: null,
                taxSrvice: null, attPersonLeave: null, coupon: null, message: null, messageSession: null,
                webDepartmentEntitySummery: null, taxerror: null, sms_WhiteList: null, talaVaArz: null,
                attDepartment: null, tax: null, talaVaArzDetail: null, link: null, sms: null, personReport: null,
                taxOrderLog: null, aghsatMGroup: null, smsParserTemplate: null, productPriceLevel: null,
                paymentGateway: null, sanadStatusReport: null, deviceService: null, wooCommerce: bussiness.CLSWooCommerce.WooCommerceInstance,
                syncEntityByHash: null, sanadPrint: null) { ProductAttribute = bussiness.ClsProductAttribute.ProductAttributeInstance };
    }
}
