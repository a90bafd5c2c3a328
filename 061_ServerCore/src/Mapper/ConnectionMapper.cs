/*
 * Converts connection records between ConnectionData and ClsConnectionData in both directions, one
 * item at a time or as lists. Each single-item map returns null for a null source. Otherwise it
 * loads the WebUser for source.UserId, creates a ClsConnectionData with that user when no
 * destination is supplied, and copies the same set of connection fields across. The list methods
 * pass this mapper to a shared extension, which runs these single-item maps for each element. The
 * class has no fields, so the one static Instance can serve all callers.
 */
using Server.Core.Assistance;
using Server.Core.Connection;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Mapper
{
    /// <summary>
    /// Both mapping directions live in one class, so the two copy lists must stay in step; a field
    /// added to one and not the other would be lost on a round trip.
    /// </summary>
    public class ConnectionMapper :
        IItemAsyncMapper<ClsConnectionData, ConnectionData>,
        IItemAsyncMapper<ConnectionData, ClsConnectionData>
    {
        public async Task<ConnectionData> MapAsync(string contextGuid, ClsConnectionData source, ConnectionData destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // The user lookup runs for every non-null source; its result feeds the constructor
                // only when no destination is given, and a failure here is logged and rethrown
                // like any other.
                WebUser user = await Initializer.Dal.User.LoadDataAsync(source.UserId);

                if (destination == null)
                    destination = new ClsConnectionData(user, null);
                destination.UserDepGuid = source.UserDepGuid;
                destination.AndroidIme = source.AndroidIme;
                destination.ClientVersion = source.ClientVersion;
                destination.CompressedMode = source.CompressedMode;
                destination.ConnectionStartTime = source.ConnectionStartTime;
                destination.Context = source.Context;
                destination.CustomerTafsilGuid = source.CustomerTafsilGuid;
                destination.DbGuid = source.DbGuid;
                destination.DepId = source.DepId;
                destination.Guid = source.Guid;
                destination.HashId = source.HashId;
                destination.Ip = source.Ip;
                destination.LkSerial = source.LkSerial;
                destination.Source = source.Source;
                destination.TotalRecivedBytes = source.TotalRecivedBytes;
                destination.TotalRecivedForDisplay = source.TotalRecivedForDisplay;
                destination.UserAccGuid = source.UserAccGuid;
                destination.UserId = source.UserId;
                return destination;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<List<ConnectionData>> MapListAsync(string contextGuid, IEnumerable<ClsConnectionData> source, List<ConnectionData> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Passes 20 as maxParalelAsyncTasks; each element still triggers its own user lookup
            // inside MapAsync.
            return source.MapListAsync(contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
        }

        public async Task<ClsConnectionData> MapAsync(string contextGuid, ConnectionData source, ClsConnectionData destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                WebUser user = await Initializer.Dal.User.LoadDataAsync(source.UserId);

                // When a destination is supplied, its existing user is kept; only the listed
                // fields are overwritten, and any other state on it is left as it was.
                if (destination == null)
                    destination = new ClsConnectionData(user, null);
                destination.UserDepGuid = source.UserDepGuid;
                destination.AndroidIme = source.AndroidIme;
                destination.ClientVersion = source.ClientVersion;
                destination.CompressedMode = source.CompressedMode;
                destination.ConnectionStartTime = source.ConnectionStartTime;
                destination.Context = source.Context;
                destination.CustomerTafsilGuid = source.CustomerTafsilGuid;
                destination.DbGuid = source.DbGuid;
                destination.DepId = source.DepId;
                destination.Guid = source.Guid;
                destination.HashId = source.HashId;
                destination.Ip = source.Ip;
                destination.LkSerial = source.LkSerial;
                destination.Source = source.Source;
                destination.TotalRecivedBytes = source.TotalRecivedBytes;
                destination.TotalRecivedForDisplay = source.TotalRecivedForDisplay;
                destination.UserAccGuid = source.UserAccGuid;
                destination.UserId = source.UserId;
                return destination;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Rethrowing after logging keeps the original exception for the caller, so a
                // failed map both appears in the error log and stops the mapping.
                throw;
            }
        }

        public Task<List<ClsConnectionData>> MapListAsync(string contextGuid, IEnumerable<ConnectionData> source, List<ClsConnectionData> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
        }

        /// <summary>
        /// Gets the static instance of the <see cref="ConnectionMapper"/>.
        /// </summary>
        public static ConnectionMapper Instance { get; private set; } =
            new ConnectionMapper();
    }
}
