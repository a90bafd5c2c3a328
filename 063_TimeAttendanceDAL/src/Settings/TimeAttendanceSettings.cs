using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Other;

namespace TimeAttendanceDAL.Settings
{
    /// <summary>
    /// The time-attendance program's settings, kept as one JSON value under the key
    /// "TimeAttendanceSettings" of the SettingAttendance table (user 0). Before that value is
    /// first written, the company details come from the older single keys.
    /// </summary>
    [DoNotPruneType]
    [Serializable]
    public partial class TimeAttendanceSettings
    {
        private const string SettingKey = "TimeAttendanceSettings";

        public SaleKari SaleKari { get; set; } = new SaleKari();

        /// <summary>Presence on a day of leave or mission counts as overtime.</summary>
        public bool CalcEkWhenHasVacationOrMission { get; set; }

        /// <summary>Overtime of a shift that runs past midnight counts on the day the shift began.</summary>
        public bool CalcEkInSourceDate { get; set; }

        /// <summary>The part of a pair past midnight moves to the next day by itself.</summary>
        public bool AutomaticCalcMovetoNextDay { get; set; }

        public CodeingAccounting CodeingAccounting { get; set; } = new CodeingAccounting();

        public Payamak Payamak { get; set; } = new Payamak();

        public static async Task<TimeAttendanceSettings> GeTimeAttendanceSettingsAsync(string contextGuid,
            CancellationToken token = default)
        {
            var json = await SettingAttendance.GetValueAsync(contextGuid, SettingKey, 0, token);
            if (!string.IsNullOrWhiteSpace(json))
                return JsonConvert.DeserializeObject<TimeAttendanceSettings>(json);
            var ret = new TimeAttendanceSettings();
            await ret.SaleKari.ImportDataFromOldSettingAsync(contextGuid, token);
            return ret;
        }
    }
}
