/*
 * Shows a read-only grid of product and depot kardex rows reported as invalid parent products, and
 * lets the user open an editor for the selected row. The constructor takes an initial list and
 * starts LoadDataAsync on a thread-pool task behind a Waiter. That method fetches through
 * ProductMicroBusiness only when _lst is null, then moves the binding onto the UI thread. Picking
 * a row sets SelectedItem through the binding source. The edit button, also fired by a grid
 * double-click, opens one of two forms and, on OK, clears _lst and restarts loading under a fresh
 * token.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Products.Product;
using AccountingUi.Products.Report.Kardex;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.LkService;
using EntityCache.Business.LkService.Interfaces;
using EntityCache.Business.Products;
using FormCustom;
using FormCustom.Cache;
using FormCustom.LockService.Class;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Moghayerat.Moghayerat60
{
    public class frmMoghayerat60 : AccountingBaseForm
    {
        /// <summary>
        /// Rows shown in the grid; null makes the next LoadDataAsync call fetch them again from the
        /// business layer.
        /// </summary>
        private IEnumerable<ProductInvalidParentKardexModel> _lst;
        /// <summary>
        /// Cancels the current load; it is replaced on each reload and cancelled on disposal.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private bool _isDisposed = false;
        private IContainer components;
        private PanelEx panelEx1;
        private System.Windows.Forms.Label label1;
        protected DataGridView DGrid;
        private BindingSource MoghayeratErrorViewBindingSource;
        private LinkLabel lblLink;
        private System.Windows.Forms.Label label3;
        internal Button btnViewSanad;
        private DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn productNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn depotNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn productGuidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn depotGuidDataGridViewTextBoxColumn;
        public ProductInvalidParentKardexModel SelectedItem { get; private set; }
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Also reads _isDisposed, which the override sets first, so background code sees the form
        /// as gone as soon as disposal starts.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Repeated calls, such as from FormClosed and again from the owner, return here,
                // so cancellation and base disposal run once.
                if (_isDisposed) return;
                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                e.StartLog();
            }
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                if (_lst == null)
                {
                    // Runs only when no list was passed in or an edit cleared it.
                    _lst = await ProductMicroBusiness.GetInvalidParentProductKardexAsync(ContextGuid, token);
                }

                // BeginInvoke needs a window handle, and the constructor starts this load before
                // the form is shown, so this polls every 100 ms until the handle exists or the
                // load is dropped.
                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // The load runs on a thread-pool thread, so binding is queued onto the UI thread;
                // the checks run again there because the form may close in the meantime.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        MoghayeratErrorViewBindingSource.DataSource = _lst;
                    }
                    catch (OperationCanceledException)
                    {
                        // دریافت اطلاعات متوقف شده است، نیازی به گزارش خطا نیست
                    }
                    catch (Exception e)
                    {
                        e.StartLog();
                    }
                }));
            }
            catch (OperationCanceledException)
            {
                // دریافت اطلاعات متوقف شده است، نیازی به گزارش خطا نیست
            }
            catch (Exception e)
            {
                e.StartLog();
            }
        }

        public frmMoghayerat60(string contextGuid, List<ProductInvalidParentKardexModel> list, IMenuAccess menu) :
            base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _lst = list;
                Access = menu;
                // Set after InitializeComponent so these fixed colours replace the designer's
                // colour-scheme backgrounds.
                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color = Color.IndianRed;

                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // The caller's list is already in _lst, so this first load only binds it.
                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token)));
            }
            catch (Exception e)
            {
                e.StartLog();
            }
        }

        private void frmMoghayerat24_FormClosed(object sender, FormClosedEventArgs e)
        {
            // base.Dispose() still dispatches to the Dispose(bool) override above, which cancels
            // any pending load.
            base.Dispose();
        }

        private void MoghayeratErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the list is empty, which leaves SelectedItem null;
                // btnEdit_Click checks for that.
                SelectedItem = (ProductInvalidParentKardexModel)MoghayeratErrorViewBindingSource.Current;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private async void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedItem == null) return;

                var product = await ProductBusiness.GetAsync(ContextGuid, SelectedItem.ProductGuid);
                if (product == null)
                {
                    await this.ShowErrorAsync("کالای مورد نظر یافت نشد یا شما دسترسی به آن ندارید", "خطا");
                    return;
                }

                CacheBaseForm frm;

                // A product with no attributes needs the depot subpackage, so activation is
                // checked first; if the depot module is not active, an error is shown instead of
                // the attribute manager.
                if (!(product.ProductAttributes?.Any() ?? false))
                {
                    var activationResult = await AccountingLkActivatorBusiness
                        .CheckActivationAsync(ContextGuid, ClsCache.GetCache(ContextGuid).Source, new LkClientManager(ContextGuid, this), this);

                    if (!(activationResult?.value?.Depot?.IsActive ?? false))
                    {
                        await this.ShowErrorAsync("کالای تنوع دار مربوط به زیربسته کالا و انبار پیشرفته می باشد \r\n جهت فعالسازی زیربسته با پشتیبانی نمونه‌سافت تماس بگیرید", "خطا");
                        return;
                    }

                    frm = new frmProductAttributeManage(ContextGuid, product, Access);
                }
                else
                {
                    frm = new FrmProductsReportDetail(ContextGuid, Access, SelectedItem.ProductGuid,
                        SelectedItem.DepotGuid);
                }
                var dr = await frm.ShowAsync(this);
                if (dr != DialogResult.OK) return;

                // Clearing the cache makes the restarted load fetch fresh rows instead of binding
                // the old ones again.
                _lst = null;

                _loadDataToken?.Cancel();
                // The new source also cancels itself after 60000 ms, which limits how long the
                // reload can run.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;

                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(token)));
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands the label text to the shell, which opens it with the default handler.
            Process.Start(lblLink.Text);
        }

        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a row runs the same edit flow as the button.
            btnViewSanad.PerformClick();
        }

        /// <summary>
        /// The binding source is typed to ProductInvalidParentKardexModel and AutoGenerateColumns
        /// is off, so only the six declared columns bind by DataPropertyName, and the two GUID
        /// columns stay hidden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            panelEx1 = new PanelEx();
            lblLink = new LinkLabel();
            label3 = new System.Windows.Forms.Label();
            btnViewSanad = new Button();
            label1 = new System.Windows.Forms.Label();
            DGrid = new DataGridView();
            MoghayeratErrorViewBindingSource = new BindingSource(components);
            codeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            productNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            depotNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            productGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            depotGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            panelEx1.SuspendLayout();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)MoghayeratErrorViewBindingSource).BeginInit();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(lblLink);
            panelEx1.Controls.Add(label3);
            panelEx1.Controls.Add(btnViewSanad);
            panelEx1.Controls.Add(label1);
            panelEx1.Controls.Add(DGrid);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Margin = new Padding(4, 3, 4, 3);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(1112, 450);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 30;
            // 
            // lblLink
            // 
            lblLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblLink.AutoSize = true;
            lblLink.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            lblLink.ForeColor = Color.Black;
            lblLink.LinkColor = Color.Black;
            lblLink.Location = new Point(704, 92);
            lblLink.Name = "lblLink";
            lblLink.Size = new Size(278, 24);
            lblLink.TabIndex = 32;
            lblLink.TabStop = true;
            lblLink.Text = "https://help.example/docs/code-60";
            lblLink.TextAlign = ContentAlignment.TopCenter;
            lblLink.LinkClicked += new LinkLabelLinkClickedEventHandler(lblLink_LinkClicked);
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new Font("B Titr", 10.25F, FontStyle.Bold);
            label3.ForeColor = Color.Black;
            label3.Location = new Point(984, 92);
            label3.Name = "label3";
            label3.Size = new Size(117, 24);
            label3.TabIndex = 33;
            label3.Text = "[لینک فایل آموزشی]:";
            label3.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnViewSanad
            // 
            btnViewSanad.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnViewSanad.ImageAlign = ContentAlignment.MiddleRight;
            btnViewSanad.Location = new Point(14, 119);
            btnViewSanad.Margin = new Padding(5, 3, 5, 3);
            btnViewSanad.Name = "btnViewSanad";
            btnViewSanad.Size = new Size(148, 29);
            btnViewSanad.TabIndex = 29;
            btnViewSanad.TabStop = false;
            btnViewSanad.Text = "[ویرایش اطلاعات]";
            btnViewSanad.UseVisualStyleBackColor = true;
            btnViewSanad.Click += new EventHandler(btnEdit_Click);
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label1.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            label1.ForeColor = Color.Black;
            label1.Location = new Point(14, 9);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(1084, 66);
            label1.TabIndex = 22;
            label1.Text = "[مغایرت کد ]60\r\n[وجود کالای دارای زیرکالا در کاردکس]";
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
                codeDataGridViewTextBoxColumn,
                productNameDataGridViewTextBoxColumn,
                depotNameDataGridViewTextBoxColumn,
                dataGridViewTextBoxColumn1,
                productGuidDataGridViewTextBoxColumn,
                depotGuidDataGridViewTextBoxColumn
            });
            DGrid.DataSource = MoghayeratErrorViewBindingSource;
            DGrid.Location = new Point(170, 119);
            DGrid.Margin = new Padding(4, 3, 4, 3);
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(927, 328);
            DGrid.TabIndex = 18;
            DGrid.DoubleClick += new EventHandler(DGrid_DoubleClick);
            // 
            // MoghayeratErrorViewBindingSource
            // 
            MoghayeratErrorViewBindingSource.DataSource = typeof(ProductInvalidParentKardexModel);
            MoghayeratErrorViewBindingSource.CurrentChanged += new EventHandler(MoghayeratErrorViewBindingSource_CurrentChanged);
            // 
            // codeDataGridViewTextBoxColumn
            // 
            codeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            codeDataGridViewTextBoxColumn.HeaderText = "[کد کالا]";
            codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            codeDataGridViewTextBoxColumn.ReadOnly = true;
            codeDataGridViewTextBoxColumn.Width = 75;
            // 
            // productNameDataGridViewTextBoxColumn
            // 
            productNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            productNameDataGridViewTextBoxColumn.DataPropertyName = "ProductName";
            productNameDataGridViewTextBoxColumn.HeaderText = "[نام کالا]";
            productNameDataGridViewTextBoxColumn.Name = "productNameDataGridViewTextBoxColumn";
            productNameDataGridViewTextBoxColumn.ReadOnly = true;
            productNameDataGridViewTextBoxColumn.Width = 78;
            // 
            // depotNameDataGridViewTextBoxColumn
            // 
            depotNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            depotNameDataGridViewTextBoxColumn.DataPropertyName = "DepotName";
            depotNameDataGridViewTextBoxColumn.HeaderText = "[انبار]";
            depotNameDataGridViewTextBoxColumn.Name = "depotNameDataGridViewTextBoxColumn";
            depotNameDataGridViewTextBoxColumn.ReadOnly = true;
            depotNameDataGridViewTextBoxColumn.Width = 63;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn1.DataPropertyName = "Description";
            dataGridViewTextBoxColumn1.HeaderText = "[شرح]";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // productGuidDataGridViewTextBoxColumn
            // 
            productGuidDataGridViewTextBoxColumn.DataPropertyName = "ProductGuid";
            productGuidDataGridViewTextBoxColumn.HeaderText = "ProductGuid";
            productGuidDataGridViewTextBoxColumn.Name = "productGuidDataGridViewTextBoxColumn";
            productGuidDataGridViewTextBoxColumn.ReadOnly = true;
            productGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // depotGuidDataGridViewTextBoxColumn
            // 
            depotGuidDataGridViewTextBoxColumn.DataPropertyName = "DepotGuid";
            depotGuidDataGridViewTextBoxColumn.HeaderText = "DepotGuid";
            depotGuidDataGridViewTextBoxColumn.Name = "depotGuidDataGridViewTextBoxColumn";
            depotGuidDataGridViewTextBoxColumn.ReadOnly = true;
            depotGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // frmMoghayerat60
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1112, 450);
            ControlBox = false;
            Controls.Add(panelEx1);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(5, 3, 5, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmMoghayerat60";
            FormClosed += new FormClosedEventHandler(frmMoghayerat24_FormClosed);
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)MoghayeratErrorViewBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
