/*
 * Starts Farakhan.exe from the application folder and writes an empty .txt file named after a
 * cleaned number into a Farakhan subfolder. Farakhani cleans the number, starts the exe if needed,
 * then creates the file. Every error is logged and swallowed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Serilog;

namespace AccountingUi.Sell_.Classes
{
    public class Farakhan
    {
        private static string Farakhan_exePath => Application.StartupPath + @"\Farakhan.exe";
        private static string Farakhan_Path
        {
            get
            {
                try
                {
                    string base_path = Application.StartupPath + @"\Farakhan";
                    if (!Directory.Exists(base_path))
                    {
                        Directory.CreateDirectory(base_path);
                    }
                    return base_path;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // With an empty result, the file path in Farakhani becomes a root-relative
                    // "\number.txt".
                    return "";
                }

            }
        }
        public static void Farakhani(string number)
        {
            try
            {
                number = PacketParser.Text.RemoveNoNumbers(number, "");
                StartFarakhan();
                // File.Create truncates an existing file to zero length. Close releases the
                // returned handle so the file is not held open.
                File.Create(Farakhan_Path + @"\" + number + ".txt").Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private static void StartFarakhan()
        {
            try
            {
                foreach (Process pp in Process.GetProcesses())
                {
                    // Lower-cased substring match, so any process whose name contains "farakhan"
                    // stops a second launch.
                    if (pp.ProcessName.ToLower().Contains("farakhan"))
                        return;
                }
                Process.Start(Farakhan_exePath);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
