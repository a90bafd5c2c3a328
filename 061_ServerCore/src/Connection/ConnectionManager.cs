/*
 * Keeps the in-memory registry of live client connections and decides whether a login is accepted.
 * Each registered connection is indexed twice: by its unique id in Guid2ConnectionData, and per
 * department id inside a ConnectionDataAggregator in DepId2ConnectionInfo. HandleConnection and
 * HandleAnotherServerConnectionAsync add to the aggregator first and then to the id map, and
 * UnHandleConnection removes in the same order. HandleConnection first removes any connection of
 * the same department with the same device hash id, so a reconnecting client replaces its old
 * entry. ProcessLoginAsync checks user, department and device data in a fixed order and returns a
 * LoginExtention whose status names the first check that failed. Most public methods catch their
 * own exceptions, log them through WebErrorLog and return null, false or nothing.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TaxService;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Connection
{
    public class ConnectionManager : IConnectionManager
    {
        /// <summary>
        /// Forwards to the public string overload, so callers through IConnectionManager get the
        /// same lookup with the ClsConnectionData result typed as ConnectionData.
        /// </summary>
        ConnectionData IConnectionManager.GetConnection(string connectionUniqueId)
        {
            return GetConnection(connectionUniqueId);
        }

        /// <summary>
        /// Index from a connection's unique id to its data. Entries are added only after the
        /// department aggregator has taken the connection and removed only after the aggregator
        /// dropped it, so between those two steps a lookup here can miss a connection the
        /// aggregator already holds.
        /// </summary>
        private ConcurrentDictionary<string, ClsConnectionData> Guid2ConnectionData = new ConcurrentDictionary<string, ClsConnectionData>();
        /// <summary>
        /// Per-department index. Each ConnectionDataAggregator holds that department's connections
        /// and answers the id, source and hash-id queries used by GetGuids, IsOnline and
        /// GetConnection(short, int).
        /// </summary>
        private ConcurrentDictionary<short, ConnectionDataAggregator> DepId2ConnectionInfo = new ConcurrentDictionary<short, ConnectionDataAggregator>();


        #region Properties

        /// <summary>
        /// Shared instance, created once when the type is first used. Other instances can still be
        /// constructed, and each would hold its own separate, empty indexes.
        /// </summary>
        public static ConnectionManager Instance { get; } = new ConnectionManager();

        #endregion

        #region Methods

        #region GetConnection

        public ClsConnectionData GetConnection(string connectionUniqueId)
        {
            // Progress marker written into the error log, so a failure can be placed before or
            // after the dictionary read.
            int line = 0;
            try
            {
                if (string.IsNullOrEmpty(connectionUniqueId))
                {
                    return null;
                }
                // Recreates the map if the field was ever set to null, so the read below cannot
                // fail on a null field. A recreated map starts empty.
                if (Guid2ConnectionData == null) Guid2ConnectionData = new ConcurrentDictionary<string, ClsConnectionData>();
                line = 1;
                // A missing id leaves d at its default, null, which is returned unchanged.
                Guid2ConnectionData.TryGetValue(connectionUniqueId, out ClsConnectionData d);
                line = 2;
                return d;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"GetConnection(string conneGuid)//Line:{line}");
                return null;
            }
        }
        /// <summary>
        /// Returns the first connection of the department whose Source matches. An unknown
        /// department gives null through GetConnectionsData and the null-conditional call, and no
        /// matching source gives null from FirstOrDefault.
        /// </summary>
        public ClsConnectionData GetConnectionsData(short depId, ENSource enSource)
        {
            using (new JaegerMonitor("GetConnectionsData"))
            {
                try
                {
                    return GetConnectionsData(depId)?.FirstOrDefault(w => w?.Source == enSource);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    return null;
                }
            }

        }

        /// <summary>
        /// Two-step lookup. The department aggregator maps the hash id to connection ids, the first
        /// id is taken and then resolved through Guid2ConnectionData. A connection that is already
        /// in the aggregator but not yet in the id map is therefore reported as null.
        /// </summary>
        public ClsConnectionData GetConnection(short DepId, int HashId)
        {
            int line = 0;
            try
            {
                line = 1;
                string Guid = GetGuids(DepId, HashId)?.FirstOrDefault();
                line = 2;
                if (Guid == null)
                {
                    return null;
                }
                line = 3;
                return GetConnection(Guid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"GetConnection(short DepId, int HashId)//Line:{line}");
                return null;
            }
        }


        /// <summary>
        /// Reads the aggregator directly and returns the first connection with AccountingDesktop as
        /// Source, without the ToList copy that GetConnectionsData makes. An unknown department or
        /// no match gives null.
        /// </summary>
        public ClsConnectionData GetAccountingConnection(short DepId)
        {

            using (new JaegerMonitor("GetAccountingConnection"))
            {
                try
                {
                    return DepId2ConnectionInfo.TryGetValue(DepId, out ConnectionDataAggregator value) ? value?.Connections?.Where(p => p?.Source == ENSource.AccountingDesktop)?.FirstOrDefault() : default;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Same lookup as GetAccountingConnection, but for the Attendance source.
        /// </summary>
        public ClsConnectionData GetAttendanceConnection(short DepId)
        {
            using (new JaegerMonitor("GetAttendanceConnection"))
            {
                try
                {
                    return DepId2ConnectionInfo.TryGetValue(DepId, out ConnectionDataAggregator value) ? value?.Connections?.Where(p => p?.Source == ENSource.Attendance)?.FirstOrDefault() : default;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
            }
        }
        #endregion


        /// <summary>
        /// Drops every connection whose context Guid equals the given server connection id. The
        /// connections are disposed in parallel, and the method waits until all Dispose calls have
        /// finished.
        /// </summary>
        public async Task UnhandleAnotherServerAllConnectionsAsync(string ServerConnectionId)
        {
            int line = 0;
            try
            {
                line = 1;
                // Where is lazy: the filter runs once for Any and again for ToList. Only the
                // ToList snapshot is disposed, so a connection added between the two passes can be
                // included.
                var IEconnections = Guid2ConnectionData.Values
                    ?.Where(p => p.Context.Guid == ServerConnectionId);

                line = 2;
                if (IEconnections != null && IEconnections.Any())
                {
                    line = 3;
                    List<Task> tasks = new List<Task>();
                    line = 4;
                    foreach (var connection in IEconnections?.ToList())
                    {
                        line = 5;
                        // Each Dispose runs on the thread pool. The foreach variable is a fresh
                        // binding on each iteration, so each lambda captures its own connection.
                        tasks.Add(Task.Run(() => { connection?.Dispose(nameof(UnhandleAnotherServerAllConnectionsAsync)); }));
                        line = 6;
                    }
                    line = 7;
                    // If any Dispose throws, WhenAll faults and the await rethrows one of the
                    // exceptions, which the catch below logs. The other disposals still run to
                    // completion.
                    await Task.WhenAll(tasks);
                }
                line = 10;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"line:{line}");
            }
        }

        /// <summary>
        /// Flattens every department's connections into one new list and skips departments whose
        /// Connections is null. Any failure is logged and returned as null rather than as a partial
        /// list.
        /// </summary>
        public List<ClsConnectionData> GetAllConnectionsData()
        {
            try
            {
                if (DepId2ConnectionInfo == null) { throw new Exception("DepId2ConnectionInfo is null"); }
                // Values on a ConcurrentDictionary is a snapshot, so departments added while the
                // loop runs are not visited.
                var cdValues = DepId2ConnectionInfo.Values;
                var result = new List<ClsConnectionData>();
                if (cdValues == null) { throw new Exception("ConnectionDataAggregator is null"); }
                foreach (var connAggregate in cdValues)
                {
                    if (connAggregate.Connections != null)
                    { result.AddRange(connAggregate.Connections); }
                }
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Finds one connection by its unique id and disposes it, passing a marker string as the
        /// reason. An unknown id returns at once. The body has no await, so it completes
        /// synchronously.
        /// </summary>
        public async Task UnHandleAnotherServerConnectionAsync(string ServerConnectionId, string connectionUniqueId)
        {
            var connection = GetConnection(connectionUniqueId);
            if (connection == null) { return; }

            connection?.Dispose("****UnHandleAnotherServerConnectionAsync");
        }

        /// <summary>
        /// Registers a connection reported by another server, keyed by connection.Guid, and builds
        /// its ClsConnectionData from the user stored for connection.UserId.
        /// </summary>
        public async Task HandleAnotherServerConnectionAsync(
            string connectionUniqueId,
            ConnectionData connection,
            ITaxConnectionManager taxManager)
        {
            try
            {

                #region Check if handled

                // SamaneServer connections are never mirrored. An id that is already in the map is
                // left untouched, so a repeated report made after registration changes nothing.
                if (connection.Source == ENSource.SamaneServer) { return; }

                ClsConnectionData con = GetConnection(connection.Guid);
                if (con != null)
                {
                    return;
                }

                #endregion


                // Waits for the data layer to be initialised. maxDelay goes from 100 to 99 on the
                // first pass, so at most 99 one-second delays happen before the 100th pass reaches
                // 0. At that point the problem is logged and the connection is not registered.
                int maxDelay = 100;
                while (Server.Core.Assistance.Initializer.Dal == null)
                {
                    maxDelay--;
                    if (maxDelay <= 0)
                    {
                        WebErrorLog.Instance.StartLog("Server.Core.Assistance.Initializer.Dal is null after 100 seconds!");
                        return;
                    }
                    await Task.Delay(1000);
                }
                WebUser user = await Server.Core.Assistance.Initializer.Dal.User.LoadDataAsync(connection.UserId);
                var NewCon = await ClsConnectionData.GetConnectionAsync(connection, user, taxManager);


                // Swaps the incoming context for the WebContextHolder that GetWebContextHolder
                // returns for the same context Guid. This runs after NewCon has already been built
                // from the connection.
                connection.Context = WebContextHolder.GetWebContextHolder(connection.Context.Guid);

                DepId2ConnectionInfo.TryGetValue(connection.DepId, out ConnectionDataAggregator conAgg);
                // Creates the department aggregator on first use; concurrent registrations all get
                // the one stored under the key.
                if (conAgg == null)
                {
                    conAgg = DepId2ConnectionInfo.GetOrAdd(connection.DepId, _ => new ConnectionDataAggregator());
                }
                // Aggregator first, then the id map. TryAdd returns false instead of overwriting
                // when the id is already present, so an entry added concurrently is kept.
                conAgg.Add(NewCon, connection.Guid);
                Guid2ConnectionData.TryAdd(connection.Guid, NewCon);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Registers a batch of reported connections at the same time. Null items, and items
        /// without a context, are skipped. The method returns once every started registration has
        /// finished.
        /// </summary>
        public async Task HandleAnotherServerConnectionsAsync(string connectionUniqueId, List<ConnectionData> connections, ITaxConnectionManager taxManager)
        {
            int line = 0;
            try
            {
                line = 1;
                List<Task> tasks = new List<Task>();
                line = 2;
                WebContextHolder context = null;
                line = 3;
                if (connections != null && connections.Any())
                {
                    foreach (ConnectionData connection in connections)
                    {
                        line = 10;
                        if (connection != null)
                        {
                            line = 12;
                            if (connection?.Context == null)
                            {
                                WebErrorLog.Instance.StartLog("context is null!!");
                                continue;
                            }

                            line = 13;
                            // Only the first non-null context is resolved. A null Context is
                            // logged just above and the item is skipped.
                            context = context ?? WebContextHolder.GetWebContextHolder(connection.Context.Guid);

                            line = 15;
                            // Registrations start without being awaited, so they overlap. Each one
                            // catches and logs its own errors, so WhenAll below normally completes
                            // without throwing.
                            tasks.Add(HandleAnotherServerConnectionAsync(connectionUniqueId, connection, taxManager));
                            line = 20;
                        }
                    }
                }
                line = 25;
                await Task.WhenAll(tasks);
                line = 30;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"line:{line}");
            }
        }


        /// <summary>
        /// Returns a copy of the department's connections, so callers can filter it while
        /// connections are added or removed elsewhere. Null means an unknown department or a null
        /// collection; an existing but empty collection gives an empty list.
        /// </summary>
        public List<ClsConnectionData> GetConnectionsData(short DepId)
        {
            try
            {
                if (DepId2ConnectionInfo == null)
                {
                    return null;
                }

                DepId2ConnectionInfo.TryGetValue(DepId, out ConnectionDataAggregator c);
                if (c?.Connections == null)
                {
                    return null;
                }
                return c?.Connections?.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Returns the department's connection ids as its aggregator reports them, or null when the
        /// department has no aggregator.
        /// </summary>
        public List<string> GetGuids(short DepId)
        {
            try
            {
                DepId2ConnectionInfo.TryGetValue(DepId, out ConnectionDataAggregator value);
                return value?.GetGuids();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Collects the ids of the given source across all departments, using a ToList snapshot of
        /// the map. If an aggregator value or its GetConnections result is null, AddRange throws;
        /// the error is logged and the whole result becomes null.
        /// </summary>
        public List<string> GetGuids(ENSource Source)
        {
            try
            {
                List<string> result = new List<string>();
                var d = DepId2ConnectionInfo?.ToList();
                foreach (var kvpd in d)
                {
                    result.AddRange(kvpd.Value?.GetConnections(Source));
                }
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Narrows the ids to one department and one source. An unknown department gives null
        /// rather than an empty list.
        /// </summary>
        public List<string> GetGuids(short DepId, ENSource Source)
        {
            try
            {
                DepId2ConnectionInfo.TryGetValue(DepId, out ConnectionDataAggregator value);
                if (value == null) { return null; }
                return value.GetGuids(Source);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the ids that share a device hash id within the department. GetConnection(short,
        /// int) uses the first of them.
        /// </summary>
        public List<string> GetGuids(short DepId, int hashId)
        {
            try
            {
                DepId2ConnectionInfo.TryGetValue(DepId, out ConnectionDataAggregator value);
                if (value == null) { return null; }
                return value.GetGuids(hashId);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// ContainsKey throws on a null key. That exception is logged and reported as false.
        /// </summary>
        public bool Contains(string guid)
        {
            try
            {
                return Guid2ConnectionData.ContainsKey(guid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Removes one connection in this order: notify ServerMessaging, write a server log entry
        /// and a disconnect time, drop it from its department aggregator, then drop it from the id
        /// map. All the work is synchronous, and every path returns a completed task.
        /// </summary>
        public Task UnHandleConnection(ClsConnectionData connection, string Reason, ENSource source)
        {
            // Progress marker included in the error log, showing how far the removal got.
            int callerId = 0;
            try
            {
                if (connection == null)
                {
                    return Task.CompletedTask;
                }

                // The notification comes before any index changes, so the connection can still be
                // looked up while ServerMessaging handles it.
                ServerMessaging.UnHandledConnection(connection.Guid);

                if (Core.Assistance.Initializer.Dal.ServerLog != null)
                {
                    // InsertLogAsync is started but not awaited. Removal continues without waiting
                    // for the log write, and a failure of that task does not reach the catch
                    // below.
                    Core.Assistance.Initializer.Dal.ServerLog.InsertLogAsync(connection?.Ip ?? "", 0, 1, $"{nameof(UnHandleConnection)}_" + Reason + "_" + ((Serializable<ConnectionData>)connection)?.ToString(false), CancellationToken.None, 10);
                }
                Core.Assistance.Initializer.Dal.ClientLoginHistory?.InsertDisconnectTime(connection?.Guid ?? "", DateTime.Now, Reason);

                ConnectionDataAggregator DepIdConnections = null;

                callerId = 3;
                if (connection != null)
                {
                    DepId2ConnectionInfo.TryGetValue(connection.DepId, out DepIdConnections);
                }
                callerId = 5;

                callerId = 6;
                if (connection != null && DepIdConnections != null)
                {
                    // The aggregator is told first and the id map entry is removed second,
                    // matching the add order in HandleConnection.
                    DepIdConnections?.UnHandleConnection(connection, Reason);
                }
                callerId = 10;

                callerId = 11;
                if (connection != null)
                {
                    Guid2ConnectionData.TryRemove(connection.Guid, out ClsConnectionData Val);
                }
                callerId = 15;
                callerId = 20;
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"{nameof(UnHandleConnection)}(string ConnectionUniqueId) Line:{callerId}");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Finds the department's first connection with the given hash id and removes it through
        /// the other overload. Only one connection is removed, even if several share the hash id.
        /// </summary>
        public async Task UnHandleConnection(short DepId, int HashId, string reason, ENSource source)
        {
            try
            {
                var connection = GetConnectionsData(DepId)?.Where(P => P?.HashId == HashId)?.FirstOrDefault();
                if (connection != null)
                {
                    await UnHandleConnection(connection, reason, source);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"{nameof(this.UnHandleConnection)}(short {nameof(DepId)}, int {nameof(HashId)})");
            }
        }

        /// <summary>
        /// Registers a client that has just logged in. It derives a device hash id, removes any
        /// same-department connection with that hash id, and creates the hash and first sync record
        /// if the hash is new. Then it builds the ClsConnectionData and adds it to both indexes.
        /// Any failure is logged and null is returned.
        /// </summary>
        public async Task<ClsConnectionData> HandleConnection(
            WebContextHolder context,
            string ConnectionUniqueId,
            short DepId,
            LoginExtention LoginRequest,
            WebUserInformation LoginResponse,
            string Ip,
            ITaxConnectionManager taxManager)
        {
            // A default token is never cancelled, so none of the data calls below can end through
            // cancellation.
            CancellationToken token = default;
            int line = 1;
            try
            {
                line = 2;
                line = 3;
                if (Server.Core.Assistance.Initializer.Dal.ServerLog != null)
                {
                    // Log write started without awaiting, as in UnHandleConnection. The request
                    // text comes from the Serializable<LoginExtention> conversion.
                    Core.Assistance.Initializer.Dal.ServerLog.InsertLogAsync(Ip ?? "", 0, 0, $"HandleConnection DepId:{DepId}//Ip:{Ip ?? ""}//result:{LoginResponse}//request:{((Serializable<LoginExtention>)LoginRequest)?.ToString(false) ?? ""}", CancellationToken.None, 10);
                }

                line = 4;
                // Thrown inside the try, so a missing login response ends in the catch, where it
                // is logged and null is returned.
                if (LoginResponse == null) { throw new NullReferenceException(nameof(LoginResponse)); }
                line = 5;
                // The hash input is built from user id, database Guid, HesabTreeId, IME, LkSerial,
                // CPU serial, cashier Guid and client context Guid. Repeated logins with identical
                // values give identical hash input.
                byte[] hashData = await CalcConnectionHash.CalcHashDataAsync(nameof(HandleConnection), LoginResponse.UserId, LoginRequest.DbGuid, LoginResponse.HesabTreeId, LoginRequest.AndroidIme, LoginRequest.LkSerial, LoginRequest.CpuSerial, LoginRequest.CashierGuid, LoginRequest.ClientContextGuid, token);
                line = 6;
                int HashId = await Server.Core.Assistance.Initializer.Dal.Sync.GetHashIdAsync(hashData, token);
                line = 7;
                // Old connections are removed before the new one is added, so a reconnecting
                // device does not leave two entries under one hash id. This runs before the HashId
                // check, so for a hash that is not stored yet it searches with a non-positive id.
                await UnHandleConnection(DepId, HashId, "HandleConnection then unhandled old connections", LoginRequest?.Source ?? ENSource.Unknown);
                line = 8;
                // A non-positive id means the hash is not stored yet. For example, if
                // GetHashIdAsync gives 0, the hash is inserted, the id returned by InsertHashAsync
                // replaces HashId, and a first sync row is written for this department and user
                // before the sync load below.
                if (HashId <= 0)
                {
                    line = 9;
                    HashId = await Server.Core.Assistance.Initializer.Dal.Sync.InsertHashAsync(hashData, token);
                    line = 10;
                    await Server.Core.Assistance.Initializer.Dal.Sync.InsertFisrtSyncAsync(HashId, DepId, LoginResponse.UserId, 0, LoginRequest.LkSerial, LoginRequest.AndroidIme, LoginRequest.DbGuid, token);
                    line = 11;
                }
                line = 12;
                ConnectionDataAggregator depConnections = null;
                DepId2ConnectionInfo.TryGetValue(DepId, out depConnections);
                line = 13;
                if (depConnections == null)
                {
                    line = 14;
                    // GetOrAdd keeps whichever aggregator another thread stored first, so
                    // concurrent logins of one department share a single aggregator.
                    depConnections = DepId2ConnectionInfo.GetOrAdd(DepId, _ => new ConnectionDataAggregator());
                    line = 17;
                }
                line = 18;
                var getSyncValOrDefRes = await Server.Core.Assistance.Initializer.Dal.Sync.LoadDataAsync(HashId, token);
                getSyncValOrDefRes.throwExceptionIfError();
                // The user attached to the connection is taken from the sync row's UserId, not
                // from LoginResponse.UserId.
                WebUser user = await Server.Core.Assistance.Initializer.Dal.User.LoadDataAsync(getSyncValOrDefRes.value.UserId);
                ClsConnectionData c = await ClsConnectionData
                    .FactoryAsync(context, ConnectionUniqueId, LoginRequest, LoginResponse, HashId, Ip, user, taxManager);

                line = 19;
                // Aggregator first, then the id map. TryAdd keeps an existing entry if the unique
                // id is already registered, but the aggregator Add has already run by then.
                depConnections.Add(c, ConnectionUniqueId);
                line = 20;
                Guid2ConnectionData.TryAdd(ConnectionUniqueId, c);
                line = 21;

                // ServerMessaging is notified only after both indexes hold the connection, so a
                // lookup made while handling the notification finds it.
                ServerMessaging.HandledConnection(c);
                line = 22;
                return c;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}//Request:{LoginRequest}");
                return null;
            }
        }

        /// <summary>
        /// True only when the department has an aggregator and that aggregator reports the hash id
        /// as online. Errors read as offline.
        /// </summary>
        public bool IsOnline(short DepId, long hashId)
        {
            try
            {
                DepId2ConnectionInfo.TryGetValue(DepId, out ConnectionDataAggregator ag);
                if (ag == null) { return false; }
                return ag.IsOnline(hashId);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return false;
            }
        }

        #region LoginResults
        /// <summary>
        /// Checks a login request and returns a LoginExtention. Each rejection is built by a
        /// Status_ helper that sets extension through an out parameter, so the finally block can
        /// stamp it with the user's MinLogLevel.
        /// </summary>
        public async Task<LoginExtention> ProcessLoginAsync(LoginRequestEventArgs e, CancellationToken token)
        {
            int line = 0;
            using (new JaegerMonitor(nameof(ProcessLoginAsync)))
            {

                LoginExtention extension = null;
                // Default log level for rejected logins. It is replaced by the sync row's
                // MinLogLevel once a user and its hash id are found.
                LogLevel minLogLevel = LogLevel.Warning;
                WebUser user = null;
                WebDepartment dep = null;
                WebUserInformation userInformation = null;

                try
                {
                    line = 1;
                    if (e == null || e.ConnectionData == null)
                    {
                        return null;
                    }

                    if (e.ConnectionData.DbGuid == Guid.Empty)
                    {
                        // An empty DbGuid is replaced by a fixed Guid before any hashing. The
                        // later DbGuid != Guid.Empty tests are therefore true for every request
                        // that gets past this point.
                        e.ConnectionData.DbGuid = Guid.Parse("123e4567-e89b-12d3-a456-426655440000");
                    }


                    line = 50;
                    // Get user by login information.
                    if (string.IsNullOrEmpty(e.ConnectionData.Username?.Trim()) ||
                        string.IsNullOrEmpty(e.ConnectionData.Password?.Trim()))
                    {
                        // Blank or whitespace-only credentials are rejected without a database
                        // call.
                        return Status_NotExists(e, out extension);
                    }

                    line = 53;
                    // The untrimmed username and password are passed here; the trimming above only
                    // decides whether they are blank.
                    user = await Server.Core.Assistance.Initializer.Dal.User.LoadDataAsync(e.ConnectionData.Username, e.ConnectionData.Password);

                    // This block only looks up the per-device MinLogLevel. It passes 0 where
                    // HandleConnection passes LoginResponse.HesabTreeId. If no sync row is found,
                    // minLogLevel stays at Warning.
                    if ((user?.Id ?? 0) > 0 && Server.Core.Assistance.Initializer.Dal.Sync != null)
                    {
                        var hashData = await CalcConnectionHash.CalcHashDataAsync(nameof(ProcessLoginAsync),
                            user?.Id ?? 0, e.ConnectionData.DbGuid, 0, e.ConnectionData.AndroidIme,
                            e.ConnectionData.LkSerial, e.ConnectionData.CpuSerial, e.ConnectionData.CashierGuid,
                            e.ConnectionData.ClientContextGuid, token);

                        line = 3;
                        var hashId = await Server.Core.Assistance.Initializer.Dal.Sync.GetHashIdAsync(hashData, token);

                        var getSyncValOrDefRes = await Server.Core.Assistance.Initializer.Dal.Sync.LoadDataAsync(hashId, token);

                        var sync = getSyncValOrDefRes?.value;

                        minLogLevel = sync?.MinLogLevel ?? LogLevel.Warning;
                    }

                    line = 10;
                    // A missing user, a non-positive user id or department id, or a false Status
                    // is reported as NotExists, the same result as wrong credentials.
                    if (user == null || user.DepId <= 0 || user.Id <= 0 || user.Status == false)
                    {
                        return Status_NotExists(e, out extension);

                    }
                    line = 15;
                    // False was already rejected just above, so only a Status that is neither true
                    // nor false can reach this test.
                    if (user?.Status != true)
                    {
                        return Status_DeletedUser(e, out extension, user);
                    }


                    line = 20;
                    // Setting Pc serial in first use
                    if (string.IsNullOrEmpty(user.PC_Serial) && !string.IsNullOrEmpty(e.ConnectionData.CpuSerial))
                    {
                        // Binds the first CPU serial seen to the user, both in memory and in the
                        // database, whatever the request source.
                        user.PC_Serial = e.ConnectionData.CpuSerial;
                        await Server.Core.Assistance.Initializer.Dal.User.SetPcSerialAsync((short)user.Id, e.ConnectionData.CpuSerial);
                    }


                    // Prebaration user connection type
                    if (e.ConnectionData.Source != user.Type)
                    {
                        // A user whose type is Unknown adopts the request's Source, and the user
                        // is saved. Any other mismatch is refused, so after this block user.Type
                        // equals the request Source.
                        if (user.Type == ENSource.Unknown)
                        {
                            user.Type = e.ConnectionData.Source;
                            await Server.Core.Assistance.Initializer.Dal.User.SaveAsync(user.DepId, user, nameof(ProcessLoginAsync));
                        }
                        else
                        {
                            return Status_SourceMismatch(e, out extension, user);
                        }
                    }


                    line = 40;
                    // ExpireDate is compared with local time. An expiry in the past rejects the
                    // user before the department is loaded.
                    if (user.ExpireDate < DateTime.Now)
                    {
                        return Status_UserExpired(e, out extension, user);
                    }


                    line = 450;
                    if (user == null)
                    {
                        throw new NullReferenceException("User is null!!");
                    }


                    line = 451;
                    dep = await Server.Core.Assistance.Initializer.Dal.Department.LoadDataAsync(user.DepId);


                    // Departments flagged IsAccountingVerion6 refuse clients at ClientVersion 8 or
                    // lower, except TaxGateway. For example, version 8 is refused while version 9
                    // passes. A refusal also sends a notification naming the user and the
                    // department.
                    if (dep != null && dep.IsAccountingVerion6 && e.ConnectionData.ClientVersion <= 8 && e.ConnectionData.Source != ENSource.TaxGateway)
                    {

                        EnLoginResult StTmpErrval = EnLoginResult.VersionError;

                        string StrTmpErr = "dep is version6 but client is not updated!//User.DepId:{0}";

                        extension = new LoginExtention(StTmpErrval, string.Format(StrTmpErr, user?.DepId ?? -1), null, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                            e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);

                        WebTelegramMessage msg = WebTelegramMessage.ContactUs_bot();
                        msg.Sent2web("همکار گرامی\r\nکاربر وب سرویس(" + user.Name + ")\r\n"
                            + string.Format("از دپارتمان ({0}-{1})\r\n", dep.Id, dep.Name)
                            + "به علت استفاده از ورژن قدیمی لاگین نشد.\r\nحسابداری این مجموعه به ورژن 6 ارتقاء پیدا کرده و باید الزاما تمامی کلاینت های این مجموعه نیز ورژن6 شوند.");
                        return extension;
                    }


                    line = 452;
                    // Runs after the version test, which already required dep != null. A missing
                    // department gives NoPermitionForTalk, with the user's DepId in the message.
                    if (dep == null)
                    {

                        EnLoginResult StTmpErrval = EnLoginResult.NoPermitionForTalk;
                        string StrTmpErr = "dep is null//User.DepId:{0}";

                        extension = new LoginExtention(StTmpErrval, string.Format(StrTmpErr, user?.DepId ?? -1), null, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                            e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
                        return extension;
                    }


                    line = 453;
                    // Department checks run in this order: awaiting verification, then expired,
                    // then deleted. The first one that matches decides the status.
                    if (dep.StTaeed == EnDepartmentStatus.WaitingForVerifycation)
                    {
                        return Status_DepartmentNotVerified(e, out extension, dep);
                    }


                    line = 50;
                    if (dep.DateExpire < DateTime.Now)
                    {
                        return Status_DepartmentExpired(e, out extension, dep);
                    }


                    line = 55;
                    if (dep?.Status != true)
                    {
                        return Status_DepartmentDeleted(e, out extension, dep);
                    }



                    line = 60;
                    // Android request
                    if (user.Type == ENSource.Unknown &&
                       e.ConnectionData.AndroidIme != 0 &&
                       e.ConnectionData.Source == ENSource.MandyAndFriends)
                    {

                        user.Type = ENSource.MandyAndFriends;
                        await Server.Core.Assistance.Initializer.Dal.User.SaveAsync(user.DepId, user, nameof(ProcessLoginAsync) + 2);

                    }

                    line = 65;
                    // For Accounting users, a CPU serial that differs from the one already bound
                    // is refused as Duplicate. One fixed CpuSerial value and one department id are
                    // exempt from this comparison.
                    if (e.ConnectionData.CpuSerial != "05550100000" &&
                        user.Type == ENSource.Accounting &&
                        !string.IsNullOrEmpty(e.ConnectionData.CpuSerial))
                    {
                        if (string.IsNullOrEmpty(user.PC_Serial))
                        {
                            user.PC_Serial = e.ConnectionData.CpuSerial;
                            await Server.Core.Assistance.Initializer.Dal.User.SetPcSerialAsync(dep.Id, e.ConnectionData.CpuSerial);
                        }
                        else if (user.PC_Serial != e.ConnectionData.CpuSerial && dep.Id != 832)
                        {
                            return Status_Duplicate(e, out extension, user);
                        }
                    }

                    line = 70;
                    if (user.Type == ENSource.Unknown &&
                       e.ConnectionData.DbGuid != Guid.Empty &&
                       e.ConnectionData.CpuSerial != "" &&
                       e.ConnectionData.Source == ENSource.AccountingDesktop)
                    {

                        user.Type = ENSource.AccountingDesktop;
                        await Server.Core.Assistance.Initializer.Dal.User.SaveAsync(user.DepId, user, nameof(ProcessLoginAsync) + 3);

                    }

                    line = 75;
                    if (user.Type == ENSource.Unknown &&
                       e.ConnectionData.DbGuid != Guid.Empty &&
                       e.ConnectionData.CpuSerial != "" &&
                       e.ConnectionData.Source == ENSource.Accounting)
                    {

                        user.Type = ENSource.Accounting;
                        await Server.Core.Assistance.Initializer.Dal.User.SaveAsync(user.DepId, user, nameof(ProcessLoginAsync) + 4);
                    }


                    line = 80;
                    // For MandyAndFriends users the first IME seen is stored. A later, different
                    // IME is accepted and stored only when both values parse as valid ImeSeprator
                    // with the same Serial; otherwise the login is Duplicate. One fixed AndroidIme
                    // value skips this check.
                    if (e.ConnectionData.AndroidIme != 5137597590 && user.Type == ENSource.MandyAndFriends)
                    {
                        if (user.AndroidIme <= 0)
                        {
                            //Save Ime into db
                            await Server.Core.Assistance.Initializer.Dal.User.SetAndroidImeAsync(user.Id, e.ConnectionData.AndroidIme);
                            user.AndroidIme = e.ConnectionData.AndroidIme;
                        }
                        else if (user.AndroidIme != e.ConnectionData.AndroidIme)
                        {

                            ImeSeprator NewIme = new ImeSeprator(e.ConnectionData.AndroidIme);
                            ImeSeprator OldIme = new ImeSeprator(user.AndroidIme);


                            if (OldIme.IsValidIme && NewIme.IsValidIme && OldIme.Serial == NewIme.Serial)
                            {
                                //Save Ime into db
                                await Server.Core.Assistance.Initializer.Dal.User.SetAndroidImeAsync(user.Id, e.ConnectionData.AndroidIme);
                                user.AndroidIme = e.ConnectionData.AndroidIme;
                            }
                            else
                            {
                                return Status_Duplicate(e, out extension, user);
                            }
                        }
                    }

                    line = 100;
                    // Users must have a CashierGuid unless their type is TaxGateway, Attendance,
                    // AccountingDesktop or WebDevice.
                    if (user.CashierGuid == Guid.Empty &&
                        user.Type != ENSource.TaxGateway &&
                        user.Type != ENSource.Attendance &&
                        user.Type != ENSource.AccountingDesktop &&
                        user.Type != ENSource.WebDevice)
                    {
                        return Status_AccountingUserNotAssigned(e, out extension, user);
                    }

                    // AccountingDesktop users get the request's DbGuid bound on their first login,
                    // except in one department. The value is saved to the database and copied to
                    // the in-memory user.
                    if (user.Type == ENSource.AccountingDesktop &&
                        dep.Id != 256 &&
                        user.DBGuid == Guid.Empty)
                    {
                        await Server.Core.Assistance.Initializer.Dal.User.SetDBGuidAsync(user.Id, e.ConnectionData.DbGuid);

                        user.DBGuid = e.ConnectionData.DbGuid;
                    }

                    line = 105;
                    // Cancellation checkpoints sit between data-layer steps. A cancelled request
                    // stops before the next database call and reaches the
                    // OperationCanceledException handler.
                    token.ThrowIfCancellationRequested();
                    userInformation = null;

                    // Customer-app and tax-helper requests that carry both customer credentials
                    // use the customer overload. Its errors are caught here: a failure becomes
                    // CustomerNotExist, and cancellation becomes a bare Timeout result.
                    if ((e.ConnectionData.Source == ENSource.CustomerApp || e.ConnectionData.Source == ENSource.TaxHelper)
                        && (!string.IsNullOrEmpty(e.ConnectionData.CustomerUsername) && !string.IsNullOrEmpty(e.ConnectionData.CustomerPassword)))
                    {
                        try
                        {
                            //First login take from webservice login gateaway
                            userInformation = await Server.Core.Assistance.Initializer.Dal.UserInformation.LoadDataAsync(e.ConnectionData.Username, e.ConnectionData.Password, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword, e.ConnectionData.LkSerial, e.ConnectionData.CpuSerial, e.ConnectionData.AndroidIme, e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid, token);

                            if (userInformation == null)
                            {
                                return Status_CustomerNotExist(e, out extension);
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // This result is not assigned to extension, so the finally block does
                            // not set its MinLogLevel. It also carries no message and no echoed
                            // request fields.
                            return new LoginExtention() { Status = EnLoginResult.Timeout };
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex, $"Data:{((Serializable<LoginRequestEventArgs>)e)?.ToString(false)}");
                            return Status_CustomerNotExist(e, out extension);
                        }
                    }
                    else
                    {
                        //Second login take from webservice login gateaway
                        userInformation = await Server.Core.Assistance.Initializer.Dal.UserInformation.LoadDataAsync(e.ConnectionData.Username, e.ConnectionData.Password, e.ConnectionData.DbGuid, e.ConnectionData.LkSerial, e.ConnectionData.CpuSerial, e.ConnectionData.AndroidIme, e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid, token);
                    }

                    line = 120;
                    // Clients at version 10 or lower get EndMaliYearDate set to one year after the
                    // login time; for example, a version 9 client logging in now sees an end date
                    // a year from now. This applies only when GlobalSettings.Sanads is present.
                    if (e.ConnectionData.ClientVersion <= 10)
                    {
                        if (userInformation?.GlobalSettings?.Sanads != null)
                        {
                            userInformation.GlobalSettings.Sanads.EndMaliYearDate = DateTime.Now.AddYears(1);
                        }
                    }

                    token.ThrowIfCancellationRequested();

                    // The non-customer load has no local catch, so its failures go to the outer
                    // handlers. A null result from either path is reported as CustomerNotExist.
                    if (userInformation == null)
                    {
                        Serilog.Log.Warning("userInfo not found.");
                        return Status_CustomerNotExist(e, out extension, userInformation);
                    }

                    line = 125;
                    token.ThrowIfCancellationRequested();

                    // These five sources need userInformation.UserAcc with a non-empty Guid; a
                    // missing UserAcc counts as empty.
                    if (e.ConnectionData.Source == ENSource.CustomerApp ||
                        e.ConnectionData.Source == ENSource.Accounting ||
                        e.ConnectionData.Source == ENSource.MandyAndFriends ||
                        e.ConnectionData.Source == ENSource.MobileApp ||
                        e.ConnectionData.Source == ENSource.TaxHelper)
                    {
                        if ((userInformation?.UserAcc?.Guid ?? Guid.Empty) == Guid.Empty)
                        {
                            return Status_AccountingUserNotAssigned(e, out extension, user, userInformation);
                        }
                    }

                    line = 130;
                    token.ThrowIfCancellationRequested();
                    // The last-login time is recorded only after every check has passed, both in
                    // memory and in the database.
                    user.LastLogin = DateTime.Now;
                    await Server.Core.Assistance.Initializer.Dal.User.SetLastLoginAsync(user.Id, DateTime.Now);

                    line = 135;
                    token.ThrowIfCancellationRequested();

                    return Status_Success(e, out extension, userInformation);
                }
                catch (OperationCanceledException ex)
                {
                    // On cancellation, the connection registered under this unique id, if any, is
                    // removed; for an unknown id GetConnection gives null and UnHandleConnection
                    // returns at once. The Timeout result is built directly and is not assigned to
                    // extension.
                    UnHandleConnection(GetConnection(e.ConnectionUniqueId), "Instance_OnLogin", e?.ConnectionData?.Source ?? ENSource.Unknown);
                    return new LoginExtention(EnLoginResult.Timeout, ex.Message, null, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                        e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
                }
                catch (Exception ex)
                {
                    // Any other exception is logged with the progress marker and the serialised
                    // request, then becomes NoPermitionForTalk carrying the exception message.
                    WebErrorLog.Instance.StartLog(ex, $"line:{line}//Data:{((Serializable<LoginRequestEventArgs>)e)?.ToString(false)}");
                    return new LoginExtention(EnLoginResult.NoPermitionForTalk, ex.Message, null, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                        e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
                }
                finally
                {
                    // MinLogLevel is stamped only on rejections that went through a Status_
                    // helper. Successes keep the LoginExtention default, and results built
                    // directly in the catch blocks are not touched.
                    if (extension != null && extension.Status != EnLoginResult.Success)
                    {
                        extension.MinLogLevel = minLogLevel;
                    }

                }
            }
        }

        /// <summary>
        /// Builds the success result carrying userInfo and logs at Debug level; the other helpers
        /// log warnings. Like every Status_ helper, it echoes the request's customer username and
        /// password, cashier Guid and client context Guid.
        /// </summary>
        LoginExtention Status_Success(LoginRequestEventArgs e, out LoginExtention extension, WebUserInformation userInfo)
        {
            extension = new LoginExtention(EnLoginResult.Success, "", userInfo, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Debug("successful login. user: {@user_id}", userInfo?.UserId);

            return extension;
        }

        /// <summary>
        /// InvalidCustomer result with a fixed user-facing message. userInformation defaults to
        /// null and is passed through when the caller has one.
        /// </summary>
        LoginExtention Status_CustomerNotExist(LoginRequestEventArgs e, out LoginExtention extension, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.InvalidCustomer;
            extension = new LoginExtention(StTmpErrval, "نام کاربری یا کلمه عبور وارد شده(مشتری) صحیح نمیباشد.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Warning("unsuccessful login. customer does not exist. {@login_status}, {@customer_username}", StTmpErrval, e.ConnectionData.CustomerUsername);

            return extension;
        }

        /// <summary>
        /// ProcessLoginAsync uses this for a missing CashierGuid and also for a missing accounting
        /// user Guid, passing userInformation only in the second case.
        /// </summary>
        LoginExtention Status_AccountingUserNotAssigned(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.UserIsNotAssigned;
            extension = new LoginExtention(StTmpErrval, "هرکاربر وب سرویس باید به یکی از کاربران نرم افزار حسابداری ارتباط داده شود تا از سطوح دسترسی آن کاربر جهت تبادل داده ها استفاده شود.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Warning("unsuccessful login. accounting user is not assigned. {@login_status}, user: {@user_id}", StTmpErrval, user?.Id);

            return extension;
        }

        /// <summary>
        /// DuplicateLogin result, used when a CPU serial or IME differs from the one already bound
        /// to the user.
        /// </summary>
        LoginExtention Status_Duplicate(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.DuplicateLogin;
            extension = new LoginExtention(StTmpErrval, "استفاده اشتراکی از یک کلید برای بیش از یک دستگاه.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Warning("unsuccessful login. duplicate. {@login_status}, user: {@user_id}", StTmpErrval, user?.Id);

            return extension;
        }

        /// <summary>
        /// The department results (deleted, expired, not verified) log the department id instead of
        /// a user id.
        /// </summary>
        LoginExtention Status_DepartmentDeleted(LoginRequestEventArgs e, out LoginExtention extension, WebDepartment dep, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.DepartmentIsDeleted;
            extension = new LoginExtention(StTmpErrval, "دپارتمان حذف شده است.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Warning("unsuccessful login. department is deleted. {@login_status}, dep: {@dep_id}", StTmpErrval, dep?.Id);

            return extension;
        }

        LoginExtention Status_DepartmentExpired(LoginRequestEventArgs e, out LoginExtention extension, WebDepartment dep, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.PackageIsExpired;
            extension = new LoginExtention(StTmpErrval, "تاریخ انقضاء دپارتمان به پایان رسیده است.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Warning("unsuccessful login. department is expired. {@login_status}, dep: {@dep_id}", StTmpErrval, dep?.Id);

            return extension;
        }

        LoginExtention Status_DepartmentNotVerified(LoginRequestEventArgs e, out LoginExtention extension, WebDepartment dep, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.ActivationIsNotConfirmed;
            extension = new LoginExtention(StTmpErrval, "این دپارتمان در وضعیت تایید شده نمیباشد.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Warning("unseccessful login. department is not verified. {@login_status}, dep: {@dep_id}", StTmpErrval, dep?.Id);

            return extension;
        }

        /// <summary>
        /// UserExprie result. The warning is written only once the current time is past a fixed
        /// cutoff, so before then expired-user rejections are returned without a log entry.
        /// </summary>
        LoginExtention Status_UserExpired(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.UserExprie;
            extension = new LoginExtention(StTmpErrval, "کاربر منقضی شده است.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            if (DateTime.Now > new DateTime(2026, 10, 25))
            {
                Serilog.Log.Warning("unsuccesful login. user expired. {@login_status}, userId: {@user_id}, dep: {@dep_id}", StTmpErrval, user?.Id, user?.DepId);
            }
            return extension;
        }

        /// <summary>
        /// DbTypeMismatch result, used when the request Source differs from a user.Type that is
        /// already set.
        /// </summary>
        LoginExtention Status_SourceMismatch(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.DbTypeMismatch;
            extension = new LoginExtention(StTmpErrval, "کاربر تعریف شده با نوع محصول لاگین شده همخوانی ندارند.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Warning("unsuccessful login. source mismatch. {@login_status}, user: {@user_id}", StTmpErrval, user?.Id);

            return extension;
        }

        /// <summary>
        /// NotExists result shared by blank credentials, an unknown user and invalid user data. It
        /// logs the username from the request.
        /// </summary>
        LoginExtention Status_NotExists(LoginRequestEventArgs e, out LoginExtention extension, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.NotExists;
            extension = new LoginExtention(StTmpErrval, "نام کاربری یا کلمه عبور وارد شده صحیح نمیباشد.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Warning("unsuccessful login. user does not exist. {@login_status}, username: {@username}", StTmpErrval, e.ConnectionData.Username);

            return extension;
        }

        LoginExtention Status_DeletedUser(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            EnLoginResult StTmpErrval = EnLoginResult.UserIsDeleted;
            extension = new LoginExtention(StTmpErrval, "کاربر حذف شده است.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword,
                e.ConnectionData.CashierGuid, e.ConnectionData.ClientContextGuid);
            Serilog.Log.Warning("unsuccessful login. user is deleted. {@login_status}, user: {@user_id}", StTmpErrval, user.Id);

            return extension;
        }


        #endregion


        /// <summary>
        /// Casts the connection to ClsConnectionData and forwards the packet, priority, partition
        /// id and token to it. There is no local catch, so failures reach the caller.
        /// </summary>
        public Task SendPacketAsync(ConnectionData connection, Packet packet, Priority priority, int partitionId, CancellationToken token)
            => ((ClsConnectionData)connection).SendPacketAsync(packet, priority, partitionId, token);
        #endregion  


    }
}
