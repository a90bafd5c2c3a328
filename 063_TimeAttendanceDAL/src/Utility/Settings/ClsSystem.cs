using System.Collections.Concurrent;
using Microsoft.Win32;
using PacketParser;

namespace TimeAttendanceDAL.Utility.Settings
{
    /// <summary>
    /// The program's global (manager) password, which FrmGetPass asks for before the fiscal-year window's backup,
    /// restore, edit and delete, and which FRMSetPass changes. It is kept encrypted beside the program's other
    /// per-user values (HKCU\Software\Telvebex\service), so it is there before a year's database is opened;
    /// until one is set it is empty.
    /// </summary>
    public class ClsSystem
    {
        private const string Key = @"HKEY_CURRENT_USER\Software\Telvebex\service";
        private static readonly ConcurrentDictionary<string, ClsSystem> Systems = new ConcurrentDictionary<string, ClsSystem>();

        public static ClsSystem GetClsSystem(string contextGuid) => Systems.GetOrAdd(contextGuid ?? "", _ => new ClsSystem());

        public string GlobalPass
        {
            get
            {
                var stored = Registry.GetValue(Key, "GlobalPass", null) as string;
                return string.IsNullOrEmpty(stored) ? "" : stored.DecryptString();
            }
            set => Registry.SetValue(Key, "GlobalPass", (value ?? "").EncryptData());
        }
    }
}
