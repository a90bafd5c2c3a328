/*
 * Shows kardex conflict records in a read-only grid and lets the user open the voucher behind the
 * selected row for editing. The constructor stores an initial list and starts LoadDataAsync under
 * a Waiter. When _lst is null, LoadDataAsync fetches every conflict, waits for the window handle,
 * then binds the rows on the UI thread. The binding source's CurrentChanged keeps SelectedItem in
 * step with the grid. Double-click, Enter or the edit button call PreviewAsync, which edits the
 * voucher, clears _lst and reloads under a fresh token; Dispose cancels that reload.
 */
using AccountingDal.Access.Interfaces;
using PacketParser;
using PacketParser.Records.Kardex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.ErrorForms
{
    public class frmMoghayerat47 : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// True once either the base form or this class's Dispose has marked the form disposed; the
        /// load path checks it between awaits so a late load never touches a closed form.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Rows to bind; null means LoadDataAsync must fetch them again, which PreviewAsync forces
        /// after every edit so changes show up.
        /// </summary>
        IEnumerable<KardexConflictRecord> _lst;
        /// <summary>
        /// Token for the reload started after an edit; PreviewAsync replaces it, and Dispose
        /// cancels and releases it. The constructor's first load does not use it.
        /// </summary>
        CancellationTokenSource _loadDataToken;
        private bool _isDisposed = false;
        private IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private Label label1;
        protected DataGridView DGrid;
        private BindingSource MoghayeratErrorViewBindingSource;
        internal Button btnEdit;
        private LinkLabel lblLink;
        private Label label3;
        private DataGridViewTextBoxColumn sanadTypeForDisplayDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn id2DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn productCodeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn productNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn currentUnitPriceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn trustUnitPriceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadTypeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sanadGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        /// <summary>
        /// Null when the binding source has no current row, in which case PreviewAsync returns
        /// without doing anything.
        /// </summary>
        public KardexConflictRecord SelectedItem { get; private set; }
        public IMenuAccess Access { get; private set; }
        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second call, such as one after the FormClosed handler has already disposed the
                // form, returns at once.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancel comes before Dispose so a pending load sees the request; nulling the
                // field keeps later code off a disposed source.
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
                Serilog.Log.Error(ex, "");
            }
        }
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                if (_lst == null)
                {
                    // The fetch is given CancellationToken.None, so cancellation only takes effect
                    // at the checks after it.
                    _lst = await EntityCache.Business.Accounting.KardexBusiness.GetAllConflictsAsync(ContextGuid, CancellationToken.None);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // This runs on a thread-pool thread via Task.Run and may finish before the window
                // exists. BeginInvoke needs a handle, so it polls every 100 ms, rechecking
                // disposal and cancellation each time.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke queues the binding without waiting; the checks repeat inside because
                // the form may close before the delegate runs.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        MoghayeratErrorViewBindingSource.DataSource = _lst;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task PreviewAsync()
        {
            try
            {
                if (SelectedItem == null)
                    return;

                // Waits for the edit of the voucher named by the row's SanadType and SanadGuid,
                // then reloads the whole list.
                await SanadUi.CLSEditSanad.EditSanadAsync(ContextGuid, this, SelectedItem.SanadType, SelectedItem.SanadGuid, Access);

                DGrid.Focus();
                _lst = null;
                _loadDataToken?.Cancel();
                // Cancelling the old source makes an older reload drop its result; the new one
                // also cancels itself after 60000 ms, so a reload not bound within 60 seconds is
                // abandoned.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new FormCustom.Waiting.Waiter(Utilities.GetTranslate("بارگذاری داده ها")
                    , this, Task.Run(() => LoadDataAsync(token)));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }

        /// <summary>
        /// A non-null list is shown as given without a fetch; this first load runs with
        /// CancellationToken.None, so only disposal stops it.
        /// </summary>
        public frmMoghayerat47(string contextGuid, List<KardexConflictRecord> list, IMenuAccess _menu)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                panelEx1.Style.BackColor1.Color = System.Drawing.Color.IndianRed;
                panelEx1.Style.BackColor2.Color = System.Drawing.Color.IndianRed;
                Access = _menu;
                _lst = list;
                new FormCustom.Waiting.Waiter(Utilities.GetTranslate("بارگذاری داده ها")
                    , this, Task.Run(() => LoadDataAsync(CancellationToken.None)));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // For an empty list Current is null and the cast yields null.
                SelectedItem = (KardexConflictRecord)MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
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
                // Only Enter opens the voucher; the key is marked handled before the edit starts.
                if (e.KeyCode != Keys.Return)
                    return;

                e.Handled = true;
                await PreviewAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void btnEdit_Click(object sender, EventArgs e)
        {
            await PreviewAsync();
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the label's text to Process.Start to open it.
            System.Diagnostics.Process.Start(lblLink.Text);
        }

        /// <summary>
        /// The grid binds by DataPropertyName with AutoGenerateColumns off; SanadType, SanadGuid
        /// and DateM stay hidden but bound.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle currentPriceStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle trustPriceStyle = new DataGridViewCellStyle();
            panelEx1 = new DevComponents.DotNetBar.PanelEx();
            lblLink = new LinkLabel();
            label3 = new Label();
            btnEdit = new Button();
            label1 = new Label();
            DGrid = new DataGridView();
            MoghayeratErrorViewBindingSource = new BindingSource(components);
            sanadTypeForDisplayDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            id2DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dateShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            productCodeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            productNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            currentUnitPriceDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            trustUnitPriceDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            sanadTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            sanadGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dateMDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            panelEx1.SuspendLayout();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)MoghayeratErrorViewBindingSource).BeginInit();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(lblLink);
            panelEx1.Controls.Add(label3);
            panelEx1.Controls.Add(btnEdit);
            panelEx1.Controls.Add(label1);
            panelEx1.Controls.Add(DGrid);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(1112, 450);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 30;
            // 
            // lblLink
            // 
            lblLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblLink.AutoSize = true;
            lblLink.Font = new Font("B Titr", 10.25f, FontStyle.Bold);
            lblLink.ForeColor = Color.Black;
            lblLink.LinkColor = Color.Black;
            lblLink.Location = new Point(704, 92);
            lblLink.Name = "lblLink";
            lblLink.Size = new Size(282, 24);
            lblLink.TabIndex = 32;
            lblLink.TabStop = true;
            lblLink.Text = "https://docs.example/docs/code-47";
            lblLink.TextAlign = ContentAlignment.TopCenter;
            lblLink.LinkClicked += new LinkLabelLinkClickedEventHandler(lblLink_LinkClicked);
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new Font("B Titr", 10.25f, FontStyle.Bold);
            label3.ForeColor = Color.Black;
            label3.Location = new Point(984, 92);
            label3.Name = "label3";
            label3.Size = new Size(117, 24);
            label3.TabIndex = 33;
            label3.Text = "[لینک فایل آموزشی:]";
            label3.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnEdit
            // 
            btnEdit.Font = new Font("B Yekan", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnEdit.ImageAlign = ContentAlignment.MiddleRight;
            btnEdit.Location = new Point(14, 119);
            btnEdit.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(148, 29);
            btnEdit.TabIndex = 29;
            btnEdit.TabStop = false;
            btnEdit.Text = "[اصلاح اطلاعات]";
            btnEdit.UseVisualStyleBackColor = true;
            btnEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label1.Font = new Font("B Titr", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
            label1.ForeColor = Color.Black;
            label1.Location = new Point(14, 9);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(1084, 65);
            label1.TabIndex = 22;
            label1.Text = "[مغایرت کد 47\r\nمغایرت بین حواله انتقال بین انبارها (خروج) و تولید (مواد مصرفی) که با قیمت مخالف بهای تمام شده سند خورده اند]";
            label1.TextAlign = ContentAlignment.TopCenter;
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[]
            {
                sanadTypeForDisplayDataGridViewTextBoxColumn,
                id2DataGridViewTextBoxColumn,
                dateShDataGridViewTextBoxColumn,
                productCodeDataGridViewTextBoxColumn,
                productNameDataGridViewTextBoxColumn,
                currentUnitPriceDataGridViewTextBoxColumn,
                trustUnitPriceDataGridViewTextBoxColumn,
                sanadTypeDataGridViewTextBoxColumn,
                sanadGuidDataGridViewTextBoxColumn,
                dateMDataGridViewTextBoxColumn
            });
            DGrid.DataSource = MoghayeratErrorViewBindingSource;
            DGrid.Location = new Point(170, 119);
            DGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(927, 328);
            DGrid.TabIndex = 18;
            DGrid.DoubleClick += new EventHandler(DGrid_DoubleClick);
            DGrid.KeyDown += new KeyEventHandler(DGrid_KeyDown);
            // 
            // MoghayeratErrorViewBindingSource
            // 
            MoghayeratErrorViewBindingSource.DataSource = typeof(KardexConflictRecord);
            MoghayeratErrorViewBindingSource.CurrentChanged += new EventHandler(MoghayeratErrorViewBindingSource_CurrentChanged);
            // 
            // sanadTypeForDisplayDataGridViewTextBoxColumn
            // 
            sanadTypeForDisplayDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            sanadTypeForDisplayDataGridViewTextBoxColumn.DataPropertyName = "SanadTypeForDisplay";
            sanadTypeForDisplayDataGridViewTextBoxColumn.HeaderText = "[نوع سند]";
            sanadTypeForDisplayDataGridViewTextBoxColumn.Name = "sanadTypeForDisplayDataGridViewTextBoxColumn";
            sanadTypeForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            sanadTypeForDisplayDataGridViewTextBoxColumn.Width = 85;
            // 
            // id2DataGridViewTextBoxColumn
            // 
            id2DataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            id2DataGridViewTextBoxColumn.DataPropertyName = "Id2";
            id2DataGridViewTextBoxColumn.HeaderText = "[شماره]";
            id2DataGridViewTextBoxColumn.Name = "id2DataGridViewTextBoxColumn";
            id2DataGridViewTextBoxColumn.ReadOnly = true;
            id2DataGridViewTextBoxColumn.Width = 76;
            // 
            // dateShDataGridViewTextBoxColumn
            // 
            dateShDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
            dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ]";
            dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
            dateShDataGridViewTextBoxColumn.ReadOnly = true;
            dateShDataGridViewTextBoxColumn.Width = 68;
            // 
            // productCodeDataGridViewTextBoxColumn
            // 
            productCodeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            productCodeDataGridViewTextBoxColumn.DataPropertyName = "ProductCode";
            productCodeDataGridViewTextBoxColumn.HeaderText = "[کد کالا]";
            productCodeDataGridViewTextBoxColumn.Name = "productCodeDataGridViewTextBoxColumn";
            productCodeDataGridViewTextBoxColumn.ReadOnly = true;
            productCodeDataGridViewTextBoxColumn.Visible = false;
            productCodeDataGridViewTextBoxColumn.Width = 75;
            // 
            // productNameDataGridViewTextBoxColumn
            // 
            productNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            productNameDataGridViewTextBoxColumn.DataPropertyName = "ProductName";
            productNameDataGridViewTextBoxColumn.HeaderText = "[نام کالا]";
            productNameDataGridViewTextBoxColumn.Name = "productNameDataGridViewTextBoxColumn";
            productNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // currentUnitPriceDataGridViewTextBoxColumn
            // 
            currentUnitPriceDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            currentUnitPriceDataGridViewTextBoxColumn.DataPropertyName = "TrustUnitPrice";
            currentPriceStyle.Format = "N0";
            currentPriceStyle.NullValue = null;
            currentUnitPriceDataGridViewTextBoxColumn.DefaultCellStyle = currentPriceStyle;
            currentUnitPriceDataGridViewTextBoxColumn.HeaderText = "[قیمت کاردکس]";
            currentUnitPriceDataGridViewTextBoxColumn.Name = "currentUnitPriceDataGridViewTextBoxColumn";
            currentUnitPriceDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // trustUnitPriceDataGridViewTextBoxColumn
            // 
            trustUnitPriceDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            trustUnitPriceDataGridViewTextBoxColumn.DataPropertyName = "CurrentUnitPrice";
            trustPriceStyle.Format = "N0";
            trustPriceStyle.NullValue = null;
            trustUnitPriceDataGridViewTextBoxColumn.DefaultCellStyle = trustPriceStyle;
            trustUnitPriceDataGridViewTextBoxColumn.HeaderText = "[قیمت وارد شده]";
            trustUnitPriceDataGridViewTextBoxColumn.Name = "trustUnitPriceDataGridViewTextBoxColumn";
            trustUnitPriceDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // sanadTypeDataGridViewTextBoxColumn
            // 
            sanadTypeDataGridViewTextBoxColumn.DataPropertyName = "SanadType";
            sanadTypeDataGridViewTextBoxColumn.HeaderText = "SanadType";
            sanadTypeDataGridViewTextBoxColumn.Name = "sanadTypeDataGridViewTextBoxColumn";
            sanadTypeDataGridViewTextBoxColumn.ReadOnly = true;
            sanadTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // sanadGuidDataGridViewTextBoxColumn
            // 
            sanadGuidDataGridViewTextBoxColumn.DataPropertyName = "SanadGuid";
            sanadGuidDataGridViewTextBoxColumn.HeaderText = "SanadGuid";
            sanadGuidDataGridViewTextBoxColumn.Name = "sanadGuidDataGridViewTextBoxColumn";
            sanadGuidDataGridViewTextBoxColumn.ReadOnly = true;
            sanadGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
            dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            dateMDataGridViewTextBoxColumn.ReadOnly = true;
            dateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // frmMoghayerat47
            // 
            AutoScaleDimensions = new SizeF(7f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1112, 450);
            ControlBox = false;
            Controls.Add(panelEx1);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmMoghayerat47";
            FormClosed += new FormClosedEventHandler(frmMoghayerat24_FormClosed);
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)MoghayeratErrorViewBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
