/*
 * Shows a borderless, red-tinted form that lists detail accounts with errors and lets the user
 * repair them. The list comes from the constructor; later reloads fetch it again through
 * TafsilErrorView.TafsilErrorViewAsync. Loading runs off the UI thread in LoadDataAsync, which
 * marshals results back with BeginInvoke. One CancellationTokenSource is shared by every load, and
 * each new load cancels the previous one. Repairs are either a batch re-save of every listed
 * account or a per-row editor dialog chosen by account type; both reload the grid afterwards.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;


namespace AccountingUi.Hesab
{
    public class FRMTafsilErrors : AccountingBaseForm
    {
        /// <summary>
        /// Token source shared by every load; replaced before each reload, and cancelled and
        /// cleared in Dispose.
        /// </summary>
        CancellationTokenSource _loadDataToken;

        /// <summary>
        /// Last key seen by the form's KeyDown handler; starts as Keys.None.
        /// </summary>
        private KeyEventArgs _e = new KeyEventArgs(Keys.None);
        /// <summary>
        /// The list given to the constructor; the batch repair saves these items, not the rows
        /// shown after a reload.
        /// </summary>
        System.Collections.Generic.List<EntitiesForDisplay.TafsilErrorView> _listTafsilError;

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.DataGridView Dgrid;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        internal System.Windows.Forms.Button BTNEdit;
        internal System.Windows.Forms.Button BTNEdit_Dasti;
        private System.Windows.Forms.BindingSource tafsilErrorViewBindingSource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox LBLError;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGRetunedSavedValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGGuid;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn hasErrorDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgErrorMessage;

        public FRMTafsilErrors(string contextGuid, System.Collections.Generic.List<EntitiesForDisplay.TafsilErrorView> listTafsilError)
            : base(contextGuid)
        {
            try
            {
                this.InitializeComponent();
                this._listTafsilError = listTafsilError;

                this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.IndianRed;
                this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.IndianRed;

                _loadDataToken?.Cancel();
                // A 60000 ms timeout cancels the load on its own after 60 seconds if it has not
                // finished.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(Utilities.GetTranslate("بارگذاری داده"), this, Task.Run(() => this.LoadDataAsync(listTafsilError, token)));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void FRMTafsilError_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form disposes it, which also cancels any load still running.
            Dispose(true);
        }

        /// <summary>
        /// Set once by Dispose so that a second call returns early and IsDisposed reports true even
        /// during base disposal.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// A null lst means refetch from the data layer. Disposal and cancellation are checked
        /// after every await, so a closed form is never touched.
        /// </summary>
        private async Task LoadDataAsync(System.Collections.Generic.IEnumerable<EntitiesForDisplay.TafsilErrorView> lst, CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // اگر لیست می آید بجان بگیر
                // اگر نمی آید اطلاعات را دریافت کن
                lst = lst ?? (await EntitiesForDisplay.TafsilErrorView.TafsilErrorViewAsync(ContextGuid, token)).value;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var listFroDisplay = lst?.ToSortableBindingList(token);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Binding and button state must change on the UI thread, so they are queued
                // through BeginInvoke. The state is checked again because the form may close
                // before the delegate runs.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        tafsilErrorViewBindingSource.DataSource = listFroDisplay;

                        // Both repair buttons stay disabled when the list is null or empty.
                        this.BTNEdit.Enabled = listFroDisplay?.Any() == true;
                        this.BTNEdit_Dasti.Enabled = listFroDisplay?.Any() == true;
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, "");
                    }
                }));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form receives keys before the focused control does.
        /// </summary>
        public virtual void FRMHesab_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                this.FormKeyDown(e);    // در اینجا کلید هندل میشود
                _e = e;                 // نگهداری کلید اصلی

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        protected void FormKeyDown(KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // F7 opens the per-row editor from anywhere on the form.
                    case Keys.F7:
                        BTNEdit_Dasti.PerformClick();
                        break;
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Enter and F7 both open the per-row editor. Handled is set so the grid does not also move
        /// to the next row on Enter.
        /// </summary>
        public virtual void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        e.Handled = true;
                        this.BTNEdit_Dasti.PerformClick();
                        break;

                    case Keys.F7:
                        e.Handled = true;
                        this.BTNEdit_Dasti.PerformClick();
                        break;

                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, "");

            }

        }


        public Guid SelectTafsilGuid
        {
            get
            {
                // Returns Guid.Empty when the grid is empty or has no current row; otherwise it
                // casts the hidden guid column's value.
                if (Dgrid.RowCount == 0 || Dgrid.CurrentRow == null)
                    return Guid.Empty;

                DataGridViewRow dgRowT;
                dgRowT = this.Dgrid.Rows[this.Dgrid.CurrentRow.Index];
                return (Guid)Dgrid[this.DGGuid.Index, dgRowT.Index].Value;
            }
        }

        /// <summary>
        /// Combines the base flag with the local one, so the checks in LoadDataAsync stop once
        /// Dispose has started.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Cancellation runs before the early return, so even a repeated Dispose stops a
                // pending load.
                _loadDataToken?.Cancel();
                _loadDataToken = null;

                if (_isDisposed)
                    return;

                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Copies the hidden ErrorMessage column of the current row into the read-only error box; a
        /// null cell value clears it.
        /// </summary>
        private void DGTafsil_ErrorView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (Dgrid.RowCount == 0 || Dgrid.CurrentRow == null)
                    return;

                DataGridViewRow dgRowT = Dgrid.Rows[Dgrid.CurrentRow.Index];
                this.LBLError.Text = dgRowT.Cells[DgErrorMessage.Index].Value?.ToString();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Re-saves every account in the constructor list and collects each result in ret. line
        /// records the step reached, so a caught exception reports 1 for the save loop, 2 for the
        /// token swap and 3 for starting the reload.
        /// </summary>
        private async void BTNHesabEdit_Click(object sender, EventArgs e)
        {
            if (!this.BTNEdit.Enabled || !BTNEdit.Visible)
                return;

            var ret = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                this.Dgrid.Focus();

                line = 1;
                foreach (var v in _listTafsilError)
                {
                    // Saves run one at a time, each awaited before the next starts.
                    ret.AddReturnedValue(await v.Tafsil.SaveAsync(EnSystem.Accounting, false));
                }

                line = 2;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;

                line = 3;
                new Waiter(Utilities.GetTranslate("بارگذاری داده"), this, Task.Run(() => this.LoadDataAsync(null, token)));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");

                ret.AddReturnedValue(exp, $"The Error Line iS :{line}");
            }
            finally
            {
                // The result is shown only while the form is alive: an error list if any save
                // failed, otherwise a success message. The button is then re-enabled.
                if (!IsDisposed)
                {
                    if (ret.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(ret, Utilities.GetTranslate("خطا در بازسازی اطلاعات"));
                    }
                    else
                    {
                        MessageBox.Show(this, Utilities.GetTranslate("بازسازی اطلاعات با موفقیت انجام شد. مشکلی یافت نشد."), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    BTNEdit.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Opens an editor for the selected row and reloads the list only when that editor returns
        /// OK. Nothing happens when no row is current.
        /// </summary>
        private async void BTNHesabEdit_Dasti_Click(object sender, EventArgs e)
        {
            try
            {
                this.Dgrid.Focus();
                var error = (EntitiesForDisplay.TafsilErrorView)tafsilErrorViewBindingSource.Current;
                if (error == null)
                    return;

                Form frm = null;
                // The editor depends on the account type. Customers are loaded again by the row's
                // guid. Hazine and SodBazargani share one form with the type passed in. Sandogh
                // and Bank wrap the account through their business factories. Every other type
                // uses the generic detail-account form.
                switch (error.Tafsil.HType)
                {
                    case HesabType.Customers:
                        frm = new Customers.Customers.frmCustomerNewMaster(ContextGuid, await CusBusiness.GetAsync(ContextGuid, EnSystem.Accounting, error.guid));
                        break;
                    case HesabType.Hazine:
                        frm = new Hazine.FrmSandoghBardashtHazine(ContextGuid, error.Tafsil, HesabType.Hazine);
                        break;
                    case HesabType.SodBazargani:
                        frm = new Hazine.FrmSandoghBardashtHazine(ContextGuid, error.Tafsil, HesabType.SodBazargani);
                        break;
                    case HesabType.Sandogh:
                        frm = new Hazine.FrmSandoghBardashtHazine(ContextGuid, await SandoghBusiness.GetFactoryAsync(error.Tafsil));
                        break;
                    case HesabType.Bank:
                        frm = new Bank.BankDefenition.FRMBankHesab(ContextGuid, await BankBusiness.GetFactoryAsync(error.Tafsil));
                        break;
                    default:
                        frm = new Forms.Tafsil.FrmTafsil(ContextGuid, error.Tafsil);
                        break;
                }

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    new Waiter(Utilities.GetTranslate("بارگذاری داده"), this, Task.Run(() => this.LoadDataAsync(null, token)));
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void DGTafsil_ErrorView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double click on the grid triggers the batch button's click; that handler returns
            // at once if the button is disabled or hidden.
            this.BTNEdit.PerformClick();
        }

        /// <summary>
        /// Builds the controls. The grid does not generate its own columns; each column is bound by
        /// DataPropertyName. The guid and ErrorMessage columns are hidden but read by index in
        /// SelectTafsilGuid and the CellEnter handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Dgrid = new System.Windows.Forms.DataGridView();
            this.tafsilErrorViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.LBLError = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BTNEdit = new System.Windows.Forms.Button();
            this.BTNEdit_Dasti = new System.Windows.Forms.Button();
            this.DGRetunedSavedValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hasErrorDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgErrorMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tafsilErrorViewBindingSource)).BeginInit();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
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
            this.DGRetunedSavedValue,
            this.DGGuid,
            this.codeDataGridViewTextBoxColumn,
            this.hasErrorDataGridViewCheckBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.DgErrorMessage});
            this.Dgrid.DataSource = this.tafsilErrorViewBindingSource;
            this.Dgrid.Location = new System.Drawing.Point(111, 119);
            this.Dgrid.Name = "Dgrid";
            this.Dgrid.ReadOnly = true;
            this.Dgrid.RowHeadersVisible = false;
            this.Dgrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Dgrid.Size = new System.Drawing.Size(830, 248);
            this.Dgrid.TabIndex = 18;
            this.Dgrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGTafsil_ErrorView_CellEnter);
            this.Dgrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DGTafsil_ErrorView_MouseDoubleClick);
            // 
            // tafsilErrorViewBindingSource
            // 
            this.tafsilErrorViewBindingSource.DataSource = typeof(AccountingUi.EntitiesForDisplay.TafsilErrorView);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = ((DevComponents.DotNetBar.eDotNetBarStyle)(9));
            this.panelEx1.Controls.Add(this.LBLError);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.BTNEdit);
            this.panelEx1.Controls.Add(this.BTNEdit_Dasti);
            this.panelEx1.Controls.Add(this.Dgrid);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(953, 450);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = ((DevComponents.DotNetBar.eColorSchemePart)(51));
            this.panelEx1.Style.BackColor2.ColorSchemePart = ((DevComponents.DotNetBar.eColorSchemePart)(52));
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = ((DevComponents.DotNetBar.eColorSchemePart)(53));
            this.panelEx1.Style.ForeColor.ColorSchemePart = ((DevComponents.DotNetBar.eColorSchemePart)(54));
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 6;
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
            this.LBLError.TabIndex = 25;
            this.LBLError.Text = "[خطای سطر]";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("B Titr", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(929, 107);
            this.label1.TabIndex = 24;
            this.label1.Text = "[کاربرگرامی؛\r\nدر لیست حسابهای تفصیلی خطاهایی موجود است.\r\nجهت ادامه کار با نرم افزار رفع خطاهای ذیل الزامی میباشد.]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BTNEdit
            // 
            this.BTNEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit.Location = new System.Drawing.Point(12, 163);
            this.BTNEdit.Name = "BTNEdit";
            this.BTNEdit.Size = new System.Drawing.Size(93, 38);
            this.BTNEdit.TabIndex = 21;
            this.BTNEdit.TabStop = false;
            this.BTNEdit.Text = "[ویرایش گروهی]";
            this.BTNEdit.UseVisualStyleBackColor = true;
            this.BTNEdit.Click += new System.EventHandler(this.BTNHesabEdit_Click);
            // 
            // BTNEdit_Dasti
            // 
            this.BTNEdit_Dasti.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit_Dasti.Location = new System.Drawing.Point(12, 119);
            this.BTNEdit_Dasti.Name = "BTNEdit_Dasti";
            this.BTNEdit_Dasti.Size = new System.Drawing.Size(93, 38);
            this.BTNEdit_Dasti.TabIndex = 19;
            this.BTNEdit_Dasti.TabStop = false;
            this.BTNEdit_Dasti.Text = "[ویرایش]";
            this.BTNEdit_Dasti.UseVisualStyleBackColor = true;
            this.BTNEdit_Dasti.Click += new System.EventHandler(this.BTNHesabEdit_Dasti_Click);
            // 
            // DGRetunedSavedValue
            // 
            this.DGRetunedSavedValue.DataPropertyName = "RetunedSavedValue";
            this.DGRetunedSavedValue.HeaderText = "RetunedSavedValue";
            this.DGRetunedSavedValue.Name = "DGRetunedSavedValue";
            this.DGRetunedSavedValue.ReadOnly = true;
            this.DGRetunedSavedValue.Visible = false;
            // 
            // DGGuid
            // 
            this.DGGuid.DataPropertyName = "guid";
            this.DGGuid.HeaderText = "guid";
            this.DGGuid.Name = "DGGuid";
            this.DGGuid.ReadOnly = true;
            this.DGGuid.Visible = false;
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            this.codeDataGridViewTextBoxColumn.HeaderText = "[کد حساب]";
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.ReadOnly = true;
            this.codeDataGridViewTextBoxColumn.Width = 81;
            // 
            // hasErrorDataGridViewCheckBoxColumn
            // 
            this.hasErrorDataGridViewCheckBoxColumn.DataPropertyName = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.HeaderText = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.Name = "hasErrorDataGridViewCheckBoxColumn";
            this.hasErrorDataGridViewCheckBoxColumn.ReadOnly = true;
            this.hasErrorDataGridViewCheckBoxColumn.Visible = false;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[نام حساب]";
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
            // FRMTafsilErrors
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(953, 450);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "FRMTafsilErrors";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.Text = "لطفا موارد زیر را اصلاح نمایید";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMTafsilError_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMHesab_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tafsilErrorViewBindingSource)).EndInit();
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
