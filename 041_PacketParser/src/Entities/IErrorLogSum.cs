using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One grouped error: every occurrence with the same hash (HashAll) of the same department,
    /// with how often and since when it happened, its state and priority, and, when asked for, its
    /// occurrences and the history of its state.
    /// </summary>
    public interface IErrorLogSum
    {
        Guid Guid { get; set; }
        short DepId { get; set; }
        int HashAll { get; set; }
        ENSource Source { get; set; }
        string Version { get; set; }
        string ClassName { get; set; }
        string FuncName { get; set; }
        short Status { get; set; }
        string ExceptionType { get; set; }
        string ExceptionMessage { get; set; }
        string Description { get; set; }
        int Count { get; set; }
        DateTime FirstLogTime { get; set; }
        Priority Priority { get; set; }
        List<WebErrorLog> Errors { get; set; }
        List<WebErrorStateChanges> StateChanges { get; set; }
    }
}
