/*
 * Packet is the message envelope passed over a connection, and this class also turns incoming
 * bytes into packets and routes them. The static ParsePacket turns a byte array into a Packet
 * through GetPacket and the Json helper, rejects empty or invalid input, and hands the packet to
 * the dispatch overload. The dispatch overload picks the handler on WebContextHolder that matches
 * PacketType, awaits it and then disposes the packet. Instance members build delivery responses,
 * log records, byte and display forms, and map a type and action to readable names through the
 * static lookup switches. All packets share the static _logger.
 */
using Jaeger.Senders;
using Jaeger.Senders.Thrift;
using Newtonsoft.Json;
using OpenTracing;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.CRM;
using PacketParser.Entities.Interfaces;
using PacketParser.LogPacket;
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Xml.Serialization;
 
namespace PacketParser
{
    /// <summary>
    /// محل ایجاد این بسته و گیرنده این بسته
    /// </summary>
    public class Packet : Serializable<Packet>, IDisposable, INpDisposable, IReceiver
    {
        /// <summary>
        /// Backing store for PacketContents. Dispose sets it to null, so the payload cannot be read
        /// from a disposed packet.
        /// </summary>
        private byte[] _packetContents;
 
        /// <summary>
        /// Free debug text from the full constructor (default ""). ParsePacket attaches it as a tag
        /// on its tracing span.
        /// </summary>
        public string ExteraDataForDebug { get; set; }
 
        /// <summary>
        /// Partition number from the full constructor's partitionId argument, which defaults to 0.
        /// </summary>
        public int PartitionId { get; set; }

        /// <summary>
        /// A nullable flag where null means no result has been set. The attributes exclude it from
        /// XmlSerializer and Newtonsoft JSON output.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool? SendResult { get; set; }

        /// <summary>
        /// Raised only by DataReceived when a Response action arrives. Handlers receive the
        /// responding packet's reference id, part, total parts and connection id. Dispose drops
        /// every subscriber.
        /// </summary>
        public event Func<object, BaseEventArgs, Task> OnResponse;

        /// <summary>
        /// Selects the handler in ParsePacket and the name lookups. The value PacketType.Packet
        /// marks envelope-level control packets such as the delivery responses built by
        /// GenerateDeliveryResponse.
        /// </summary>
        public PacketType PacketType { get; set; }

 
        /// <summary>
        /// محتویات بسته که نوع آن در نوع بسته مشخص می شود
        /// </summary>
        public byte[] PacketContents
        {
            get { return _packetContents; }
            // Stores the array reference as given. Later changes the caller makes to that array
            // show through this property.
            set
            {
                _packetContents = value;
 
            }
        }
 
        /// <summary>
        /// شماره قسمت بسته
        /// </summary>
        public Int16 Part { get; set; }
        
        /// <summary>
        /// Guid.Empty serves as the "not assigned" sentinel that the PacketReferenceId getter
        /// checks.
        /// </summary>
        private Guid _packetReferenceId = Guid.Empty;
 
        /// <summary>
        /// کد مرجعی که قسمت های مختلف یک بسته را به هم ربط می دهد میکانیزم کار آن به این شکل است که هر بسته با کد مرجع خود ساخته می شود و قسمت های مختلف بسته دارای یک کد مرجع هستند
        /// و برای ربط دادن بسته ها به همدیگر و واگذاری گیرنده های مختلف و دسترسی آسان به هم ربط می دهیم
        /// </summary>
        public Guid PacketReferenceId
        {
            // Lazily assigns an id. The first read of an unset reference id generates a random
            // Guid and keeps it, so later reads agree. Writing Guid.Empty resets this, and the
            // next read produces a different id.
            get
            {
                if (_packetReferenceId == Guid.Empty)
                {
                    _packetReferenceId = Guid.NewGuid();
                }
                return _packetReferenceId;
            }
            // Any value is accepted. Parts of one packet should carry the same id, because
            // UniqueKey and the OnResponse arguments pair responses by it.
            set { _packetReferenceId = value; }
        }

        /// <summary>
        /// Starts as a fresh Guid for every new instance, including those made by the parameterless
        /// constructor.
        /// </summary>
        private Guid packetUniqueId = Guid.NewGuid();
        
        public Guid PacketUniqueId
        {
            get
            {
                // Because the getter replaces Guid.Empty, assigning Guid.Empty does not stick; the
                // next read returns a newly generated id instead.
                if (packetUniqueId == Guid.Empty)
                {
                    packetUniqueId = Guid.NewGuid();
                }
                return packetUniqueId;
            }
            set { packetUniqueId = value; }
        }


        /// <summary>
        /// Numeric action within PacketType. ParsePacket rejects type Packet with action 0.
        /// DataReceived treats 1, the value of PacketAction.Response, as a delivery response.
        /// </summary>
        public short PacketActions { get; set; }
 
        /// <summary>
        /// این پرچم مشخص میکند که اطلاعات بسته باید برای همه اتصالات فرستاده شود یا خبر
        /// </summary>
        public bool IsSynced { get; set; }
 
        /// <summary>
        /// مشخص کردن پارامترها بسته اصلی
        /// </summary>
        public string[] Args { get; set; }

        /// <summary>
        /// The field starts as true, so any non-Packet packet requests delivery unless a caller
        /// clears it.
        /// </summary>
        private bool _deliveryRequested = true;
        
        /// <summary>
        /// The attribute is metadata only. The real default comes from the field initializer above.
        /// </summary>
        [DefaultValue(true)]
        public bool DeliveryRequested
        {
            get
            {
                // For PacketType.Packet this reads false whatever was stored. A response from
                // GenerateDeliveryResponse therefore reports false even though its field still
                // holds true.
                if (PacketType == PacketType.Packet)
                {
                    return false;
                }
                return _deliveryRequested;
            }
            // The setter stores the value even for Packet-type packets. The mask is applied only
            // when reading.
            set { _deliveryRequested = value; }
        }

        /// <summary>
        /// مشخص کردن تعداد بسته ها و کل بسته هااین پروپرتی در زمانی که بسته تست جواب برمیگرداند استفاده می شود جواب این بسته تمامی مشخصه های بسته را به همراه می آورد
        /// </summary>
        public Int16 TotalParts { get; set; } = 1;


        /// <summary>
        /// Used by deserializers. PacketType keeps its default value, TotalParts is 1 from its
        /// initializer, and _CreationLimit stays zero.
        /// </summary>
        public Packet()
        {
 
        }
 
        /// <summary>
        /// Takes the action from args[0]. With args {"3", "x"} PacketActions becomes 3, with Part
        /// 0, TotalParts 1 and a new reference id. A null or empty args, a non-numeric string, or a
        /// value outside the short range throws while the arguments are evaluated. That exception
        /// escapes to the caller, because it happens before the target constructor's try block.
        /// </summary>
        public Packet(PacketType packetType, byte[] packetContents, string[] args)
        :
        this(packetType, short.Parse(args[0]), packetContents, args, 0, 1, Guid.NewGuid())
        {
 
 
        }

        #region ExpireHelper
        #region InitializeApplicationSetting
        public static void Initialize(object errorLogSum,object errorLog)
        {
            using var monitor = new Entities.JaegerMonitor(nameof(Initialize));
        }
        #endregion InitializeApplicationSetting

        #endregion End ExpireHelper

 
        /// <summary>
        /// _Created holds the local clock at construction. _CreationLimit holds the lifespan passed
        /// to the full constructor, for example 300000 ms, which is 5 minutes. It stays zero when
        /// the parameterless constructor is used.
        /// </summary>
        private readonly DateTime _Created = DateTime.Now;
        private TimeSpan _CreationLimit;


        /// <summary>
        /// Full constructor. It copies every argument into its property. Defaults: not synced,
        /// partition 0, empty debug text, and a lifespan of 300000 ms.
        /// </summary>
        public Packet(PacketType packetType,short packetActions, byte[] packetContents, string[] args, Int16 part, Int16 totalParts, Guid packetReferenceId, bool isSynced = false, int partitionId = 0,string extraDataForDebug="",int lifespanLimit= 300000)
        {
            // The using declaration disposes the tracing monitor when the constructor returns,
            // including after the catch.
            using var monitor = new Entities.JaegerMonitor(".ctor");
   
            try
            {
                PacketType = packetType;
                PacketContents = packetContents;
                Args = args;
                Part = part;
                // Passing Guid.Empty here leaves the id unset, so the getter will generate a
                // random one on first read.
                PacketReferenceId = packetReferenceId;
                TotalParts = totalParts;
                PacketActions = packetActions;
                IsSynced = isSynced;
                PartitionId = partitionId;
                ExteraDataForDebug = extraDataForDebug;
                // The lifespan is read as milliseconds. The default 300000 gives TimeSpan
                // 00:05:00.
                _CreationLimit = TimeSpan.FromMilliseconds(lifespanLimit);
 
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. The caller still gets an object, with
                // only the properties assigned before the failure set.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                
            }
        }
        #region getPacket
        /// <summary>
        /// Deserializes a packet through Json.FromJson and appends trace lines to sb. Any exception
        /// is logged and turned into a null return, so callers test for null rather than catching.
        /// sb must not be null: a null sb fails at the first AppendLine, and the catch's own
        /// AppendLine then throws out of the method.
        /// </summary>
        public static Packet GetPacket(byte[] bytes, StringBuilder sb)
        {

            using var monitor = new Entities.JaegerMonitor(nameof(GetPacket));
            try
            {
                sb.AppendLine("GetPacket...");
                // The null-conditional lets a null array print "DataLen:" with no number instead
                // of failing.
                sb.AppendLine($"DataLen:{bytes?.Length}");
                return Json.FromJson<Packet>(bytes);
 
 
            }
            catch (Exception ex)
            {

                // Records the failure in the caller's trace buffer so the caller's log shows why
                // the result is null.
                sb.AppendLine("❌Exception:" + ex.Message);

                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // Null is the only failure signal. Both ParsePacket and ParseLoginPacket check for
                // it.
                return null;
            }
 
        }
 
        #region Implementation of IDisposable
        /// <summary>
        /// Set once by Dispose and never cleared. The private setter keeps outside code from
        /// reviving a disposed packet. The attributes keep it out of XML and Newtonsoft JSON
        /// output.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed
        {
            get;
            private set;
        }
        #endregion
        /// <summary>
        /// گرفتن بسته از روی جریان اتصال
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<Packet>> ParsePacket(WebContextHolder context, byte[] bytes, string ConnectionUniqueId,ConnectionData connection, StringBuilder sb)
        {
            // ret gathers the outcome. Errors are added on the early exits, the exception goes in
            // on failure, and value is set only when dispatch completes.
            ReturnedSaveFuncInfoWithValue<Packet> ret = new ReturnedSaveFuncInfoWithValue<Packet>();
            try
            {
                sb.AppendLine("ParsePacketFromBytes...");
                // Empty input is rejected before deserializing. It is reported as an error on ret,
                // not as an exception.
                if (bytes == null || bytes.Length == 0)
                {
                    Serilog.Log.Warning("Received empty packet");
                    return ret.AddError(EnSystem.PacketParser,"bytes is empty!!");
                    
                }
                var packet = GetPacket(bytes, sb);
                // A Packet-type packet with action 0 is invalid, as the name lookups also show.
                // The throw leads to the general catch, so the packet is logged, traced in sb and
                // handed to ret, and it is not dispatched.
                if (packet != null && packet.PacketType == PacketType.Packet && packet.PacketActions == 0)
                {
                    throw new Exception($"Data is invalid packet.PacketType:{packet.PacketType}//packet.PacketActions:{packet.PacketActions}");
                }
                // Deserialization failure has already been logged by GetPacket. This adds an error
                // to ret.
                if (packet == null)
                {
                    return ret.AddError(EnSystem.PacketParser, "packet is null!!");
                }
                // connection must be non-null. A null connection throws here and ends in the
                // general catch. A cancelled token stops before any handler runs.
                if (connection.cancellationToken.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                // packet is a Packet, so overload resolution picks the dispatch overload below;
                // this is not a recursive call. Handler exceptions are swallowed there, so they
                // never reach this method's catch.
                await ParsePacket(context,packet, ConnectionUniqueId, connection, sb);
                // The dispatch overload has already disposed packet at this point. The value
                // returned has IsDisposed true and null PacketContents and Args; only the header
                // fields, such as type, action, ids and parts, remain.
                ret.value = packet;

            }                   
            catch (OperationCanceledException )
            {


            }                          
            catch (Exception ex)
            {
               
                
                sb.AppendLine("❌Exception:"+ex.Message);
                // The exception is handed to ret so the caller sees the failure alongside the sb
                // trace and the error log.
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        public static async Task ParsePacket(WebContextHolder context,Packet packet, string ConnectionUniqueId,ConnectionData connection, StringBuilder sb)
        {
            // A breadcrumb that the catch writes to the error log to show which case was running.
            // Several cases share a number (8, 35, 38) and some set none, so it narrows the
            // handler down only roughly. A value of 0 covers both failures before the switch and
            // cases such as CustomerAddress or Account.
            int line = 0;
            try
            {
                // The monitor is declared inside the try, so it is disposed before either catch
                // runs.
                using var monitor = new Entities.JaegerMonitor(nameof(ParsePacket));
                // These tags are null-safe. A null packet is tagged as PacketType.none with action
                // -1.
                monitor.SetTag("PacketType",(packet?.PacketType ?? PacketType.none).GetDisplay());
                monitor.SetTag("PacketAction", packet?.PacketActions ?? -1);
                monitor.SetTag("ExteraDataForDebug", packet?.ExteraDataForDebug);
                sb.AppendLine("ParsePacket2....");

                sb.AppendLine($"PacketType:{packet?.PacketType}\r\n"+
                              $"PacketAction:{packet?.PacketActions}");
                _logger.GetOrAdd(packet, null, true, actionString: $"{packet.GetPacketActionName()}-{packet.GetPacketActionEnumName()}");
                // Each case awaits exactly one handler chosen by PacketType. Types that have no
                // case here, even if the name lookups know them, fall to default and are only
                // logged.
                switch (packet?.PacketType)
                {
 
                    case PacketType.Login:
                        line = 1;
                        Serilog.Log.Information("login packet received. Type:{@packet_type}", packet.PacketType);

                        // The login handler is the only one that also receives the context holder.
                        await context.LoginExtention.DataReceived(packet, context, ConnectionUniqueId, connection);
 
                        break;
                    #region reception

                    case PacketType.Reception:
                        line = 2;
                        await context.WebReception.DataReceived(packet,ConnectionUniqueId,connection);
                        break;
                    case PacketType.Pardakht:
                        line = 3;
                        await context.WebPardakht.DataReceived(packet, ConnectionUniqueId,connection);
 
                        break;
                    #endregion
                    #region order and buy

                    case PacketType.PishFactor:
                        line = 4;
                        await context.WebOrder.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    #endregion
                    #region product
                    case PacketType.Product:
                        line = 5;
                        await context.WebProduct.DataReceived(packet, ConnectionUniqueId, connection);
                        break;



                    #endregion
                    case PacketType.ProductGroup:
                        line = 6;
                        await context.WebPrdGroup.DataReceived(packet, ConnectionUniqueId, connection);
                        break;



                    case PacketType.ErrorHandleSum:
                        line = 7;
                        await context.WebErrorLogSum.DataReceived(packet, ConnectionUniqueId, connection);
                        break;

                    case PacketType.File:
                        line = 8;
                        await context.WebFileInfo.DataReceived(packet, ConnectionUniqueId, connection);

                        break;

                    case PacketType.Customer:
                        line = 8;
                        await context.WebCus.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.CustomerGroup:
                        line = 9;
                        await context.WebCusGroup.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.CustomerTitle:
                        line = 10;
                        await context.WebCusTitle.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.CustomerAddress:
                        await context.WebCustomerAddress.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.HesabTree:
                        line = 11;
                        await context.WebHesabTree.DataReceived(packet, ConnectionUniqueId, connection);
                        break;

                    case PacketType.Depot:
                        line = 12;
                        await context.WebDepot.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.GPS:
                        line = 13;
                        await context.WebGPS.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.ApplicationSetting:
                        await context.WebApplicationSetting.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.ProductVahed:
                        line = 14;
                        await context.WebPrdVahed.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Sync:
                        line = 15;
                        // Sync packets go to the static Entities.Sync.SyncInstance, not to a
                        // member of context.
                        await Entities.Sync.SyncInstance.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Delivery:
                        line = 16;
                        await context.WebDelivery.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.News:
                        line = 17;
                        await context.WebNews.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.HyperLink:
                        line = 18;
                        await context.WebHyperLink.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.UserAcc:
                        line = 19;
                        await context.WebUserAcc.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.TelegramMessage:
                        line = 20;
                        await context.WebTelegramMessage.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.ContactUs:
                        line = 21;
                        await context.WebContactUs.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Packet:
                        line = 22;
                        // Packet-type packets, such as the action 1 responses built by
                        // GenerateDeliveryResponse, are routed here.
                        await context.Packet.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.ExecuteQuery:
                        line = 23;
                        await context.WebExecuteQuery.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Ticket:
                        line = 24;
                        await context.WebTicket.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.TicketDet:
                        line = 25;
                        await context.WebTicketDet.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.TicketPart:
                        line = 26;
                        await context.WebTicketPart.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Desc:
                        line = 27;
                        await context.WebDesc.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Visit:
                        line = 28;
                        await context.WebVisit.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.AghsatShakhsi:
                        line = 29;
                        await context.WebAghsatShakhsi.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.AghsatAshkhas:
                        await context.WebAghsatAshkhas.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.ViewCheckM:
                        line = 30;
                        await context.WebViewCheckM.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.ViewCheckSh:
                        line = 31;
                        await context.WebViewCheckSh.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.TafsilGroup:
                        line = 32;
                        await context.WebTafsilGroup.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.CallingLog:
                        line = 33;
                        await context.WebCallingLog.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Modem:
                        line = 34;
                        // The modem handler is the only one called with an extra argument, true.
                        // The catch below also reports whether context.WebModem is null.
                        await context.WebModem.DataReceived(packet, ConnectionUniqueId, connection,true);
                        break;
                    case PacketType.LastPrice:
                        line = 35;
                        await context.WebLastPrice.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.AttendanceLogOnPersonel:
                        line = 35;
                        await context.WebAttendanceLogOnPerson.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Kol:
                        line = 36;
                        await context.WebKol.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Moein:
                        line = 37;
                        await context.WebMoein.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Tafsil:
                        line = 38;
                        await context.WebTafsil.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.WebProductAttribute:
                        line = 38;
                        await context.WebProductAttribute.DataReceived(packet, ConnectionUniqueId, connection);

                        break;
                    case PacketType.UserLog:
                        line = 38;
                        await context.WebUserLog.DataReceived(packet, ConnectionUniqueId, connection);

                        break;
                    case PacketType.Account:
                        await context.WebAccount.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.ChequeMOperation:
                        await context.WebChequeMOperation.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.ChequeShOperation:
                        await context.WebChequeShOperation.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.AghsatMGroup:
                        await context.AghsatMGroup.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.AttDepartment:
                        await context.AttDepartment.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.AttPersonLeave:
                        await context.AttPersonLeave.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    // BioMetric and BioWriteMetric share one handler, and the name lookups map
                    // them to the same handler type.
                    case PacketType.BioMetric:
                    case PacketType.BioWriteMetric:
                        await context.BioWriteDevice.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.CustomerRole:
                        await context.CustomerRole.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.AttendanceDeviceLogOnPersonel:
                        await context.DeviceLogOnPerson.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.DiscountCoupon:
                        await context.DiscoupntCoupon.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.WebEntitySync:
                        await context.WebEntitySync.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Hall:
                        await context.Hall.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.IntroductionMethod:
                        await context.WebIntroductionMethod.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Note:
                        await context.Note.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Serials:
                        await context.WebPrdSerial.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.TalaVaArz:
                        await context.TalaVaArz.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.LkInfo:
                        await context.WebLkInfo.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Placement:
                        await context.Placement.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.PrdAnbarGardani:
                        await context.WebPrdAnbarGardani.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.ProductPriceLevel:
                        await context.ProductPriceLevel.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Sanad:
                        await context.WebSanad.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.SanadStatusReport:
                        await context.SanadStatusReport.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Tax:
                        await context.Tax.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.TaxLogin:
                        await context.TaxLogin.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    case PacketType.Taxes:
                        await context.TaxOrderLog.DataReceived(packet, ConnectionUniqueId, connection);
                        break;
                    // Unknown types are logged as a warning with the whole packet and then
                    // disposed like any other.
                    default:
                        line = 39;
                        Serilog.Log.Warning("UnRecognized Data Recived: {@packet}", packet);
                                      
                        break;

                }
                // Disposal nulls PacketContents, Args and OnResponse subscribers. A handler must
                // finish with those before its DataReceived returns. If a handler throws, control
                // jumps to the catch and this disposal is skipped.
                packet ?.Dispose();
                // Clears only the local variable. The packet object is still reachable from the
                // caller.
                packet = null;

            }
            catch ( OperationCanceledException ex)
            {
               
              
            }
                          
            catch (Exception ex)
            {
                
                // The log text includes the line breadcrumb. context?. keeps a null context from
                // throwing a second time inside the catch.
                WebErrorLog.ErrorLogInstance.StartLog(ex,$"The Error Line IS : {line}//line=34 is modem Packet//context.WebModem is null:{context?.WebModem == null}");
 
            }
        }
        #endregion
 
        /// <summary>
        /// Unknown is 0 and Response is 1. These match the action values that DataReceived and the
        /// Packet-type branches of the name lookups test.
        /// </summary>
        private enum PacketAction
        {
            Unknown,
            Response
        }

        /// <summary>packetLength: the bytes the caller already counted (a sent packet); else the packet's own.</summary>
        public PacketParser.LogPacket.WebLogPacket GenerateLogPacket(int DepId,long HashId, WebContextHolder context, string ConnectionUniqueId, int packetLength = -1)
        {
            return new WebLogPacket
            {
                ConnectionUniqueId = ConnectionUniqueId,
                Date = DateTime.Now,
                DepId = DepId,
                HashId = HashId,
                PacketType = (short)PacketType,
                PacketAction = PacketActions,
                PacketRefrenced = PacketReferenceId.ToString(),
                Context = context,
                PacketLengh = packetLength >= 0 ? packetLength : ToBytes().Length
            };
        }
        /// <summary>
        /// Builds the delivery response for this packet: type Packet, action 1 (Response), with no
        /// contents or args. It copies Part, TotalParts and PacketReferenceId so the receiver's
        /// OnResponse handler can match it to the original. The new packet has its own
        /// PacketUniqueId, and its DeliveryRequested reads false.
        /// </summary>
        public Packet GenerateDeliveryResponse()
        {
            return new Packet(PacketType.Packet, 1, null, null,  Part, TotalParts, PacketReferenceId);
        }

         

        #region ReceiveLoginPacket
        /// <summary>
        /// گرفتن بسته از روی جریان اتصال
        /// </summary>
        public static async Task ParseLoginPacket(WebContextHolder context, byte[] bytes, string ConnectionUniqueId, ConnectionData connection, StringBuilder sb)
        {
            // Unlike ParsePacket, the monitor is created outside the try, so it stays open until
            // the method has returned, including through the catch.
            using var monitor = new JaegerMonitor(nameof(ParseLoginPacket));
            try
            {
                 
                sb.AppendLine("ParseLoginPacket....");
                // Empty input returns quietly, with no trace line and no log entry.
                if (bytes == null || bytes.Length == 0)
                {
                    return;                  
                }
                // Deserialization failures are already logged by GetPacket, so here they only add
                // the trace line below.
                var temp = GetPacket(bytes, sb);
                if (temp == null)
                {
                    sb.AppendLine("packet is null!!");
                    return;
                }
                sb.AppendLine($"type:{temp.PacketType}\r\n" +
                              $"Action:{temp.PacketActions}");
                // Only Login packets are handed on. Packets of any other type are read and then
                // dropped without a log entry.
                if (temp.PacketType == PacketType.Login)
                {
                   
                    await context.LoginExtention.DataReceived(temp, context, ConnectionUniqueId, connection); 
                }
                // Runs for both login and non-login packets. It is skipped if the login handler
                // throws.
                temp.Dispose();
                bytes = null;

            }
            catch (Exception ex)
            {
                // All exceptions, cancellation included, are logged and swallowed here. The
                // dispatch overload, by contrast, ignores cancellation silently.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }
        #endregion ReceiveLoginPacket
         
        #region Static members
        /// <summary>
        /// A single logger shared by every packet and thread. It is built once with 300000, the
        /// same figure the full constructor uses as its default lifespan in milliseconds.
        /// ParsePacket registers each dispatched packet with it through GetOrAdd.
        /// </summary>
        public static ExpiredPacketLogger _logger = new ExpiredPacketLogger(300000);
        #endregion Static members
 
        #region process packet
        /// <summary>
        /// رسیدن داده بسته از جریان داده
        /// </summary>
        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData connection)
        {
            // The disposed check runs outside the try, so ObjectDisposedException reaches the
            // caller rather than being logged.
            if (IsDisposed)

            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // A null pack gives a span named "DataReceived_Null". It then fails at
            // pack.PacketActions and is logged by the general catch.
            using var monitor = new Entities.JaegerMonitor("DataReceived_" + (pack?.PacketType.ToString() ?? "Null"));

            try
            {
                // A missing connection or a cancelled token returns before any event is raised.
                if (connection == null || connection.cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                // Only Response actions do anything. Any other action passes through and the
                // method returns with no effect.
                if (pack.PacketActions == (short)PacketAction.Response)
                {

                    // Passes on the responding packet's reference id and part, the same two values
                    // UniqueKey combines, so subscribers can find the packet being acknowledged.
                    // The connection's token goes along with the event.
                    await Utilities.RaiseEvent(OnResponse, this, new BaseEventArgs
                    {
                        PacketReferenceId = pack.PacketReferenceId,
                        Part = pack.Part,
                        TotalParts = pack.TotalParts,
                        ConnectionUniqueId = ConnectionUniqueId
                    }, connection.cancellationToken);
                    return;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown to the caller. When the call comes from the dispatch
                // overload, that overload then swallows it.
                throw;
            }
                          
            catch (Exception ex)
            {

                // Other failures, including exceptions from subscribers that reach this point, are
                // logged and not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }


        }
        #endregion process packet

        /// <summary>
        /// متد تبدیل بسته به فرمت باینری 
        /// </summary>
        public byte[] ToBytes(ENCompressedMode CompressMode = ENCompressedMode.None)
        {
            // Serialization goes through Json.ToBytesJson, and the CompressMode argument does not
            // change the result. Failures are logged and then rethrown, so GenerateLogPacket and
            // PacketTextForDisplay propagate them.
            try
            {
               
                // Serializes this whole instance, so members marked XmlIgnore/JsonIgnore, such as
                // IsDisposed and SendResult, may be left out, depending on the Json helper.
                return Json.ToBytesJson(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            
        }
 
        /// <summary>
        /// رشته ای که به عنوان لاگ نمایش داده میشود
        /// </summary>
        public string PacketTextForDisplay()
        {
            // Text from ToString(false) is cut to its first 300 characters. A 1000-character text
            // keeps characters 0 to 299, and shorter text is unchanged.
            var packetContent = this.ToString(false);
            if (packetContent.Length > 300) { packetContent = packetContent.Substring(0, 300); }
            // ToBytes runs a second serialization just to report the size, and a failure there is
            // rethrown. The timestamp uses the local clock.
            return $"{DateTime.Now}>sent Size:{ToBytes().Length} type:{PacketType.ToString()} PacketContent:{packetContent}";
        }
 
        #region Implementation of IDisposable
        /// <summary>
        /// Idempotent. A second call returns at the IsDisposed check. Only event subscribers,
        /// contents and args are released, so header fields such as type, action, ids and parts
        /// stay readable afterwards.
        /// </summary>
        public void Dispose()
        {
           
            try
            {
                // Exceptions from the clearing steps are logged and swallowed, so Dispose never
                // throws to its caller.
                if (IsDisposed) { return; }
 
                IsDisposed = true;

                // Setting the event to null detaches every subscriber at once, so a disposed
                // packet keeps no handler objects reachable.
                if(OnResponse != null)
                {
                    OnResponse = null;
                }
                _packetContents = null;
                Args = null;
              
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// Concatenates the reference id string and the part number with no separator.
        /// Guid.ToString() always gives 36 characters, so a key like "…0001" followed by "12" still
        /// splits unambiguously into the id and part 12. Reading PacketReferenceId may generate an
        /// id if none was set.
        /// </summary>
        public string UniqueKey()
        {
            return PacketReferenceId.ToString() + Part.ToString();
        }


        /// <summary>
        /// The instance wrappers supply this packet's PacketType. The overloads that take action
        /// let a caller name a different action under the same type.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            return GetPacketActionName(PacketType,action);
        }
        public string GetPacketActionEnumName()
        {
            return GetPacketActionEnumName(PacketType, PacketActions);
        }
 
        /// <summary>
        /// Used by ParsePacket for the _logger entry. The result is never an exception, only text,
        /// "Error(n)" on failure.
        /// </summary>
        public string GetPacketActionName()
        {
            return GetPacketActionName(PacketType, PacketActions);
        }
        public string GetPacketActionEnumName(short action)
        {
            return GetPacketActionEnumName(PacketType,action);
        }
 
        /// <summary>
        /// Maps a type and action to the action's enum name. Each call constructs a fresh handler
        /// object just to ask it, so every mapped type needs a usable parameterless constructor.
        /// Any exception, including the deliberate throws for unknown input, is logged and turned
        /// into "Error(action)", so callers always get a string.
        /// </summary>
        public static string GetPacketActionEnumName(PacketType type, short action)
        {
            try
            {

                switch (type)
                {
                    case PacketType.Packet:
                        // Packet-type actions are resolved here without a handler: 1 gives
                        // "Response". Action 0 and any other number throw, which the catch turns
                        // into "Error(0)", "Error(7)" and so on.
                        return action switch
                        {
                            0 => throw new Exception($"action zero is not valid. action:{action}"),
                            1 => PacketAction.Response.ToString(),

                            _ => throw new ArgumentOutOfRangeException(),
                        };
                    case PacketType.Login:
                        return new LoginExtention().GetPacketActionEnumName(action);
                    case PacketType.Product:
                        return new WebProduct().GetPacketActionEnumName(action);
                    case PacketType.Customer:
                        return new WebCus().GetPacketActionEnumName(action);
                    case PacketType.PishFactor:
                        return new WebOrder().GetPacketActionEnumName(action);
                    case PacketType.Reception:
                        return new WebReception().GetPacketActionEnumName(action);
                    case PacketType.Pardakht:
                        return new WebPardakht().GetPacketActionEnumName(action);
                    case PacketType.ErrorHandleSum:
                        return new WebErrorLogSum().GetPacketActionEnumName(action);
                    case PacketType.File:
                        return new WebFileInfo().GetPacketActionEnumName(action);
                    case PacketType.ProductGroup:
                        return new WebPrdGroup().GetPacketActionEnumName(action);
                    case PacketType.CustomerGroup:
                        return new WebCusGroup().GetPacketActionEnumName(action);
                    case PacketType.CustomerTitle:
                        return new WebCusTitle().GetPacketActionEnumName(action);
                    case PacketType.HesabTree:
                        return new WebHesabTree().GetPacketActionEnumName(action);
                    case PacketType.Depot:
                        return new WebDepot().GetPacketActionEnumName(action);
                    case PacketType.GPS:
                        return new WebGPS().GetPacketActionEnumName(action);
                    case PacketType.PrdAnbarRelation:
                        return new WebPrdAnbarRelation().GetPacketActionEnumName(action);
                    case PacketType.ApplicationSetting:
                        return new WebApplicationSetting().GetPacketActionEnumName(action);
                    case PacketType.ProductVahed:
                        return new WebPrdVahed().GetPacketActionEnumName(action);
                    case PacketType.Sync:
                        return new Sync().GetPacketActionEnumName(action);
                    case PacketType.ContactUs:
                        return new WebContactUs().GetPacketActionEnumName(action);
                    case PacketType.News:
                        return new WebNews().GetPacketActionEnumName(action);
                    case PacketType.GardeshTafsili:
                        return new WebGardeshTafsili().GetPacketActionEnumName(action);
                    case PacketType.HyperLink:
                        return new WebHyperLink().GetPacketActionEnumName(action);
                    case PacketType.Notification:
                        return new WebNotification().GetPacketActionEnumName(action);
                    case PacketType.Send2Friend:
                        return new WebSend2Friend().GetPacketActionEnumName(action);
                    case PacketType.UserAcc:
                        return new WebUserAcc().GetPacketActionEnumName(action);
                    case PacketType.GardeshHesab:
                        return new WebGardeshHesab().GetPacketActionEnumName(action);
                    case PacketType.Delivery:
                        return new WebDelivery().GetPacketActionEnumName(action);
                    case PacketType.TelegramMessage:
                        return new WebTelegramMessage().GetPacketActionEnumName(action);
                    case PacketType.Script:
                        return new WebScript().GetPacketActionEnumName(action);
                    case PacketType.Barcode:
                        return new WebBarcode().GetPacketActionEnumName(action);
                    case PacketType.CustomerAddress:
                        return new WebCustomerAddress().GetPacketActionEnumName(action);
                    case PacketType.ExecuteQuery:
                        return new WebExecuteQuery().GetPacketActionEnumName(action);
                    case PacketType.Ticket:
                        return new WebTicket().GetPacketActionEnumName(action);
                    case PacketType.TicketDet:
                        return new WebTicketDet().GetPacketActionEnumName(action);
                    case PacketType.TicketPart:
                        return new WebTicketPart().GetPacketActionEnumName(action);
                    case PacketType.Desc:
                        return new WebDesc().GetPacketActionEnumName(action);
                    case PacketType.AttendanceLogOnPersonel:
                        return new WebAttendanceLogOnPerson().GetPacketActionEnumName(action);
                    case PacketType.Visit:
                        return new WebVisit().GetPacketActionEnumName(action);
                    case PacketType.AghsatAshkhas:
                        return new WebAghsatAshkhas().GetPacketActionEnumName(action);
                    case PacketType.AghsatShakhsi:
                        return new WebAghsatShakhsi().GetPacketActionEnumName(action);
                    case PacketType.Modem:
                        return new WebModem().GetPacketActionEnumName(action);
                    case PacketType.ViewCheckM:
                        return new WebViewCheckM().GetPacketActionEnumName(action);
                    case PacketType.ViewCheckSh:
                        return new WebViewCheckSh().GetPacketActionEnumName(action);
                    case PacketType.TafsilGroup:
                        return new WebTafsilGroup().GetPacketActionEnumName(action);
                    case PacketType.CallingLog:
                        return new WebCallingLog().GetPacketActionEnumName(action);
                    case PacketType.LastPrice:
                        return new WebLastPrice().GetPacketActionEnumName(action);
                    case PacketType.AttendanceLogOnAdmin:
                        return new WebAttendanceLogOnAdmin().GetPacketActionEnumName(action);
                    case PacketType.AttendanceLogOnAlarm:
                        return new WebAttendanceLogOnAlarm().GetPacketActionEnumName(action);
                    case PacketType.Kol:
                        return new WebKol().GetPacketActionEnumName(action);
                    case PacketType.Moein:
                        return new WebMoein().GetPacketActionEnumName(action);
                    case PacketType.Tafsil:
                        return new WebTafsil().GetPacketActionEnumName(action);
                    case PacketType.WebProductAttribute:
                        return new Entities.WebProductAttribute().GetPacketActionEnumName(action);
                    case PacketType.UserLog:
                        // Names for UserLog come from WebCashierLog, while ParsePacket dispatches
                        // UserLog packets to context.WebUserLog.
                        return new WebCashierLog().GetPacketActionEnumName(action);
                    case PacketType.AghsatMGroup:
                        return new WebAghsatMGroup().GetPacketActionEnumName(action);
                    case PacketType.AttDepartment:
                        return new WebAttDepartment().GetPacketActionEnumName(action);
                    case PacketType.AttPersonLeave:
                        return new WebAttPersonLeave().GetPacketActionEnumName(action);
                    case PacketType.BioMetric:
                    case PacketType.BioWriteMetric:
                        return new WebBioWriteDevice().GetPacketActionEnumName(action);
                    case PacketType.CustomerRole:
                        return new Entities.WordPress.WebCustomerRole().GetPacketActionEnumName(action);
                    case PacketType.AttendanceDeviceLogOnPersonel:
                        return new WebDeviceLogOnPerson().GetPacketActionEnumName(action);
                    case PacketType.DiscountCoupon:
                        return new WebDiscountCoupon().GetPacketActionEnumName(action);
                    case PacketType.WebEntitySync:
                        return new WebEntitySync().GetPacketActionEnumName(action);
                    case PacketType.Hall:
                        return new WebHall().GetPacketActionEnumName(action);
                    case PacketType.IntroductionMethod:
                        return new WebIntroductionMethod().GetPacketActionEnumName(action);
                    case PacketType.Note:
                        return new WebNote().GetPacketActionEnumName(action);
                    case PacketType.Serials:
                        return new WebPrdSerial().GetPacketActionEnumName(action);
                    case PacketType.TalaVaArz:
                        return new Web_TalaVaArz().GetPacketActionEnumName(action);
                    case PacketType.LkInfo:
                        return new Entities.Department.WebLkInfo().GetPacketActionEnumName(action);
                    case PacketType.Placement:
                        return new WebPlacement().GetPacketActionEnumName(action);
                    case PacketType.PrdAnbarGardani:
                        return new WebPrdAnbarGardani().GetPacketActionEnumName(action);
                    case PacketType.ProductPriceLevel:
                        return new WebProductPriceLevel().GetPacketActionEnumName(action);
                    case PacketType.Sanad:
                        return new WebSanad().GetPacketActionEnumName(action);
                    case PacketType.SanadStatusReport:
                        return new WebSanadStatusReport().GetPacketActionEnumName(action);
                    case PacketType.Tax:
                        return new WebTax().GetPacketActionEnumName(action);
                    case PacketType.TaxLogin:
                        return new WebTaxLogin().GetPacketActionEnumName(action);
                    case PacketType.Taxes:
                        return new WebTaxOrderLog().GetPacketActionEnumName(action);
                    default:
                        // Types with no case here, such as Account, ChequeMOperation,
                        // ChequeShOperation or none, reach this throw. The message carries the
                        // numeric type, and the caller receives "Error(action)".
                        throw new ArgumentOutOfRangeException($"type({(short)type}):{type}//action:{action}");
                       
                }
            }
            catch(Exception ex)
            {
                // The error goes to WebErrorLog.Instance before the fallback text is returned.
                WebErrorLog.Instance.StartLog(ex);
                // The fallback embeds the numeric action. Action 5 gives "Error(5)".
                return $"Error({action})";
            }
        }
        /// <summary>
        /// Display-name counterpart of GetPacketActionEnumName, with the same type cases and the
        /// same fallback. For type Packet, action 1 returns the display text of
        /// PacketAction.Response through Utilities.GetDisplay.
        /// </summary>
        public static string GetPacketActionName(PacketType type, short action)
        {
            try
            {                
                switch (type)
                {
                    case PacketType.Packet:
                        // As in the enum-name lookup, action 0 and unknown actions throw, and the
                        // catch below turns them into "Error(action)".
                        return action switch
                        {
                            0 => throw new Exception($"zero aztion is not valid. action:{action}"),
                            1 => Utilities.GetDisplay(PacketAction.Response),
                            _ => throw new ArgumentOutOfRangeException(),
                        };
                    case PacketType.Login:
                        return new LoginExtention().GetPacketActionName(action);
                    case PacketType.Product:
                        return new WebProduct().GetPacketActionName(action);
                    case PacketType.Customer:
                        return new WebCus().GetPacketActionName(action);
                    case PacketType.PishFactor:
                        return new WebOrder().GetPacketActionName(action);
                    case PacketType.Reception:
                        return new WebReception().GetPacketActionName(action);
                    case PacketType.Pardakht:
                        return new WebPardakht().GetPacketActionName(action);
                    case PacketType.ErrorHandleSum:
                        return new WebErrorLogSum().GetPacketActionName(action);
                    case PacketType.File:
                        return new WebFileInfo().GetPacketActionName(action);
                    case PacketType.ProductGroup:
                        return new WebPrdGroup().GetPacketActionName(action);
                    case PacketType.CustomerGroup:
                        return new WebCusGroup().GetPacketActionName(action);
                    case PacketType.CustomerTitle:
                        return new WebCusTitle().GetPacketActionName(action);
                    case PacketType.HesabTree:
                        return new WebHesabTree().GetPacketActionName(action);
                    case PacketType.Depot:
                        return new WebDepot().GetPacketActionName(action);
                    case PacketType.GPS:
                        return new WebGPS().GetPacketActionName(action);
                    case PacketType.PrdAnbarRelation:
                        return new WebPrdAnbarRelation().GetPacketActionName(action);
                    case PacketType.ApplicationSetting:
                        return new WebApplicationSetting().GetPacketActionName(action);
                    case PacketType.ProductVahed:
                        return new WebPrdVahed().GetPacketActionName(action);
                    case PacketType.Sync:
                        return new Sync().GetPacketActionName(action);
                    case PacketType.ContactUs:
                        return new WebContactUs().GetPacketActionName(action);
                    case PacketType.News:
                        return new WebNews().GetPacketActionName(action);
                    case PacketType.GardeshTafsili:
                        return new WebGardeshTafsili().GetPacketActionName(action);
                    case PacketType.HyperLink:
                        return new WebHyperLink().GetPacketActionName(action);
                    case PacketType.Notification:
                        return new WebNotification().GetPacketActionName(action);
                    case PacketType.Send2Friend:
                        return new WebSend2Friend().GetPacketActionName(action);
                    case PacketType.UserAcc:
                        return new WebUserAcc().GetPacketActionName(action);
                    case PacketType.GardeshHesab:
                        return new WebGardeshHesab().GetPacketActionName(action);
                    case PacketType.Delivery:
                        return new WebDelivery().GetPacketActionName(action);
                    case PacketType.TelegramMessage:
                        return new WebTelegramMessage().GetPacketActionName(action);
                    case PacketType.Script:
                        return new WebScript().GetPacketActionName(action);
                    case PacketType.Barcode:
                        return new WebBarcode().GetPacketActionName(action);
                    case PacketType.CustomerAddress:
                        return new WebCustomerAddress().GetPacketActionName(action);
                    case PacketType.ExecuteQuery:
                        return new WebExecuteQuery().GetPacketActionName(action);
                    case PacketType.Ticket:
                        return new WebTicket().GetPacketActionName(action);
                    case PacketType.TicketDet:
                        return new WebTicketDet().GetPacketActionName(action);
                    case PacketType.TicketPart:
                        return new WebTicketPart().GetPacketActionName(action);
                    case PacketType.Desc:
                        return new WebDesc().GetPacketActionName(action);
                    case PacketType.AttendanceLogOnPersonel:
                        return new WebAttendanceLogOnPerson().GetPacketActionName(action);
                    case PacketType.Visit:
                        return new WebVisit().GetPacketActionName(action);
                    case PacketType.AghsatAshkhas:
                        return new WebAghsatAshkhas().GetPacketActionName(action);
                    case PacketType.AghsatShakhsi:
                        return new WebAghsatShakhsi().GetPacketActionName(action);
                    case PacketType.Modem:
                        return new WebModem().GetPacketActionName(action);
                    case PacketType.ViewCheckM:
                        return new WebViewCheckM().GetPacketActionName(action);
                    case PacketType.ViewCheckSh:
                        return new WebViewCheckSh().GetPacketActionName(action);
                    case PacketType.TafsilGroup:
                        return new WebTafsilGroup().GetPacketActionName(action);
                    case PacketType.CallingLog:
                        return new WebCallingLog().GetPacketActionName(action);
                    case PacketType.LastPrice:
                        return new WebLastPrice().GetPacketActionName(action);
                    case PacketType.AttendanceLogOnAdmin:
                        return new WebAttendanceLogOnAdmin().GetPacketActionName(action);
                    case PacketType.AttendanceLogOnAlarm:
                        return new WebAttendanceLogOnAlarm().GetPacketActionName(action);
                    case PacketType.Kol:
                        return new WebKol().GetPacketActionName(action);
                    case PacketType.Moein:
                        return new WebMoein().GetPacketActionName(action);
                    case PacketType.Tafsil:
                        return new WebTafsil().GetPacketActionName(action);
                    case PacketType.WebProductAttribute:
                        return new Entities.WebProductAttribute().GetPacketActionName(action);
                    case PacketType.UserLog:
                        return new WebCashierLog().GetPacketActionName(action);
                    case PacketType.AghsatMGroup:
                        return new WebAghsatMGroup().GetPacketActionName(action);
                    case PacketType.AttDepartment:
                        return new WebAttDepartment().GetPacketActionName(action);
                    case PacketType.AttPersonLeave:
                        return new WebAttPersonLeave().GetPacketActionName(action);
                    case PacketType.BioMetric:
                    case PacketType.BioWriteMetric:
                        return new WebBioWriteDevice().GetPacketActionName(action);
                    case PacketType.CustomerRole:
                        return new Entities.WordPress.WebCustomerRole().GetPacketActionName(action);
                    case PacketType.AttendanceDeviceLogOnPersonel:
                        return new WebDeviceLogOnPerson().GetPacketActionName(action);
                    case PacketType.DiscountCoupon:
                        return new WebDiscountCoupon().GetPacketActionName(action);
                    case PacketType.WebEntitySync:
                        return new WebEntitySync().GetPacketActionName(action);
                    case PacketType.Hall:
                        return new WebHall().GetPacketActionName(action);
                    case PacketType.IntroductionMethod:
                        return new WebIntroductionMethod().GetPacketActionName(action);
                    case PacketType.Note:
                        return new WebNote().GetPacketActionName(action);
                    case PacketType.Serials:
                        return new WebPrdSerial().GetPacketActionName(action);
                    case PacketType.TalaVaArz:
                        return new Web_TalaVaArz().GetPacketActionName(action);
                    case PacketType.LkInfo:
                        return new Entities.Department.WebLkInfo().GetPacketActionName(action);
                    case PacketType.Placement:
                        return new WebPlacement().GetPacketActionName(action);
                    case PacketType.PrdAnbarGardani:
                        return new WebPrdAnbarGardani().GetPacketActionName(action);
                    case PacketType.ProductPriceLevel:
                        return new WebProductPriceLevel().GetPacketActionName(action);
                    case PacketType.Sanad:
                        return new WebSanad().GetPacketActionName(action);
                    case PacketType.SanadStatusReport:
                        return new WebSanadStatusReport().GetPacketActionName(action);
                    case PacketType.Tax:
                        return new WebTax().GetPacketActionName(action);
                    case PacketType.TaxLogin:
                        return new WebTaxLogin().GetPacketActionName(action);
                    case PacketType.Taxes:
                        return new WebTaxOrderLog().GetPacketActionName(action);
                    default:
                        // Unmapped types throw with the numeric type in the message. The catch
                        // converts this to "Error(action)".
                        throw new ArgumentOutOfRangeException($"type({(short)type}):{type}//action:{action}");
                }
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The fallback keeps callers such as ParsePacket's logging from failing on an
                // unmapped type or action.
                return $"Error({action})";
            }           
        }

    }
}
