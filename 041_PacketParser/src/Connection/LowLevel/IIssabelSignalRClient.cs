/*
 * Declares the client for the call centre's relay hub, bound to one context. The hub pushes four
 * kinds of data, each raised as an async event: queue joins, agent assignments, abandoned calls
 * and the AsterNet settings. Callers use its methods to save or fetch those settings, to place
 * internal or outgoing calls, and to save a calling log.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;

namespace PacketParser.Connection.LowLevel
{
    /// <summary>
    /// The client of the call centre's (IssabelCore) relay hub for one context.
    /// </summary>
    public interface IIssabelSignalRClient : INpAsyncDisposable
    {
        string ContextGuid { get; }
        IReadOnlyList<SolvereneCallCenterBase> AsternetList { get; }
        /// <summary>
        /// Handlers return a Task so that the raiser can await them. Invoking a multicast Func
        /// directly returns only the last handler's task, so the raiser must walk the invocation
        /// list to await every handler.
        /// </summary>
        event Func<object, QueueAssingedToAgentEventArgs, Task> OnQueueAssingedToAgent;
        event Func<object, QueueAbandonEventArgs, Task> OnQueueAbandon;
        event Func<object, List<SolvereneCallCenterBase>, Task> OnAsterNetConfigs;
        event Func<object, QueueJoinEventArgs, Task> OnQueueJoinToAgent;
        Task<ReturnedSaveFuncInfo> SetCallCenterSettings(List<SolvereneCallCenterBase> loginInfo, CancellationToken token = default);
        Task<ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>>> GetCallCenterSettings(CancellationToken token = default);
        Task<ReturnedSaveFuncInfo> MakeInternalCall(MakeInternalCallEventArgs callInfo, CancellationToken token = default);
        Task<ReturnedSaveFuncInfo> MakeOutGoinglCall(MakeOutGoingCallEventArgs callInfo, CancellationToken token = default);
        Task<ReturnedSaveFuncInfo> SetSaveResponseAsync(WebCallingLog callingLog);
    }
}
