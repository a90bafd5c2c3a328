/*
 * Applies a correction to one attendance cell of the report grid and records the change in the
 * user log. GetRowInfo resolves the row's person from the grid, loads that person's contract and
 * full attendance detail for the report day, and maps the clicked column to an entry or exit slot.
 * It captures the slot's time before and after calling the set routine, then writes both values to
 * the user log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendance.ValidatorAttribute;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using static TimeAttendanceDAL.Dal.User.LogUsers;
using TimeAttendanceDAL.View.Taradod;
using FormCustom;
using PacketParser.Attendance.Entities;
using DevComponents.DotNetBar;

namespace TimeAttendanceUI.Forms.Reports
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;
    using LogUsers = TimeAttendanceDAL.Dal.User.LogUsers;
    public partial class FrmRptTaradodFullAll : BaseForm
    {
        /// <summary>
        /// Returns the reloaded detail for the row, or null when the grid is missing or any step
        /// throws.
        /// </summary>
        public async Task<TaradodFullDet> GetRowInfo(CancellationToken token, int rowIndex, int columnIndex)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();

                stringBuilder.AppendLine($"in {DateTime.Now} method GetRowInfo");

                if (this.DGrid == null)
                    return null;

                List<DeviceInfo> deviceInfoList = await DeviceInfo.GetAllAsync(ContextGuid, token);
                // The range covers the whole report day: for 10:30 on a given date, _d1 is
                // 00:00:00 and _to is 23:59:59 of that date.
                DateTime _d1 = _date.Date;
                DateTime _to = _d1.AddDays(1.0).AddSeconds(-1.0);

                // The person code comes from the row's DG_CodeTafsil cell, so a non-numeric or
                // empty cell throws here and the method returns null.
                Person person = await Person.GetByPersonCodeTafsilAsync(ContextGuid, int.Parse(this.DGrid[this.DG_CodeTafsil.Index, rowIndex].Value.ToString()), token: token);

                GharardadNew gharardad = await GharardadNew.GetAsync(ContextGuid, person.Id, _to, token);

                TaradodFullDetView taradodFullDetView = await TaradodFullDet.GetAsync(ContextGuid, person, _to, gharardad, deviceInfoList, true, token);
                TaradodFullDet taradodFullDet = taradodFullDetView;

                string logText = "[اصلاح اطلاعات تردد جناب] " + taradodFullDet.FullName + " [در روز] " + taradodFullDet.DateSh + "\n";

                string beforeText = "";
                string afterText = "";
                CoupleTaradod[] currentDay = taradodFullDet.CoupleTaradodCurrentDay;
                // Columns from DG_V1Time onward alternate entry and exit, two per pair; for
                // example, DG_V1Time.Index + 5 gives pair 2 with an odd offset, which is an exit.
                // Pairs 0 to 7 are handled, and any other column only logs the header.
                int index1 = (columnIndex - this.DG_V1Time.Index) / 2;
                if (columnIndex >= this.DG_V1Time.Index && index1 <= 7)
                {
                    // An even offset selects the entry column of the pair.
                    if ((columnIndex - DG_V1Time.Index) % 2 == 0)
                    {
                        // When Vtaradod is null, the null-conditional result is null, which
                        // differs from "00:00:00", so the slot is still treated as set.
                        if (currentDay[index1].Vtaradod?.DateTimeLogM.ToString("HH:mm:ss") != "00:00:00")
                        {
                            var entryTime = currentDay[index1].VTime;
                            if (entryTime != null)
                                beforeText += entryTime + "-";
                        }
                        // The same slot is read again after this call, so afterText holds the
                        // value this call left behind.
                        await currentDay[index1].SetVorodAsync(stringBuilder, "23:00", token: token);
                        if (currentDay[index1].Vtaradod?.DateTimeLogM.ToString("HH:mm:ss") != "00:00:00")
                        {
                            var entryTime = currentDay[index1].VTime;
                            if (entryTime != null)
                                afterText += entryTime + "-";
                        }
                    }
                    else
                    {
                        if (currentDay[index1].Ktaradod?.DateTimeLogM.ToString("HH:mm:ss") != "00:00:00")
                            beforeText += currentDay[index1].KTime + "-";
                        await currentDay[index1].SetKhorojAsync(stringBuilder, "22:00", token: token);
                        if (currentDay[index1].Ktaradod?.DateTimeLogM.ToString("HH:mm:ss") != "00:00:00")
                        {
                            var exitTime = currentDay[index1].KTime;
                            if (exitTime != null)
                                afterText += exitTime + "-";
                        }
                    }
                }
                // Each collected time ends in '-', so trimming leaves a clean value for the log.
                char[] trimChars = new char[] { '-' };
                if (beforeText != "")
                    logText += $"\n [اطلاعات تردد قبل از ویرایش] : {beforeText.TrimEnd(trimChars)}";
                if (afterText != "")
                    logText += $"\n [اطلاعات تردد بعد از ویرایش]  : {afterText.TrimEnd(trimChars)}";

                // The log is written even when neither text was collected.
                await LogUsers.RegisterNewLogAsync(ContextGuid, logText, "Taradod.TaradodUpdate");

                return taradodFullDetView;
            }
            catch (Exception ex)
            {
                // The exception is only logged, and control falls through to return null.
                Serilog.Log.Error(ex, "");
            }

            return null;
        }
    }
}
