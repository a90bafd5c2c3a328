/*
 * Maps one AttPersonBusiness onto another for the PacketParser mapper interface. A null source
 * gives null; otherwise the caller's destination, or a new AttPersonBusiness bound to contextGuid,
 * is returned, and only the null state of source is read. List mapping goes to MapperUtilities
 * with this instance as the per-item mapper.
 */
using EntityCache.Business.Attendance;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Attandance
{
    public class AttPersonMapper : IItemAsyncMapper<AttPersonBusiness, AttPersonBusiness>
    {
        public Task<AttPersonBusiness> MapAsync(string contextGuid, AttPersonBusiness source, AttPersonBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AttPersonBusiness(contextGuid);
            }
            catch (Exception e)
            {
                // Any exception here is logged with an empty message and not rethrown, so control
                // falls through and returns destination as it stood.
                Log.Error(e, "");
            }

            return Task.FromResult(destination);
        }

        public Task<List<AttPersonBusiness>> MapListAsync(string contextGuid, IEnumerable<AttPersonBusiness> source, List<AttPersonBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        static public AttPersonMapper Instance { get; private set; } = new AttPersonMapper();
    }
}
