/*
 * Converts call-center settings field by field between the stored SolvereneCallCenterBase and the
 * context-bound SolvereneCallCenter. Each single-item MapAsync fills a passed-in destination or
 * creates one, and returns a completed task because no step awaits anything. The list overloads
 * hand this mapper to the MapListAsync extension on the source sequence, together with
 * contextGuid, destination and tranName.
 */
using PacketParser.Entities;
using PacketParser.Issabel;
using PacketParser.Mapping;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.CallCenter.Mapper
{
    /// <summary>
    /// Two-way copier between the stored form (SolvereneCallCenterBase) and the runtime form
    /// (SolvereneCallCenter); both directions copy the same eight fields, so a field added to one
    /// direction must be added to the other.
    /// </summary>
    public class SolvereneCallCenterMapper : IItemAsyncMapper<SolvereneCallCenterBase, SolvereneCallCenter>,
        IItemAsyncMapper<SolvereneCallCenter, SolvereneCallCenterBase>
    {
        /// <summary>
        /// The class has no fields, so one shared instance serves all contexts and callers.
        /// </summary>
        public static SolvereneCallCenterMapper Instance { get; private set; } = new SolvereneCallCenterMapper();
        public Task<SolvereneCallCenter> MapAsync(string contextGuid, SolvereneCallCenterBase source, SolvereneCallCenter destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a null result even when a destination was passed, and the
                // passed destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // Only this direction creates the new object with contextGuid; the reverse
                    // direction ignores it.
                    destination = new SolvereneCallCenter(contextGuid);
                }

                // Fields of an existing destination outside these eight keep their values.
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
            catch (Exception ex)
            {
                // The method is not async, so the rethrown exception reaches the caller directly
                // instead of a faulted task.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public Task<SolvereneCallCenterBase> MapAsync(string contextGuid, SolvereneCallCenter source, SolvereneCallCenterBase destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // The stored form is created without a context, and tranName and token go
                    // unused in this direction.
                    destination = new SolvereneCallCenterBase();
                }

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
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public Task<List<SolvereneCallCenter>> MapListAsync(string contextGuid, IEnumerable<SolvereneCallCenterBase> source, List<SolvereneCallCenter> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The token is not passed to the list helper, so cancellation cannot stop a list
            // mapping.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
        public Task<List<SolvereneCallCenterBase>> MapListAsync(string contextGuid, IEnumerable<SolvereneCallCenter> source, List<SolvereneCallCenterBase> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
