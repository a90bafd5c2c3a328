/*
 * Copies an ATT_TaradodDet detail record into a WebAttTaradodDet for the item-mapper interface. A
 * list form passes this mapper to MapperUtilities. Fields are grouped by category: vacation, EK,
 * KK, mission, Friday, three shifts, absence and night. Each group has a time, a start, an end and
 * a description, and every field is copied unchanged. The copying is synchronous and the result is
 * wrapped in a completed task.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.Mapper
{
    public class TaradodDetMapper : IItemAsyncMapper<ATT_TaradodDet, WebAttTaradodDet>
    {
        public static TaradodDetMapper Instance { get; } = new TaradodDetMapper();
        /// <summary>
        /// Because the method is not async, an error that is logged and rethrown below is thrown
        /// from the call itself rather than carried in the returned task. A null source gives a
        /// completed task holding null.
        /// </summary>
        public Task<WebAttTaradodDet> MapAsync(string contextGuid, ATT_TaradodDet source, WebAttTaradodDet destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebAttTaradodDet();


				// Each category's time, start, end and description are copied together, so a
				// reused destination has every field of the group overwritten.
				destination.DateM = source.DateM;
				destination.VacationTime = source.VacationTime;
                destination.VacationStart = source.VacationStart;
				destination.VacationEnd = source.VacationEnd;
				destination.VacationDesc = source.VacationDesc;
				destination.EKTime = source.EKTime;
				destination.EKStart = source.EKStart;
				destination.EKEnd = source.EKEnd;
				destination.EKDesc = source.EKDesc;
        
				destination.KKTime = source.KKTime;
				destination.KKStart = source.KKStart;
				destination.KKEnd = source.KKEnd;
				destination.KKDesc = source.KKDesc;
                
				destination.MissionTime = source.MissionTime;
                destination.MissionStart = source.MissionStart;
				destination.MissionEnd = source.MissionEnd;
				destination.MissionDesc = source.MissionDesc;
                
				destination.FridayTime = source.FridayTime;
				// TatilTime has no start, end or description of its own and is copied alongside
				// the Friday group.
				destination.TatilTime = source.TatilTime;
				destination.FridayStart = source.FridayStart;
				destination.FridayEnd = source.FridayEnd;
				destination.FridayDesc = source.FridayDesc;
                
				// The three shift slots are copied by attribute: times, then starts, ends and
				// descriptions. Slot numbers stay aligned, so ShiftStart2 pairs with ShiftEnd2 and
				// ShiftDesc2.
				destination.ShiftTime1 = source.ShiftTime1;
				destination.ShiftTime2 = source.ShiftTime2;
				destination.ShiftTime3 = source.ShiftTime3;

				destination.ShiftStart1 = source.ShiftStart1;
				destination.ShiftStart2 = source.ShiftStart2;
				destination.ShiftStart3 = source.ShiftStart3;

                destination.ShiftEnd1 = source.ShiftEnd1;
				destination.ShiftEnd2 = source.ShiftEnd2;
				destination.ShiftEnd3 = source.ShiftEnd3;
				
				destination.ShiftDesc1 = source.ShiftDesc1;
				destination.ShiftDesc2 = source.ShiftDesc2;
				destination.ShiftDesc3 = source.ShiftDesc3;

				// The absence group's start field is AbsendStart on both types, and it is copied
				// under that name.
				destination.AbsentTime = source.AbsentTime;
				destination.AbsendStart = source.AbsendStart;
				destination.AbsentEnd = source.AbsentEnd;
				destination.AbsentDesc = source.AbsentDesc;

				destination.NightTime = source.NightTime;
				destination.NightStart = source.NightStart;
				destination.NightEnd = source.NightEnd;
				destination.NightDesc = source.NightDesc;
			}
            catch (Exception ex)
            {
                // Errors are logged through Serilog and then rethrown, unlike the log-on mapper,
                // which only logs them.
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }        

        /// <summary>
        /// Delegates to MapperUtilities.MapListAsync, passing this instance as the per-item mapper
        /// along with the optional destination list and transaction name.
        /// </summary>
        public Task<List<WebAttTaradodDet>> MapListAsync(string contextGuid, IEnumerable<ATT_TaradodDet> source, List<WebAttTaradodDet> destination = null, string tranName = "",
            CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
