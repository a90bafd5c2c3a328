/*
 * Builds a vacation report for a date range. It loads daily leave records, optionally limited to
 * the requested leave type ids, and turns each one into an anonymous row, while keeping one
 * remaining-leave balance per person taken from their contract. When no type ids are given, or 999
 * is among them, hourly leave for every person is appended, and people not seen yet get a balance
 * entry. If either list ends up empty, a message is shown instead of printing. Errors are logged
 * rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;
using static PacketParser.Entities.WebErrorLog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendancePrint.UI;
using static PacketParser.Calendar;
using static PacketParser.Time;
using static PacketParser.Utilities;

namespace TimeAttendanceUI.Forms.Reports
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;

    public class RptVacations : IHasContext
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Every data lookup and the print form receive this context value.
        /// </summary>
        public RptVacations(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// These three fields are overwritten on each ReportAsync call and read later in that same
        /// call.
        /// </summary>
        private List<Morakhasidaily> _lstMorakhasidaily = new List<Morakhasidaily>();
        private DateTime _startDateM = DateTime.Now;
        private DateTime _endDateM = DateTime.Now;

        

        public async Task ReportAsync(IWin32Window owner, DateTime startDateM, DateTime endDateM,
            List<int /*vacationId*/> vacations, CancellationToken token = default)
        {
            try
            {
                var remindVacations = new List<RemindVacation>();
                _startDateM = startDateM;
                _endDateM = endDateM;
                var lst = await Morakhasidaily.GetSpecificDataAsync(ContextGuid, new List<int>(), startDateM, endDateM,
                    "", token).ConfigureAwait(true);

                if (vacations.Count > 0)
                {
                    // An inner join keeps only records whose TypeId appears in vacations. A
                    // repeated id yields the record once per repeat.
                    _lstMorakhasidaily = lst.Join(vacations, gl => gl.TypeId, fi => fi, (gl, fi) => gl).ToList();
                }
                else
                {
                    _lstMorakhasidaily = lst.ToList();
                }

                // Sorting by name keeps each person's rows together in the printed list.
                _lstMorakhasidaily = _lstMorakhasidaily.OrderBy(p => p.PersonFullName).ToList();
                var lstMorakhasi = new List<object>();
                GharardadNew gharardad = null;
                foreach (var item1 in _lstMorakhasidaily)
                {
                    // The contract is fetched for every record at its start date. Only the first
                    // record seen for each person feeds the balance below.
                    gharardad = await GharardadNew.GetAsync(ContextGuid, item1.PersonId, item1.DateFrom, token);
                    var cs1 = await
                        Morakhasidaily.CalcLeaveBalanceAsync(ContextGuid, gharardad, token).ConfigureAwait(true);
                    // The third tuple item is used as the remaining leave, rounded to two
                    // decimals, for example 12.3456 becomes 12.35.
                    var balance = cs1.Item3;
                    if (remindVacations.All(p => p.personId != item1.PersonId))
                        remindVacations.Add(new RemindVacation
                            { personId = item1.PersonId, remindVacation = Math.Round(balance, 2), VacationTime1Day = IntToTime(gharardad?.LeaveMinutes ?? 440) });
                    // Daily rows carry GharardadLeave and TimeFormat, while hourly rows below
                    // carry Duration and Durationtimeformat. The report list therefore mixes two
                    // anonymous shapes. Without a contract, the leave minutes fall back to 440.
                    lstMorakhasi.Add(new
                    {
                        TarikhDate = MiladiToCalture(item1.DateFrom), CodeDate = item1.PersonId,
                        item1.PersonFullName, item1.Dow, item1.TypeMorakhasiName,
                        GharardadLeave = gharardad?.LeaveMinutes ?? 440,
                        TimeFormat = IntToTime(gharardad?.LeaveMinutes ?? 440), item1.Desc,
                        item1.HasHoghogh
                    });
                }

                var lstPerson = await Person.GetAllAsync(ContextGuid, new List<int>(), true, token)
                    .ConfigureAwait(true);
                // personIds stays null when no person list is returned, which skips the hourly
                // section.
                var personIds = lstPerson?.Select(p => p.Id).ToList();

                // An empty filter or the id 999 includes hourly leave. Any other filter leaves
                // hourly leave out.
                if ((vacations.Count == 0 || vacations.Contains(999)) && personIds != null)
                {
                    foreach (var personId in personIds)
                    {
                        var lst1 = await MorakhasiSaati.GetSpecificDataAsync(ContextGuid, personId, _startDateM, _endDateM,
                            TypeTaradodEnumType.Hour, token).ConfigureAwait(true);
                        foreach (var item1 in lst1)
                        {
                            lstMorakhasi.Add(new
                            {
                                TarikhDate = MiladiToCalture(item1.DateFrom), CodeDate = item1.PersonID,
                                PersonFullName = item1.PersonFullName, Dow = item1.DayOfWeek,
                                TypeMorakhasiName = GetTranslate("[مرخصی ساعتی]"), Duration = item1.Duration,
                                Durationtimeformat = IntToTime(item1.Duration), Desc = "", HasHoghogh = true
                            });
                            // The hourly row is added first, so a person who already has a balance
                            // still gets the row but no second balance entry.
                            if (remindVacations.Any(p=>p.personId==item1.PersonID )) continue;
                            gharardad = await GharardadNew.GetAsync(ContextGuid, item1.PersonID, item1.DateFrom, token)
                                .ConfigureAwait(true);

                            var cs1 =
                                await Morakhasidaily.CalcLeaveBalanceAsync(ContextGuid, gharardad, token)
                                    .ConfigureAwait(true);
                            var balance = cs1.Item3;
                            remindVacations.Add(new RemindVacation
                            { personId = item1.PersonID, remindVacation = Math.Round(balance, 2), VacationTime1Day = IntToTime(gharardad?.LeaveMinutes ?? 440) });
                        }
                    }
                }

                // Printing needs both rows and balances. If either is empty, the user is told to
                // check the date range or leave type.
                if(lstMorakhasi.Count <=0 || remindVacations.Count<=0)
                {
	                FMessageBox.Show(GetTranslate("[موردی برای نمایش یافت نشد. لطفا بازه تاریخ یا نوع مرخصی را بررسی نمائید]"));
                    return;
                }

                var listRemindVacationModels = remindVacations.Cast<object>().ToList();

                // PrintRpt is async void, so this call returns before the print form closes, and
                // ReportAsync cannot catch its exceptions.
                PrintRpt(owner, lstMorakhasi, listRemindVacationModels);
                remindVacations = null; lstMorakhasi = null; gharardad = null;
            }
            catch (Exception e)
            {
                ErrorLogInstance.StartLog(e, "");
            }
        }

        /// <summary>
        /// Shows the print form with the leave rows and the balance list, then disposes it once
        /// ShowAsync completes.
        /// </summary>
        private async void PrintRpt(IWin32Window owner, List<object> lstMorakhasi, List<object> lst2)
        {
            try
            {
                var frm = new FrmPrint(ContextGuid, EnumPrintShow.Vacations, lstMorakhasi, null, 0, "", lst2);

                await frm.ShowAsync(owner);
                // Disposal is reached only when ShowAsync finishes without throwing.
                frm.Dispose();

            }
            catch (Exception e)
            {
                ErrorLogInstance.StartLog(e, "");
            }
        }   
    }
}
