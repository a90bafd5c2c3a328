/*
 * Shows a grid of ledger-account error rows (KolErrorView), displays the selected row's error
 * message, and lets the user repair the rows one at a time or as a group. The constructor starts
 * LoadDataAsync through a Waiter. Each later reload first cancels the previous
 * CancellationTokenSource and passes a null list, so the rows are fetched again. A single edit
 * (button, Enter, F7 or double-click) opens FRMKol for the selected row's Kol. The group edit runs
 * two passes over the list passed to the constructor: the first recodes rows whose code length
 * differs from the configured length, the second recodes rows whose code is out of range, and each
 * changed row is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.EntitiesForDisplay;
using AccountingUi.Hesab.Forms.KOL;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using Microsoft.VisualBasic;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Hesab.ErrorForms
{
    public class frmKolError : AccountingBaseForm
    {
        /// <summary>
        /// Replaced on every load. Cancelling the old source makes a load that is still running
        /// return before it binds stale data, and each new source also times out after 60,000 ms,
        /// that is 60 seconds.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Holds the list given to the constructor. Only the group repair reads it, and reloads
        /// never reassign it.
        /// </summary>
        private List<KolErrorView> _listKolError;
        private bool _isDisposed;

        private System.ComponentModel.IContainer components;
        private PanelEx panelEx1;
        internal Button BTNEdit;
        internal Button BTNEdit_Dasti;
        protected DataGridView Dgrid;
        private BindingSource kolErrorViewBindingSource;
        private DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn kolDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DGRetunedSavedValue;
        private DataGridViewTextBoxColumn DGGuid;
        private DataGridViewCheckBoxColumn hasErrorDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn DgErrorMessage;
        private Label label1;
        private TextBox LBLError;

        /// <summary>
        /// Hides the base property so the load continuations see the form as disposed as soon as
        /// Dispose has started, not only once the base has finished.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Runs only once, even when called again after FormClosed. It cancels the load token
        /// before disposing it, so pending LoadDataAsync steps and the queued BeginInvoke body
        /// return early. Errors are logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                if (disposing) components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Set only by the binding source's CurrentChanged handler. It is null when the grid has no
        /// current row.
        /// </summary>
        public KolErrorView SelectedItem { get; private set; }

        /// <summary>
        /// Returns Guid.Empty when no row is selected.
        /// </summary>
        public Guid SelectedGuid => SelectedItem?.guid ?? Guid.Empty;

        KeyEventArgs _e = new KeyEventArgs(Keys.None);

        /// <summary>
        /// The panel colours are set after InitializeComponent because InitializeComponent sets
        /// them from the colour scheme. The load starts immediately, so it can finish before the
        /// form has a window handle.
        /// </summary>
        public frmKolError(string contextGuid, List<KolErrorView> listKolError) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                panelEx1.Style.BackColor1.Color = System.Drawing.Color.IndianRed;
                panelEx1.Style.BackColor2.Color = System.Drawing.Color.IndianRed;
                this._listKolError = listKolError;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60_000);
                var cToken = _loadDataToken.Token;

                // LoadDataAsync has already begun by the time Waiter receives the task.
                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, LoadDataAsync(listKolError, cToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// When lst is null, fetches the error list for ContextGuid. The disposed and cancelled
        /// state is checked again after every await, because the form can close or a newer load can
        /// start in the meantime.
        /// </summary>
        private async Task LoadDataAsync(IEnumerable<KolErrorView> lst,
            CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                lst ??=
                    (await KolErrorView.KolErrorViewAsync(ContextGuid, EnSystem.AccDoc, token)).value;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // Converts the rows into a sortable binding list off the UI thread. A null list
                // stays null, and the buttons are then disabled.
                var listFroDisplay = lst?.ToSortableBindingList(token);


                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // BeginInvoke needs a window handle, so this polls every 100 ms until the form has
                // been shown, still leaving as soon as the load is cancelled or the form is
                // disposed.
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

                // Binding and button changes must run on the UI thread. The check is repeated
                // inside because the delegate runs later.
                BeginInvoke(new Action(() =>
                {
                    try
                    {

                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        kolErrorViewBindingSource.DataSource = listFroDisplay;
                        // Both edit buttons stay disabled for an empty or null list. For example,
                        // after a reload that finds no rows, neither button can be clicked.
                        BTNEdit.Enabled = listFroDisplay?.Any() ?? false;
                        BTNEdit_Dasti.Enabled = listFroDisplay?.Any() ?? false;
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
        /// F7 anywhere on the form triggers the single edit, as it does inside the grid.
        /// </summary>
        protected void FormKeyDown(KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F7)
                    BTNEdit_Dasti.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmKolError_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void frmKolError_KeyDown(object sender, KeyEventArgs e)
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

        /// <summary>
        /// In the grid, Enter and F7 both open the single-row editor, and the key is marked
        /// handled.
        /// </summary>
        private void DGTafsil_ErrorView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        e.Handled = true;
                        BTNEdit_Dasti.PerformClick();
                        break;
                    case Keys.F7:
                        e.Handled = true;
                        BTNEdit_Dasti.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private void BTNEdit_Dasti_Click(object sender, EventArgs e)
        {
            try
            {
                Dgrid.Focus();
                // Focusing the grid first commits the current row, and SelectedItem is then read.
                // With no selection, no dialog opens.
                if (SelectedItem == null) return;

                var frm = new FRMKol(ContextGuid, SelectedItem.Kol);
                // Reloads only when the dialog returns OK. Passing null makes LoadDataAsync fetch
                // fresh rows instead of reusing the constructor's list.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60_000);
                    var cToken = _loadDataToken.Token;

                    new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, LoadDataAsync(null, cToken));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Leaves at once if the button is disabled or hidden, for example when it was clicked
        /// while a repair was running. The length pass runs before the range pass, so codes issued
        /// in the first pass are range-checked again in the second.
        /// </summary>
        private async void BTNEdit_Click(object sender, EventArgs e)
        {
            if (!BTNEdit.Enabled || !BTNEdit.Visible) return;

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                Dgrid.Focus();
                BTNEdit.Enabled = false;
                await FixCodeLenghtAsync();
                await FixCodeNotInRangeAsync();

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60_000);
                var cToken = _loadDataToken.Token;

                new Waiter(Utilities.GetTranslate("بارگذاری داده ها"), this, LoadDataAsync(null, cToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Storing the exception in ret lets the finally block show the error dialog
                // instead of the success message.
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                // The result message and re-enabling the button are skipped if the form was
                // disposed while awaiting.
                if (!IsDisposed)
                {
                    if (ret.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(ret,
                            Utilities.GetTranslate("خطا در بازسازی اطلاعات"));
                    }
                    else
                    {
                        this.ShowMessage(Utilities.GetTranslate("بازسازی اطلاعات با موفقیت انجام شد. مشکلی یافت نشد."), "پیغام سیستم");
                    }

                    BTNEdit.Enabled = true;
                }
            }

        }

        /// <summary>
        /// Compares the number of characters in each code with setting.Sanads.KolLen. For example,
        /// with KolLen 3, code 45 has 2 characters, so the row gets the next code in its group and
        /// is saved with an Update status.
        /// </summary>
        private async Task FixCodeLenghtAsync()
        {
            try
            {
                var setting =
                    await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var len = setting.Sanads.KolLen;
                foreach (var item in _listKolError.Where(q => q.Code.ToString().Length != len))
                {
                    item.Kol.Code =
                        await KolBusiness.NextCodeInGroupAsync(ContextGuid, item.GroupGuid);
                    item.Kol.ServerStatus = ServerStatusForClient.Update;
                    await item.Kol.SaveAsync(default(EnSystem), true, false, 0, default, Priority.Low, true);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so the caller shows its error message.
                Log.Error(ex, "");
                // Rethrowing stops the range pass from running after a failed length pass.
                throw;
            }
        }

        /// <summary>
        /// Asks each row's Kol whether its current code is in range. Only rows that fail the check
        /// get a new group code and are saved.
        /// </summary>
        private async Task FixCodeNotInRangeAsync()
        {
            try
            {
                foreach (var item in _listKolError)
                {
                    if(await item.Kol.CheckCodeInRange()) continue;
                    item.Kol.Code =
                        await KolBusiness.NextCodeInGroupAsync(ContextGuid, item.GroupGuid);
                    item.Kol.ServerStatus = ServerStatusForClient.Update;
                    await item.Kol.SaveAsync(default(EnSystem), true, false, 0, default, Priority.Low, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Also copies the row's error message into the read-only text box. A null Current gives a
        /// null SelectedItem, which clears the text.
        /// </summary>
        private void kolErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedItem = (KolErrorView)kolErrorViewBindingSource.Current;
                LBLError.Text = SelectedItem?.ErrorMessage;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A double-click on any part of the grid acts like the edit button, which itself returns
        /// when no row is selected.
        /// </summary>
        private void Dgrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            BTNEdit_Dasti.PerformClick();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.LBLError = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BTNEdit = new System.Windows.Forms.Button();
            this.BTNEdit_Dasti = new System.Windows.Forms.Button();
            this.Dgrid = new System.Windows.Forms.DataGridView();
            this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.kolDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGRetunedSavedValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hasErrorDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DgErrorMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.kolErrorViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kolErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.LBLError);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.BTNEdit);
            this.panelEx1.Controls.Add(this.BTNEdit_Dasti);
            this.panelEx1.Controls.Add(this.Dgrid);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1747, 727);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 10;
            // 
            // LBLError
            // 
            this.LBLError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLError.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLError.ForeColor = System.Drawing.Color.Red;
            this.LBLError.Location = new System.Drawing.Point(204, 603);
            this.LBLError.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.LBLError.Multiline = true;
            this.LBLError.Name = "LBLError";
            this.LBLError.ReadOnly = true;
            this.LBLError.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.LBLError.Size = new System.Drawing.Size(1518, 103);
            this.LBLError.TabIndex = 24;
            this.LBLError.Text = "[خطای سطر]";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("B Titr", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(22, 18);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1703, 173);
            this.label1.TabIndex = 23;
            this.label1.Text = "[کاربرگرامی؛\r\nدر لیست حسابهای دفتر کل خطاهایی موجود است.\r\nجهت ادامه کار با نرم افزار رفع خطاهای ذیل الزامی میباشد.]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BTNEdit
            // 
            this.BTNEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit.Location = new System.Drawing.Point(22, 267);
            this.BTNEdit.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.BTNEdit.Name = "BTNEdit";
            this.BTNEdit.Size = new System.Drawing.Size(170, 61);
            this.BTNEdit.TabIndex = 21;
            this.BTNEdit.TabStop = false;
            this.BTNEdit.Text = "[ویرایش گروهی]";
            this.BTNEdit.UseVisualStyleBackColor = true;
            this.BTNEdit.Click += new System.EventHandler(this.BTNEdit_Click);
            // 
            // BTNEdit_Dasti
            // 
            this.BTNEdit_Dasti.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit_Dasti.Location = new System.Drawing.Point(22, 195);
            this.BTNEdit_Dasti.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.BTNEdit_Dasti.Name = "BTNEdit_Dasti";
            this.BTNEdit_Dasti.Size = new System.Drawing.Size(170, 61);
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
            this.kolDataGridViewTextBoxColumn,
            this.DGRetunedSavedValue,
            this.DGGuid,
            this.hasErrorDataGridViewCheckBoxColumn,
            this.DgErrorMessage});
            this.Dgrid.DataSource = this.kolErrorViewBindingSource;
            this.Dgrid.Location = new System.Drawing.Point(204, 195);
            this.Dgrid.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.Dgrid.Name = "Dgrid";
            this.Dgrid.ReadOnly = true;
            this.Dgrid.RowHeadersVisible = false;
            this.Dgrid.RowHeadersWidth = 62;
            this.Dgrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Dgrid.Size = new System.Drawing.Size(1522, 397);
            this.Dgrid.TabIndex = 18;
            this.Dgrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGTafsil_ErrorView_KeyDown);
            this.Dgrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Dgrid_MouseDoubleClick);
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            this.codeDataGridViewTextBoxColumn.HeaderText = "[کد حساب]";
            this.codeDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.ReadOnly = true;
            this.codeDataGridViewTextBoxColumn.Width = 150;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[عنوان حساب]";
            this.nameDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // kolDataGridViewTextBoxColumn
            // 
            this.kolDataGridViewTextBoxColumn.DataPropertyName = "Kol";
            this.kolDataGridViewTextBoxColumn.HeaderText = "Kol";
            this.kolDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.kolDataGridViewTextBoxColumn.Name = "kolDataGridViewTextBoxColumn";
            this.kolDataGridViewTextBoxColumn.ReadOnly = true;
            this.kolDataGridViewTextBoxColumn.Visible = false;
            this.kolDataGridViewTextBoxColumn.Width = 150;
            // 
            // DGRetunedSavedValue
            // 
            this.DGRetunedSavedValue.DataPropertyName = "RetunedSavedValue";
            this.DGRetunedSavedValue.HeaderText = "RetunedSavedValue";
            this.DGRetunedSavedValue.MinimumWidth = 8;
            this.DGRetunedSavedValue.Name = "DGRetunedSavedValue";
            this.DGRetunedSavedValue.ReadOnly = true;
            this.DGRetunedSavedValue.Visible = false;
            this.DGRetunedSavedValue.Width = 150;
            // 
            // DGGuid
            // 
            this.DGGuid.DataPropertyName = "guid";
            this.DGGuid.HeaderText = "guid";
            this.DGGuid.MinimumWidth = 8;
            this.DGGuid.Name = "DGGuid";
            this.DGGuid.ReadOnly = true;
            this.DGGuid.Visible = false;
            this.DGGuid.Width = 150;
            // 
            // hasErrorDataGridViewCheckBoxColumn
            // 
            this.hasErrorDataGridViewCheckBoxColumn.DataPropertyName = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.HeaderText = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.MinimumWidth = 8;
            this.hasErrorDataGridViewCheckBoxColumn.Name = "hasErrorDataGridViewCheckBoxColumn";
            this.hasErrorDataGridViewCheckBoxColumn.ReadOnly = true;
            this.hasErrorDataGridViewCheckBoxColumn.Visible = false;
            this.hasErrorDataGridViewCheckBoxColumn.Width = 150;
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
            // kolErrorViewBindingSource
            // 
            this.kolErrorViewBindingSource.DataSource = typeof(AccountingUi.EntitiesForDisplay.KolErrorView);
            this.kolErrorViewBindingSource.CurrentChanged += new System.EventHandler(this.kolErrorViewBindingSource_CurrentChanged);
            // 
            // frmKolError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1747, 727);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(9, 8, 9, 8);
            this.Name = "frmKolError";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmKolError_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmKolError_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kolErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
