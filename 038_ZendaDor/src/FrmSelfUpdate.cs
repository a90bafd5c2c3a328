/*
 * Keeps two helper executables in the application folder current, then hands control to one of
 * them. Load starts two foreground threads at once. CheckSelfUpdate gets a version record from
 * File_LastVersions and, if it is newer than the local Internet_Update.exe, downloads the file and
 * runs a generated batch script that stops the running copy, moves the new file in and restarts
 * it. CheckOrginUpdate writes the embedded Internet_UpdateOrgin.exe to disk or replaces an older
 * copy, starts it with the program's arguments and closes the form. Both threads compare versions
 * through ConvertVersionToInt and share only the message label.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using ZendaDor.galtemex.MellaToserial;
using ZendaDor.Properties;

namespace ZendaDor
{
    public partial class FrmSelfUpdate : Form
    {
        public FrmSelfUpdate()
        {
            InitializeComponent();
        }

        private void FrmSelfUpdate_Load(object sender, EventArgs e)
        {
            // Centers the loader image horizontally before any work starts.
            SetProgressImageLocation();
            SetMessge("بررسی فایل");
            // Both workers are foreground threads, so the process stays alive until each one
            // finishes, even after the form closes.
            new Thread(CheckSelfUpdate) { IsBackground = false }.Start();
            new Thread(CheckOrginUpdate) { IsBackground = false }.Start();
        }

        private void SetProgressImageLocation()
        {
            try
            {
                progressImage.Location = new System.Drawing.Point(Width / 2 - progressImage.Width / 2, progressImage.Location.Y);
            }
            catch (Exception exception)
            {
                Program.ShowMessage("خطا:" + exception.Message, MessageBoxIcon.Error);
            }
        }

        private void SetMessge(string msg)
        {
            if (LblMessage.InvokeRequired)
            {
                LblMessage.Invoke(new MethodInvoker(()=> { SetMessge(msg); }));
                return;
            }
            LblMessage.Text = msg;
        }

        /// <summary>
        /// Runs silently: any exception, such as a missing local Internet_Update.exe, ends the
        /// update with no message.
        /// </summary>
        private void CheckSelfUpdate()
        {
            try
            {
                var remote = new MellaToSerial();
                var lv = remote.File_LastVersions(ENSource.InternetUpdater);


                var locver =
                    ConvertVersionToInt(System.Diagnostics.FileVersionInfo
                        .GetVersionInfo(Path.Combine(Application.StartupPath, "Internet_Update.exe")).FileVersion);
                // The local side goes through ConvertVersionToInt, while lv.Version is compared as
                // returned.
                if (locver < lv.Version)
                {
                    string fileName = Path.GetFileName(lv.FileName);
                    // An empty name leaves nothing to move, and a '%' would be expanded by cmd
                    // inside the batch script written below, so such names skip the update.
                    if (string.IsNullOrEmpty(fileName) || fileName.Contains("%"))
                    {
                        return;
                    }
                    string toppath = Application.StartupPath;
                    toppath = Path.Combine(toppath, "TempDownload");
                    if (!Directory.Exists(toppath))
                    {
                        Directory.CreateDirectory(toppath);
                    }
                    var Client = new WebClient();
                    string downloadedFile = Path.Combine(toppath, fileName);
                    // The download lands in TempDownload and is moved into place only by the
                    // script, after the running copy is killed, since a running executable cannot
                    // be overwritten.
                    Client.DownloadFile(lv.FullURL, downloadedFile);

                    // The script kills every Internet_Update.exe process, moves the downloaded
                    // file over the old one, restarts it and exits; it is rewritten on each
                    // update.
                    var writer = File.CreateText(Application.StartupPath + "\\UpdaterReplace.bat");
                    writer.WriteLine("taskkill /f /im Internet_Update.exe");
                    writer.WriteLine("move \"" + downloadedFile + "\" \"" + Application.StartupPath + "/" + fileName + "\"");
                    writer.WriteLine("Internet_Update.exe");
                    writer.WriteLine("exit \r\n");
                    writer.Flush();
                    writer.Close();
                    // UseShellExecute false together with CreateNoWindow runs the script without a
                    // console window.
                    new System.Diagnostics.Process
                    {
                        StartInfo =
                        {
                            CreateNoWindow = true,
                            FileName = Application.StartupPath + "\\UpdaterReplace.bat",
                            UseShellExecute = false,
                            WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                        }
                    }.Start();
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Writes the embedded executable to disk when it is absent, with no version check, or
        /// replaces an existing copy that is older than the embedded one, then starts it.
        /// </summary>
        private void CheckOrginUpdate()
        {
            string FilePath = Path.Combine(Application.StartupPath, "Internet_UpdateOrgin.exe");
            try
            {
                if (!File.Exists(FilePath))
                {
                    File.WriteAllBytes(FilePath, Resources.Internet_UpdateOrgin);
                }
                else
                {
                    SetMessge("بررسی ورژن موجود");
                    var fileLocalVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(FilePath);
                    // The embedded bytes go to a temporary file because FileVersionInfo reads
                    // version data only from a path.
                    File.WriteAllBytes(Path.Combine(Application.StartupPath, "Internet_UpdateTmp.exe"),
                        Resources.Internet_UpdateOrgin);
                    Thread.Sleep(1000);
                    var fileEmbededVersion =
                        System.Diagnostics.FileVersionInfo.GetVersionInfo(Path.Combine(Application.StartupPath,
                            "Internet_UpdateTmp.exe"));
                    if (ConvertVersionToInt(fileLocalVersion.FileVersion) <
                        ConvertVersionToInt(fileEmbededVersion.FileVersion))
                    {
                        SetMessge("جایگزینی ورژن جدید");
                        // Running copies are killed first, since Windows refuses to delete an
                        // executable that is in use.
                        KillApp();
                        File.Delete(FilePath);
                        File.Move(Path.Combine(Application.StartupPath, "Internet_UpdateTmp.exe"), FilePath);
                    }
                    // After a replacement the temporary file has already been moved, and
                    // File.Delete on a missing path does nothing, so this only removes it when no
                    // replacement happened.
                    File.Delete(Path.Combine(Application.StartupPath, "Internet_UpdateTmp.exe"));
                }
                System.Diagnostics.Process p;
                // Program arguments are forwarded joined with single spaces and without quoting.
                if (Program.apps != null && Program.apps.Length > 0)
                {
                     p = new System.Diagnostics.Process
                    {
                        StartInfo =
                        {
                            FileName = FilePath,
                            Arguments = string.Join(" ", Program.apps)
                        }
                    };
                }
                else
                {
                     p = new System.Diagnostics.Process
                    {
                        StartInfo =
                        {
                            FileName = FilePath,
                        }
                    };
                }
                
                p.Start();
                // Closing here ends the dialog opened by FrmCheckAccess; any failure in the steps
                // above is shown by the handler below instead.
                CloseFrm();
            }
            catch (Exception exception)
            {
                Program.ShowMessage("خطا:" + exception.Message, MessageBoxIcon.Error);
            }

        }
        private void CloseFrm()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseFrm));
                return;
            }
            Close();
        }
        static int ConvertVersionToInt(string ver)
        {
            var varr = ver.Split(".".ToCharArray());
            string result = varr[0] + varr[1] + varr[2];
            if (varr.Length == 4)
            {
                result += varr[3];
            }
            if (result.Length == 4)
            {
                return int.Parse(result);
            }

            if (result.Length == 1)
            {
                result += "000";
            }
            else if (result.Length == 2)
            {
                result += "00";
            }
            else if (result.Length == 3)
            {
                result += "0";
            }
            else if (result.Length > 4)
            {
                result = result.Substring(0, 4);
            }
            return int.Parse(result);

        }

        /// <summary>
        /// Kills every process whose name starts with Internet_UpdateOrgin except the current one;
        /// any exception stops the remaining kills silently.
        /// </summary>
        private static void KillApp()
        {
            try
            {
                foreach (System.Diagnostics.Process pr in System.Diagnostics.Process.GetProcesses())
                {
                    if (pr.ProcessName.StartsWith("Internet_UpdateOrgin") && System.Diagnostics.Process.GetCurrentProcess().Id != pr.Id)
                    {
                        pr.Kill();
                    }
                }
            }
            catch
            {
            }
           
        }

    }
}
