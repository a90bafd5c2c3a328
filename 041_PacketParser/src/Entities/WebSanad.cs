/*
 * Carries an accounting document record over the packet layer and handles the packets addressed to
 * it. WebSanad is both the data record and the handler. DataReceived reads the action code of an
 * incoming Packet, builds event arguments from it and raises one of four events. The static
 * Generate methods turn lists of records or save results into Packets tagged PacketType.Sanad with
 * the matching action. CheckValidation checks a record's date and counterpart and may assign its
 * Guid. WebSanadPrint and WebSandoghCheque are plain records, and WebSanadPrint has its own packet
 * builders under PacketType.WebSanadPrint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using static PacketParser.PersianNameAttribute;
using System.Diagnostics.CodeAnalysis;

namespace PacketParser.Entities
{
    /// <summary>
    /// Holds one accounting document and also receives Sanad packets: listeners attach to the
    /// events of an instance, and DataReceived raises them.
    /// </summary>
    [Serializable]
    public class WebSanad : Serializable<WebSanad>, ISanad
    {
        public int SanadNo { get; set; }
        public SanadType SanadType { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public short StatusId { get; set; }
        public PacketParser.Entities.MetaData.SanadMetaData MetaData { get; set; }
        #region Items 
        /// <summary>
        /// Private value read by GetSanadNo and written by SetSanadNo. It is stored apart from both
        /// the SanadNo and SanadNO properties, so setting either property leaves this value
        /// unchanged.
        /// </summary>
        int sanadNo;
        public int GetSanadNo()
        {
            return sanadNo;
        }
        public void SetSanadNo(int value)
        {
            sanadNo = value;
        }

        /// <summary>
        /// Action codes carried in Packet.PacketActions. Values 3 and 4 are not defined, so a
        /// packet with action 3 casts to an unnamed value and falls to the default branch of
        /// DataReceived.
        /// </summary>
        public enum SanadActions : short
        {
            [PersianName("نامشخص")]
            Unknown = 0,
            [PersianName("درخواست ذخیره")]
            SaveRequest = 1,
            [PersianName("پاسخ به درخواست ذخیره")]
            SaveResponse = 2,
            [PersianName("درخواست خواندن")]
            ReadRequest = 5,

            [PersianName("سینک")]
            ReadResponse = 6,

            [PersianName("ریست")] Reset = 7
        }

        ///شماره یکتای رکورد در هر جدول
        public int Id { get; set; }

        ///تاریخ میلادی
        public DateTime DateM { get; set; }
        public ENSource Source { get; set; }

        ///تاریخ به صورت یک رشته شمسی
        public string DateSh {get { return Calendar.MiladiToCalture(DateM); } }

        public string Description { get; set; }

        public string Ip { get; set; }
        public int ReferencedId { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int SanadNO { get; set; }
        
        public int DeliveryId { get; set; }
        public bool? DeliveryStatus { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string LkSerial { get; set; }
        public string HddSerial { get; set; }
        public string CpuSerial { get; set; }
        public string AndroidIme { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Dispatches one incoming packet by its action code. Each handled action builds its own
        /// event arguments and awaits its event through Utilities.RaiseEvent with the connection's
        /// cancellation token; Reset and any other code do nothing. Only cancellation escapes. Any
        /// other exception that reaches this method is logged and swallowed, so the caller sees the
        /// task complete normally.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData Connection)
        {
            // A disposed instance refuses packets. The exception is thrown before the try, so it
            // is not logged.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new();

            try
            {
                switch ((SanadActions)pack.PacketActions)
                {
                    case SanadActions.ReadResponse:
                        {
                            // The packet is passed on undeserialized, together with the connection
                            // id and the connection.
                            var e = new ConnectionEventArgs<WebSanad>(pack, ConnectionUniqueId, Connection);
                            await Utilities.RaiseEvent(OnReadResponse, this, e, Connection.cancellationToken);
                            break;
                        }

                    case SanadActions.ReadRequest:
                        {
                            // Read requests carry their arguments as JSON in Args[1]. The
                            // connection id and connection are then set on the deserialized
                            // object, overwriting whatever the JSON held for them.
                            var e = Json.FromJson<ReadOperationEventArgs>(pack.Args[1]);
                            e.ConnectionUniqueId = ConnectionUniqueId;
                            e.Connection = Connection;
                            await Utilities.RaiseEvent(OnReadRequest, this, e, Connection.cancellationToken);
                            break;
                        }

                    case SanadActions.SaveRequest:
                        {
                            _ = Json.FromJson<List<WebSanad>>(pack.PacketContents, true);
                            await Utilities.RaiseEvent(OnSaveRequest, this,
                                new ConnectionEventArgs<WebSanad>(pack, ConnectionUniqueId,
                                    Connection), Connection.cancellationToken);
                            break;
                        }

                    case SanadActions.SaveResponse:
                        {
                            var e = new SaveResponseEventArgs(pack, ConnectionUniqueId, Connection);
                            await Utilities.RaiseEvent(this.OnSaveResponse, this, e, Connection.cancellationToken);
                            break;
                        }

                    // Reset is recognised but has no handling, the same as unknown codes.
                    case SanadActions.Reset:
                        break;
                    default:
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                // Rethrown so that cancellation through Connection.cancellationToken reaches the
                // caller instead of being logged as an error.
                throw;
            }
            catch (Exception ex)
            {
                // Logged and not rethrown, for example when a read request's Args has fewer than
                // two entries, so the failure does not fault the caller's task.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised by DataReceived for SaveRequest packets with the raw packet. The other three
        /// events match ReadRequest, ReadResponse and SaveResponse, and each returns a Task so that
        /// RaiseEvent can await subscribers.
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebSanad>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ReadOperationEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebSanad>, Task> OnReadResponse;
        #endregion

        #region Transfering

        /// <summary>
        /// Display text for an action code, obtained through GetDisplay. If that lookup throws, the
        /// error is logged and the code comes back as text such as Error(9), so callers always get
        /// a string.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                return ((SanadActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return string.Format("Error({0})", action);
            }
        }
        /// <summary>
        /// Enum member name for an action code. Casting a short to the enum never throws, and
        /// ToString of a value with no member gives its digits, so 3 returns "3".
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                var name = ((SanadActions)action);

                return name.ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return string.Format("Error({0})", action);
            }

        }

        #endregion

        #region SanadAccounting

        /// <summary>
        /// Recomputed from SanadSt on every read.
        /// </summary>
        public string SanadStName => SanadSt.GetDisplay();

        public SanadSt SanadSt { get; set; }
        public short UserId { get; set; }
        public List<WebSanad_Det> Lst { get; set; }
        public Guid UserGuid { get; set; }

        public DateTime Modified { get; set; }
        /// <summary>
        /// Starts true. The DefaultValue attribute below only describes that default and does not
        /// set it, so this initializer is what makes Status true on a new record.
        /// </summary>
        bool _status = true;

        [System.ComponentModel.DefaultValue(true)]
        public bool Status { get => _status; set => _status = value; }

        public bool IsTemp { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }

        public EntityChangeSt ChangeStatus { get; set; }

        /// <summary>
        /// Every new instance gets a fresh Guid. CheckValidation assigns a new one if the Guid was
        /// later set to Guid.Empty.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();

        public short IdUser { get; set; }

        public DateTime DateSabt { get; set; }
        public DateTime Date { get; set; }
        public int TafsilId { get; set; }
        public Guid TafsilGuid { get; set; }
        public PaymentMethod PaymentMethod { get; set; }

        /// <summary>
        /// Collects every problem rather than stopping at the first, so a record with a bad date
        /// and no counterpart yields two errors keyed Date and TafsilId. Besides checking, it
        /// changes the record by assigning a Guid when it is empty. An exception inside is added to
        /// the result instead of thrown.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidation()
        {
            using var tracker = new JaegerMonitor();

            var info = new ReturnedSaveFuncInfo();
            try
            {
                // Date must fall inside this fixed range. An unset Date holds the default
                // DateTime, which lies below the range and fails.
                if (Date < new DateTime(2010, 1, 1) || Date > new DateTime(2099, 1, 1))
                    info.AddReturnedValue(ReturnedState.Error, "تاریخ وارد شده جهت سند معتبر نمی باشد", "Date");

                // A counterpart is accepted by either key. TafsilId 0 with a non-empty TafsilGuid
                // passes; only both missing is an error.
                if (TafsilId <= 0 && TafsilGuid == Guid.Empty)
                    info.AddReturnedValue(ReturnedState.Error, "ردیف طرف حساب انتخاب شده جهت صدور سند معتبر نمی باشد", "TafsilId");

                if (Guid == Guid.Empty)
                    Guid = Guid.NewGuid();
            }
            catch (Exception ex)
            {
                info.AddReturnedValue(ex);
            }

            return info;
        }

        #region Convert To Packet

        /// <summary>
        /// Null or empty input throws NullReferenceException before the try, so it reaches the
        /// caller unlogged. A failure while building packets is logged and returns null instead of
        /// throwing, unlike the two save builders. isSync is passed through to GeneratePackets.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebSanad> items, bool isSync = false)
        {
            if (items == null || !items.Any())
                throw new NullReferenceException();
            using var tracker = new JaegerMonitor();

            try
            {
                return items?.GeneratePackets(PacketType.Sanad, (short)SanadActions.ReadResponse, null,
                    isSync, null, 0, true, "");

            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                return null;
            }
        }

        /// <summary>
        /// The emptiness check sits inside the try, so a null or empty list is logged and then
        /// rethrown, as is any failure from GeneratePackets. Count() walks the whole sequence just
        /// to test emptiness.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> lst)
        {
            using var tracker = new JaegerMonitor();

            try
            {
                if (lst == null || (lst != null && lst.Count() == 0))
                    throw new NullReferenceException();
                return lst?.GeneratePackets(PacketType.Sanad, (short)SanadActions.SaveResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Same checks and rethrow as GenerateSaveResponse. packetRefrenceId is passed to
        /// GeneratePackets unchanged, and is null when omitted.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebSanad> items, Guid? packetRefrenceId = null)
        {
            using var tracker = new JaegerMonitor();

            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();
                return items?.GeneratePackets(PacketType.Sanad, (short)SanadActions.SaveRequest, packetRefrenceId: packetRefrenceId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Print contact details for a document, with packet builders under PacketType.WebSanadPrint
    /// and the SanadPrintActions codes. Its four events are declared here, but no code in this
    /// class raises them.
    /// </summary>
    public class WebSanadPrint : ISanadPrint
    {
        public event Func<object, ConnectionEventArgs<WebSanadPrint>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebSanadPrint>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebSanadPrint>, Task> OnSync;

        #region Implementation of IHasGuid

        /// <inheritdoc />
        public Guid Guid { get; set; }

        #endregion

        #region Implementation of IHasModified

        public DateTime Modified { get; set; }

        #endregion

        #region Implementation of IAsGuidAccess

        /// <inheritdoc />
        public Guid AsGuid { get; set; }

        #endregion

        #region Implementation of IAsDocumentAccess

        /// <inheritdoc />
        public Document AsType { get; set; }

        #endregion

        #region Implementation of IPrint

        /// <inheritdoc />
        public string Name { get; set; }

        /// <inheritdoc />
        public string Tel { get; set; }

        /// <inheritdoc />
        public string Address { get; set; }

        /// <inheritdoc />
        public string Mob { get; set; }

        /// <inheritdoc />
        public DateTime DateM { get; set; }

        /// <summary>
        /// Initialized true so a new record reports Status true; the attribute alone would not set
        /// it.
        /// </summary>
        bool _status = true;

        [System.ComponentModel.DefaultValue(true)]
        public bool Status { get => _status; set => _status = value; }

        #endregion

        /// <summary>The record's state on the server, which decides the clients it goes to.</summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }

        #region Generate

        /// <summary>Packets that ask the other side to save the print details.</summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebSanadPrint> items, int partitionId)
            => items?.GeneratePackets(PacketType.WebSanadPrint, (short)SanadPrintActions.SaveRequest, partitionId: partitionId);

        /// <summary>The answer to a save request, one response a record.</summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
            => responses?.GeneratePackets(PacketType.WebSanadPrint, (short)SanadPrintActions.SaveResponse);

        /// <summary>The print details sent to a client, as a sync of the given partition or as a read's answer.</summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebSanadPrint> items, bool isSync, int partitionId)
            => items?.GeneratePackets(PacketType.WebSanadPrint, (short)SanadPrintActions.ReadResponse, isSync: isSync, partitionId: partitionId);

        #endregion
    }
    /// <summary>
    /// Record pairing GuidCheque with GuidSandogh, along with a document number and state; it has
    /// no logic. SanadSt here is a raw short, whereas WebSanad uses the SanadSt type.
    /// </summary>
    public class WebSandoghCheque : global::Entities.Interfaces.Accounting.Cheque.Receptioncheque.ISandoghCheque
    {
        #region PublicPropertys
        public Guid GuidCheque { get; set; }
        public int Id2 { get; set; }
        public Guid GuidSandogh { get; set; }

        #endregion


        #region Implementation of IHasDateM

        /// <inheritdoc />
        public DateTime DateM { get; set; }

        #endregion

        #region Implementation of IIdentityAccess

        /// <inheritdoc />
        public Guid UserGuid { get; set; }

        #endregion

        #region Implementation of ISanadNoAccess

        /// <inheritdoc />
        public int SanadNO { get; set; }

        #endregion

        #region Implementation of ISanadStAccess

        /// <inheritdoc />
        public short SanadSt { get; set; }

        #endregion

        #region Implementation of IHasGuid

        /// <inheritdoc />
        public Guid Guid { get; set; }

        #endregion

        #region Implementation of IHasModified

        /// <inheritdoc />
        public DateTime Modified { get; set; }

        #endregion

        /// <summary>
        /// Initialized true; the DefaultValue attribute is only metadata.
        /// </summary>
        bool _status = true;

        /// <inheritdoc />
        [System.ComponentModel.DefaultValue(true)]
        public bool Status { get => _status; set => _status = value; }

        /// <inheritdoc />
        public DateTime DateSabt { get; set; }
    }
}
