/*
 * Copies a Morakhasi record into a WebAttMorakhasi for the item-mapper interface. A list form
 * hands this mapper to MapperUtilities for the elements. The copying is synchronous and its result
 * is wrapped in an already completed task. A null source gives a completed task holding null, and
 * a destination that is passed in is filled in place.
 */
using DevComponents.DotNetBar;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.Mapper
{
    public class MorakhasiMapper : IItemAsyncMapper<Morakhasi, WebAttMorakhasi>
    {
        public static MorakhasiMapper Instance { get; } = new MorakhasiMapper();
        /// <summary>
        /// Because this method is not marked async, an exception that is logged and rethrown below
        /// is thrown from the call itself. It is not stored in the returned task.
        /// </summary>
        public Task<WebAttMorakhasi> MapAsync(string contextGuid, Morakhasi source, WebAttMorakhasi destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebAttMorakhasi();

                
                // Vacation totals and contract-based day counts are copied as they are; no figure
                // is recomputed here.
                destination.SumVacationSaati = source.SumVacationSaati;
                destination.SumVacationLeft = source.SumVacationLeft;
                destination.SumVacationSaatiEquivalentDay = source.SumVacationSaatiEquivalentDay;
                destination.SumVacationUsed = source.SumVacationUsed;
                destination.GharardadId = source.GharardadId;
                destination.TotalVacationDaysLeft = source.TotalVacationDaysLeft;
                destination.TotalVacationHourLeft = source.TotalVacationHourLeft;
                destination.VacationDaysSavedFromGharardad = source.VacationDaysSavedFromGharardad;
                destination.VacationDaysFromGharardad = source.VacationDaysFromGharardad;
                destination.RemindVacationToNow = source.RemindVacationToNow;

			}
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Delegates to MapperUtilities.MapListAsync, passing this instance as the per-item mapper
        /// along with the optional destination list and transaction name.
        /// </summary>
        public Task<List<WebAttMorakhasi>> MapListAsync(string contextGuid, IEnumerable<Morakhasi> source, List<WebAttMorakhasi> destination = null, string tranName = "",
            CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
