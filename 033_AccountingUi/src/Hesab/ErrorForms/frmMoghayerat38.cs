/*
 * Shows a read-only grid of clsMoghayerat38 rows, with a header label and a link label, and opens
 * the matching receipt, payment or invoice form for the chosen row. The constructor stores the
 * given list and starts LoadDataAsync on a worker thread under a Waiter; that method binds at most
 * 100 rows on the UI thread. Double-click or Enter calls PreviewAsync. If the opened form returns
 * OK, the list is cleared and reloaded from clsMoghayerat38.GetAllAsync. One
 * CancellationTokenSource, shared by the constructor, PreviewAsync and Dispose, stops any running
 * load.
 */
using AccountingDal.Fendador;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Hesab.ErrorForms
{
    public class frmMoghayerat38 : AccountingBaseForm
    {
        IEnumerable<clsMoghayerat38> _lst;
        CancellationTokenSource _loadDataToken;
        private bool _isDisposed = false;
        /// <summary>
        /// Hides the base property so it becomes true as soon as Dispose begins, before
        /// base.Dispose finishes; the load checks this so it does not touch a form being torn down.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Set only by the binding source's CurrentChanged handler; PreviewAsync returns at once
        /// while it is null.
        /// </summary>
        public clsMoghayerat38 SelectedItem { get; private set; }
        /// <summary>
        /// The _isDisposed guard makes repeat calls do nothing, since the FormClosed handler and
        /// the framework may both call Dispose. The token is cancelled first so a pending load
        /// stops before components go away.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread through Task.Run, so the grid is bound only inside
        /// BeginInvoke on the UI thread. Disposal and cancellation are checked again after every
        /// await, because either can happen while it waits.
        /// </summary>
        async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                // A list passed to the constructor is used as is; only a null list, set by
                // PreviewAsync after an OK result, triggers a fetch.
                if (_lst == null)
                {
                    _lst = await clsMoghayerat38.GetAllAsync(ContextGuid);
                }
                // Take is lazy, so a source of 250 items shows only its first 100, counted when
                // the grid enumerates it.
                this._lst = _lst?.Take(100);
                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists or the load is abandoned.
                while (!IsDisposed && !token.IsCancellationRequested && !this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        MoghayeratErrorViewBindingSource.DataSource = this._lst;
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
        /// <summary>
        /// Each supported SanadType loads its document by SanadGuid and shows it modally. A missing
        /// document gives an error message and ends here. Any type not listed leaves d as Cancel,
        /// so nothing reloads and only grid focus is restored.
        /// </summary>
        async Task PreviewAsync()
        {
            try
            {
                if (SelectedItem == null) return;
                var d = DialogResult.Cancel;
                switch (SelectedItem.SanadType)
                {
                    case Document.Daryafti:
                        var rDaryafti = await ReceptionBusiness.GetAsync(ContextGuid, SelectedItem.SanadGuid, system, null);
                        if (rDaryafti == null)
                        {
                            await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("دریافت مورد نظر یافت نشد"), "خطا");
                            return;
                        }
                        d = await new Khazane.frmKhazane(ContextGuid, rDaryafti).ShowAsync(this);
                        break;
                    case Document.Pardakhti:
                        var rPardakhti = await PardakhtBusiness.GetAsync(ContextGuid, SelectedItem.SanadGuid);
                        if (rPardakhti == null)
                        {
                            await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("دریافت مورد نظر یافت نشد"), "خطا");
                            return;
                        }
                        d = await new Khazane.frmKhazane(ContextGuid, rPardakhti).ShowAsync(this);
                        break;
                    case Document.KharidDakheli:
                    case Document.SatresDakheli:
                    case Document.KharidBargashti:
                    case Document.SatreshBargashti:
                    case Document.FaktorEstelam:
                    case Document.ForoushKootah:
                    case Document.FaktorDabirDaftar:
                    case Document.PishFactorKharid:
                    case Document.PishFactorForosh:
                        var rFactor = await OrderBusiness.GetAsync(ContextGuid, SelectedItem.SanadGuid, SelectedItem.SanadType);
                        if (rFactor == null)
                        {
                            await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("فاکتور مورد نظر یافت نشد"), "خطا");
                            return;
                        }
                        // The current cashier is fetched first because the factor form takes it as
                        // its first argument.
                        d = await new factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, rFactor, null).ShowAsync(this);
                        break;
                }
                if (d == DialogResult.OK)
                {
                    // Clearing _lst makes LoadDataAsync fetch fresh rows, so edits made in the
                    // opened form appear. Cancelling the old token stops any load still running.
                    _lst = null;
                    _loadDataToken?.Cancel();
                    // The 60000 ms timeout cancels the token after 60 seconds, and the load quits
                    // at its next check.
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token))).Start();
                }
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The list must be set after InitializeComponent and before the load starts, because
        /// LoadDataAsync reads _lst and fetches only when it is null.
        /// </summary>
        public frmMoghayerat38(string contextGuid, List<clsMoghayerat38> list) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                panelEx1.Style.BackColor1.Color = Color.Khaki;
                panelEx1.Style.BackColor2.Color = Color.Khaki;
                _lst = list;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token))).Start();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The handler's name does not match this form's name. It is wired to FormClosed in
        /// InitializeComponent, so closing the form disposes it.
        /// </summary>
        private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Fires when the grid's current row changes, keeping SelectedItem on the row that
        /// PreviewAsync will open.
        /// </summary>
        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedItem = (clsMoghayerat38)this.MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void DGrid_DoubleClick(object sender, EventArgs e)
        {
            await PreviewAsync();
        }

        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Marking Enter as handled stops the DataGridView's default move to the next row,
                // so the previewed row stays current.
                if (e.KeyCode != Keys.Enter) return;
                e.Handled = true;
                await PreviewAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands the label's text to the shell, which opens it with the default handler.
            Process.Start(lblLink.Text);
        }

        private System.ComponentModel.IContainer components;
        private PanelEx panelEx1;
        private Label label1;
        protected DataGridView DGrid;
        /// <summary>
        /// Typed as clsMoghayerat38 at design time so the columns can bind by property name;
        /// LoadDataAsync swaps in the real list.
        /// </summary>
        private BindingSource MoghayeratErrorViewBindingSource;
        private DataGridViewTextBoxColumn sanadTypeForDisplayDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn id2DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn tafsilNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn totalPriceAttachmentDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadTypeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn tafsilGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private LinkLabel lblLink;
        private Label label3;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle priceCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle totalCellStyle = new DataGridViewCellStyle();
            this.panelEx1 = new PanelEx();
            this.lblLink = new LinkLabel();
            this.label3 = new Label();
            this.label1 = new Label();
            this.DGrid = new DataGridView();
            this.sanadTypeForDisplayDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dateShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.id2DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.tafsilNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.priceDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.totalPriceAttachmentDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.sanadGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.sanadTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.tafsilGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dateMDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.MoghayeratErrorViewBindingSource = new BindingSource(this.components);
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MoghayeratErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.lblLink);
            this.panelEx1.Controls.Add(this.label3);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.DisabledBackColor = Color.Empty;
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Location = new Point(0, 0);
            this.panelEx1.Margin = new Padding(4, 3, 4, 3);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(1112, 450);
            this.panelEx1.Style.Alignment = StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 30;
            // 
            // lblLink
            // 
            this.lblLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblLink.AutoSize = true;
            this.lblLink.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            this.lblLink.ForeColor = Color.Black;
            this.lblLink.LinkColor = Color.Black;
            this.lblLink.Location = new Point(705, 92);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new Size(282, 24);
            this.lblLink.TabIndex = 30;
            this.lblLink.TabStop = true;
            this.lblLink.Text = "https://docs.example/docs/code-38";
            this.lblLink.TextAlign = ContentAlignment.TopCenter;
            this.lblLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(985, 92);
            this.label3.Name = "label3";
            this.label3.Size = new Size(117, 24);
            this.label3.TabIndex = 31;
            this.label3.Text = "[لینک فایل آموزشی:]";
            this.label3.TextAlign = ContentAlignment.TopCenter;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(14, 9);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(1084, 66);
            this.label1.TabIndex = 22;
            this.label1.Text = "[مغایرت کد 38\r\nمغایرت بین جمع برگه با جمع اسناد پیوست شده]";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.sanadTypeForDisplayDataGridViewTextBoxColumn,
            this.dateShDataGridViewTextBoxColumn,
            this.id2DataGridViewTextBoxColumn,
            this.tafsilNameDataGridViewTextBoxColumn,
            this.priceDataGridViewTextBoxColumn,
            this.totalPriceAttachmentDataGridViewTextBoxColumn,
            this.sanadGuidDataGridViewTextBoxColumn,
            this.sanadTypeDataGridViewTextBoxColumn,
            this.tafsilGuidDataGridViewTextBoxColumn,
            this.dateMDataGridViewTextBoxColumn,
            this.dataGridViewTextBoxColumn1});
            this.DGrid.DataSource = this.MoghayeratErrorViewBindingSource;
            this.DGrid.Location = new Point(14, 119);
            this.DGrid.Margin = new Padding(4, 3, 4, 3);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new Size(1084, 328);
            this.DGrid.TabIndex = 18;
            this.DGrid.DoubleClick += new EventHandler(this.DGrid_DoubleClick);
            this.DGrid.KeyDown += new KeyEventHandler(this.DGrid_KeyDown);
            // 
            // sanadTypeForDisplayDataGridViewTextBoxColumn
            // 
            this.sanadTypeForDisplayDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.sanadTypeForDisplayDataGridViewTextBoxColumn.DataPropertyName = "SanadTypeForDisplay";
            this.sanadTypeForDisplayDataGridViewTextBoxColumn.HeaderText = "[نوع سند]";
            this.sanadTypeForDisplayDataGridViewTextBoxColumn.Name = "sanadTypeForDisplayDataGridViewTextBoxColumn";
            this.sanadTypeForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            this.sanadTypeForDisplayDataGridViewTextBoxColumn.Width = 79;
            // 
            // dateShDataGridViewTextBoxColumn
            // 
            this.dateShDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
            this.dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ]";
            this.dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
            this.dateShDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateShDataGridViewTextBoxColumn.Width = 68;
            // 
            // id2DataGridViewTextBoxColumn
            // 
            this.id2DataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.id2DataGridViewTextBoxColumn.DataPropertyName = "Id2";
            this.id2DataGridViewTextBoxColumn.HeaderText = "[شماره]";
            this.id2DataGridViewTextBoxColumn.Name = "id2DataGridViewTextBoxColumn";
            this.id2DataGridViewTextBoxColumn.ReadOnly = true;
            this.id2DataGridViewTextBoxColumn.Width = 76;
            // 
            // tafsilNameDataGridViewTextBoxColumn
            // 
            this.tafsilNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.tafsilNameDataGridViewTextBoxColumn.DataPropertyName = "TafsilName";
            this.tafsilNameDataGridViewTextBoxColumn.HeaderText = "[طرف حساب]";
            this.tafsilNameDataGridViewTextBoxColumn.Name = "tafsilNameDataGridViewTextBoxColumn";
            this.tafsilNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // priceDataGridViewTextBoxColumn
            // 
            this.priceDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            priceCellStyle.Format = "N0";
            priceCellStyle.NullValue = null;
            this.priceDataGridViewTextBoxColumn.DefaultCellStyle = priceCellStyle;
            this.priceDataGridViewTextBoxColumn.HeaderText = "[جمع برگه]";
            this.priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            this.priceDataGridViewTextBoxColumn.ReadOnly = true;
            this.priceDataGridViewTextBoxColumn.Width = 83;
            // 
            // totalPriceAttachmentDataGridViewTextBoxColumn
            // 
            this.totalPriceAttachmentDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.totalPriceAttachmentDataGridViewTextBoxColumn.DataPropertyName = "TotalPriceAttachment";
            totalCellStyle.Format = "N0";
            totalCellStyle.NullValue = null;
            this.totalPriceAttachmentDataGridViewTextBoxColumn.DefaultCellStyle = totalCellStyle;
            this.totalPriceAttachmentDataGridViewTextBoxColumn.HeaderText = "[جمع اسناد پیوست شده]";
            this.totalPriceAttachmentDataGridViewTextBoxColumn.Name = "totalPriceAttachmentDataGridViewTextBoxColumn";
            this.totalPriceAttachmentDataGridViewTextBoxColumn.ReadOnly = true;
            this.totalPriceAttachmentDataGridViewTextBoxColumn.Width = 124;
            // 
            // sanadGuidDataGridViewTextBoxColumn
            // 
            this.sanadGuidDataGridViewTextBoxColumn.DataPropertyName = "SanadGuid";
            this.sanadGuidDataGridViewTextBoxColumn.HeaderText = "SanadGuid";
            this.sanadGuidDataGridViewTextBoxColumn.Name = "sanadGuidDataGridViewTextBoxColumn";
            this.sanadGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.sanadGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // sanadTypeDataGridViewTextBoxColumn
            // 
            this.sanadTypeDataGridViewTextBoxColumn.DataPropertyName = "SanadType";
            this.sanadTypeDataGridViewTextBoxColumn.HeaderText = "SanadType";
            this.sanadTypeDataGridViewTextBoxColumn.Name = "sanadTypeDataGridViewTextBoxColumn";
            this.sanadTypeDataGridViewTextBoxColumn.ReadOnly = true;
            this.sanadTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // tafsilGuidDataGridViewTextBoxColumn
            // 
            this.tafsilGuidDataGridViewTextBoxColumn.DataPropertyName = "TafsilGuid";
            this.tafsilGuidDataGridViewTextBoxColumn.HeaderText = "TafsilGuid";
            this.tafsilGuidDataGridViewTextBoxColumn.Name = "tafsilGuidDataGridViewTextBoxColumn";
            this.tafsilGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.tafsilGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            this.dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            this.dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
            this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            this.dateMDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "ContextGuid";
            this.dataGridViewTextBoxColumn1.HeaderText = "ContextGuid";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            // 
            // MoghayeratErrorViewBindingSource
            // 
            this.MoghayeratErrorViewBindingSource.DataSource = typeof(clsMoghayerat38);
            this.MoghayeratErrorViewBindingSource.CurrentChanged += new EventHandler(this.MoghayeratErrorViewBindingSource_CurrentChanged);
            // 
            // frmMoghayerat38
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1112, 450);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMoghayerat38";
            this.FormClosed += new FormClosedEventHandler(this.frmMoghayerat24_FormClosed);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MoghayeratErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
