/*
 * A form that lists products with errors in a grid, shows the selected row's error message, and
 * opens the product editor so the user can fix one. The constructor stores the given list and runs
 * LoadDataAsync on a background task behind a waiting indicator. LoadDataAsync turns the list into
 * a sortable binding list, waits for the window handle, then binds it on the UI thread. After a
 * successful edit the load runs again with a null list, so the errors are fetched afresh. Each
 * loading step checks disposal and a cancellation token held in _loadDataToken, which Dispose
 * cancels.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.EntitiesForDisplay;
using AccountingUi.Products.Product;
using DevComponents.DotNetBar;
using FormCustom;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using BindingList = FormCustom.SortableBindingList<AccountingUi.EntitiesForDisplay.ProductErrorView>;
using Utilities = FormCustom.Utilities;

namespace AccountingUi.Hesab.ErrorForms
{
    #region Header

    public partial class frmProductError : AccountingBaseForm
    {
        /// <summary>
        /// Source for the running load. Each new load cancels the previous source before replacing
        /// it, so an older load stops at its next check instead of binding stale rows.
        /// </summary>
        private CancellationTokenSource? _loadDataToken;

        private List<ProductErrorView>? _listError;

        private KeyEventArgs _e = new KeyEventArgs(Keys.None);

        private bool _isDisposed = false;

        /// <summary>
        /// Becomes true as soon as Dispose starts, before the base form finishes disposing, so the
        /// background load sees the closing form early.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed calls Dispose(true) directly, so a later Dispose call must return
                // here instead of cancelling and disposing a second time.
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                // Cancelling before disposing the source lets a pending LoadDataAsync see the
                // cancellation at its next check.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
    #endregion

    #region Property
    public partial class frmProductError
    {
        public ProductErrorView? SelectedItem { get; private set; }

        /// <summary>
        /// Guid.Empty when no row is selected.
        /// </summary>
        public Guid SelectedGuid => SelectedItem?.Guid ?? Guid.Empty;


        public IMenuAccess Access { get; private set; }
    }

    #endregion

    #region Constructor

    public partial class frmProductError
    {
        public frmProductError(string contextGuid, List<ProductErrorView> listError, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                panelEx1.Style.BackColor1.Color = System.Drawing.Color.IndianRed;
                panelEx1.Style.BackColor2.Color = System.Drawing.Color.IndianRed;
                _listError = listError;
                _loadDataToken?.Cancel();
                // The token expires after 60000 ms (60 s). A load still running then stops at its
                // next check and leaves the grid unbound.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this,
                    Task.Run(() => LoadDataAsync(listError, token)));

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task LoadDataAsync(IEnumerable<ProductErrorView>? lst, CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // A null list means a reload after an edit, so the errors are fetched for this
                // context and the result's value is used.
                lst ??= (await ProductErrorView.ProductErrorViewAsync(ContextGuid, EnSystem.Accounting, token)).value;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                var listFroDisplay = lst?.ToSortableBindingList(token);

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // BeginInvoke needs a window handle, and the constructor starts this load before
                // the form is shown, so this polls every 100 ms until the handle exists.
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
                // Posts the binding to the UI thread. The check is repeated inside because the
                // form may close between posting and running.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        productErrorViewBindingSource.DataSource = listFroDisplay;
                        // Editing is allowed only when at least one row exists. A null list also
                        // disables the button.
                        BTNEdit_Dasti.Enabled = listFroDisplay?.Any() ?? false;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }

    #endregion

    #region Event
    public partial class frmProductError
    {
        private void frmProductError_FormClosed(object? sender, FormClosedEventArgs e)
        {
            // Disposes the form as soon as it closes. The guard in Dispose absorbs any later call.
            Dispose(true);
        }

        private void frmProductError_KeyDown(object? sender, KeyEventArgs e)
        {
            try
            {
                FormKeyDown(e);
                _e = e;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNEdit_Dasti_Click(object? sender, EventArgs e)
        {

            try
            {
                // Focus moves to the grid before the selection is read, so the editor opens for
                // the row that is highlighted there.
                Dgrid.Focus();
                if (SelectedItem is null)
                {
                    return;
                }
                var frm = new FRMproduct(ContextGuid, SelectedItem.Product, "", Access);
                // Only an OK result from the editor triggers a reload. Any other result leaves the
                // current rows as they are.
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // Cancels any load still running, then starts one with a null list so the product
                // errors are fetched again and fixed products drop out.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this,
                    Task.Run(() => LoadDataAsync(null, token)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void productErrorViewBindingSource_CurrentChanged(object? sender, EventArgs e)
        {
            try
            {
                // Current is null when the list is empty. That leaves SelectedItem null and clears
                // the error box.
                SelectedItem = (ProductErrorView?)productErrorViewBindingSource.Current;
                LBLError.Text = SelectedItem?.ErrorMessage;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Dgrid_MouseDoubleClick(object? sender, MouseEventArgs e)
        {
            // A double-click takes the same path as the edit button, including its null-selection
            // check and reload.
            BTNEdit_Dasti.PerformClick();
        }
    }
    #endregion

    #region Method

    public partial class frmProductError
    {
        #region TopPartControl
        protected void FormKeyDown(KeyEventArgs e)
        {
            try
            {
                // F7 is the shortcut for editing. KeyPreview is set on the form, so it gets the
                // key before the focused grid does.
                if (e.KeyCode == Keys.F7)
                {
                    BTNEdit_Dasti.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
    #endregion
}

namespace AccountingUi.Hesab.ErrorForms
{
    partial class frmProductError
    {
        /// <summary>
        /// Holds the binding source and is disposed by Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.LBLError = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BTNEdit_Dasti = new System.Windows.Forms.Button();
            this.Dgrid = new System.Windows.Forms.DataGridView();
            this.productErrorViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgErrorMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.retunedSavedValueDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.guidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hasErrorDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.productErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.LBLError);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.BTNEdit_Dasti);
            this.panelEx1.Controls.Add(this.Dgrid);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(953, 450);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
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
            this.LBLError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLError.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLError.ForeColor = System.Drawing.Color.Red;
            this.LBLError.Location = new System.Drawing.Point(111, 373);
            this.LBLError.Multiline = true;
            this.LBLError.Name = "LBLError";
            this.LBLError.ReadOnly = true;
            this.LBLError.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.LBLError.Size = new System.Drawing.Size(830, 65);
            this.LBLError.TabIndex = 24;
            this.LBLError.Text = "[خطای سطر]";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("B Titr", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(929, 107);
            this.label1.TabIndex = 23;
            this.label1.Text = "[کاربرگرامی؛\r\nدر لیست کالاها خطاهایی موجود است.\r\nجهت ادامه کار با نرم افزار رفع خ" +
    "طاهای ذیل الزامی میباشد.]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BTNEdit_Dasti
            // 
            this.BTNEdit_Dasti.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit_Dasti.Location = new System.Drawing.Point(12, 121);
            this.BTNEdit_Dasti.Name = "BTNEdit_Dasti";
            this.BTNEdit_Dasti.Size = new System.Drawing.Size(93, 38);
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
            this.Dgrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Dgrid.AutoGenerateColumns = false;
            this.Dgrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Dgrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.codeDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.DgErrorMessage,
            this.productDataGridViewTextBoxColumn,
            this.retunedSavedValueDataGridViewTextBoxColumn,
            this.guidDataGridViewTextBoxColumn,
            this.hasErrorDataGridViewCheckBoxColumn});
            this.Dgrid.DataSource = this.productErrorViewBindingSource;
            this.Dgrid.Location = new System.Drawing.Point(111, 121);
            this.Dgrid.Name = "Dgrid";
            this.Dgrid.ReadOnly = true;
            this.Dgrid.RowHeadersVisible = false;
            this.Dgrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Dgrid.Size = new System.Drawing.Size(830, 246);
            this.Dgrid.TabIndex = 18;
            this.Dgrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Dgrid_MouseDoubleClick);
            // 
            // productErrorViewBindingSource
            // 
            this.productErrorViewBindingSource.DataSource = typeof(AccountingUi.EntitiesForDisplay.ProductErrorView);
            this.productErrorViewBindingSource.CurrentChanged += new System.EventHandler(this.productErrorViewBindingSource_CurrentChanged);
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            this.codeDataGridViewTextBoxColumn.HeaderText = "[کد کالا]";
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[عنوان]";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // DgErrorMessage
            // 
            this.DgErrorMessage.DataPropertyName = "ErrorMessage";
            this.DgErrorMessage.HeaderText = "ErrorMessage";
            this.DgErrorMessage.Name = "DgErrorMessage";
            this.DgErrorMessage.ReadOnly = true;
            this.DgErrorMessage.Visible = false;
            // 
            // productDataGridViewTextBoxColumn
            // 
            this.productDataGridViewTextBoxColumn.DataPropertyName = "Product";
            this.productDataGridViewTextBoxColumn.HeaderText = "Product";
            this.productDataGridViewTextBoxColumn.Name = "productDataGridViewTextBoxColumn";
            this.productDataGridViewTextBoxColumn.ReadOnly = true;
            this.productDataGridViewTextBoxColumn.Visible = false;
            // 
            // retunedSavedValueDataGridViewTextBoxColumn
            // 
            this.retunedSavedValueDataGridViewTextBoxColumn.DataPropertyName = "RetunedSavedValue";
            this.retunedSavedValueDataGridViewTextBoxColumn.HeaderText = "RetunedSavedValue";
            this.retunedSavedValueDataGridViewTextBoxColumn.Name = "retunedSavedValueDataGridViewTextBoxColumn";
            this.retunedSavedValueDataGridViewTextBoxColumn.ReadOnly = true;
            this.retunedSavedValueDataGridViewTextBoxColumn.Visible = false;
            // 
            // guidDataGridViewTextBoxColumn
            // 
            this.guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            this.guidDataGridViewTextBoxColumn.HeaderText = "Guid";
            this.guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
            this.guidDataGridViewTextBoxColumn.ReadOnly = true;
            this.guidDataGridViewTextBoxColumn.Visible = false;
            // 
            // hasErrorDataGridViewCheckBoxColumn
            // 
            this.hasErrorDataGridViewCheckBoxColumn.DataPropertyName = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.HeaderText = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.Name = "hasErrorDataGridViewCheckBoxColumn";
            this.hasErrorDataGridViewCheckBoxColumn.ReadOnly = true;
            this.hasErrorDataGridViewCheckBoxColumn.Visible = false;
            // 
            // frmProductError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(953, 450);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProductError";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmProductError_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmProductError_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.productErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private PanelEx panelEx1;
        private System.Windows.Forms.TextBox LBLError;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Button BTNEdit_Dasti;
        protected System.Windows.Forms.DataGridView Dgrid;
        /// <summary>
        /// Its Current item drives SelectedItem and the error text shown under the grid.
        /// </summary>
        private System.Windows.Forms.BindingSource productErrorViewBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        /// <summary>
        /// A hidden column bound to ErrorMessage. The message is shown in LBLError instead.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn DgErrorMessage;
        private System.Windows.Forms.DataGridViewTextBoxColumn productDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn retunedSavedValueDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn hasErrorDataGridViewCheckBoxColumn;
    }
}
