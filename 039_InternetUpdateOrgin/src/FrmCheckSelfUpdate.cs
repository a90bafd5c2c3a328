/*
 * Checks whether a newer build of the updater itself is published, then either replaces itself or
 * moves on to the main update window. Load starts a background task that asks the web API for the
 * latest Internet_Update version and compares it with the local file's version. When the server is
 * newer, UpdateSelf downloads the file into TempDownload and launches a batch script that ends
 * this process, moves the file into place and restarts it with the same arguments. Otherwise a
 * foreground thread opens FrmUpdate for the parts parsed in the constructor, and SetMessage lets
 * the background task update the label on the UI thread.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Internet_UpdateOrgin
{
    public partial class FrmCheckSelfUpdate : Form
    {
        /// <summary>
        /// Raw command-line arguments, kept so the restarted updater receives the same part names.
        /// </summary>
        string[] apps { get;}
        List<FileManagement_Parts> enSources = new List<FileManagement_Parts>();
        public FrmCheckSelfUpdate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Turns each argument into a FileManagement_Parts value, ignoring case. With null or no
        /// arguments, the five default parts are used instead.
        /// </summary>
        public FrmCheckSelfUpdate(string[] args):this()
        {
            apps = args;
            if (args == null || args.Length == 0)
            {
                enSources.Add(FileManagement_Parts.POS);
                enSources.Add(FileManagement_Parts.RESTAURANT);
                enSources.Add(FileManagement_Parts.MOBILE);
                enSources.Add(FileManagement_Parts.POS_ACCOUNTING);
                enSources.Add(FileManagement_Parts.TTMS);
            }
            else
                foreach (var item in args)
                {
                    FileManagement_Parts a;
                    // When an argument matches no enum name, TryParse leaves a at the enum's
                    // default value, and that value is still added.
                    Enum.TryParse<FileManagement_Parts>(item, true, out a);
                    enSources.Add(a);
                }
            // The designer sets Opacity to 0, so the form stays invisible when only one part is
            // requested. It becomes visible only for more than one part, including the five
            // defaults.
            if (enSources.Count > 1)
                Opacity = 1;
        }

        /// <summary>
        /// Runs on its own thread, so ShowDialog there runs a separate message loop for FrmUpdate.
        /// </summary>
        void ShowFrmUpdate()
        {
            new FrmUpdate(enSources, false).ShowDialog();
        }

        /// <summary>
        /// Called from the background task in Load. Invoke needs a window handle, so one is created
        /// first if the form has none yet. Invoke then runs the label update on the thread that
        /// owns the handle and blocks until it finishes.
        /// </summary>
        void SetMessage(string msg)
        {
            try
            {
                if (!IsHandleCreated)
                    CreateHandle();
                Invoke(new Action(() =>
                {
                    try
                    {
                        LblMessage.Text = msg;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void UpdateSelf(WebFileManagement fileManagement)
        {
            try
            {
                var path = Application.StartupPath;
                path = Path.Combine(path, "TempDownload");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                // GetFileName drops any directory part of the server's file name, so the download
                // always lands directly in TempDownload. An empty result throws, which ends the
                // update through the catch below.
                var fileName = Path.GetFileName(fileManagement.FileName);
                if (string.IsNullOrEmpty(fileName))
                    throw new InvalidDataException("Invalid update file name: " + fileManagement.FileName);
                WebClient w = new WebClient();
                path = Path.Combine(path, fileName);
                // DownloadFile blocks this background thread until the whole file is written,
                // overwriting any earlier download with the same name.
                w.DownloadFile(fileManagement.FullURL, path);

                //write bat file to run after update
                StreamWriter SW;
                // The batch file is written to the startup folder and run hidden, and its steps
                // run in order: force-end Internet_Update.exe by image name, wait, move the
                // download over the copy in the startup folder, wait, start it again with the
                // saved arguments, then exit. The kill must come before the move because a running
                // executable cannot be replaced.
                SW = File.CreateText(Application.StartupPath + "\\UpdaterReplace.bat");
                SW.WriteLine("taskkill /f /im Internet_Update.exe");
                SW.WriteLine("TIMEOUT /T 2");
                SW.WriteLine("move \"" + path + "\" \"" + Application.StartupPath + "\\" + fileName + "\"");
                SW.WriteLine("TIMEOUT /T 2");
                string appNames = "";
                // apps?.Length is null when apps is null, and null > 0 is false, so a run without
                // arguments restarts without any.
                if (apps?.Length > 0)
                    appNames = String.Join(" ", apps);
                SW.WriteLine("Internet_Update.exe " + appNames);
                SW.WriteLine("TIMEOUT /T 2");
                SW.WriteLine("exit \r\n");
                
                SW.Flush();
                SW.Close();
                new Process
                {
                    StartInfo =
                    {
                         FileName=Application.StartupPath+ "\\UpdaterReplace.bat",
                         CreateNoWindow=true,
                         UseShellExecute=false,
                         WindowStyle=ProcessWindowStyle.Hidden
                    }
                }.Start();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        private void FrmCheckSelfUpdate_Load(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                var LastVersionInformation = await WebFileManagement.GetLastVersionByPartFromApi(FileManagement_Parts.Internet_Update);
                SetMessage("بررسی ورژن موجود");
                // The local file version and the server's VersionTXT are compared as numbers, and
                // only a strictly greater server version triggers UpdateSelf. The FrmUpdate thread
                // is foreground, so the process keeps running while that window is open.
                if (Classes.Utilities.LocalFileVersionInt(LastVersionInformation.Data.FileName) < PacketParser.Utilities.VersionStringToLong(LastVersionInformation.Data.VersionTXT))
                    //updateApp
                    UpdateSelf(LastVersionInformation.Data);
                else
                    new Thread(new ThreadStart(ShowFrmUpdate))
                    { IsBackground = false }.Start();
            });
        }
    }
}
