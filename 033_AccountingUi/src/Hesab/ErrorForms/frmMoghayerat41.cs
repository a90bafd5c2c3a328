/*
 * Shows a read-only grid of clsMoghayerat41 rows, each with an order count and a serial count, and
 * lets the user open the matching document for editing. The constructor stores the given list and
 * starts LoadDataAsync on the thread pool. LoadDataAsync queries GetAllAsync only when the cached
 * list is null, waits for the window handle, then binds the list on the UI thread. Double-click or
 * Enter runs PreviewAsync on the selected row. If the editor returns OK, PreviewAsync clears the
 * cache and reloads under a new cancellation token. Dispose cancels any pending load.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Fendador;
using EntityCache.Business;
using FormCustom;
using FormCustom.Waiting;
using Serilog;

namespace AccountingUi.Hesab.ErrorForms
{
    public class frmMoghayerat41 : AccountingBaseForm
    {
        /// <summary>
        /// Rows bound to the grid; null means the next LoadDataAsync call must query them again.
        /// </summary>
        IEnumerable<clsMoghayerat41> _lst;
        /// <summary>
        /// Token source for the latest reload started by PreviewAsync; Dispose cancels and releases
        /// it.
        /// </summary>
        CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Also becomes true as soon as Dispose(bool) starts, so background load checks see the
        /// teardown through this one property.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        bool _isDisposed;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.BindingSource MoghayeratErrorViewBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn idProductDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn productNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn facftorTypeForDisplayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn orderId2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderDateSh;
        private System.Windows.Forms.DataGridViewTextBoxColumn orderCountDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serialCountDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn orderGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn orderDateDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn factorTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.LinkLabel lblLink;
        private System.Windows.Forms.Label label3;

        protected override void Dispose(bool disposing)
		{
			try
			{
                // FormClosed also calls Dispose, so this flag makes any later call return without
                // repeating the teardown.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancelling here stops a pending load before it reaches controls that
                // base.Dispose releases.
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
				Log.Error(ex,"");
			}
		}
		private async Task LoadDataAsync(CancellationToken token)
		{
            try
            {

                // The same check follows every await, because the form may close while the load is
                // waiting.
                if (IsDisposed || token.IsCancellationRequested)
                    return;


                // A list passed to the constructor is shown as given; only a cleared cache
                // triggers a query.
                if (_lst == null)
                {
                    _lst = await clsMoghayerat41.GetAllAsync(ContextGuid);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The load can start in the constructor before the form is shown, and BeginInvoke
                // needs a handle, so this polls every 100 ms until one exists.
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
                        // Rechecked because the queued delegate may run after the form has started
                        // closing.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // Rebinding refreshes the grid, and CurrentChanged then updates
                        // SelectedItem.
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
                Log.Error(ex,"");
            }

        }
        async Task PreviewAsync()
        {
            try
            {
                if (SelectedItem == null)
                    return;

                // The editor opens with the row's FactorType and OrderGuid; any result other than
                // OK leaves the grid unchanged.
                if(await AccountingUi.SanadUi.CLSEditSanad.EditSanadAsync(ContextGuid, this, SelectedItem.FactorType, SelectedItem.OrderGuid, null)!= DialogResult.OK)
                    return;

                _lst = null;

                _loadDataToken?.Cancel();
                // Any earlier reload is cancelled first; the new source cancels itself after 60000
                // ms, which bounds the handle wait.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;

                // The Waiter is given the running load task.
                new FormCustom.Waiting.Waiter("بارگذاری داده ها", this, Task.Run(() => LoadDataAsync(token))).Start();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        public frmMoghayerat41(string contextGuid, List<clsMoghayerat41> list) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Runs after InitializeComponent so these colours replace the scheme colours it
                // set.
                panelEx1.Style.BackColor1.Color = System.Drawing.Color.IndianRed;
                panelEx1.Style.BackColor2.Color = System.Drawing.Color.IndianRed;

                _lst = list;
                new FormCustom.Waiting.Waiter("بارگذاری داده ها", this, Task.Run(() => LoadDataAsync(default(CancellationToken)))).Start();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        public clsMoghayerat41 SelectedItem { get; private set; }

        private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the list is empty, which makes PreviewAsync do nothing.
                SelectedItem = (clsMoghayerat41)MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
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
                if (e.KeyCode != Keys.Enter)
                    return;
                // Marking the key handled stops the grid from moving to the next row before the
                // editor opens.
                e.Handled = true;
                await PreviewAsync();

            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(lblLink.Text);
        }

        /// <summary>
        /// AutoGenerateColumns is off, so only these eleven columns appear. They bind to
        /// clsMoghayerat41 by DataPropertyName, and the four identifier and type columns are
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle orderCountCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle serialCountCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            panelEx1 = new DevComponents.DotNetBar.PanelEx();
            lblLink = new System.Windows.Forms.LinkLabel();
            label3 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            DGrid = new System.Windows.Forms.DataGridView();
            idProductDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            productNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            facftorTypeForDisplayDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            orderId2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            OrderDateSh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            orderCountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            serialCountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            orderGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            orderDateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            factorTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            MoghayeratErrorViewBindingSource = new System.Windows.Forms.BindingSource(components);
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
            lblLink.Location = new System.Drawing.Point(705, 92);
            lblLink.Name = "lblLink";
            lblLink.Size = new System.Drawing.Size(279, 24);
            lblLink.TabIndex = 32;
            lblLink.TabStop = true;
            lblLink.Text = "https://help.example/docs/code-41";
            lblLink.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            lblLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lblLink_LinkClicked);
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("B Titr", 10.25F, System.Drawing.FontStyle.Bold);
            label3.ForeColor = System.Drawing.Color.Black;
            label3.Location = new System.Drawing.Point(985, 92);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(117, 24);
            label3.TabIndex = 33;
            label3.Text = "[لینک فایل آموزشی:]";
            label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label1.Font = new System.Drawing.Font("B Titr", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            label1.ForeColor = System.Drawing.Color.Black;
            label1.Location = new System.Drawing.Point(14, 9);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(1084, 66);
            label1.TabIndex = 22;
            label1.Text = "[مغایرت کد 41\r\nمغایرت بین تعداد اقلام فاکتور شده با تعداد سریال ثبت شده]";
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
            DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                idProductDataGridViewTextBoxColumn,
                productNameDataGridViewTextBoxColumn,
                facftorTypeForDisplayDataGridViewTextBoxColumn,
                orderId2DataGridViewTextBoxColumn,
                OrderDateSh,
                orderCountDataGridViewTextBoxColumn,
                serialCountDataGridViewTextBoxColumn,
                orderGuidDataGridViewTextBoxColumn,
                orderDateDataGridViewTextBoxColumn,
                factorTypeDataGridViewTextBoxColumn,
                dataGridViewTextBoxColumn1});
            DGrid.DataSource = MoghayeratErrorViewBindingSource;
            DGrid.Location = new System.Drawing.Point(14, 119);
            DGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new System.Drawing.Size(1084, 328);
            DGrid.TabIndex = 18;
            DGrid.DoubleClick += new System.EventHandler(DGrid_DoubleClick);
            DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(DGrid_KeyDown);
            // 
            // idProductDataGridViewTextBoxColumn
            // 
            idProductDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            idProductDataGridViewTextBoxColumn.DataPropertyName = "IdProduct";
            idProductDataGridViewTextBoxColumn.HeaderText = "کد کالا";
            idProductDataGridViewTextBoxColumn.Name = "idProductDataGridViewTextBoxColumn";
            idProductDataGridViewTextBoxColumn.ReadOnly = true;
            idProductDataGridViewTextBoxColumn.Width = 61;
            // 
            // productNameDataGridViewTextBoxColumn
            // 
            productNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            productNameDataGridViewTextBoxColumn.DataPropertyName = "ProductName";
            productNameDataGridViewTextBoxColumn.HeaderText = "عنوان کالا";
            productNameDataGridViewTextBoxColumn.Name = "productNameDataGridViewTextBoxColumn";
            productNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // facftorTypeForDisplayDataGridViewTextBoxColumn
            // 
            facftorTypeForDisplayDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            facftorTypeForDisplayDataGridViewTextBoxColumn.DataPropertyName = "FacftorTypeForDisplay";
            facftorTypeForDisplayDataGridViewTextBoxColumn.HeaderText = "نوع سند";
            facftorTypeForDisplayDataGridViewTextBoxColumn.Name = "facftorTypeForDisplayDataGridViewTextBoxColumn";
            facftorTypeForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            facftorTypeForDisplayDataGridViewTextBoxColumn.Width = 70;
            // 
            // orderId2DataGridViewTextBoxColumn
            // 
            orderId2DataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            orderId2DataGridViewTextBoxColumn.DataPropertyName = "OrderId2";
            orderId2DataGridViewTextBoxColumn.HeaderText = "شماره برگه";
            orderId2DataGridViewTextBoxColumn.Name = "orderId2DataGridViewTextBoxColumn";
            orderId2DataGridViewTextBoxColumn.ReadOnly = true;
            orderId2DataGridViewTextBoxColumn.Width = 85;
            // 
            // OrderDateSh
            // 
            OrderDateSh.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            OrderDateSh.DataPropertyName = "OrderDateSh";
            OrderDateSh.HeaderText = "تاریخ برگه";
            OrderDateSh.Name = "OrderDateSh";
            OrderDateSh.ReadOnly = true;
            OrderDateSh.Width = 78;
            // 
            // orderCountDataGridViewTextBoxColumn
            // 
            orderCountDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            orderCountDataGridViewTextBoxColumn.DataPropertyName = "OrderCount";
            orderCountCellStyle.Format = "N0";
            orderCountCellStyle.NullValue = null;
            orderCountDataGridViewTextBoxColumn.DefaultCellStyle = orderCountCellStyle;
            orderCountDataGridViewTextBoxColumn.HeaderText = "تعداد در سند";
            orderCountDataGridViewTextBoxColumn.Name = "orderCountDataGridViewTextBoxColumn";
            orderCountDataGridViewTextBoxColumn.ReadOnly = true;
            orderCountDataGridViewTextBoxColumn.Width = 70;
            // 
            // serialCountDataGridViewTextBoxColumn
            // 
            serialCountDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            serialCountDataGridViewTextBoxColumn.DataPropertyName = "SerialCount";
            serialCountCellStyle.Format = "N0";
            serialCountCellStyle.NullValue = null;
            serialCountDataGridViewTextBoxColumn.DefaultCellStyle = serialCountCellStyle;
            serialCountDataGridViewTextBoxColumn.HeaderText = "تعداد سریال ثبت شده";
            serialCountDataGridViewTextBoxColumn.Name = "serialCountDataGridViewTextBoxColumn";
            serialCountDataGridViewTextBoxColumn.ReadOnly = true;
            serialCountDataGridViewTextBoxColumn.Width = 110;
            // 
            // orderGuidDataGridViewTextBoxColumn
            // 
            orderGuidDataGridViewTextBoxColumn.DataPropertyName = "OrderGuid";
            orderGuidDataGridViewTextBoxColumn.HeaderText = "OrderGuid";
            orderGuidDataGridViewTextBoxColumn.Name = "orderGuidDataGridViewTextBoxColumn";
            orderGuidDataGridViewTextBoxColumn.ReadOnly = true;
            orderGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // orderDateDataGridViewTextBoxColumn
            // 
            orderDateDataGridViewTextBoxColumn.DataPropertyName = "OrderDate";
            orderDateDataGridViewTextBoxColumn.HeaderText = "OrderDate";
            orderDateDataGridViewTextBoxColumn.Name = "orderDateDataGridViewTextBoxColumn";
            orderDateDataGridViewTextBoxColumn.ReadOnly = true;
            orderDateDataGridViewTextBoxColumn.Visible = false;
            // 
            // factorTypeDataGridViewTextBoxColumn
            // 
            factorTypeDataGridViewTextBoxColumn.DataPropertyName = "FactorType";
            factorTypeDataGridViewTextBoxColumn.HeaderText = "FactorType";
            factorTypeDataGridViewTextBoxColumn.Name = "factorTypeDataGridViewTextBoxColumn";
            factorTypeDataGridViewTextBoxColumn.ReadOnly = true;
            factorTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.DataPropertyName = "ContextGuid";
            dataGridViewTextBoxColumn1.HeaderText = "ContextGuid";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.Visible = false;
            // 
            // MoghayeratErrorViewBindingSource
            // 
            MoghayeratErrorViewBindingSource.DataSource = typeof(clsMoghayerat41);
            MoghayeratErrorViewBindingSource.CurrentChanged += new System.EventHandler(MoghayeratErrorViewBindingSource_CurrentChanged);
            // 
            // frmMoghayerat41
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
            Name = "frmMoghayerat41";
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(frmMoghayerat24_FormClosed);
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)MoghayeratErrorViewBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
