/*
 * Keeps the live connections indexed two ways: by HashId in a concurrent dictionary, and by
 * ENSource in per-source lists. Add registers a connection in both indexes, and UnHandleConnection
 * removes it from both, logs the event and disposes it. The remaining methods read Guids or online
 * state from one index or the other. The source lists are only read or changed under sourceLock,
 * while the hash index relies on ConcurrentDictionary alone. Dispose disposes every held
 * connection and leaves both dictionaries null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using ServerHub.Dal.Initializer;

namespace ServerHub.Connection
{
    /// <summary>
    /// Connection کانکشن ها را در یک کلس مجزا نگه می داریم
    /// Source , Hash  ارگانهای مختلف
    /// </summary>
    public class ConnectionDataAggregator : IDisposable
    {
        /// <summary>
        /// Skips null and disposed entries and copies the result into a list, so callers enumerate
        /// a snapshot rather than the live dictionary.
        /// </summary>
        public IEnumerable<ClsConnectionData> Connections => Hash2Connection.Values?.Where(e => e != null && !e.IsDisposed)?.ToList();

        /// <summary>
        /// The per-source List is not thread-safe; only the dictionary slot is concurrent, so
        /// every read or change of a source list is made under sourceLock.
        /// </summary>
        private ConcurrentDictionary<ENSource, List<ClsConnectionData>> source2Connection =
            new ConcurrentDictionary<ENSource, List<ClsConnectionData>>();

        /// <summary>
        /// Taken by every method that reads or changes source2Connection or its lists.
        /// </summary>
        private readonly object sourceLock = new object();

        /// <summary>
        /// One entry per HashId; a later Add with the same HashId replaces the earlier connection
        /// in this index only.
        /// </summary>
        private ConcurrentDictionary<long, ClsConnectionData> Hash2Connection = new ConcurrentDictionary<long, ClsConnectionData>();


        public void Add(ClsConnectionData connection, string guid)
        {
            // Records the last step reached, so the logged error shows where Add failed.
            int cnt = 0;
            List<ClsConnectionData> connectionsBySource = null;
            try
            {
                cnt = 1;
                cnt = 2;
                cnt = 3;
                lock (sourceLock)
                {
                    source2Connection.TryGetValue(connection.Source, out connectionsBySource);

                    //اگر وجود ندارد
                    cnt = 400;
                    // A missing list and an empty list are handled alike: the slot gets a new
                    // one-element list.
                    if (!(connectionsBySource?.Any() ?? false))
                    {
                        cnt = 41;
                        connectionsBySource = new List<ClsConnectionData> {connection};
                        cnt = 6;
                        // درون این تی تبادلاتی دارد source همه کسانی که نوع
                        source2Connection.TryRemove(connection.Source, out var temp);
                        cnt = 7;
                        source2Connection.TryAdd(connection.Source, connectionsBySource);
                        cnt = 8;
                    }
                    else
                    {
                        //وجود دارد
                        cnt = 50;
                        // The list is the same object held by the dictionary, so appending needs
                        // no re-insert; adding the same connection twice leaves it in the list
                        // twice.
                        connectionsBySource.Add(connection);
                    }
                }

                //کانکشن ها
                cnt = 15;
                // Remove-then-add overwrites: a previous connection with this HashId leaves this
                // index but stays in its source list.
                Hash2Connection.TryRemove(connection.HashId, out var temp1);
                cnt = 16;
                Hash2Connection.TryAdd(connection.HashId, connection);
                cnt = 17;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, $"Line:{cnt}//connectionsBySource is null:{connectionsBySource == null}");
            }
        }

        /// <summary>
        /// Returns an empty list for an unknown source, whereas GetGuids(ENSource) returns null.
        /// </summary>
        public List<string> GetConnections(ENSource source)
        {
            var result = new List<string>();
            lock (sourceLock)
            {
                source2Connection.TryGetValue(source, out var item);
                if (item != null)
                    foreach (var connection in item)
                        result.Add(connection.Guid);
            }

            return result;
        }

        internal ClsConnectionData getConnection(int HashId)
        {
            ClsConnectionData temp;
            // Yields null when the HashId is not registered.
            Hash2Connection.TryGetValue(HashId, out temp);
            return temp;
        }

        public List<string> GetGuids()
        {
            try
            {
                var temp = new List<string>();
                if (Hash2Connection != null)
                {
                    // Works on a copy of the values; disposed connections are left out.
                    var nn = Hash2Connection.Values?.ToList();
                    foreach (var n in nn)
                        if (n != null && !n.IsDisposed)
                            temp.Add(n.Guid);
                }

                return temp?.Where(p => (p != null))?.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // On failure the caller gets null, not an empty list.
                return null;
            }
        }

        public List<string> GetGuids(ENSource Source)
        {
            lock (sourceLock)
            {
                source2Connection.TryGetValue(Source, out var item);

                // Null means the source has no slot, as left by UnHandleConnection once its last
                // connection is removed.
                if (item == null)
                    return null;
                var temp = new List<string>();
                foreach (var c in item)
                    temp.Add(c.Guid);

                return temp;
            }
        }

        public List<string> GetGuids(int hashId)
        {
            // Goes through Connections, so disposed entries are excluded; since that index is
            // keyed by HashId, the result has at most one Guid.
            var temp = Connections.Where(e => e.HashId == hashId).Select(e => e.Guid);
            return temp?.ToList();
        }

        internal bool IsOnline(long hashId)
        {
            try
            {
                // Online means present in the hash index; IsDisposed is not checked here.
                Hash2Connection.TryGetValue(hashId, out ClsConnectionData temp);
                if (temp == null)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Each connection is disposed with a reason tag before the dictionaries are dropped.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (Hash2Connection != null)
                {
                    var temp = Hash2Connection.Values?.ToList();
                    foreach (var item in temp)
                        item?.Dispose("ConnectionDataAggregator_Dispose");
                }

                Hash2Connection = null;
                source2Connection = null;
                Hash2Connection = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        internal async Task UnHandleConnection(ClsConnectionData connection, string reason)
        {
            JaegerMonitor monitor = new JaegerMonitor("UnHandleConnection");
            try
            {
                List<ClsConnectionData> sourceCnList = null;
                lock (sourceLock)
                {
                    // The list is taken out, trimmed, and put back only if it still has entries,
                    // so an emptied source loses its slot. This happens under the lock so readers
                    // never see a half-updated list.
                    source2Connection?.TryRemove(connection.Source, out sourceCnList);
                    sourceCnList?.Remove(connection);
                    if (sourceCnList?.Count > 0)
                        source2Connection.TryAdd(connection.Source, sourceCnList);
                }

                // This overload removes the entry only if its value equals this connection, so a
                // newer connection stored under the same HashId is kept.
                Hash2Connection.TryRemove(new KeyValuePair<long, ClsConnectionData>(connection.HashId, connection));
                // The log insert is started on the thread pool and not awaited, so the method does
                // not wait for it.
                Task.Run(() =>
                    Initializer.Dal.ServerLog.InsertLogAsync(connection?.Ip ?? "", 0, 1,
                        $"**UnHandleConnection**_connection //HasdhId:{connection?.HashId}//DepId:{connection?.DepId}//DepName:{connection?.DepName}//User:{connection?.Username}",
                        default, 10));
                // Disposed only after removal from both indexes.
                connection?.Dispose($"{nameof(ConnectionDataAggregator)}.{nameof(UnHandleConnection)}_Reason:{reason}");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
                // Disposed in finally so the monitor is closed even when removal throws.
                monitor?.Dispose();
            }
        }
    }
}
