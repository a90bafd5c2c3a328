/*
 * Builds and consumes sync-protocol packets and keeps one client's sync state. Each static
 * Generate method puts an action code at Args[0] and the string form of an event-args object at
 * Args[1], then wraps them in a Packet. DataReceived does the reverse: it switches on the packet's
 * action, deserializes Args[1] into the matching event args, copies connection and part data onto
 * it, and awaits the matching event. MapAsync copies one Sync onto another.
 * SyncEntityChangeHistoryWaiter subscribes to a context's "created" event and finishes a task when
 * a matching entity arrives, or cancels itself after a timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using PacketParser.Entities.Synchronization;



namespace PacketParser.Entities
{
    /// <summary>
    /// Acts both as a Sync-to-Sync mapper and as the receiver that turns incoming sync packets into
    /// events.
    /// </summary>
    public class Sync :
        IItemAsyncMapper<Sync, Sync>,
        IReceiver
    {
        /// <summary>
        /// Created once when the type loads, so handlers attached to its events are shared by every
        /// caller that uses this instance.
        /// </summary>
        public static Sync SyncInstance { get; } = new Sync();
        /// <summary>The step of a part's sync a packet marks (the account tree's save marks its beginning).</summary>
        public enum PartTypeNum : short { BeginOfPart = 0 }
        [DefaultValue(LogLevel.Error)]
        public LogLevel MinLogLevel { get; set; } = LogLevel.Error;

        public Guid Token { get; set; }
        public long HashId { get; set; }

        public short DepId { get; set; }
        public int UserId { get; set; }
        public short UserAccId { get; set; }
        public long Lk { get; set; }
        public long Ime { get; set; }
        public Guid DbGuid { get; set; }
        public DateTime InsertTime { get; set; }
        private DateTime? _LastSync = null;
        /// <summary>
        /// The first read with no value set stores "now minus 1000 days" and returns it. Later
        /// reads return that stored value and do not move with the clock. For example, the first
        /// read gives a date 1000 days back, and the same date comes back on every read after it.
        /// </summary>
        public DateTime LastSync
        {
            get
            {
                if (_LastSync == null)
                    _LastSync = DateTime.Now.AddDays(-1000);
                return _LastSync.Value;
            }

            set
            {
                _LastSync = value;
            }
        }
        private SyncInformation _SyncInfo = new SyncInformation();
        /// <summary>
        /// Never returns null: after it is set to null, the next get allocates and keeps a fresh
        /// SyncInformation.
        /// </summary>
        public SyncInformation SyncInfo { get => _SyncInfo ??= new SyncInformation(); set => _SyncInfo = value; }
        public List<SyncLog> ListDets { get; set; }

        private ConcurrentDictionary<Guid, DateTime> _guids;
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public ConcurrentDictionary<Guid, DateTime> Guids => _guids ??= new();

        public byte[] HashData { get; set; }

        public bool IsSignalROnline { get; set; }

        public Guid CashierGuid { get; set; }

        public string WpIpAddress { get; set; }
        public string WpUri { get; set; }

        /// <summary>
        /// The source behind the token most recently handed out by GetToken. It is replaced on
        /// every call.
        /// </summary>
        CancellationTokenSource _token;

        #region Event Methods

        /// <summary>
        /// These handlers return Task, so DataReceived can await each one through RaiseEvent with
        /// the connection's cancellation token.
        /// </summary>
        public event Func<object, SyncDoneEventArgs, Task> OnSyncDone;
        public event Func<object, DeleteResponseEventArgs, Task> OnDeleteResponse;
        public event Func<object, SyncResetEventArgs, Task> OnSyncReset;
        public event Func<object, SyncResetDoneEventArgs, Task> OnSyncResetDone;
        public event Func<object, SyncDoneResponseEventArgs, Task> OnSyncDoneResponse;


        #endregion Event Methods

        #region GeneratePackets
        /// <summary>
        /// Builds a ResetDone packet with no payload, carrying only the part in its event args. On
        /// any exception it logs the error and returns null, so callers must check for null.
        /// </summary>
        public static Packet GenerateSyncResetDone(EntityPart syncPart)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<string> argList = new()
                {
                    ((short)SyncActions.StateChange).ToString(),
                };

                SyncResetDoneEventArgs eventArg = new() { SyncPart = syncPart };
                // The event args must be at index 1, because DataReceived deserializes Args[1].
                argList.Add(eventArg.ToString());

                var pack = new Packet(PacketType.Sync, (short)SyncActions.ResetDone, null,
                    argList.ToArray(), 0, 1, Guid.NewGuid());
                return pack;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// The payload is the whole Sync serialized to bytes, with the previous and next states in
        /// the args. A null sync throws inside the try, is logged, and yields a null packet rather
        /// than an exception.
        /// </summary>
        public static Packet GenerateConnectionStateChanged(Sync sync, EnConnectionState previous, EnConnectionState next)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (sync == null)
                    throw new ArgumentNullException(nameof(sync));

                List<string> argList = new()
                {
                    ((short)SyncActions.StateChange).ToString()
                };
                SyncStateChangedEventArgs eventArg = new() { PreviousState = previous, NextState = next };
                argList.Add(eventArg.ToString());

                return new Packet(PacketType.Sync, (short)SyncActions.StateChange, Json.ToBytesJson(sync),
                    argList.ToArray(), 0, 1, Guid.NewGuid());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// A fresh ReturnedSaveFuncInfo is passed in, so the packet reports success with that
        /// object's ErrorMessage as its message.
        /// </summary>
        public static Packet GenerateSyncDone(EntityPart syncPart, int partitionId) => GenerateSyncDone(syncPart, partitionId, new ReturnedSaveFuncInfo());
        /// <summary>
        /// Result is set to the inverse of result.HasError, and Message carries its error text.
        /// Each call gets a new reference id.
        /// </summary>
        public static Packet GenerateSyncDone(EntityPart syncPart, int partitionId, ReturnedSaveFuncInfo result)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo returnInfo = new();
            try
            {
                List<string> argList = new()
                {
                    ((short)SyncActions.Done).ToString(),
                };

                SyncDoneEventArgs eventArg = new() { Part = 0, TotalParts = 1, PacketReferenceId = Guid.NewGuid(), SyncPart = syncPart, PartitionId = partitionId, Message = result.ErrorMessage, Result = !result.HasError };
                argList.Add(eventArg.ToString());

                // This is only a debug label. For partition 3 it reads
                // "SyncDone:<part>/partitionId:3".
                var retVal = $"SyncDone:{syncPart}/partitionId:{partitionId}";
                var pack = new Packet(PacketType.Sync, (short)SyncActions.Done, null,
                    argList.ToArray(), 0, 1, Guid.NewGuid(), extraDataForDebug: retVal)
                {
                    DeliveryRequested = false,
                };
                return pack;
            }
            catch (Exception ex)
            {
                returnInfo.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Sends the part and partition inside SyncDoneEventArgs with an empty reference id. The
        /// receiving side reads Args[1] as DeleteResponseEventArgs. On failure it logs the error
        /// and returns null.
        /// </summary>
        public static Packet GenerateDeleteResponse(EntityPart syncPart, int partitionId)
        {
            using var monitor = new JaegerMonitor();
            try
            {

                List<string> argList = new()
                {
                    ((short)SyncActions.DeleteResponse).ToString(),
                };

                SyncDoneEventArgs eventArg = new() { Part = 0, TotalParts = 1, PacketReferenceId = Guid.Empty, SyncPart = syncPart, PartitionId = partitionId };
                argList.Add(eventArg.ToString());

                var pack = new Packet(PacketType.Sync, (short)SyncActions.DeleteResponse, null,
                    argList.ToArray(), 0, 1, Guid.NewGuid());
                return pack;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Unlike the null-returning builders, this one rethrows after logging, so callers see the
        /// failure. The reference id inside the event args is a separate Guid from the packet's own
        /// id.
        /// </summary>
        public static Packet GenerateSyncReset(EntityPart part, List<SyncResetItem> items)
        {
            using var monitor = new JaegerMonitor();
            try
            {

                Guid packRef = Guid.NewGuid();
                List<string> argList = new()
                {
                    ((short)SyncActions.Reset).ToString(),
                };

                SyncResetEventArgs eventArg = new() { Part = 0, TotalParts = 1, PacketReferenceId = packRef, EntityPart = part, SyncResetItems = items };
                argList.Add(eventArg.ToString());

                var pack = new Packet(PacketType.Sync, (short)SyncActions.Reset, null,
                    argList.ToArray(), 0, 1, Guid.NewGuid());
                return pack;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Wraps the given SyncInformation in the event args. Like GenerateSyncReset, it rethrows
        /// after logging instead of returning null.
        /// </summary>
        public static Packet GenerateSyncDoneResponse(SyncInformation Syncinfo)
        {
            using var monitor = new JaegerMonitor();
            try
            {

                Guid packRef = Guid.NewGuid();
                List<string> argList = new()
                {
                    ((short)SyncActions.SyncDoneResponse).ToString(),
                };

                SyncDoneResponseEventArgs eventArg = new()
                {
                    Part = 0,
                    TotalParts = 1,
                    PacketReferenceId = packRef,
                    SyncInfo = Syncinfo
                };
                argList.Add(eventArg.ToString());

                var retVal = $"SyncDoneResponse";
                var pack = new Packet(PacketType.Sync, (short)SyncActions.SyncDoneResponse, null,
                    argList.ToArray(), 0, 1, Guid.NewGuid(), extraDataForDebug: retVal)
                {
                    DeliveryRequested = false
                };

                return pack;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion GeneratePackets

        /// <summary>
        /// Casting a short to an enum never fails in C#. A value with no defined member comes back
        /// as its number, so an undefined 999 returns "999".
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                SyncActions a = (SyncActions)action;
                return a.ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Returns the display text for the action. If that lookup throws, it logs the error and
        /// returns text such as "Error(5)" for action 5.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                return ((SyncActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
        /// <summary>
        /// Each case returns early when its event has no subscribers, so nothing is deserialized
        /// for an unwatched action. Actions with no case are ignored.
        /// </summary>
        public async Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData Connection)
        {
            // A progress marker added to the error log: 100s mean Done, 200 Reset, 300 ResetDone,
            // 400 SyncDoneResponse and 500 DeleteResponse. A failure while deserializing a Done
            // packet logs "Line:101".
            var line = 1;
            using var monitor = new JaegerMonitor();
            try
            {
                switch ((SyncActions)pack.PacketActions)
                {
                    case SyncActions.Done:
                        line = 100;
                        if (OnSyncDone == null)
                            return;
                        line = 101;
                        // Args[1] holds the event args string that the Generate methods put at
                        // index 1.
                        var receivedSyncDone = Json.FromJson<SyncDoneEventArgs>(pack.Args[1]);
                        if (receivedSyncDone == null)
                            receivedSyncDone = new();
                        line = 102;
                        receivedSyncDone.ConnectionUniqueId = ConnectionUniqueId;
                        line = 103;
                        receivedSyncDone.Connection = Connection;
                        // Part, total parts and reference id are overwritten with the packet's own
                        // values, so the handler sees the packet's values and not the ones
                        // serialized in the args.
                        receivedSyncDone.Part = pack.Part;
                        receivedSyncDone.TotalParts = pack.TotalParts;
                        receivedSyncDone.PacketReferenceId = pack.PacketReferenceId;
                        await OnSyncDone.RaiseEvent(this, receivedSyncDone, Connection.cancellationToken).ConfigureAwait(false);
                        break;
                    case SyncActions.Reset:
                        line = 200;
                        if (OnSyncReset == null)
                            return;
                        var receivedSyncReset = Json.FromJson<SyncResetEventArgs>(pack.Args[1]);
                        receivedSyncReset.ConnectionUniqueId = ConnectionUniqueId;
                        receivedSyncReset.Connection = Connection;
                        receivedSyncReset.Part = pack.Part;
                        receivedSyncReset.TotalParts = pack.TotalParts;
                        receivedSyncReset.PacketReferenceId = pack.PacketReferenceId;
                        await OnSyncReset.RaiseEvent(this, receivedSyncReset, Connection.cancellationToken).ConfigureAwait(false);
                        break;

                    case SyncActions.ResetDone:
                        line = 300;
                        if (OnSyncResetDone == null)
                            return;
                        var receivedSyncResetDone = Json.FromJson<SyncResetDoneEventArgs>(pack.Args[1]);
                        receivedSyncResetDone.ConnectionUniqueId = ConnectionUniqueId;
                        receivedSyncResetDone.Connection = Connection;
                        receivedSyncResetDone.TotalParts = pack.TotalParts;
                        receivedSyncResetDone.PacketReferenceId = pack.PacketReferenceId;
                        receivedSyncResetDone.Part = pack.Part;
                        await OnSyncResetDone.RaiseEvent(this, receivedSyncResetDone, Connection.cancellationToken).ConfigureAwait(false);
                        break;

                    case SyncActions.SyncDoneResponse:
                        line = 400;
                        var receivedSyncDoneResponse = Json.FromJson<SyncDoneResponseEventArgs>(pack.Args[1]);
                        receivedSyncDoneResponse.ConnectionUniqueId = ConnectionUniqueId;
                        receivedSyncDoneResponse.Connection = Connection;
                        receivedSyncDoneResponse.Part = pack.Part;
                        receivedSyncDoneResponse.TotalParts = pack.TotalParts;
                        receivedSyncDoneResponse.PacketReferenceId = pack.PacketReferenceId;
                        await OnSyncDoneResponse.RaiseEvent(this, receivedSyncDoneResponse, Connection.cancellationToken).ConfigureAwait(false);
                        break;

                    case SyncActions.DeleteResponse:
                        line = 500;
                        if (OnDeleteResponse == null)
                            return;
                        // For delete responses only the connection fields are filled in; the part
                        // data stays as deserialized.
                        var receivedDeleteResponse = Json.FromJson<DeleteResponseEventArgs>(pack.Args[1]) ?? new DeleteResponseEventArgs();
                        receivedDeleteResponse.ConnectionUniqueId = ConnectionUniqueId;
                        receivedDeleteResponse.Connection = Connection;
                        await OnDeleteResponse.RaiseEvent(this, receivedDeleteResponse, Connection.cancellationToken).ConfigureAwait(false);
                        break;

                    default:
                        break;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
            }
        }

        /// <summary>
        /// A null source returns null. Only the local variable is cleared; the caller's destination
        /// object is left untouched. A null destination with a non-null source throws inside the
        /// try; the error is logged and null is returned.
        /// </summary>
        public async Task<Sync> MapAsync(string contextGuid, Sync source, Sync destination, string tranName = "", CancellationToken token = default)
        {
            try
            {
                //اگر ورودی نال بود
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination.Token = source.Token;
                destination.HashId = source.HashId;
                destination.DepId = source.DepId;
                destination.UserId = source.UserId;
                // UserAccId, WpIpAddress, WpUri, ListDets, Guids and MinLogLevel are not copied,
                // so the destination keeps its own values for them.
                destination.CashierGuid = source.CashierGuid;
                destination.Lk = source.Lk;
                destination.Ime = source.Ime;
                destination.DbGuid = source.DbGuid;
                destination.InsertTime = source.InsertTime;
                destination.LastSync = source.LastSync;
                // ToArray makes a new array, so the two objects do not share one hash buffer.
                destination.HashData = source.HashData?.ToArray();
                destination.IsSignalROnline = source.IsSignalROnline;

                if (source.SyncInfo != null)
                {
                    destination.SyncInfo ??= new SyncInformation();
                    // This instance's SyncInfo serves as the mapper object that writes
                    // source.SyncInfo into destination.SyncInfo.
                    await SyncInfo.MapAsync(contextGuid, source.SyncInfo, destination.SyncInfo, tranName).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            // After an exception the destination is returned with whatever fields were copied
            // before the failure.
            return destination;
        }

        public Task<List<Sync>> MapListAsync(string contextGuid, IEnumerable<Sync> source, List<Sync> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Each element is mapped with this instance as the mapper. The token parameter is not
            // forwarded.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        internal void Dispose()
        {
        }

        /// <summary>
        /// Cancels the previous source before creating a new one, so only the newest token stays
        /// live and work holding an older token is asked to stop. If this fails, it returns
        /// default, a token that can never be cancelled.
        /// </summary>
        public CancellationToken GetToken()
        {
            try
            {
                _token?.Cancel();//generate new token to cancel last task wil existed task!
                _token = new CancellationTokenSource();
                return _token.Token;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

                return default;
            }
        }
    }

    /// <summary>
    /// Construct it first, since subscribing happens in the constructor, then await
    /// WaitForCreateWebEntity. The waiter completes only for a created record whose guid and entity
    /// type both match.
    /// </summary>
    public class SyncEntityChangeHistoryWaiter : INpDisposable
    {
        public Guid EntityGuid { get; private set; } = Guid.Empty;

        private int Timeout { get; set; }
        private CancellationToken Token { get; set; }
        public EntityPart EntityType { get; private set; }
        private WebContextHolder Instance { get; set; }

        /// <summary>
        /// Completed once, either with a result by the event handler or as cancelled by Dispose.
        /// Both use TrySet, so whichever comes first wins.
        /// </summary>
        private TaskCompletionSource<WebSyncEntityChangeHistory> Waiter { get; set; }

        private bool _isDisposed;
        public bool IsDisposed => _isDisposed;



        /// <summary>
        /// Subscribes before starting the auto-dispose timer, so records created right after
        /// construction are caught. The default timeout of 100000 ms is 100 seconds. Exceptions are
        /// logged and leave a partly built waiter.
        /// </summary>
        public SyncEntityChangeHistoryWaiter(WebContextHolder context, EntityPart entityType, Guid entityGuid, CancellationToken token, int timeOutMiliSeconds = 100000)
        {
            try
            {
                Waiter = new TaskCompletionSource<WebSyncEntityChangeHistory>();
                Timeout = timeOutMiliSeconds;
                Token = token;
                Instance = context;
                EntityGuid = entityGuid;
                EntityType = entityType;
                Instance.SyncEntityChangeHistory.OnCreated += SyncEntityChangeHistory_OnCreated;
                SafeTask.Run(() => AutoDisposeAsync(Timeout));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Disposes only when the delay finishes before a result arrives. If a result arrives
        /// first, nothing is disposed here, and the subscription remains until Dispose is called.
        /// </summary>
        private async Task AutoDisposeAsync(int timeout)
        {
            try
            {
                var timeOutTask = Task.Delay(timeout);
                if (await Task.WhenAny(Waiter.Task, timeOutTask).ConfigureAwait(false) == timeOutTask)
                {
                    Dispose();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                Dispose();
            }
        }

        /// <summary>
        /// Runs its own delay, separate from the auto-dispose timer. A timeout, a cancelled token
        /// or a prior Dispose all give an error result with a null value instead of throwing. With
        /// the default timeout the message says "after 100000(ms)".
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebSyncEntityChangeHistory>> WaitForCreateWebEntity(string description = "")
        {
            ReturnedSaveFuncInfoWithValue<WebSyncEntityChangeHistory> ret = new();

            try
            {
                // Task.Delay with a cancelled token completes as cancelled and can win the race.
                // The IsCanceled check catches the case where Dispose cancelled the waiter first
                // and WhenAny returned the waiter's own task.
                if (await Task.WhenAny(Task.Delay(Timeout, Token), Waiter.Task).ConfigureAwait(false) != Waiter.Task || Waiter.Task.IsCanceled)
                {
                    var errMsg = $"waiter timedOut or token Canceled after {Timeout}(ms)\r\n" + "Description:" + description;
                    ret.AddError(errMsg);
                    ret.value = null;
                    WebErrorLog.Instance.Warning(errMsg);
                }
                else
                {

                    // If the waiter was disposed first, its task is cancelled and the timeout
                    // error above is returned instead, so this await only sees a result.
                    ret.value = await Waiter.Task.ConfigureAwait(false);
                }

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Other failures are logged and recorded in the returned info rather than thrown.
                ret.AddReturnedValue(ex);
            }


            return ret;
        }

        /// <summary>
        /// Ignores records for other entities. Because it uses TrySetResult, duplicates or records
        /// arriving after cancellation change nothing.
        /// </summary>
        private Task SyncEntityChangeHistory_OnCreated(object sender, WebSyncEntityChangeHistory e)
        {
            try
            {
                //if Create of Awaiting SyncEntityChangeHistoryOccured then set TaskCompletionSource
                if (e.EntityGuid == EntityGuid && EntityType == e.EntityType)
                {
                    Waiter.TrySetResult(e);
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }





        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// A second call returns at once. The first call cancels the pending wait, detaches the
        /// handler so the context stops calling into this object, and drops the context reference.
        /// </summary>
        public void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // If a result was already set, it stays; TrySetCanceled then has no effect.
                Waiter.TrySetCanceled(Token);

                if (Instance?.SyncEntityChangeHistory != null)
                    Instance.SyncEntityChangeHistory.OnCreated -= SyncEntityChangeHistory_OnCreated;

                Instance = null;


            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
