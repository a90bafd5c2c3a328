/*
 * Connects to an Asterisk manager endpoint with AsterNET, turns its queue join, leave and abandon
 * events into the call-center event-argument types, and raises them through this class's public
 * events. Every handled manager event is also written to a per-call text file under ./LogCalls and
 * echoed to the console, and the file writes are serialized by one static semaphore. The
 * constructor stores the connection settings, starts a background watcher, then connects through
 * HandleManager. The watcher reuses HandleManager to rebuild the connection whenever it finds it
 * down. Callers can also ask the manager to originate calls, and Dispose stops the watcher and
 * logs off.
 */
using AsterNET.NetStandard;
using AsterNET.NetStandard.FastAGI;
using AsterNET.NetStandard.FastAGI.MappingStrategies;
using AsterNET.NetStandard.Manager;
using AsterNET.NetStandard.Manager.Action;
using AsterNET.NetStandard.Manager.Event;
using AsterNET.NetStandard.Manager.Exceptions;
using AsterNET.NetStandard.Manager.Response;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.TcpIp;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace ConsoleApp1
{
    /// <summary>
    /// Holds one manager connection per instance; the host, port and credentials set in the
    /// constructor are reused for every reconnect.
    /// </summary>
    public class IssableTcpClient : INpDisposable
    {
        /// <summary>
        /// Lookup from queue number to display name used by GetQueueName; it is filled only in the
        /// constructor with four distinct keys, so those Add calls cannot collide.
        /// </summary>
        Dictionary<string, string> _queueNumber_To_queueName = new Dictionary<string, string>();
        /// <summary>
        /// Set once by Dispose; the watcher loop reads it through IsDisposed and exits when it is
        /// true.
        /// </summary>
        bool _isDisposed = false;
        /// <summary>
        /// Default context for MakeOutGoingCallAsync when the caller passes none.
        /// </summary>
        const string ORIGINATE_CONTEXT = "from-internal";
        const string ORIGINATE_CHANNEL = "IAX2/100";
        const string ORIGINATE_EXTRA_CHANNEL = "SIP/101";
        const string ORIGINATE_EXTRA_EXTEN = "101";
        const string ORIGINATE_EXTEN = "101";
        const string ORIGINATE_CALLERID = "Asterisk.NET";
        /// <summary>
        /// Milliseconds: used as both the action timeout and the SendAction wait in
        /// MakeInternalCallAsync.
        /// </summary>
        const int ORIGINATE_TIMEOUT = 15000;

        /// <summary>
        /// Replaced by HandleManager on every connect; it stays null until the first HandleManager
        /// call gets past creating the connection.
        /// </summary>
        ManagerConnection manager = null;
        string monitorChannel = null;
        string transferChannel = null;

        /// <summary>
        /// The constructor overwrites this default with its port argument.
        /// </summary>
        public int PortNumber { get; private set; } = 5038;
        public event Action<QueueAssingedToAgentEventArgs> OnQueueAssingedToAgent;
        public event Action<QueueAbandonEventArgs> OnQueueAbandon;
        public event Action<QueueJoinEventArgs> OnQueueJoin;
        /// <summary>
        /// Carries the same QueueAssingedToAgentEventArgs object that Manager_QueueCallerLeave may
        /// also pass to OnQueueAssingedToAgent.
        /// </summary>
        public event Action<QueueAssingedToAgentEventArgs> OnQueueLeave;

        /// <summary>
        /// Builds a FastAGI server that maps the script name "customivr" to the class named in
        /// ScriptClass, then starts it; any failure is logged and swallowed.
        /// </summary>
        void checkFastAGI()
        {
            try
            {
                var fastAgiServer = new AsteriskFastAGI();
                fastAgiServer.MappingStrategy = new GeneralMappingStrategy(new List<ScriptMapping>
                {
                    new ScriptMapping()
                    {
                        ScriptClass="AsterNET.Test.CustomIVR",
                        ScriptName="customivr"
                    }
                });
                fastAgiServer.Start();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }




        }
        /// <summary>
        /// Settings are stored first because the alert message, the watcher and HandleManager all
        /// read them; exceptions are logged and not rethrown, so the object can exist without a
        /// live connection.
        /// </summary>
        public IssableTcpClient(string hostIp, string userName, string password,int port=5038)
        {
            try
            {
                PortNumber = port;
                HostIpAddress = hostIp;
                UserName = userName;
                Password = password;

                // Sends a startup notice through the support bot with the user, a masked password,
                // the port, the host and this machine's details.
                WebTelegramMessage.GetNp_SupportCallCenterAlarm_bot().Sent2web($"#نمونه_ایزابل_در_حال_درست_شدن_است\r\n"
                    + $"User:{userName}\r\n"
                    + "Pass:***\r\n"
                    + $"Port:{port}\r\n"
                    + $"Ip:{HostIpAddress}\r\n"+ GetPcInfo());

                _queueNumber_To_queueName.Add("600", "فروش");
                _queueNumber_To_queueName.Add("601", "پشتیبانی");
                _queueNumber_To_queueName.Add("602", "نماینده");
                _queueNumber_To_queueName.Add("605", "فستیوال");


                // The field is still null during construction, so the null-conditional call does
                // nothing; the new source is what Dispose later cancels.
                _connectionWathcerToken?.Cancel();
                _connectionWathcerToken = new CancellationTokenSource();
                var watcherToken = _connectionWathcerToken.Token;
                // Runs the watcher without awaiting it, so the constructor goes on to the first
                // connect at once.
                _ = Task.Run(() => this.ConnectionWatcherAsync(watcherToken));

                // The returned result is ignored here; a failed first connect is left to the log
                // written inside HandleManager.
                this.HandleManager();

            }
            catch (Exception e)
            {

                Log.Error(e, "");
            }

        }



        public static string GetPcInfo()
        {
            return "ServiceStartedOn:" + IpUtility.GetHostName() + "\r\n"
                    + "PcIpAddress:" + string.Join("/", IpUtility.GetIpAddresss());
        }


        /// <summary>
        /// Asks the manager to ring SIP/{caller} and then dial callTo in the given context, showing
        /// caller as the caller id and account. Because Async is true, the manager replies once the
        /// originate is accepted, not when the call is answered.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeOutGoingCallAsync(string caller, string callTo, string context = ORIGINATE_CONTEXT, string priority = "1")
        {
            var ret = new ReturnedSaveFuncInfo();// here "caller" is phoneNumber of agent
            try
            {
                OriginateAction oc = new OriginateAction();
                oc.Priority = priority;
                oc.Account = caller.ToString();
                oc.Exten = callTo;
                oc.CallerId = caller.ToString();
                oc.Context = context;
                oc.Channel = "SIP/" + caller;
                oc.Timeout = 30000;
                oc.Async = true;


                // Blocks for up to 30000 ms; an "Error" reply puts the manager's message into the
                // result as an error, any other reply text goes in as information, and exceptions
                // are stored in the result rather than thrown.
                ManagerResponse originateResponse = manager.SendAction(oc, oc.Timeout);

                if (originateResponse.Response == "Error")
                    ret.AddError(originateResponse.Message);
                else
                    ret.AddInformation(originateResponse.Response);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Like MakeOutGoingCallAsync, but the caller id shown is the dialed number and Async is
        /// false, so the manager replies only when the originate completes or fails, within
        /// ORIGINATE_TIMEOUT (15 s).
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeInternalCallAsync(string caller, string callTo, string context = "default", string priority = "1")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                OriginateAction oc = new OriginateAction();
                oc.Priority = priority;
                oc.Exten = callTo;
                oc.CallerId = callTo;
                oc.Context = context;
                oc.Channel = "SIP/" + caller;
                oc.Timeout = ORIGINATE_TIMEOUT;
                oc.Async = false;


                ManagerResponse originateResponse = manager.SendAction(oc, oc.Timeout);

                if (originateResponse.Response == "Error")
                    ret.AddError(originateResponse.Message);
                else
                    ret.AddInformation(originateResponse.Response);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Needs the calleridnum attribute: GetValue throws when it is missing, the catch below
        /// logs it, and neither the event nor the file log happens.
        /// </summary>
        private void Manager_QueueCallerAbandon(object sender, QueueCallerAbandonEvent e)
        {
            try
            {

                string callerNumber = GetValue(e.Attributes, "calleridnum");
                var queeName = GetQueueName(e.Queue);

                var eventArg = new QueueAbandonEventArgs()
                {
                    CallCenterIp = HostIpAddress,
                    CallCenterPort = this.PortNumber,
                    CustomerNumber = callerNumber,
                    Date = e.DateReceived,
                    QueeName = queeName ?? e.Queue,
                    QueeNumber = e.Queue,
                    Position = e.Position,
                    HoldTime = e.HoldTime,
                    Uuid = e.UniqueId,
                };




                OnQueueAbandon?.Invoke(eventArg);

                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Known numbers return their mapped name; an unknown one, e.g. "610", returns the fixed
        /// prefix text followed by 610. A null queue makes TryGetValue throw, and the exception
        /// message is returned as the name.
        /// </summary>
        private string GetQueueName(string queue)
        {
            try
            {
                if (_queueNumber_To_queueName.TryGetValue(queue, out var newQueueName))
                {
                    return newQueueName;
                }
                return "صف تعریف نشده است شماره صف " + queue;


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return ex.Message;
            }

        }

        /// <summary>
        /// Reads four attributes, and any missing one aborts the handler before any event is
        /// raised. Both events receive one shared args object, with the agent event raised first.
        /// </summary>
        private void Manager_QueueCallerLeave(object sender, QueueCallerLeaveEvent e)
        {
            try
            {
                string agentNumber = GetValue(e.Attributes, "connectedlinenum");
                string agentName = GetValue(e.Attributes, "connectedlinename");
                string callerNumber = GetValue(e.Attributes, "calleridnum");
                string callerPosition = GetValue(e.Attributes, "position");
                var queue = e.Queue;
                var queeName = GetQueueName(e.Queue);

                var eventArg = new QueueAssingedToAgentEventArgs()
                {
                    CallCenterIp = HostIpAddress,
                    CallCenterPort = this.PortNumber,
                    CustomerNumber = callerNumber,
                    Date = e.DateReceived,
                    AgentName = agentName,
                    AgentNumber = agentNumber,
                    QueeName = queeName,
                    QueeNumber = queue,
                    Position = callerPosition,
                    Uuid = e.UniqueId,
                };
                {


                    // Only a connected-line name that is non-empty and does not contain "unknown"
                    // in any letter case counts as an agent assignment; OnQueueLeave fires either
                    // way.
                    if (!string.IsNullOrEmpty(agentName) && !agentName.ToLower().Contains("unknown"))
                        OnQueueAssingedToAgent?.Invoke(eventArg);


                    OnQueueLeave?.Invoke(eventArg);
                }



                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }



        }

        /// <summary>
        /// Builds a QueueJoinEventArgs carrying the caller count and position; Position goes
        /// through ParseToInt with 0 as the fallback.
        /// </summary>
        private void Manager_QueueCallerJoin(object sender, QueueCallerJoinEvent e)
        {
            try
            {
                var custommerNumber = GetValue(e.Attributes, "calleridnum");
                var queue = e.Queue;
                var queeName = GetQueueName(e.Queue);


                var eventArg = new QueueJoinEventArgs()
                {
                    CallCenterIp = HostIpAddress,
                    CallCenterPort = this.PortNumber,
                    CustomerNumber = custommerNumber,
                    Date = e.DateReceived,
                    QueeName = queeName,
                    QueeNumber = queue,
                    Count = e.Count,
                    Position = e.Position.ParseToInt(0),
                    Uuid = e.UniqueId,
                };



                OnQueueJoin?.Invoke(eventArg);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


            // Outside the try, so the event is logged even when reading attributes or a subscriber
            // threw.
            LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
        }

        /// <summary>
        /// A null UniqueId is replaced with "no_UUID_exists" so the log file still gets a name.
        /// </summary>
        private void Manager_ConnectionState(object sender, ConnectionStateEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId ?? "no_UUID_exists", e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Uses the same "no_UUID_exists" substitution as Manager_ConnectionState, so events
        /// without an id share one log file.
        /// </summary>
        private void Manager_UnhandledEvent(object sender, ManagerEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId ?? "no_UUID_exists", e, e.Attributes);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Tries keyName, then secondKey if one is given. When neither exists it throws
        /// KeyNotFoundException with the attributes as JSON, logs it and rethrows, so the caller's
        /// catch decides what is skipped. E.g. ("exten", "calleridnum") with only calleridnum
        /// present returns the caller id.
        /// </summary>
        private string GetValue(Dictionary<string, string> attributes, string keyName, string secondKey = null)
        {
            try
            {
                if (attributes.TryGetValue(keyName, out var value))
                    return value;
                if (!string.IsNullOrEmpty(secondKey) && attributes.TryGetValue(secondKey, out var value2))
                    return value2;
                if (string.IsNullOrEmpty(secondKey))
                    throw new KeyNotFoundException($"key({keyName}) not exists on Attributes:" + Json.ToStringJson(attributes));
                throw new KeyNotFoundException($"key1({keyName}) and key1({secondKey}) not exists on Attributes:{Json.ToStringJson(attributes)}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Classifies the step as outgoing when AppData is exactly "(Outgoing Line)" and reads the
        /// channel state and caller attributes; any missing attribute ends the handler in its catch
        /// without logging.
        /// </summary>
        private void Manager_NewExten(object sender, NewExtenEvent e)
        {
            try
            {


                bool isOutGoing = e.AppData == @"(Outgoing Line)";
                var channelStateDesc = GetValue(e.Attributes, "channelstatedesc");
                var channelState = GetValue(e.Attributes, "channelstate");

                string callerNumber = GetValue(e.Attributes, "calleridnum");
                string customerNumber = "";



                // customerNumber is still empty here, so this throws when calleridnum exists but
                // is empty, and LogEvents is then skipped.
                if (callerNumber == customerNumber)
                {
                    throw new InvalidOperationException("calleridnum is empty");
                }

                if (isOutGoing)
                {
                    // Prefers the dialed extension and falls back to the caller id when "exten" is
                    // absent.
                    customerNumber = GetValue(e.Attributes, "exten", "calleridnum");
                    #region logSourceMustBeExtension

                    #endregion
                }
                else
                {
                    customerNumber = GetValue(e.Attributes, "exten", "calleridnum");
                    #region logSourceMustBeTrunk
                    #endregion
                }

                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Looks up a public instance property named exactly "context" by reflection, then reads a
        /// "context" property on its value; every path returns an empty string.
        /// </summary>
        private string GetContext(object obj)
        {

            try
            {
                var propContextOfChannel = obj.GetType().GetProperty("context", BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);

                if (propContextOfChannel == null)
                    return "";

                var contextOfChannel = propContextOfChannel.GetValue(obj);
                // Throws when the inner value is null or has no such property; the catch below
                // then returns "".
                var getContext_of_context_of_channel = contextOfChannel.GetType().GetProperty("context", BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy).GetValue(contextOfChannel);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }


            return "";

        }

        private void Manager_NewState(object sender, NewStateEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Manager_NewChannel(object sender, NewChannelEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// All five attributes must exist; one missing means GetValue throws and this event is not
        /// logged.
        /// </summary>
        private void Manager_NewCallerId(object sender, NewCallerIdEvent e)
        {
            try
            {
                var channelStateDesc = GetValue(e.Attributes, "channelstatedesc");
                var channelState = GetValue(e.Attributes, "channelstate");
                string connectedLineNum = GetValue(e.Attributes, "connectedlinenum");
                string connectedLineName = GetValue(e.Attributes, "connectedlinename");
                string dist = GetValue(e.Attributes, "exten", "calleridnum");

                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reads the current connection, so it throws while manager is still null.
        /// </summary>
        public bool IsConnected { get => manager.IsConnected(); }
        /// <summary>
        /// Created in the constructor and cancelled and disposed by Dispose to stop
        /// ConnectionWatcherAsync.
        /// </summary>
        CancellationTokenSource _connectionWathcerToken = null;

        public string HostIpAddress { get; private set; }
        public string UserName { get; private set; }
        string Password { get; set; }
        public bool IsDisposed { get => _isDisposed; }
       

        /// <summary>
        /// Checks the connection once a second. When it is down, it alerts, rebuilds it with
        /// HandleManager and reports the outcome. A failed rebuild adds a 60 s wait, and any
        /// exception adds a 30 s wait before the next check. The delays take no token, so a cancel
        /// is noticed only after the current wait ends.
        /// </summary>
        async Task ConnectionWatcherAsync(CancellationToken watcherToken)
        {
            while (!watcherToken.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(1000);
                    if (watcherToken.IsCancellationRequested || this.IsDisposed)
                    {
                        break;
                    }
                    if (manager.IsConnected())
                    {
                        Console.WriteLine("manager is Connected!");
                        continue;
                    }

                    Console.WriteLine($"Error: maner is disconnected.");
                    WebTelegramMessage.GetNp_AdministratorCallCenterAlarm_bot().Sent2web("طلفکی منیجر الیزابت قطع شد.\r\n"
                        + $"IP: {HostIpAddress}:{PortNumber}");

                    var handleManagerResult = this.HandleManager();
                    // HandleManager catches its own exceptions, so a failed login shows up only as
                    // HasError on the result.
                    if (handleManagerResult.HasError)
                    {
                        Console.WriteLine("Error2: Create new instance of manger has been failed!");
                        Console.WriteLine("handleManagerResult: " + handleManagerResult.ErrorMessage);
                        WebTelegramMessage.GetNp_SupportCallCenterAlarm_bot().Sent2web("طلفکی منیجر الیزابت قطع شد.\r\n"
                            + "بعد اومدم وصل اش کنم؛ سامان زحمتکش بهم این خطا رو داد:\r\n" + handleManagerResult.ErrorMessage
                            + "\r\nیه دقه دیگه دوباره تلاش میکنم که وصل اش کنم\r\nاگه این مسیج باز دوباره اومد به سامان شون زنگ بزنین تا مشکل رو بررسی کنه!");

                        // After this 60 s wait the loop still adds its usual 1 s delay before
                        // checking again.
                        await Task.Delay(60000);
                    }
                    else
                    {
                        WebTelegramMessage.GetNp_SupportCallCenterAlarm_bot().Sent2web("طلفکی منیجر الیزابت قطع شد.\r\n" +
                            "بعد اش ما سعی کردیم وصل اش کنیم و خوشبختاخه ارتباط مون برقرار شد.");
                        Console.WriteLine($"manager connected! on try to Reconnect operation.");
                    }

                }
                catch (AuthenticationFailedException aex)
                {
                    // Waits before logging so that repeated credential failures retry at most
                    // about twice a minute.
                    await Task.Delay(30000);
                    Log.Error(aex, "");
                }
                catch (OperationCanceledException oex)
                {
                    await Task.Delay(30000);
                }
                catch (Exception ex)
                {
                    await Task.Delay(30000);
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Tears down any old connection before building a new one; the handlers are removed so the
        /// old instance stops calling into this object. If Logoff throws, the old handlers stay
        /// attached and no new connection is made. A failed Login leaves the new, subscribed
        /// connection in manager. Either failure is returned in the result.
        /// </summary>
        private ReturnedSaveFuncInfo HandleManager()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (manager != null)
                {
                    manager.Logoff();
                    manager.QueueCallerJoin -= Manager_QueueCallerJoin;
                    manager.QueueCallerLeave -= Manager_QueueCallerLeave;
                    manager.QueueCallerAbandon -= Manager_QueueCallerAbandon;

                    manager = null;

                }


                manager = new ManagerConnection(HostIpAddress, this.PortNumber, UserName, Password);
                // Registers UserAgentLoginEvent as a user-event class on the new connection before
                // Login.
                manager.RegisterUserEventClass(typeof(UserAgentLoginEvent));
                manager.QueueCallerJoin += new QueueCallerJoinEventHandler(Manager_QueueCallerJoin);
                manager.QueueCallerLeave += new QueueCallerLeaveEventHandler(Manager_QueueCallerLeave);
                manager.QueueCallerAbandon += new QueueCallerAbandonEventHandler(Manager_QueueCallerAbandon);
                // Set before Login, together with a 60000 ms event timeout and keep-alive.
                manager.FireAllEvents = false;
                manager.DefaultEventTimeout = 1000 * 60;
                manager.KeepAlive = true;
                manager.Login();





            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Static, so writes from every instance share one gate and two events for the same call
        /// never write the same file at once.
        /// </summary>
        static SemaphoreSlim _logEventsemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Serializes writes through the semaphore and names the file after uuid with only letters,
        /// digits and "_" kept, e.g. "1234.56" becomes "123456". The first write creates the file
        /// and later ones append after a separator line. Callers do not await it, and failures are
        /// logged inside.
        /// </summary>
        async Task LogEvents(DateTime date, string uuid, object log, Dictionary<string, string> attributes, string source = "", string distination = "", [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            await _logEventsemaphore.WaitAsync();
            try
            {
                string context = "";
                // When the key is missing TryGetValue sets context to null, and when attributes is
                // null the lookup is skipped; the IsNullOrEmpty check below covers both.
                attributes?.TryGetValue("context", out context);

                if (string.IsNullOrEmpty(context))
                    context = GetContext(log);

                if (attributes == null || !attributes.TryGetValue("linkedid", out var linkedid))
                    linkedid = uuid;




                string logDirectory = Path.Combine(".", "LogCalls");
                // Built before the directory exists; the next line creates it and throws through
                // throwExceptionIfError if that fails.
                string fileLogPath = Path.Combine(logDirectory, Utilities.KeepCharacters(uuid, "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ_"));
                FileUtility.CreateDirectory(logDirectory, true).throwExceptionIfError();
                // Prints the uuid on its own console line whenever the rendered text contains this
                // fixed digit string.
                if (PrintLog().Contains("9120000000"))
                {
                    Console.WriteLine(uuid ?? "");
                }
                if (!File.Exists(fileLogPath))
                    File.WriteAllText(fileLogPath, PrintLog());
                else
                    File.AppendAllText(fileLogPath, "\r\n*********************************\r\n" + PrintLog());

                Console.WriteLine(PrintLog());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                _logEventsemaphore.Release();
            }

            // Rebuilt on each call, up to four times per event; it formats the date with the
            // current culture and serializes the whole event object to JSON.
            string PrintLog() => $"{date}) UUID({uuid})\r\n"
                + $"SourceFileName:{source}\r\n"
                + $"memBerName:{memberName}\r\n"
                + $"Source({source})=>Sidtination({distination})\r\n{Json.ToStringJson(log, true)}\r\n";
        }

        /// <summary>
        /// Has an empty body, so any event it is attached to is dropped without logging.
        /// </summary>
        private void manager_IgnoreEvent(object sender, NewExtenEvent e)
        {


        }

        /// <summary>
        /// Generic handler that logs any manager event, using the same null-uuid substitution as
        /// Manager_UnhandledEvent but in lower case, so those events go to a different file.
        /// </summary>
        private void dam_Events(object sender, ManagerEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId ?? "no_uuid_exists", e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


        }
        /// <summary>
        /// Logs reload events under their UniqueId, like the other dam_ handlers.
        /// </summary>
        private void dam_Reload(object sender, ReloadEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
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
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Repeat calls return at once because of the flag. Cancelling the token lets the watcher
        /// exit after its current delay. The handlers are removed before Logoff, and manager keeps
        /// its last value.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                _connectionWathcerToken?.Cancel();
                _connectionWathcerToken?.Dispose();
                _connectionWathcerToken = null;
                if (manager != null)
                {
                    manager.QueueCallerJoin -= Manager_QueueCallerJoin;
                    manager.QueueCallerLeave -= Manager_QueueCallerLeave;
                    manager.QueueCallerAbandon -= Manager_QueueCallerAbandon;
                    manager.Logoff();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


        }

        /// <summary>
        /// Logs extension-status events to the file of their UniqueId.
        /// </summary>
        private void dam_ExtensionStatus(object sender, ExtensionStatusEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Logs dial events to the file of their UniqueId.
        /// </summary>
        private void dam_Dial(object sender, DialEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Logs hangup events to the file of their UniqueId.
        /// </summary>
        private void dam_Hangup(object sender, HangupEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Logs new-extension events only, without the attribute checks in Manager_NewExten.
        /// </summary>
        private void dam_NewExten(object sender, NewExtenEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Logs new-channel events just as Manager_NewChannel does.
        /// </summary>
        private void dam_NewChannel(object sender, NewChannelEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Logs peer-status events to the file of their UniqueId.
        /// </summary>
        private void dam_PeerStatus(object sender, PeerStatusEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Logs user events, such as the UserAgentLoginEvent type registered in HandleManager, to
        /// the file of their UniqueId.
        /// </summary>
        private void dam_UserEvents(object sender, UserEvent e)
        {
            try
            {
                LogEvents(e.DateReceived, e.UniqueId, e, e.Attributes);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

    }
}
