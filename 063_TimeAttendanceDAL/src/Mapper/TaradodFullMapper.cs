/*
 * Copies an attendance month into the web-service form field by field, then maps its day list
 * through TaraododFullDetMapper into the same destination. MapAsync fills either a caller's
 * destination or a new one and returns it. MapListAsync hands a whole sequence, with this instance
 * as the item mapper, to MapperUtilities.MapListAsync. Errors are logged and then rethrown, so a
 * failed mapping stops the caller instead of returning a partial result.
 */
using PacketParser;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.Mapper
{
    /// <summary>
    /// Copies an attendance month (its range, person and sums, and its days through the day mapper) into the
    /// web-service form that the person's record carries to the server.
    /// </summary>
    public class TaradodFullMapper : IItemAsyncMapper<TaradodFull, WebAttTaradodFull>
    {
        /// <summary>
        /// A single shared instance is enough because the mapper keeps no state between calls.
        /// </summary>
        public static TaradodFullMapper Instance { get; } = new TaradodFullMapper();

        /// <summary>
        /// A null source gives null and leaves any given destination untouched; otherwise every
        /// field below is overwritten, so a reused destination keeps only members this method never
        /// sets.
        /// </summary>
        public async Task<WebAttTaradodFull> MapAsync(string contextGuid, TaradodFull source, WebAttTaradodFull destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                if (destination == null)
                    destination = new WebAttTaradodFull();

                destination.Year = source.Year;
                destination.Month = source.Month;
                destination.DateMin = source.DateMin;
                destination.DateMax = source.DateMax;
                destination.PersonId = source.PersonId;
                destination.FullName = source.FullName;
                // A month whose person is not loaded gets detail code 0 instead of throwing.
                destination.CodeTafsil = source.ClsPerson?.CodeTafsil ?? 0;
                // The counts are narrowed to short, the web form's type for them, by plain casts.
                destination.Countshift = (short)source.Countshift;
                destination.Sumshift = source.Sumshift;
                // The shift time is copied as the source already holds it, while the four sums
                // below get their time forms from Time.IntToTime of the raw sum.
                destination.SumShiftTime = source.SumShiftTime;
                destination.CountKarkerd = (short)source.CountKarkerd;
                destination.SumKarkerd = source.SumKarkerd;
                destination.SumKarkerdTime = Time.IntToTime(source.SumKarkerd);
                destination.SumEzafekar = source.SumEzafekar;
                destination.SumEzafekarTime = Time.IntToTime(source.SumEzafekar);
                destination.SumKasrkar = source.SumKasrkar;
                destination.SumKasrkarTime = Time.IntToTime(source.SumKasrkar);
                destination.SumMoazzafi = source.SumMoazzafi;
                destination.SumMoazzafiTime = Time.IntToTime(source.SumMoazzafi);
                destination.CountGheybat = (short)source.CountGheybat;
                destination.CountNaghes = (short)source.CountNaghes;
                destination.CountTatil = (short)source.CountTatil;
                destination.CountMorakhasi = (short)source.CountMorakhasi;
                destination.CountMorakhasiWithSalary = (short)source.CountMorakhasiWithSalary;
                destination.CountMorakhasiNotSalary = (short)source.CountMorakhasiNotSalary;
                destination.MissionDaily = (short)source.MissionDaily;
                destination.CountWorkdayHoghogh = (short)source.CountWorkdayHoghogh;
                destination.SumWorkVacation = source.SumWorkVacation;
                destination.SumWorkMission = source.SumWorkMission;
                destination.SumWorkNightWork = source.SumWorkNightWork;
                destination.SumFriDayWork = source.SumFriDayWork;
                destination.SumTatilDayWork = source.SumTatilDayWork;
                destination.SumNobatKari1 = source.SumNobatKari1;
                destination.SumNobatKari2 = source.SumNobatKari2;
                destination.SumNobatKari3 = source.SumNobatKari3;
                // The day list is mapped with a null destination, passing on the context,
                // transaction name and cancellation token given to this call.
                destination.ListTaradodDets = await TaraododFullDetMapper.Instance.MapListAsync(contextGuid, source.ListTaradodDets, null, tranName, token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // A bare throw keeps the original stack trace, so the caller sees the same
                // exception that was just logged.
                throw;
            }
            return destination;
        }

        /// <summary>
        /// The destination list and transaction name are passed through to the shared list helper
        /// along with the fixed value 20.
        /// </summary>
        public Task<List<WebAttTaradodFull>> MapListAsync(string contextGuid, IEnumerable<TaradodFull> source, List<WebAttTaradodFull> destination = null, string tranName = "",
            CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }
}
