/*
 * Keeps one Asterisk manager connection per call-centre PBX, turns its queue, new-extension and
 * hangup events into the application's own event arguments, and places calls through Originate
 * actions. HandleManager builds the connection and attaches the handlers. A background watcher
 * checks the connection about once a minute, rebuilds it when it has dropped and sends alarm
 * notices, while ConnectionStateChanged reports each Connecting, Connected and Disconnected step.
 * Hangup and NewExten events are queued in two buffers and handled by long-running consumer tasks,
 * while queue join, leave and abandon events are handled directly in the manager's callbacks. Each
 * handled event is forwarded to the hub when one exists and, when it carries a linked id, appended
 * by LogEvents to a JSON file for that call. Dispose stops the watcher, detaches the handlers and
 * logs off.
 */
namespace IssabelCore;

using AsterNET.NetStandard.FastAGI;
using AsterNET.NetStandard.FastAGI.MappingStrategies;
using AsterNET.NetStandard.Manager;
using AsterNET.NetStandard.Manager.Action;
using AsterNET.NetStandard.Manager.Event;
using AsterNET.NetStandard.Manager.Exceptions;
using AsterNET.NetStandard.Manager.Response;

using IssabelCore.SignalRHub;

using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.CRM.CallCenter;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using PacketParser.EventArgs.Connection;
using PacketParser.Issabel;
using PacketParser.TcpIp;

using Serilog;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

/// <summary>
/// Holds at most one manager connection at a time in the manager field. HandleManager is the only
/// place that creates it, and DisposeManager is the only place that clears it.
/// </summary>
public class IssableTcpClient
: INpDisposable
    {
        #region variables AND constructors
        /// <summary>
        /// Decouples the manager's event callbacks from processing. A BufferBlock is unbounded
        /// unless a capacity is given, so Post here does not wait; the backlog is limited only by
        /// the 100-item checks in the two consumer loops.
        /// </summary>
        BufferBlock<NewExtenEvent> _buffer_manager_NewExten;
        BufferBlock<HangupEvent> _buffer_manager_Hangup;
        /// <summary>
        /// Maps a queue number, as text, to its configured title. It is filled once in the
        /// constructor and only read afterwards by GetQueueName.
        /// </summary>
        Dictionary<string, string> _queueNumber_To_queueName;
        /// <summary>
        /// The settings this client was built from. The queue handlers read it again on every event
        /// to find the configured monitor and abandon bots.
        /// </summary>
        SolvereneCallCenterBase _solvereneCallCenter;

        /// <summary>
        /// Set once by Dispose. The two consumer loops and the watcher poll it to decide when to
        /// stop.
        /// </summary>
        bool _isDisposed = false;


        /// <summary>
        /// Default dialplan context for MakeOutGoingCallAsync when the caller passes none.
        /// </summary>
        const string ORIGINATE_CONTEXT = "from-internal";
        const string ORIGINATE_CHANNEL = "IAX2/100";
        const string ORIGINATE_EXTRA_CHANNEL = "SIP/101";
        const string ORIGINATE_EXTRA_EXTEN = "101";
        const string ORIGINATE_EXTEN = "101";
        const string ORIGINATE_CALLERID = "Asterisk.NET";
        /// <summary>
        /// Milliseconds; used by MakeInternalCallAsync both as the Originate timeout and as the
        /// wait passed to SendAction.
        /// </summary>
        const int ORIGINATE_TIMEOUT = 15000;
        /// <summary>
        /// Replaced on every reconnect. It is null after DisposeManager has run or after a failed
        /// connect, so callers that use it directly can hit a null reference while disconnected.
        /// </summary>
        private ManagerConnection manager;
        string monitorChannel;
        string transferChannel;
        /// <summary>
        /// Cancels ConnectionWatcherAsync. It is created in the constructor and cancelled, disposed
        /// and cleared in Dispose.
        /// </summary>
        CancellationTokenSource _connectionWathcerToken;
        /// <summary>
        /// Raised once, from the first call to Dispose.
        /// </summary>
        public event Func<object, EventArgs, Task> OnDisposed;
        /// <summary>
        /// Each raise is wrapped in its own Task.Run, so subscribers can receive state changes in a
        /// different order from the one in which they were raised.
        /// </summary>
        public event Func<object, ConnectionStateEventArgs, Task> ConnectionStateChanged;
        /// <summary>
        /// Raised from the queue-leave handler, only when the connected line name looks like a real
        /// agent.
        /// </summary>
        public event Action<PacketParser.EventArgs.Crm.CallCenter.QueueAssingedToAgentEventArgs> OnQueueAssingedToAgent;
        /// <summary>
        /// Raised from the abandon handler, only when the first queue's abandon bot has both
        /// contact info and an API key.
        /// </summary>
        public event Action<PacketParser.EventArgs.Crm.CallCenter.QueueAbandonEventArgs> OnQueueAbandon;
        /// <summary>
        /// Raised from the join handler, only when the first queue's monitor bot has both contact
        /// info and an API key.
        /// </summary>
        public event Action<PacketParser.EventArgs.Crm.CallCenter.QueueJoinEventArgs> OnQueueJoin;
        /// <summary>
        /// Receives the same arguments object as OnQueueAssingedToAgent, built in the queue-leave
        /// handler.
        /// </summary>
        public event Action<PacketParser.EventArgs.Crm.CallCenter.QueueAssingedToAgentEventArgs> OnQueueLeave;




        /// <summary>
        /// Starts a FastAGI server whose mapping routes the script name customivr to the mapped
        /// script class. Any failure during setup or start is only logged.
        /// </summary>
        private void checkFastAGI()
        {
            try
            {

                AsteriskFastAGI fastAgi = new AsteriskFastAGI();
                fastAgi.MappingStrategy = new GeneralMappingStrategy(new List<ScriptMapping>()
                {
                new ScriptMapping()
                {
                    ScriptClass = "AsterNET.Test.CustomIVR",
                    ScriptName = "customivr",
                }
                });
                fastAgi.Start();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }



        }


        /// <summary>
        /// Written by HandleManager, by the watcher on every successful check, and by Dispose. The
        /// public setter lets outside code change it without raising ConnectionStateChanged.
        /// </summary>
        public EnConnectionState ConnectionStatus { get; set; }
        public int PortNumber { get; private set; }
        public string HostIpAddress { get; private set; }
        public string UserName { get; private set; }

        /// <summary>
        /// Kept so that HandleManager can log in again with the same credentials on every
        /// reconnect.
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// این فرمان تسمت مصاحب منیجر است که وجود داشته باشد و ارتباط تی سی پی توسط منیجر برقر ار شده باشد
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // False while no manager exists, for example after a failed connect (the hub
                // sends this client as the sender of its status message, reading this property).
                return manager != null && manager.IsConnected();
            }
        }
        /// <summary>
        /// Backed by _isDisposed; it becomes true as soon as Dispose starts.
        /// </summary>
        public bool IsDisposed { get { return _isDisposed; } }

        /// <summary>
        /// A client for one PBX of the call-centre settings: its address, manager login and queues
        /// (their titles name the queue numbers in the notices). Starts the two event-buffer
        /// consumers and the connection watcher, then connects; a failed connect is only logged and
        /// reported as Disconnected, so the object is still constructed and the watcher retries.
        /// </summary>
        public IssableTcpClient(SolvereneCallCenterBase solvereneCallCenter)
        {
            try
            {
                // The connection details are copied into properties so that later reconnects use
                // these values.
                _solvereneCallCenter = solvereneCallCenter;
                HostIpAddress = solvereneCallCenter.Ip;
                PortNumber = solvereneCallCenter.Port;
                UserName = solvereneCallCenter.UserName;
                Password = solvereneCallCenter.Password;

                // The notice shows the user, port and IP of this PBX, with the password masked as
                // ***.
                WebTelegramMessage.GetNp_SupportCallCenterAlarm_bot().Sent2web($"#نمونه_ایزابل_در_حال_درست_شدن_است\r\n"
                    + $"User:{UserName}\r\n"
                    + "Pass:***\r\n"
                    + $"Port:{PortNumber}\r\n"
                    + $"Ip:{HostIpAddress}\r\n" + GetPcInfo());

                _queueNumber_To_queueName = new Dictionary<string, string>();
                // A null Queues list gives an empty map. TryAdd keeps the first title when two
                // queues share a number: with queues 500 "Sales" and 500 "Support", "500" maps to
                // "Sales".
                foreach (var queue in solvereneCallCenter.Queues ?? new List<SolvereneQueue>())
                    _queueNumber_To_queueName.TryAdd(queue.Number.ToString(), queue.Title);

                // The consumers are started before the first connect and keep looping until
                // IsDisposed becomes true.
                _buffer_manager_NewExten = new BufferBlock<NewExtenEvent>();
                _buffer_manager_Hangup = new BufferBlock<HangupEvent>();
                _ = Task.Run(ProcessBuffer_manager_NewExtenAsync);
                _ = Task.Run(ProcessBuffer_manager_HangupAsync);

                _connectionWathcerToken = new CancellationTokenSource();
                // The token is copied into a local so the watcher keeps its own token after
                // Dispose sets the field to null.
                var watcherToken = _connectionWathcerToken.Token;
                _ = Task.Run(() => ConnectionWatcherAsync(watcherToken));

                // First connect attempt. If it fails, the watcher's first check follows 60 seconds
                // later.
                HandleManager();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }



        #endregion variables AND constructors



        #region سرویس گیی ها
        /// <param name="caller">caller</param>
        /// <param name="callTo">callTo</param>
        /// <param name="context">for ex: from-internal</param>
        /// <param name="priority">1</param>
        public async Task<ReturnedSaveFuncInfo> MakeOutGoingCallAsync(
            string caller,
            string callTo,
            string context = ORIGINATE_CONTEXT,
            string priority = "1")
        {
            // Contains no await, so it runs synchronously on the caller's thread. SendAction
            // blocks for up to the Originate timeout of 30 seconds.
            ReturnedSaveFuncInfo result = new();

            try
            {

                OriginateAction originateAction = new();
                originateAction.Priority = priority;
                originateAction.Account = caller.ToString();
                originateAction.Exten = callTo;
                // The caller's phone sees the called number as the caller id.
                originateAction.CallerId = callTo.ToString() ?? "";
                originateAction.Context = context;
                // Asterisk first rings this channel and then connects it to callTo in the given
                // context and priority. For example, caller "205" gives "SIP/205", so phone 205
                // rings first.
                originateAction.Channel = $"SIP/{caller}";
                originateAction.Timeout = 30000; // بر حسب میلی ثانیه
                // With Async set, the manager's reply only confirms that the request was accepted;
                // the call outcome arrives later as separate events.
                originateAction.Async = true;

                // If manager is null because the client is disconnected, this throws. The catch
                // below then attaches the exception to the result instead of an error message.
                var opt = manager.SendAction(originateAction, originateAction.Timeout);
                // Only a response text of exactly "Error" counts as a failure. Any other response
                // is recorded as information.
                if (opt.Response == "Error")
                {
                    result.AddError(opt.Message);
                    return result;
                }
                else
                {
                    result.AddInformation($"{opt.Response}");
                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }

            return result;


        }
        /// <summary>
        /// Same flow as MakeOutGoingCallAsync, but it uses context "default", sets no Account, and
        /// uses the 15-second timeout with Async off.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeInternalCallAsync(
            string caller,
            string callTo,
            string context = "default",
            string priority = "1")
        {
            ReturnedSaveFuncInfo result = new();

            try
            {

                OriginateAction originateAction = new();
                originateAction.Priority = priority;
                originateAction.Exten = callTo;
                originateAction.CallerId = callTo;
                originateAction.Context = context;
                originateAction.Channel = $"SIP/{caller}";
                originateAction.Timeout = ORIGINATE_TIMEOUT; // بر حسب میلی ثانیه
                // With Async off, the manager's reply waits for the call attempt itself, bounded
                // by ORIGINATE_TIMEOUT.
                originateAction.Async = false;

                var opt = manager.SendAction(originateAction, originateAction.Timeout);
                if (opt.Response == "Error")
                {
                    result.AddError(opt.Message);
                    return result;
                }
                else
                {
                    result.AddInformation($"{opt.Response}");
                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }

            return result;


        }

        #endregion سرویس گیی ها





        #region getNameByNumber methods
        /// <summary>
        /// Looks up the configured title for a queue number. With the map {"500": "Sales"}, "500"
        /// returns "Sales", and "600" returns a fixed message that ends with "600".
        /// </summary>
        private string GetQueueName(string queue)
        {
            try
            {
                if (_queueNumber_To_queueName.TryGetValue(queue, out var value))
                {
                    return value;
                }
                else
                {
                    return "صف تعریف نشده است شماره صف " + queue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // On an unexpected error the exception text itself is returned as the queue name,
                // so callers never receive an exception from here.
                return ex.Message;
            }
        }

        #endregion getNameByNumber methods

        void Manager_AgentConnect(object sender, AgentConnectEvent e)
        {
            try
            {
                throw new NotImplementedException();

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Substitutes a placeholder when UniqueId is null, so LogEvents never builds a file name
        /// from a null id.
        /// </summary>
        void Manager_ConnectionState(object sender, ConnectionStateEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId ?? "no_UUID_exists",
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {

                    Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Uses the same placeholder substitution as the connection-state handler for events
        /// without a UniqueId.
        /// </summary>
        void Manager_UnhandledEvent(object sender, ManagerEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId ?? "no_UUID_exists",
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {

                    Log.Error(ex, "");
            }
        }
        void Manager_AgentCalled(object sender, AgentCalledEvent e)
        {
            try
            {


                throw new NotImplementedException();


            }
            catch (Exception ex)
            {

                    Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Looks up keyName first and secondKey only when the first is missing. For example,
        /// GetValue(a, "exten", "calleridnum"), with only calleridnum present, returns the
        /// calleridnum value. When no key matches, it throws KeyNotFoundException with the
        /// attributes as JSON. The exception is logged here and rethrown, so callers' catch blocks
        /// log it a second time.
        /// </summary>
        string GetValue(Dictionary<string, string> attributes, string keyName, string? secondKey = null)
        {
            try
            {

                if (attributes.TryGetValue(keyName, out var value))
                {
                    return value;
                }
                else
                {
                    if (!string.IsNullOrEmpty(secondKey) && attributes.TryGetValue(secondKey, out var val))
                    {
                        return val;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(secondKey))
                        {
                            throw new KeyNotFoundException($"key({keyName}) not exists on Attributes:{Json.ToStringJson(attributes, false)}");
                        }
                        else
                        {
                            throw new KeyNotFoundException(
                            $"key1({keyName}) and key1({secondKey}) not exists on Attributes: {Json.ToStringJson(attributes, false)}");
                        }

                    }

                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");

                throw;
            }
        }
        /// <summary>
        /// Single consumer for hangup events, so hangups are handled one at a time in the order
        /// they were posted.
        /// </summary>
        async Task ProcessBuffer_manager_HangupAsync()
        {
            while (!IsDisposed)
            {

                try
                {
                    // ReceiveAsync has no token, so after Dispose the loop ends only once one more
                    // item has arrived.
                    var opt = await _buffer_manager_Hangup.ReceiveAsync();
                    // Count is taken after one item has been removed. With 100 items queued, 99
                    // remain and processing goes on. With 101 queued, 100 remain, and the whole
                    // backlog is drained and discarded together with the current event; the thrown
                    // exception is only logged by the catch below.
                    var ccount = _buffer_manager_Hangup.Count;

                    if (ccount >= 100)
                    {
                        _buffer_manager_Hangup.TryReceiveAll(out var item);
                        throw new NotImplementedException($"وضع بافر خرابه\r\n" +
                            $"count=>{ccount}");
                    }


                    // Hangup events carry no context here, so Context is left empty.
                    AsteriskHangupEventArgs xx = new AsteriskHangupEventArgs()
                    {
                        Context = "",
                        FullAsterNetEventJsonData = Json.ToStringJson(opt, true),
                        Attributes = opt.Attributes,
                        Cause = opt.Cause,
                        Cause_txt = opt.CauseTxt,
                        Uuid = opt.UniqueId,
                        DateReceived = opt.DateReceived,
                        LinkedUuid = opt.LinkedId,
                    };
                    // Nothing is forwarded while CallCenterHub.Server is null.
                    CallCenterHub.Server?.OnIssableEvent_HangUp(xx);

                    // The returned task is not awaited, so file logging runs alongside the next
                    // receive.
                    LogEvents(
                        opt.DateReceived,
                       opt.UniqueId,
                       opt, opt.Attributes, opt.LinkedId);

                    Console.WriteLine(
                        "e29- Hangup Event\n" +
                        "\tChannel\t\t" + opt.Channel + "\n" +
                        "\tUniqueId\t" + opt.UniqueId + "");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Same pattern as the hangup consumer, but the drain happens only when more than 100 items
        /// remain after the receive. With 101 items remaining the backlog is drained; with exactly
        /// 100 remaining the event is processed.
        /// </summary>
        async Task ProcessBuffer_manager_NewExtenAsync()
        {
            while (!IsDisposed)
            {

                try
                {
                    var opt = await _buffer_manager_NewExten.ReceiveAsync();
                    var countOfBuffer = _buffer_manager_NewExten.Count;

                    if (countOfBuffer > 100)
                    {
                        _buffer_manager_NewExten.TryReceiveAll(out var item);
                        throw new NotImplementedException($"وضع بافر خرابه!!\r\n" +
                            $"count=>{countOfBuffer}");
                    }



                    AsteriskNewExtenEventArgs xx = new AsteriskNewExtenEventArgs()
                    {
                        Context = opt.Context,
                        FullAsterNetEventJsonData = Json.ToStringJson(opt, true),
                        Attributes = opt.Attributes,
                        Uuid = opt.UniqueId,
                        DateReceived = opt.DateReceived,
                        LinkedUuid = opt.LinkedId,
                    };
                    // Nothing is forwarded while CallCenterHub.Server is null.
                    CallCenterHub.Server?.OnIssableEvent_NewExten(xx);



                    LogEvents(
                        opt.DateReceived,
                     opt.UniqueId,
                     opt, opt.Attributes, opt.LinkedId);

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Builds the machine description added to alarm notices: the host name, then every address
        /// from IpUtility joined with "/" and a line break.
        /// </summary>
        public static string GetPcInfo()
        {

            return
$@"ServiceStartedOn:{IpUtility.GetHostName()}
PcIpAddress:{string.Join("/\r\n", IpUtility.GetIpAddresss())}";
        }


        /// <summary>
        /// Logs off and detaches the five handlers that HandleManager attaches, then clears the
        /// field. If Logoff throws, the detaching and clearing are skipped and only logged;
        /// HandleManager then overwrites the field anyway.
        /// </summary>
        private void DisposeManager()
        {


            try
            {
                if (manager == null)
                {
                    return;
                }

                manager.Logoff();

                manager.QueueCallerJoin -= Manager_QueueCallerJoin;

                manager.QueueCallerLeave -= Manager_QueueCallerLeave;

                manager.QueueCallerAbandon -= Manager_QueueCallerAbandon;

                manager.NewExten -= Manager_NewExten;
                manager.Hangup -= Manager_Hangup;

                manager = null;
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reports failure through the returned result instead of throwing, which is what lets the
        /// constructor and the watcher call it directly. The old connection is disposed on every
        /// call, so calling it always starts a fresh login.
        /// </summary>
        private ReturnedSaveFuncInfo HandleManager()
        {
            ReturnedSaveFuncInfo result = new();

            try
            {
                Task.Run(() => PacketParser.Utilities.RaiseEventOnNewThread(
                   this.ConnectionStateChanged,
                   this,
                   new ConnectionStateEventArgs
                   {
                       NewState = EnConnectionState.Connecting,
                       PreviousState = this.ConnectionStatus
                   }));

                ConnectionStatus = EnConnectionState.Connecting;
                // Detaches the old connection's handlers before the new one is created, so events
                // from the old connection stop reaching this object.
                DisposeManager();
                manager = new ManagerConnection(HostIpAddress, PortNumber, UserName, Password);
                // Registers the user-event type so the manager can parse those user events into
                // it.
                manager.RegisterUserEventClass(typeof(UserAgentLoginEvent));

                manager.QueueCallerJoin += Manager_QueueCallerJoin;

                manager.QueueCallerLeave += Manager_QueueCallerLeave;

                manager.QueueCallerAbandon += Manager_QueueCallerAbandon;

                manager.NewExten += Manager_NewExten;

                manager.Hangup += Manager_Hangup;

                manager.FireAllEvents = false;

                // The library's own reconnection is turned off, so reconnects come only from
                // ConnectionWatcherAsync.
                manager.KeepAlive = false;

                // Login waits up to 60,000 ms. The Connected state below is only reached after
                // Login returns without throwing.
                manager.Login(Convert.ToInt32(TimeSpan.FromMinutes(1).TotalMilliseconds));

                Task.Run(() => PacketParser.Utilities.RaiseEventOnNewThread(
                   this.ConnectionStateChanged,
                   this,
                   new ConnectionStateEventArgs
                   {
                       NewState = EnConnectionState.Connected,
                       PreviousState = this.ConnectionStatus
                   }));

                ConnectionStatus = EnConnectionState.Connected;
            }
            catch (Exception ex)
            {
                // The half-built connection is disposed as well, so manager is null after a failed
                // connect.
                DisposeManager();

                Task.Run(() => PacketParser.Utilities.RaiseEventOnNewThread(
                  this.ConnectionStateChanged,
                  this,
                  new ConnectionStateEventArgs
                  {
                      NewState = EnConnectionState.Disconnected,
                      PreviousState = this.ConnectionStatus
                  }));

                this.ConnectionStatus = EnConnectionState.Disconnected;



                Log.Error(ex, "");

                result.AddReturnedValue(ex);
            }

            return result;
        }


        /// <summary>
        /// Checks the connection once per cycle until the token is cancelled or the client is
        /// disposed. The finally block adds 60 seconds to every path, so a healthy cycle lasts
        /// about 60 seconds. A failed reconnect lasts about 120 seconds, and a thrown exception
        /// about 90 seconds.
        /// </summary>
        private async Task ConnectionWatcherAsync(CancellationToken watcherToken)
        {

            // The first check happens 60 seconds after construction, which gives the constructor's
            // login time to finish.
            await Task.Delay(60000);
            while (!watcherToken.IsCancellationRequested)
            {
                try
                {
                    if (watcherToken.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }

                    // While the connection is up, Connected is raised again on every cycle, not
                    // only when the state changes.
                    if (manager != null && manager.IsConnected())
                    {
                        Console.WriteLine($"manager is Connected! loginResult:{ConnectionStatus}");

                        Task.Run(() => PacketParser.Utilities.RaiseEventOnNewThread(
                            this.ConnectionStateChanged,
                            this,
                            new ConnectionStateEventArgs
                            {
                                NewState = EnConnectionState.Connected,
                                PreviousState = this.ConnectionStatus
                            }));

                        ConnectionStatus = EnConnectionState.Connected;
                        // continue still runs the finally block, which is where the 60-second wait
                        // between checks happens.
                        continue;
                    }

                    Console.WriteLine("Error: maner is disconnected.");

                    // Reported to the administrator bot before any reconnect is tried. The outcome
                    // of the attempt is then reported to the support bot.
                    WebTelegramMessage.GetNp_AdministratorCallCenterAlarm_bot().Sent2web(
                        $"طلفکی منیجر الیزابت قطع شد.\r\n" +
                        $"IssabelIP: {HostIpAddress}:{PortNumber}\r\n" +
                        $"PcIpAddress:{string.Join("/\r\n", IpUtility.GetIpAddresss())}");


                    // HandleManager catches its own exceptions, so a failed login shows up here as
                    // an error in the result.
                    ReturnedSaveFuncInfo handleManagerResult = HandleManager();



                    if (handleManagerResult.HasError)
                    {
                        Console.WriteLine("Error2: Create new instance of manger has been failed!");
                        Console.WriteLine("handleManagerResult: " + handleManagerResult.ErrorMessage);

                        WebTelegramMessage.GetNp_SupportCallCenterAlarm_bot().Sent2web(
                        "طلفکی منیجر الیزابت قطع شد.\r\n" +
                        $"IssabelIP: {HostIpAddress}:{PortNumber}\r\n" +
                        $"PcIpAddress:{string.Join("/\r\n", IpUtility.GetIpAddresss())}" +
                        "بعد اومدم وصل اش کنم؛ سامان زحمتکش بهم این خطا رو داد:\r\n" +
                        $"{handleManagerResult.ErrorMessage}\r\n" +
                        "یه دقه دیگه دوباره تلاش میکنم که وصل اش کنم\r\n" +
                        "اگه این مسیج باز دوباره اومد به سامان شون زنگ بزنین تا مشکل رو بررسی کنه!");

                        // Combined with the finally delay, this waits about two minutes before the
                        // next attempt.
                        await Task.Delay(60000);
                        continue;
                    }



                    WebTelegramMessage.GetNp_SupportCallCenterAlarm_bot().Sent2web(
                        "طلفکی منیجر الیزابت قطع شد.\r\n" +
                        $"IssabelIP: {HostIpAddress}:{PortNumber}\r\n" +
                        $"PcIpAddress:{string.Join("/\r\n", IpUtility.GetIpAddresss())}" +
                        "بعد اش ما سعی کردیم وصل اش کنیم و خوشبختاخه ارتباط مون برقرار شد.");

                    Console.WriteLine("manager connected! on try to Reconnect operation.");
                }
                catch (AsterNET.NetStandard.Manager.Exceptions.AuthenticationFailedException ex)
                {
                    // An authentication failure is logged after a 30-second wait. The loop keeps
                    // retrying with the same credentials.
                    await Task.Delay(30000);
                    Log.Error(ex, "");
                }
                catch (OperationCanceledException)
                {
                    await Task.Delay(30000);
                }
                catch (Exception ex)
                {
                    await Task.Delay(30000);
                    Log.Error(ex, "");
                }
                finally
                {

                    await Task.Delay(60000);
                }
            }
        }

        /// <summary>
        /// Reads the "context" attribute, or returns "" when attributes is null or the key is
        /// missing. A failed TryGetValue sets result to null, which is why the ?? "" is needed.
        /// </summary>
        public static string GetContext(Dictionary<string, string> attributes)
        {
            string result = "";
            attributes?.TryGetValue("context", out result); // for ex: from-internal      
            return result ?? "";
        }


        /// <summary>
        /// Static, so one semaphore is shared by every instance. Only one LogEvents call writes at
        /// a time across all PBX clients, which keeps concurrent appends to a file from
        /// interleaving.
        /// </summary>
        static SemaphoreSlim _logEventsemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Appends the event to ./LogCalls/&lt;linkedId&gt;/&lt;uuid&gt;.json and echoes it to the
        /// console. The callers do not await it, so any failure is only logged here.
        /// </summary>
        async Task LogEvents(DateTime date,
            string uuid,
            object log,
            Dictionary<string, string> attributes,
            string? linkedId,
            string source = "",
            string distination = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = ""
            )
        {
            // The early return below still passes through finally, so the semaphore is released on
            // every path.
            await _logEventsemaphore.WaitAsync();
            try
            {
                // Events without a linked id are not written to any file.
                if (string.IsNullOrEmpty(linkedId ?? ""))
                {
                    return;
                }


                var context = GetContext(attributes);

                if (string.IsNullOrEmpty(context))
                {
                    context = GetContext(log);
                }

                string? _linkedId = null;
                // Copies the attribute's "linkedid" into _linkedId; the expression's own value is
                // discarded.
                _ = attributes?.TryGetValue("linkedid", out _linkedId) == true ? _linkedId : "";

                var fileName_if_1 = Path.Combine(".", "LogCalls", $"{linkedId}");
                if (!string.IsNullOrEmpty(_linkedId ?? ""))
                {
                    // A non-empty "linkedid" attribute must equal the linkedId argument. Otherwise
                    // the throw below is caught and logged, and nothing is written.
                    if ((_linkedId ?? "") != linkedId)
                    {
                        throw new NotImplementedException(
                            $"tow difftrent linkeId resolved!!! {linkedId} and {_linkedId}");
                    }
                }
                // The uuid is passed through KeepCharacters with an ASCII letters, digits and
                // underscore set. For example, linkedId "L1" and a uuid of letters and digits give
                // ./LogCalls/L1/<uuid>.json.
                var fileName = Path.Combine(fileName_if_1,
                    $"{uuid.KeepCharacters("1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ_")}.json");
                // Creates the call's folder when needed. An error result from it is turned into an
                // exception.
                FileUtility.CreateDirectory(fileName_if_1, true).throwExceptionIfError();


                if (!File.Exists(fileName))
                {
                    File.WriteAllText(fileName,
                        GenerateMessage(date, uuid, source, memberName, distination, log));
                }
                else
                {
                    // Later events for the same uuid are appended after a line of asterisks, so
                    // one file holds every logged event for that channel.
                    File.AppendAllText(fileName,
                        "\r\n*********************************\r\n" +
                     GenerateMessage(date, uuid, source, memberName, distination, log));

                }

                Console.WriteLine(GenerateMessage(date, uuid, source, memberName, distination, log));
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
            finally
            {
                _logEventsemaphore.Release();
            }

        }

        /// <summary>
        /// Builds one log entry: a header line with the date and uuid, the source, destination and
        /// calling member, then the event as indented JSON.
        /// </summary>
        private static string GenerateMessage(DateTime date, string uuid, string source, string memberName, string distination, object log)
        {
            return
                            $"{date}) UUID({uuid})\r\n" +
                            $"SourceFileName:{source}\r\n" +
                            $"memBerName:{memberName}\r\n" +
                            $"Source({source})=>Sidtination({distination})\r\n" +
                            $"{Json.ToStringJson(log, true)}\r\n";
        }

        string GetContext(object obj)
        {
            try
            {
                // This lookup is case-sensitive, so a property named Context does not match
                // "context".
                var property = obj.GetType().GetProperty(
                    "context",
                    BindingFlags.Public |
                    BindingFlags.Instance |
                    BindingFlags.FlattenHierarchy);

                if (property == null)
                {
                    return "";
                }

                object value = property.GetValue(obj);
                object result = value.GetType().GetProperty(
                    "context",
                    BindingFlags.Public |
                    BindingFlags.Instance |
                    BindingFlags.FlattenHierarchy).GetValue(value);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }

            return "";

        }
        /// <summary>
        /// Passes the event to LogEvents without awaiting it; the same holds for the handlers
        /// below.
        /// </summary>
        void Manager_NewState(object sender, NewStateEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        void Manager_NewChannel(object sender, NewChannelEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Each GetValue needs its key to be present. If any key is missing, the exception is
        /// caught below and LogEvents is not reached for this event.
        /// </summary>
        void Manager_NewCallerId(object sender, NewCallerIdEvent e)
        {
            try
            {
                var channelstatedesc = GetValue(e.Attributes, "channelstatedesc");
                var channelstate = GetValue(e.Attributes, "channelstate");
                var connectedlinenum = GetValue(e.Attributes, "connectedlinenum");
                var connectedlinename = GetValue(e.Attributes, "connectedlinename");
                var exten = GetValue(e.Attributes, "exten", "calleridnum");


                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Empty handler; when attached, it accepts NewExten events and does nothing with them.
        /// </summary>
        void manager_IgnoreEvent(object sender, NewExtenEvent e) { }

        #region dam
        /// <summary>
        /// Uses a lowercase placeholder for events without a UniqueId, unlike the handlers further
        /// up.
        /// </summary>
        private void dam_Events(object sender, ManagerEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId ?? "no_uuid_exists",
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void dam_Reload(object sender, ReloadEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void dam_Link(object sender, LinkEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        private void dam_ExtensionStatus(object sender, ExtensionStatusEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        private void dam_Dial(object sender, DialEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Only enqueues the event, so the manager's callback stays short.
        /// ProcessBuffer_manager_HangupAsync does the work.
        /// </summary>
        void Manager_Hangup(object sender, HangupEvent e)
        {
            try
            {
                _buffer_manager_Hangup.Post(e);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Only enqueues the event; ProcessBuffer_manager_NewExtenAsync does the work.
        /// </summary>
        void Manager_NewExten(object sender, NewExtenEvent e)
        {
            try
            {
                _buffer_manager_NewExten.Post(e);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Forwards the join to the hub, optionally raises OnQueueJoin, then logs the event. Any
        /// exception before LogEvents, such as a missing calleridnum, also skips the file log for
        /// this event.
        /// </summary>
        private async void Manager_QueueCallerJoin(object sender, AsterNET.NetStandard.Manager.Event.QueueCallerJoinEvent e)
        {


            try
            {
                AsteriskQueueCallerJoinEventArgs xx = new AsteriskQueueCallerJoinEventArgs()
                {
                    Context = "",
                    FullAsterNetEventJsonData = Json.ToStringJson(e, false),
                    Attributes = e.Attributes,
                    DateReceived = e.DateReceived,
                    LinkedUuid = e.LinkedId,
                    Uuid = e.UniqueId,
                    Count = e.Count,
                    Queue = e.Queue,
                    Position = e.Position
                };
                CallCenterHub.Server?.OnIssableEvent_QueueCallerJoin(xx);



                // The customer data is built only when something subscribes to OnQueueJoin.
                // Without subscribers, calleridnum is not required.
                if (OnQueueJoin != null)
                {
                    var callerIdNum = GetValue(e.Attributes, "calleridnum");

                    var queueNumber = e.Queue;
                    var queueName = GetQueueName(e.Queue);

                    PacketParser.EventArgs.Crm.CallCenter.QueueJoinEventArgs eventArgs = new PacketParser.EventArgs.Crm.CallCenter.QueueJoinEventArgs()
                    {
                        CustomerNumber = callerIdNum,
                        Date = e.DateReceived,
                        QueeName = queueName,
                        QueeNumber = queueNumber,
                        Position = PacketParser.Utilities.ParseToInt(e.Position, 0),

                        CallCenterIp = this.HostIpAddress,
                        CallCenterPort = this.PortNumber,
                        Count = e.Count,
                        Uuid = e.UniqueId
                    };
                    // Calls that come through a local channel carry the customer number in the
                    // channel name. For "Local/9123@from-internal-x", _var is "9123" and the first
                    // character is dropped, which gives "123". An empty segment, as in
                    // "Local/@from-internal-x", makes Substring throw, and the event ends in the
                    // catch.
                    if (e.Channel.ToLower().StartsWith("Local/".ToLower()) && e.Channel.ToLower().Contains("@from-internal-".ToLower()))
                    {
                        var _var = e.Channel.Substring(6, e.Channel.IndexOf("@") - 6);
                        eventArgs.CustomerNumber = _var.Substring(1, _var.Length - 1);
                    }
                    // Only the first configured queue's monitor bot decides whether the event is
                    // raised, for every queue. A null Queues list throws here and the event ends
                    // in the catch.
                    var monitorBot = _solvereneCallCenter!.Queues.Select(q => q.TelegramBot_QueueMonitor)?.FirstOrDefault();
                    if (monitorBot != null && !string.IsNullOrEmpty(monitorBot.ContactInfo) && !string.IsNullOrEmpty(monitorBot.ApiKey))
                    {
                        OnQueueJoin.Invoke(eventArgs);
                    }
                }

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }


        }
        /// <summary>
        /// Forwards the leave to the hub. When OnQueueLeave has subscribers, it builds one
        /// arguments object that can be sent to both OnQueueAssingedToAgent and OnQueueLeave, then
        /// logs the event.
        /// </summary>
        private async void Manager_QueueCallerLeave(object sender, QueueCallerLeaveEvent e)
        {


            try
            {
                AsteriskQueueCallerLeaveEventArgs xx = new AsteriskQueueCallerLeaveEventArgs()
                {
                    Context = "",
                    FullAsterNetEventJsonData = Json.ToStringJson(e, false),
                    Attributes = e.Attributes,
                    DateReceived = e.DateReceived,
                    LinkedUuid = e.LinkedId,
                    Uuid = e.UniqueId,
                    Queue = e.Queue,
                    Position = e.Position,
                    Count = e.Count
                };
                CallCenterHub.Server?.OnIssableEvent_QueueCallerLeave(xx);
                // OnQueueAssingedToAgent is reached only inside this block, so it is not raised
                // when OnQueueLeave has no subscribers.
                if (OnQueueLeave != null)
                {
                    // All three attributes must be present. A missing one throws and skips both
                    // events and the file log.
                    var _agentNum = GetValue(e.Attributes, "connectedlinenum");
                    var _agentName = GetValue(e.Attributes, "connectedlinename");
                    var _calleridnum = GetValue(e.Attributes, "calleridnum");
                    var queueNumber = e.Queue;
                    var queueName = GetQueueName(e.Queue);
                    PacketParser.EventArgs.Crm.CallCenter.QueueAssingedToAgentEventArgs eventArgs = new PacketParser.EventArgs.Crm.CallCenter.QueueAssingedToAgentEventArgs()
                    {
                        AgentName = _agentName,
                        AgentNumber = _agentNum,
                        CallCenterIp = this.HostIpAddress,
                        CallCenterPort = this.PortNumber,
                        CustomerNumber = _calleridnum,
                        Date = e.DateReceived,
                        QueeName = queueName,
                        QueeNumber = queueNumber,
                        Uuid = e.UniqueId
                    };

                    if (e.Channel.ToLower().StartsWith("Local/".ToLower()) && e.Channel.ToLower().Contains("@from-internal-".ToLower()))
                    {
                        var _var = e.Channel.Substring(6, e.Channel.IndexOf("@") - 6);
                        eventArgs.CustomerNumber = _var.Substring(1, _var.Length - 1);
                    }

                    // Raised only for a non-empty connected line name that does not contain
                    // "unknown" in any letter case. This check does not depend on the monitor bot.
                    if (!string.IsNullOrEmpty(_agentName) && _agentName.ToLower().Contains("unknown") == false)
                    {
                        OnQueueAssingedToAgent?.Invoke(eventArgs);
                    }


                    // As in the join handler, only the first queue's monitor bot settings are
                    // checked.
                    var monitorBot = _solvereneCallCenter!.Queues.Select(q => q.TelegramBot_QueueMonitor)?.FirstOrDefault();
                    if (monitorBot != null && !string.IsNullOrEmpty(monitorBot.ContactInfo) && !string.IsNullOrEmpty(monitorBot.ApiKey))
                    {
                        OnQueueLeave?.Invoke(eventArgs);
                    }



                }

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }


        }
        /// <summary>
        /// Forwards the abandon to the hub, optionally raises OnQueueAbandon with hold time and
        /// position, then logs the event.
        /// </summary>
        private void Manager_QueueCallerAbandon(object sender, QueueCallerAbandonEvent e)
        {



            try
            {

                AsteriskQueueCallerAbandonEventArgs xx = new AsteriskQueueCallerAbandonEventArgs()
                {
                    Context = "",
                    FullAsterNetEventJsonData = Json.ToStringJson(e, false),
                    Attributes = e.Attributes,
                    DateReceived = e.DateReceived,
                    LinkedUuid = e.LinkedId,
                    Uuid = e.UniqueId,
                    HoldTime = e.HoldTime,
                    Position = e.Position,
                    Queue = e.Queue
                };
                CallCenterHub.Server?.OnIssableEvent_QueueCallerAbandon(xx);



                if (OnQueueAbandon != null)
                {
                    var callerIdNum = GetValue(e.Attributes, "calleridnum");

                    var queueName = GetQueueName(e.Queue);

                    PacketParser.EventArgs.Crm.CallCenter.QueueAbandonEventArgs eventArgs = new PacketParser.EventArgs.Crm.CallCenter.QueueAbandonEventArgs()
                    {
                        CallCenterIp = this.HostIpAddress,
                        CallCenterPort = this.PortNumber,
                        CustomerNumber = callerIdNum,
                        Date = e.DateReceived,
                        QueeName = queueName ?? e.Queue,
                        QueeNumber = e.Queue,
                        Position = e.Position,
                        HoldTime = e.HoldTime,
                        Uuid = e.UniqueId
                    };
                    if (e.Channel.ToLower().StartsWith("Local/".ToLower()) && e.Channel.ToLower().Contains("@from-internal-".ToLower()))
                    {
                        var _var = e.Channel.Substring(6, e.Channel.IndexOf("@") - 6);
                        eventArgs.CustomerNumber = _var.Substring(1, _var.Length - 1);
                    }

                    // Uses the first queue's abandon bot, not its monitor bot. Both contact info
                    // and an API key must be non-empty for the event to be raised.
                    var monitorBot = _solvereneCallCenter!.Queues.Select(q => q.TelegramBot_Abandon)?.FirstOrDefault(); if (monitorBot != null && !string.IsNullOrEmpty(monitorBot.ContactInfo) && !string.IsNullOrEmpty(monitorBot.ApiKey))
                    {
                        OnQueueAbandon?.Invoke(eventArgs);
                    }
                }


                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        #endregion dam


        #region UnhandledEvent:new_channel
        /// <summary>
        /// Logs the event only; the same holds for the two handlers below.
        /// </summary>
        void dam_NewChannel(object sender, NewChannelEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        void dam_PeerStatus(object sender, PeerStatusEvent e)
        {
            try
            {
                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }

        }
        void dam_UserEvents(object sender, UserEvent e)
        {
            try
            {

                LogEvents(
                    e.DateReceived,
                    e.UniqueId,
                    e, e.Attributes, e.LinkedId);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        #endregion UnhandledEvent:new_channel





        /// <summary>
        /// Only the first call has any effect. Subscribers are told first, then the manager's
        /// handlers are detached, the watcher is cancelled and the manager is logged off.
        /// If manager is null, the detach throws and is only logged, which leaves the watcher token
        /// uncancelled.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                // The flag is set before subscribers are notified, so a Dispose call made from a
                // subscriber returns immediately.
                _isDisposed = true;

                if (OnDisposed != null)
                {
                    // OnDisposed is raised directly, while the Disconnected change below is raised
                    // on a pool task.
                    PacketParser.Utilities.RaiseEvent(OnDisposed, this, EventArgs.Empty);
                }

                if (ConnectionStateChanged != null)
                {
                    Task.Run(() => PacketParser.Utilities.RaiseEventOnNewThread(
                        this.ConnectionStateChanged,
                        this,
                        new ConnectionStateEventArgs
                        {
                            NewState = EnConnectionState.Disconnected,
                            PreviousState = this.ConnectionStatus
                        }));
                }
                ConnectionStatus = EnConnectionState.Disconnected;


                manager.QueueCallerJoin -= Manager_QueueCallerJoin;

                manager.QueueCallerLeave -= Manager_QueueCallerLeave;

                manager.QueueCallerAbandon -= Manager_QueueCallerAbandon;

                manager.NewExten -= Manager_NewExten;

                manager.Hangup -= Manager_Hangup;


                // Cancelling stops the watcher at its next loop check. The buffer consumers notice
                // IsDisposed only after their pending ReceiveAsync gets one more item.
                _connectionWathcerToken?.Cancel();
                _connectionWathcerToken?.Dispose();
                _connectionWathcerToken = null;
                manager.Logoff();
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
    }
