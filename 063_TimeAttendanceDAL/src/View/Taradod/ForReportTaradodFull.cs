/*
 * Turns one monthly attendance object (TaradodFull) into a flat list of report rows, one per day
 * record in its ListTaradodDets. FillListAsync loads the device list once, then walks the day
 * records in order. For each day it copies eight entry/exit time pairs and the names of the
 * devices that recorded them, awaits the day's computed values, and copies the period totals from
 * the monthly object onto the row. GetChar supplies the marker added to operator-edited or
 * operator-added times. A failure anywhere in the loop is logged with the last progress marker and
 * then rethrown.
 */
using Microsoft.VisualBasic;
using SmartAssembly.Attributes;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Linq;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Taradod;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System.Threading;

namespace TimeAttendanceDAL.View.Taradod
{

    /// <summary>
    /// Each instance is one day's row. The per-day fields come from one day record, while Year,
    /// month, every Sum_* and Count* field, MissionDaily and SumMoazafi* come from the monthly
    /// object, so they hold the same values on every row of one list.
    /// </summary>
    [Serializable]
    [DoNotPruneType]
    public class ForReportTaradodFull
    {


        /// <summary>
        /// V1DeviceName to V8DeviceName name the device that recorded entry 1 to 8. The value is
        /// empty when that entry's device id matches no device in the loaded list.
        /// </summary>
        public string V1DeviceName { get; set; }
        public string V2DeviceName { get; set; }
        public string V3DeviceName { get; set; }
        public string V4DeviceName { get; set; }
        public string V5DeviceName { get; set; }
        public string V6DeviceName { get; set; }
        public string V7DeviceName { get; set; }
        public string V8DeviceName { get; set; }

        /// <summary>
        /// K1DeviceName to K8DeviceName are the exit-side counterparts of the V device names,
        /// filled from Ktaradod.DeviceId_ of the same pair index.
        /// </summary>
        public string K1DeviceName { get; set; }
        public string K2DeviceName { get; set; }
        public string K3DeviceName { get; set; }
        public string K4DeviceName { get; set; }
        public string K5DeviceName { get; set; }
        public string K6DeviceName { get; set; }
        public string K7DeviceName { get; set; }
        public string K8DeviceName { get; set; }

        /// <summary>
        /// V1 to V8 hold the entry times of pairs 0 to 7. Each is the VTime text with GetChar's
        /// marker appended, so it can be longer than a plain time.
        /// </summary>
        public string V1 { get; set; }
        public string V2 { get; set; }
        public string V3 { get; set; }
        public string V4 { get; set; }
        public string V5 { get; set; }
        public string V6 { get; set; }
        public string V7 { get; set; }
        public string V8 { get; set; }

        /// <summary>
        /// K1 to K8 hold the exit times of the same pairs, built from KTime and Ktaradod.IsVirtual
        /// the same way as the V fields.
        /// </summary>
        public string K1 { get; set; }
        public string K2 { get; set; }
        public string K3 { get; set; }
        public string K4 { get; set; }
        public string K5 { get; set; }
        public string K6 { get; set; }
        public string K7 { get; set; }
        public string K8 { get; set; }
        /// <summary>
        /// Filled from the day record's GetOnFriDayWorkKarkardAsync, while OnTatilWorkKarkard comes
        /// from GetOnTatilWorkKarkardAsync.
        /// </summary>
        public int OnHalioDayWorkKarkard { get; set; }
        public int OnTatilWorkKarkard { get; set; }
        public int ShiftWorkKarkard1 { get; set; }
        public int ShiftWorkKarkard2 { get; set; }
        public int ShiftWorkKarkard3 { get; set; }
        public int NightWorkKarkard { get; set; }
        public string Hozor_Time { get; set; }
        public int DayOfMounth { get; set; }
        public string DayOfWeek { get; set; }
        public string DateSH { get; set; }
        public string StatusName { get; set; }
        public string ShiftTime { get; set; }
        public string EKTime { get; set; }
        public string KKTime { get; set; }
        public string MorSaatiTime { get; set; }
        public string Mission { get; set; }
        public string Year { get; set; }
        public string month { get; set; }
        public int Sum_Karkerd { get; set; }
        /// <summary>
        /// Filled from pcls.CountGheybat, the same source as CountGheybat, so both fields always
        /// carry equal values.
        /// </summary>
        public int Sum_Gheybat { get; set; }
        public int Sum_Kasrkar { get; set; }
        public int Sum_Ezafekar { get; set; }
        public int Sum_Vacation { get; set; }
        public int Sum_Mission { get; set; }
        public int Sum_Night { get; set; }
        public int Sum_Friday { get; set; }
        public int Sum_Tatil { get; set; }

        public int Sum_NobatKari1 { get; set; }
        public int Sum_NobatKari2 { get; set; }
        public int Sum_NobatKari3 { get; set; }

        public int CountKarkerd { get; set; }
        public int CountWorkdayHoghogh { get; set; }
        /// <summary>
        /// The sum of the with-salary and without-salary counts. For example, 3 and 2 give 5.
        /// </summary>
        public int CountMorakhasiAll { get; set; }
        public int CountMorakhasiWithSalary { get; set; }
        public int CountMorakhasi { get; set; }
        public int CountGheybat { get; set; }
        public int CountTatil { get; set; }
        public int CountNaghes { get; set; }
        public int Countshift { get; set; }

        public int PersonID { get; set; }

        public long CodeTafsil { get; set; }

        public string FullName { get; set; }
        public string GroupName { get; set; }
        public int MissionDaily { get; set; }

        /// <summary>
        /// SumMoazafiMin and SumMoazafiTime are the period total. MoazafiMin and MoazafiTime are
        /// the day's own value, left at 0 and null unless the guard in FillListAsync passes.
        /// </summary>
        public int SumMoazafiMin { get; set; }
        public string SumMoazafiTime { get; set; }
        public int MoazafiMin { get; set; }
        public string MoazafiTime { get; set; }

        /// <summary>
        /// Returns an empty list when pcls or its ListTaradodDets is null. contextGuid is used only
        /// to load the device list. token is passed to every awaited call, so cancellation surfaces
        /// as an exception that goes through the logging catch below.
        /// </summary>
        public static async System.Threading.Tasks.Task<List<ForReportTaradodFull>> FillListAsync(
    string contextGuid,
    TaradodFull pcls,
    System.Threading.CancellationToken token = default)
        {
            var rForReportTaradodFull = new List<ForReportTaradodFull>();

            // ✅ قبل از حلقه، لیست دستگاه‌ها را بخوان (همه async)
            List<DeviceInfo> cacheDevice;
            // Loaded once before the loop so that the sixteen device-name lookups per day search
            // this in-memory list instead of reloading devices for every day.
            cacheDevice = await DeviceInfo.GetAllAsync(contextGuid, token);

            // line is a progress marker set between steps, and its last value goes into the error
            // log. The numbers are not in order (100 and 146 sit between others), so a logged
            // value identifies the last marker reached, not a position in the loop.
            int line = 1;
            // Any exception stops the whole loop. It is logged and then rethrown, so the
            // caller never receives a partial list.
            try
            {
                if (pcls?.ListTaradodDets != null)
                {
                    // پیمایش ردیف‌های تردد
                    foreach (var tardod in pcls.ListTaradodDets)
                    {

                        // The pair list for the current day. It must hold at least eight pairs, or
                        // indexing throws.
                        var tardodCurDey = tardod.CoupleTaradodCurrentDay;
                        line = 2;
                        var d = new ForReportTaradodFull();
                        line = 3;
                        // Every day is read as exactly eight entry/exit pairs, at indexes 0 to 7.
                        // Each pair's Vtaradod and Ktaradod must be non-null, or the loop stops
                        // and the error reaches the caller. A time edited or added by an operator gets
                        // the user's marker character appended, for example "08:00" followed by
                        // the edit marker.
                        d.V1 = tardodCurDey[0].VTime + GetChar(tardodCurDey[0].Vtaradod.IsVirtual);
                        d.V2 = tardodCurDey[1].VTime + GetChar(tardodCurDey[1].Vtaradod.IsVirtual);
                        d.V3 = tardodCurDey[2].VTime + GetChar(tardodCurDey[2].Vtaradod.IsVirtual);
                        d.V4 = tardodCurDey[3].VTime + GetChar(tardodCurDey[3].Vtaradod.IsVirtual);
                        d.V5 = tardodCurDey[4].VTime + GetChar(tardodCurDey[4].Vtaradod.IsVirtual);
                        d.V6 = tardodCurDey[5].VTime + GetChar(tardodCurDey[5].Vtaradod.IsVirtual);
                        d.V7 = tardodCurDey[6].VTime + GetChar(tardodCurDey[6].Vtaradod.IsVirtual);
                        d.V8 = tardodCurDey[7].VTime + GetChar(tardodCurDey[7].Vtaradod.IsVirtual);

                        d.K1 = tardodCurDey[0].KTime + GetChar(tardodCurDey[0].Ktaradod.IsVirtual);
                        d.K2 = tardodCurDey[1].KTime + GetChar(tardodCurDey[1].Ktaradod.IsVirtual);
                        d.K3 = tardodCurDey[2].KTime + GetChar(tardodCurDey[2].Ktaradod.IsVirtual);
                        d.K4 = tardodCurDey[3].KTime + GetChar(tardodCurDey[3].Ktaradod.IsVirtual);
                        d.K5 = tardodCurDey[4].KTime + GetChar(tardodCurDey[4].Ktaradod.IsVirtual);
                        d.K6 = tardodCurDey[5].KTime + GetChar(tardodCurDey[5].Ktaradod.IsVirtual);
                        d.K7 = tardodCurDey[6].KTime + GetChar(tardodCurDey[6].Ktaradod.IsVirtual);
                        d.K8 = tardodCurDey[7].KTime + GetChar(tardodCurDey[7].Ktaradod.IsVirtual);
                        // FirstOrDefault returns null when no device has the matching Id. The ?.
                        // then yields null and ?? turns it into an empty string, so an unknown or
                        // missing device shows as blank instead of throwing.
                        d.V1DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[0].Vtaradod.DeviceId_)?.DeviceName??"";
                        d.V2DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[1].Vtaradod.DeviceId_)?.DeviceName??"";
                        d.V3DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[2].Vtaradod.DeviceId_)?.DeviceName??"";
                        d.V4DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[3].Vtaradod.DeviceId_)?.DeviceName??"";
                        d.V5DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[4].Vtaradod.DeviceId_)?.DeviceName??"";
                        d.V6DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[5].Vtaradod.DeviceId_)?.DeviceName??"";
                        d.V7DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[6].Vtaradod.DeviceId_)?.DeviceName??"";
                        d.V8DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[7].Vtaradod.DeviceId_)?.DeviceName??"";

                        d.K1DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[0].Ktaradod.DeviceId_)?.DeviceName??"";
                        d.K2DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[1].Ktaradod.DeviceId_)?.DeviceName??"";
                        d.K3DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[2].Ktaradod.DeviceId_)?.DeviceName??"";
                        d.K4DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[3].Ktaradod.DeviceId_)?.DeviceName??"";
                        d.K5DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[4].Ktaradod.DeviceId_)?.DeviceName??"";
                        d.K6DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[5].Ktaradod.DeviceId_)?.DeviceName??"";
                        d.K7DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[6].Ktaradod.DeviceId_)?.DeviceName??"";
                        d.K8DeviceName = cacheDevice.FirstOrDefault(p => p.Id == tardodCurDey[7].Ktaradod.DeviceId_)?.DeviceName??"";



                        line = 19;
                        // The day's computed values are awaited one after another on the same day
                        // record, in this order, before the row is added.
                        d.OnHalioDayWorkKarkard = await tardod.GetOnFriDayWorkKarkardAsync(token);
                        line = 20;
                        d.OnTatilWorkKarkard = await tardod.GetOnTatilWorkKarkardAsync(token);
                        line = 100;
                        d.ShiftWorkKarkard1 = await tardod.GetShiftWorkKarkard1Aaync(token);
                        d.ShiftWorkKarkard2 = await tardod.GetShiftWorkKarkard2Async(token);
                        d.ShiftWorkKarkard3 = await tardod.GetShiftWorkKarkard3Async(token);
                         line = 21;
                        d.NightWorkKarkard = await tardod.GetNightWorkKarkardAsync(token);
                        line = 22;
                        // Period-level values are read from pcls inside the loop and repeated on
                        // every row. A change to pcls between days would not happen here because
                        // nothing in the loop writes to it.
                        d.Year = pcls.Year;
                        line = 23;
                        d.month = pcls.Month;
                        line = 24;
                        d.DateSH = tardod.DateSh;
                        line = 25;
                        d.Sum_Karkerd = pcls.SumKarkerd;
                        line = 26;
                        d.Sum_Gheybat = pcls.CountGheybat;
                        line = 27;
                        d.Sum_Kasrkar = pcls.SumKasrkar;
                        line = 28;
                        d.Sum_Ezafekar = pcls.SumEzafekar;
                        line = 29;
                        d.Sum_Vacation = pcls.SumWorkVacation;
                        line = 30;
                        d.Sum_Mission = pcls.SumWorkMission;
                        line = 31;
                        d.Sum_Night = pcls.SumWorkNightWork;
                        line = 32;
                        d.Sum_NobatKari1 = pcls.SumNobatKari1;
                        d.Sum_NobatKari2 = pcls.SumNobatKari2;
                        d.Sum_NobatKari3 = pcls.SumNobatKari3;
                        line = 33;
                        d.Hozor_Time = await tardod.GetHozorTimeAsync(token);
                        line = 34;
                        d.DayOfMounth = tardod.DayofShMonth;
                        line = 35;
                        d.DayOfWeek = tardod.Dayofweek;
                        line = 36;
                        d.StatusName = await tardod.GetStatuseTaradodNameAsync(token);
                        line = 37;
                        d.ShiftTime = tardod.ShiftTime;
                        line = 38;
                        d.EKTime = await tardod.GetEkTimeAsync(token);
                        line = 39;
                        d.KKTime = await tardod.GetKkTimeAsync(token);
                        line = 40;
                        d.MorSaatiTime = tardod.MorSaatiTime;
                        line = 41;
                        d.Mission = tardod.MissionTime;
                        line = 42;
                        d.CountKarkerd = pcls.CountKarkerd;
                        d.CountWorkdayHoghogh = pcls.CountWorkdayHoghogh;
                        line = 43;
                        // Salaried and unsalaried leave counts are added together here. Only the
                        // salaried count and CountMorakhasi are also kept separately.
                        d.CountMorakhasiAll = pcls.CountMorakhasiWithSalary + pcls.CountMorakhasiNotSalary;
                        line = 44;
                        d.CountMorakhasiWithSalary = pcls.CountMorakhasiWithSalary;
                        d.CountMorakhasi = pcls.CountMorakhasi;
                        line = 45;
                        d.Sum_Friday = pcls.SumFriDayWork;
                        line = 46;
                        d.Sum_Tatil = pcls.SumTatilDayWork;
                        line = 146;
                        d.CountGheybat = pcls.CountGheybat;
                        line = 47;
                        d.CountTatil = pcls.CountTatil;
                        line = 48;
                        d.CountNaghes = pcls.CountNaghes;
                        line = 49;
                        d.Countshift = pcls.Countshift;
                        line = 50;
                        // PersonInfo must be non-null. Otherwise this line, and GetGroupNameAsync
                        // below, throw and stop the whole list.
                        d.PersonID = tardod.PersonInfo.Id;
                        line = 51;
                        d.CodeTafsil = tardod.CodeTafsil;
                        line = 52;
                        d.FullName = tardod.FullName;
                        line = 53;
                        d.GroupName = await tardod.PersonInfo.GetGroupNameAsync(token);
                        line = 54;
                        d.MissionDaily = pcls.MissionDaily;
                        line = 55;

                        // The per-day extra value is only computed when the day has positive
                        // karkard and a positive SumShiftMinuts. A day with no work or no shift
                        // keeps MoazafiMin at 0 and MoazafiTime at null.
                        var karkerd = await tardod.GetKarkardAsync(token);
                        if (karkerd > 0 && tardod.SumShiftMinuts > 0)
                        {
                            d.MoazafiMin = tardod.GetSumMoazafiMinutes();
                            // The minute count is formatted as text by Time.IntToTime, and that
                            // text is what the row displays.
                            d.MoazafiTime = Time.IntToTime(d.MoazafiMin);
                        }

                        // The period total is set for every row regardless of the guard above, so
                        // days without a per-day value still carry the total.
                        d.SumMoazafiMin = pcls.SumMoazzafi;
                        d.SumMoazafiTime = Time.IntToTime(pcls.SumMoazzafi);


                        rForReportTaradodFull.Add(d);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Takes the line number from the first stack frame that has a source file name.
                // That only exists when debug symbols are available; otherwise lineNumber stays 0.
                var stackTrace = new System.Diagnostics.StackTrace(ex, true);
                int lineNumber = 0;
                var frames = stackTrace.GetFrames();
                foreach (var frame in frames)
                {
                    if (!string.IsNullOrEmpty(frame.GetFileName()))
                    {
                        lineNumber = frame.GetFileLineNumber();
                        break;
                    }
                }
                // Logging is skipped when the list is null. Index 0 is safe here because the try
                // block can only throw inside the loop, which runs only for a non-empty list.
                if (pcls?.ListTaradodDets != null)
                    WebErrorLog.ErrorLogInstance.StartLog(ex,
                        $"line: {line} CoupleTaradodReadOnly: {pcls.ListTaradodDets[0].CoupleTaradodReadOnly}  StackTraceLine: {lineNumber}");
                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }

            return rForReportTaradodFull;
        }

        /// <summary>
        /// Maps how a time was saved to its display marker. EditByOperator and AddByOperator read
        /// their characters from the selected user's settings, and every other value gives an empty
        /// string. Any exception while reading the settings is logged and swallowed, and the method
        /// then returns an empty string so the report row is still built.
        /// </summary>
        private static string GetChar(SavedTaradodEnumType vtaradodIsVirtual)
        {
            try
            {
                switch (vtaradodIsVirtual)
                {
                    case SavedTaradodEnumType.EditByOperator:
                        // The settings are read from the static SelectedUser on every call, so a
                        // change to that user or its settings affects the next time formatted.
                        return TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser.UserSetting.ManualEditTaradodCharacter;
                    case SavedTaradodEnumType.AddByOperator:
                        return TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser.UserSetting.ManualAddTaradodCharacter;
                    default:
                        return "";
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            // Reached only after the catch above, so a failed lookup leaves the time without a
            // marker instead of stopping FillListAsync.
            return "";
        }

    }
}
