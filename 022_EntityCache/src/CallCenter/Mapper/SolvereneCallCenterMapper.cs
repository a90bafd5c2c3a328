/*
 * Copies call-center connection settings field by field between SolvereneCallCenterBase and
 * SolvereneCallCenter, in both directions. Each single-item MapAsync does its work synchronously
 * and hands back an already completed task. The list overloads pass this mapper to
 * MapperUtilities.MapListAsync, which then reaches the single-item overload that matches the
 * element types.
 */
using PacketParser.Issabel;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.CallCenter.Mapper
{
    public class SolvereneCallCenterMapper : IItemAsyncMapper<SolvereneCallCenterBase, SolvereneCallCenter>,
                                            IItemAsyncMapper<SolvereneCallCenter, SolvereneCallCenterBase>
    {
        /// <summary>
        /// A shared instance for callers that need no instance of their own. Only this class can
        /// replace it, but other code can still create new mappers.
        /// </summary>
        public static SolvereneCallCenterMapper Instance { get; private set; } = new SolvereneCallCenterMapper();

        /// <summary>
        /// Maps the base settings into the call-center entity and returns a completed task.
        /// Exceptions are logged and rethrown at once, before any task exists, so callers see them
        /// at the call itself and not on an awaited task.
        /// </summary>
        public Task<SolvereneCallCenter> MapAsync(string contextGuid, SolvereneCallCenterBase source,
                                                 SolvereneCallCenter destination = null, string tranName = "",
                                                 CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result even when a destination was passed. That
                // destination object is left unchanged.
                if (source == null)
                {
                    destination = null;

                    return Task.FromResult(destination);
                }

                // A destination passed in is updated in place and the same reference comes back.
                // Otherwise a new entity is built from contextGuid.
                if (destination == null)
                    destination = new SolvereneCallCenter(contextGuid);

                // The eight assignments must match the reverse overload below, or a round trip
                // through both will drop a field.
                destination.Ip = source.Ip;
                destination.Port = source.Port;
                destination.Queues = source.Queues;
                destination.UserName = source.UserName;
                destination.Password = source.Password;
                destination.FriendllyName = source.FriendllyName;
                destination.LineReleaseCode = source.LineReleaseCode;
                destination.CallCenterStatus = source.CallCenterStatus;

                return Task.FromResult(destination);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

                // The bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// Maps in the reverse direction. A new SolvereneCallCenterBase is built without
        /// contextGuid, so the guid only affects the other direction.
        /// </summary>
        public Task<SolvereneCallCenterBase> MapAsync(string contextGuid, SolvereneCallCenter source,
                                                     SolvereneCallCenterBase destination = null, string tranName = "",
                                                     CancellationToken token = default)
        {
            try
            {
                // As above, a null source returns null and leaves any given destination untouched.
                if (source == null)
                {
                    destination = null;

                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new SolvereneCallCenterBase();

                destination.Ip = source.Ip;
                destination.Port = source.Port;
                destination.Queues = source.Queues;
                destination.UserName = source.UserName;
                destination.Password = source.Password;
                destination.FriendllyName = source.FriendllyName;
                destination.LineReleaseCode = source.LineReleaseCode;
                destination.CallCenterStatus = source.CallCenterStatus;

                return Task.FromResult(destination);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

                throw;
            }
        }

        /// <summary>
        /// Delegates to the shared list helper with this mapper, so each element goes through the
        /// first MapAsync overload.
        /// </summary>
        public Task<List<SolvereneCallCenter>> MapListAsync(string contextGuid,
                                                           IEnumerable<SolvereneCallCenterBase> source,
                                                           List<SolvereneCallCenter> destination = null,
                                                           string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Delegates in the same way; each element goes through the second MapAsync overload.
        /// </summary>
        public Task<List<SolvereneCallCenterBase>> MapListAsync(string contextGuid,
                                                               IEnumerable<SolvereneCallCenter> source,
                                                               List<SolvereneCallCenterBase> destination = null,
                                                               string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
