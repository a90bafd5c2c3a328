using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Attendance;
using PacketParser.EventArgs;
using PacketParser.EventArgs.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// The persons' attendance on one day (049's all-persons day report FrmRptTaradodFullAll): one day view per
    /// person, the sums over them, the days of chosen statuses, and the sums' progress and end as events.
    /// </summary>
    public partial class TaradodFull
    {
        /// <summary>Raised for each day the sums take in (total and current).</summary>
        public event Func<object, PercenteCompletedEventArgs, Task> OnProcced;

        /// <summary>Raised once the sums are worked out.</summary>
        public event Func<object, AttendanceReportSummeryEventArgs, Task> OnSummeryUpdate;

        /// <summary>Each person's day on the date, under the contract that covers it; the sums too where asked.</summary>
        public static async Task<TaradodFull> CreateAsync(string contextGuid, bool checkValidationVorodAndKHoroj, List<Person> persons,
            DateTime date, bool calcSummeryTaradod = false, CancellationToken token = default)
        {
            var ret = new TaradodFull { ContextGuid = contextGuid, _date1 = date.Date, _date2 = date.Date };
            var devices = await DeviceInfo.GetAllAsync(contextGuid, token);
            var endOfDay = date.Date.AddDays(1).AddSeconds(-1);
            foreach (var person in persons)
            {
                if (token.IsCancellationRequested)
                    return ret;
                var contract = await GharardadNew.GetAsync(contextGuid, person.Id, endOfDay, token);
                ret.ListTaradodDets.Add(await TaradodFullDet.GetAsync(contextGuid, person, endOfDay, contract, devices,
                    checkValidationVorodAndKHoroj, token));
            }

            if (calcSummeryTaradod)
                await ret.FillTaradodFullPropertysAsync(token);
            return ret;
        }

        /// <summary>The days whose status is one of the given ones (all days where none is given), with their sums.</summary>
        public async Task<TaradodFull> SetConditionAsync(List<StatuseTaradodEnumType> statuses, CancellationToken token = default)
        {
            var ret = new TaradodFull { ContextGuid = ContextGuid, ClsPerson = ClsPerson, Year = Year, Month = Month, _date1 = _date1, _date2 = _date2 };
            foreach (var day in ListTaradodDets)
                if (statuses == null || statuses.Count == 0 || statuses.Contains(await day.GetStatuseTaradodAsync(token)))
                    ret.ListTaradodDets.Add(day);
            await ret.FillTaradodFullPropertysAsync(token);
            return ret;
        }
    }
}
