/*
 * Copies calendar entries into CalenderBusiness objects bound to a context, taking them either
 * from the web model or from another business object. Both single-item overloads fill the given
 * destination, or a new one, and return it as an already completed task, so no asynchronous work
 * takes place. The list overloads pass this mapper to MapperUtilities.MapListAsync together with
 * the source and destination. Errors in single-item mapping are logged and then rethrown.
 */
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using EntityCache.Attendance.Business;
using EntityCache.Attendance.Business;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Attandance
{
    public class CalenderMapper : IItemAsyncMapper<WebCalender, CalenderBusiness>, IItemAsyncMapper<CalenderBusiness, CalenderBusiness>
    {
        /// <summary>
        /// One shared mapper with no state of its own; the private setter keeps callers from
        /// swapping it.
        /// </summary>
        public static CalenderMapper Instance { get; private set; } = new CalenderMapper();

        public Task<CalenderBusiness> MapAsync(string contextGuid, WebCalender source, CalenderBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null, whatever destination was
                // passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new CalenderBusiness(contextGuid);

                // A fresh Guid is issued on every call, so mapping the same source twice, or into
                // an existing destination, gives a different identity each time.
                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                // A null Monasebat becomes an empty string, and Description gets the same fallback
                // below, so results from web data never hold null in these two fields.
                destination.Monasebat = source.Monasebat??"";
                destination.STRasmi = source.STRasmi;
                destination.Description = source.Description ?? "";
                // The context comes from the argument and not from the source.
                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public Task<CalenderBusiness> MapAsync(string contextGuid, CalenderBusiness source, CalenderBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CalenderBusiness(contextGuid);

                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.Monasebat = source.Monasebat??"";
                destination.STRasmi = source.STRasmi;
                // Here Description is copied as it is, so a null on the source stays null, while
                // Monasebat still falls back to an empty string.
                destination.Description = source.Description;
                // Taking the context from the argument means copying a business object this way
                // binds the copy to contextGuid, whatever context the source had.
                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Hands this instance to MapperUtilities as the item mapper, along with the target list
        /// and transaction name.
        /// </summary>
        public Task<List<CalenderBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCalender> source, List<CalenderBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<WebCalender, CalenderBusiness>(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);

        public Task<List<CalenderBusiness>> MapListAsync(string contextGuid, IEnumerable<CalenderBusiness> source, List<CalenderBusiness> destination = null, string tranName = "", CancellationToken token = default)
             => MapperUtilities.MapListAsync<CalenderBusiness, CalenderBusiness>(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
    }
}
