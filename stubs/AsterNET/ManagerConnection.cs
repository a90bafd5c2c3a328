// Stand-in for AsterNET's manager connection (AsterNET is not served). It speaks the Asterisk
// Manager Interface (AMI) text protocol over TCP to the PBX at the address it is given: a banner
// line, then packets of "Key: Value" lines ended by an empty line. Login sends the Login action and
// waits for its response; a reader thread completes the responses of sent actions (by ActionID) and
// turns "Event:" packets into the event classes of AsterNET.NetStandard.Manager.Event, raising the
// events IssabelCore subscribes. With no PBX listening, Login fails as the connect fails.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AsterNET.NetStandard.Manager.Action;
using AsterNET.NetStandard.Manager.Event;
using AsterNET.NetStandard.Manager.Exceptions;
using AsterNET.NetStandard.Manager.Response;

namespace AsterNET.NetStandard.Manager
{
    public class ManagerConnection
    {
        private readonly string _hostname;
        private readonly int _port;
        private readonly string _username;
        private readonly string _password;
        private readonly ConcurrentDictionary<string, TaskCompletionSource<Dictionary<string, string>>> _pending =
            new ConcurrentDictionary<string, TaskCompletionSource<Dictionary<string, string>>>();
        private readonly object _writeLock = new object();
        private TcpClient _client;
        private StreamReader _reader;
        private StreamWriter _writer;
        private volatile bool _reading;
        private int _actionId;

        public event EventHandler<QueueCallerJoinEvent> QueueCallerJoin;
        public event EventHandler<QueueCallerLeaveEvent> QueueCallerLeave;
        public event EventHandler<QueueCallerAbandonEvent> QueueCallerAbandon;
        public event EventHandler<NewExtenEvent> NewExten;
        public event EventHandler<HangupEvent> Hangup;

        /// <summary>Kept as set: this connection raises only the events above.</summary>
        public bool FireAllEvents { get; set; }

        /// <summary>Kept as set: no keep-alive pings are sent.</summary>
        public bool KeepAlive { get; set; }

        public ManagerConnection(string hostname, int port, string username, string password)
        {
            _hostname = hostname;
            _port = port;
            _username = username;
            _password = password;
        }

        public void RegisterUserEventClass(Type userEventClass)
        {
            if (!typeof(UserEvent).IsAssignableFrom(userEventClass))
                throw new ArgumentException(userEventClass + " is not a UserEvent", nameof(userEventClass));
        }

        public bool IsConnected() => _reading && _client != null && _client.Connected;

        /// <summary>
        /// Connects, reads the banner, sends Login and waits for its response, each within timeout
        /// milliseconds. Throws when the PBX cannot be reached, does not answer as an Asterisk
        /// manager, or refuses the login (AuthenticationFailedException).
        /// </summary>
        public void Login(int timeout)
        {
            Disconnect();
            _client = new TcpClient();
            var connect = _client.ConnectAsync(_hostname, _port);
            if (Task.WaitAny(new Task[] { connect }, timeout) < 0)
            {
                Disconnect();
                throw new TimeoutException($"No answer from the Asterisk manager at {_hostname}:{_port} in {timeout} ms");
            }
            try
            {
                connect.GetAwaiter().GetResult();
                var stream = _client.GetStream();
                stream.ReadTimeout = timeout;
                _reader = new StreamReader(stream, Encoding.UTF8);
                _writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                var banner = _reader.ReadLine();
                if (banner == null || !banner.StartsWith("Asterisk Call Manager", StringComparison.OrdinalIgnoreCase))
                    throw new IOException($"{_hostname}:{_port} did not answer as an Asterisk manager: '{banner}'");
                stream.ReadTimeout = Timeout.Infinite;
                _reading = true;
                new Thread(ReadLoop) { IsBackground = true, Name = "AMI reader " + _hostname + ":" + _port }.Start();
            }
            catch
            {
                Disconnect();
                throw;
            }

            var response = Send("Login", new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Username", _username),
                new KeyValuePair<string, string>("Secret", _password),
            }, timeout);
            if (!string.Equals(response.Response, "Success", StringComparison.OrdinalIgnoreCase))
            {
                Disconnect();
                throw new AuthenticationFailedException(response.Message ?? "Authentication failed");
            }
        }

        public void Logoff()
        {
            try
            {
                if (IsConnected())
                    Send("Logoff", new List<KeyValuePair<string, string>>(), 5000);
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>Sends the action's properties as its fields and waits for its response.</summary>
        public ManagerResponse SendAction(ManagerAction action, int timeout)
        {
            var fields = new List<KeyValuePair<string, string>>();
            foreach (var property in action.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.Name == nameof(ManagerAction.Action))
                    continue;
                var value = property.GetValue(action);
                if (value != null)
                    fields.Add(new KeyValuePair<string, string>(property.Name,
                        value is bool b ? (b ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture)));
            }
            return Send(action.Action, fields, timeout);
        }

        private ManagerResponse Send(string action, List<KeyValuePair<string, string>> fields, int timeout)
        {
            if (!IsConnected())
                throw new InvalidOperationException($"Not connected to the Asterisk manager at {_hostname}:{_port}");
            var id = Interlocked.Increment(ref _actionId).ToString(CultureInfo.InvariantCulture);
            var waiter = new TaskCompletionSource<Dictionary<string, string>>(TaskCreationOptions.RunContinuationsAsynchronously);
            _pending[id] = waiter;
            var packet = new StringBuilder();
            packet.Append("Action: ").Append(action).Append("\r\n").Append("ActionID: ").Append(id).Append("\r\n");
            foreach (var field in fields)
                packet.Append(field.Key).Append(": ").Append(field.Value).Append("\r\n");
            packet.Append("\r\n");
            lock (_writeLock)
                _writer.Write(packet.ToString());
            if (!waiter.Task.Wait(timeout))
            {
                _pending.TryRemove(id, out _);
                throw new TimeoutException($"No response to {action} in {timeout} ms");
            }
            var answer = waiter.Task.Result;
            answer.TryGetValue("response", out var response);
            answer.TryGetValue("message", out var message);
            return new ManagerResponse { Response = response, Message = message, Attributes = answer };
        }

        private void ReadLoop()
        {
            try
            {
                Dictionary<string, string> packet;
                while ((packet = ReadPacket()) != null)
                {
                    if (packet.ContainsKey("response") && packet.TryGetValue("actionid", out var id)
                        && _pending.TryRemove(id, out var waiter))
                        waiter.TrySetResult(packet);
                    else if (packet.TryGetValue("event", out var name))
                        Dispatch(name, packet);
                }
            }
            catch (Exception)
            {
                // The PBX or Disconnect closed the link, or it could not be read: the link ends.
            }
            finally
            {
                _reading = false;
                foreach (var id in _pending.Keys)
                    if (_pending.TryRemove(id, out var waiter))
                        waiter.TrySetException(new IOException("The Asterisk manager link was closed"));
            }
        }

        /// <summary>Reads "Key: Value" lines up to an empty line; keys are kept in lower case.</summary>
        private Dictionary<string, string> ReadPacket()
        {
            var packet = new Dictionary<string, string>();
            string line;
            while ((line = _reader.ReadLine()) != null)
            {
                if (line.Length == 0)
                {
                    if (packet.Count > 0)
                        return packet;
                    continue;
                }
                var colon = line.IndexOf(':');
                if (colon > 0)
                    packet[line.Substring(0, colon).Trim().ToLowerInvariant()] = line.Substring(colon + 1).Trim();
            }
            return null;
        }

        /// <summary>
        /// Builds the event class named after the packet's Event field ("Hangup" gives HangupEvent),
        /// fills its properties from the fields of the same name and raises its event.
        /// </summary>
        private void Dispatch(string name, Dictionary<string, string> packet)
        {
            var type = typeof(ManagerEvent).Assembly.GetType(typeof(ManagerEvent).Namespace + "." + name + "Event", false, true);
            if (type == null || !typeof(ManagerEvent).IsAssignableFrom(type))
                return;
            var e = (ManagerEvent)Activator.CreateInstance(type);
            e.Source = this;
            e.DateReceived = DateTime.Now;
            e.Attributes = packet;
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanWrite || property.Name == nameof(ManagerEvent.Attributes))
                    continue;
                if (packet.TryGetValue(property.Name.ToLowerInvariant(), out var text)
                    || packet.TryGetValue(property.Name.ToLowerInvariant().Replace("txt", "-txt"), out text))
                {
                    try
                    {
                        property.SetValue(e, Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture));
                    }
                    catch (Exception)
                    {
                        // A field the PBX sent in another form keeps its default; Attributes holds the text.
                    }
                }
            }
            switch (e)
            {
                case QueueCallerJoinEvent join: QueueCallerJoin?.Invoke(this, join); break;
                case QueueCallerLeaveEvent leave: QueueCallerLeave?.Invoke(this, leave); break;
                case QueueCallerAbandonEvent abandon: QueueCallerAbandon?.Invoke(this, abandon); break;
                case NewExtenEvent newExten: NewExten?.Invoke(this, newExten); break;
                case HangupEvent hangup: Hangup?.Invoke(this, hangup); break;
            }
        }

        private void Disconnect()
        {
            _reading = false;
            try { _client?.Close(); } catch (Exception) { }
            _client = null;
        }
    }
}
