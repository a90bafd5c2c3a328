/*
 * Converts a CoupleTaradod pair into a WebAttCoupleTaradod. Its Ktaradod and Vtaradod entries go
 * through LogonPersonalMapper's synchronous Map, and the remaining fields are copied directly.
 * Nothing is awaited, so MapAsync returns an already completed task. MapListAsync applies MapAsync
 * to each element through the shared list extension.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.View.Taradod;

namespace TimeAttendanceDAL.Mapper
{
    public class
        CoupleTaradodMapper : IItemAsyncMapper<CoupleTaradod, WebAttCoupleTaradod>
    {
        public static CoupleTaradodMapper Instance { get; } = new CoupleTaradodMapper();


        public Task<WebAttCoupleTaradod> MapAsync(string contextGuid, CoupleTaradod source,
            WebAttCoupleTaradod destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source returns a completed task holding null.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination
                        = new WebAttCoupleTaradod();
                // Both nested maps get a null destination and the default token, so the caller's
                // cancellation token never reaches them.
                destination.Ktaradod = LogonPersonalMapper.Instance.Map(contextGuid, source.Ktaradod, null, "", default);
                destination.Vtaradod = LogonPersonalMapper.Instance.Map(contextGuid, source.Vtaradod, null, "", default);
                destination.IsTaradodVirtual = source.IsTaradodVirtual;
                destination.DateM = source.DateM;
                destination.KTime = source.KTime;
                destination.VTime = source.VTime;
                destination.TypeTaradod = source.TypeTaradod;
                destination.DeviceId = source.DeviceId;
                destination.StatuseTaradodLst = source.StatuseTaradodLst;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // Since the method is not async, the exception goes straight to the caller rather
                // than being stored in a returned task.
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<WebAttCoupleTaradod>> MapListAsync(string contextGuid,
            IEnumerable<CoupleTaradod> source, List<WebAttCoupleTaradod> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
}
