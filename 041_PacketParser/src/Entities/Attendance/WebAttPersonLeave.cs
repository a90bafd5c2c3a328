/*
 * Models a person's leave request and moves it in two ways: as packets and over an HTTP API.
 * Incoming packets reach DataReceived, which maps the action code to one of five events and hands
 * subscribers the packet and its connection. The static Generate methods build the outgoing
 * packets for the same action codes. The static API methods first resolve department credentials,
 * trying one lookup and falling back to a second, then call the PersonLeave endpoints. Dispose
 * marks the instance disposed and drops all subscribers, after which DataReceived refuses to run.
 */
namespace PacketParser.Entities.Attendance
{
    #region using ...

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    using Newtonsoft.Json;

    using PacketParser.BusinessLayer;
    using PacketParser.DepartmentApiModel;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Attendance;
    using PacketParser.EventArgs;


    using Serilog;

    #endregion

    /// <summary>
    /// Serves both as the data record carried in packets and API calls and as the packet receiver
    /// whose events callers subscribe to; the properties hold the leave and delivery data, while
    /// the events and static helpers handle the traffic.
    /// </summary>
    public class WebAttPersonLeave : Serializable<WebAttPersonLeave>, IAttPersonLeave, IDeliverableEntity, IReceiver
    {
        public EnPersonLeaveQuiddity Quiddity { get; set; }
        public WebAttPersonLeave()
        {
        }

        #region AttPersonLeaveActions enum

        /// <summary>
        /// Action codes travel in Packet.PacketActions as a short, and DataReceived and the
        /// Generate methods cast between the two, so changing a number changes which action a
        /// packet means. Values 3 and 4 are unused, and Unknown, Reset and DeleteRequest have no
        /// case in DataReceived.
        /// </summary>
        public enum AttPersonLeaveActions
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
            Reset = 7,

            [PersianNameAttribute.PersianName("درخواست حذف")]
            DeleteRequest = 8,
        }

        #endregion

        /// <summary>
        /// Built once when the type is initialized; the API methods append SaveBytes or GetAll to
        /// it, so HttpHelpers.ApiUrl must end with a slash for the route to join correctly.
        /// </summary>
        private static string apiUrl = @HttpHelpers.ApiUrl + "api/Attendance/PersonLeave/";

        #region Event
        /// <summary>
        /// Handlers return Task so DataReceived can await each one through Utilities.RaiseEvent; an
        /// event with no subscribers is null, and its action is then skipped.
        /// </summary>
        public event Func<object, HesabKolReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebAttPersonLeave>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebAttPersonLeave>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebAttPersonLeave>, Task> OnSync;
        #endregion

        #region IDeliverableEntity
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }

        public Guid Guid { get; set; }
        public Guid PersonGuid { get; set; }

        public string PersonName { get; set; }

        public DateTime RequestDate { get; set; }

        public string Reason { get; set; }


        public DateTime DateFrom
        {
            get; set;
        }
        public DateTime DateTo
        {
            get; set;
        }
        public EnPersonLeaveType Type { get; set; }

        public EnPersonLeaveStatus Status
        {
            get; set;
        }
        /// <summary>
        /// The explicit IHasStatus view reports false only for Deleted and true for every other
        /// leave status.
        /// </summary>
        bool IHasStatus.Status => Status != EnPersonLeaveStatus.Deleted;

        /// <summary>
        /// Reads and writes Status itself, so the two names never hold different values.
        /// </summary>
        public EnPersonLeaveStatus LeaveStatus
        {
            get => Status;
            set => Status = value;
        }


        /// <summary>
        /// نوع مرخصی عادی یا بدون حقوق 
        /// </summary>
        public EnPersonLeaveKind Kind
        {
            get; set;
        }

        public string ManagerMessage { get; set; }

        public DateTime? ManagerDate { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { set; get; }

        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { set; get; }
        public string HostRefrenced { get; set; }
        public DateTime Modified { get; set; }


        public string GPS { get; set; }
        #endregion


        #region  IReceiver
        /// <summary>
        /// Dispatches an incoming packet by its action code. A disposed instance throws
        /// ObjectDisposedException before the try, so that exception reaches the caller; any
        /// exception thrown inside the try is logged and not rethrown. Codes with no case, such as
        /// Reset, DeleteRequest or an undefined number, fall through and do nothing.
        /// </summary>
        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            using var monitor = new JaegerMonitor();
            try
            {
                switch ((AttPersonLeaveActions)pack.PacketActions)
                {
                    case AttPersonLeaveActions.SaveRequest:
                        {
                            if (OnSaveRequest == null) break;
                            var eventArg = new ConnectionEventArgs<WebAttPersonLeave>(pack, ConnectionUniqueId,
                                connection);

                            await Utilities.RaiseEvent(OnSaveRequest, this, eventArg, connection.cancellationToken);
                            break;
                        }
                    case AttPersonLeaveActions.SaveResponse:
                        {
                            if (OnSaveResponse == null) break;
                            var eventArgs = new SaveResponseEventArgs(pack, ConnectionUniqueId, connection);

                            await Utilities.RaiseEvent(OnSaveResponse, this, eventArgs, connection.cancellationToken);
                            break;
                        }
                    case AttPersonLeaveActions.ReadRequest:
                        {
                            if (OnReadRequest == null) break;
                            // The read arguments arrive as JSON in the packet's second argument,
                            // index 1. After they are deserialized, this connection's id and data
                            // are set on them before the event is raised.
                            var eventArgs = Json.FromJson<HesabKolReadEventArgs>(pack.Args[1]);
                            eventArgs.ConnectionUniqueId = ConnectionUniqueId;
                            eventArgs.Connection = connection;
                            await Utilities.RaiseEvent(OnReadRequest, this, eventArgs, connection.cancellationToken);
                            break;
                        }
                    case AttPersonLeaveActions.ReadResponse:
                        {
                            // Skipped only when neither event has subscribers, because either one
                            // could handle the packet.
                            if (OnReadResponse == null && OnSync == null) break;
                            var eventArgs = new ConnectionEventArgs<WebAttPersonLeave>(pack, ConnectionUniqueId, connection);
                            // A synced packet goes to OnSync when it has subscribers. Otherwise,
                            // and for every unsynced packet, OnReadResponse fires, so at most one
                            // handler runs.
                            if (pack.IsSynced && OnSync != null)
                            {
                                await Utilities.RaiseEvent(OnSync, this, eventArgs, connection.cancellationToken);
                            }
                            else if (OnReadResponse != null)
                            {
                                await Utilities.RaiseEvent(OnReadResponse, this, eventArgs, connection.cancellationToken);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Device Communication Interface

        public string GetPacketActionName(short action)
        {
            return Utilities.GetDisplay((AttPersonLeaveActions)action);
        }

        /// <summary>
        /// A code with no enum member still casts, and ToString then returns the number as text;
        /// for example, 3 gives "3".
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            return ((AttPersonLeaveActions)action).ToString();
        }
        #endregion
        #region Api
        /// <summary>
        /// Posts one leave to the SaveBytes endpoint using department credentials.
        /// DepClient.GetAsync is tried first and its User and Pass are used. If it reports an error
        /// or returns no Data, DepClient.GetByUserAsync is tried and its Name and Pass are used
        /// instead. If both fail, the result carries the lookup errors plus a department-invalid
        /// error, and nothing is posted. On success the HttpHelpers result is returned as is; an
        /// exception is logged and recorded in the returned result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> PostToApiAsync(WebAttPersonLeave personInfo, string depUserName, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                string user = "", pass = "";
                var depInfo = await DepClient.GetAsync(depUserName, token);
                res.AddReturnedValue(depInfo, memberName: nameof(PostToApiAsync));

                if (res.HasError || depInfo.value == null || depInfo.value.Data == null)
                {
                    var serviceInfo = await DepClient.GetByUserAsync(depUserName, token);
                    res.AddReturnedValue(serviceInfo, memberName: nameof(PostToApiAsync));

                    if (serviceInfo.HasError || serviceInfo.value == null || serviceInfo.value.Data == null)
                    {
                        res.AddError("دپارتمان مورد نظر معتبر نمی باشد", "", nameof(PostToApiAsync));
                        return res;
                    }


                    // Starts a fresh result so the errors recorded by the failed first lookup are
                    // dropped once the fallback has produced credentials.
                    res = new ReturnedSaveFuncInfo();
                    user = serviceInfo.value.Data.Name;
                    pass = serviceInfo.value.Data.Pass;
                }
                else
                {
                    user = depInfo.value.Data.User;
                    pass = depInfo.value.Data.Pass;
                }

                if (res.HasError) return res;

                var info = new LoginInfo { UserName = user, Password = pass, Source = ENSource.TimeAttendance };

                return await HttpHelpers.PostToApiAsync<WebAttPersonLeave, WebAttPersonLeave>(personInfo, apiUrl + "SaveBytes", info,
                    cancellationToken: token);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", nameof(PostToApiAsync));
            }

            return res;
        }

        /// <summary>
        /// Fetches leaves from the GetAll endpoint. Credentials are resolved the same way as in
        /// PostToApiAsync and then exchanged for a token through RestTokenManagement. Filters are
        /// sent as request headers, not in the URL. An error in the lookup, the token or the
        /// request returns early with the errors recorded; otherwise the value is the response's
        /// Data, which stays null when the response has none.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebAttPersonLeave>>> GetAllAsync(Guid? personGuid, string depUserName, EnPersonLeaveStatus? status = null, CancellationToken token = default)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<WebAttPersonLeave>>();
            try
            {
                string user = "", pass = "";
                var depInfo = await DepClient.GetAsync(depUserName, token);
                result.AddReturnedValue(depInfo, memberName: nameof(GetAllAsync));

                if (result.HasError || depInfo.value == null || depInfo.value.Data == null)
                {
                    var serviceInfo = await DepClient.GetByUserAsync(depUserName, token);
                    result.AddReturnedValue(serviceInfo, memberName: nameof(GetAllAsync));

                    if (serviceInfo.HasError || serviceInfo.value == null || serviceInfo.value.Data == null)
                    {
                        result.AddError("دپارتمان مورد نظر معتبر نمی باشد",nameof(GetAllAsync));
                        return result;
                    }

                    result = new ReturnedSaveFuncInfoWithValue<List<WebAttPersonLeave>>();
                    user = serviceInfo.value.Data.Name;
                    pass = serviceInfo.value.Data.Pass;
                }
                else
                {
                    user = depInfo.value.Data.User;
                    pass = depInfo.value.Data.Pass;
                }

                var tokenInfo = await new RestTokenManagement(ENSource.TimeAttendance, user, pass).GetToken(token);
                result.AddReturnedValue(tokenInfo, memberName: nameof(GetAllAsync));

                if (result.HasError) return result;

                // A missing token is sent as an empty Authorization value rather than leaving the
                // header out.
                var header = new Dictionary<string, string>
                    {
                        {"Authorization", tokenInfo.value ?? "" }
                    };
                // Null becomes Guid.Empty through ??, so a null Guid and an empty Guid both
                // compare equal here and neither adds a PersonGuid header.
                if ((personGuid ?? Guid.Empty) != Guid.Empty)
                {
                    header.Add("PersonGuid", $"{personGuid}");
                }
                if (status != null)
                {
                    // Sent as the enum's numeric value, not its name, because of the cast to
                    // short.
                    header.Add("Status", $"{(short)status}");
                }
                var cleintRes = await HttpHelpers.GetFromApi<List<WebAttPersonLeave>>(apiUrl + "GetAll", token, 3, header);
                result.AddReturnedValue(cleintRes, memberName: nameof(GetAllAsync));
                if (result.HasError) return result;

                result.value = cleintRes.value?.Data;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex, "", nameof(GetAllAsync));
            }

            return result;
        }
        #endregion
        #region Send As Packet
        /// <summary>
        /// Wraps the leaves in SaveRequest packets of type AttPersonLeave through GeneratePackets.
        /// A null or empty list throws NullReferenceException, which, like any other failure, is
        /// logged and rethrown. The debug text lists each item as Guid/PersonGuid.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebAttPersonLeave> list, int partitionId = 0)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (list == null || !list.Any()) throw new NullReferenceException();
                var debug = Utilities.GenerateDebugDescription(list.Select(p => $"{p.Guid}/{p.PersonGuid}"), 5);
                return list.GeneratePackets((PacketType)PacketType.AttPersonLeave, (short)AttPersonLeaveActions.SaveRequest,
                    null, false, null, partitionId, false, debug);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Builds SaveResponse packets from save results and passes packetReferenceId through to
        /// GeneratePackets. A null or empty sequence throws NullReferenceException, which is logged
        /// and rethrown; the debug text shows each result's Guid, status and message.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses, Guid? packetReferenceId = null)

        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (responses == null || responses.Count() <= 0) throw new NullReferenceException();
                var debug = Utilities.GenerateDebugDescription(responses.Select(p => $"Guid:{p.Guid}/Success:{p.SaveResultStatus}/{p.Message}"), 5);
                return responses.GeneratePackets((PacketType)PacketType.AttPersonLeave,
                    (short)AttPersonLeaveActions.SaveResponse, packetRefrenceId: packetReferenceId, nameDescription: debug);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Builds ReadResponse packets and forwards isSync to GeneratePackets. A null or empty list
        /// throws to the caller from the first check, which sits outside the try. Any failure
        /// inside the try is logged and returns null, so callers must handle both an exception and
        /// a null result.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebAttPersonLeave> items, bool isSync, int partitionId = 0)
        {
            if (items == null || items.Count() <= 0) throw new NullReferenceException();
            using var monitor = new JaegerMonitor();
            try
            {
                if (items == null || items.Count() <= 0) throw new NullReferenceException();
                return items.GeneratePackets((PacketType)PacketType.AttPersonLeave,
                    (short)AttPersonLeaveActions.ReadResponse, null, isSync, null, partitionId, true, "");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
        #endregion

        /// <summary>
        /// A second call returns at once. IsDisposed is set before the events are cleared, so
        /// DataReceived throws from then on, and nulling each event drops every subscriber this
        /// object held.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;

                IsDisposed = true;

                if (OnReadRequest != null) OnReadRequest = null;
                if (OnReadResponse != null) OnReadResponse = null;
                if (OnSaveRequest != null) OnSaveRequest = null;
                if (OnSaveResponse != null) OnSaveResponse = null;
                if (OnSync != null) OnSync = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

    }
}
