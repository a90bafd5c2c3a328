using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Serilog;

namespace FormCustom
{
    /// <summary>
    /// Starts the update program (Internet_Update.exe, part 039) that stands beside the running
    /// program, unless it already runs. Without it nothing is started.
    /// </summary>
    public static class Internet_Updater
    {
        public const string UpdaterExe = "Internet_Update.exe";

        public static void Start()
        {
            try
            {
                var path = Path.Combine(Application.StartupPath, UpdaterExe);
                if (!File.Exists(path))
                {
                    Log.Information("updater not found: {Path}", path);
                    return;
                }

                if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(UpdaterExe)).Length > 0) return;

                Process.Start(new ProcessStartInfo(path)
                {
                    UseShellExecute = false,
                    WorkingDirectory = Application.StartupPath
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
