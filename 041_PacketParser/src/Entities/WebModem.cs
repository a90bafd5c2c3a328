/*
 * Turns incoming Modem packets into typed events for subscribers. DataReceived reads the packet's
 * action as a ModemActions value, builds ConnectionEventArgs of the matching argument type, stamps
 * each carried item with whether it came over TCP, and awaits that one event with the connection's
 * cancellation token. Dispose sets IsDisposed and clears every handler; after that, DataReceived
 * throws instead of raising anything. The two name methods turn an action number into display text
 * or the enum's own name.
 */
using PacketParser.Entities.CRM;
using PacketParser.EventArgs;
using System;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// Receiver of the Modem packets: the events of a caller-id modem (rings, numbers, hook changes
    /// and device state) that another modem program sends on, raised here as one event each.
    /// </summary>
    public class WebModem : IDisposable
    {
        /// <summary>
        /// Set only by Dispose and checked at the top of DataReceived, so it is the single gate
        /// against use after disposal.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #region Events

        public event Func<object, ConnectionEventArgs<HookOnEventArgument>, Task> HookOnEvent;
        public event Func<object, ConnectionEventArgs<HookOffEventArgument>, Task> HookOffEvent;
        public event Func<object, ConnectionEventArgs<RingEventArgument>, Task> RingEvent;
        public event Func<object, ConnectionEventArgs<DialedEventArgumen>, Task> DialedEvent;
        /// <summary>
        /// DeviceConnecEvent and DeviceDisconnectEvent share OtherEventArgumant, so a handler
        /// attached to both can tell them apart only by which event fired.
        /// </summary>
        public event Func<object, ConnectionEventArgs<OtherEventArgumant>, Task> DeviceConnecEvent;
        public event Func<object, ConnectionEventArgs<OtherEventArgumant>, Task> DeviceDisconnectEvent;
        public event Func<object, ConnectionEventArgs<NumberEventArgument>, Task> NumberEvent;
        public event Func<object, ConnectionEventArgs<MissedCallEventArgument>, Task> MissEvent;
        public event Func<object, ConnectionEventArgs<AnswerEventArgument>, Task> AnswerEvent;
        public event Func<object, ConnectionEventArgs<LineDisconnectEventArgs>, Task> LineDisEvent;

        #endregion Events

        public string GetPacketActionName(short action)
        {
            try
            {
                // Any exception from the display lookup is logged and becomes text such as
                // "Error(12)" for action 12, so callers always get a string back.
                return ((ModemActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // A number with no matching member does not throw here: the cast keeps the value
                // and ToString gives it as digits, e.g. 99 gives "99".
                return ((ModemActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Raises the event of the packet's action with the events it carries; isTcpEvent marks
        /// each of them as received over TCP.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection, bool isTcpEvent)
        {
            // The check sits outside the try, so ObjectDisposedException reaches the caller
            // instead of being logged and swallowed below.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // A null connection gives the default token, which never cancels, so events can
                // still be raised without connection data.
                var token = connection?.cancellationToken ?? default;
                // An action number that matches no case falls through the switch, and no event is
                // raised.
                switch ((ModemActions)pack.PacketActions)
                {
                    case ModemActions.HookOn:
                        var hookOn = new ConnectionEventArgs<HookOnEventArgument>(pack, connectionUniqueId, connection);
                        // The list and each entry are null-checked, and the flag is set before
                        // raising, so every handler already sees IsTcpEvent.
                        hookOn.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(HookOnEvent, this, hookOn, token);
                        break;
                    case ModemActions.HookOff:
                        var hookOff = new ConnectionEventArgs<HookOffEventArgument>(pack, connectionUniqueId, connection);
                        hookOff.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(HookOffEvent, this, hookOff, token);
                        break;
                    case ModemActions.Ring:
                        var ring = new ConnectionEventArgs<RingEventArgument>(pack, connectionUniqueId, connection);
                        ring.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(RingEvent, this, ring, token);
                        break;
                    case ModemActions.Dialed:
                        var dialed = new ConnectionEventArgs<DialedEventArgumen>(pack, connectionUniqueId, connection);
                        dialed.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(DialedEvent, this, dialed, token);
                        break;
                    case ModemActions.DeviceConnect:
                        var connect = new ConnectionEventArgs<OtherEventArgumant>(pack, connectionUniqueId, connection);
                        connect.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(DeviceConnecEvent, this, connect, token);
                        break;
                    // Builds the same argument type as DeviceConnect; only the event chosen here
                    // marks it as a disconnect.
                    case ModemActions.DeviceDisconnect:
                        var disconnect = new ConnectionEventArgs<OtherEventArgumant>(pack, connectionUniqueId, connection);
                        disconnect.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(DeviceDisconnectEvent, this, disconnect, token);
                        break;
                    case ModemActions.Number:
                        var number = new ConnectionEventArgs<NumberEventArgument>(pack, connectionUniqueId, connection);
                        number.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(NumberEvent, this, number, token);
                        break;
                    case ModemActions.Missed:
                        var missed = new ConnectionEventArgs<MissedCallEventArgument>(pack, connectionUniqueId, connection);
                        missed.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(MissEvent, this, missed, token);
                        break;
                    case ModemActions.Answer:
                        var answer = new ConnectionEventArgs<AnswerEventArgument>(pack, connectionUniqueId, connection);
                        answer.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(AnswerEvent, this, answer, token);
                        break;
                    case ModemActions.LineDisconnect:
                        var lineDis = new ConnectionEventArgs<LineDisconnectEventArgs>(pack, connectionUniqueId, connection);
                        lineDis.ConnectionData?.ForEach(e => { if (e != null) e.IsTcpEvent = isTcpEvent; });
                        await Utilities.RaiseEvent(LineDisEvent, this, lineDis, token);
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the caller sees it. Any other exception, including
                // one from a handler, is only logged, and the call then completes normally.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Drops every event handler, so a disposed receiver keeps no subscriber alive.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                return;
            // The flag is set before the handlers are cleared, and the early return above makes a
            // second Dispose call do nothing.
            IsDisposed = true;
            // Clearing each event drops this object's references to its subscribers, so they are
            // not kept alive through a disposed receiver.
            HookOnEvent = null;
            HookOffEvent = null;
            RingEvent = null;
            DialedEvent = null;
            DeviceConnecEvent = null;
            DeviceDisconnectEvent = null;
            NumberEvent = null;
            MissEvent = null;
            AnswerEvent = null;
            LineDisEvent = null;
        }
    }
}
