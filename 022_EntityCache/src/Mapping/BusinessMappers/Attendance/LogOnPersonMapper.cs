/*
 * Converts attendance log entries between LogOnPersonBusiness and WebAttLogOnPerson, and copies
 * business entries onto one another. All three MapAsync overloads copy the same fifteen fields,
 * Guid and Modified through Status. Business-side targets also receive the caller's contextGuid,
 * which is not assigned to the web form. The work is synchronous, so results are wrapped in
 * completed tasks, and each MapListAsync overload passes its sequence and this mapper to
 * MapperUtilities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    /// <summary>
    /// Three pairings: business to web, business to business and web to business, each with a
    /// single-item and a list overload.
    /// </summary>
    public class LogOnPersonMapper : IItemAsyncMapper<LogOnPersonBusiness, WebAttLogOnPerson>, IItemAsyncMapper<LogOnPersonBusiness, LogOnPersonBusiness>,
         IItemAsyncMapper<WebAttLogOnPerson, LogOnPersonBusiness>
    {
        public static LogOnPersonMapper Instance { get; private set; } = new LogOnPersonMapper();

        /// <summary>
        /// Web-to-business conversion. A missing destination is created for the caller's context. A
        /// supplied one is overwritten field by field, and any field outside the fifteen listed
        /// keeps its old value.
        /// </summary>
        public Task<LogOnPersonBusiness> MapAsync(string contextGuid, WebAttLogOnPerson source, LogOnPersonBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task of null, and the caller's destination is
                // not cleared.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new LogOnPersonBusiness(contextGuid);


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.DateTimeLogM = source.DateTimeLogM;
                destination.TrafficGuid = source.TrafficGuid;
                destination.PersonGuid = source.PersonGuid;
                destination.PersonNo = source.PersonNo;
                destination.DeviceNo = source.DeviceNo;
                destination.TrafficName = source.TrafficName;
                destination.Calced = source.Calced;
                destination.TrafficType = source.TrafficType;
                destination.TrafficTypeVacationOrMission = source.TrafficTypeVacationOrMission;
                destination.Duration = source.Duration;
                destination.DateInserted = source.DateInserted;
                destination.IsVirtual = source.IsVirtual;
                destination.Status = source.Status;

                // This is set after the field copy and even on a supplied destination, so every
                // non-null result carries the caller's context.
                destination.ContextGuid = contextGuid;
                return Task.FromResult(destination);

            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown. Because the method is not async, the
                // exception surfaces from the call itself rather than from an awaited task.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-business copy with the same field list as the web-to-business overload, so a
        /// cached entry can be refreshed in place from another.
        /// </summary>
        public Task<LogOnPersonBusiness> MapAsync(string contextGuid, LogOnPersonBusiness source, LogOnPersonBusiness destination = null, string tranName = "", CancellationToken token = default)
        {

            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new LogOnPersonBusiness(contextGuid);


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.DateTimeLogM = source.DateTimeLogM;
                destination.TrafficGuid = source.TrafficGuid;
                destination.PersonGuid = source.PersonGuid;
                destination.PersonNo = source.PersonNo;
                destination.DeviceNo = source.DeviceNo;
                destination.TrafficName = source.TrafficName;
                destination.Calced = source.Calced;
                destination.TrafficType = source.TrafficType;
                destination.TrafficTypeVacationOrMission = source.TrafficTypeVacationOrMission;
                destination.Duration = source.Duration;
                destination.DateInserted = source.DateInserted;
                destination.IsVirtual = source.IsVirtual;
                destination.Status = source.Status;

                // The caller's context overrides the one the destination was built with.
                destination.ContextGuid = contextGuid;
                return Task.FromResult(destination);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-web conversion. The same fifteen fields go out, and no contextGuid is
        /// assigned.
        /// </summary>
        public Task<WebAttLogOnPerson> MapAsync(string contextGuid, LogOnPersonBusiness source, WebAttLogOnPerson destination = null, string tranName = "", CancellationToken token = default)
        {

            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new WebAttLogOnPerson takes no context, unlike the business type.
                if (destination == null)
                    destination = new WebAttLogOnPerson();


               destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.DateTimeLogM = source.DateTimeLogM;
                destination.TrafficGuid = source.TrafficGuid;
                destination.PersonGuid = source.PersonGuid;
                destination.PersonNo = source.PersonNo;
                destination.DeviceNo = source.DeviceNo;
                destination.TrafficName = source.TrafficName;
                destination.Calced = source.Calced;
                destination.TrafficType = source.TrafficType;
                destination.TrafficTypeVacationOrMission = source.TrafficTypeVacationOrMission;
                destination.Duration = source.Duration;
                destination.DateInserted = source.DateInserted;
                destination.IsVirtual = source.IsVirtual;
                destination.Status = source.Status;
                
                return Task.FromResult(destination);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Web list to business list. Like the two list overloads below, it forwards to
        /// MapperUtilities, and the source and destination element types select which of the three
        /// pairings the helper is given.
        /// </summary>
        public Task<List<LogOnPersonBusiness>> MapListAsync(string contextGuid, IEnumerable<WebAttLogOnPerson> source, List<LogOnPersonBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<LogOnPersonBusiness>> MapListAsync(string contextGuid, IEnumerable<LogOnPersonBusiness> source, List<LogOnPersonBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business list to web list, paired with the business-to-web overload, so the items carry
        /// no contextGuid.
        /// </summary>
        public Task<List<WebAttLogOnPerson>> MapListAsync(string contextGuid, IEnumerable<LogOnPersonBusiness> source, List<WebAttLogOnPerson> destination = null, string tranName = "", CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }




    }
}
