/*
 * Represents one payment along with its bank, received-cheque, paid-cheque, cash and transfer
 * rows, and handles its packet traffic. The Sum getters total those lists, and CheckValidation
 * relies on the grand total to reject non-positive payments. Static Generate methods wrap
 * payments, read filters or save results into Pardakht packets through Utilities.GeneratePackets
 * or the Packet constructor. DataReceived is the receiving side: it switches on the packet's
 * action and raises the matching event with the packet and connection. IsDisposed ties the two
 * halves together, because once Dispose has run, DataReceived refuses further packets and the
 * events have no subscribers.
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
    /// Return a Shareholder from cpacket
    /// </summary>
    [Serializable]
    public class WebPardakht : Serializable<WebPardakht>, IPardakht, IHasJustGuid, IHasModified, IReceiver
    {
        const int ChunckSizeKB = 100;

        /// <summary>
        /// These four events are raised only from DataReceived, one for each PardakhtActions case,
        /// and each handler is awaited with the connection's cancellation token.
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebPardakht>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ReadOperationEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebPardakht>, Task> OnReadResponse;

        public List<WebPardakhtBank> Bank { get; set; }
        public List<WebPardakhtCheckM> CheckM { get; set; }
        public List<WebPardakhtCheckSh> CheckSh { get; set; }
        public List<WebPardakhtNaghd> Naghd { get; set; }
        public List<WebSanad_Det> Enteghal { get; set; }
        public int Id { get; set; }

        [JsonIgnore]
        public virtual decimal Sum => SumCheckSh + SumBank + SumNaghd + SumCheckM + SumEnteghal;
        public ServerStatusForClient ServerStatus { get; set; }

        [JsonIgnore]
        public virtual decimal SumCheckSh
        {
            get
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    decimal result = 0;

                    // A null or empty list falls through and yields 0 instead of throwing.
                    if (CheckSh != null && CheckSh.Count > 0)
                    {
                        foreach (var item in CheckSh)
                        {
                            // Cheques with status Bargasht_Zadan are left out of the total; every
                            // other status counts.
                            if (item.Status != (int)ENCheckSHStatus.Bargasht_Zadan)
                            {
                                result += item.Price;
                            }
                        }
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        [JsonIgnore]
        public virtual decimal SumBank
        {
            get
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    decimal result = 0;

                    // Every bank row counts whatever its state, unlike SumCheckSh, which filters
                    // out one cheque status.
                    if (Bank != null && Bank.Count > 0)
                    {
                        foreach (var item in Bank)
                        {
                            result += item.Price;
                        }
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        [JsonIgnore]
        public virtual decimal SumNaghd
        {
            get
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    decimal result = 0;

                    if (Naghd != null && Naghd.Count > 0)
                    {
                        foreach (var item in Naghd)
                        {
                            result += item.Price;
                        }
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        [JsonIgnore]
        public virtual decimal SumCheckM
        {
            get
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    decimal result = 0;

                    if (CheckM != null && CheckM.Count > 0)
                    {
                        foreach (var item in CheckM)
                        {
                            result += item.Price;
                        }
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        [JsonIgnore]
        public virtual decimal SumEnteghal
        {
            get
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    decimal result = 0;

                    if (Enteghal != null && Enteghal.Count > 0)
                    {
                        foreach (var item in Enteghal)
                        {
                            // Each transfer row counts either its Credit, when that is positive,
                            // or minus its Debit, never both; rows with credit 300 and with credit
                            // 0 and debit 100 give 200, and a row with both credit 50 and debit 20
                            // counts as 50.
                            if (item.Credit > 0)
                            {
                                result += item.Credit;
                            }
                            else
                            {
                                result -= item.Debit;
                            }
                        }
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToCalture(Date);

        public bool IsRead { get; set; }

        [Obsolete]
        public short DeviceId { get; set; }

        /// <summary>
        /// Local Key
        /// </summary>
        public int Id2 { get; set; }

        public int MoeinId { get; set; }

        public int TafsilId { get; set; }
        public Guid TafsilGuid { get; set; }

        public SanadSt SanadSt { get; set; }

        /// <summary>
        /// The getter always returns 0 and the setter discards its value, so SanadNumber is the
        /// property that actually holds a number.
        /// </summary>
        public int SanadNo { get => 0; set { } }
        public int SanadNumber { get; set; }
        public virtual short IdUser { get; set; }
        public Guid CashierGuid { get; set; }

        public string Description { get; set; }

        public System.DateTime Date { get; set; }


        public PardakhtSt Statuse { get; set; }

        public ENSource Source { get; set; }

        public string LkSerial { get; set; }
        public string HddSerial { get; set; }


        public string FullName { get; set; }
        public string CpuSerial { get; set; }

        public System.DateTime DateSabt { get; set; }

        public Guid MoeinGuid { get; set; }

        public Guid UserGuid { get; set; }

        /// <summary>
        /// Android Code
        /// </summary>
        public string AndroidIme { get; set; }
        public string Ip { get; set; }

        /// <summary>
        /// When Pardakht Has Refrenced Id from another System
        /// can place refrenced Id to this Field
        /// </summary>
        public int ReferencedId { get; set; }
        public string HostRefrenced { get; set; }

        public Guid Guid { get; set; } = Guid.Empty;

        public System.DateTime Modified { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public bool? DeliveryStatus { get; set; }
        [JsonIgnore, XmlIgnore]
        public string DeliveryStatusFa
        {
            get
            {
                // Each of the three delivery states maps to its own fixed text: true, false and
                // null (not yet reported) each return a different string.
                if (DeliveryStatus.HasValue)
                {
                    if (DeliveryStatus == true)
                    {
                        return "تحویل شده";
                    }
                    else
                    {
                        return "خطا در تحویل";
                    }
                }
                else
                {
                    return "ارسال شده";
                }
            }
        }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        [XmlIgnore, JsonIgnore]
        public bool IsDisposed { get; private set; }

        public decimal AfterAccount { get; set; }

        public decimal BeforeAccount { get; set; }

        public bool IsTemp { get; set; }

        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// A null or empty sequence throws NullReferenceException inside the try, so it is logged
        /// and then rethrown to the caller along with any GeneratePackets failure.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebPardakht> item)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                if (item == null || item.Any() == false)
                {
                    throw new NullReferenceException();
                }

                return Utilities.GeneratePackets(
                    item,
                    PacketType.Pardakht,
                    (short)PardakhtActions.SaveRequest
                );
            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        public static Packet GenerateReadRequest(ReadStatus status, bool ChangeReadST, short Top)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // The receiver's ReadRequest case parses Args[1] with Json.FromJson into
                // ReadOperationEventArgs, so the filter has to stay at index 1 and the action
                // number at index 0.
                List<string> Args = new List<string>
                {
                    ((short)PardakhtActions.ReadRequest).ToString(),
                    new ReadOperationEventArgs
                    {
                        Status = status,
                        Top = Top,
                        ChangeReadST = ChangeReadST,
                    }.ToString()
                };

                return new Packet(PacketType.Pardakht, (short)PardakhtActions.ReadRequest, null, Args.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 300000);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Generate Packet For Sending Save Response
        /// جهت ارسال پاسخ مربوط به عملیات شیفت ثبت پرداخت در سامانه
        /// </summary>
        /// <param name="HostID">Local Pardakht Id </param>
        /// <param name="guid">Pardakht Guid</param>
        /// <param name="Date">Pardakht Date</param>
        /// <param name="Shortmessage">Short Message About Saving</param>
        /// <param name="message">Detail Message About Saving</param>
        /// <param name="SaveResultStatus">Pardakht Saven Status</param>
        /// <returns>Pardakht Save Response As packet or Throw new Exception if ex</returns>
        public static List<Packet> GenerateSaveResponse(int HostID, Guid guid, DateTime Date, string Shortmessage, string message, bool SaveResultStatus)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                PacketParser.EventArgs.SaveResponse tmp = new PacketParser.EventArgs.SaveResponse()
                {
                    ReferencedId = HostID,
                    Guid = guid,
                    Date = Date,
                    Shortmessage = Shortmessage,
                    Message = message,
                    SaveResultStatus = SaveResultStatus
                };

                // The single result is wrapped in a one-element array and passed to the list
                // overload, so a failure there is logged by that overload and then again by this
                // catch.
                return GenerateSaveResponse(new PacketParser.EventArgs.SaveResponse[] { tmp });
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        public static List<Packet> GenerateSaveResponse(IEnumerable<PacketParser.EventArgs.SaveResponse> lst)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // This is the same as null or empty; either case throws and is logged and
                // rethrown.
                if (lst == null || lst != null && lst.Count() == 0)
                {
                    throw new NullReferenceException();
                }

                return Utilities.GeneratePackets(
                    lst,
                    PacketType.Pardakht,
                    (short)PardakhtActions.SaveResponse
                );
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Generate Read Responce Packets
        /// If Serilaze Faild Return Null:::Error
        /// اگر سریالایز مشکل داشته باشد ما نال بر می گردد
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebPardakht> items)
        {
            // This check sits outside the try, so a null or empty input throws straight to the
            // caller without being logged, whereas a failure inside GeneratePackets is logged and
            // turned into a null return that callers must check.
            if (items == null || items.Count() <= 0)
            {
                // هیچ نتیجه ای وجود ندارد
                // باید خطای نال رفرنس تولید شود چون امکان بازیابی نداریم
                throw new NullReferenceException();
            }

            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                return Utilities.GeneratePackets(
                   items,
                   PacketType.Pardakht,
                   (short)PardakhtActions.ReadResponse,
                   null, false, null, 0, true);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Generate Reset Packets for Client
        /// If Everthing is null then throw new NullReference()
        /// اگر هرچیزی مشکل داشته باشد
        /// به خود کلاینت بر می گردانیم که ناموفق شده
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebPardakht> pardakhts)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // Unlike GenerateReadResponse, this empty check sits inside the try, so a null or
                // empty input is logged and returns null instead of throwing.
                if (pardakhts == null || pardakhts != null && pardakhts.Count() == 0)
                {
                    // پرداخت نالی را ارسال مجدد کردند
                    // این نبایدد هرگز اتفاق می افتاد
                    throw new NullReferenceException();
                }

                return Utilities.GeneratePackets(
                    pardakhts,
                    PacketType.Pardakht,
                    (short)PardakhtActions.Reset,
                    null, false, null, 0, true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // Casting a short to the enum does not fail for undefined values; ToString then
                // returns the number itself, so action 99 gives "99" when it is not a defined
                // member.
                var tmp = (PardakhtActions)(action);
                return tmp.ToString();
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
                // Any exception from Utilities.GetDisplay is logged, and the caller receives
                // Error(n) instead of the display name.
                return Utilities.GetDisplay((PardakhtActions)(action));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            // The disposed check comes before the try, so this exception reaches the caller
            // unlogged.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // Every case that is handled returns right after awaiting its event; an unknown
                // action throws NotImplementedException, which the general catch below logs and
                // swallows.
                switch ((PardakhtActions)pack.PacketActions)
                {
                    case PardakhtActions.ReadResponse:

                        var items = Json.FromJson<List<WebPardakht>>(pack.PacketContents, true);

                        ConnectionEventArgs<WebPardakht> ConectargsReadRes = new ConnectionEventArgs<WebPardakht>(pack, connectionUniqueId, connection);

                        // Handlers get the raw packet, connection id and connection in
                        // ConnectionEventArgs, so any deserializing is up to them.
                        await Utilities.RaiseEvent(this.OnReadResponse, this, ConectargsReadRes, connection.cancellationToken);
                        return;
                    case PardakhtActions.ReadRequest:

                        ReadOperationEventArgs readArgs = Json.FromJson<ReadOperationEventArgs>(pack.Args[1]);
                        // The parsed filter carries no connection data of its own, so the id and
                        // connection are attached here before the handlers see it.
                        readArgs.ConnectionUniqueId = connectionUniqueId;
                        readArgs.Connection = connection;
                        await Utilities.RaiseEvent(this.OnReadRequest, this, readArgs, connection.cancellationToken);
                        return;
                    case PardakhtActions.SaveRequest:
                        ConnectionEventArgs<WebPardakht> ConectargsSaveReq = new ConnectionEventArgs<WebPardakht>(pack, connectionUniqueId, connection);
                        await Utilities.RaiseEvent(this.OnSaveRequest, this, ConectargsSaveReq, connection.cancellationToken);
                        return;

                    case PardakhtActions.SaveResponse:
                        SaveResponseEventArgs SaveArg = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                        await Utilities.RaiseEvent(this.OnSaveResponse, this, SaveArg, connection.cancellationToken);
                        return;

                    default:
                        throw new NotImplementedException("نوع بسته داده جهت فاکتور به درستی وارد نشده است");
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the caller can stop; every other exception is only
                // logged, and the task completes normally.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public ReturnedSaveFuncInfo CheckValidation()
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            // Checks add failures to rsfinfo rather than returning early, so one call reports
            // every failing field together.
            ReturnedSaveFuncInfo rsfinfo = new ReturnedSaveFuncInfo();
            try
            {

                // Any Date outside the fixed range in the code, including the default DateTime,
                // fails with the key "Date".
                if (Date < new DateTime(2010, 1, 1) || Date > new DateTime(2099, 1, 1))
                    rsfinfo.AddReturnedValue(ReturnedState.Faild, "تاریخ وارد شده معتبر نمی باشد", "Date");

                // The person is valid if either TafsilId is positive or TafsilGuid is set; it
                // fails only when both are missing.
                if (TafsilId <= 0 && TafsilGuid == Guid.Empty)
                    rsfinfo.AddReturnedValue(ReturnedState.Faild, "ردیف شخص انتخاب شده معتبر نمی باشد", "TafsilGuid");

                // Validation also has a side effect: a payment with an empty Guid is given a new
                // one here, so the Guid changes on the first call.
                if (Guid == Guid.Empty)
                    Guid = Guid.NewGuid();

                // Sum covers all five lists, so for example a transfer debit can push an otherwise
                // positive payment down to zero or below; the error key is "Source", and Source's
                // name is appended to the message.
                if (Sum <= decimal.Zero)
                    rsfinfo.AddReturnedValue(ReturnedState.Faild, "پرداخت با مبلغ صفر یا منفی قابل ثبت نمیباشد" + Source.ToString(), "Source");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // An exception from any check, such as one from a Sum getter, is logged and added
                // to the result, so this method never throws.
                rsfinfo.AddReturnedValue(ex);
            }

            return rsfinfo;
        }
        public string AutoTitle(ENAction act)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                string mTit = "";
                // ENAction.None, or any value not listed, leaves the prefix empty, and the title
                // then starts straight with the payment text.
                switch (act)
                {
                    case ENAction.Add:
                        mTit = "صدور";
                        break;
                    case ENAction.Edit:
                        mTit = "ویرایش";
                        break;
                    case ENAction.Delete:
                        mTit = "حذف";
                        break;
                    case ENAction.Report:
                        mTit = "مشاهده";
                        break;
                    case ENAction.Login:
                        mTit = "ورود کاربر";
                        break;
                    case ENAction.Logout:
                        mTit = "خروج کاربر";
                        break;
                    case ENAction.None:
                        break;
                }
                // Id2, the local key, is put in parentheses with a trailing space, so Id2 15 ends
                // the title with "(15) ".
                mTit += "پرداخت  (" + Id2 + ") ";

                return mTit;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
        public void Dispose()
        {
            try
            {
                // A second call returns here, which makes Dispose safe to call again.
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;

                // Clearing all four events drops every subscriber, so nothing would be raised even
                // if a packet got past the disposed check.
                if (OnReadRequest != null)
                {
                    OnReadRequest = null;
                }
                if (OnReadResponse != null)
                {
                    OnReadResponse = null;
                }
                if (OnSaveRequest != null)
                {
                    OnSaveRequest = null;
                }
                if (OnSaveResponse != null)
                {
                    OnSaveResponse = null;
                }

                // Only these three lists are cleared; Naghd and Enteghal keep their rows, so after
                // Dispose, Sum still counts cash and transfers.
                Bank = null;
                CheckM = null;
                CheckSh = null;
            }
            catch (Exception ex)
            {
                // Any exception during cleanup is logged and swallowed, so Dispose never throws.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
