/*
 * Shows a borderless, topmost notice that slides up from the bottom-right corner of the primary
 * screen to announce a new software package version, keeping one cached form per context. The
 * constructor starts a background task that waits for the window handle and then fills the labels
 * on the UI thread. OnLoad places the form just below the working area, and a timer raises it into
 * view. The buttons open the auto-update form, the change-list form, or the package URL; the close
 * icon first saves the per-context version-update setting. Closing disposes the form, which
 * cancels the loading task and stops the timer.
 */
using FormCustom;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using InformationIco = AccountingUi.Properties.Resources;
using ContentAlignment = System.Drawing.ContentAlignment;



namespace AccountingUi.AutoUpdate.PopUp
{
    public class frmNewVersionPopUp : AccountingBaseForm
    {
        private bool _isDisposed;
        /// <summary>
        /// Cancels itself after 60 seconds, or sooner in Dispose, so SetDataAsync stops polling for
        /// a handle that may never come.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Desktop coordinates of the form during the slide; OnLoad sets both, and timer_Tick only
        /// decreases Y.
        /// </summary>
        private int _startPosX;
        private int _startPosY;
        /// <summary>
        /// Shared by all contexts; entries are never removed, so a disposed form stays until
        /// GetInstance replaces it.
        /// </summary>
        private static ConcurrentDictionary<string, frmNewVersionPopUp> _dic = new ConcurrentDictionary<string, frmNewVersionPopUp>();

        private System.ComponentModel.IContainer components;
        private PictureBox picNotification;
        private System.Windows.Forms.Timer timerPosition;
        private PictureBox picClose;
        private Label lblTitle;
        private Label lblDescription;
        private FormCustom.UC.UcButtons btnAutoUpdate;
        private FormCustom.UC.UcCheckBox chbDontShowAgain;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private FormCustom.UC.UcButtons btnShowOptions;
        private Label lblUrl;
        private PictureBox picCopy;
        private FormCustom.UC.UcButtons btnDownloadLink;

        public SoftwarePackage Version { get; private set; }
        public List<SoftwarePackageModel> ModelList { get; private set; }
        /// <summary>
        /// Also true once Dispose has started, because _isDisposed is set before base.Dispose runs,
        /// so pending background work and queued UI callbacks stop early.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _isDisposed || base.IsDisposed;
            }
        }

        /// <summary>
        /// Keeps one popup per context. When an undisposed form for the context is already cached,
        /// it is returned as is, and version and modelList are ignored.
        /// </summary>
        public static frmNewVersionPopUp GetInstance(string contextGuid, SoftwarePackage version, List<SoftwarePackageModel> modelList)
        {
            try
            {
                _dic.TryGetValue(contextGuid, out var frm);
                if (frm != null && !frm.IsDisposed)
                {
                    return frm;
                }

                frm = new frmNewVersionPopUp(contextGuid, version, modelList);
                _dic[contextGuid] = frm;
                return frm;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                // SetDataAsync runs on a thread-pool task started by the constructor, usually
                // before the window handle exists, so it polls every 100 ms until the handle is
                // created.
                if (IsDisposed || token.IsCancellationRequested) { return; }

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested) { return; }
                }

                if (IsDisposed || token.IsCancellationRequested) { return; }

                // BeginInvoke needs a created handle and moves the label updates to the UI thread;
                // the checks are repeated inside because the form may be disposed between queuing
                // and running.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) { return; }

                    try
                    {
                        this.lblTitle.Text = "نسخه جدید نرم افزار " + Version.SourceForDispaly + " آرمان سیستم";
                        this.lblDescription.Text = "نسخه: " + Version.VersionForDisplay + " \r\n تاریخ انتشار: " + Version.CreationDateSh;
                        this.lblUrl.Text = Version.ArticleUrl;
                    }
                    catch (Exception exc)
                    {
                        Log.Error(exc, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Puts the left edge flush with the right side of the working area and the top at
                // its bottom, just off-screen; e.g. a 1920x1040 working area and width 569 give
                // (1351, 1040).
                this._startPosX = Screen.PrimaryScreen.WorkingArea.Width - this.Width;
                this._startPosY = Screen.PrimaryScreen.WorkingArea.Height;
                this.SetDesktopLocation(this._startPosX, this._startPosY);
                base.OnLoad(e);

                this.timerPosition?.Start();
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                { return; }
                // Set first, so a second call from FormClosed or the container returns at once and
                // IsDisposed reports true during the teardown below.
                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                // The handler is detached before Stop so a tick already queued cannot move a form
                // that is being torn down.
                if (this.timerPosition != null) this.timerPosition.Tick -= new EventHandler(timer_Tick);
                this.timerPosition?.Stop();
                this.timerPosition?.Dispose();
                this.timerPosition = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        private frmNewVersionPopUp(string contextGuid, SoftwarePackage version, List<SoftwarePackageModel> modelList):base(contextGuid)
        {
            try
            {
                this.InitializeComponent();
                // With a null version the form keeps only its designer state: labels stay "---",
                // Version stays null and no slide handler is attached.
                if (version == null)
                { return; }
                this.Version = version;
                this.ModelList = modelList;

                this.TopMost = true;
                this.ShowInTaskbar = false;

                // The timeout counts from construction, covering both the handle wait and the
                // label update.
                this._loadDataToken =new CancellationTokenSource(60000);
                var token = this._loadDataToken.Token;
                Task.Run(() => this.SetDataAsync(token));

                // Overwritten in OnLoad before the timer starts.
                this._startPosY = 8;
                // Replaces the designer timer (interval 15, owned by components) with one of
                // interval 20 that carries the slide handler and is disposed in Dispose.
                this.timerPosition = new System.Windows.Forms.Timer() { Interval = 20 };
                this.timerPosition.Tick += new EventHandler(timer_Tick);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        private void frmNewVersionPopUp_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }
        private void lblUrl_MouseEnter(object sender, EventArgs e)
        {
            this.lblUrl.ForeColor = Color.Red;
        }
        private void lblUrl_MouseLeave(object sender, EventArgs e)
        {
            this.lblUrl.ForeColor = Color.FromArgb(64, 64, 64);
        }
        private void lblUrl_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Version?.ArticleUrl))
            { return; }
            // Opens the label text, which SetDataAsync set to ArticleUrl; until then the label
            // still reads "---".
            Process.Start(this.lblUrl.Text);
        }
        private void picCopy_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(this.Version.ArticleUrl))
                { return; }
                Clipboard.SetText(this.Version.ArticleUrl);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }
        private async void btnShowOptions_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The change-list form is given ModelList and owned by this popup; the popup stays
                // open afterwards.
                await new frmNewVersionDescription(this.ContextGuid, this.ModelList).ShowAsync(this);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }
        private async void btnAutoUpdate_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (Version == null)
                {
                    return;
                }


                // The popup closes with OK only after the auto-update form finishes; if it throws,
                // the error is logged and the popup stays open.
                await new frmAutoUpdate_01(this.ContextGuid, this.Version.Source, this.Version).ShowAsync(this);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }
        private void btnDownloadLink_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Version?.Url))
                {
                    return;
                }
                // Starts the shell handler for the package URL and then closes the popup with OK.
                Process.Start(Version.Url);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        private async void picClose_Click(object sender, EventArgs e)
        {
            #region [DefinitionVariable]

            // Collects errors from the settings read and save so the finally block can decide
            // whether to close.
            var resSave = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            #endregion
            try
            {
                try
                {
                    var vSetting = await EntityCache.Business.LocalSettingBusiness.GetVersionUpdateSettingsAsync(this.ContextGuid);
                    // Stores the current version with the choice: Ignore when "don't show again"
                    // is checked, otherwise NoExist.
                    vSetting.Version = this.Version.Version;
                    if(this.chbDontShowAgain.Checked)
                    {
                        vSetting.Resault = EnDialogResult.Ignore;
                    }
                    else
                    {
                        vSetting.Resault = EnDialogResult.NoExist;
                    }
                    resSave.AddReturnedValue(await EntityCache.Business.LocalSettingBusiness.SetVersionUpdateSettingsAsync(this.ContextGuid, vSetting));
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    resSave.AddReturnedValue(exc);

                }

            }
            finally
            {
                // On any error the message is shown and the popup stays open; only a clean save
                // closes it with Cancel.
                if (resSave.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(resSave, "پیغام سیستم");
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
                { return; }
                // Raises the form 5 pixels per tick until its top reaches the working-area height
                // minus its height plus 38; e.g. working area 1040 and height 268 give a stop at
                // 734, reached on tick 62 (Y 730), the form resting at 735 after about 1.2 seconds
                // at 20 ms.
                this._startPosY -= 5;
                if (this._startPosY <= Screen.PrimaryScreen.WorkingArea.Height - (this.Height + 38))
                {
                    timerPosition?.Stop();
                }
                else
                    this.SetDesktopLocation(this._startPosX, this._startPosY);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// Designer layout: every control is placed over ucGroupBox1, which fills the 569x268
        /// client area and is added last so it sits behind the others.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewVersionPopUp));
            this.picNotification = new PictureBox();
            this.timerPosition = new System.Windows.Forms.Timer(this.components);
            this.picClose = new PictureBox();
            this.lblTitle = new Label();
            this.lblDescription = new Label();
            this.btnAutoUpdate = new FormCustom.UC.UcButtons();
            this.btnDownloadLink = new FormCustom.UC.UcButtons();
            this.chbDontShowAgain = new FormCustom.UC.UcCheckBox();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.btnShowOptions = new FormCustom.UC.UcButtons();
            this.lblUrl = new Label();
            this.picCopy = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picNotification)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCopy)).BeginInit();
            this.SuspendLayout();
            // 
            // picNotification
            // 
            this.picNotification.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picNotification.BackColor = Color.FromArgb(249, 250, 255);
            this.picNotification.Cursor = Cursors.Default;
            this.picNotification.Image = InformationIco.BlueBells_1;
            this.picNotification.Location = new Point(505, 40);
            this.picNotification.Margin = new Padding(4, 3, 4, 3);
            this.picNotification.Name = "picNotification";
            this.picNotification.Size = new Size(31, 32);
            this.picNotification.SizeMode = PictureBoxSizeMode.Zoom;
            this.picNotification.TabIndex = 144;
            this.picNotification.TabStop = false;
            // 
            // timerPosition
            // 
            this.timerPosition.Interval = 15;
            // 
            // picClose
            // 
            this.picClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picClose.BackColor = Color.FromArgb(249, 250, 255);
            this.picClose.Cursor = Cursors.Hand;
            this.picClose.Image = InformationIco.NP_close;
            this.picClose.Location = new Point(538, 5);
            this.picClose.Margin = new Padding(4, 3, 4, 3);
            this.picClose.Name = "picClose";
            this.picClose.Size = new Size(22, 24);
            this.picClose.SizeMode = PictureBoxSizeMode.Zoom;
            this.picClose.TabIndex = 144;
            this.picClose.TabStop = false;
            this.picClose.Click += new EventHandler(this.picClose_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblTitle.BackColor = Color.FromArgb(249, 250, 255);
            this.lblTitle.Cursor = Cursors.Default;
            this.lblTitle.Font = new Font("B Yekan", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.lblTitle.ForeColor = Color.RoyalBlue;
            this.lblTitle.Location = new Point(29, 40);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(469, 32);
            this.lblTitle.TabIndex = 6;
            this.lblTitle.Text = "---";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblDescription.BackColor = Color.FromArgb(249, 250, 255);
            this.lblDescription.Cursor = Cursors.Default;
            this.lblDescription.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblDescription.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblDescription.Location = new Point(29, 75);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(447, 45);
            this.lblDescription.TabIndex = 7;
            this.lblDescription.Text = "---";
            // 
            // btnAutoUpdate
            // 
            this.btnAutoUpdate.BackColor = Color.FromArgb(249, 250, 255);
            this.btnAutoUpdate.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnAutoUpdate.DisplayText = "[بروزرسانی]";
            this.btnAutoUpdate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnAutoUpdate.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnAutoUpdate.IsShowMoreDetails = false;
            this.btnAutoUpdate.Location = new Point(13, 152);
            this.btnAutoUpdate.Margin = new Padding(4, 5, 4, 5);
            this.btnAutoUpdate.Name = "btnAutoUpdate";
            this.btnAutoUpdate.RightToLeft = RightToLeft.Yes;
            this.btnAutoUpdate.Size = new Size(271, 36);
            this.btnAutoUpdate.TabIndex = 0;
            this.btnAutoUpdate.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnAutoUpdate.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnAutoUpdate.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnAutoUpdate_OnClick);
            // 
            // btnDownloadLink
            // 
            this.btnDownloadLink.BackColor = Color.FromArgb(249, 250, 255);
            this.btnDownloadLink.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnDownloadLink.DisplayText = "[دریافت فایل به صورت مستقیم]";
            this.btnDownloadLink.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnDownloadLink.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnDownloadLink.IsShowMoreDetails = false;
            this.btnDownloadLink.Location = new Point(13, 189);
            this.btnDownloadLink.Margin = new Padding(4, 5, 4, 5);
            this.btnDownloadLink.Name = "btnDownloadLink";
            this.btnDownloadLink.RightToLeft = RightToLeft.Yes;
            this.btnDownloadLink.Size = new Size(271, 36);
            this.btnDownloadLink.TabIndex = 1;
            this.btnDownloadLink.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnDownloadLink.Type = default(FormCustom.UC.EnButtonType);
            this.btnDownloadLink.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnDownloadLink_OnClick);
            // 
            // chbDontShowAgain
            // 
            this.chbDontShowAgain.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chbDontShowAgain.BackColor = Color.FromArgb(249, 250, 255);
            this.chbDontShowAgain.Checked = false;
            this.chbDontShowAgain.Color = Color.Transparent;
            this.chbDontShowAgain.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.chbDontShowAgain.Location = new Point(316, 154);
            this.chbDontShowAgain.Margin = new Padding(4, 5, 4, 5);
            this.chbDontShowAgain.Name = "chbDontShowAgain";
            this.chbDontShowAgain.RightToLeft = RightToLeft.Yes;
            this.chbDontShowAgain.Size = new Size(244, 24);
            this.chbDontShowAgain.TabIndex = 3;
            this.chbDontShowAgain.Title = "[دیگر این پیغام را نمایش نده]";
            this.chbDontShowAgain.TitleColor = Color.FromArgb(64, 64, 64);
            this.chbDontShowAgain.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = DockStyle.Fill;
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new Point(0, 0);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(569, 268);
            this.ucGroupBox1.TabIndex = 0;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // btnShowOptions
            // 
            this.btnShowOptions.BackColor = Color.FromArgb(249, 250, 255);
            this.btnShowOptions.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnShowOptions.DisplayText = "[مشاهده لیست تغییرات]";
            this.btnShowOptions.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnShowOptions.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnShowOptions.IsShowMoreDetails = false;
            this.btnShowOptions.Location = new Point(13, 226);
            this.btnShowOptions.Margin = new Padding(4, 5, 4, 5);
            this.btnShowOptions.Name = "btnShowOptions";
            this.btnShowOptions.RightToLeft = RightToLeft.Yes;
            this.btnShowOptions.Size = new Size(271, 36);
            this.btnShowOptions.TabIndex = 2;
            this.btnShowOptions.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnShowOptions.Type = default(FormCustom.UC.EnButtonType);
            this.btnShowOptions.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnShowOptions_OnClick);
            // 
            // lblUrl
            // 
            this.lblUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblUrl.BackColor = Color.FromArgb(249, 250, 255);
            this.lblUrl.Cursor = Cursors.Hand;
            this.lblUrl.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblUrl.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblUrl.Location = new Point(29, 122);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new Size(465, 23);
            this.lblUrl.TabIndex = 1;
            this.lblUrl.Text = "---";
            this.lblUrl.TextAlign = ContentAlignment.TopRight;
            this.lblUrl.Click += new EventHandler(this.lblUrl_Click);
            this.lblUrl.MouseEnter += new EventHandler(this.lblUrl_MouseEnter);
            this.lblUrl.MouseLeave += new EventHandler(this.lblUrl_MouseLeave);
            // 
            // picCopy
            // 
            this.picCopy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picCopy.BackColor = Color.FromArgb(249, 250, 255);
            this.picCopy.Cursor = Cursors.Hand;
            this.picCopy.Image = InformationIco.copy_Blue;
            this.picCopy.Location = new Point(501, 121);
            this.picCopy.Margin = new Padding(4, 3, 4, 3);
            this.picCopy.Name = "picCopy";
            this.picCopy.Size = new Size(22, 24);
            this.picCopy.SizeMode = PictureBoxSizeMode.Zoom;
            this.picCopy.TabIndex = 144;
            this.picCopy.TabStop = false;
            this.picCopy.Click += new EventHandler(this.picCopy_Click);
            // 
            // frmNewVersionPopUp
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(569, 268);
            this.Controls.Add(this.chbDontShowAgain);
            this.Controls.Add(this.btnAutoUpdate);
            this.Controls.Add(this.btnShowOptions);
            this.Controls.Add(this.btnDownloadLink);
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.picCopy);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picNotification);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewVersionPopUp";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "frmNewVersionPopUp";
            this.FormClosed += new FormClosedEventHandler(this.frmNewVersionPopUp_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.picNotification)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCopy)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
