// Stand-in for AsterNET's manager events (AsterNET is not served): the event classes IssabelCore
// names, with the properties it reads. ManagerConnection fills them from the AMI packet whose Event
// field names the class ("Newexten" gives NewExtenEvent); Attributes holds every field of the
// packet, keys in lower case.
using System;
using System.Collections.Generic;

namespace AsterNET.NetStandard.Manager.Event
{
    public class ManagerEvent : EventArgs
    {
        public ManagerEvent() { }

        public ManagerEvent(ManagerConnection source)
        {
            Source = source;
        }

        public object Source { get; set; }
        public DateTime DateReceived { get; set; }
        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
        public string Channel { get; set; }
        public string UniqueId { get; set; }
        public string LinkedId { get; set; }
    }

    public class HangupEvent : ManagerEvent
    {
        public int Cause { get; set; }
        public string CauseTxt { get; set; }
    }

    public class NewExtenEvent : ManagerEvent
    {
        public string Context { get; set; }
    }

    public class QueueCallerJoinEvent : ManagerEvent
    {
        public string Queue { get; set; }
        public string Position { get; set; }
        public int Count { get; set; }
    }

    public class QueueCallerLeaveEvent : ManagerEvent
    {
        public string Queue { get; set; }
        public string Position { get; set; }
        public int Count { get; set; }
    }

    public class QueueCallerAbandonEvent : ManagerEvent
    {
        public string Queue { get; set; }
        public int Position { get; set; }
        public int HoldTime { get; set; }
    }

    public class UserEvent : ManagerEvent
    {
        public UserEvent(ManagerConnection source) : base(source) { }
    }

    public class AgentConnectEvent : ManagerEvent { }
    public class AgentCalledEvent : ManagerEvent { }
    public class ConnectionStateEvent : ManagerEvent { }
    public class NewStateEvent : ManagerEvent { }
    public class NewChannelEvent : ManagerEvent { }
    public class NewCallerIdEvent : ManagerEvent { }
    public class ReloadEvent : ManagerEvent { }
    public class LinkEvent : ManagerEvent { }
    public class ExtensionStatusEvent : ManagerEvent { }
    public class DialEvent : ManagerEvent { }
    public class PeerStatusEvent : ManagerEvent { }
}
