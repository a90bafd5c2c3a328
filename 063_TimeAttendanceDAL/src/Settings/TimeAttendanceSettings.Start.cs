using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Settings
{
    public partial class TimeAttendanceSettings
    {
        private static readonly ConcurrentDictionary<string, TimeAttendanceSettings> Loaded =
            new ConcurrentDictionary<string, TimeAttendanceSettings>();

        /// <summary>The program version that last upgraded this database; the fiscal-year window writes it after the rebuild.</summary>
        public string Version { get; set; } = "";

        /// <summary>
        /// The settings of a context read once and then kept, so that a value set on it is the one Save writes
        /// (the fiscal-year window sets Version and then saves).
        /// </summary>
        public static TimeAttendanceSettings GeTimeAttendanceSettings(string contextGuid) =>
            Loaded.GetOrAdd(contextGuid ?? "", c => Task.Run(() => GeTimeAttendanceSettingsAsync(c)).GetAwaiter().GetResult());

        public bool Save(string contextGuid) => Task.Run(() => SaveAsync(contextGuid)).GetAwaiter().GetResult();
    }
}
