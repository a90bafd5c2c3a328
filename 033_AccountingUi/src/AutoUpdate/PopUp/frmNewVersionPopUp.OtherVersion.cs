/*
 * Shows a borderless, topmost pop-up announcing a new software package and slides it up into the
 * bottom-right corner of the primary screen. GetInstance keeps one live form per context GUID. The
 * constructor starts a background task that waits for the window handle and then fills the labels
 * on the UI thread, and it also builds the slide timer that OnLoad starts. The buttons either open
 * the update or download flow and close with OK, or save a remind-later or remind-never choice and
 * close with Cancel. Dispose cancels the pending load and tears down the timer once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;

namespace AccountingUi.AutoUpdate.PopUp
{
    public partial class frmNewVersionPopUp : AccountingBaseForm
    {
        #region Fields
        /// <summary>
        /// Maps each context GUID to its pop-up. Disposed forms stay in the map until the next
        /// GetInstance call for that GUID replaces them.
        /// </summary>
        private static ConcurrentDictionary<string, frmNewVersionPopUp> _dic = new();
        private bool _isDisposed = false;
        private int _startPosX;
        private int _startPosY;
        private CancellationTokenSource _loadDataToken = null;
        #endregion

        #region Properties
        public SoftwarePackage Version { get; private set; }
        public List<SoftwarePackageModel> ModelList { get; private set; }
        /// <summary>
        /// True as soon as this class's Dispose has begun, even before the base form reports
        /// disposal, so callbacks that are still pending stop early.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        #endregion

        #region Methods
        public static frmNewVersionPopUp GetInstance(string contextGuid, SoftwarePackage version, List<SoftwarePackageModel> modelList)
        {
            try
            {
                _dic.TryGetValue(contextGuid, out frmNewVersionPopUp res);
                // A live instance is reused, and the version and list passed in are then ignored.
                if (res != null && !res.IsDisposed)
                    return res;

                res = new(contextGuid, version, modelList);
                _dic[contextGuid] = res;
                return res;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread and checks for disposal or cancellation at every step. It
        /// polls every 100 ms until the handle exists, because BeginInvoke needs a window handle.
        /// The token expires after 60 s, so a handle that never appears leaves the labels at "---".
        /// </summary>
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                if ((this.IsDisposed) || (token.IsCancellationRequested))
                    return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // Controls must be changed on the UI thread. By the time the queued delegate runs,
                // the form may already be disposed, so the checks are repeated inside it.
                this.BeginInvoke(new Action(() =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        lblTitle.Text = "نسخه جدید نرم افزار " + Version.SourceForDispaly + " آلفا داده";
                        lblDescription.Text = "نسخه: " + Version.VersionForDisplay + " \r\n تاریخ انتشار: " + Version.CreationDateSh;
                        lblUrl.Text = Version.ArticleUrl;
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The start point is flush with the right edge and just below the working area.
                // Example: with a 1920x1040 working area and a 569x268 form, the form starts at
                // x=1351, y=1040.
                _startPosX = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width;
                _startPosY = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;

                this.SetDesktopLocation(_startPosX, _startPosY);

                base.OnLoad(e);

                // The timer moves the form upward from that start point.
                timerPosition?.Start();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Closing calls Dispose from FormClosed, and disposal can be requested again
                // later. This guard turns every call after the first into a no-op.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancelling lets a SetDataAsync still waiting in its loop or in BeginInvoke
                // return without touching disposed controls.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                if (timerPosition != null)
                {
                    // The handler is detached before the timer stops, so a queued tick cannot
                    // reach a disposed form.
                    timerPosition.Tick -= new EventHandler(timer_Tick);
                }

                timerPosition?.Stop();
                timerPosition?.Dispose();
                timerPosition = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
        private frmNewVersionPopUp(string contextGuid, SoftwarePackage version, List<SoftwarePackageModel> modelList) : base(contextGuid)
        {
            try
            {
                this.InitializeComponent();

                // With no version, the load task and the slide timer are not set up, and Version
                // stays null.
                if (version == null)
                    return;

                this.Version = version;
                this.ModelList = modelList;

                this.TopMost = true;
                this.ShowInTaskbar = false;

                #region Get Data
                // The token cancels itself after 60000 ms, which limits how long SetDataAsync
                // waits for a handle.
                _loadDataToken = new CancellationTokenSource(60000);
                CancellationToken token = _loadDataToken.Token;
                Task.Run(() => SetDataAsync(token));
                #endregion


                // OnLoad overwrites this value with the working-area height before the timer
                // starts.
                _startPosY = 8;
                // This replaces the designer-created timer. Every 20 ms tick raises the form by 5
                // px.
                timerPosition = new System.Windows.Forms.Timer() { Interval = 20 };
                timerPosition.Tick += new EventHandler(timer_Tick);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmNewVersionPopUp_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }
        private void lblUrl_MouseEnter(object sender, EventArgs e)
        {
            lblUrl.ForeColor = Color.Red;
        }

        private void lblUrl_MouseLeave(object sender, EventArgs e)
        {
            lblUrl.ForeColor = Color.FromArgb(64, 64, 64);
        }

        private void lblUrl_Click(object sender, EventArgs e)
        {
            try
            {
                // Only absolute http or https text is opened. The placeholder "---" and other
                // relative text fail TryCreate and are ignored.
                if (!Uri.TryCreate(lblUrl.Text, UriKind.Absolute, out Uri uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                    return;

                Process.Start(lblUrl.Text);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void picCopy_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Version.ArticleUrl))
                    return;

                Clipboard.SetText(Version.ArticleUrl);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void btnShowOptions_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Opens the change-list form for the stored models. This pop-up stays open
                // afterwards.
                frmNewVersionDescription frm = new frmNewVersionDescription(this.ContextGuid, ModelList);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void btnDownloadLink_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Version?.Url))
                    return;

                Process.Start(Version.Url);
                // Closing with OK tells the caller that the user chose to download the update.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void btnAutoUpdate_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (Version == null)
                    return;

                frmAutoUpdate_01 frm = new frmAutoUpdate_01(this.ContextGuid, Version.Source, Version);
                // The pop-up closes with OK only after the update form's ShowAsync task completes.
                await frm.ShowAsync(this);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void picClose_Click(object sender, EventArgs e)
        {
            // Collects the errors from reading and saving the settings, and decides in the finally
            // block whether the form closes.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    VersionUpdateSettings settings = await LocalSettingBusiness.GetVersionUpdateSettingsAsync(this.ContextGuid, default, false);
                    // Records which version the choice applies to, so the remind-later or
                    // remind-never result is stored against this package.
                    settings.Version = Version.Version;

                    if (chbDontShowAgain.Checked)
                        settings.Resault = EnDialogResult.RemindNever;
                    else
                        settings.Resault = EnDialogResult.RemindLatter;

                    res.AddReturnedValue(await LocalSettingBusiness.SetVersionUpdateSettingsAsync(this.ContextGuid, settings), ReturnedState.HasMessage);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }
            }
            finally
            {
                // If saving failed, the message is shown and the pop-up stays open so the user can
                // retry. Otherwise it closes with Cancel, which the caller can tell apart from the
                // OK used by the download and update actions.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;

                // Example, with a working area height of 1040 and a form height of 268: the limit
                // is 1040-(268+38)=734. The 62nd tick brings y to 730, and the timer stops without
                // moving the form. The form therefore rests at y=735, set by the 61st tick, about
                // 1.2 s after it started.
                _startPosY -= 5;

                if (_startPosY <= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - (this.Height + 38))
                {
                    timerPosition?.Stop();
                }
                else
                {
                    this.SetDesktopLocation(_startPosX, _startPosY);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
