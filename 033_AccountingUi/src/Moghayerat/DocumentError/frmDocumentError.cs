/*
 * Shows documents that have no accounting voucher in a grid and lets the user fix them one at a
 * time or regenerate all of them in one run. The constructor receives the error list and starts
 * LoadDataAsync on a worker task. LoadDataAsync sorts the list by Date and binds it to the grid on
 * the UI thread through BeginInvoke. Grid selection reaches SelectedItem through the binding
 * source's CurrentChanged handler. After any edit that reports no errors, the grid is reloaded
 * from storage. _loadDataToken and _editToken are shared across handlers, and each is cancelled
 * before it is replaced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Properties;
using AccountingUi.SanadUi;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = FormCustom.Utilities;

namespace AccountingUi.Moghayerat.DocumentError
{
    public class frmDocumentError : AccountingBaseForm
    {
        #region properties and members
        /// <summary>
        /// Cancelled and replaced before every reload, so an older load that is still running stops
        /// before it writes to the grid. Dispose also cancels it.
        /// </summary>
        CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Shared by the single-row edit and the batch edit, and each cancels the previous token
        /// before creating its own. btnCancel cancels it, but the batch loop only checks it between
        /// documents.
        /// </summary>
        CancellationTokenSource _editToken;
        /// <summary>
        /// The list passed to the constructor. The batch edit works through this list, reordered by
        /// Date, not through the grid, so a reload never changes which documents the batch edits.
        /// </summary>
        List<DocumentWithoutSanadViewModel> _listError;
        private bool _isDisposed;
        /// <summary>
        /// Combines the base flag with _isDisposed, which is set at the start of Dispose, so
        /// background code sees that disposal has begun before base.Dispose finishes.
        /// </summary>
        public bool IsDisposed
        {
            get => base.IsDisposed || _isDisposed;
        }
        public IMenuAccess Access { get; private set; }
        public DocumentWithoutSanadViewModel SelectedItem { get; private set; }
        /// <summary>
        /// Guid.Empty when no row has been selected yet.
        /// </summary>
        public Guid SelectedGuid => SelectedItem?.AsGuid ?? Guid.Empty;

        #endregion

        #region plubic and private methods
        /// <summary>
        /// The _isDisposed guard makes repeat calls do nothing, which matters because FormClosed
        /// calls Dispose(true) and normal disposal can call it again. The load token is cancelled
        /// before base disposal so a pending load stops instead of touching disposed controls. Any
        /// exception is logged and swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs on a Task.Run thread. When lst is null it fetches every record for ContextGuid.
        /// After each await it re-checks disposal and cancellation, because the form can close
        /// while the fetch is running.
        /// </summary>
        async Task LoadDataAsync(IEnumerable<DocumentWithoutSanadViewModel> lst, CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                if (lst == null)
                    lst = await DocumentWithoutSanadViewModel.GetAllAsync(ContextGuid);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var listFroDisplay = lst?.OrderBy(q => q.Date)
                    .ToSortableBindingList(token);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke needs a window handle, so the method polls every 100 ms until the
                // handle exists or the load is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        // Only the 100 earliest records by Date are bound. The edit button still
                        // depends on the whole list: 250 records show 100 rows and enable the
                        // button, while 0 records disable it.
                        DocumentErrorViewBindingSource.DataSource = listFroDisplay?.Take(100);
                        BTNEdit_Dasti.Enabled = listFroDisplay?.Any() == true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region constructor and event

        /// <summary>
        /// The panel colours are set after InitializeComponent so they override the designer colour
        /// scheme. The first load uses the list it was given and a token with no timeout, while
        /// later reloads fetch from storage with a 60 000 ms timeout.
        /// </summary>
        public frmDocumentError(string contextGuid, List<DocumentWithoutSanadViewModel> listError, IMenuAccess menu = null) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color = Color.IndianRed;
                _listError = listError;
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // The load task is passed to Waiter together with a translated caption.
                new Waiter("بارگذاری داده ها".GetTranslate(), this, Task.Run(() => LoadDataAsync(listError, token)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmDocumentError_FormClosed(object sender, FormClosedEventArgs e) => Dispose(true);

        /// <summary>
        /// Enter opens the editor only while the grid has focus, and it is marked handled so no
        /// other default action runs. F7 opens the editor regardless of focus.
        /// </summary>
        private void frmDocumentError_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter when Dgrid.Focused:
                        e.Handled = true;
                        BTNEdit_Dasti.PerformClick();
                        break;
                    case Keys.F7:
                        BTNEdit_Dasti.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Dgrid_MouseDoubleClick(object sender, MouseEventArgs e) => BTNEdit_Dasti.PerformClick();

        /// <summary>
        /// Both buttons are disabled first. An early return still runs the finally block, which
        /// re-enables them and, with no errors recorded, reloads the grid.
        /// </summary>
        async void BTNEdit_Dasti_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                Dgrid.Focus();
                BTNEdit.Enabled = BTNEdit_Dasti.Enabled = false;
                if (SelectedItem == null)
                    return;
                _editToken?.Cancel();
                // The editor call gets a token that expires after 60 seconds.
                _editToken = new CancellationTokenSource(60000);
                var token = _editToken.Token;
                var ret1 = await CLSEditSanad.EditSanadAsync(ContextGuid, this, SelectedItem.AsType, SelectedGuid, Access, SelectedItem.SanadNo, null, token);
                // After an OK result the grid is reloaded from storage. The return still passes
                // through finally, which replaces the load token again.
                if (ret1 == DialogResult.OK)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token1 = _loadDataToken.Token;
                    new Waiter("بارگذاری داده ها".GetTranslate(), this, Task.Run(() => LoadDataAsync(null, token1)));
                    return;
                }
            
                // When the editor does not return OK and the row is a ReceptionCheck or
                // PardakhtCheck, the record is re-read, missing owner data is filled in and the
                // record is saved. The save result is collected into ret.
                if (SelectedItem.AsType == Document.ReceptionCheck)
                {
                    var item = await ReceptionCheckBusiness.GetAsync(ContextGuid, SelectedItem.AsGuid,
                        CancellationToken.None);
                    if (item!=null)
                    {
                        // A null UserGuid and Guid.Empty are both treated as missing, and either
                        // is replaced by the current cashier.
                        if ((item.UserGuid ?? Guid.Empty) == Guid.Empty)
                            item.UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                        var ret11 = await item.SaveAsync(system);
                        ret.AddReturnedValue(ret11);
                    }
                } else if (SelectedItem.AsType == Document.PardakhtCheck)
                {
                    var item = await PardakhtCheckShBusiness.GetAsync(ContextGuid, SelectedItem.AsGuid,
                        CancellationToken.None);
                    if (item!=null)
                    {
                        if ((item.UserGuid ?? Guid.Empty) == Guid.Empty)
                            item.UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                        var ret11 = await item.SaveAsync(system);
                        ret.AddReturnedValue(ret11);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                Dgrid.Focus();
                BTNEdit.Enabled = BTNEdit_Dasti.Enabled = true;
                if (ret.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token1 = _loadDataToken.Token;
                    new Waiter("بارگذاری داده ها".GetTranslate(), this, Task.Run(() => LoadDataAsync(null, token1)));
                }
            }
        }
        /// <summary>
        /// A null Current is ignored, so SelectedItem keeps the last row it held.
        /// </summary>
        private void DocumentErrorViewBindingSource_CurrentChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (DocumentErrorViewBindingSource.Current != null)
                    SelectedItem = (DocumentWithoutSanadViewModel)DocumentErrorViewBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Returns at once when the button is disabled or hidden. This also blocks a second batch
        /// while one is running, because the button is disabled for the whole run.
        /// </summary>
        async void BTNEdit_Click(object sender, EventArgs e)
        {
            if (BTNEdit.Enabled == false || BTNEdit.Visible == false)
                return;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _editToken?.Cancel();
                _editToken = new CancellationTokenSource();
                var editToken = _editToken.Token;
                BTNEdit.Enabled = BTNEdit_Dasti.Enabled = false;
                btnCancel.Enabled = true;
                prgBar.Visible = true;
                Dgrid.Focus();
                int counter = 0;
                // The maximum comes from the count before reordering. Value is set before counter
                // grows and only non-null documents advance it, so with 3 documents the bar shows
                // 0, 1 and 2 and never reaches 3.
                prgBar.Maximum = _listError.Count;
                prgBar.Value = 0;
                _listError = _listError?.OrderBy(q => q.Date).ToList();
                foreach (var doc in _listError)
                {
                    if (IsDisposed || editToken.IsCancellationRequested)
                        return;
                    prgBar.Value = counter;
                    if (doc != null)
                    {
                        // Each document gets CancellationToken.None, so a cancel only takes effect
                        // before the next document starts.
                        ret.AddReturnedValue(await CLSEditSanad.EditSanadAsync(ContextGuid, EnSystem.Accounting, doc.AsType, doc.AsGuid, null, CancellationToken.None));
                        counter++;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is also added to ret, so the finally block reports it instead of
                // reloading.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Controls are restored only when the form is still alive, because a cancel or
                // close can end the loop early.
                if (!IsDisposed)
                {
                    BTNEdit.Enabled = BTNEdit_Dasti.Enabled = true;
                    btnCancel.Enabled = false;
                    prgBar.Visible = false;
                    if (ret.HasError)
                        await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در بازسازی اطلاعات".GetTranslate());
                    else
                    {
                        _loadDataToken?.Cancel();
                        _loadDataToken = new CancellationTokenSource(60000);
                        var token = _loadDataToken.Token;
                        new Waiter("بارگذاری داده".GetTranslate(), this, Task.Run(() => LoadDataAsync(null, token)));
                    }
                }
            }
        }
        /// <summary>
        /// Only signals the edit token. Work that is already running stops at its next check.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _editToken?.Cancel();
        }
        /// <summary>
        /// Passes the link label's text to Process.Start.
        /// </summary>
        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(lblLink.Text);
        }
        #endregion

        #region designer

        private IContainer components;
        private PanelEx panelEx1;
        private Label label1;
        internal Button BTNEdit_Dasti;
        protected DataGridView Dgrid;
        private BindingSource DocumentErrorViewBindingSource;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        internal Button BTNEdit;
        private ProgressBar prgBar;
        private DataGridViewTextBoxColumn asTypeStringDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadNoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DgErrorMessage;
        private DataGridViewTextBoxColumn asGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn asTypeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateDataGridViewTextBoxColumn;
        private LinkLabel lblLink;
        private Label label4;
        internal Button btnCancel;

        /// <summary>
        /// AutoGenerateColumns is false, so the grid shows only the eight listed columns, each
        /// bound by DataPropertyName. The columns for AsGuid, AsType, Date and ErrorMessage are
        /// hidden. dataGridViewTextBoxColumn1 and dataGridViewTextBoxColumn2 are created but never
        /// added to the grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.lblLink = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.prgBar = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.BTNEdit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.BTNEdit_Dasti = new System.Windows.Forms.Button();
            this.Dgrid = new System.Windows.Forms.DataGridView();
            this.asTypeStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sanadNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgErrorMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.asGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.asTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DocumentErrorViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocumentErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.lblLink);
            this.panelEx1.Controls.Add(this.label4);
            this.panelEx1.Controls.Add(this.prgBar);
            this.panelEx1.Controls.Add(this.btnCancel);
            this.panelEx1.Controls.Add(this.BTNEdit);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.BTNEdit_Dasti);
            this.panelEx1.Controls.Add(this.Dgrid);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1093, 434);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 22;
            // 
            // lblLink
            // 
            this.lblLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLink.AutoSize = true;
            this.lblLink.Font = new System.Drawing.Font("B Titr", 10.25F, System.Drawing.FontStyle.Bold);
            this.lblLink.ForeColor = System.Drawing.Color.Black;
            this.lblLink.LinkColor = System.Drawing.Color.Black;
            this.lblLink.Location = new System.Drawing.Point(659, 94);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(305, 24);
            this.lblLink.TabIndex = 66;
            this.lblLink.TabStop = true;
            this.lblLink.Text = "https://help.example/docs/sanaderror";
            this.lblLink.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("B Titr", 10.25F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(965, 94);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(117, 24);
            this.label4.TabIndex = 67;
            this.label4.Text = "[لینک فایل آموزشی:]";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // prgBar
            // 
            this.prgBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.prgBar.Location = new System.Drawing.Point(129, 412);
            this.prgBar.Name = "prgBar";
            this.prgBar.Size = new System.Drawing.Size(949, 19);
            this.prgBar.TabIndex = 65;
            this.prgBar.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Enabled = false;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.Location = new System.Drawing.Point(14, 206);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(109, 38);
            this.btnCancel.TabIndex = 24;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "[انصراف]";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // BTNEdit
            // 
            this.BTNEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit.Location = new System.Drawing.Point(14, 163);
            this.BTNEdit.Name = "BTNEdit";
            this.BTNEdit.Size = new System.Drawing.Size(109, 38);
            this.BTNEdit.TabIndex = 24;
            this.BTNEdit.TabStop = false;
            this.BTNEdit.Text = "[ویرایش گروهی]";
            this.BTNEdit.UseVisualStyleBackColor = true;
            this.BTNEdit.Click += new System.EventHandler(this.BTNEdit_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("B Titr", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(14, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1065, 33);
            this.label1.TabIndex = 23;
            this.label1.Text = "[مغایرت برگه های فاقد سند]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // BTNEdit_Dasti
            // 
            this.BTNEdit_Dasti.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit_Dasti.Location = new System.Drawing.Point(14, 121);
            this.BTNEdit_Dasti.Name = "BTNEdit_Dasti";
            this.BTNEdit_Dasti.Size = new System.Drawing.Size(109, 38);
            this.BTNEdit_Dasti.TabIndex = 19;
            this.BTNEdit_Dasti.TabStop = false;
            this.BTNEdit_Dasti.Text = "[ویرایش]";
            this.BTNEdit_Dasti.UseVisualStyleBackColor = true;
            this.BTNEdit_Dasti.Click += new System.EventHandler(this.BTNEdit_Dasti_Click);
            // 
            // Dgrid
            // 
            this.Dgrid.AllowUserToAddRows = false;
            this.Dgrid.AllowUserToDeleteRows = false;
            this.Dgrid.AllowUserToResizeRows = false;
            this.Dgrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Dgrid.AutoGenerateColumns = false;
            this.Dgrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Dgrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.asTypeStringDataGridViewTextBoxColumn,
            this.dateShDataGridViewTextBoxColumn,
            this.sanadNoDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.DgErrorMessage,
            this.asGuidDataGridViewTextBoxColumn,
            this.asTypeDataGridViewTextBoxColumn,
            this.dateDataGridViewTextBoxColumn});
            this.Dgrid.DataSource = this.DocumentErrorViewBindingSource;
            this.Dgrid.Location = new System.Drawing.Point(129, 121);
            this.Dgrid.Name = "Dgrid";
            this.Dgrid.ReadOnly = true;
            this.Dgrid.RowHeadersVisible = false;
            this.Dgrid.RowHeadersWidth = 62;
            this.Dgrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Dgrid.Size = new System.Drawing.Size(949, 287);
            this.Dgrid.TabIndex = 18;
            this.Dgrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Dgrid_MouseDoubleClick);
            // 
            // asTypeStringDataGridViewTextBoxColumn
            // 
            this.asTypeStringDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.asTypeStringDataGridViewTextBoxColumn.DataPropertyName = "AsTypeString";
            this.asTypeStringDataGridViewTextBoxColumn.HeaderText = "[نوع سند]";
            this.asTypeStringDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.asTypeStringDataGridViewTextBoxColumn.Name = "asTypeStringDataGridViewTextBoxColumn";
            this.asTypeStringDataGridViewTextBoxColumn.ReadOnly = true;
            this.asTypeStringDataGridViewTextBoxColumn.Width = 85;
            // 
            // dateShDataGridViewTextBoxColumn
            // 
            this.dateShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
            this.dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ سند]";
            this.dateShDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
            this.dateShDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateShDataGridViewTextBoxColumn.Width = 93;
            // 
            // sanadNoDataGridViewTextBoxColumn
            // 
            this.sanadNoDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.sanadNoDataGridViewTextBoxColumn.DataPropertyName = "SanadNo";
            this.sanadNoDataGridViewTextBoxColumn.HeaderText = "[شماره سند]";
            this.sanadNoDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.sanadNoDataGridViewTextBoxColumn.Name = "sanadNoDataGridViewTextBoxColumn";
            this.sanadNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.sanadNoDataGridViewTextBoxColumn.Width = 101;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح سند]";
            this.descriptionDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // DgErrorMessage
            // 
            this.DgErrorMessage.DataPropertyName = "ErrorMessage";
            this.DgErrorMessage.HeaderText = "ErrorMessage";
            this.DgErrorMessage.MinimumWidth = 8;
            this.DgErrorMessage.Name = "DgErrorMessage";
            this.DgErrorMessage.ReadOnly = true;
            this.DgErrorMessage.Visible = false;
            this.DgErrorMessage.Width = 150;
            // 
            // asGuidDataGridViewTextBoxColumn
            // 
            this.asGuidDataGridViewTextBoxColumn.DataPropertyName = "AsGuid";
            this.asGuidDataGridViewTextBoxColumn.HeaderText = "AsGuid";
            this.asGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.asGuidDataGridViewTextBoxColumn.Name = "asGuidDataGridViewTextBoxColumn";
            this.asGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.asGuidDataGridViewTextBoxColumn.Visible = false;
            this.asGuidDataGridViewTextBoxColumn.Width = 150;
            // 
            // asTypeDataGridViewTextBoxColumn
            // 
            this.asTypeDataGridViewTextBoxColumn.DataPropertyName = "AsType";
            this.asTypeDataGridViewTextBoxColumn.HeaderText = "AsType";
            this.asTypeDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.asTypeDataGridViewTextBoxColumn.Name = "asTypeDataGridViewTextBoxColumn";
            this.asTypeDataGridViewTextBoxColumn.ReadOnly = true;
            this.asTypeDataGridViewTextBoxColumn.Visible = false;
            this.asTypeDataGridViewTextBoxColumn.Width = 150;
            // 
            // dateDataGridViewTextBoxColumn
            // 
            this.dateDataGridViewTextBoxColumn.DataPropertyName = "Date";
            this.dateDataGridViewTextBoxColumn.HeaderText = "Date";
            this.dateDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.dateDataGridViewTextBoxColumn.Name = "dateDataGridViewTextBoxColumn";
            this.dateDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateDataGridViewTextBoxColumn.Visible = false;
            this.dateDataGridViewTextBoxColumn.Width = 150;
            // 
            // DocumentErrorViewBindingSource
            // 
            this.DocumentErrorViewBindingSource.DataSource = typeof(DocumentWithoutSanadViewModel);
            this.DocumentErrorViewBindingSource.CurrentChanged += new System.EventHandler(this.DocumentErrorViewBindingSource_CurrentChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Product";
            this.dataGridViewTextBoxColumn1.HeaderText = "Product";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Visible = false;
            this.dataGridViewTextBoxColumn1.Width = 150;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "RetunedSavedValue";
            this.dataGridViewTextBoxColumn2.HeaderText = "RetunedSavedValue";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Visible = false;
            this.dataGridViewTextBoxColumn2.Width = 150;
            // 
            // frmDocumentError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1093, 434);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDocumentError";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDocumentError_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDocumentError_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocumentErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
