/*
 * Shows a read-only grid of clsMoghayerat20 rows and lets the user open the order behind a row in
 * FRM_Factor, by double-click, Enter or the edit button. LoadDataAsync runs on a thread-pool task
 * behind a Waiter. It fetches rows only when _lst is null, waits for the window handle, then binds
 * on the UI thread through BeginInvoke. After the invoice dialog closes with OK, PreviewAsync
 * clears the list and starts a fresh, cancellable reload. Dispose cancels the current reload
 * token, so a pending load stops before touching the form. The binding source's current row feeds
 * SelectedItem, which PreviewAsync reads.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Diagnostics;
using AccountingDal.Fendador;
using EntityCache.Business;
using PacketParser;
using Serilog;
using FormCustom.Cache;
using AccountingDal;
using AccountingUi.factor;
using FormCustom.Waiting;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hesab.ErrorForms
{
    public class frmMoghayerat20 : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Rows bound to the grid; null tells the next LoadDataAsync to fetch them anew.
        /// </summary>
        private IEnumerable<clsMoghayerat20> _lst;
        /// <summary>
        /// Token source of the latest reload, replaced on each reload and cancelled and released in
        /// Dispose; the constructor's first load does not use it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Set first in Dispose so a second call returns early and background work sees disposal
        /// through IsDisposed.
        /// </summary>
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.BindingSource MoghayeratErrorViewBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn cashierGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sanadNODataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sanadStDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateSabtDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn avale2reTransferDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidChequeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn creditMoeinGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn creditTafsilGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn debitMoeinGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn debitTafsilGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ordinalDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn oldStateDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn oldStateForDispalyDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn newStateDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn newStateForDisplayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn isDebitTafsilAffectiveDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn isCreditTafsilAffectiveDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sanadDescDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryDateDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryMessageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deliveryShortMessageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn hostRefrencedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn asTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isSanadAffectiveDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn statusIdDataGridViewTextBoxColumn;
        internal System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.LinkLabel lblLink;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn id2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn productNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn orderTypeForDisplayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn orderTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn orderGuidDataGridViewTextBoxColumn;

        /// <summary>
        /// True as soon as Dispose begins, before base.Dispose runs, so the checks in LoadDataAsync
        /// stop early.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Null until the binding source has a current row; PreviewAsync then does nothing.
        /// </summary>
        public clsMoghayerat20 SelectedItem { get; private set; }



        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // Cancel any ongoing operations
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
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                if (_lst == null)
                    _lst = await clsMoghayerat20.GetAllAsync(ContextGuid);
                // BeginInvoke needs a created handle, so this polls every 100 ms until it exists.
                // With the constructor's default token, only disposal or handle creation ends the
                // wait; a reload token times out after 60 s.
                while (IsDisposed == false && token.IsCancellationRequested == false && this.IsHandleCreated == false)
                {
                    await Task.Delay(100);
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                // The checks repeat inside the callback because the form can be disposed between
                // posting and running it.
                this.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        MoghayeratErrorViewBindingSource.DataSource = _lst;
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

        private async Task PreviewAsync()
        {
            try
            {
                if (SelectedItem == null) return;

                // The row's OrderGuid and OrderType pick the order; when no order is found,
                // nothing happens.
                OrderBusiness? order = await OrderBusiness.GetAsync(ContextGuid, SelectedItem.OrderGuid, SelectedItem.OrderType, true, default, "");
                if (order == null) return;
                // The dialog is built with the current cashier; only an OK result reloads, and any
                // other result leaves the grid as it is.
                if (await new FRM_Factor(await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid, default, ""), ContextGuid, order, null, false).ShowAsync(this) != DialogResult.OK) return;

                        // Clearing the list makes LoadDataAsync fetch fresh rows instead of
                        // rebinding the old ones.
                        _lst = null;
                        // Cancelling the previous reload means only the newest one binds; the new
                        // source cancels itself after 60000 ms.
                        _loadDataToken?.Cancel();
                        _loadDataToken = new CancellationTokenSource(60000);
                        var token = _loadDataToken.Token;
                        new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token))).Show();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The given list is shown without a fetch; if it is null, LoadDataAsync fetches from
        /// clsMoghayerat20.GetAllAsync.
        /// </summary>
        public frmMoghayerat20(string contextGuid,List<clsMoghayerat20> list) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Setting both gradient colours to the same value gives a solid background.
                panelEx1.Style.BackColor1.Color = System.Drawing.Color.IndianRed;
                panelEx1.Style.BackColor2.Color = System.Drawing.Color.IndianRed;
                _lst = list;
                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(default))).Show();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Closing disposes the form at once, which cancels any reload still waiting.
        /// </summary>
        private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // When the list is empty, Current is null and the cast yields null, so
                // SelectedItem is cleared.
                SelectedItem = (clsMoghayerat20)MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The double-click, Enter key and edit button handlers all route to PreviewAsync.
        /// </summary>
        private async void DGrid_DoubleClick(object sender, EventArgs e)
        {
            await PreviewAsync();
        }

        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return) return;
                // Marking the key handled keeps the grid from also acting on Enter.
                e.Handled = true;
                await PreviewAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnEdit_Click(object sender, EventArgs e)
        {
            await PreviewAsync();
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starts a process with the link label's text as its target.
            Process.Start(lblLink.Text);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panelEx1 = new DevComponents.DotNetBar.PanelEx();
            lblLink = new System.Windows.Forms.LinkLabel();
            label3 = new System.Windows.Forms.Label();
            btnEdit = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            DGrid = new System.Windows.Forms.DataGridView();
            MoghayeratErrorViewBindingSource = new BindingSource(components);
            dateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            id2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            productNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            orderTypeForDisplayDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            orderTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            orderGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MoghayeratErrorViewBindingSource).BeginInit();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(lblLink);
            panelEx1.Controls.Add(label3);
            panelEx1.Controls.Add(btnEdit);
            panelEx1.Controls.Add(label1);
            panelEx1.Controls.Add(DGrid);
            panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            panelEx1.Location = new System.Drawing.Point(0, 0);
            panelEx1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new System.Drawing.Size(1112, 450);
            panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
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
            lblLink.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblLink.AutoSize = true;
            lblLink.Font = new System.Drawing.Font("B Titr", 10.25F, System.Drawing.FontStyle.Bold);
            lblLink.ForeColor = System.Drawing.Color.Black;
            lblLink.LinkColor = System.Drawing.Color.Black;
            lblLink.Location = new System.Drawing.Point(704, 92);
            lblLink.Name = "lblLink";
            lblLink.Size = new System.Drawing.Size(278, 24);
            lblLink.TabIndex = 32;
            lblLink.TabStop = true;
            lblLink.Text = "https://help.example/docs/code-20";
            lblLink.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            lblLink.LinkClicked += lblLink_LinkClicked;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("B Titr", 10.25F, System.Drawing.FontStyle.Bold);
            label3.ForeColor = System.Drawing.Color.Black;
            label3.Location = new System.Drawing.Point(984, 92);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(117, 24);
            label3.TabIndex = 33;
            label3.Text = "[لینک فایل آموزشی:]";
            label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnEdit
            // 
            btnEdit.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnEdit.Location = new System.Drawing.Point(14, 119);
            btnEdit.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new System.Drawing.Size(148, 29);
            btnEdit.TabIndex = 29;
            btnEdit.TabStop = false;
            btnEdit.Text = "[اصلاح اطلاعات]";
            btnEdit.UseVisualStyleBackColor = true;
            btnEdit.Click += btnEdit_Click;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label1.Font = new System.Drawing.Font("B Titr", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            label1.ForeColor = System.Drawing.Color.Black;
            label1.Location = new System.Drawing.Point(14, 9);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(1084, 65);
            label1.TabIndex = 22;
            label1.Text = "[مغایرت کد 20\r\nمغایرت بین اقلام فاکتور مرجوعی با اقلام فاکتور فروش پیوست شده]";
            label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            DGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { dateShDataGridViewTextBoxColumn, id2DataGridViewTextBoxColumn, productNameDataGridViewTextBoxColumn, dateMDataGridViewTextBoxColumn, orderTypeForDisplayDataGridViewTextBoxColumn, orderTypeDataGridViewTextBoxColumn, orderGuidDataGridViewTextBoxColumn });
            DGrid.DataSource = MoghayeratErrorViewBindingSource;
            DGrid.Location = new System.Drawing.Point(172, 122);
            DGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new System.Drawing.Size(927, 328);
            DGrid.TabIndex = 18;
            DGrid.DoubleClick += DGrid_DoubleClick;
            DGrid.KeyDown += DGrid_KeyDown;
            // 
            // MoghayeratErrorViewBindingSource
            // 
            MoghayeratErrorViewBindingSource.DataSource = typeof(clsMoghayerat20);
            MoghayeratErrorViewBindingSource.CurrentChanged += MoghayeratErrorViewBindingSource_CurrentChanged;
            // 
            // dateShDataGridViewTextBoxColumn
            // 
            dateShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
            dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ فاکتور]";
            dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
            dateShDataGridViewTextBoxColumn.ReadOnly = true;
            dateShDataGridViewTextBoxColumn.Width = 102;
            // 
            // id2DataGridViewTextBoxColumn
            // 
            id2DataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            id2DataGridViewTextBoxColumn.DataPropertyName = "Id2";
            id2DataGridViewTextBoxColumn.HeaderText = "[شماره]";
            id2DataGridViewTextBoxColumn.Name = "id2DataGridViewTextBoxColumn";
            id2DataGridViewTextBoxColumn.ReadOnly = true;
            id2DataGridViewTextBoxColumn.Width = 76;
            // 
            // productNameDataGridViewTextBoxColumn
            // 
            productNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            productNameDataGridViewTextBoxColumn.DataPropertyName = "ProductName";
            productNameDataGridViewTextBoxColumn.HeaderText = "[عنوان کالا]";
            productNameDataGridViewTextBoxColumn.Name = "productNameDataGridViewTextBoxColumn";
            productNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
            dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            dateMDataGridViewTextBoxColumn.ReadOnly = true;
            dateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // orderTypeForDisplayDataGridViewTextBoxColumn
            // 
            orderTypeForDisplayDataGridViewTextBoxColumn.DataPropertyName = "OrderTypeForDisplay";
            orderTypeForDisplayDataGridViewTextBoxColumn.HeaderText = "OrderTypeForDisplay";
            orderTypeForDisplayDataGridViewTextBoxColumn.Name = "orderTypeForDisplayDataGridViewTextBoxColumn";
            orderTypeForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            orderTypeForDisplayDataGridViewTextBoxColumn.Visible = false;
            // 
            // orderTypeDataGridViewTextBoxColumn
            // 
            orderTypeDataGridViewTextBoxColumn.DataPropertyName = "OrderType";
            orderTypeDataGridViewTextBoxColumn.HeaderText = "OrderType";
            orderTypeDataGridViewTextBoxColumn.Name = "orderTypeDataGridViewTextBoxColumn";
            orderTypeDataGridViewTextBoxColumn.ReadOnly = true;
            orderTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // orderGuidDataGridViewTextBoxColumn
            // 
            orderGuidDataGridViewTextBoxColumn.DataPropertyName = "OrderGuid";
            orderGuidDataGridViewTextBoxColumn.HeaderText = "OrderGuid";
            orderGuidDataGridViewTextBoxColumn.Name = "orderGuidDataGridViewTextBoxColumn";
            orderGuidDataGridViewTextBoxColumn.ReadOnly = true;
            orderGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // frmMoghayerat20
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1112, 450);
            ControlBox = false;
            Controls.Add(panelEx1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmMoghayerat20";
            FormClosed += frmMoghayerat24_FormClosed;
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)MoghayeratErrorViewBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
