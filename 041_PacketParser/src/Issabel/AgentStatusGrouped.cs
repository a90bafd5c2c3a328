using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace PacketParser.Issabel
{
    /// <summary>
    /// Call counts of every agent over a period, as the calling log reads them and the call-centre
    /// hub sends them on ("AgentsStatus").
    /// </summary>
    public class AgentStatusGrouped
    {
        public DateTime LastUpdate { get; set; }
        public List<AgentStatus> Agents { get; set; } = new List<AgentStatus>();
    }

    /// <summary>
    /// One agent (cashier): first and last call of the period, the status of the last call, and
    /// its call counts by outcome.
    /// </summary>
    public class AgentStatus
    {
        public Guid CashierGuid { get; set; }
        public string Name { get; set; }
        public DateTime? FirstCall { get; set; }
        public DateTime? LastCall { get; set; }
        public EnAgentStatus CurrentStatus { get; set; }
        public int MissedCallCallCount { get; set; }
        public int DndCallCallCount { get; set; }
        public int AnsweredCallCallCount { get; set; }
        public long TotalCallSeconds { get; set; }
    }
}
