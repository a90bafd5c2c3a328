/*
 * Keeps one set of packet receivers per context guid in a process-wide map, and builds a holder
 * with all its receivers the first time its guid is asked for. Each receiver property is filled
 * once, when the holder is constructed, and returns that same object on every read. Handlers
 * attached by one caller are therefore seen by every later caller of the same guid. Sync is the
 * exception: it reads one shared instance instead of owning one. Holders made with the public
 * constructor stay outside the map.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Department;
using PacketParser.Entities.Synchronization;
using PacketParser.Entities.WordPress;
using System;
using System.Collections.Concurrent;

namespace PacketParser.Entities
{
    /// <summary>
    /// The receivers of one context (one database/connection set): Packet.ParsePacket hands each
    /// received packet to the receiver of its type, and waiters and services subscribe to the
    /// events of the same receivers. Contexts are kept by their guid, so every caller of
    /// GetWebContextHolder with one guid shares the same receivers.
    /// </summary>
    public class WebContextHolder
    {
        /// <summary>
        /// Static, so it is shared by all threads and contexts of the process. This class has no
        /// code that removes an entry, so once a guid has been asked for, its holder lives as long
        /// as the process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, WebContextHolder> Holders = new ConcurrentDictionary<string, WebContextHolder>();

        /// <summary>
        /// The holder of the context; made on first use. A null guid names the default context.
        /// </summary>
        public static WebContextHolder GetWebContextHolder(string contextGuid)
        {
            // Null becomes the empty string before the lookup, so GetWebContextHolder(null) and
            // GetWebContextHolder("") return the same holder, and its Guid is the empty string. If
            // two threads ask for a new guid at once, ConcurrentDictionary may run the factory
            // twice and build two full holders, but only one is stored and both callers get it.
            return Holders.GetOrAdd(contextGuid ?? "", key => new WebContextHolder(key));
        }

        /// <summary>
        /// A holder of its own, under a new guid, for work outside any registered context.
        /// </summary>
        public WebContextHolder() : this(System.Guid.NewGuid().ToString())
        {
        }

        /// <summary>
        /// Reached only from GetWebContextHolder and the public constructor, so a caller-chosen
        /// guid only ever comes from a map key.
        /// </summary>
        private WebContextHolder(string guid)
        {
            // C# runs all the property initializers below before this body, so every receiver
            // already exists when Guid is set, and none of them gets a reference to the holder or
            // its guid.
            Guid = guid;
        }

        /// <summary>
        /// For a holder from the public constructor this is a fresh guid that is not in the map, so
        /// passing it to GetWebContextHolder builds a second holder with new receivers rather than
        /// returning this one.
        /// </summary>
        public string Guid { get; }

        /// <summary>
        /// Sync packets are handled by the one Sync receiver of the process; this is it.
        /// </summary>
        public Sync Sync => Sync.SyncInstance;

        public Packet Packet { get; } = new Packet();
        public LoginExtention LoginExtention { get; } = new LoginExtention();

        public WebAccount WebAccount { get; } = new WebAccount();
        public WebAghsatAshkhas WebAghsatAshkhas { get; } = new WebAghsatAshkhas();
        /// <summary>
        /// Some properties below have names that differ from their types, such as AghsatMGroup for
        /// WebAghsatMGroup, so callers must use the property name as shown.
        /// </summary>
        public WebAghsatMGroup AghsatMGroup { get; } = new WebAghsatMGroup();
        public WebAghsatShakhsi WebAghsatShakhsi { get; } = new WebAghsatShakhsi();
        public WebApplicationSetting WebApplicationSetting { get; } = new WebApplicationSetting();
        public WebAttDepartment AttDepartment { get; } = new WebAttDepartment();
        public WebAttPersonLeave AttPersonLeave { get; } = new WebAttPersonLeave();
        public WebBioWriteDevice BioWriteDevice { get; } = new WebBioWriteDevice();
        public WebAttendanceLogOnPerson WebAttendanceLogOnPerson { get; } = new WebAttendanceLogOnPerson();
        public WebCallingLog WebCallingLog { get; } = new WebCallingLog();
        public WebChequeMOperation WebChequeMOperation { get; } = new WebChequeMOperation();
        public WebChequeShOperation WebChequeShOperation { get; } = new WebChequeShOperation();
        public WebContactUs WebContactUs { get; } = new WebContactUs();
        public WebCus WebCus { get; } = new WebCus();
        /// <summary>
        /// Subscribers attach to this instance. Its DataReceived raises the event for each packet
        /// action and throws ObjectDisposedException once disposed, while this property keeps
        /// returning the disposed object.
        /// </summary>
        public WebCusGroup WebCusGroup { get; } = new WebCusGroup();
        /// <summary>
        /// Same pattern as WebCusGroup, plus OnReadRequest. Its args come from the packet's second
        /// argument, or are a new request when that argument is missing, with the connection fields
        /// filled in either way.
        /// </summary>
        public WebCusTitle WebCusTitle { get; } = new WebCusTitle();
        public WebCustomerAddress WebCustomerAddress { get; } = new WebCustomerAddress();
        public WebCustomerRole CustomerRole { get; } = new WebCustomerRole();
        public WebDelivery WebDelivery { get; } = new WebDelivery();
        public WebDepot WebDepot { get; } = new WebDepot();
        public WebDesc WebDesc { get; } = new WebDesc();
        public WebDeviceLogOnPerson DeviceLogOnPerson { get; } = new WebDeviceLogOnPerson();
        public WebDiscountCoupon DiscoupntCoupon { get; } = new WebDiscountCoupon();
        public WebEntitySync WebEntitySync { get; } = new WebEntitySync();
        public WebErrorLogSum WebErrorLogSum { get; } = new WebErrorLogSum();
        public WebExecuteQuery WebExecuteQuery { get; } = new WebExecuteQuery();
        public WebFileInfo WebFileInfo { get; } = new WebFileInfo();
        public WebGPS WebGPS { get; } = new WebGPS();
        public WebHall Hall { get; } = new WebHall();
        public WebHesabTree WebHesabTree { get; } = new WebHesabTree();
        public WebHyperLink WebHyperLink { get; } = new WebHyperLink();
        public WebIntroductionMethod WebIntroductionMethod { get; } = new WebIntroductionMethod();
        public WebKol WebKol { get; } = new WebKol();
        public WebLastPrice WebLastPrice { get; } = new WebLastPrice();
        public WebLkInfo WebLkInfo { get; } = new WebLkInfo();
        public WebModem WebModem { get; } = new WebModem();
        public WebMoein WebMoein { get; } = new WebMoein();
        public WebNews WebNews { get; } = new WebNews();
        public WebNote Note { get; } = new WebNote();
        public WebOrder WebOrder { get; } = new WebOrder();
        public WebPardakht WebPardakht { get; } = new WebPardakht();
        public WebPlacement Placement { get; } = new WebPlacement();
        public WebPrdAnbarGardani WebPrdAnbarGardani { get; } = new WebPrdAnbarGardani();
        public WebPrdGroup WebPrdGroup { get; } = new WebPrdGroup();
        public WebPrdSerial WebPrdSerial { get; } = new WebPrdSerial();
        public WebPrdVahed WebPrdVahed { get; } = new WebPrdVahed();
        public WebProduct WebProduct { get; } = new WebProduct();
        public WebProductAttribute WebProductAttribute { get; } = new WebProductAttribute();
        public WebProductPriceLevel ProductPriceLevel { get; } = new WebProductPriceLevel();
        public WebReception WebReception { get; } = new WebReception();
        public WebSanad WebSanad { get; } = new WebSanad();
        public WebSanadPrint SanadPrint { get; } = new WebSanadPrint();
        public WebSanadStatusReport SanadStatusReport { get; } = new WebSanadStatusReport();
        public WebSyncEntityChangeHistory SyncEntityChangeHistory { get; } = new WebSyncEntityChangeHistory();
        public WebTafsil WebTafsil { get; } = new WebTafsil();
        public WebTafsilGroup WebTafsilGroup { get; } = new WebTafsilGroup();
        public Web_TalaVaArz TalaVaArz { get; } = new Web_TalaVaArz();
        public WebTax Tax { get; } = new WebTax();
        public WebTaxLogin TaxLogin { get; } = new WebTaxLogin();
        public WebTaxOrderLog TaxOrderLog { get; } = new WebTaxOrderLog();
        public WebTelegramMessage WebTelegramMessage { get; } = new WebTelegramMessage();
        public WebTicket WebTicket { get; } = new WebTicket();
        public WebTicketDet WebTicketDet { get; } = new WebTicketDet();
        public WebTicketPart WebTicketPart { get; } = new WebTicketPart();
        public WebUserAcc WebUserAcc { get; } = new WebUserAcc();
        public WebUserLog WebUserLog { get; } = new WebUserLog();
        public WebViewCheckM WebViewCheckM { get; } = new WebViewCheckM();
        public WebViewCheckSh WebViewCheckSh { get; } = new WebViewCheckSh();
        /// <summary>
        /// Like every receiver above, built once per holder with no arguments, so each context has
        /// its own WebVisit and its own subscribers.
        /// </summary>
        public WebVisit WebVisit { get; } = new WebVisit();
    }
}
