/*
 * Builds CalendarBusiness objects from WebCalendar records or from other CalendarBusiness objects.
 * Each result gets the source's calendar fields, a freshly generated Guid and the caller's
 * context. Both item overloads fill an object in place and hand it back in an already completed
 * task. The two list methods pass this mapper to MapperUtilities.MapListAsync, together with the
 * sequence and any destination list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Attendance.Business;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;

namespace EntityCache.Mapping.Attandance
{
    /// <summary>
    /// One class serves two mappings: the WebCalendar conversion and a CalendarBusiness clone.
    /// </summary>
    public class CalendarMapper : IItemAsyncMapper<WebCalendar, CalendarBusiness>,
                                  IItemAsyncMapper<CalendarBusiness, CalendarBusiness>
    {
        #region IItemAsyncMapper<WebCalendar, CalendarBusiness> Members

        /// <summary>
        /// The class keeps no instance state, so this one shared instance can be reused for any
        /// context.
        /// </summary>
        public static CalendarMapper Instance { get; private set; } = new CalendarMapper();

        /// <summary>
        /// The body runs synchronously, so an exception reaches the caller from the call itself
        /// rather than from awaiting the task. WebErrorLog logs it first, and the bare throw keeps
        /// its stack.
        /// </summary>
        public Task<CalendarBusiness> MapAsync(string contextGuid, WebCalendar source, CalendarBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source always gives a null result, even when a destination was passed;
                // that destination is left as it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CalendarBusiness(contextGuid);
                // A new Guid is assigned every time, also on a caller-supplied destination.
                // Mapping the same record twice therefore gives two objects with different Guids.
                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                // Null Monasebat and Description both become empty strings, so readers of the
                // result need no null check on these two.
                destination.Monasebat = source.Monasebat ?? "";
                destination.STRasmi = source.STRasmi;
                destination.Description = source.Description ?? "";
                // The constructor already gets the context, but this covers a destination passed
                // in from another context.
                destination.ContextGuid = contextGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        #endregion


        #region IItemAsyncMapper<CalendarBusiness, CalendarBusiness> Members

        //some times we need to clone instead of shipping so this is the mapper to do so
        public Task<CalendarBusiness> MapAsync(string contextGuid, CalendarBusiness source, CalendarBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CalendarBusiness(contextGuid);
                // Cloning also takes a new Guid, so a clone never carries its source's identity.
                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.Monasebat = source.Monasebat ?? "";
                destination.STRasmi = source.STRasmi;
                // Here Description is copied as it stands, so a null stays null, while Monasebat
                // is still turned into an empty string.
                destination.Description = source.Description;
                destination.ContextGuid = contextGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        #endregion

        public Task<List<CalendarBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCalendar> source, List<CalendarBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The explicit type arguments tie this call to the WebCalendar-to-CalendarBusiness
            // mapping of this two-interface class.
            return MapperUtilities.MapListAsync<WebCalendar, CalendarBusiness>(source, contextGuid, this, destination, tranName);
        }

        public Task<List<CalendarBusiness>> MapListAsync(string contextGuid, IEnumerable<CalendarBusiness> source, List<CalendarBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // This is the clone path: each CalendarBusiness in the sequence gets a copy with a new
            // Guid.
            return MapperUtilities.MapListAsync<CalendarBusiness, CalendarBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
