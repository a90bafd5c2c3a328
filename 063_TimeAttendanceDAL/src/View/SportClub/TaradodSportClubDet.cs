using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.View.SportClub
{
    /// <summary>
    /// A day of a person at the sport club: the day's punches paired and measured against the person's shift under
    /// the contract in force that day, as the attendance day (TaradodFullDet) works them out.
    /// </summary>
    public class TaradodSportClubDet
    {
        private readonly TaradodFullDetView _day;

        private TaradodSportClubDet(TaradodFullDetView day)
        {
            _day = day;
        }

        public static async Task<TaradodSportClubDet> GetAsync(string contextGuid, DateTime date, Person person,
            bool checkValidationVorodAndKHoroj = false, CancellationToken token = default)
        {
            var contract = await GharardadNew.GetAsync(contextGuid, person.Id, date, token);
            var devices = await DeviceInfo.GetAllAsync(contextGuid, token);
            return new TaradodSportClubDet(await TaradodFullDet.GetAsync(contextGuid, person, date, contract, devices,
                checkValidationVorodAndKHoroj, token));
        }

        /// <summary>The minutes of the day's complete entry and exit pairs.</summary>
        public Task<int> GetKarkardAsync(CancellationToken token = default) => _day.GetKarkardAsync(token);

        public Task<StatuseTaradodEnumType> GetStatuseTaradodAsync(CancellationToken token = default) => _day.GetStatuseTaradodAsync(token);

        /// <summary>The day as a calendar date ("1403/01/15"), its day of the month and its weekday's name.</summary>
        public string DateSh => _day.DateSh;
        public DateTime DateM => _day.DateM;
        public short DayofShMonth => _day.DayofShMonth;
        public string Dayofweek => _day.Dayofweek;

        /// <summary>Whether the day's entries and exits may be typed in (the day has a contract).</summary>
        public bool CanEditV => _day.CanEditV;
        public bool CanEditK => _day.CanEditK;

        public Task<string> GetNameStatuseTaradodAsync(CancellationToken token = default) => _day.GetStatuseTaradodNameAsync(token);

        /// <summary>The day's presence as HH:mm.</summary>
        public Task<string> GetHozorTimeAsync(CancellationToken token = default) => _day.GetHozorTimeAsync(token);

        /// <summary>The day's shift hours ("08:00-16:00 , ...") and, for the tooltip, its shift codings' names.</summary>
        public Task<string> GetShiftTimeAsync(CancellationToken token = default) => Task.FromResult(_day.ShiftTime);

        public Task<string> GetShiftToolTipAsync(CancellationToken token = default) =>
            Task.FromResult(string.Join("\n", _day.ShiftDetViews?.Select(s => s.ClsShiftCoding.NameShiftCodeing) ?? Enumerable.Empty<string>()));

        /// <summary>The day's pair of that index (0 to 7).</summary>
        public TimeAttendanceDAL.View.Taradod.CoupleTaradod CoupleTaradod(int index) => _day.CoupleTaradodCurrentDay[index];

        /// <summary>The minutes of the day's shifts.</summary>
        public Task<int> GetSumShiftMinutsAsync(CancellationToken token = default) => Task.FromResult(_day.SumShiftMinuts);
    }
}
