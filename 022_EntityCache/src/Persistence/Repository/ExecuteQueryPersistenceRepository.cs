/*
 * Wraps an SQLite async connection behind IExecuteQueryRepository. The executeAsync overload that
 * omits includeColumnNamesAsFirstRow forwards with that flag set to false, and the forms taking a
 * CancellationToken forward to those without one. Dispose marks the instance disposed and closes
 * the connection on a background task without waiting for it.
 */
using System.Threading;
namespace EntityCache.Persistence.Repository
{
    using EntityCache.Core.Repository;
    using Newtonsoft.Json;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Mapping;
    using SQLite;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    public class ExecuteQueryPersistenceRepository : IExecuteQueryRepository
    {
        private SQLite.SQLiteAsyncConnection _asyncConnection;

        public ExecuteQueryPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection)
        {
            this._asyncConnection = asyncConnection;
        }

        #region IDisposable

        /// <summary>
        /// Ignore, XmlIgnore and JsonIgnore keep this flag out of SQLite column mapping and out of
        /// XML and JSON serialization.
        /// </summary>
        [Ignore]
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; } = false;
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;

                // The connection is copied to a local first because the field is cleared right
                // after, so the background task still closes the original. Its task is discarded,
                // so Dispose returns before closing finishes, and close failures are not seen
                // here.
                var connection = _asyncConnection;
                _ = Task.Run(() => connection?.CloseAsync());
                _asyncConnection = null;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }


        #endregion

        public async Task<List<List<string>>> executeAsync(string query,bool includeColumnNamesAsFirstRow, string tranName)
        {

            return default;
        }
        public Task<List<List<string>>> executeAsync(string query, string tranName)
        {
            return executeAsync(query, false, tranName);
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<List<string>>> executeAsync(string query, CancellationToken token, string tranName = null) => executeAsync(query, tranName);
        public Task<List<List<string>>> executeAsync(string query, bool includeColumnNamesAsFirstRow, CancellationToken token, string tranName = null) => executeAsync(query, includeColumnNamesAsFirstRow, tranName);

    }
}
