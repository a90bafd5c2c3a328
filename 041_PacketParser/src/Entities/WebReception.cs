/*
 * Carries one receipt and its four kinds of payment rows, totals them, validates them, and acts on
 * both sides of the Reception packet exchange. The static Generate methods turn receipts, save
 * answers or read options into packets. On the receiving side, an instance registered as receiver
 * gets each packet in DataReceived, picks an event by the packet's action and raises it with the
 * packet and its connection. Sum adds up the row totals, and CheckValidation relies on it before a
 * receipt is saved or sent. Dispose clears the event handlers, and after that DataReceived refuses
 * to run.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// A receipt (money received from a person) with its cash, bank, cheque and transfer rows; the
    /// counterpart of WebPardakht. The same object is the receiver of the Reception packets and
    /// raises one event per action.
    /// </summary>
    [Serializable]
    public class WebReception : Serializable<WebReception>, IReception, IReceiver, IDeliverableEntity
    {
        /// <summary>
        /// Raised from DataReceived, one event per handled action. Each handler gets the packet and
        /// its connection, and is awaited through Utilities.RaiseEvent with the connection's
        /// cancellation token.
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebReception>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ReadOperationEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebReception>, Task> OnReadResponse;

        public int Id { get; set; }

        /// <summary>
        /// Local key: the receipt number shown to the user.
        /// </summary>
        public int Id2 { get; set; }

        /// <summary>
        /// Starts as Guid.Empty, unlike the row classes, which default to a new Guid.
        /// CheckValidation fills it in if it is still empty.
        /// </summary>
        public Guid Guid { get; set; } = Guid.Empty;
        public DateTime Modified { get; set; }
        public DateTime Date { get; set; }
        public DateTime DateSabt { get; set; }

        /// <summary>
        /// Worked out from Date on every read through Calendar.MiladiToCalture and left out of the
        /// JSON, so only Date travels in packets.
        /// </summary>
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToCalture(Date);

        public string Description { get; set; }
        public string FullName { get; set; }
        public int TafsilId { get; set; }
        public Guid TafsilGuid { get; set; }
        public int MoeinId { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid UserGuid { get; set; }
        public short IdUser { get; set; }
        public Guid CashierGuid { get; set; }
        public int SanadNo { get; set; }
        public int SanadNumber { get; set; }
        public short SanadSt { get; set; }
        public ENSource Source { get; set; }
        public string LkSerial { get; set; }
        public string HddSerial { get; set; }
        public string CpuSerial { get; set; }

        /// <summary>
        /// Android device code.
        /// </summary>
        public string AndroidIme { get; set; }

        public string Ip { get; set; }

        /// <summary>
        /// The id of this receipt in another system it came from.
        /// </summary>
        public int ReferencedId { get; set; }
        
        /// <summary>
        /// The order (invoice) this receipt pays, when it pays one.
        /// </summary>
        public Guid? OrderGuid { get; set; }

        public string HostRefrenced { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public bool? DeliveryStatus { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
        public DependencyType DependencyType { get; set; }
        public decimal AfterAccount { get; set; }
        public decimal BeforeAccount { get; set; }
        public bool IsChecked { get; set; }
        public bool IsTemp { get; set; }

        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// The four row lists start empty, so a new receipt sums to zero. The sums below still
        /// guard against a list set to null and treat it as zero.
        /// </summary>
        public List<WebReceptionNaghd> ListNaghd { get; set; } = new List<WebReceptionNaghd>();
        public List<WebReceptionHavale> ListBank { get; set; } = new List<WebReceptionHavale>();
        public List<WebReceptionCheck> ListCheck { get; set; } = new List<WebReceptionCheck>();
        public List<WebSanad_Det> ListEnteghal { get; set; } = new List<WebSanad_Det>();

        [JsonIgnore]
        public decimal SumNaghd => ListNaghd?.Sum(p => p.Price) ?? 0;

        [JsonIgnore]
        public decimal SumBank => ListBank?.Sum(p => p.Price) ?? 0;

        /// <summary>
        /// Returned (bargashti) and void (batelshode) cheques are left out of the total.
        /// </summary>
        [JsonIgnore]
        public decimal SumCheck => ListCheck?.Where(p => p.Status != ENUMCheck.bargashti && p.Status != ENUMCheck.batelshode)
            .Sum(p => p.Price) ?? 0;

        /// <summary>
        /// A transfer row counts on the side it was booked, debit before credit.
        /// </summary>
        [JsonIgnore]
        public decimal SumEnteghal => ListEnteghal?.Sum(p => p.Debit > 0 ? p.Debit : p.Credit) ?? 0;

        /// <summary>
        /// Example: a cash row of 100, a bank row of 50, a cashed cheque of 200, a returned cheque
        /// of 30 and one transfer row with Debit 0 and Credit 20 give 100 + 50 + 200 + 20 = 370.
        /// </summary>
        [JsonIgnore]
        public decimal Sum => SumNaghd + SumBank + SumCheck + SumEnteghal;

        #region Generate

        /// <summary>
        /// A null or empty list becomes a NullReferenceException inside the try, so it is logged
        /// and then rethrown to the caller like any failure of GeneratePackets.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebReception> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return Utilities.GeneratePackets(items, PacketType.Reception, (short)ReceptionActions.SaveRequest);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        public static Packet GenerateReadRequest(ReadStatus status, bool changeReadST, short top)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Args[0] is the action number as text and Args[1] holds the read options.
                // DataReceived reads Args[1] back with Json.FromJson, so the two must stay in this
                // order.
                List<string> args = new List<string>
                {
                    ((short)ReceptionActions.ReadRequest).ToString(),
                    new ReadOperationEventArgs { Status = status, Top = top, ChangeReadST = changeReadST }.ToString()
                };
                return new Packet(PacketType.Reception, (short)ReceptionActions.ReadRequest, null, args.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 300000);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Same rule as GenerateSaveRequest: having no answers to send is an error, which is logged
        /// and rethrown.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> lst)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (lst == null || !lst.Any())
                    throw new NullReferenceException();

                return Utilities.GeneratePackets(lst, PacketType.Reception, (short)ReceptionActions.SaveResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// An empty list throws (nothing to answer with); a failure while building the packets
        /// is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebReception> items)
        {
            // This check runs before the try, so null or empty input reaches the caller without
            // being logged. Only a failure inside GeneratePackets is logged and turned into null,
            // so callers must handle both outcomes.
            if (items == null || !items.Any())
                throw new NullReferenceException();

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                return Utilities.GeneratePackets(items, PacketType.Reception, (short)ReceptionActions.ReadResponse, null, false, null, 0, true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static List<Packet> GenerateReset(IEnumerable<WebReception> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Here the check sits inside the try, so null or empty input is logged and gives
                // null rather than an exception.
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return Utilities.GeneratePackets(items, PacketType.Reception, (short)ReceptionActions.Reset, null, false, null, 0, true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        #endregion

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // Casting a short to the enum does not check the value, so a number with no member
                // comes back as its digits; for example, 99 gives "99".
                return ((ReceptionActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionName(short action)
        {
            try
            {
                // Returns whatever Utilities.GetDisplay gives for the action. If that throws, the
                // error is logged and the text Error(n) is returned, for example Error(12).
                return Utilities.GetDisplay((ReceptionActions)action);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            // Checked before any work: after Dispose the event handlers are null, so a late packet
            // is rejected here instead of silently raising nothing.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((ReceptionActions)pack.PacketActions)
                {
                    case ReceptionActions.ReadResponse:
                        await Utilities.RaiseEvent(OnReadResponse, this,
                            new ConnectionEventArgs<WebReception>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        return;
                    // If Args[1] parses to null, a default ReadOperationEventArgs is used, so the
                    // handler always gets an object. A packet with fewer than two args throws, and
                    // that exception is only logged below.
                    case ReceptionActions.ReadRequest:
                        // Args[1] carries the read options written by GenerateReadRequest.
                        ReadOperationEventArgs readArgs = Json.FromJson<ReadOperationEventArgs>(pack.Args[1]) ?? new ReadOperationEventArgs();
                        // The options are tagged with this connection so the handler can reach the
                        // connection that asked.
                        readArgs.ConnectionUniqueId = connectionUniqueId;
                        readArgs.Connection = connection;
                        await Utilities.RaiseEvent(OnReadRequest, this, readArgs, connection.cancellationToken);
                        return;
                    case ReceptionActions.SaveRequest:
                        await Utilities.RaiseEvent(OnSaveRequest, this,
                            new ConnectionEventArgs<WebReception>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        return;
                    case ReceptionActions.SaveResponse:
                        await Utilities.RaiseEvent(OnSaveResponse, this,
                            new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken);
                        return;
                    // Reset and any other unhandled action land here. The exception is caught
                    // below and only logged, so the caller of DataReceived sees no exception.
                    default:
                        throw new NotImplementedException("نوع بسته داده جهت دریافت به درستی وارد نشده است");
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is passed on so the caller can stop; every other exception is
                // logged and swallowed below.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Checks the receipt before it is saved or sent: the date must lie in 2010..2099, the
        /// person must be given (TafsilId or TafsilGuid) and the total must be positive. A receipt
        /// without a Guid gets one here.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidation()
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            // Every check runs and adds its own Faild entry, so one call reports all problems at
            // once rather than just the first.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Both comparisons are strict, so a Date exactly on either bound passes, while a
                // default DateTime fails here.
                if (Date < new DateTime(2010, 1, 1) || Date > new DateTime(2099, 1, 1))
                    ret.AddReturnedValue(ReturnedState.Faild, "تاریخ وارد شده معتبر نمی باشد", "Date");

                // Either key is enough: a TafsilId of 0 passes when TafsilGuid is set, and a
                // TafsilId above 0 passes with an empty TafsilGuid.
                if (TafsilId <= 0 && TafsilGuid == Guid.Empty)
                    ret.AddReturnedValue(ReturnedState.Faild, "ردیف شخص انتخاب شده معتبر نمی باشد", "TafsilGuid");

                // Side effect: the Guid is set even when other checks fail, so a rejected receipt
                // keeps the Guid it got here when it is tried again.
                if (Guid == Guid.Empty)
                    Guid = Guid.NewGuid();

                // Sum leaves out returned and void cheques, so a receipt whose only row is a
                // returned cheque fails here. The message has the Source name appended.
                if (Sum <= decimal.Zero)
                    ret.AddReturnedValue(ReturnedState.Faild, "دریافت با مبلغ صفر یا منفی قابل ثبت نمیباشد" + Source.ToString(), "Source");
            }
            catch (Exception ex)
            {
                // An exception from any check is logged and added to the result, so the method
                // returns a result instead of throwing.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed)
                    return;
                // Set before the events are cleared, so a second Dispose call returns at once.
                // That early return also skips base.Dispose, which therefore runs only on the
                // first call.
                IsDisposed = true;
                OnReadRequest = null;
                OnReadResponse = null;
                OnSaveRequest = null;
                OnSaveResponse = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            base.Dispose(disposing);
        }
    }
}
