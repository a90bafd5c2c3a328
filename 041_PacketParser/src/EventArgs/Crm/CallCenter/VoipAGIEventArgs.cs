/*
 * Call-center requests and events, carried as plain property bags with no logic of their own. A
 * base type holds the call's Uuid and the call center's IP and port. Derived types add the caller
 * and callee numbers for outgoing and internal calls, or queue name, number, customer number and
 * date for join, abandon and agent-assignment events.
 */
using System;

namespace PacketParser.EventArgs.Crm.CallCenter
{
    public class BaseCallEventArgs
    {
        public string Uuid { get; set; }

        public string CallCenterIp { get; set; }

        public int CallCenterPort { get; set; }
    }

    public class MakeOutGoingCallEventArgs : BaseCallEventArgs
    {
        /// <summary>
        /// شماره داخلی
        /// </summary>
        public string Caller { get; set; }
        /// <summary>
        /// شماره ای که با تلفن داخلی تماس گرفته می شود
        /// </summary>
        public string CallTo { get; set; }

        /// <summary>
        /// Outgoing calls default to the "from-internal" context and priority "1", both kept as
        /// strings, so a caller that sets neither sends these values.
        /// </summary>
        public string Context { get; set; } = "from-internal";

        public string Priority { get; set; } = "1";
    }

    public class MakeInternalCallEventArgs : BaseCallEventArgs
    {
        /// <summary>
        /// شماره داخلی فرستنده
        /// </summary>
        public string Caller { get; set; }
        /// <summary>
        /// شماره داخلی مخاطب
        /// </summary>
        public string CallTo { get; set; }

        /// <summary>
        /// Internal calls default to the "default" context instead; otherwise the two call request
        /// types have the same shape.
        /// </summary>
        public string Context { get; set; } = "default";

        public string Priority { get; set; } = "1";
    }

    public class QueueJoinEventArgs : BaseCallEventArgs
    {
        public string QueeName { get; set; }

        public string QueeNumber { get; set; }

        public string CustomerNumber { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Position is an int here and in the abandon event, but a string in the agent-assigned
        /// event, so code that copies between them must convert it.
        /// </summary>
        public int Position { get; set; }

        public int Count { get; set; }
    }

    public class QueueAbandonEventArgs : BaseCallEventArgs
    {
        public string QueeName { get; set; }

        public string QueeNumber { get; set; }

        public string CustomerNumber { get; set; }

        public DateTime Date { get; set; }

        public int Position { get; set; }

        /// <summary>
        /// HoldTime is a plain int with no unit fixed by this type.
        /// </summary>
        public int HoldTime { get; set; }
    }

    public class QueueAssingedToAgentEventArgs : BaseCallEventArgs
    {
        public string AgentName { get; set; }

        public string AgentNumber { get; set; }

        public string QueeName { get; set; }

        public string QueeNumber { get; set; }

        public string CustomerNumber { get; set; }

        public DateTime Date { get; set; }

        public string Position { get; set; }
    }
}
