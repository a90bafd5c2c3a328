/*
 * A borderless form lists Moein accounts flagged with errors and lets the user repair them one at
 * a time in an edit dialog or all at once. Every load goes through LoadDataAsync under a Waiter.
 * Each reload cancels the previous CancellationTokenSource and starts a new one that times out
 * after 60 seconds, so only the newest load can fill the grid. The bulk repair first recodes
 * accounts whose code length is wrong, then recodes accounts whose code is out of range, and then
 * reloads. Both passes iterate the shared _listMoeinError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.EntitiesForDisplay;
using AccountingUi.Hesab.Forms.Moein;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Hesab.ErrorForms
{
    public class frmMoeinError : AccountingBaseForm
    {
        /// <summary>
        /// Hides the base property. It turns true once either the base form or this class's own
        /// Dispose has run, which lets pending async work stop before it touches controls.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        public Guid SelectedGuid { get; private set; }
        /// <summary>
        /// Holds the token for the load in flight. Each reload cancels it and replaces it, so an
        /// older load sees cancellation and drops its results.
        /// </summary>
        private CancellationTokenSource? _loadDataToken;
        /// <summary>
        /// The rows that both bulk fix passes walk. It starts as the constructor argument and is
        /// replaced with freshly fetched rows whenever LoadDataAsync is called with null.
        /// </summary>
        private IEnumerable<MoeinErrorView>? _listMoeinError;
        private bool _isDisposed;

        private IContainer components;
        private PanelEx panelEx1;
        private Label label1;
        internal Button BTNEditAll;
        private TextBox LBLError;
        internal Button BTNEdit_Dasti;
        protected DataGridView DGrid;
        private BindingSource moeinErrorViewBindingSource;
        private DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dgMoein;
        private DataGridViewTextBoxColumn DGRetunedSavedValue;
        private DataGridViewTextBoxColumn DGGuid;
        private DataGridViewCheckBoxColumn hasErrorDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn DgErrorMessage;

        public frmMoeinError(string contextGuid, List<MoeinErrorView> listMoeinError) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _listMoeinError = listMoeinError;
                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color = Color.IndianRed;
                _loadDataToken?.Cancel();
                // A timeout of 60000 ms cancels the token, so a load still running after one
                // minute is abandoned.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(Utilities.GetTranslate("بارگذاری داده"), this, LoadDataAsync(listMoeinError, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// When lst is null, fetches the current error rows for the accounting system; otherwise it
        /// uses the rows it was given. The rows become a sortable binding list and are bound on the
        /// UI thread. Every early return leaves the grid as it was.
        /// </summary>
        private async Task LoadDataAsync(IEnumerable<MoeinErrorView>? lst, CancellationToken token)
        {
            SortableBindingList<MoeinErrorView>? listFroDisplay;
            try
            {
                _listMoeinError = lst;
                if (lst == null)
                {
                    lst = (await MoeinErrorView.MoeinErrorViewAsync(ContextGuid, EnSystem.Accounting, token)).value;
                    _listMoeinError = lst;
                    // Binds the raw rows at once. The sortable copy replaces them further down if
                    // the load is not cancelled first.
                    moeinErrorViewBindingSource.DataSource = _listMoeinError;
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                listFroDisplay = lst?.ToSortableBindingList(token);
                // Polls every 100 ms until the window handle exists, because BeginInvoke needs one
                // and the constructor starts this load before the form is shown.
                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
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
                // Queues the binding onto the UI thread. The checks are repeated inside because
                // the form can close between queuing and running.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        moeinErrorViewBindingSource.DataSource = listFroDisplay;
                        // A null or empty list disables both edit buttons; at least one row
                        // enables them.
                        BTNEditAll.Enabled = listFroDisplay?.Any() == true;
                        BTNEdit_Dasti.Enabled = listFroDisplay?.Any() == true;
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
        /// Called from the form's KeyDown. Because KeyPreview is true, F7 anywhere on the form
        /// opens the manual edit.
        /// </summary>
        protected new void FormKeyDown(KeyEventArgs e)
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

        private void frmMoeinError_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The form disposes itself on close. The _isDisposed guard turns any later Dispose
            // call into a no-op.
            Dispose(true);
        }

        private void frmMoeinError_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                FormKeyDown(e);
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
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        // Marking the key handled keeps the grid from acting on Enter itself, so
                        // Enter only opens the edit dialog.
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
                {
                    return;
                }

                // Shows the current row's message, read from the hidden ErrorMessage column, in
                // the read-only text box.
                LBLError.Text = DGrid[DgErrorMessage.Index, DGrid.CurrentRow.Index].Value?.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNEditAll_Click(object sender, EventArgs e)
        {
            // PerformClick and repeated clicks still reach this handler, so a disabled or hidden
            // button does nothing.
            if (!BTNEditAll.Enabled || !BTNEditAll.Visible)
            {
                return;
            }

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.Focus();
                // Stays disabled across the awaits so a second bulk run cannot start. The finally
                // block re-enables it.
                BTNEditAll.Enabled = false;
                // The length pass runs before the range pass. An exception in either one is
                // rethrown, recorded in ret and reported instead of the success message.
                await FixCodeLenghtAsync();
                await FixCodeNotInRangeAsync();
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(Utilities.GetTranslate("بارگذاری داده"), this, LoadDataAsync(null, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!IsDisposed)
                {
                    if (ret.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(ret,
                            Utilities.GetTranslate("خطا در اصلاح دسته ای حساب های معین"));
                    }
                    else
                    {
                        this.ShowMessage("رفع خطای کد حساب های معین با موفقیت انجام شد..", "پیغام سیستم");
                    }

                    BTNEditAll.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Reads MoeinLen from local settings. Each row whose code has a different number of digits
        /// gets the next free code in its Kol group, is marked SendToServer and is saved. For
        /// example, with MoeinLen 4, code 123 has length 3, so it is recoded.
        /// </summary>
        private async Task FixCodeLenghtAsync(CancellationToken token = default)
        {
            // Records the last step that started, so the log shows where the failure happened. The
            // exception is rethrown for the caller to report.
            var line = 0;
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                var len = setting.Sanads.MoeinLen;
                line = 1;
                // The filter reads the view row's Code, while the new code is written to
                // item.Moein.
                foreach (var item in _listMoeinError.Where(q=>q.Code.ToString().Length!=len))
                {
                    item.Moein.Code = await MoeinBusiness.NextCodeInGroupAsync(ContextGuid, item.KolGuid, token);
                    line = 2;
                    item.Moein.ServerStatus = ServerStatusForClient.SendToServer;
                    line = 3;
                    await item.Moein.SaveAsync(system);
                    line = 4;
                }
            }catch(Exception ex){Log.Error(ex,$@"The Error Line iS :{line}");throw;}
        }

        /// <summary>
        /// Walks every row and recodes, marks and saves only those whose Moein reports that its
        /// code is not in range.
        /// </summary>
        private async Task FixCodeNotInRangeAsync(CancellationToken token = default)
        {
            var line = 0;
            try
            {
                line = 1;
                foreach (var item in _listMoeinError)
                {
                    line = 1;
                    if (await item.Moein.CheckCodeInRangeAsync(token) == false)
                    {
                        line = 2;
                        item.Moein.Code = await MoeinBusiness.NextCodeInGroupAsync(ContextGuid, item.KolGuid, token);
                        line = 3;
                        item.Moein.ServerStatus = ServerStatusForClient.SendToServer;
                        line = 4;
                        await item.Moein.SaveAsync(system);
                        line = 5;
                    }
                }
            }catch(Exception ex){Log.Error(ex,$@"The Error Line iS :{line}");throw;}
        }

        private void BTNEdit_Dasti_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                // Current is null when the grid is empty, and the check below covers that case.
                var selectedMoeinError = (MoeinErrorView)moeinErrorViewBindingSource.Current;
                if (selectedMoeinError?.Moein == null)
                {
                    this.ShowError(Utilities.GetTranslate("هیچ حساب معینی جهت ویرایش وجود ندارد."),
                              Utilities.GetTranslate("ویرایش حساب معین"));
                    return;
                }

                var frm = new frmMoeinNew(ContextGuid, selectedMoeinError.Moein);
                // Reloads only when the dialog returns OK; cancelling leaves the list as it was.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    new Waiter(Utilities.GetTranslate("بارگذاری داده"), this, LoadDataAsync(null, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void moeinErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Follows the current row's guid, or Guid.Empty when no row is current.
            SelectedGuid = (((MoeinErrorView)moeinErrorViewBindingSource.Current)?.guid ?? Guid.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The closing handler and the framework can both call Dispose, so the work runs
                // only once.
                if (_isDisposed)
                {
                    return;
                }

                // Set before cancelling so that pending loads see IsDisposed and return.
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

        private void DGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click anywhere on the grid acts the same as the manual edit button.
            BTNEdit_Dasti.PerformClick();
        }

        /// <summary>
        /// Builds the layout. The grid does not generate its own columns; each column binds by
        /// DataPropertyName. Only the Code and Name columns are visible, and hidden ones such as
        /// ErrorMessage are still read by CellEnter.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.label1 = new System.Windows.Forms.Label();
            this.BTNEditAll = new System.Windows.Forms.Button();
            this.LBLError = new System.Windows.Forms.TextBox();
            this.BTNEdit_Dasti = new System.Windows.Forms.Button();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgMoein = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGRetunedSavedValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hasErrorDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DgErrorMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.moeinErrorViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.moeinErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.BTNEditAll);
            this.panelEx1.Controls.Add(this.LBLError);
            this.panelEx1.Controls.Add(this.BTNEdit_Dasti);
            this.panelEx1.Controls.Add(this.DGrid);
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
            this.panelEx1.TabIndex = 14;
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
            this.label1.TabIndex = 22;
            this.label1.Text = "کاربرگرامی؛\r\nدر لیست حسابهای دفتر معین خطاهایی موجود است.\r\nجهت ادامه کار با نرم افزار رفع خطاهای ذیل الزامی میباشد.\r\n";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BTNEditAll
            // 
            this.BTNEditAll.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEditAll.Location = new System.Drawing.Point(12, 163);
            this.BTNEditAll.Name = "BTNEditAll";
            this.BTNEditAll.Size = new System.Drawing.Size(93, 38);
            this.BTNEditAll.TabIndex = 21;
            this.BTNEditAll.TabStop = false;
            this.BTNEditAll.Text = "[ویرایش گروهی]";
            this.BTNEditAll.UseVisualStyleBackColor = true;
            this.BTNEditAll.Click += new System.EventHandler(this.BTNEditAll_Click);
            // 
            // LBLError
            // 
            this.LBLError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLError.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLError.ForeColor = System.Drawing.Color.Red;
            this.LBLError.Location = new System.Drawing.Point(111, 376);
            this.LBLError.Multiline = true;
            this.LBLError.Name = "LBLError";
            this.LBLError.ReadOnly = true;
            this.LBLError.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.LBLError.Size = new System.Drawing.Size(830, 65);
            this.LBLError.TabIndex = 20;
            this.LBLError.Text = "[خطای سطر]";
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
            this.BTNEdit_Dasti.Click += new System.EventHandler(this.BTNEdit_Dasti_Click);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.codeDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.dgMoein,
            this.DGRetunedSavedValue,
            this.DGGuid,
            this.hasErrorDataGridViewCheckBoxColumn,
            this.DgErrorMessage});
            this.DGrid.DataSource = this.moeinErrorViewBindingSource;
            this.DGrid.Location = new System.Drawing.Point(111, 119);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(830, 251);
            this.DGrid.TabIndex = 18;
            this.DGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellEnter);
            this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            this.DGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseDoubleClick);
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            this.codeDataGridViewTextBoxColumn.HeaderText = "[کد حساب]";
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[عنوان حساب]";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dgMoein
            // 
            this.dgMoein.DataPropertyName = "Moein";
            this.dgMoein.HeaderText = "Moein";
            this.dgMoein.Name = "dgMoein";
            this.dgMoein.ReadOnly = true;
            this.dgMoein.Visible = false;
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
            // hasErrorDataGridViewCheckBoxColumn
            // 
            this.hasErrorDataGridViewCheckBoxColumn.DataPropertyName = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.HeaderText = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.Name = "hasErrorDataGridViewCheckBoxColumn";
            this.hasErrorDataGridViewCheckBoxColumn.ReadOnly = true;
            this.hasErrorDataGridViewCheckBoxColumn.Visible = false;
            // 
            // DgErrorMessage
            // 
            this.DgErrorMessage.DataPropertyName = "ErrorMessage";
            this.DgErrorMessage.HeaderText = "ErrorMessage";
            this.DgErrorMessage.Name = "DgErrorMessage";
            this.DgErrorMessage.ReadOnly = true;
            this.DgErrorMessage.Visible = false;
            // 
            // moeinErrorViewBindingSource
            // 
            this.moeinErrorViewBindingSource.DataSource = typeof(AccountingUi.EntitiesForDisplay.MoeinErrorView);
            this.moeinErrorViewBindingSource.CurrentChanged += new System.EventHandler(this.moeinErrorViewBindingSource_CurrentChanged);
            // 
            // frmMoeinError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(953, 450);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "frmMoeinError";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMoeinError_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMoeinError_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.moeinErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
