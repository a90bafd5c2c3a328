/*
 * Copies attendance calendar entries into CalenderBusiness objects, starting from either the
 * web-side WebCalender form or another CalenderBusiness. Each single-item overload fills the
 * destination the caller passes, or a new one built for contextGuid. It copies the date,
 * Monasebat, STRasmi and description fields and binds the result to that context. The two list
 * overloads hand the whole sequence, together with this mapper, to MapperUtilities.MapListAsync.
 * The source element type decides which list overload the compiler binds.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.BusinessLogic;

namespace EntityCache.Mapping.Attandance
{
    /// <summary>
    /// Two mapping directions end in CalenderBusiness, so the declared type of the source argument
    /// is what separates the overloads of MapAsync and MapListAsync.
    /// </summary>
    public class CalenderMapper : IItemAsyncMapper<PacketParser.Entities.Attendance.WebCalender, Attendance.Business.CalenderBusiness>, IItemAsyncMapper<Attendance.Business.CalenderBusiness, Attendance.Business.CalenderBusiness>
    {
        /// <summary>
        /// One shared instance; the class has no instance fields, so every caller can use the same
        /// object.
        /// </summary>
        public static CalenderMapper Instance { get; private set; } = new CalenderMapper();
        /// <summary>
        /// Not async: the copy runs on the calling thread and a completed task is returned, so an
        /// exception thrown while copying reaches the caller directly rather than through the task.
        /// </summary>
        public Task<Attendance.Business.CalenderBusiness> MapAsync(string contextGuid, WebCalender source, Attendance.Business.CalenderBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // A null source yields a completed task holding null, and a destination passed in
                // is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new Attendance.Business.CalenderBusiness(contextGuid);
                }
                // The destination gets a newly generated Guid, not the source's, so mapping the
                // same WebCalender twice produces two entries with different Guids.
                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                // A null Monasebat is stored as an empty string, and Description below gets the
                // same fallback, so objects built from WebCalender never hold null in either
                // field.
                destination.Monasebat = source.Monasebat ?? "";
                destination.STRasmi = source.STRasmi;
                destination.Description = source.Description ?? "";
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                // Logged with an empty message template; throw; then rethrows with the original
                // stack trace intact.
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Business-to-business copy with the same steps as the WebCalender overload, including a
        /// fresh Guid, so the copy never shares identity with its source.
        /// </summary>
        public Task<Attendance.Business.CalenderBusiness> MapAsync(string contextGuid, Attendance.Business.CalenderBusiness source, Attendance.Business.CalenderBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new Attendance.Business.CalenderBusiness(contextGuid);
                }
                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.Monasebat = source.Monasebat ?? "";
                destination.STRasmi = source.STRasmi;
                // Here Description is copied without the empty-string fallback, so a null
                // description on the source stays null on the destination.
                destination.Description = source.Description;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);

        }
        /// <summary>
        /// Hands the WebCalender sequence and this mapper to MapperUtilities.MapListAsync; the
        /// IEnumerable&lt;WebCalender&gt; parameter type keeps this overload apart from the
        /// CalenderBusiness one below.
        /// </summary>
        public Task<List<Attendance.Business.CalenderBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCalender> source, List<Attendance.Business.CalenderBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
        public Task<List<Attendance.Business.CalenderBusiness>> MapListAsync(string contextGuid, IEnumerable<Attendance.Business.CalenderBusiness> source, List<Attendance.Business.CalenderBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
    }
}
