/*
 * Async-disposable SignalR client for call-center work. It logs in, fetches call-center settings,
 * places internal and outgoing calls, and raises an event carrying a WebCallingLog for each
 * notification.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Issabel;
using PacketParser.EventArgs.Crm.CallCenter;

namespace PacketParser.Connection.LowLevel
{
    public interface IReportSignalRClient:INpAsyncDisposable
    {

        event System.Func<WebCallingLog, Task> OnNotifToClient;
        Task<ReturnedSaveFuncInfo> LoginAsync();
        Task<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<SolvereneCallCenterBase>>> GetCallCenterSetting(CancellationToken token = default(CancellationToken));
        /// <summary>
        /// Token parameters default to none, so callers may omit them.
        /// </summary>
        Task<ReturnedSaveFuncInfo> MakeInternalCall(MakeInternalCallEventArgs callInfo1, CancellationToken token = default(CancellationToken));
        Task<ReturnedSaveFuncInfo> MakeOutGoinglCall(MakeOutGoingCallEventArgs callInfo, CancellationToken token = default(CancellationToken));
    }
}
