using System.Linq;
using System.Reflection;

namespace TimeAttendanceDAL.Utility
{
    /// <summary>
    /// The running time-attendance program's version, as its start, settings and reports name it, and the
    /// licence serial its messages carry.
    /// </summary>
    public static class VersionManagment
    {
        /// <summary>The entry program's version ("1.2.3.4"); this library's when no program is the entry.</summary>
        public static string AssemblyVersion =>
            (Assembly.GetEntryAssembly() ?? typeof(VersionManagment).Assembly).GetName().Version.ToString();

        /// <summary>The version the cache and its server exchange: the same as AssemblyVersion.</summary>
        public static string Version => AssemblyVersion;

        /// <summary>The first three digits of the version ("1.2.3.4" gives 123), as the stored Version setting is compared.</summary>
        public static int AssemblyVersion3Num() =>
            int.Parse(new string(AssemblyVersion.Where(char.IsDigit).Take(3).ToArray()));

        public static long LkSerial => FormCustom.RegistryManager.GetLkSerial();
    }
}
