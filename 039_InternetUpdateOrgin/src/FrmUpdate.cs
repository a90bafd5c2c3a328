/*
 * Runs an update window that downloads the required files and lists newer program versions the
 * user can download. The number of parts passed to the constructor sets the mode: one part starts
 * the window hidden at 1x1, and several parts let it be shown. Load starts LoadAsync on the thread
 * pool. LoadAsync fetches and downloads the required files while GetLastVersionAsync fills the
 * programs grid, and each ends by showing the window through UpdateFormSize. UI changes from other
 * threads go through small helpers that mostly create the handle when it is missing, check the
 * isDisposed flag and marshal with Invoke. A one-second timer counts down from 60 once all files
 * succeed and closes the window, and every close goes through CloseForm, which asks for
 * confirmation while work is pending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using Internet_UpdateOrgin.Classes;
using Internet_UpdateOrgin.Properties;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Utilities = Internet_UpdateOrgin.Classes.Utilities;

namespace Internet_UpdateOrgin
{
    /// <summary>
    /// The count of fileManagement_Parts sets the mode in several methods: one part means a hidden
    /// run, several mean the full window. UserExecute only matters for the second case.
    /// </summary>
    public class FrmUpdate : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set by FrmUpdate_FormClosing_1 on a close attempt and cleared again by CloseForm when
        /// the user refuses. The UI helpers read it to skip work on a closing form.
        /// </summary>
        private bool isDisposed;
        private List<FileManagement_Parts> fileManagement_Parts;
        /// <summary>
        /// True from BtnDownload_Click until DownloadFiles ends. While it is set, the countdown
        /// pauses and CloseForm asks before closing.
        /// </summary>
        private bool appUpdateingRun;
        private bool uiUpdated;
        /// <summary>
        /// Source for the pending spinner-centering delays. GetToken cancels it whenever a new
        /// placement starts.
        /// </summary>
        private CancellationTokenSource _Token;
        /// <summary>
        /// Lets one LoadAsync run at a time. A second call waits until the first releases it in its
        /// finally block.
        /// </summary>
        private SemaphoreSlim _loadSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The list must not be null, because its Count is read here and in later methods without a
        /// check.
        /// </summary>
        public FrmUpdate(List<FileManagement_Parts> fileManagement_Parts, bool userExecute)
        {
           
            UserExecute = userExecute;
            this.fileManagement_Parts = fileManagement_Parts;
            InitializeComponent();
            // With a single part the window shrinks to 1x1 and hides until UpdateFormSize restores
            // it to 800x600.
            if (fileManagement_Parts.Count == 1)
            {

                this.Size = new Size(1, 1);
                this.Visible = false;
                this.FormBorderStyle = FormBorderStyle.None;
            }
            // The time check runs on its own thread so the form isn't blocked. Because the thread
            // is a foreground thread, it keeps the process alive until CheckSync returns, even
            // after the form closes. The flag passed is true only when several parts are handled.
            Thread t = new Thread(() =>
            {
                SyncDatetime.CheckSync(fileManagement_Parts.Count > 1);
            })
            {
                IsBackground = false,
            };
            t.Start();
        }
        /// <summary>
        /// Handler for RequireFile's OnUpdateUi. While uiUpdated is false it brings the window to
        /// full size, so a file event can make a hidden run visible.
        /// </summary>
        private async Task RequireFileInstance_OnUpdateUi(object arg1, bool arg2)
        {
            if (!uiUpdated)
            {
                UpdateFormSize();
            }
        }

        #region================[ Track Event ]================
        /// <summary>
        /// Programs with a newer server version, filled by GetLastVersionAsync. Positions in this
        /// list are the row and index numbers used by DgProgrammes_CellClick, DownloadFiles and
        /// UpdateDgApps.
        /// </summary>
        private List<NewAppVersion> appVersions = new List<NewAppVersion>();
        /// <summary>
        /// Shared client for program downloads. DownloadFiles awaits each download before starting
        /// the next, because one WebClient can't run two operations at once. Its events drive
        /// PbDownloadStatus.
        /// </summary>
        private WebClient client = new WebClient();
        /// <summary>
        /// Drives the auto-close countdown at one tick per second. It starts disabled and is first
        /// started by ResetCloseTimer.
        /// </summary>
        private System.Windows.Forms.Timer autoCloseTimer = new System.Windows.Forms.Timer()
        {
            Enabled = false,
            Interval = 1000
        };
        /// <summary>
        /// Seconds left before auto-close. A value of 60 means the countdown hasn't begun or was
        /// reset.
        /// </summary>
        private int counter = 60;

        private void FrmUpdate_Load(object sender, EventArgs e)
        {
            // Under Mono a form raises Load again when its handle is made anew (UpdateFormSize's ShowInTaskbar does):
            // the window loads once, else each program is asked for and listed twice.
            Load -= FrmUpdate_Load;
            using var p = new JaegerMonitor(nameof(FrmUpdate_Load));
            try
            {
                // Runs with fewer than two parts check the postponement date and
                // SettingsUtilities.UpdateFiles first. The full window skips both checks.
                if (fileManagement_Parts.Count < 2)
                {
                    // When the stored NextUpdateApps date lies in the future, the programs side is
                    // switched off, so only required files are handled.
                    var dt = Utilities.GetDate("HKEY_CURRENT_USER\\Software\\Telvebex", "NextUpdateApps");
                    if (dt > DateTime.Now)
                    {
                        SetDeActiveUpdates();
                    }

                    if (!SettingsUtilities.UpdateFiles())
                    {
                        // This close isn't intercepted, because FrmUpdate_FormClosing, which
                        // cancels and prompts, is only attached later inside LoadAsync.
                        Close();
                        return;
                    }
                }
                // Not awaited, so Load returns at once. LoadAsync logs its own errors and reports
                // the outcome through HasUpdate.
                Task.Run(() =>
                {
                    return LoadAsync();
                });

                // RequireFile's events feed the file grid, the counters and the window size while
                // the downloads progress.
                RequireFile.RequireFileInstance.OnUpdate += RequireFileInstance_OnUpdate;
                RequireFile.RequireFileInstance.OnUpdateUi += RequireFileInstance_OnUpdateUi;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        public async Task LoadAsync()
        {
            await _loadSemaphore.WaitAsync();
            try
            {
                // Cancels any earlier centering that is still waiting, and gives both spinners one
                // new token.
                var token = GetToken();
                // Neither placement is awaited: each waits 100 ms and then centers itself while
                // loading continues.
                SetSpinnerFilesLocationAsync(token);
                SetSpinnerAppsLocationAsync(token);
                // A user-started run with several parts shows the full window at once. Other runs
                // wait for UpdateFormSize from the version check or from a file event.
                if (fileManagement_Parts.Count > 1 && UserExecute)
                {
                    UpdateFormSize();
                }                
                // Each handler is removed before it is added, so calling LoadAsync again never
                // attaches a handler twice.
                client.DownloadProgressChanged -= Client_DownloadProgressChanged;
                client.DownloadProgressChanged += Client_DownloadProgressChanged;

                client.DownloadFileCompleted -= Client_DownloadFileCompleted;
                client.DownloadFileCompleted += Client_DownloadFileCompleted;

                autoCloseTimer.Tick -= AutoCloseTimer_Tick;
                autoCloseTimer.Tick += AutoCloseTimer_Tick;

                // From here on, every close request is cancelled and routed through CloseForm's
                // confirmation.
                FormClosing -= FrmUpdate_FormClosing;
                FormClosing += FrmUpdate_FormClosing;
                // Not awaited: the program version check fills the programs grid while the
                // required files are fetched and downloaded below.
                GetLastVersionAsync();

                // Builds one request item per part plus the extras from CheckStimulVersion, then
                // waits for the server's file list in RequireFile.Files.
                await RequireFile.GetRequireFilesAsync(GenerateInternetUpdateItems(this.fileManagement_Parts));
                SetSpinnerFilesVisibleAsync(false);               
                // An empty list asks to close. CloseForm prompts only if a program download runs
                // or RequireFile's counts differ, and this method carries on either way.
                if (!RequireFile.Files.Any())
                {
                    CloseForm();
                }
                FillRequireFileGridAsync();                               
                var tasks = new List<Task>();
                // At most 200 downloads run at once. For example, with 250 files the first 200
                // start together, and each further one starts only after Task.WhenAny reports one
                // finished and that task is removed from the list.
                int maxParalelDownloads = 200;


                foreach (var file in RequireFile.Files)
                {
                    if (tasks.Count >= maxParalelDownloads)
                    {                       
                        tasks.Remove(await Task.WhenAny(tasks));
                    }

                    tasks.Add(file.DownloadAsync(10));
                }
                Task.WhenAll(tasks);
                // Polls once a second, up to 100 times (about 100 s), until every file counts as
                // successful.
                int totlaDelayed = 0;
                while (RequireFile.CountSuccess != RequireFile.Count && totlaDelayed < 100)
                {
                    // Any file in failed or isUpdate state ends the wait at once with HasUpdate
                    // true. On that path the close timer isn't restarted.
                    var files = from p in RequireFile.Files
                                where p.DownloadSt == EnDownloadStatus.failed ||
                                p.DownloadSt == EnDownloadStatus.isUpdate
                                select p;
                    if (files?.Count() > 0)
                    {
                        HasUpdate = true;
                        return;
                    }
                    totlaDelayed++;
                    await Task.Delay(1000);
                }
                // Reached when all files succeeded or the 100 polls ran out. Invoke restarts the
                // Forms timer on the UI thread that owns it.
                this.Invoke(new Action(ResetCloseTimer));
                HasUpdate = false;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                HasUpdate = false;
            }
            finally
            {
                _loadSemaphore.Release();
            }
        }

        public bool UserExecute { get; private set; }
        /// <summary>
        /// Null until LoadAsync finishes. It becomes true when loading stopped on a failed or
        /// isUpdate file. It becomes false after all files succeeded, after polling ran out, or
        /// after an exception was logged.
        /// </summary>
        public bool? HasUpdate { get; private set; }

        /// <summary>
        /// Runs for each RequireFile update event, possibly off the UI thread, and refreshes the
        /// file grid and the counters through Invoke.
        /// </summary>
        private async Task RequireFileInstance_OnUpdate(object sender, RequireFile e)
        {
            // Records the last step reached, so a logged exception shows where it happened.
            int line = 0;
            try
            {
                if (isDisposed)
                {
                    return;
                }
                // Invoke needs a window handle. Creating it here lets updates arrive before the
                // form has been shown, as in a hidden run.
                if (!this.IsHandleCreated)
                {
                    this.CreateHandle();
                }
                line = 2;
                if (isDisposed)
                {
                    return;
                }
                line = 3;

                this.Invoke(new Action(() =>
                {
                    try
                    {
                        // isDisposed is read again inside the delegate because a close may begin
                        // between the outer check and the moment the delegate runs.
                        if (isDisposed)
                        {
                            return;
                        }
                        requireFileBindingSource.ResetBindings(false);
                        line = 4;
                        // The counts pass through ConvertToPersian. The third label reads "updated
                        // X of Y", for example 3 of 10 when three of ten files have succeeded.
                        LblError.Text = Utilities.ConvertToPersian(RequireFile.CountFailed.ToString());
                        line = 5;
                        LblSuccess.Text = Utilities.ConvertToPersian(RequireFile.CountSuccess.ToString());
                        line = 6;
                        LblFilesCount.Text = "بروزرسانی " + Utilities.ConvertToPersian(RequireFile.CountSuccess.ToString()) + " از " + Utilities.ConvertToPersian((RequireFile.Count > 0 ? RequireFile.Count : RequireFile.Count).ToString());
                        line = 7;
                        // While any file is unfinished, counter goes back to 60 and the timer
                        // restarts, so no countdown shows during the downloads.
                        if (RequireFile.CountSuccess != RequireFile.Count)
                        {
                            ResetCloseTimer();
                        }
                        line = 8;
                    }

                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    }
                }));

            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// A failed program download drops the progress bar back to 0. A successful one leaves it
        /// where the progress events put it.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                UpdateBpBarValue(0);
            }
        }
        /// <summary>
        /// Every close request is cancelled here and handed to CloseForm. CloseForm unhooks this
        /// handler before it really closes, so the second FormClosing isn't cancelled again.
        /// </summary>
        private void FrmUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            CloseForm();
        }
        /// <summary>
        /// Runs once a second. When all files have succeeded and no program download runs, counter
        /// drops 60, 59, … and the exit button shows it. When counter reaches 0, the next tick
        /// calls CloseForm. If work resumes after the countdown began, the caption is reset and
        /// counter goes back to 60. While counter is 60 and work is pending, a tick changes
        /// nothing.
        /// </summary>
        private void AutoCloseTimer_Tick(object sender, EventArgs e)
        {
            // CloseForm prompts only while work is pending. If the prompt is declined, that work
            // is still pending, so the check below resets counter to 60 on this same tick.
            if (counter == 0)
            {
                CloseForm();
            }
            // Only a countdown already under way is cancelled; at 60 nothing has been shown yet.
            if (counter != 60)
            {
                if (appUpdateingRun || RequireFile.Count != RequireFile.CountSuccess)
                {
                    StopAutoCloseTimer();
                    counter = 60;
                    return;
                }
            }
            if (!appUpdateingRun && RequireFile.Count == RequireFile.CountSuccess)
            {
                counter--;
                UpdateBtnExitUi();
            }
        }
        /// <summary>
        /// Writes the remaining seconds, passed through ConvertToPersian, in front of the exit
        /// caption.
        /// </summary>
        private void UpdateBtnExitUi()
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (isDisposed)
                        {
                            return;
                        }
                        BtnExit.Text = "(" + Utilities.ConvertToPersian(counter.ToString()) + ") خروج";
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
        /// <summary>
        /// Only the plain exit caption is restored here. autoCloseTimer itself isn't stopped, and
        /// the caller resets counter to 60.
        /// </summary>
        private void StopAutoCloseTimer()
        {
            try
            {
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        BtnExit.Text = "خروج";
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
        /// <summary>
        /// Stopping before starting makes a full one-second interval begin anew. With counter back
        /// at 60, any running countdown starts over.
        /// </summary>
        private void ResetCloseTimer()
        {
            using var p = new JaegerMonitor(nameof(ResetCloseTimer));
            try
            {
                autoCloseTimer.Stop();
                counter = 60;
                autoCloseTimer.Start();
            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Undoes the hidden start set by the constructor and the designer (1x1 or minimized, not
        /// in the taskbar): the window becomes 800x600, visible, normal, sizable and shown in the
        /// taskbar.
        /// </summary>
        private void UpdateFormSize()
        {
            try
            {               
                // Checks the form's own IsDisposed property rather than the isDisposed field.
                if (this.IsDisposed)
                {
                    return;
                }
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        this.Size = new Size(800, 600);
                        this.Visible = true;
                        this.WindowState = FormWindowState.Normal;
                        this.FormBorderStyle = FormBorderStyle.Sizable;
                        this.ShowInTaskbar = true;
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
        /// <summary>
        /// Prompts only while a program download runs or RequireFile's success count differs from
        /// its total. With nothing pending it closes at once.
        /// </summary>
        private void CloseForm()
        {
            if (appUpdateingRun || RequireFile.Count != RequireFile.CountSuccess)
            {
                if (MessageBox.Show("برنامه در حال بروز رسانی فایل ها و برنامه ها می باشد.\r\n آیا میخواهید خارج شوید؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                {
                    // The close was refused, so the flag that FrmUpdate_FormClosing_1 set at the
                    // start of this close attempt is cleared, and the UI helpers keep updating the
                    // form.
                    isDisposed = false;
                    return;
                }
            }
            // Unhooked first, so the Close below isn't cancelled and routed back here.
            this.FormClosing -= FrmUpdate_FormClosing;
            CloseForm_();
        }
        /// <summary>
        /// Performs the real Close on the UI thread through Invoke, since LoadAsync can reach
        /// CloseForm from the thread pool.
        /// </summary>
        private void CloseForm_()
        {
            try
            {
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        this.Close();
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
        /// <summary>
        /// Asks the server for each part's latest version and keeps the programs worth offering,
        /// then fills the programs grid and shows the window at full size.
        /// </summary>
        private async Task GetLastVersionAsync()
        {
            try
            {
                foreach (var item in fileManagement_Parts)
                {
                    // Parts are awaited one at a time. A SoapException or WebException here ends
                    // the method without logging, which leaves the spinner shown, the grid
                    // unfilled and the window size unchanged.
                    var res = await WebFileManagement.GetLastVersionByPartFromApi(item);
                    if (res != null && res.ResponseStatus == EnWebResult.OK)
                    {
                        if (!string.IsNullOrEmpty(res.Data?.VersionTXT))
                        {
                            var localVersion = Utilities.LocalFileVersionInt(res.Data.FileName);
                            // A program is offered in two cases: several parts are handled and it
                            // isn't found locally (version 0), or its local version is lower than
                            // the server's parsed VersionTXT. For example, a single-part run with
                            // local version 0 adds nothing.
                            if ((fileManagement_Parts.Count > 1 && localVersion == 0) || (localVersion != 0 && localVersion < PacketParser.Utilities.VersionStringToLong(res.Data.VersionTXT)))
                            {
                                try
                                {
                                    // A failing Add is logged with the part serialized as JSON,
                                    // and the loop carries on with the next part.
                                    appVersions.Add(new NewAppVersion()
                                    {
                                        Name = PacketParser.Utilities.GetDisplay(item),
                                        FileData = res.Data,
                                        Status = Resources.pending,
                                        Version = res.Data.VersionTXT,
                                    });
                                }
                                catch (Exception ex)
                                {
                                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Item:" + Json.ToStringJson(item));
                                }

                            }
                        }
                    }
                }
                SetSpinnerAppsVisible(false);

                // With no candidates, appUpdateingRun is cleared and the programs side is switched
                // off.
                if (!appVersions.Any())
                {
                    appUpdateingRun = false;
                    SetDeActiveUpdates();
                }

                FillNewAppGrid(appVersions);
                // Runs after every completed check, including single-part runs, so this call is
                // what shows a hidden window.
                UpdateFormSize();
            }
            catch (SoapException)
            {
            }
            catch (WebException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }
        /// <summary>
        /// Binds the list, wrapped by ToSortableBindingList, to the programs grid on the UI thread.
        /// </summary>
        private void FillNewAppGrid(List<NewAppVersion> appVersions)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        newAppVersionBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList(appVersions);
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
        /// <summary>
        /// Nothing in this method is awaited, so it completes synchronously through Invoke.
        /// </summary>
        private async Task SetSpinnerFilesVisibleAsync(bool isVisable)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (isDisposed)
                        {
                            return;
                        }
                        PicFiles.Visible = isVisable;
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
        private void SetSpinnerAppsVisible(bool isVisable)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (isDisposed)
                        {
                            return;
                        }
                        PicApp.Visible = isVisable;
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

        /// <summary>
        /// Cancelling the previous source makes any spinner placement still in its 100 ms delay end
        /// with OperationCanceledException, which its caller ignores. Only the newest placement
        /// runs.
        /// </summary>
        private CancellationToken GetToken()
        {
            _Token?.Cancel();

            _Token = new CancellationTokenSource();
            _Token = new CancellationTokenSource();

            return _Token.Token;
        }
        /// <summary>
        /// Centers the files spinner in Panel2 after a 100 ms wait. With the designer sizes, Panel2
        /// is 376x515 and the picture is 34x34, which gives (188 - 17, 257 - 17) = (171, 240).
        /// </summary>
        private async Task SetSpinnerFilesLocationAsync(CancellationToken token)
        {
            try
            {           
                await Task.Delay(100, token);
                this.Invoke(new Action(() =>
                {
                    try
                    {                        
                        PicFiles.Location = new Point(SpContainer.Panel2.Width / 2 - PicFiles.Width / 2, SpContainer.Panel2.Height / 2 - PicFiles.Height / 2);
                    }

                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Does the same centering for the apps spinner in Panel1. With the designer's 390-wide
        /// panel, x = 195 - 17 = 178.
        /// </summary>
        private async Task SetSpinnerAppsLocationAsync(CancellationToken token)
        {
            int line = 0;
            try
            {
                line = 1;
                await Task.Delay(100, token);
                if (this.isDisposed)
                {
                    return;
                }
                line = 2;
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (this.IsDisposed)
                        {
                            return;
                        }
                        line = 3;
                        PicApp.Location = new Point(SpContainer.Panel1.Width / 2 - PicApp.Width / 2, SpContainer.Panel1.Height / 2 - PicApp.Height / 2);
                        line = 4;
                    }

                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
        }
        /// <summary>
        /// Binds RequireFile.Files to the file grid. Later OnUpdate events only call ResetBindings
        /// on this source.
        /// </summary>
        private async Task FillRequireFileGridAsync()
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (isDisposed)
                        {
                            return;
                        }
                        requireFileBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList(RequireFile.Files);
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

        /// <summary>
        /// Wraps each part in an InternetUpdate, in input order, then lets CheckStimulVersion
        /// append extras. Any exception gives an empty list rather than a partial one.
        /// </summary>
        public static List<InternetUpdate> GenerateInternetUpdateItems(IEnumerable<FileManagement_Parts> parts)
        {
            try
            {
                var ret = new List<InternetUpdate>();
                foreach (var item in parts)
                {
                    ret.Add(new InternetUpdate
                    {
                        Source = item
                    });
                }
                CheckStimulVersion(ret);
                return ret;
            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new List<InternetUpdate>();
            }

        }
        /// <summary>
        /// Appends extra items based on three local executables and on Program.parts, not on the
        /// items already in ret. For each executable, a version at or above its threshold, with the
        /// matching part selected, adds AccountingSimulation. A nonzero lower version adds
        /// AccountingInductionSimulation. A zero version adds nothing.
        /// </summary>
        public static void CheckStimulVersion(List<InternetUpdate> ret)
        {
            try
            {
                var version = Utilities.LocalFileVersionInt("DaldaRo.exe");
                // Reaching this threshold with Accounting selected adds one item and returns,
                // which skips the other two executables.
                if (version >= 50500000)
                {
                    if (Program.parts.Count(w => w == FileManagement_Parts.Accounting) > 0)
                    {
                        ret.Add(new InternetUpdate()
                        {
                            Source = FileManagement_Parts.AccountingSimulation
                        });
                        return;
                    }
                }
                // This check is also reached when the threshold was met but Accounting isn't
                // selected; the part check then fails and nothing is added. For example, version
                // 50400000 with Accounting selected adds AccountingInductionSimulation and moves
                // on to the next executable.
                if (version != 0)
                {
                    if (Program.parts.Count(w => w == FileManagement_Parts.Accounting) > 0)
                    {
                        ret.Add(new InternetUpdate()
                        {
                            Source = FileManagement_Parts.AccountingInductionSimulation
                        });
                    }
                }

                // Checked against TimeAttendance, and again a met threshold returns early. Items
                // aren't deduplicated: lower versions of both this and the first executable, with
                // both parts selected, add AccountingInductionSimulation twice.
                version = Utilities.LocalFileVersionInt("Hozor.exe");
                if (version >= 60005000)
                {
                    if (Program.parts.Count(w => w == FileManagement_Parts.TimeAttendance) > 0)
                    {
                        ret.Add(new InternetUpdate()
                        {
                            Source = FileManagement_Parts.AccountingSimulation
                        });
                        return;
                    }
                }
                if (version != 0)
                {
                    if (Program.parts.Count(w => w == FileManagement_Parts.TimeAttendance) > 0)
                    {
                        ret.Add(new InternetUpdate()
                        {
                            Source = FileManagement_Parts.AccountingInductionSimulation
                        });
                    }
                }

                // The last executable uses else-if with no early return, so it adds at most one
                // item.
                version = Utilities.LocalFileVersionInt("TelvebexClient.exe");
                if (version >= 50200000)
                {
                    if (Program.parts.Count(w => w == FileManagement_Parts.Baje) > 0)
                    {
                        ret.Add(new InternetUpdate()
                        {
                            Source = FileManagement_Parts.AccountingSimulation
                        });
                    }
                }
                else if (version != 0)
                {
                    if (Program.parts.Count(w => w == FileManagement_Parts.Baje) > 0)
                    {
                        ret.Add(new InternetUpdate()
                        {
                            Source = FileManagement_Parts.AccountingInductionSimulation
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
               
        #endregion
               
        #region====== Control Event ========
        /// <summary>
        /// Moving the splitter resizes both panels, so both spinners are re-centered. The new token
        /// cancels any centering still pending from earlier moves.
        /// </summary>
        private void SpContainer_SplitterMoved(object? sender, SplitterEventArgs e)
        {
            var token = GetToken();
            SetSpinnerFilesLocationAsync(token);
            SetSpinnerAppsLocationAsync(token);
        }
        /// <summary>
        /// Toggles a program's DownloadIt when its checkbox cell, column 3, is clicked; header
        /// clicks have row -1 and are ignored. The grid is read-only, so the flag is flipped from
        /// the cell's current value. Row e.RowIndex is taken as the same index in appVersions.
        /// </summary>
        private void DgProgrammes_CellClick(object? sender, DataGridViewCellEventArgs e)
        {
            using var p = new JaegerMonitor(nameof(DgProgrammes_CellClick));
            try
            {
                if (e.ColumnIndex != 3)
                {
                    return;
                }
                if (e.RowIndex >= 0)
                {
                    appVersions[e.RowIndex].DownloadIt = !(bool)DgProgrammes.Rows[e.RowIndex].Cells[3].Value;
                }
            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Refuses to start when nothing is ticked. Otherwise it marks a program update as running,
        /// which pauses auto-close, and disables the button until DownloadFiles ends.
        /// </summary>
        private void BtnDownload_Click(object? sender, EventArgs e)
        {
            using var p = new JaegerMonitor(nameof(BtnDownload_Click));
            try
            {
                if (!appVersions.Where(w => w.DownloadIt).Any())
                {
                    Program.ShowMessage("لطفا ابتدا یک برنامه جهت دانلود انتخاب نمایید", MessageBoxIcon.Error);
                    return;
                }
                appUpdateingRun = true;
                SetBtnDownloadEnable(false);
                // DownloadFiles is async void, so this call returns at once. Its own finally
                // re-enables the button and clears appUpdateingRun.
                DownloadFiles();
            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        private void SetBtnDownloadEnable(bool visiabiliy)
        {
            try
            {
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        BtnDownload.Enabled = visiabiliy;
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
        /// <summary>
        /// Handles the ticked programs one after another. It is started from the click on the UI
        /// thread, so its awaits resume there and the dialogs in ReplaceApp show on that thread.
        /// Any exception for an item ends the whole loop.
        /// </summary>
        private async void DownloadFiles()
        {
            int line = 0;
            using var monitor = new JaegerMonitor(nameof(DownloadFiles));
            try
            {                           
                line = 1;
                // Advanced in the finally block, so it stays equal to the item's position in
                // appVersions even for skipped or failed items, as UpdateDgApps needs.
                short index = 0;
                foreach (var item in appVersions)
                {
                    line = 2;
                    try
                    {
                        line = 3;
                        if (!item.DownloadIt)
                        {
                            continue;
                        }
                        line = 4;
                        UpdateAppName(item.Name);
                        line = 5;
                        string TempLocal = Path.Combine(Application.StartupPath, "TempDownload", item.FileData.FileName);
                        line = 6;
                        var tempLocalVersion = Utilities.TempFileVersionInt(TempLocal);
                        line = 7;
                        // A copy already in TempDownload that is at least as new as the server's
                        // version is installed first through ReplaceApp. The download below still
                        // follows.
                        if (tempLocalVersion >= item.FileData.Version)
                        {
                            await ReplaceApp(index, item);
                        }
                        line = 10;
                        if (File.Exists(TempLocal))
                        {
                            File.Delete(TempLocal);
                        }
                        line = 12;
                        // Downloads into StartupPath\TempDownload under the server's file name.
                        // Progress events move the bar, and a failed download throws into the
                        // outer catch.
                        await client.DownloadFileTaskAsync(item.FileData.FullURL, TempLocal);
                        line = 13;
                        await Task.Delay(1000);
                        line = 14;
                        // A CRC that differs from the server's marks the row as failed, logs it,
                        // deletes the copy and moves to the next item. DownloadIt stays set, so
                        // another click retries it.
                        long currCrc = DownloadUtilities.GetFileCrc(TempLocal);
                        if (currCrc != item.FileData.CRC)
                        {
                            line = 15;
                            UpdateDgApps(index, "خطا در دانلود فایل.(CRC not matched)", Resources.error);
                            line = 16;
                            WebErrorLog.ErrorLogInstance.StartLog($"Crc Not match//localCrc:{currCrc}//url:{item}");
                            if (File.Exists(TempLocal))
                            {
                                File.Delete(TempLocal);
                            }
                            continue;
                        }
                        line = 17;
                        UpdateDgApps(index, "دانلود کامل شد", Resources.ok);
                        line = 18;
                        await ReplaceApp(index, item);
                        line = 19;
                        UpdateDgApps(index, "برنامه بروز شد", Resources.ok);
                        line = 20;
                        // Cleared after a successful install, so a later click doesn't install it
                        // again.
                        item.DownloadIt = false;
                    }
                    finally
                    {
                        index++;
                    }
                }
            }

            catch (Exception ex)
            {
                // Failures whose message contains "The remote name could not be resolved",
                // compared without case, aren't logged. All others are logged with the last step
                // reached.
                if (!ex.Message.ToLower().Contains("The remote name could not be resolved".ToLower()))
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{line}");
                }
            }
            finally
            {
                SetBtnDownloadEnable(true);
                appUpdateingRun = false;
            }
        }
        /// <summary>
        /// Writes a status text and image onto the appVersions item at index, then repaints the
        /// grid. An index outside the list is caught and logged inside the delegate.
        /// </summary>
        private void UpdateDgApps(int index, string message, Image status)
        {
            try
            {
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        var item = appVersions[index];
                        item.Message = message;
                        item.Status = status;
                        DgProgrammes.Refresh();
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
        /// <summary>
        /// Installs the downloaded copy over the program in the startup folder. If processes hold
        /// the target file, FrmShowLockers is shown modally first, and the replace is attempted
        /// after it closes whether or not those processes ended.
        /// </summary>
        private async Task ReplaceApp(int index, NewAppVersion item)
        {
            int line = 0;
            using var monitor = new JaegerMonitor(nameof(ReplaceApp));
            try
            {
                line = 1;
                var lockers = LockUtilities.FindLockers(Path.Combine(Application.StartupPath, item.FileData.FileName));
                line = 2;
                if (lockers != null && lockers.Any())
                {
                    line = 3;
                    new FrmShowLockers(item.FileData.FileName, lockers).ShowDialog();
                    line = 4;
                }
                line = 5;
                string startUpPath = Application.StartupPath;
                line = 6;
                string tempFileLocal = Path.Combine(startUpPath, "TempDownload", item.FileData.FileName);
                line = 7;
                // A reported error is shown in a message box. A thrown exception instead writes
                // the error onto the row below.
                ReturnedSaveFuncInfo replaceResult = await DownloadUtilities.ReplaceFileAsync(tempFileLocal, item.FileData.FileName);
                line = 8;
                if (replaceResult.HasError)
                {
                    line = 9;
                    MessageBox.Show("خطا در بازنویسی فایل\r\n" + replaceResult.ErrorMessage, "خطا دسترسی به فایل", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                line = 10;
            }

            catch (Exception ex)
            {
                UpdateDgApps(index, "خطا در جایگزین کردن فایل.Error:" + ex.Message, Resources.error);
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }

        }
        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            UpdateBpBarValue(e.ProgressPercentage);
        }
        /// <summary>
        /// ProgressBar.Value throws outside its 0–100 range, so the value is clamped first: 105
        /// becomes 100 and -3 becomes 0.
        /// </summary>
        private void UpdateBpBarValue(int value)
        {
            try
            {
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (value > 100)
                        {
                            value = 100;
                        }
                        else if (value < 0)
                        {
                            value = 0;
                        }
                        PbDownloadStatus.Value = value;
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

        private void UpdateAppName(string itemName)
        {
            try
            {
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        LblAppName.Text = itemName;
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

        /// <summary>
        /// Switches off the programs side by hiding Panel1, moving the splitter to 1, fixing it and
        /// hiding the download button. It is called when the postponement date lies in the future
        /// or when no newer programs were found.
        /// </summary>
        private void SetDeActiveUpdates()
        {
            int line = 0;
            try
            {
                line = 1;
                if (isDisposed)
                {
                    return;
                }
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                line = 2;
                this.Invoke(new Action(() =>
                {
                    line = 3;
                    try
                    {
                        line = 4;
                        if (isDisposed)
                        {
                            return;
                        }
                        SpContainer.Panel1.Visible = false;
                        line = 5;
                        // SplitterDistance is bounded by the panel minimum sizes, and the control
                        // can reject a value of 1 by throwing. That failure is ignored so the
                        // remaining steps still run.
                        try
                        {
                            SpContainer.SplitterDistance = 1;
                        }
                            catch
                        { 
                        }

                        line = 6;
                        if (isDisposed)
                        {
                            return;
                        }
                        SpContainer.IsSplitterFixed = true;
                        line = 7;
                        if (isDisposed)
                        {
                            return;
                        }
                        BtnDownload.Visible = false;
                        line = 8;
                    }

                    catch (Exception ex)
                    {
                        // Errors raised once a close has begun aren't logged.
                        if (isDisposed)
                        {
                            return;
                        }
                        WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{line}");
                    }
                }));
            }

            catch (Exception ex)
            {
                if (isDisposed)
                {
                    return;
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Takes the same path as the window's close box, including the confirmation.
        /// </summary>
        private void BtnExit_Click(object? sender, EventArgs e)
        {
            CloseForm();
        }
        private void BtnSettings_Click(object? sender, EventArgs e)
        {
            // Opens the settings dialog modally; the update window waits until it closes.
            new FRMSettings().ShowDialog();
        }
        /// <summary>
        /// Attached in InitializeComponent, before LoadAsync adds FrmUpdate_FormClosing, so it runs
        /// first on each close attempt and sets isDisposed. CloseForm clears the flag again if the
        /// user keeps the window open.
        /// </summary>
        private void FrmUpdate_FormClosing_1(object? sender, FormClosingEventArgs e)
        {
            isDisposed = true;
        }
        #endregion
        #region===========[All Controls]===========
        private IContainer components;
        private Splitter splitter1;
        private Splitter splitter2;
        private DataGridView DgRequireFiles;
        private Label LblFilesCount;
        private Label label2;
        private Label LblSuccess;
        private Label label3;
        private Label LblError;
        private PictureBox PicFiles;
        private SplitContainer SpContainer;
        private Splitter splitter3;
        private DataGridView DgProgrammes;
        private Label LblAppName;
        private ProgressBar PbDownloadStatus;
        private Button BtnDownload;
        private Button BtnExit;
        private BindingSource newAppVersionBindingSource;
        private PictureBox PicApp;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn versionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn1;
        private DataGridViewCheckBoxColumn downloadItDataGridViewCheckBoxColumn;
        private DataGridViewImageColumn statusDataGridViewImageColumn1;
        private DataGridViewTextBoxColumn fileDataDataGridViewTextBoxColumn;
        private Button BtnSettings;
        /// <summary>
        /// Bound to RequireFile objects; the file grid shows their Status, NameForDisplay and
        /// Message.
        /// </summary>
        private BindingSource requireFileBindingSource;
        private DataGridViewImageColumn statusDataGridViewImageColumn;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;

        /// <summary>
        /// Disposes the designer container, and with it the binding sources created inside it,
        /// before disposing the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: the programs grid, progress bar and apps spinner sit in Panel1, the
        /// required-files grid and counters in Panel2, and the buttons below. The form starts
        /// minimized and out of the taskbar. Load and FrmUpdate_FormClosing_1 are hooked here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpdate));
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.DgRequireFiles = new System.Windows.Forms.DataGridView();
            this.statusDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.messageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.requireFileBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LblFilesCount = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.LblSuccess = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.LblError = new System.Windows.Forms.Label();
            this.PicFiles = new System.Windows.Forms.PictureBox();
            this.SpContainer = new System.Windows.Forms.SplitContainer();
            this.PicApp = new System.Windows.Forms.PictureBox();
            this.LblAppName = new System.Windows.Forms.Label();
            this.PbDownloadStatus = new System.Windows.Forms.ProgressBar();
            this.splitter3 = new System.Windows.Forms.Splitter();
            this.DgProgrammes = new System.Windows.Forms.DataGridView();
            this.nameDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.versionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.messageDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.downloadItDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.statusDataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.fileDataDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.newAppVersionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BtnDownload = new System.Windows.Forms.Button();
            this.BtnExit = new System.Windows.Forms.Button();
            this.BtnSettings = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.DgRequireFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requireFileBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpContainer)).BeginInit();
            this.SpContainer.Panel1.SuspendLayout();
            this.SpContainer.Panel2.SuspendLayout();
            this.SpContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicApp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgProgrammes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.newAppVersionBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Enabled = false;
            this.splitter1.Location = new System.Drawing.Point(0, 515);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(784, 46);
            this.splitter1.TabIndex = 0;
            this.splitter1.TabStop = false;
            // 
            // splitter2
            // 
            this.splitter2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter2.Location = new System.Drawing.Point(0, 467);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(376, 48);
            this.splitter2.TabIndex = 0;
            this.splitter2.TabStop = false;
            // 
            // DgRequireFiles
            // 
            this.DgRequireFiles.AllowUserToAddRows = false;
            this.DgRequireFiles.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.DgRequireFiles.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DgRequireFiles.AutoGenerateColumns = false;
            this.DgRequireFiles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DgRequireFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DgRequireFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.statusDataGridViewImageColumn,
            this.Column1,
            this.messageDataGridViewTextBoxColumn});
            this.DgRequireFiles.DataSource = this.requireFileBindingSource;
            this.DgRequireFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DgRequireFiles.Location = new System.Drawing.Point(0, 0);
            this.DgRequireFiles.Name = "DgRequireFiles";
            this.DgRequireFiles.ReadOnly = true;
            this.DgRequireFiles.RowHeadersVisible = false;
            this.DgRequireFiles.Size = new System.Drawing.Size(376, 467);
            this.DgRequireFiles.TabIndex = 1;
            // 
            // statusDataGridViewImageColumn
            // 
            this.statusDataGridViewImageColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.statusDataGridViewImageColumn.DataPropertyName = "Status";
            this.statusDataGridViewImageColumn.HeaderText = " ";
            this.statusDataGridViewImageColumn.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.statusDataGridViewImageColumn.MinimumWidth = 20;
            this.statusDataGridViewImageColumn.Name = "statusDataGridViewImageColumn";
            this.statusDataGridViewImageColumn.ReadOnly = true;
            this.statusDataGridViewImageColumn.Width = 20;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.DataPropertyName = "NameForDisplay";
            this.Column1.HeaderText = "نام فایل";
            this.Column1.MinimumWidth = 100;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // messageDataGridViewTextBoxColumn
            // 
            this.messageDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
            this.messageDataGridViewTextBoxColumn.HeaderText = "وضعیت";
            this.messageDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
            this.messageDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // requireFileBindingSource
            // 
            this.requireFileBindingSource.DataSource = typeof(Internet_UpdateOrgin.Classes.RequireFile);
            // 
            // LblFilesCount
            // 
            this.LblFilesCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblFilesCount.Location = new System.Drawing.Point(213, 476);
            this.LblFilesCount.Name = "LblFilesCount";
            this.LblFilesCount.Size = new System.Drawing.Size(160, 23);
            this.LblFilesCount.TabIndex = 2;
            this.LblFilesCount.Text = "تعداد";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(164, 476);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "موفق:";
            // 
            // LblSuccess
            // 
            this.LblSuccess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblSuccess.Location = new System.Drawing.Point(115, 476);
            this.LblSuccess.Name = "LblSuccess";
            this.LblSuccess.Size = new System.Drawing.Size(43, 16);
            this.LblSuccess.TabIndex = 4;
            this.LblSuccess.Text = "0";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(74, 476);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "خطا:";
            // 
            // LblError
            // 
            this.LblError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblError.Location = new System.Drawing.Point(25, 476);
            this.LblError.Name = "LblError";
            this.LblError.Size = new System.Drawing.Size(43, 16);
            this.LblError.TabIndex = 6;
            this.LblError.Text = "0";
            // 
            // PicFiles
            // 
            this.PicFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PicFiles.Image = global::Internet_UpdateOrgin.Properties.Resources.ajax_loader;
            this.PicFiles.Location = new System.Drawing.Point(43, 164);
            this.PicFiles.Name = "PicFiles";
            this.PicFiles.Size = new System.Drawing.Size(34, 34);
            this.PicFiles.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PicFiles.TabIndex = 7;
            this.PicFiles.TabStop = false;
            // 
            // SpContainer
            // 
            this.SpContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SpContainer.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.SpContainer.Location = new System.Drawing.Point(5, 0);
            this.SpContainer.Name = "SpContainer";
            // 
            // SpContainer.Panel1
            // 
            this.SpContainer.Panel1.Controls.Add(this.PicApp);
            this.SpContainer.Panel1.Controls.Add(this.LblAppName);
            this.SpContainer.Panel1.Controls.Add(this.PbDownloadStatus);
            this.SpContainer.Panel1.Controls.Add(this.splitter3);
            this.SpContainer.Panel1.Controls.Add(this.DgProgrammes);
            this.SpContainer.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            // 
            // SpContainer.Panel2
            // 
            this.SpContainer.Panel2.Controls.Add(this.PicFiles);
            this.SpContainer.Panel2.Controls.Add(this.LblError);
            this.SpContainer.Panel2.Controls.Add(this.label3);
            this.SpContainer.Panel2.Controls.Add(this.LblSuccess);
            this.SpContainer.Panel2.Controls.Add(this.label2);
            this.SpContainer.Panel2.Controls.Add(this.LblFilesCount);
            this.SpContainer.Panel2.Controls.Add(this.DgRequireFiles);
            this.SpContainer.Panel2.Controls.Add(this.splitter2);
            this.SpContainer.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.SpContainer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.SpContainer.Size = new System.Drawing.Size(770, 515);
            this.SpContainer.SplitterDistance = 390;
            this.SpContainer.TabIndex = 1;
            this.SpContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SpContainer_SplitterMoved);
            // 
            // PicApp
            // 
            this.PicApp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PicApp.Image = global::Internet_UpdateOrgin.Properties.Resources.ajax_loader;
            this.PicApp.Location = new System.Drawing.Point(628, 181);
            this.PicApp.Name = "PicApp";
            this.PicApp.Size = new System.Drawing.Size(34, 34);
            this.PicApp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PicApp.TabIndex = 8;
            this.PicApp.TabStop = false;
            // 
            // LblAppName
            // 
            this.LblAppName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblAppName.Location = new System.Drawing.Point(276, 476);
            this.LblAppName.Name = "LblAppName";
            this.LblAppName.Size = new System.Drawing.Size(111, 23);
            this.LblAppName.TabIndex = 3;
            this.LblAppName.Text = "      ";
            // 
            // PbDownloadStatus
            // 
            this.PbDownloadStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PbDownloadStatus.Location = new System.Drawing.Point(3, 476);
            this.PbDownloadStatus.Name = "PbDownloadStatus";
            this.PbDownloadStatus.Size = new System.Drawing.Size(267, 23);
            this.PbDownloadStatus.TabIndex = 2;
            // 
            // splitter3
            // 
            this.splitter3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter3.Location = new System.Drawing.Point(0, 467);
            this.splitter3.Name = "splitter3";
            this.splitter3.Size = new System.Drawing.Size(390, 48);
            this.splitter3.TabIndex = 1;
            this.splitter3.TabStop = false;
            // 
            // DgProgrammes
            // 
            this.DgProgrammes.AllowUserToAddRows = false;
            this.DgProgrammes.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.DgProgrammes.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.DgProgrammes.AutoGenerateColumns = false;
            this.DgProgrammes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DgProgrammes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DgProgrammes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn1,
            this.versionDataGridViewTextBoxColumn,
            this.messageDataGridViewTextBoxColumn1,
            this.downloadItDataGridViewCheckBoxColumn,
            this.statusDataGridViewImageColumn1,
            this.fileDataDataGridViewTextBoxColumn});
            this.DgProgrammes.DataSource = this.newAppVersionBindingSource;
            this.DgProgrammes.Location = new System.Drawing.Point(0, 0);
            this.DgProgrammes.Name = "DgProgrammes";
            this.DgProgrammes.ReadOnly = true;
            this.DgProgrammes.RowHeadersVisible = false;
            this.DgProgrammes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DgProgrammes.ShowCellErrors = false;
            this.DgProgrammes.ShowCellToolTips = false;
            this.DgProgrammes.ShowEditingIcon = false;
            this.DgProgrammes.ShowRowErrors = false;
            this.DgProgrammes.Size = new System.Drawing.Size(390, 515);
            this.DgProgrammes.TabIndex = 0;
            this.DgProgrammes.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgProgrammes_CellClick);
            // 
            // nameDataGridViewTextBoxColumn1
            // 
            this.nameDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn1.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn1.FillWeight = 104.9278F;
            this.nameDataGridViewTextBoxColumn1.HeaderText = "نام";
            this.nameDataGridViewTextBoxColumn1.Name = "nameDataGridViewTextBoxColumn1";
            this.nameDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // versionDataGridViewTextBoxColumn
            // 
            this.versionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.versionDataGridViewTextBoxColumn.DataPropertyName = "Version";
            this.versionDataGridViewTextBoxColumn.FillWeight = 83.06483F;
            this.versionDataGridViewTextBoxColumn.HeaderText = "ورژن";
            this.versionDataGridViewTextBoxColumn.Name = "versionDataGridViewTextBoxColumn";
            this.versionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // messageDataGridViewTextBoxColumn1
            // 
            this.messageDataGridViewTextBoxColumn1.DataPropertyName = "Message";
            this.messageDataGridViewTextBoxColumn1.FillWeight = 168.0981F;
            this.messageDataGridViewTextBoxColumn1.HeaderText = "پیام";
            this.messageDataGridViewTextBoxColumn1.Name = "messageDataGridViewTextBoxColumn1";
            this.messageDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // downloadItDataGridViewCheckBoxColumn
            // 
            this.downloadItDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.downloadItDataGridViewCheckBoxColumn.DataPropertyName = "DownloadIt";
            this.downloadItDataGridViewCheckBoxColumn.FillWeight = 67.76713F;
            this.downloadItDataGridViewCheckBoxColumn.HeaderText = "دانلود";
            this.downloadItDataGridViewCheckBoxColumn.Name = "downloadItDataGridViewCheckBoxColumn";
            this.downloadItDataGridViewCheckBoxColumn.ReadOnly = true;
            this.downloadItDataGridViewCheckBoxColumn.Width = 44;
            // 
            // statusDataGridViewImageColumn1
            // 
            this.statusDataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.statusDataGridViewImageColumn1.DataPropertyName = "Status";
            this.statusDataGridViewImageColumn1.FillWeight = 76.14214F;
            this.statusDataGridViewImageColumn1.HeaderText = "وضعیت";
            this.statusDataGridViewImageColumn1.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.statusDataGridViewImageColumn1.Name = "statusDataGridViewImageColumn1";
            this.statusDataGridViewImageColumn1.ReadOnly = true;
            this.statusDataGridViewImageColumn1.Width = 52;
            // 
            // fileDataDataGridViewTextBoxColumn
            // 
            this.fileDataDataGridViewTextBoxColumn.DataPropertyName = "FileData";
            this.fileDataDataGridViewTextBoxColumn.HeaderText = "FileData";
            this.fileDataDataGridViewTextBoxColumn.Name = "fileDataDataGridViewTextBoxColumn";
            this.fileDataDataGridViewTextBoxColumn.ReadOnly = true;
            this.fileDataDataGridViewTextBoxColumn.Visible = false;
            // 
            // newAppVersionBindingSource
            // 
            this.newAppVersionBindingSource.DataSource = typeof(Internet_UpdateOrgin.Classes.NewAppVersion);
            // 
            // BtnDownload
            // 
            this.BtnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDownload.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnDownload.Location = new System.Drawing.Point(682, 524);
            this.BtnDownload.Name = "BtnDownload";
            this.BtnDownload.Size = new System.Drawing.Size(90, 30);
            this.BtnDownload.TabIndex = 2;
            this.BtnDownload.Text = "دانلود";
            this.BtnDownload.UseVisualStyleBackColor = true;
            this.BtnDownload.Click += new System.EventHandler(this.BtnDownload_Click);
            // 
            // BtnExit
            // 
            this.BtnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnExit.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnExit.Location = new System.Drawing.Point(12, 524);
            this.BtnExit.Name = "BtnExit";
            this.BtnExit.Size = new System.Drawing.Size(99, 30);
            this.BtnExit.TabIndex = 3;
            this.BtnExit.Text = "خروج";
            this.BtnExit.UseVisualStyleBackColor = true;
            this.BtnExit.Click += new System.EventHandler(this.BtnExit_Click);
            // 
            // BtnSettings
            // 
            this.BtnSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSettings.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnSettings.Location = new System.Drawing.Point(612, 524);
            this.BtnSettings.Name = "BtnSettings";
            this.BtnSettings.Size = new System.Drawing.Size(64, 30);
            this.BtnSettings.TabIndex = 4;
            this.BtnSettings.Text = "تنظیمات";
            this.BtnSettings.UseVisualStyleBackColor = true;
            this.BtnSettings.Click += new System.EventHandler(this.BtnSettings_Click);
            // 
            // FrmUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.BtnSettings);
            this.Controls.Add(this.BtnExit);
            this.Controls.Add(this.BtnDownload);
            this.Controls.Add(this.SpContainer);
            this.Controls.Add(this.splitter1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmUpdate";
            this.ShowInTaskbar = false;
            this.Text = "بروزرسانی";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmUpdate_FormClosing_1);
            this.Load += new System.EventHandler(this.FrmUpdate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DgRequireFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requireFileBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicFiles)).EndInit();
            this.SpContainer.Panel1.ResumeLayout(false);
            this.SpContainer.Panel2.ResumeLayout(false);
            this.SpContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SpContainer)).EndInit();
            this.SpContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicApp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgProgrammes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.newAppVersionBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
