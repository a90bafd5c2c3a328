/*
 * Shows a grid of SanadStatusReportErrorView entries and offers two ways to clear them: saving
 * every entry's Item in one pass, or opening a separate edit dialog for the current row. Either
 * way, the form then reloads the list. All loading goes through LoadDataAsync. It uses a list
 * passed in, or fetches a fresh one when given null, then waits for the window handle and binds
 * the result on the UI thread. The field _loadDataToken is shared state: each reload cancels the
 * previous token and creates a new one, and Dispose cancels it so a pending load stops before
 * touching the form. Enter, F7 and double-click all route to the single-edit button.
 */
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Moghayerat.SanadError
{
    public class frmSanadStatusReportError : AccountingBaseForm
    {
        #region Fields
        /// <summary>
        /// Cancellation source for the load in progress. It is replaced on each reload and
        /// cancelled, then disposed, in Dispose.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// The list that BTNEditAll iterates. It is set from the constructor argument or replaced
        /// by whatever LoadDataAsync fetches.
        /// </summary>
        private IEnumerable<SanadStatusReportErrorView> _listError;
        /// <summary>
        /// Set first thing in Dispose, so the IsDisposed property reports true even while base
        /// disposal is still running.
        /// </summary>
        private bool _isDisposed = false; // To detect redundant calls
        private IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private Label label1;
        internal Button BTNEditAll;
        private TextBox LBLError;
        internal Button BTNEdit_Dasti;
        protected DataGridView DGrid;
        private BindingSource ErrorViewBindingSource;
        private DataGridViewTextBoxColumn asTypeForDisplayDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DgErrorMessage;
        private DataGridViewTextBoxColumn itemDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn retunedSavedValueDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn hasErrorDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn errorMessageDataGridViewTextBoxColumn;
        #endregion

        #region LoadData
        /// <summary>
        /// Every await or delay can resume after the form has closed or a newer load has started.
        /// That is why disposal and cancellation are checked again after each step before touching
        /// controls.
        /// </summary>
        private async Task LoadDataAsync(IEnumerable<SanadStatusReportErrorView> lst, CancellationToken token)
        {
            try
            {
                _listError = lst;
                if (lst == null)
                {
                    var response = await SanadStatusReportErrorView.GetAllErrorViewAsync(ContextGuid, system, token);
                    lst = response.value;
                    _listError = lst;
                    ErrorViewBindingSource.DataSource = _listError;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // A null lst gives a null display list, which later disables both edit buttons.
                SortableBindingList<SanadStatusReportErrorView> listFroDisplay = lst?.ToSortableBindingList(token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle. The constructor starts this load before the
                // form is shown, so this loop polls every 100 ms until the handle exists or the
                // load is abandoned.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Binding and button states are set on the UI thread. Cancellation is checked
                // again inside the delegate because it runs some time after being queued.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        ErrorViewBindingSource.DataSource = listFroDisplay;

                        // For example, an empty or null list makes Any false, so both buttons are
                        // disabled and nothing can be edited.
                        BTNEditAll.Enabled = listFroDisplay?.Any() == true;

                        BTNEdit_Dasti.Enabled = listFroDisplay?.Any() == true;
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
        #endregion

        /// <summary>
        /// Combines the control's own flag with _isDisposed, so the checks in LoadDataAsync see
        /// disposal as soon as Dispose begins.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// The token is cancelled before being disposed, so any running load observes cancellation
        /// rather than a disposed source. The guard makes a second call, such as the one from
        /// FormClosed, do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose(); _loadDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Guid of the current row, or Guid.Empty when no row is current. It is updated by the
        /// CurrentChanged handler.
        /// </summary>
        public Guid SelectedGuid { get; private set; }

        public frmSanadStatusReportError(string contextGuid, List<SanadStatusReportErrorView> listError)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _listError = listError;
                panelEx1.Style.BackColor1.Color = Color.IndianRed;

                panelEx1.Style.BackColor2.Color = Color.IndianRed;
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // Starts the first load with the list given by the caller and hands the running
                // task to Waiter.
                new Waiter(Utilities.GetTranslate("بارگذاری داده"), this, LoadDataAsync(listError, token));

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Disposes the form as soon as it closes. Dispose's guard keeps any later disposal from
        /// repeating the work.
        /// </summary>
        private void frmMoeinError_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        private void frmMoeinError_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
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

        private void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Return and F7 in the grid both open the current row for editing, and marking the
                // key as handled keeps it from being processed further.
                switch (e.KeyCode)
                {
                    case Keys.Return:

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
                Log.Error(ex, "");
            }
        }

        private void DGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0 || DGrid.CurrentRow == null)
                    return;

                // The full message comes from the hidden DgErrorMessage column of the current row.
                // A null value leaves the box empty.
                LBLError.Text = DGrid[DgErrorMessage.Index, DGrid.CurrentRow.Index].Value?.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNEditAll_Click(object sender, EventArgs e)
        {
            // PerformClick raises Click without checking state, so the handler tests Enabled and
            // Visible itself.
            if (!BTNEditAll.Enabled || !BTNEditAll.Visible)
                return;

            // Collects the result of every save, so one summary is shown after the whole pass.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (_listError?.Any() != true)
                    return;

                DGrid.Focus();
                // Disabled for the duration of the pass to block a second run. It is re-enabled in
                // finally only while the form is still alive.
                BTNEditAll.Enabled = false;

                foreach (var item in _listError)
                {
                    if (item == null)
                        continue;

                    var sanadstatusBus = item.Item;

                    if (sanadstatusBus == null)
                        continue;

                    // Saves run one after another, each awaited. An exception ends the loop,
                    // leaves the remaining items unsaved, and is recorded in ret by the catch.
                    var res = await sanadstatusBus.SaveAsync(EnSystem.Accounting, true);

                    ret.AddReturnedValue(res);
                }

                _loadDataToken?.Cancel();

                // This reload gives up after 60000 ms, which is 60 seconds.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                // Passing null makes LoadDataAsync fetch the current entries instead of reusing
                // the old list.
                new Waiter(Utilities.GetTranslate("بارگذاری داده"), this, LoadDataAsync(null, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {

                // The summary, either the error details or the success message, and the button
                // re-enable happen here, so they also follow a failed save.
                if (!IsDisposed)
                {
                    if (ret.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(ret, Utilities.GetTranslate("خطا در اصلاح دسته ای وضعیت اسناد"));
                    }
                    else
                    {
                        this.ShowMessage(Utilities.GetTranslate("رفع خطای کد وضعیت اسناد با موفقیت انجام شد.."),
                            "پیغام سیستم");
                    }

                    BTNEditAll.Enabled = true;
                }
            }
        }

        private void BTNEdit_Dasti_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                // Null when no row is current or the row has no Item. Both cases show the error
                // message instead of opening the dialog.
                var sanadStatusBus = (ErrorViewBindingSource.Current as SanadStatusReportErrorView)?.Item;

                if (sanadStatusBus == null)
                {
                    this.ShowError(Utilities.GetTranslate("هیچ وضعیت سندی جهت ویرایش وجود ندارد."), Utilities.GetTranslate("ویرایش وضعیت سند"));
                    return;
                }

                var sanadstatus = new AccountingUi.SanadStatusReport.frmSanadStatusReport(ContextGuid, sanadStatusBus);

                // Only an OK result from the edit dialog triggers a reload. Any other result
                // leaves the grid as it was.
                if (sanadstatus.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                _loadDataToken?.Cancel();

                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(Utilities.GetTranslate("بارگذاری داده"), this, LoadDataAsync(null, token));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Event
        private void moeinErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            SelectedGuid = (ErrorViewBindingSource.Current as SanadStatusReportErrorView)?.Guid ?? Guid.Empty;
        }

        private void DGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Every double-click on the grid is treated the same as pressing the edit button.
            BTNEdit_Dasti.PerformClick();
        }
        #endregion

        #region Designer
        /// <summary>
        /// Columns are bound by DataPropertyName because AutoGenerateColumns is off. Only the first
        /// two columns are visible. ErrorMessage is bound twice, and DgErrorMessage is the one that
        /// DGrid_CellEnter reads.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.label1 = new Label();
            this.BTNEditAll = new Button();
            this.LBLError = new TextBox();
            this.BTNEdit_Dasti = new Button();
            this.DGrid = new DataGridView();
            this.ErrorViewBindingSource = new BindingSource(this.components);
            this.asTypeForDisplayDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.DgErrorMessage = new DataGridViewTextBoxColumn();
            this.itemDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.retunedSavedValueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.hasErrorDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.errorMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.panelEx1.SuspendLayout();
            ((ISupportInitialize)(this.DGrid)).BeginInit();
            ((ISupportInitialize)(this.ErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.BTNEditAll);
            this.panelEx1.Controls.Add(this.LBLError);
            this.panelEx1.Controls.Add(this.BTNEdit_Dasti);
            this.panelEx1.Controls.Add(this.DGrid);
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
            this.panelEx1.TabIndex = 14;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(14, 9);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(1084, 107);
            this.label1.TabIndex = 22;
            this.label1.Text = "[کاربرگرامی؛\r\nدر لیست وضعیت اسناد خطاهایی موجود است.\r\nجهت ادامه کار با نرم افزار رفع خطاهای ذیل الزامی میباشد.]";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BTNEditAll
            // 
            this.BTNEditAll.ImageAlign = ContentAlignment.MiddleRight;
            this.BTNEditAll.Location = new Point(14, 163);
            this.BTNEditAll.Margin = new Padding(4, 3, 4, 3);
            this.BTNEditAll.Name = "BTNEditAll";
            this.BTNEditAll.Size = new Size(108, 38);
            this.BTNEditAll.TabIndex = 21;
            this.BTNEditAll.TabStop = false;
            this.BTNEditAll.Text = "[ویرایش گروهی]";
            this.BTNEditAll.UseVisualStyleBackColor = true;
            this.BTNEditAll.Click += new EventHandler(this.BTNEditAll_Click);
            // 
            // LBLError
            // 
            this.LBLError.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LBLError.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.LBLError.ForeColor = Color.Red;
            this.LBLError.Location = new Point(130, 376);
            this.LBLError.Margin = new Padding(4, 3, 4, 3);
            this.LBLError.Multiline = true;
            this.LBLError.Name = "LBLError";
            this.LBLError.ReadOnly = true;
            this.LBLError.ScrollBars = ScrollBars.Both;
            this.LBLError.Size = new Size(968, 65);
            this.LBLError.TabIndex = 20;
            this.LBLError.Text = "[خطای سطر]";
            // 
            // BTNEdit_Dasti
            // 
            this.BTNEdit_Dasti.ImageAlign = ContentAlignment.MiddleRight;
            this.BTNEdit_Dasti.Location = new Point(14, 119);
            this.BTNEdit_Dasti.Margin = new Padding(4, 3, 4, 3);
            this.BTNEdit_Dasti.Name = "BTNEdit_Dasti";
            this.BTNEdit_Dasti.Size = new Size(108, 38);
            this.BTNEdit_Dasti.TabIndex = 19;
            this.BTNEdit_Dasti.TabStop = false;
            this.BTNEdit_Dasti.Text = "[ویرایش]";
            this.BTNEdit_Dasti.UseVisualStyleBackColor = true;
            this.BTNEdit_Dasti.Click += new EventHandler(this.BTNEdit_Dasti_Click);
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
                this.asTypeForDisplayDataGridViewTextBoxColumn,
                this.nameDataGridViewTextBoxColumn,
                this.DgErrorMessage,
                this.itemDataGridViewTextBoxColumn,
                this.retunedSavedValueDataGridViewTextBoxColumn,
                this.guidDataGridViewTextBoxColumn,
                this.hasErrorDataGridViewCheckBoxColumn,
                this.errorMessageDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.ErrorViewBindingSource;
            this.DGrid.Location = new Point(130, 119);
            this.DGrid.Margin = new Padding(4, 3, 4, 3);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new Size(968, 251);
            this.DGrid.TabIndex = 18;
            this.DGrid.CellEnter += new DataGridViewCellEventHandler(this.DGrid_CellEnter);
            this.DGrid.KeyDown += new KeyEventHandler(this.DGrid_KeyDown);
            this.DGrid.MouseDoubleClick += new MouseEventHandler(this.DGrid_MouseDoubleClick);
            // 
            // ErrorViewBindingSource
            // 
            this.ErrorViewBindingSource.DataSource = typeof(SanadStatusReportErrorView);
            this.ErrorViewBindingSource.CurrentChanged += new EventHandler(this.moeinErrorViewBindingSource_CurrentChanged);
            // 
            // asTypeForDisplayDataGridViewTextBoxColumn
            // 
            this.asTypeForDisplayDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.asTypeForDisplayDataGridViewTextBoxColumn.DataPropertyName = "AsTypeForDisplay";
            this.asTypeForDisplayDataGridViewTextBoxColumn.HeaderText = "[نوع سند]";
            this.asTypeForDisplayDataGridViewTextBoxColumn.Name = "asTypeForDisplayDataGridViewTextBoxColumn";
            this.asTypeForDisplayDataGridViewTextBoxColumn.ReadOnly = true;
            this.asTypeForDisplayDataGridViewTextBoxColumn.Width = 85;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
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
            // itemDataGridViewTextBoxColumn
            // 
            this.itemDataGridViewTextBoxColumn.DataPropertyName = "Item";
            this.itemDataGridViewTextBoxColumn.HeaderText = "Item";
            this.itemDataGridViewTextBoxColumn.Name = "itemDataGridViewTextBoxColumn";
            this.itemDataGridViewTextBoxColumn.ReadOnly = true;
            this.itemDataGridViewTextBoxColumn.Visible = false;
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
            // errorMessageDataGridViewTextBoxColumn
            // 
            this.errorMessageDataGridViewTextBoxColumn.DataPropertyName = "ErrorMessage";
            this.errorMessageDataGridViewTextBoxColumn.HeaderText = "ErrorMessage";
            this.errorMessageDataGridViewTextBoxColumn.Name = "errorMessageDataGridViewTextBoxColumn";
            this.errorMessageDataGridViewTextBoxColumn.ReadOnly = true;
            this.errorMessageDataGridViewTextBoxColumn.Visible = false;
            // 
            // frmSanadStatusReportError
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1112, 450);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(5, 3, 5, 3);
            this.Name = "frmSanadStatusReportError";
            this.FormClosed += new FormClosedEventHandler(this.frmMoeinError_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmMoeinError_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((ISupportInitialize)(this.DGrid)).EndInit();
            ((ISupportInitialize)(this.ErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
