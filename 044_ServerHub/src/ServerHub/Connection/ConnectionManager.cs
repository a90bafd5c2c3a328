/*
 * Keeps an in-memory registry of live client connections and runs the login checks that come
 * before a connection is registered. Two concurrent maps hold the state: one from a connection's
 * unique id to its data, and one from department id to an aggregator of that department's
 * connections. A local login goes through ProcessLoginAsync, which checks user, department and
 * device and returns a LoginExtention; HandleConnection then computes a hash id, drops any older
 * connection with that hash id and registers the new one in both maps. Connections reported by
 * another server come in through HandleAnotherServerConnection(s)Async and leave through the
 * Unhandle methods. Most public methods log exceptions and return null, false or a completed task
 * instead of throwing.
 */
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Prometheus;
using ServerHub.Dal;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace ServerHub.Connection
{
    public static class ConnectionManager
    {
        /// <summary>
        /// Keyed by connection unique id. HandleConnection and HandleAnotherServerConnectionAsync
        /// fill it with TryAdd, so an id that is already present keeps its first entry.
        /// UnHandleConnection removes entries.
        /// </summary>
        static ConcurrentDictionary<String, ClsConnectionData> Guid2ConnectionData = new ConcurrentDictionary<String, ClsConnectionData>();
        /// <summary>
        /// One aggregator per department, created on demand through GetOrAdd. No method in this
        /// class removes a department's entry.
        /// </summary>
        static ConcurrentDictionary<short, ConnectionDataAggregator> DepId2ConnectionInfo = new ConcurrentDictionary<short, ConnectionDataAggregator>();

        /// <summary>
        /// Returns null for a null or empty id, for an unknown id, or when the lookup throws. In
        /// the last case the error is logged with the step reached.
        /// </summary>
        public static ClsConnectionData GetConnection(string connectionUniqueId)
        {
            int line = 0;
            try
            {
                if (string.IsNullOrEmpty(connectionUniqueId))
                    return null;


                // Recreates the map if it has ever been set to null, so the lookup below always
                // has a map to read.
                if (Guid2ConnectionData == null)
                    Guid2ConnectionData = new ConcurrentDictionary<string, ClsConnectionData>();

                // The line variable only records progress, so that the error log can show how far
                // the method got.
                line = 1;
                ClsConnectionData output;
                Guid2ConnectionData.TryGetValue(connectionUniqueId, out output);

                line = 2;
                return output;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("GetConnection(string conneGuid)//Line:{0}", line));
                return null;
            }
        }

        /// <summary>
        /// Takes a snapshot of the department's connections and returns the first whose Source
        /// matches. It returns null when the department is unknown, has no connections or has none
        /// of that source. The work runs inside a JaegerMonitor scope that is disposed when the
        /// method returns.
        /// </summary>
        public static ClsConnectionData GetConnectionsData(short depId, ENSource enSource)
        {
            using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor("GetConnectionsData"))
            {
                try
                {

                    var allConn = GetConnectionsData(depId);
                    return allConn?.FirstOrDefault(w => w?.Source == enSource);
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Resolves a hash id in two steps: the aggregator maps it to guids, and the first guid is
        /// then looked up in the guid map. If several guids share the hash id, the first one wins.
        /// The result is null if the department is unknown, no guid matches, or the guid is missing
        /// from the guid map.
        /// </summary>
        public static ClsConnectionData GetConnection(short DepId, int HashId)
        {
            int line = 0;
            try
            {
                line = 1;
                var list = GetGuids(DepId, HashId);
                string first = list?.FirstOrDefault();
                line = 2;
                if (first == null)
                    return null;

                line = 3;
                return GetConnection(first);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("GetConnection(short DepId, int HashId)//Line:{0}", line));
                return null;
            }
        }

        public static ClsConnectionData GetAccountingConnection(short DepId)
        {
            using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
                try
                {
                    // Reads the aggregator's Connections directly rather than a copy, and returns
                    // the first connection whose Source is Accounting, or null.
                    DepId2ConnectionInfo.TryGetValue(DepId, out ConnectionDataAggregator bagh);
                    var res = bagh?.Connections?.Where(p => p?.Source == ENSource.Accounting)?.FirstOrDefault();
                    return res;
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                {               
                }
        }

        /// <summary>
        /// Disposes every registered connection whose Context.Guid equals the given server
        /// connection id. Each Dispose runs on its own thread-pool task, and the method waits for
        /// all of them before returning.
        /// </summary>
        public static async Task UnhandleAnotherServerAllConnectionsAsync(string ServerConnectionId)
        {
            int line = 0;
            try
            {
                line = 1;
                // The Where is lazy: Any and ToList below each run it again. Context is
                // dereferenced without a null check, so an entry with no Context ends the method
                // in the catch, which logs the step.
                var connections = Guid2ConnectionData.Values?.Where(p => p.Context.Guid == ServerConnectionId);
                line = 2;
                if (connections != null && connections.Any())
                {
                    line = 3;
                    List<Task> tasks = new List<Task>();
                    line = 4;
                    // ToList fixes the set of connections to dispose, so changes to the map while
                    // the tasks run do not affect the loop.
                    var v = connections?.ToList();
                    foreach (ClsConnectionData connection in v ?? new List<ClsConnectionData>())
                    {
                        line = 5;
                        // Each lambda captures the foreach variable of its own iteration, so every
                        // task disposes a different connection.
                        tasks.Add(Task.Run(() => connection?.Dispose("UnhandleAnotherServerAllConnectionsAsync")));
                        line = 6;
                    }
                    line = 7;
                    // If any Dispose throws, the exception surfaces here and is logged. The other
                    // tasks have still run.
                    await Task.WhenAll(tasks);
                }
                line = 10;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line:{0}", line));
            }
        }

        /// <summary>
        /// Flattens the connections of all departments into a new list. Any exception, including
        /// the two thrown for null state, is logged, and the method then returns null instead of a
        /// partial list.
        /// </summary>
        public static List<ClsConnectionData> GetAllConnectionsData()
        {
            try
            {
                if (DepId2ConnectionInfo == null)
                    throw new Exception("DepId2ConnectionInfo is null");

                var v = DepId2ConnectionInfo.Values;
                List<ClsConnectionData> conections = new List<ClsConnectionData>();

                if (v == null)
                    throw new Exception("ConnectionDataAggregator is null");

                foreach (var p in v)
                    if (p.Connections != null)
                        conections.AddRange(p.Connections);

                return conections;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Looks up the connection by its unique id and disposes it. An unknown id is a no-op. The
        /// body contains no await, so it finishes synchronously.
        /// </summary>
        public static async Task UnHandleAnotherServerConnectionAsync(string ServerConnectionId, string connectionUniqueId)
        {
            ClsConnectionData con = GetConnection(connectionUniqueId);
            if (con == null)
                return;
            
            con?.Dispose("****UnHandleAnotherServerConnectionAsync");
        }
                
        /// <summary>
        /// Registers a connection reported by another server. It waits for the data layer to be
        /// ready, wraps the data in a ClsConnectionData, and adds it first to the department
        /// aggregator and then to the guid map. Failures are logged, not thrown.
        /// </summary>
        public static async Task HandleAnotherServerConnectionAsync(string connectionUniqueId, ConnectionData connection)
        {
            try
            {
                // Connections whose own source is ServerHub are not registered.
                if (connection.Source == ENSource.ServerHub)
                    return;

                // A guid that is already registered returns early, so repeated reports of the same
                // connection create no second entry.
                ClsConnectionData existsConnection = GetConnection(connection.Guid);
                if (existsConnection != null)
                    return;

                // The budget is 100 polls with one-second delays. If Dal is still null after about
                // 100 seconds, the method logs and gives up without registering.
                int maxDelay = 100;


                while (ServerHub.Dal.Initializer.Dal == null)
                {
                    maxDelay--;
                    if (maxDelay <= 0)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog("initializer.Dal is null after 100 seconds!");
                        return;
                    }

                    await Task.Delay(1 * 1 * 1000);
                }

                var cn = new ClsConnectionData(connection);
                // Replaces the incoming Context with the holder returned for the same guid. The
                // ClsConnectionData wrapper has already been built on the line above.
                connection.Context = WebContextHolder.GetWebContextHolder(connection.Context.Guid);



                DepId2ConnectionInfo.TryGetValue(connection.DepId, out var DepConnections);
                // When the department has no aggregator, one is created. Concurrent callers all
                // get the single aggregator that ends up under the key.
                if (DepConnections == null)
                {
                    DepConnections = DepId2ConnectionInfo.GetOrAdd(connection.DepId, _ => new ConnectionDataAggregator());
                }

                // The aggregator is updated before the guid map. Between these two lines, lookups
                // through the department can find the connection while GetConnection(guid) still
                // returns null.
                DepConnections.Add(cn, connection.Guid);
                // TryAdd leaves an existing entry for the same guid in place.
                Guid2ConnectionData.TryAdd(connection.Guid, cn);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Registers a batch of remote connections. Each item starts its own
        /// HandleAnotherServerConnectionAsync call without awaiting it, so the items run
        /// concurrently, and the method then waits for all of them.
        /// </summary>
        public static async Task HandleAnotherServerConnectionsAsync(string connectionUniqueId, List<ConnectionData> connections)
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

                    foreach (var item in connections)
                    {
                        line = 10;
                        // Null items are skipped silently. Items without a Context are skipped
                        // after a log entry.
                        if (item == null)
                            continue;

                        line = 12;
                        // A missing context is logged here, and the item is skipped.
                        if (item?.Context == null)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog("context is null!!");
                            continue;
                        }

                        line = 13;

                        // Only the first valid item's context guid is looked up. Later items leave
                        // the held value unchanged.
                        context = context ?? WebContextHolder.GetWebContextHolder(item.Context.Guid);

                        line = 15;
                        tasks.Add(HandleAnotherServerConnectionAsync(connectionUniqueId, item));

                        line = 20;
                    }
                }
                line = 25;
                // For an empty or null batch the list is empty and WhenAll completes at once. Each
                // registration catches its own exceptions, so this await mostly waits for
                // completion.
                await Task.WhenAll(tasks);

                line = 30;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line:{0}", line));
            }
        }

        /// <summary>
        /// Returns a new list copied from the aggregator's Connections, so callers can iterate it
        /// while connections change. It returns null when the department is unknown or its
        /// Connections is null.
        /// </summary>
        public static List<ClsConnectionData> GetConnectionsData(short DepId)
        {
            try
            {
                if (DepId2ConnectionInfo == null)
                    return null;

                DepId2ConnectionInfo.TryGetValue(DepId, out var conInfo);
                if (conInfo?.Connections == null)
                    return null;

                return conInfo?.Connections?.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static List<string> GetGuids(short DepId)
        {
            try
            {
                // Returns the aggregator's guid list, or null for an unknown department.
                DepId2ConnectionInfo.TryGetValue(DepId, out var conInfo);

                return conInfo?.GetGuids();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Collects guids across all departments. The loop queries the given Source in every
        /// department.
        /// </summary>
        public static List<string> GetGuids(ENSource Source)
        {
            try
            {
                var allGuids = new List<string>();

                // ToList snapshots the department entries. If any aggregator is null, or its
                // GetConnections returns null, AddRange throws. The method then returns null
                // through the catch rather than the guids collected so far.
                var all = DepId2ConnectionInfo?.ToList();
                foreach (var connInfo in all)
                    allGuids.AddRange(connInfo.Value?.GetConnections(Source));

                return allGuids;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static List<string> GetGuids(short DepId, ENSource Source)
        {
            try
            {

                // Returns null for an unknown department; otherwise the aggregator filters the
                // department's guids by Source.
                DepId2ConnectionInfo.TryGetValue(DepId, out var conInfo);
                if (conInfo == null)
                    return null;

                return conInfo.GetGuids(Source);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static List<string> GetGuids(short DepId, int hashId)
        {
            try
            {

                // The aggregator can return more than one guid for a hash id. GetConnection(short,
                // int) uses only the first.
                DepId2ConnectionInfo.TryGetValue(DepId, out var conInfo);
                if (conInfo == null)
                    return null;

                return conInfo.GetGuids(hashId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static bool Contains(String guid)
        {
            try
            {
                // A null guid makes ContainsKey throw ArgumentNullException, which is logged here
                // as a false result.
                return Guid2ConnectionData.ContainsKey(guid);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Removes a connection. In order, it tells ServerMessaging, writes a server log entry and
        /// a disconnect time, counts the metric, starts removal from the department aggregator on
        /// the thread pool, and removes the entry from the guid map. The task it returns is already
        /// complete; the aggregator removal started here is not awaited.
        /// </summary>
        public static Task UnHandleConnection(ClsConnectionData connection, string Reason, ENSource source)
        {
            int line = 0;
            try
            {
                if (connection == null)
                    return Task.CompletedTask;

                

                ServerMessaging.UnHandledConnection(connection.Guid);
                // The log text is built from the reason and connection.ToString(false). The task
                // returned by InsertLogAsync is not awaited here.
                Initializer.Dal.ServerLog.InsertLogAsync(connection?.Ip ?? "", 0, 1, "UnHandleConnection_" + Reason + "_" + connection?.ToString(false));
                Initializer.Dal.ClientLoginHistory.InsertDisconnectTime(connection?.Guid ?? "", DateTime.Now, Reason);
                // The metric is labelled with the source passed in, not the connection's own
                // Source.
                UnhandleConnectionMetrics(connection.DepId, source);

                
                ConnectionDataAggregator agg = null;
                line = 3;
                if (connection != null)
                    DepId2ConnectionInfo.TryGetValue(connection.DepId, out agg);


                line = 5;
                line = 6;
                if (connection != null && agg != null)
                    Task.Run(() => agg?.UnHandleConnection(connection, Reason));

                line = 10;

                line = 11;
                // Removal from the guid map is synchronous. Once the method returns,
                // GetConnection(guid) gives null for this connection.
                if (connection != null)
                    Guid2ConnectionData.TryRemove(connection.Guid, out _);

                line = 15;

                line = 20;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("UnHandleConnection(string ConnectionUniqueId) Line:{0}", line));
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Searches a snapshot of the department's connections for a HashId match. Only the first
        /// match is unhandled; the await completes at once because the called overload returns a
        /// completed task.
        /// </summary>
        public static async Task UnHandleConnection(short DepId, int HashId, string reason, ENSource source)
        {
            try
            {
                var list = GetConnectionsData(DepId);
                var connection = list?.Where(P => P?.HashId == HashId)?.FirstOrDefault();
                if (connection != null)
                    await UnHandleConnection(connection, reason, source);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "UnHandleConnection(short DepId, int HashId)");
            }
        }
        /// <summary>
        /// Registers a connection after a login. It logs the request, computes hash data from the
        /// user, database and device ids, and looks up the stored hash id. It unhandles any
        /// existing connection with that hash id in the department and inserts a new hash and
        /// first-sync row when none was found. It then builds and registers the connection data. On
        /// any failure it logs the step and returns null.
        /// </summary>
        public static async Task<ClsConnectionData> HandleConnection(WebContextHolder context, string ConnectionUniqueId, short DepId, LoginExtention LoginRequest, WebUserInformation LoginResponse, string Ip)
        {
            int line = 1;
            try
            {
                line = 2;
                System.Diagnostics.Debug.WriteLine($"≡[HandleConnection] connction id :{ConnectionUniqueId}//Server:{context}//IsOwned:{true}//depId:{DepId}");

                line = 3;
                // This server log entry is written before LoginResponse is checked, so even a
                // failed call leaves a record.
                Initializer.Dal.ServerLog.InsertLogAsync(Ip ?? "", 0, 0, $"HandleConnection DepId:{DepId}//Ip:{Ip ?? ""}//result:{LoginResponse?.ST}//request:{LoginRequest?.ToString(false) ?? ""}");

                line = 4;
                if (LoginResponse == null)
                    throw new NullReferenceException("LoginResponse");

                line = 5;
                // LoginRequest is dereferenced here without a null check. A null request therefore
                // ends in the catch with step 5.
                var hashData = await ClsConnectionData.CalcHashDataAsync(LoginResponse.UserId, LoginRequest.DbGuid, LoginResponse.HesabTreeId, LoginRequest.AndroidIme, LoginRequest.LkSerial, LoginRequest.CpuSerial);

                line = 6;
                var HashId = await Initializer.Dal.Sync.GetHashIdAsync(hashData);

                line = 7;
                // This runs before the HashId check, so when the lookup returned zero or less it
                // searches the department for connections with that value.
                await UnHandleConnection(DepId, HashId, "HandleConnection then unhandled old connections", LoginRequest?.Source ?? ENSource.Unknown);

                line = 8;
                // A hash id of zero or less is treated as not stored: a new hash is inserted, and
                // its id replaces HashId for the first-sync row and for the new connection.
                if (HashId <= 0)
                {
                    line = 9;
                    HashId = await Initializer.Dal.Sync.InsertHashAsync(hashData);

                    line = 10;
                    await Initializer.Dal.Sync.InsertFisrtSyncAsync(HashId, DepId, LoginResponse.UserId, LoginResponse.UserAccId, LoginRequest.LkSerial, LoginRequest.AndroidIme, LoginRequest.DbGuid);
                    line = 11;
                }
                line = 12;
                DepId2ConnectionInfo.TryGetValue(DepId, out var depConnections);

                line = 13;
                if (depConnections == null)
                {
                    line = 14;
                    line = 15;
                    // The aggregator under the key is shared, as in
                    // HandleAnotherServerConnectionAsync.
                    line = 16;
                    // When the department has no aggregator yet, GetOrAdd creates one. Concurrent
                    // callers all get the one that ends up stored under the key.
                    depConnections = DepId2ConnectionInfo.GetOrAdd(DepId, _ => new ConnectionDataAggregator());
                    line = 17;
                }
                line = 18;

                var ConnectionData = await ClsConnectionData.FactoryAsync(context, ConnectionUniqueId, LoginRequest, LoginResponse, HashId, Ip);



                line = 19;
                // Uses the same order as the remote path: the aggregator first, then the guid map
                // under ConnectionUniqueId.
                depConnections.Add(ConnectionData, ConnectionUniqueId);
                line = 20;
                Guid2ConnectionData.TryAdd(ConnectionUniqueId, ConnectionData);

                line = 21;
                ServerMessaging.HandledConnection(ConnectionData);
                line = 22;
                // The metric uses the Source of the built connection data, unlike the unhandle
                // metric, which takes a source parameter.
                HandleConnectionMetrics(DepId, ConnectionData.Source);
                return ConnectionData;
            }
            catch (Exception ex)
            {
                // If the failure comes after step 7, the old connections have already been
                // unhandled and any hash rows already inserted remain.
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}//Request:{1}", line, LoginRequest));
                return null;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns false for an unknown department or on error. Otherwise the aggregator answers
        /// for the given long hash id.
        /// </summary>
        public static bool IsOnline(short DepId, long hashId)
        {
            try
            {
                DepId2ConnectionInfo.TryGetValue(DepId, out var conInfo);
                if (conInfo == null)
                    return false;

                return conInfo.IsOnline(hashId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs the login checks one by one. Each rejection returns through a Status helper that
        /// sets extention and logs it. The order is: credentials, user state, source type, expiry,
        /// department state, device binding, accounting link, then the user information load. The
        /// finally block counts every result held in extention and, for unsuccessful results, sets
        /// the minimum log level read from the user's Sync settings.
        /// </summary>
        public static async Task<LoginExtention> ProcessLoginAsync(LoginRequestEventArgs e, CancellationToken token)
        {
            using (PacketParser.Entities.JaegerMonitor jm = new PacketParser.Entities.JaegerMonitor())
            {
                int line = 0;
                LoginExtention extention = default;
                // The default is Warning. It is replaced only when the user is found and a Sync
                // record with a MinLogLevel is loaded.
                Microsoft.Extensions.Logging.LogLevel logLevel = Microsoft.Extensions.Logging.LogLevel.Warning;
                try
                {
                    WebUser user = null;
                    WebDepartment dep = null;
                    WebUserInformation userInformation = null;


                    line = 1;
                    // Returns null without touching extention, so no login metric is counted for
                    // this case.
                    if (e is null || e.ConnectionData is null)
                        return null;
                    
                    // An empty DbGuid is replaced by a fixed Guid before any hash is computed or
                    // data is loaded.
                    if (e.ConnectionData.DbGuid == Guid.Empty)
                        e.ConnectionData.DbGuid = Guid.Parse("123e4567-e89b-12d3-a456-426655440000");

                    line = 50;
                    // Blank or whitespace-only credentials count as not found. A null Username or
                    // Password throws at Trim and ends in the exception result.
                    if (e.ConnectionData.Username.Trim() == "" || e.ConnectionData.Password.Trim() == "")
                        return Status_NotExists(e, out extention);

                    line = 53;
                    user = await Initializer.Dal.User.LoadDataAsync(e.ConnectionData.Username, e.ConnectionData.Password);

                    Sync sync = null;
                    // For a known user, the Sync record is found through the hash of user id and
                    // device ids, with HesabTreeId set to 0. It is used only to read MinLogLevel,
                    // and both temporaries are cleared afterwards.
                    if ((user?.Id ?? 0) > 0)
                    {
                        var hashData = await ClsConnectionData.CalcHashDataAsync(user?.Id ?? 0, e.ConnectionData.DbGuid, 0, e.ConnectionData.AndroidIme, e.ConnectionData.LkSerial, e.ConnectionData.CpuSerial, token);

                        line = 3;
                        
                            var HashId = await Initializer.Dal.Sync.GetHashIdAsync(hashData, token);
                            sync = (await Initializer.Dal.Sync.LoadDataAsync(HashId, token))?.value;

                        logLevel = sync?.MinLogLevel ?? Microsoft.Extensions.Logging.LogLevel.Warning;
                        hashData = null;
                        sync = null;
                    }

                    line = 10;
                    // Missing users, non-positive ids and a false Status all produce the same
                    // not-found result.
                    if (user == null || user.DepId <= 0 || user.Id <= 0 || !user.Status)
                        return Status_NotExists(e, out extention);

                    line = 15;
                    if (user?.Status != true)
                        return Status_DeletedUser(e, out extention, user);

                    line = 20;
                    // A user whose Type is Unknown takes the source of its first login, which is
                    // saved. Any other type must match the request's source exactly.
                    if (e.ConnectionData.Source != user.Type)
                    {
                        if (user.Type == ENSource.Unknown)
                        {
                            user.Type = e.ConnectionData.Source;
                            await Initializer.Dal.User.SaveAsync(user.DepId, user, "ProcessLoginAsync");
                        }
                        else
                            return Status_SourceMismatch(e, out extention, user);
                    }

                    line = 40;
                    // Expiry is compared with local time, so an ExpireDate earlier than now
                    // rejects the login.
                    if (user.ExpireDate < DateTime.Now)
                        return Status_UserExpired(e, out extention, user);

                    line = 450;
                    if (user == null)
                        throw new NullReferenceException("User is null!!");

                    line = 451;
                    dep = await Initializer.Dal.Department.LoadDataAsync(user.DepId);

                    line = 452;
                    // A missing department is reported as an exception result whose message
                    // carries the user's DepId, or -1 when the user is null.
                    if (dep == null)
                        return (extention = new LoginExtention(EnLoginResult.exception, string.Format("dep is null//User.DepId:{0}", user?.DepId ?? -1), null, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword));

                    line = 453;
                    // Department checks run in this order: not verified, then expired, then
                    // deleted.
                    if (dep.StTaeed == EnDepartmentStatus.NotVerified)
                        return Status_DepartmentNotVerified(e, out extention, dep);

                    line = 50;
                    if (dep.DateExpire < DateTime.Now)
                        return Status_DepartmentExpired(e, out extention, dep);

                    line = 55;
                    if (dep?.Status != true)
                        return Status_DepartmentDeleted(e, out extention, dep);

                    line = 60;
                    if (user.Type == ENSource.Unknown && e.ConnectionData.AndroidIme != default && e.ConnectionData.Source == ENSource.Post)
                    {
                        user.Type = ENSource.Post;
                        await Initializer.Dal.User.SaveAsync(user.DepId, user, "ProcessLoginAsync2");
                    }

                    line = 65;
                    // DocumentCloud users are bound to one CPU serial. The first non-empty serial
                    // is stored, and a later different serial is rejected as duplicate. One fixed
                    // serial value skips the check, and one department id is exempt from the
                    // rejection.
                    if (e.ConnectionData.CpuSerial != "05100000000" && user.Type == ENSource.DocumentCloud && !string.IsNullOrEmpty(e.ConnectionData.CpuSerial))
                    {
                        if (string.IsNullOrEmpty(user.PC_Serial))
                        {
                            user.PC_Serial = e.ConnectionData.CpuSerial;
                            await Initializer.Dal.User.SetPcSerialAsync(dep.Id, e.ConnectionData.CpuSerial);
                            user.PC_Serial = e.ConnectionData.CpuSerial;
                        }
                        else if (user.PC_Serial != e.ConnectionData.CpuSerial && dep.Id != 832)
                            return Status_Duplicate(e, out extention, user);
                    }

                    line = 70;
                    if (user.Type == ENSource.Unknown && e.ConnectionData.DbGuid != Guid.Empty && e.ConnectionData.HardSerial != "" && e.ConnectionData.CpuSerial != "" && e.ConnectionData.Source == ENSource.Accounting)
                    {
                        user.Type = ENSource.Accounting;
                        await Initializer.Dal.User.SaveAsync(user.DepId, user, "ProcessLoginAsync3");
                    }

                    line = 75;
                    if (user.Type == ENSource.Unknown && e.ConnectionData.DbGuid != Guid.Empty && e.ConnectionData.HardSerial != "" && e.ConnectionData.CpuSerial != "" && e.ConnectionData.Source == ENSource.DocumentCloud)
                    {
                        user.Type = ENSource.DocumentCloud;
                        await Initializer.Dal.User.SaveAsync(user.DepId, user, "ProcessLoginAsync4");
                    }

                    line = 80;
                    // Post users are bound to an Android IME the same way. When the stored and new
                    // values differ, ImeSeprator parses both. If both are valid and their Serial
                    // parts match, the new IME replaces the old one; otherwise the login is
                    // rejected as duplicate. One fixed IME value skips the whole check.
                    if (e.ConnectionData.AndroidIme != 5100000000 && user.Type == ENSource.Post)
                    {
                        if (user.AndroidIme <= 0)
                        {
                            await Initializer.Dal.User.SetAndroidImeAsync(user.Id, e.ConnectionData.AndroidIme);
                            user.AndroidIme = e.ConnectionData.AndroidIme;
                        }
                        else if (user.AndroidIme != e.ConnectionData.AndroidIme)
                        {
                            var newImeSeprator = new PacketParser.Assistance.ImeSeprator(e.ConnectionData.AndroidIme);
                            var OldImeSeprator = new PacketParser.Assistance.ImeSeprator(user.AndroidIme);

                            if (OldImeSeprator.IsValidIme && newImeSeprator.IsValidIme && OldImeSeprator.Serial == newImeSeprator.Serial)
                            {
                                await Initializer.Dal.User.SetAndroidImeAsync(user.Id, e.ConnectionData.AndroidIme);
                                user.AndroidIme = e.ConnectionData.AndroidIme;
                            }
                            else
                                return Status_Duplicate(e, out extention, user);
                        }
                    }

                    line = 100;
                    // Users must be linked to an accounting user (UserAccId greater than 0),
                    // except for the four source types listed here.
                    if (user.UserAccId <= 0 && user.Type != ENSource.LanteTecRestServer && user.Type != ENSource.BackupCloud && user.Type != ENSource.Accounting && user.Type != ENSource.RemoteSourceHub)
                        return Status_AccountingUserNotAssigned(e, out extention, user);

                    // Accounting users take the request's DbGuid the first time they log in with
                    // none stored. One department id is excluded from this.
                    if (user.Type == ENSource.Accounting && dep.Id != 256 && user.DBGuid == Guid.Empty)
                    {
                        await Initializer.Dal.User.SetDBGuidAsync(user.Id, e.ConnectionData.DbGuid);
                        user.DBGuid = e.ConnectionData.DbGuid;
                    }

                    line = 105;
                    token.ThrowIfCancellationRequested();
                    // For WpfBussines and SelnoraMarket with customer credentials, a load failure
                    // other than cancellation is logged and reported as an unknown customer.
                    // Cancellation is rethrown and handled in the outer catch.
                    if ((e.ConnectionData.Source == ENSource.WpfBussines || e.ConnectionData.Source == ENSource.SelnoraMarket) && !string.IsNullOrEmpty(e.ConnectionData.CustomerUsername) && !string.IsNullOrEmpty(e.ConnectionData.CustomerPassword))
                    {
                        try
                        {
                            userInformation = await Initializer.Dal.UserInformation.LoadDataAsync(e.ConnectionData.Username, e.ConnectionData.Password, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword, e.ConnectionData.LkSerial, e.ConnectionData.CpuSerial, e.ConnectionData.AndroidIme, token);

                            if (userInformation == null)
                                return Status_CustomerNotExist(e, out extention);
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex, "Data:" + e?.ToString(false));

                            return Status_CustomerNotExist(e, out extention);
                        }
                    }
                    else
                    {
                        // Other sources, and the two sources above when customer credentials are
                        // missing, load user information by DbGuid instead of customer
                        // credentials. Exceptions from this call go to the outer catch.
                        var ui = await Initializer.Dal.UserInformation.LoadDataAsync(e.ConnectionData.Username, e.ConnectionData.Password, e.ConnectionData.DbGuid, e.ConnectionData.LkSerial, e.ConnectionData.CpuSerial, e.ConnectionData.AndroidIme, token);
                        userInformation = ui;
                    }

                    line = 120;
                    // For client versions up to 10, the loaded settings get EndMaliYearDate set to
                    // one year from now before being returned.
                    if (e.ConnectionData.ClientVersion <= 10 && userInformation?.GlobalSettings?.Sanads != null)
                        userInformation.GlobalSettings.Sanads.EndMaliYearDate = DateTime.Now.AddYears(1);

                    token.ThrowIfCancellationRequested();
                    if (userInformation == null)
                    {
                        Log.Warning("userInfo not found.");

                        // A null result from either load path is reported as customer not found.
                        return Status_CustomerNotExist(e, out extention, userInformation);
                    }

                    line = 125;
                    token.ThrowIfCancellationRequested();
                    // For these six sources, the loaded information must carry a non-empty UserAcc
                    // guid.
                    if ((e.ConnectionData.Source == ENSource.WpfBussines || e.ConnectionData.Source == ENSource.ClientBackup || e.ConnectionData.Source == ENSource.DocumentCloud || e.ConnectionData.Source == ENSource.Post || e.ConnectionData.Source == ENSource.WebBussines || e.ConnectionData.Source == ENSource.SelnoraMarket) && (userInformation?.UserAcc?.Guid ?? Guid.Empty) == Guid.Empty)
                        return Status_AccountingUserNotAssigned(e, out extention, user, userInformation);

                    line = 130;
                    token.ThrowIfCancellationRequested();
                    user.LastLogin = DateTime.Now;
                    // LastLogin is set on the in-memory user and stored; the returned value is
                    // discarded.
                    _ = await Initializer.Dal.User.SetLastLoginAsync(user.Id, DateTime.Now);


                    line = 135;
                    token.ThrowIfCancellationRequested();
                    // Status_Success sets extention through the out parameter, and the assignment
                    // then stores the same object again.
                    return (extention = Status_Success(e, out extention, userInformation));
                }
                catch (OperationCanceledException ex)
                {
                    // On cancellation, whatever connection is registered under the request's
                    // unique id is unhandled, and a canceled result carrying the exception message
                    // is returned.
                    ConnectionManager.UnHandleConnection(ConnectionManager.GetConnection(e.ConnectionUniqueId), "Instance_OnLogin", e?.ConnectionData?.Source ?? ENSource.Unknown);
                    return new LoginExtention(EnLoginResult.canceled, ex.Message, null, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line:{0}//Data:", line) + e?.ToString(false));

                    // Other exceptions are logged with the step and request data and returned as
                    // an exception result. Results built in these catch blocks are not stored in
                    // extention, so the finally block counts them only if extention had already
                    // been set.
                    return new LoginExtention(EnLoginResult.exception, ex.Message, null, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
                }
                finally
                {
                    if (extention != null)
                    {
                        ProcessLoginMetrics(extention, e?.ConnectionData?.Source ?? ENSource.Unknown);

                        // Only unsuccessful results carry the Sync-derived MinLogLevel.
                        if (extention.Status != EnLoginResult.successful)
                            extention.MinLogLevel = logLevel;
                    }

                }
            }
        }

        /// <summary>
        /// Every Status helper follows this pattern. It builds a LoginExtention with one status, a
        /// fixed user-facing message, optional user information and the customer credentials echoed
        /// from the request, assigns it to the out parameter, logs it and returns it. Success logs
        /// at Debug; the others log at Warning.
        /// </summary>
        static LoginExtention Status_Success(LoginRequestEventArgs e, out LoginExtention extension, WebUserInformation userInfo)
        {
            extension = new LoginExtention(EnLoginResult.successful, "", userInfo, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Log.Debug("successful login. user: {@user_id}", userInfo?.UserId);
            return extension;
        }
        /// <summary>
        /// Logs the customer username. The user information passed in is attached to the result and
        /// may be null.
        /// </summary>
        static LoginExtention Status_CustomerNotExist(LoginRequestEventArgs e, out LoginExtention extension, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.userNotFound;
            extension = new LoginExtention(res, "نام کاربری یا کلمه عبور وارد شده(مشتری) صحیح نمیباشد.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Log.Warning("unsuccessful login. customer does not exist. {@login_status}, {@customer_username}", res, e.ConnectionData.CustomerUsername);
            return extension;
        }
        /// <summary>
        /// Called both before and after user information is loaded. Only the second call attaches
        /// that information.
        /// </summary>
        static LoginExtention Status_AccountingUserNotAssigned(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.AccountingUserNoRelationship;
            extension = new LoginExtention(res, "هرکاربر وب سرویس باید به یکی از کاربران نرم افزار حسابداری ارتباط داده شود تا از سطوح دسترسی آن کاربر جهت تبادل داده ها استفاده شود.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Log.Warning("unsuccessful login. accounting user is not assigned. {@login_status}, user: {@user_id}", res, user?.Id);
            return extension;
        }
        /// <summary>
        /// Used for both CPU-serial and IME conflicts. The log carries only the user id.
        /// </summary>
        static LoginExtention Status_Duplicate(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.duplicate;
            extension = new LoginExtention(res, "استفاده اشتراکی از یک کلید برای بیش از یک دستگاه.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Log.Warning("unsuccessful login. duplicate. {@login_status}, user: {@user_id}", res, user?.Id);
            return extension;
        }
        /// <summary>
        /// Department helpers log the department id; a null department logs a null id.
        /// </summary>
        static LoginExtention Status_DepartmentDeleted(LoginRequestEventArgs e, out LoginExtention extension, WebDepartment dep, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.depDeleted;
            extension = new LoginExtention(res, "دپارتمان حذف شده است.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Log.Warning("unsuccessful login. department is deleted. {@login_status}, dep: {@dep_id}", res, dep?.Id);
            return extension;
        }
        static LoginExtention Status_DepartmentExpired(LoginRequestEventArgs e, out LoginExtention extension, WebDepartment dep, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.depExpired;
            extension = new LoginExtention(res, "تاریخ انقضاء دپارتمان به پایان رسیده است.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Log.Warning("unsuccessful login. department is expired. {@login_status}, dep: {@dep_id}", res, dep?.Id);
            return extension;
        }
        static LoginExtention Status_DepartmentNotVerified(LoginRequestEventArgs e, out LoginExtention extension, WebDepartment dep, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.notverified;
            extension = new LoginExtention(res, "این دپارتمان در وضعیت تایید شده نمیباشد.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Log.Warning("unseccessful login. department is not verified. {@login_status}, dep: {@dep_id}", res, dep?.Id);
            return extension;
        }
        /// <summary>
        /// The log carries both user id and department id.
        /// </summary>
        static LoginExtention Status_UserExpired(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.userExpired;
            extension = new LoginExtention(res, "کاربر منقضی شده است.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Log.Warning("unsuccesful login. user expired. {@login_status}, userId: {@user_id}, dep: {@dep_id}", res, user?.Id, user?.DepId);
            return extension;
        }
        static LoginExtention Status_SourceMismatch(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.BadSourceTypesMismatch;
            extension = new LoginExtention(res, "کاربر تعریف شده با نوع محصول لاگین شده همخوانی ندارند.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Log.Warning("unsuccessful login. source mismatch. {@login_status}, user: {@user_id}", res, user?.Id);
            return extension;
        }
        static LoginExtention Status_NotExists(LoginRequestEventArgs e, out LoginExtention extension, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.userNotFoundOrBadPass;
            extension = new LoginExtention(res, "نام کاربری یا کلمه عبور وارد شده صحیح نمیباشد.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            Serilog.Log.Warning("unsuccessful login. user does not exist. {@login_status}, username: {@username}", res, e.ConnectionData.Username);
            return extension;
        }
        static LoginExtention Status_DeletedUser(LoginRequestEventArgs e, out LoginExtention extension, WebUser user, WebUserInformation userInformation = null)
        {
            var res = EnLoginResult.userDeleted;
            extension = new LoginExtention(res, "کاربر حذف شده است.", userInformation, e.ConnectionData.CustomerUsername, e.ConnectionData.CustomerPassword);
            // user.Id is read without a null check, unlike the other helpers.
            Log.Warning("unsuccessful login. user is deleted. {@login_status}, user: {@user_id}", res, user.Id);
            return extension;
        }



        static void ProcessLoginMetrics(LoginExtention extention, ENSource source)
        {
            // Increments the login counter labelled by result status and source. prometheus-net
            // matches label values by position.
            SystemMetrics.Login.WithLabels(extention.Status.ToString(), source.ToString()).Inc();
        }
        static void HandleConnectionMetrics(short depId, ENSource source)
        {
            // Label values are passed as source, then department id. Their order must match the
            // label names the counter was created with.
            SystemMetrics.ConnectionsHandled.WithLabels(source.ToString(), depId.ToString()).Inc();
        }
        static void UnhandleConnectionMetrics(short depId, ENSource source)
        {
            // Uses the same label order as the handled counter, so handled and unhandled counts
            // can be compared per source and department.
            SystemMetrics.ConnectionsUnhandled.WithLabels(source.ToString(), depId.ToString()).Inc();
        }
    }
}
