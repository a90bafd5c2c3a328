/*
 * Represents an attendance department record and moves it between packets, events and the
 * attendance section HTTP endpoint. The static generators turn a non-empty batch of departments or
 * save responses into packets tagged with the department packet type and a save action.
 * DataReceived does the reverse: it switches on the packet action and raises OnSaveRequest or
 * OnSaveResponse with the packet, the connection id and the connection. GetFromApiAsync first gets
 * a token for the supplied credentials, then calls GetAll and merges the errors of a two-level
 * result into its returned object. Dispose marks the instance so that later DataReceived calls
 * throw, and it drops the OnSaveRequest subscribers.
 */
namespace PacketParser.Entities.Attendance
{
    using Newtonsoft.Json;
    using PacketParser.BusinessLayer;
    using PacketParser.DepartmentApiModel;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Attendance;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// WebAttDepartment
    /// </summary>
    public class WebAttDepartment : Serializable<WebAttDepartment>, IAttDepartment, IDisposable, IReceiver
    {
        /// <summary>
        /// Base address for the section endpoints, to which GetFromApiAsync appends GetAll. A
        /// static initializer builds it once, when the type is first used, so a later change to
        /// HttpHelpers.ApiUrl does not reach this value.
        /// </summary>
        private static string APIURL = $"{HttpHelpers.ApiUrl}api/Attendance/Section/";

        /// <summary>
        /// Departmant id
        /// </summary>
        public short DepID {get;set; }

        /// <summary>
        /// Guid
        /// </summary>
        public Guid Guid {get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public bool Status {get;set; }

        /// <summary>
        /// Modified
        /// </summary>
        public DateTime Modified {get;set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name {get;set; }

        /// <summary>
        /// Admin
        /// </summary>
        public Guid? AdminGuid { get; set; }

        /// <summary>
        /// CreatedDate
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// MetaData
        /// </summary>
        public PacketParser.Entities.MetaData.Attendance.AttDepartmentMetaData MetaData { get; set; }

        /// <summary>
        /// Is disposed then dont do any thing
        /// </summary>        
        [System.Xml.Serialization.XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Save Request Event
        /// </summary>
        public event Func<object, PacketParser.EventArgs.ConnectionEventArgs<WebAttDepartment>, Task> OnSaveRequest;

        /// <summary>
        /// Save response Event
        /// </summary>
        public event Func<object, PacketParser.EventArgs.SaveResponseEventArgs, Task> OnSaveResponse;


        /// <summary>
        /// GenerateSaveRequest
        /// </summary>
        /// <param name="list"></param>
        /// <param name="partitionId"></param>
        /// <returns></returns>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebAttDepartment> list,int partitionId=0)
        {
            // The monitor is disposed when the block exits, whether by the return or by the
            // rethrow below.
            using (new JaegerMonitor())
            {
                try
                {
                    // A null or empty list is rejected with NullReferenceException instead of
                    // producing zero packets, so callers must pass at least one department.
                    if (list == null
                        || !list.Any())
                    {
                        throw new NullReferenceException();
                    }

                    // partitionId defaults to 0 and is passed through unchanged.
                    return Utilities.GeneratePackets(list, PacketType.AttDepartment, (short)AttDepartmentActions.SaveRequest, partitionId: partitionId);
                }
                catch (Exception ex)
                {
                    // The exception is logged and then rethrown with a bare throw, so the caller
                    // still gets the original exception and its stack trace.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// GenerateSaveResponse
        /// </summary>
        /// <param name="responses"></param>
        /// <returns></returns>
        public static List<Packet> GenerateSaveResponse(IEnumerable<PacketParser.EventArgs.SaveResponse> responses)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Count() enumerates the whole sequence. As in GenerateSaveRequest, a null or
                    // empty set throws.
                    if (responses == null
                        || responses.Count() <= 0)
                    {
                        throw new NullReferenceException();
                    }

                    // Unlike GenerateSaveRequest, no partition id is supplied here.
                    return Utilities.GeneratePackets(responses, PacketType.AttDepartment, (short)AttDepartmentActions.SaveResponse);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // A repeated Dispose call returns here, so the teardown runs only once.
                if (IsDisposed) { return; }
                IsDisposed = true;

                if (OnSaveRequest != null)
                {
                    // Only the OnSaveRequest subscribers are released; OnSaveResponse keeps its
                    // handlers.
                    OnSaveRequest = null;
                }
            }
            catch (Exception ex) {
                // Failures during teardown are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// GetFromApiAsync
        /// </summary>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebAttDepartment>>> GetFromApiAsync(string depUserName,string deppass, System.Threading.CancellationToken token)
        {
            // Failures are reported through this object's errors instead of being thrown to the
            // caller.
            var response = new ReturnedSaveFuncInfoWithValue<List<WebAttDepartment>>();

            try
            {
                var depToken = await new RestTokenManagement(ENSource.TimeAttendance, depUserName, deppass).GetToken(token).ConfigureAwait(false);
                // AddReturnedValue merges the token result into response, and HasError then
                // decides whether to stop before any API call is made.
                response.AddReturnedValue(depToken);
                if (response.HasError)
                {
                    return response;
                }


                // A null token or user name is sent as an empty header value instead of being left
                // out; IsAdmin is sent as yes on every call.
                var headers = new Dictionary<string, string>
                {
                    { "Authorization", depToken.value??""},
                    { "UserName", depUserName??"" },
                    { "IsAdmin", "yes" }
                };

                // The result is wrapped twice: finalResponse reports request-level errors, and
                // finalResponse.value.Data is the server's own result, which has errors of its own
                // and the list.
                var finalResponse = await HttpHelpers.GetFromApi<ReturnedSaveFuncInfoWithValue<List<WebAttDepartment>>>($"{APIURL}GetAll", token, headers: headers).ConfigureAwait(false);

                // Request-level errors are copied across, and response is returned without a list.
                if (finalResponse.HasError)
                {
                    foreach (var err in finalResponse.Errors)
                    {
                        response.Errors.Add(err);
                    }
                    return response;
                }
                else if (finalResponse.value.Data.HasError)
                {
                    // Errors the server reported inside the payload are copied in the same way.
                    foreach (var err in finalResponse.value.Data.Errors)
                    {
                        response.Errors.Add(err);
                    }
                    return response;
                }
                else
                {
                    // The department list is handed back only when both levels are free of errors.
                    response.value = finalResponse.value.Data.value;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, and its message is added to response instead of
                // propagating.
                WebErrorLog.Instance.StartLog(ex);

                await response.AddErrorAsync(ex.Message).ConfigureAwait(false);
            }

            return response;
        }



        /// <summary>
        /// DataReceived
        /// </summary>
        /// <param name="pack"></param>
        /// <param name="ConnectionUniqueId"></param>
        /// <returns></returns>
        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData connection)
        {
            // After Dispose, every incoming packet throws ObjectDisposedException. The check sits
            // outside the try, so this exception reaches the caller without being logged.
            if (IsDisposed) { throw new ObjectDisposedException(this.GetType().Name); }

            using (new JaegerMonitor())
            {
                try
                {
                    // Action codes other than SaveRequest and SaveResponse match no case and are
                    // ignored.
                    switch ((AttDepartmentActions)pack.PacketActions)
                    {
                        case AttDepartmentActions.SaveRequest:
                            {
                                // With no subscribers, the packet is dropped before any event args
                                // are built.
                                if (OnSaveRequest == null) { return; }

                                var arg = new PacketParser.EventArgs.ConnectionEventArgs<WebAttDepartment>(pack, ConnectionUniqueId, connection);

                                // The connection's cancellation token is passed to RaiseEvent
                                // along with the sender and the args.
                                await Utilities.RaiseEvent(OnSaveRequest, this, arg, connection.cancellationToken).ConfigureAwait(false);
                                break;
                            }
                        case AttDepartmentActions.SaveResponse:
                            {
                                if (OnSaveResponse == null) { return; }

                                var arg = new PacketParser.EventArgs.SaveResponseEventArgs(pack, ConnectionUniqueId, connection);

                                await Utilities.RaiseEvent(OnSaveResponse, this, arg, connection.cancellationToken).ConfigureAwait(false);
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    // Failures from the handlers are logged and swallowed, so DataReceived
                    // completes normally for its caller.
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// GetPacketActionName
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public string GetPacketActionName(short action)
        {
            // The short code is cast without a range check before Utilities.GetDisplay looks up
            // its display name.
            return Utilities.GetDisplay((AttDepartmentActions)action);
        }

        /// <summary>
        /// GetPacketActionEnumName
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public string GetPacketActionEnumName(short action)
        {
            // A code with no matching enum member yields its numeric text, as enum ToString does
            // for unnamed values.
            return ((AttDepartmentActions)action).ToString();
        }
    }
}
