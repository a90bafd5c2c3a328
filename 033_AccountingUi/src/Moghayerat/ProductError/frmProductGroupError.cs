/*
 * A borderless dialog lists product groups that failed validation and lets the user open each one
 * in the group editor, then reloads the list. The constructor either receives a prepared error
 * list or null. LoadDataAsync runs on a thread-pool task: it fetches the list when none was given,
 * waits until the window handle exists, then posts to the UI thread to fill the binding source.
 * CurrentChanged on the binding source sets SelectedItem and the error text. The edit button, F7
 * and a grid double-click all open the editor; on OK any running load is cancelled and a new one
 * starts. _loadDataToken is shared by the loads and Dispose, which cancels it, and every step of a
 * load rechecks disposal and cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using AccountingUi.Products.products_group;
using System.Drawing;
using FormCustom;
using FormCustom.Waiting;

namespace AccountingUi.Moghayerat.ProductError
{
    public class frmProductGroupError : FormCustom.AccountingBaseForm
    {
        #region Events
        /// <summary>
        /// Replaced on each reload; cancelled, disposed and set to null in Dispose.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private bool _isDisposed = false;

        /// <summary>
        /// Hides the base property so a running load sees the form as disposed from the first
        /// moment Dispose starts, before the base class marks it.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        #endregion

        #region Properties
        public ProductGroupErrorView SelectedItem { get; private set; }

        /// <summary>
        /// Guid.Empty when no row is selected.
        /// </summary>
        public Guid SelectedGuid => SelectedItem?.Guid ?? Guid.Empty;
        #endregion

        #region Methods
        private async Task LoadDataAsync(IEnumerable<ProductGroupErrorView> lst, CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                // A null list means the errors are queried again; a list passed to the constructor
                // skips the query.
                if (lst == null)
                {
                    ReturnedSaveFuncInfoWithValue<List<ProductGroupErrorView>> res = await ProductGroupErrorView.ProductGroupErrorViewAsync(ContextGuid, system, token);
                    lst = res.value;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // The display list is built off the UI thread; a null list gives a null data
                // source and leaves the edit button disabled.
                var listFroDisplay = lst?.ToSortableBindingList(token);

                // BeginInvoke needs a window handle, and Task.Run can start before the form is
                // shown, so this polls every 100 ms until the handle exists.
                while (!IsDisposed && !token.IsCancellationRequested && !this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // The checks are repeated inside because the form can close between posting the
                // delegate and running it.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        ProductGroupErrorViewBindingSource.DataSource = listFroDisplay;
                        // Editing is enabled only when at least one row is shown.
                        BTNEdit_Dasti.Enabled = listFroDisplay?.Any() == true;
                    }
                    catch (OperationCanceledException)
                    {
                        // طبیعی است
                    }
                    catch (Exception ex)
                    {
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex,"","LoadDataAsync");
                    }
                }));
            }
            catch (OperationCanceledException)
            {
                // طبیعی است
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "LoadDataAsync");
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes cleanup run once, since FormClosed calls Dispose and the framework may
                // call it again.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // لغو و آزاد کردن CancellationTokenSource
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }

            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "Dispose");
            }
        }


        #endregion
        #region 1.Ctor&Load
        public frmProductGroupError(string contextGuid,List<ProductGroupErrorView> listError):base(contextGuid)
        {
            try
            {
                InitializeComponent();

                // Set after InitializeComponent so these colours replace the colour-scheme parts
                // assigned there.
                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color = Color.IndianRed;

                // The first load has no timeout, unlike the 60-second reloads started by the edit
                // button.
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(listError, token)));
            }

            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", ".ctor");
            }

        }

        private void frmProductError_FormClosed(object sender, FormClosedEventArgs e)
        {
            // در زمان بسته شدن فرم، تمام منابع آزاد می‌شوند
            Dispose(true);
        }

        private void frmProductError_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F7)
                    BTNEdit_Dasti.PerformClick();
            }

            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "frmProductError_KeyDown");
            }

        }

        #endregion
        #region 3.BtnEvents

        private async void BTNEdit_Dasti_Click(object sender, EventArgs e)
        {
            try
            {
                Dgrid.Focus();
                if (SelectedItem == null) return;


                // The list is reloaded only when the editor returns OK.
                if (await new FRMProductsGroup(SelectedItem.ProductGroup).ShowAsync(this) != DialogResult.OK)
                    return;

                // Cancelling the earlier load stops it from overwriting the newer result; the new
                // source cancels itself after 60000 ms.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;

                // Passing null forces a fresh query, so groups fixed in the editor drop out of the
                // list.
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this, Task.Run(() => LoadDataAsync(null, token)));

            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "BTNEdit_Dasti_Click");
            }
        }

        #endregion

        #region Events

        private void productErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the list is empty, which clears SelectedItem and the error
                // text.
                SelectedItem = (ProductGroupErrorView)ProductGroupErrorViewBindingSource.Current;
                LBLError.Text = SelectedItem?.ErrorMessage;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "productErrorViewBindingSource_CurrentChanged");
            }

        }

        private void Dgrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            BTNEdit_Dasti.PerformClick();
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private TextBox LBLError;
        private Label label1;
        internal Button BTNEdit_Dasti;
        protected DataGridView Dgrid;
        private BindingSource ProductGroupErrorViewBindingSource;
        private DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;

        /// <summary>
        /// Columns are bound to the Code, Name and Guid properties by name, with automatic column
        /// generation off and the Guid column hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.LBLError = new TextBox();
            this.label1 = new Label();
            this.BTNEdit_Dasti = new Button();
            this.Dgrid = new DataGridView();
            this.ProductGroupErrorViewBindingSource = new BindingSource(this.components);
            this.codeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductGroupErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.LBLError);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.BTNEdit_Dasti);
            this.panelEx1.Controls.Add(this.Dgrid);
            this.panelEx1.DisabledBackColor = Color.Empty;
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Location = new Point(0, 0);
            this.panelEx1.Margin = new Padding(4, 3, 4, 3);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(1112, 450);
            this.panelEx1.Style.Alignment = StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 18;
            // 
            // LBLError
            // 
            this.LBLError.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LBLError.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.LBLError.ForeColor = Color.Red;
            this.LBLError.Location = new Point(130, 373);
            this.LBLError.Margin = new Padding(4, 3, 4, 3);
            this.LBLError.Multiline = true;
            this.LBLError.Name = "LBLError";
            this.LBLError.ReadOnly = true;
            this.LBLError.ScrollBars = ScrollBars.Both;
            this.LBLError.Size = new Size(968, 65);
            this.LBLError.TabIndex = 24;
            this.LBLError.Text = "[خطای سطر]";
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(14, 11);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(1084, 107);
            this.label1.TabIndex = 23;
            this.label1.Text = "[کاربرگرامی]\r\n[در لیست گروه های کالا خطاهایی موجود است.]\r\n[جهت ادامه کار با نرم افزار رفع خطاهای ذیل الزامی میباشد.]";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BTNEdit_Dasti
            // 
            this.BTNEdit_Dasti.ImageAlign = ContentAlignment.MiddleRight;
            this.BTNEdit_Dasti.Location = new Point(14, 121);
            this.BTNEdit_Dasti.Margin = new Padding(4, 3, 4, 3);
            this.BTNEdit_Dasti.Name = "BTNEdit_Dasti";
            this.BTNEdit_Dasti.Size = new Size(108, 38);
            this.BTNEdit_Dasti.TabIndex = 19;
            this.BTNEdit_Dasti.TabStop = false;
            this.BTNEdit_Dasti.Text = "[ویرایش]";
            this.BTNEdit_Dasti.UseVisualStyleBackColor = true;
            this.BTNEdit_Dasti.Click += new EventHandler(this.BTNEdit_Dasti_Click);
            // 
            // Dgrid
            // 
            this.Dgrid.AllowUserToAddRows = false;
            this.Dgrid.AllowUserToDeleteRows = false;
            this.Dgrid.AllowUserToResizeRows = false;
            this.Dgrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Dgrid.AutoGenerateColumns = false;
            this.Dgrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Dgrid.Columns.AddRange(new DataGridViewColumn[] {
            this.codeDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.guidDataGridViewTextBoxColumn});
            this.Dgrid.DataSource = this.ProductGroupErrorViewBindingSource;
            this.Dgrid.Location = new Point(130, 121);
            this.Dgrid.Margin = new Padding(4, 3, 4, 3);
            this.Dgrid.Name = "Dgrid";
            this.Dgrid.ReadOnly = true;
            this.Dgrid.RowHeadersVisible = false;
            this.Dgrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.Dgrid.Size = new Size(968, 246);
            this.Dgrid.TabIndex = 18;
            this.Dgrid.MouseDoubleClick += new MouseEventHandler(this.Dgrid_MouseDoubleClick);
            // 
            // ProductGroupErrorViewBindingSource
            // 
            this.ProductGroupErrorViewBindingSource.DataSource = typeof(ProductGroupErrorView);
            this.ProductGroupErrorViewBindingSource.CurrentChanged += new EventHandler(this.productErrorViewBindingSource_CurrentChanged);
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            this.codeDataGridViewTextBoxColumn.HeaderText = "[کد گروه]";
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.ReadOnly = true;
            this.codeDataGridViewTextBoxColumn.Width = 81;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[نام گروه]";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // guidDataGridViewTextBoxColumn
            // 
            this.guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            this.guidDataGridViewTextBoxColumn.HeaderText = "Guid";
            this.guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
            this.guidDataGridViewTextBoxColumn.ReadOnly = true;
            this.guidDataGridViewTextBoxColumn.Visible = false;
            // 
            // frmProductGroupError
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
            this.Name = "frmProductGroupError";
            this.FormClosed += new FormClosedEventHandler(this.frmProductError_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmProductError_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductGroupErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
