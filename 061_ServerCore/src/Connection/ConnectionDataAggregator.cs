/*
 * Keeps a registry of live connections indexed two ways: per-source lists guarded by one lock, and
 * a lookup by hash id in a concurrent dictionary. Add puts a connection into both indexes.
 * UnHandleConnection takes it out of both, logs the removal and disposes it. The query methods
 * read guids or connections from one index or the other. The two indexes are updated in separate
 * steps, and after Dispose both dictionaries are null.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Server.Core.Assistance;
using System.Threading;

namespace Server.Core.Connection
{
    public class ConnectionDataAggregator : IDisposable
    {
        /// <summary>
        /// Each source maps to a plain List, so the lists are read and written only inside
        /// sourceLock; the concurrent dictionary does not guard their contents.
        /// </summary>
        ConcurrentDictionary<ENSource, List<ClsConnectionData>> source2Connection = new ConcurrentDictionary<ENSource, List<ClsConnectionData>>();
        /// <summary>
        /// Holds one connection per hash id, so adding a second connection with the same HashId
        /// replaces the first here while both stay in the source list.
        /// </summary>
        ConcurrentDictionary<long, ClsConnectionData> Hash2Connection = new ConcurrentDictionary<long, ClsConnectionData>();
        private readonly object sourceLock = new object();




        /// <summary>
        /// ToList takes a snapshot, so callers can enumerate it while connections change; null and
        /// disposed entries are filtered out.
        /// </summary>
        public IEnumerable<ClsConnectionData> Connections =>
            Hash2Connection.Values?.Where(e => e != null && !e.IsDisposed).ToList();

        public void Add(ClsConnectionData connection, string guid)
        {
            // Linenumber only records the last step reached and is written into the error log if
            // an exception is caught.
            var Linenumber = 0;
            List<ClsConnectionData> connectionsBySource = null;
            try
            {
                Linenumber = 1;

                Linenumber = 2;

                Linenumber = 3;
                lock (sourceLock)
                {
                    source2Connection.TryGetValue(connection.Source, out connectionsBySource);
                    Linenumber = 400;
                    // An empty or absent list is replaced by a new one through remove-then-add,
                    // done inside the lock so no other locked writer interleaves.
                    if(connectionsBySource == null || !connectionsBySource.Any())
                    {
                        Linenumber = 41;
                        connectionsBySource = new List<ClsConnectionData> { connection };
                        Linenumber = 6;
                        source2Connection.TryRemove(connection.Source, out _);
                        Linenumber = 7;
                        source2Connection.TryAdd(connection.Source, connectionsBySource);
                        Linenumber = 8;
                    }
                    else
                    {
                        Linenumber = 50;
                        connectionsBySource.Add(connection);
                    }
                }







                Linenumber = 15;
                // Remove followed by add makes the incoming connection win over any earlier one
                // with the same HashId; these calls run outside sourceLock.
                Hash2Connection.TryRemove(connection.HashId, out _);


                Linenumber = 16;
                Hash2Connection.TryAdd(connection.HashId, connection);


                Linenumber = 17;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{Linenumber}//connectionsBySource is null:{connectionsBySource == null}", "Add");
            }






        }
        public List<string> GetConnections(ENSource source)
        {
            var ReturnedList = new List<string>();
            lock (sourceLock)
            {
                source2Connection.TryGetValue(source, out var connectionsBySource);

                if (connectionsBySource != null)
                {
                    foreach (var connection in connectionsBySource)
                    {
                        ReturnedList.Add(connection.Guid);
                    }
                }
            }
            return ReturnedList;
        }

        /// <summary>
        /// The int argument widens to the long key of the hash index.
        /// </summary>
        internal ClsConnectionData getConnection(int HashId)
        {
            Hash2Connection.TryGetValue(HashId, out var res);
            return res;
        }

        public List<string> GetGuids()
        {
            try
            {
                List<string> list = new List<string>();

                if (Hash2Connection != null)
                {
                    foreach (var connection in Hash2Connection.Values?.ToList())
                    {
                        if (connection == null || connection.IsDisposed) continue;
                        list.Add(connection.Guid);
                    }

                }

                // On exception this returns null instead of an empty list, so callers must check
                // for null.
                return list?.Where(p => p != null)?.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        public List<string> GetGuids(ENSource Source)
        {
            lock (sourceLock)
            {
                source2Connection.TryGetValue(Source, out var connections);
                // Returns null for a source with no list, whereas GetConnections returns an empty
                // list in that case.
                if (connections == null) return null;
                List<string> retruned = new List<string>();
                foreach (var connection in connections)
                {
                    retruned.Add(connection.Guid);
                }
                return retruned;
            }
        }

        /// <summary>
        /// Scans the Connections snapshot, so disposed entries are skipped, and it yields at most
        /// one guid because the index holds one connection per id.
        /// </summary>
        public List<string> GetGuids(int hashId)
        {
            var returnedList = Connections?.Where(e => e.HashId == hashId)?.Select(e => e.Guid);


            return returnedList?.ToList();
        }

        /// <summary>
        /// Checks only presence in the hash index, so a disposed connection that was never removed
        /// still counts as online.
        /// </summary>
        internal bool IsOnline(long hashId)
        {

            try
            {
                Hash2Connection.TryGetValue(hashId, out var res);
                if (res == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return false;
            }


        }

        public void Dispose()
        {
            try
            {
                if (Hash2Connection != null)
                {
                    List<ClsConnectionData> colls = Hash2Connection.Values?.ToList();
                    foreach (var col in colls)
                    {
                        // Every registered connection is disposed but not removed; the indexes are
                        // then dropped by nulling both fields.
                        col?.Dispose(nameof(ConnectionDataAggregator) + "_Dispose");
                    }
                }




                source2Connection = null;
                Hash2Connection = null;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }


        }

        internal async Task UnHandleConnection(ClsConnectionData connection, string reason)
        {
            using (new JaegerMonitor($"{nameof(UnHandleConnection)}", timeout: 60000))
            {
                try
                {
                    List<ClsConnectionData> temp = null;
                    lock (sourceLock)
                    {
                        // The list is taken out, trimmed and put back only if non-empty, so a
                        // source with no connections left disappears and GetGuids(source) then
                        // returns null.
                        source2Connection?.TryRemove(connection.Source, out temp);
                        temp?.Remove(connection);

                        if (temp?.Count > 0)
                        {
                            source2Connection.TryAdd(connection.Source, temp);
                        }
                    }

                    // Removing by key/value pair deletes the entry only if it still maps to this
                    // exact connection, so a newer connection under the same HashId is kept.
                    Hash2Connection.TryRemove(new KeyValuePair<long, ClsConnectionData>(connection.HashId, connection));

                    if (Initializer.Dal.ServerLog != null)
                    {
                        // The log insert runs fire-and-forget; its result and exceptions are not
                        // awaited.
                        _ = Task.Run(()=> Initializer.Dal.ServerLog.InsertLogAsync(connection?.Ip??"", 0, 1, $"**UnHandleConnection**_connection //HasdhId:{connection?.HashId}//DepId:{connection?.DepId}//DepName:{connection?.DepName}//User:{connection?.Username}", CancellationToken.None, 10));
                    }
                    // Disposal comes after both indexes have dropped the connection, and the
                    // reason is appended to the dispose tag.
                    connection?.Dispose(nameof(ConnectionDataAggregator) + ".UnHandleConnection_Reason:" + reason);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

    }

}
