/*
 * Converts attendance log-on records in three directions: from the PacketParser WebAttLogOnPerson
 * to LogOnPersonBusiness, from business to business, and from business back to WebAttLogOnPerson.
 * Each MapAsync copies the same sixteen fields one by one, runs synchronously and returns a
 * completed task. Exceptions are logged through Serilog and rethrown unchanged. The three
 * MapListAsync overloads differ only in their source and destination element types, and each
 * passes its sequence, the context and this mapper to MapperUtilities.MapListAsync. Callers reach
 * the mapper through the shared Instance.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    /// <summary>
    /// One object implements the item mapper for all three type pairs, so it can be passed wherever
    /// any of these mappers is expected.
    /// </summary>
    public class LogOnPersonMapper :
        PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Attendance.LogOnPersonBusiness, PacketParser.Entities.Attendance.WebAttLogOnPerson>,
        PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Attendance.LogOnPersonBusiness, EntityCache.Business.Attendance.LogOnPersonBusiness>,
        PacketParser.Mapping.IItemAsyncMapper<PacketParser.Entities.Attendance.WebAttLogOnPerson, EntityCache.Business.Attendance.LogOnPersonBusiness>

    {
        /// <summary>
        /// Shared instance. The private setter stops outside code from replacing it.
        /// </summary>
        public static LogOnPersonMapper Instance { get; private set; } = new LogOnPersonMapper();

        /// <summary>
        /// Maps a PacketParser entity to a business object. A new destination is built with
        /// contextGuid, and ContextGuid is also assigned after the fields, so a supplied
        /// destination takes this context too.
        /// </summary>
        public Task<LogOnPersonBusiness> MapAsync(string contextGuid
            , WebAttLogOnPerson source, LogOnPersonBusiness destination = null
            , string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a completed task of null. A destination passed in is
                // neither changed nor returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // When a destination is given it is updated in place, and that same object comes
                // back in the task.
                if (destination == null)
                    destination = new LogOnPersonBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateTimeLogM = source.DateTimeLogM;
                destination.TrafficGuid = source.TrafficGuid;
                destination.PersonGuid = source.PersonGuid;
                destination.PersonNo = source.PersonNo;
                destination.DeviceId_ = source.DeviceId_;
                destination.DeviceSerial_ = source.DeviceSerial_;
                destination.TrafficName = source.TrafficName;

                destination.Calced = source.Calced;
                destination.TypeTaradod = source.TypeTaradod;
                destination.TypeTaradodVacationOrMission = source.TypeTaradodVacationOrMission;
                destination.Duration = source.Duration;
                destination.DateInserted = source.DateInserted;
                destination.IsVirtual = source.IsVirtual;
                destination.Status = source.Status;

                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception exc)
            {
                // The error is logged with an empty message template and then rethrown with a bare
                // throw, which keeps the stack trace.
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Copies business to business with the same sixteen fields. It follows the same rule as
        /// the entity overload: a new object gets contextGuid in its constructor, and a supplied
        /// one has ContextGuid overwritten.
        /// </summary>
        public Task<LogOnPersonBusiness> MapAsync(string contextGuid
            , LogOnPersonBusiness source, LogOnPersonBusiness destination = null
            , string tranName = "", CancellationToken token = default)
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
                destination.DeviceId_ = source.DeviceId_;
                destination.DeviceSerial_ = source.DeviceSerial_;
                destination.TrafficName = source.TrafficName;

                destination.Calced = source.Calced;
                destination.TypeTaradod = source.TypeTaradod;
                destination.TypeTaradodVacationOrMission = source.TypeTaradodVacationOrMission;
                destination.Duration = source.Duration;
                destination.DateInserted = source.DateInserted;
                destination.IsVirtual = source.IsVirtual;
                destination.Status = source.Status;

                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Maps business back to the PacketParser entity. The entity is created with its
        /// parameterless constructor, and contextGuid is not written anywhere in this direction.
        /// </summary>
        public Task<WebAttLogOnPerson> MapAsync(string contextGuid
            , LogOnPersonBusiness source, WebAttLogOnPerson destination = null
            , string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied entity is filled in place; only the sixteen listed fields are
                // overwritten.
                if (destination == null)
                    destination = new WebAttLogOnPerson();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateTimeLogM = source.DateTimeLogM;
                destination.TrafficGuid = source.TrafficGuid;
                destination.PersonGuid = source.PersonGuid;
                destination.PersonNo = source.PersonNo;
                destination.DeviceId_ = source.DeviceId_;
                destination.DeviceSerial_ = source.DeviceSerial_;
                destination.TrafficName = source.TrafficName;

                destination.Calced = source.Calced;
                destination.TypeTaradod = source.TypeTaradod;
                destination.TypeTaradodVacationOrMission = source.TypeTaradodVacationOrMission;
                destination.Duration = source.Duration;
                destination.DateInserted = source.DateInserted;
                destination.IsVirtual = source.IsVirtual;
                destination.Status = source.Status;

                return Task.FromResult(destination);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }


        /// <summary>
        /// The element types here match the first MapAsync overload: WebAttLogOnPerson sources with
        /// LogOnPersonBusiness results.
        /// </summary>
        public Task<List<LogOnPersonBusiness>> MapListAsync(string contextGuid
            , IEnumerable<WebAttLogOnPerson> source, List<LogOnPersonBusiness> destination = null
            , string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The element types here match the business-to-business MapAsync overload.
        /// </summary>
        public Task<List<LogOnPersonBusiness>> MapListAsync(string contextGuid
            , IEnumerable<LogOnPersonBusiness> source, List<LogOnPersonBusiness> destination = null
            , string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Turns a business list into an entity list. contextGuid is still passed along, although
        /// the item mapping for this direction does not use it.
        /// </summary>
        public Task<List<WebAttLogOnPerson>> MapListAsync(string contextGuid
            , IEnumerable<LogOnPersonBusiness> source, List<WebAttLogOnPerson> destination = null
            , string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
