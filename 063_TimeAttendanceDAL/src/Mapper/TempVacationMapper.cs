/*
 * Converts a Morakhasidaily leave record into a WebAttTempVacations by copying seven fields, with
 * the source Desc carried over as Reason. The work is synchronous, so MapAsync wraps its result in
 * a completed Task. MapListAsync hands sequences to MapperUtilities.MapListAsync with this
 * instance as the item mapper.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.Mapper
{
    public class TempVacationMapper :
            AsyncMapperBase<Morakhasidaily, WebAttTempVacations>,
            IItemAsyncMapper<Morakhasidaily, WebAttTempVacations>
    {
        /// <summary>
        /// This is a shared instance, and the private setter means only code inside this class can
        /// replace it.
        /// </summary>
        public static TempVacationMapper Instance { get; private set; } = new();

        /// <summary>
        /// The method is not marked async: both the null case and the mapped result come back
        /// through Task.FromResult. An exception raised inside is logged and thrown directly to the
        /// caller instead of being stored in the returned task.
        /// </summary>
        public new Task<WebAttTempVacations> MapAsync(
            string contextGuid,
            Morakhasidaily? source,
            WebAttTempVacations? destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new WebAttTempVacations();

                destination.Guid = source.Guid;
                destination.PersonGuid = source.PersonGuid;
                destination.Reason = source.Desc;
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.Kind = source.Kind;
                destination.Type = source.Type;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public Task<List<WebAttTempVacations>> MapListAsync(string contextGuid, IEnumerable<Morakhasidaily?> source, List<WebAttTempVacations>? destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }
}
