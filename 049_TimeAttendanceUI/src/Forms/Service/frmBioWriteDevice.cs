/*
 * Shows a read-only grid of BioWriteDeviceModel records for the form's context and lets the user
 * force a resend. The constructor starts two background tasks. InitializeAsync applies the font
 * from the time-attendance settings to the grid. LoadDataAsync fetches the records, sorts them and
 * binds them. Both tasks wait for a window handle and hand their result to the UI thread through
 * BeginInvoke. A save-result event, the resend button and F5 each cancel the current load token
 * and start a fresh load, so only the newest load is bound. Exceptions are logged to WebErrorLog
 * and never rethrown.
 */
namespace TimeAttendanceUI.Forms.Service
{
    using FormCustom;
    using FormCustom.Cache;
    using FormCustom.UC;
    using FormCustom.Waiting;
    using PacketParser.BusinessLayer.Models.Attendance;
    using PacketParser.EventArgs;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using PacketParser.Entities;
    using TimeAttendanceDAL.Settings;

    public class frmBioWriteDevice : AccountingBaseForm
    {
        private bool _isDisposed;

        /// <summary>
        /// This hides the base property. Checks made here turn true as soon as Dispose starts,
        /// before base disposal has finished.
        /// </summary>
        public bool IsDisposed => this._isDisposed || base.IsDisposed;

        #region Privates
        /// <summary>
        /// Replaced on every reload, and each new one times out after 60 seconds. Cancelling the
        /// previous one makes any load still in flight drop its list instead of binding stale data.
        /// </summary>
        private CancellationTokenSource _loadDataToken;

        /// <summary>
        /// Created once in the constructor and cancelled in Dispose, so a settings fetch still
        /// running when the form closes is abandoned.
        /// </summary>
        private CancellationTokenSource _initToken;

        private async Task InitializeAsync(CancellationToken token)
        {
            try
            {
                var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token);


                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // BeginInvoke needs a window handle, and the task can run before the form has one.
                // The handle is polled every 100 ms. The delay takes no token, so a cancel is
                // noticed at the next poll.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // BeginInvoke queues the work without waiting for it. The form can close between
                // queuing and running, so the same check is repeated on the UI thread.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    try
                    {
                        DGrid.Initialize(setting.FontProgram, true);
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.Instance.StartLog(e);
                    }
                }));

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // This runs on a thread-pool thread. The list is only touched on the UI thread
                // after the handle wait below.
                var list = await EntityCache.Business.Attendance.BioWriteDeviceBusiness.GetAllAync(ContextGuid, token);


                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    try
                    {
                        // The records are bound oldest first by InsertedDateM. A null list is
                        // passed through as null instead of throwing.
                        WriteDeviceBindingSource.DataSource = list?.OrderBy(q => q.InsertedDateM).ToSortableBindingList(token);
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.Instance.StartLog(e);
                    }
                }));

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// The event's payload is ignored, and any save result triggers a full reload. Once the
        /// form is disposed, the handler returns at its first check.
        /// </summary>
        private async Task BioWriteDevice_OnSaveResult(object sender, SaveResponse<PacketParser.Entities.CompositeKeys.BioWriteDeviceCompositeKey> e)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The old load is cancelled before its token is replaced, so its result is
                // discarded even if its fetch completes later.
                this._loadDataToken?.Cancel();
                this._loadDataToken = new CancellationTokenSource(60 * 1000);
                var token = this._loadDataToken.Token;

                // The 60-second timeout already counts during this one-second wait, leaving the
                // load about 59 seconds.
                await Task.Delay(1000);

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // This is not awaited. LoadDataAsync catches and logs its own exceptions, so
                // nothing surfaces here.
                Task.Run(() => LoadDataAsync(token));

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region 1 
        protected override void Dispose(bool disposing)
        {
          
            try
            {
                // FormClosed calls Dispose(true), and the framework may dispose the form again.
                // This flag turns the second call into a no-op.
                if (this._isDisposed) return;
                this._isDisposed = true;
                // Both tokens are cancelled before base disposal, so pending background work sees
                // cancellation and returns instead of calling BeginInvoke on a dead form.
                this._loadDataToken?.Cancel();
                this._loadDataToken?.Dispose();
                this._loadDataToken = null;

                this._initToken?.Cancel();
                this._initToken?.Dispose();
                this._initToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// InitializeComponent must run first. DGrid and WriteDeviceBindingSource have to exist
        /// before a background task reaches its BeginInvoke.
        /// </summary>
        public frmBioWriteDevice(string contextGuid) : base(
            contextGuid)
        {
            try
            {
                InitializeComponent();

                this._initToken = new CancellationTokenSource(60 * 1000);
                var initToken = this._initToken.Token;
                Task.Run(() => this.InitializeAsync(initToken));


                this._loadDataToken = new CancellationTokenSource(60 * 1000);
                var token = this._loadDataToken.Token;
                Task.Run(() => this.LoadDataAsync(token));

                // Removing before adding leaves this instance subscribed at most once.
                Cache.BusinessAggregator.BioWriteDevice.OnSaveResult -= BioWriteDevice_OnSaveResult;
                Cache.BusinessAggregator.BioWriteDevice.OnSaveResult += BioWriteDevice_OnSaveResult;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Disposal happens right on close, which cancels both background tokens.
        /// </summary>
        private void frmBioWriteDevice_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// The waiter stays up through the resend request and the one-second pause. The reload
        /// itself is not awaited, so the waiter closes before the grid refreshes.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            using (var waiter = new Waiter("در حال ارسال مجدد ...", this))
            {
                try
                {
                    // This asks the business layer to send the pending device commands now. The
                    // pause that follows gives it time before the list is re-read.
                    EntityCache.Business.Attendance.BioWriteDeviceBusiness.ForceSendToService();
                    await Task.Delay(1000);
                    this._loadDataToken?.Cancel();
                    this._loadDataToken = new CancellationTokenSource(60 * 1000);
                    var token = this._loadDataToken.Token;
                    Task.Run(() => this.LoadDataAsync(token));
                 
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                }
            }
        }

        /// <summary>
        /// Esc goes through the cancel button, so it follows the same close path. F5 repeats the
        /// reload pattern: cancel, new 60-second token, fire-and-forget load.
        /// </summary>
        private void frmBioWriteDevice_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        this.btnCancel.PerformClick();
                        break;
                    case Keys.F5:
                        this._loadDataToken?.Cancel();
                        this._loadDataToken = new CancellationTokenSource(60 * 1000);
                        var token = this._loadDataToken.Token;
                        Task.Run(() => this.LoadDataAsync(token));
                        break;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The grid's only data source. It is typed to BioWriteDeviceModel at design time, and
        /// LoadDataAsync swaps in the real list.
        /// </summary>
        private BindingSource WriteDeviceBindingSource;
        private DataGridView DGrid;
        private DataGridViewTextBoxColumn personNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deviceNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn hardwareCodeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn harwareNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn insertedDateShDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn tryCountDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nextTryShDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn fingerPrintCountDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn hasPalmDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn hasFaceDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn hasCardDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn hasPasswordDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn bioGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deviceGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deviceGroupDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn insertedDateMDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nextTryDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn userGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deviceGroupForDisplayDataGridViewTextBoxColumn;
        private UcButtons btnCancel;
        private UcButtons btnOk;

        /// <summary>
        /// AutoGenerateColumns is false, so only the twenty declared columns appear. The first
        /// eight are visible. The other twelve are bound but hidden, which keeps their values
        /// reachable from each row. Every column is read-only and selection is one full row at a
        /// time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.WriteDeviceBindingSource = new BindingSource(this.components);
            this.DGrid = new DataGridView();
            this.personNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deviceNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.hardwareCodeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.harwareNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.insertedDateShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.tryCountDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.nextTryShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.messageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.fingerPrintCountDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.hasPalmDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.hasFaceDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.hasCardDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.hasPasswordDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.bioGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deviceGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deviceGroupDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.insertedDateMDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.nextTryDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.userGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deviceGroupForDisplayDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.btnCancel = new UcButtons();
            this.btnOk = new UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.WriteDeviceBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // WriteDeviceBindingSource
            // 
            this.WriteDeviceBindingSource.DataSource = typeof(BioWriteDeviceModel);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.personNameDataGridViewTextBoxColumn,
            this.deviceNameDataGridViewTextBoxColumn,
            this.hardwareCodeDataGridViewTextBoxColumn,
            this.harwareNameDataGridViewTextBoxColumn,
            this.insertedDateShDataGridViewTextBoxColumn,
            this.tryCountDataGridViewTextBoxColumn,
            this.nextTryShDataGridViewTextBoxColumn,
            this.messageDataGridViewTextBoxColumn,
            this.fingerPrintCountDataGridViewTextBoxColumn,
            this.hasPalmDataGridViewCheckBoxColumn,
            this.hasFaceDataGridViewCheckBoxColumn,
            this.hasCardDataGridViewCheckBoxColumn,
            this.hasPasswordDataGridViewCheckBoxColumn,
            this.bioGuidDataGridViewTextBoxColumn,
            this.deviceGuidDataGridViewTextBoxColumn,
            this.deviceGroupDataGridViewTextBoxColumn,
            this.insertedDateMDataGridViewTextBoxColumn,
            this.nextTryDataGridViewTextBoxColumn,
            this.userGuidDataGridViewTextBoxColumn,
            this.deviceGroupForDisplayDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.WriteDeviceBindingSource;
            this.DGrid.Location = new System.Drawing.Point(0, 2);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersWidth = 62;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(784, 515);
            this.DGrid.TabIndex = 21;
            // 
            // personNameDataGridViewTextBoxColumn
            // 
            this.personNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.personNameDataGridViewTextBoxColumn.DataPropertyName = "PersonName";
            this.personNameDataGridViewTextBoxColumn.HeaderText = "[نام شخص]";
            this.personNameDataGridViewTextBoxColumn.Name = "personNameDataGridViewTextBoxColumn";
            this.personNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.personNameDataGridViewTextBoxColumn.Width = 91;
            // 
            // deviceNameDataGridViewTextBoxColumn
            // 
            this.deviceNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.deviceNameDataGridViewTextBoxColumn.DataPropertyName = "DeviceName";
            this.deviceNameDataGridViewTextBoxColumn.HeaderText = "[دستگاه]";
            this.deviceNameDataGridViewTextBoxColumn.Name = "deviceNameDataGridViewTextBoxColumn";
            this.deviceNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.deviceNameDataGridViewTextBoxColumn.Width = 79;
            // 
            // hardwareCodeDataGridViewTextBoxColumn
            // 
            this.hardwareCodeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.hardwareCodeDataGridViewTextBoxColumn.DataPropertyName = "HardwareCode";
            this.hardwareCodeDataGridViewTextBoxColumn.HeaderText = "[کد سخت افزاری]";
            this.hardwareCodeDataGridViewTextBoxColumn.Name = "hardwareCodeDataGridViewTextBoxColumn";
            this.hardwareCodeDataGridViewTextBoxColumn.ReadOnly = true;
            this.hardwareCodeDataGridViewTextBoxColumn.Width = 123;
            // 
            // harwareNameDataGridViewTextBoxColumn
            // 
            this.harwareNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.harwareNameDataGridViewTextBoxColumn.DataPropertyName = "HarwareName";
            this.harwareNameDataGridViewTextBoxColumn.HeaderText = "[نام سخت افزاری]";
            this.harwareNameDataGridViewTextBoxColumn.Name = "harwareNameDataGridViewTextBoxColumn";
            this.harwareNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.harwareNameDataGridViewTextBoxColumn.Width = 125;
            // 
            // insertedDateShDataGridViewTextBoxColumn
            // 
            this.insertedDateShDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.insertedDateShDataGridViewTextBoxColumn.DataPropertyName = "InsertedDateSh";
            this.insertedDateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ درج]";
            this.insertedDateShDataGridViewTextBoxColumn.Name = "insertedDateShDataGridViewTextBoxColumn";
            this.insertedDateShDataGridViewTextBoxColumn.ReadOnly = true;
            this.insertedDateShDataGridViewTextBoxColumn.Width = 90;
            // 
            // tryCountDataGridViewTextBoxColumn
            // 
            this.tryCountDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.tryCountDataGridViewTextBoxColumn.DataPropertyName = "TryCount";
            this.tryCountDataGridViewTextBoxColumn.HeaderText = "[تعداد تلاش]";
            this.tryCountDataGridViewTextBoxColumn.Name = "tryCountDataGridViewTextBoxColumn";
            this.tryCountDataGridViewTextBoxColumn.ReadOnly = true;
            this.tryCountDataGridViewTextBoxColumn.Width = 98;
            // 
            // nextTryShDataGridViewTextBoxColumn
            // 
            this.nextTryShDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.nextTryShDataGridViewTextBoxColumn.DataPropertyName = "NextTrySh";
            this.nextTryShDataGridViewTextBoxColumn.HeaderText = "[زمان ارسال بعدی]";
            this.nextTryShDataGridViewTextBoxColumn.Name = "nextTryShDataGridViewTextBoxColumn";
            this.nextTryShDataGridViewTextBoxColumn.ReadOnly = true;
            this.nextTryShDataGridViewTextBoxColumn.Width = 127;
            // 
            // messageDataGridViewTextBoxColumn
            // 
            this.messageDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
            this.messageDataGridViewTextBoxColumn.HeaderText = "[شرح]";
            this.messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
            this.messageDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // fingerPrintCountDataGridViewTextBoxColumn
            // 
            this.fingerPrintCountDataGridViewTextBoxColumn.DataPropertyName = "FingerPrintCount";
            this.fingerPrintCountDataGridViewTextBoxColumn.HeaderText = "FingerPrintCount";
            this.fingerPrintCountDataGridViewTextBoxColumn.Name = "fingerPrintCountDataGridViewTextBoxColumn";
            this.fingerPrintCountDataGridViewTextBoxColumn.ReadOnly = true;
            this.fingerPrintCountDataGridViewTextBoxColumn.Visible = false;
            // 
            // hasPalmDataGridViewCheckBoxColumn
            // 
            this.hasPalmDataGridViewCheckBoxColumn.DataPropertyName = "HasPalm";
            this.hasPalmDataGridViewCheckBoxColumn.HeaderText = "HasPalm";
            this.hasPalmDataGridViewCheckBoxColumn.Name = "hasPalmDataGridViewCheckBoxColumn";
            this.hasPalmDataGridViewCheckBoxColumn.ReadOnly = true;
            this.hasPalmDataGridViewCheckBoxColumn.Visible = false;
            // 
            // hasFaceDataGridViewCheckBoxColumn
            // 
            this.hasFaceDataGridViewCheckBoxColumn.DataPropertyName = "HasFace";
            this.hasFaceDataGridViewCheckBoxColumn.HeaderText = "HasFace";
            this.hasFaceDataGridViewCheckBoxColumn.Name = "hasFaceDataGridViewCheckBoxColumn";
            this.hasFaceDataGridViewCheckBoxColumn.ReadOnly = true;
            this.hasFaceDataGridViewCheckBoxColumn.Visible = false;
            // 
            // hasCardDataGridViewCheckBoxColumn
            // 
            this.hasCardDataGridViewCheckBoxColumn.DataPropertyName = "HasCard";
            this.hasCardDataGridViewCheckBoxColumn.HeaderText = "HasCard";
            this.hasCardDataGridViewCheckBoxColumn.Name = "hasCardDataGridViewCheckBoxColumn";
            this.hasCardDataGridViewCheckBoxColumn.ReadOnly = true;
            this.hasCardDataGridViewCheckBoxColumn.Visible = false;
            // 
            // hasPasswordDataGridViewCheckBoxColumn
            // 
            this.hasPasswordDataGridViewCheckBoxColumn.DataPropertyName = "HasPassword";
            this.hasPasswordDataGridViewCheckBoxColumn.HeaderText = "HasPassword";
            this.hasPasswordDataGridViewCheckBoxColumn.Name = "hasPasswordDataGridViewCheckBoxColumn";
            this.hasPasswordDataGridViewCheckBoxColumn.ReadOnly = true;
            this.hasPasswordDataGridViewCheckBoxColumn.Visible = false;
            // 
            // bioGuidDataGridViewTextBoxColumn
            // 
            this.bioGuidDataGridViewTextBoxColumn.DataPropertyName = "BioGuid";
            this.bioGuidDataGridViewTextBoxColumn.HeaderText = "BioGuid";
            this.bioGuidDataGridViewTextBoxColumn.Name = "bioGuidDataGridViewTextBoxColumn";
            this.bioGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.bioGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // deviceGuidDataGridViewTextBoxColumn
            // 
            this.deviceGuidDataGridViewTextBoxColumn.DataPropertyName = "DeviceGuid";
            this.deviceGuidDataGridViewTextBoxColumn.HeaderText = "DeviceGuid";
            this.deviceGuidDataGridViewTextBoxColumn.Name = "deviceGuidDataGridViewTextBoxColumn";
            this.deviceGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.deviceGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // deviceGroupDataGridViewTextBoxColumn
            // 
            this.deviceGroupDataGridViewTextBoxColumn.DataPropertyName = "DeviceGroup";
            this.deviceGroupDataGridViewTextBoxColumn.HeaderText = "DeviceGroup";
            this.deviceGroupDataGridViewTextBoxColumn.Name = "deviceGroupDataGridViewTextBoxColumn";
            this.deviceGroupDataGridViewTextBoxColumn.ReadOnly = true;
            this.deviceGroupDataGridViewTextBoxColumn.Visible = false;
            // 
            // insertedDateMDataGridViewTextBoxColumn
            // 
            this.insertedDateMDataGridViewTextBoxColumn.DataPropertyName = "InsertedDateM";
            this.insertedDateMDataGridViewTextBoxColumn.HeaderText = "InsertedDateM";
            this.insertedDateMDataGridViewTextBoxColumn.Name = "insertedDateMDataGridViewTextBoxColumn";
            this.insertedDateMDataGridViewTextBoxColumn.ReadOnly = true;
            this.insertedDateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // nextTryDataGridViewTextBoxColumn
            // 
            this.nextTryDataGridViewTextBoxColumn.DataPropertyName = "NextTry";
            this.nextTryDataGridViewTextBoxColumn.HeaderText = "NextTry";
            this.nextTryDataGridViewTextBoxColumn.Name = "nextTryDataGridViewTextBoxColumn";
            this.nextTryDataGridViewTextBoxColumn.ReadOnly = true;
            this.nextTryDataGridViewTextBoxColumn.Visible = false;
            // 
            // userGuidDataGridViewTextBoxColumn
            // 
            this.userGuidDataGridViewTextBoxColumn.DataPropertyName = "UserGuid";
            this.userGuidDataGridViewTextBoxColumn.HeaderText = "UserGuid";
            this.userGuidDataGridViewTextBoxColumn.Name = "userGuidDataGridViewTextBoxColumn";
            this.userGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.userGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // deviceGroupForDisplayDataGridViewTextBoxColumn
            // 
            this.deviceGroupForDisplayDataGridViewTextBoxColumn.DataPropertyName = "DeviceGroupForDisplay";
            this.deviceGroupForDisplayDataGridViewTextBoxColumn.HeaderText = "DeviceGroupForDisplay";
            this.deviceGroupForDisplayDataGridViewTextBoxColumn.Name = "deviceGroupForDisplayDataGridViewTextBoxColumn";
            this.deviceGroupForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            this.deviceGroupForDisplayDataGridViewTextBoxColumn.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CornerType = EnButtonCornerType.Round;
            this.btnCancel.DisplayText = "[انصراف](Esc)";
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(12, 525);
            this.btnCancel.Margin = new Padding(5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(145, 30);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Type = EnButtonType.Normal;
            this.btnCancel.OnClick += new UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = EnButtonCornerType.Round;
            this.btnOk.DisplayText = "[ارسال مجدد]";
            this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(166, 525);
            this.btnOk.Margin = new Padding(5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(254, 30);
            this.btnOk.TabIndex = 22;
            this.btnOk.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = EnButtonType.Primary;
            this.btnOk.OnClick += new UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // frmBioWriteDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.DGrid);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmBioWriteDevice";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[لیست دستورات دستگاه ها]";
            this.WindowState = FormWindowState.Maximized;
            this.FormClosed += new FormClosedEventHandler(this.frmBioWriteDevice_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmBioWriteDevice_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.WriteDeviceBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
