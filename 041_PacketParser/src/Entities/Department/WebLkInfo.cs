/*
 * Holds one licence lock record (package, add-on flags, network counts, delivery and failure
 * state) and moves it between peers as LkInfo packets. The static Generate methods turn
 * collections into packets tagged with an LkInfoActions code. DataReceived reads an incoming
 * packet's code and raises the matching event, so handlers must be attached to the On events
 * before packets arrive. Dispose marks the instance and drops every handler, and DataReceived then
 * throws. Two static methods fetch records over HTTP and return them in a result wrapper that
 * carries the error list.
 */
using Newtonsoft.Json;
using PacketParser.Activation;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces.Department;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities.Department
{
    /// <summary>
    /// Each instance is both a data record and, through DataReceived and its five events, the
    /// packet handler for the LkInfo packet type.
    /// </summary>
    public class WebLkInfo : ILkInfo
    {
        /// <summary>
        /// The codes travel in Packet.PacketActions and are explicit, with 3 and 4 unused, so a
        /// received 3 or 4 ends in the default branch of DataReceived.
        /// </summary>
        public enum LkInfoActions
        {
            [PersianNameAttribute.PersianName("نامشخص")]
            Unknown = 0,
            [PersianNameAttribute.PersianName("درخواست ذخیره")]
            SaveRequest = 1,
            [PersianNameAttribute.PersianName("پاسخ به درخواست ذخیره")]
            SaveResponse = 2,
            [PersianNameAttribute.PersianName("درخواست خواندن")]
            ReadRequest = 5,
            [PersianNameAttribute.PersianName("سینک")]
            ReadResponse = 6,
            [PersianNameAttribute.PersianName("ریست")]
            Reset = 7
        }
        public AccountingPackage AccountingPackage { get; set; }
        public ENCode TypeAccounting { get; set; }
        public HozoorPackage HozoorType { get; set; }
        public long LKSerial { get; set; }
        public Guid TafsilGuid { get; set; }
        public DateTime ExpireDate { get; set; }
        public DateTime StartDate { get; set; }
        public string Description { get; set; }
        public bool Tolid { get; set; }
        public bool BarCode { get; set; }
        public bool Scale { get; set; }
        public bool SpecialAccountingPackage { get; set; }
        public TypeHozor Hozor_Hoghogh { get; set; }
        public short ScaleCount { get; set; }
        public short MaxActivationDays { get; set; }
        public short Net_Accounting { get; set; }
        public short Net_Hozor { get; set; }
        public short Net_Scales { get; set; }
        public bool CallerID { get; set; }
        // The add-ons this lock carries (false when the licence record does not grant them).
        public bool HasSpecialQest { get; set; }
        public bool HasSpecialCheque { get; set; }
        public bool HasSpecialCustomerClub { get; set; }
        public bool HasSpecialDepot { get; set; }
        public bool HasSpecialService { get; set; }
        public bool HasSpecialVoiceCall { get; set; }
        public bool HasSpecialProductSerial { get; set; }
        public bool HasSpecialMultiCurrency { get; set; }
        public bool HasSpecialTax { get; set; }
        /// <summary>
        /// Attendance devices beyond the package's own.
        /// </summary>
        public short SurplusDevicesCount { get; set; }
        /// <summary>
        /// Marked obsolete with the error flag set, so any code that reads or writes this property
        /// fails to compile.
        /// </summary>
        [Obsolete("", true)]
        public decimal TamdidPrice_Total_1year_Net { get; set; }
        /// <summary>
        /// New instances start with true because of the initializer; DefaultValue only records that
        /// default as metadata and sets nothing itself.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public DateTime? FailedDate { get; set; }
        public string FailedDescription { get; set; }

        /// <summary>
        /// Only FailedDescription decides failure: a record with FailedDate set but a null or empty
        /// description still reports false.
        /// </summary>
        public bool IsFailed => !string.IsNullOrEmpty(this.FailedDescription);
        public DateTime Modified { get; set; }
        public string ContextGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        public short DepId { get; set; }

        /// <summary>
        /// Set to true by Dispose and never cleared; XML and System.Text.Json serialization skip
        /// it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Recomputed from ExpireDate through Calendar.MiladiToCalture on every read; XML and
        /// System.Text.Json serialization skip it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string ExpireDateSh => Calendar.MiladiToCalture(this.ExpireDate);

        public short DepID { get; set; }
        public DateTime? DisableActivationCodeDate { get; set; }
        /// <summary>The date the activation codes stop: DisableActivationCodeDate when the licence server set one, else ExpireDate.</summary>
        public DateTime EffectiveExpireDate => DisableActivationCodeDate ?? ExpireDate;
        public Customer Customer_CLS { get; set; }
        public LkInfoMeta MetaData { get; set; }
        public EnLK_SpecialFacilities SpecialFacilities { get; set; }

        /// <summary>
        /// Joins the accounting label, the attendance level and the Scale, BarCode and Tolid flags
        /// into one line, e.g. Jame with Level2 and Scale gives "💰حسابداری جامع-🕰حضور
        /// سطح2-⚖️ترازو". An exception is logged and the text built so far is returned.
        /// </summary>
        public string DescriptionForTelegram()
        {
            string desc = "";
            try
            {
                // Only the four listed types add a label; any other ENCode value leaves desc
                // empty.
                switch (this.TypeAccounting)
                {
                    case ENCode.ForoshgahiSade:
                        desc += "💰حسابداری ساده";
                        break;
                    case ENCode.ForoshgahiMotavaset:
                        desc += "💰حسابدرای متوسط";
                        break;
                    case ENCode.ForoshgahiPishrafteh:
                        desc += "💰حسابدرای پیشرفته";
                        break;
                    case ENCode.Jame:
                        desc += "💰حسابداری جامع";
                        break;
                }
                // The dash comes only after an accounting label, so without one the text starts at
                // the attendance level.
                if (desc.Length > 0)
                    desc += "-";

                // Levels 1 to 5 each add a label; any other TypeHozor value adds nothing.
                switch (this.Hozor_Hoghogh)
                {
                    case TypeHozor.Level1:
                        desc += "🕰حضور سطح1";
                        break;
                    case TypeHozor.Level2:
                        desc += "🕰حضور سطح2";
                        break;
                    case TypeHozor.Level3:
                        desc += "🕰حضور سطح3";
                        break;
                    case TypeHozor.Level4:
                        desc += "🕰حضور سطح4";
                        break;
                    case TypeHozor.Level5:
                        desc += "🕰حضور سطح5";
                        break;
                }

                if (this.Scale)
                    desc += "-⚖\uFE0Fترازو";
                if (this.BarCode)
                    desc += "-💳بارکد";
                if (this.Tolid)
                    desc += "-🏭تولید";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return desc;
        }

        /// <summary>
        /// Builds one ReadRequest packet: Args[0] holds the code 5 as text and Args[1] the
        /// GeneralReadEventArgs carrying modified. DataReceived parses Args[1] with FromJson, so
        /// this order must hold. Errors are logged and rethrown.
        /// </summary>
        public static Packet GenerateReadRequest(DateTime modified)
        {
            // The using block disposes JaegerMonitor when the method leaves, on the rethrow path
            // as well.
            using (var verbos = new JaegerMonitor())
            {
                try
                {
                    List<string> args = new List<string>();
                    args.Add(((short)5).ToString());
                    args.Add(new PacketParser.EventArgs.GeneralReadEventArgs() { Modified = modified }.ToString());
                    return new Packet(PacketType.LkInfo,
                                      (short)LkInfoActions.ReadRequest,
                                      null,
                                      args.ToArray(), 0, 1, Guid.NewGuid());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Splits items into ReadResponse packets through GeneratePackets, passing isSync and
        /// partitionId on. A null or empty sequence throws NullReferenceException first. Any other
        /// failure is logged and returns null, whereas the other Generate methods rethrow.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebLkInfo> items, int partitionId, bool isSync = false)
        {
            if (items == null || !items.Any())
            {
                throw new NullReferenceException();
            }

            using (var verbos = new JaegerMonitor())
            {
                try
                {
                    return items?.GeneratePackets(PacketType.LkInfo, (short)LkInfoActions.ReadResponse, null, isSync, null, partitionId, true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }
        }

        /// <summary>
        /// A null titles returns null through the ?. operator; other errors are logged and
        /// rethrown.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebLkInfo> titles, int partitionId = 0)
        {
            using (var verbos = new JaegerMonitor())
            {
                try
                {
                    return titles?.GeneratePackets(PacketType.LkInfo, (short)LkInfoActions.SaveRequest, partitionId: partitionId);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Packs save results under the SaveResponse code; null input gives null, and errors are
        /// logged and rethrown.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using (var verbos = new JaegerMonitor())
            {
                try
                {
                    return responses?.GeneratePackets(PacketType.LkInfo, (short)LkInfoActions.SaveResponse);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// DataReceived in this class raises no event for a Reset packet.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebLkInfo> titles)
        {
            using (var verbos = new JaegerMonitor())
            {
                try
                {
                    return titles?.GeneratePackets(PacketType.LkInfo, (short)LkInfoActions.Reset, null, false, null, 0, true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// A cast to LkInfoActions accepts any short, so an undefined code such as 3 yields "3"
        /// from ToString, not the Error fallback.
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((LkInfoActions)action).ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return $"Error({action})";
        }

        /// <summary>
        /// If GetDisplay throws, the exception is logged and e.g. action 9 returns "Error(9)".
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                return ((LkInfoActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return $"Error({action})";
        }

        /// <summary>
        /// Routes one packet by its code to the matching event and hands the connection's
        /// cancellation token to RaiseEvent. OperationCanceledException is rethrown so cancellation
        /// reaches the caller; any other exception reaching this method is logged and swallowed.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (var verbos = new JaegerMonitor())
            {
                try
                {
                    switch ((LkInfoActions)pack.PacketActions)
                    {
                        case LkInfoActions.SaveRequest:
                            ConnectionEventArgs<WebLkInfo> saveReq = new ConnectionEventArgs<WebLkInfo>(pack, connectionUniqueId, connection);
                            await OnSaveRequest.RaiseEvent(this, saveReq, connection.cancellationToken);
                            break;
                        case LkInfoActions.SaveResponse:
                            SaveResponseEventArgs saveRes = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                            await OnSaveResponse.RaiseEvent(this, saveRes, connection.cancellationToken);
                            break;
                        case LkInfoActions.ReadRequest:
                            // Args[1] must hold the text written by GenerateReadRequest; a packet
                            // with fewer args throws here and is only logged. The connection
                            // fields are set after parsing so handlers receive them with the
                            // request.
                            var req = pack.Args[1].FromJson<GeneralReadEventArgs>();
                            req.ConnectionUniqueId = connectionUniqueId;
                            req.Connection = connection;
                            await OnReadRequest.RaiseEvent(this, req, connection.cancellationToken);
                            break;
                        case LkInfoActions.ReadResponse:
                            ConnectionEventArgs<WebLkInfo> readRes = new ConnectionEventArgs<WebLkInfo>(pack, connectionUniqueId, connection);
                            // Synced responses go only to OnSync and the rest only to
                            // OnReadResponse; no handler receives both.
                            if (pack.IsSynced)
                            {
                                await OnSync.RaiseEvent(this, readRes, connection.cancellationToken);
                            }
                            else
                            {
                                await OnReadResponse.RaiseEvent(this, readRes, connection.cancellationToken);
                            }
                            break;
                        case LkInfoActions.Reset:
                            break;
                        // Unlisted codes are logged and dropped without an exception.
                        default:
                            Log.Error($"Unrecognized packetAction for lkInfo({pack.PacketActions})");
                            break;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// DataReceived awaits RaiseEvent for these, so a handler's Task is part of handling the
        /// packet.
        /// </summary>
        public event Func<object, GeneralReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebLkInfo>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebLkInfo>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebLkInfo>, Task> OnSync;

        /// <summary>
        /// پاک سازی کلاس
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The flag is set before the events are cleared, and repeat calls return at once.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // Assigning null removes every subscriber of an event at once.
                if (OnReadRequest != null)
                    OnReadRequest = null;
                if (OnReadResponse != null)
                    OnReadResponse = null;
                if (OnSaveRequest != null)
                    OnSaveRequest = null;
                if (OnSaveResponse != null)
                    OnSaveResponse = null;
                if (OnSync != null)
                    OnSync = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Fetches every lock record for a tafsil guid from LK/GetByTafsilGuid, sending it as the
        /// TafsilGuid key with ReadKeyType.FromUrl. An empty guid returns an empty result without a
        /// request. Exceptions go to WebErrorLog together with the API base URL and are added to
        /// the result, not thrown.
        /// </summary>
        public async static Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WebResponse<IEnumerable<WebLkInfo>>>> WebLKApi(Guid tafsilGuid, 
                                                                                                                                          CancellationToken token)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WebResponse<IEnumerable<WebLkInfo>>>();
                try
                {
                    if (tafsilGuid == Guid.Empty)
                        return ret;
                    Dictionary<string, string> dic = new Dictionary<string, string>
                    {
                        { "TafsilGuid", tafsilGuid.ToString() }
                    };
                    var value = await HttpHelpers.GetFromApi<WebResponse<IEnumerable<WebLkInfo>>>(HttpHelpers.ApiUrl + "LK/GetByTafsilGuid",
                                                                                     token,
                                                                                     ReadKeyType.FromUrl,
                                                                                     dic);
                    ret.AddReturnedValue(value);
                    ret.value = value.value.Data;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "apiUrl:"+HttpHelpers.ApiUrl, "WebLKApi");
                    ret.AddReturnedValue(e);
                }
                return ret;
            }
        }

        /// <summary>
        /// Fetches the lock record for a tax client id from LkTaxClient/GetInfo. A missing value
        /// leaves result.value null, and exceptions are logged and added as errors.
        /// </summary>
        public async static Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WebLkInfo>> GetByTaxClientIdFromApiAsync(string taxClientId, CancellationToken token = default)
        {
            var result = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WebLkInfo>();
            try
            {
                var dic = new Dictionary<string, string>
                {
                    { "taxClientId", taxClientId }
                };


                var res = await HttpHelpers.GetFromApi<WebLkInfo>(HttpHelpers.ApiUrl + "LkTaxClient/GetInfo",
                                                              token,
                                                              ReadKeyType.FromUrl,
                                                              dic);
                result.AddReturnedValue(res);
                // HasError reflects what AddReturnedValue just merged, so a failed call returns
                // without setting value.
                if (result.HasError)
                    return result;
                result.value = res.value?.Data;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            return result;
        }
    }
}
