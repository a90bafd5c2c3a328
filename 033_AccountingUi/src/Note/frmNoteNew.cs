/*
 * Edits one note in a modal form. The constructor takes the note and starts a background load that
 * fills the cashiers, groups, check list and every field. The buttons write the fields back and
 * then save, print or mark the note deleted. Loading runs on thread-pool tasks that wait for the
 * window handle and then hand their results to the UI thread through BeginInvoke. Both loads are
 * bounded by cancellation sources that time out after 60 seconds, and Dispose cancels them. Each
 * handler logs its own exceptions, and the save, print and delete paths show errors instead of
 * closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingUi.Desc.Forms;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Note;
using EntityCache.Models;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CheckList;
using FormCustom.CurrencyTextBox;
using FormCustom.ExtendedControls;
using FormCustom.UC;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PrintV6;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Note
{
    public class frmNoteNew : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose, so a second call returns at once. Background loads read it
        /// through IsDisposed before they touch any control.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// True when either this form's own flag or the base form's state says disposed, so checks
        /// made while Dispose is still running already see true.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// The note being edited. It is set only in the constructor, which rejects null, so the
        /// loaders and SaveAsync use it without null checks. SaveAsync and the group picker change
        /// its fields in place.
        /// </summary>
        public NoteBusiness Note { get; private set; }

        /// <summary>
        /// Limits the initial data load to 60 seconds. Dispose cancels it so that pending work
        /// stops touching a closed form.
        /// </summary>
        private CancellationTokenSource _setDataToken;

        /// <summary>
        /// Loads the cashier list, then fills every control from Note on the UI thread. It runs on
        /// the thread pool, so it reaches controls only through BeginInvoke. It rechecks disposal
        /// and cancellation after each wait because the form can close at any point.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                // The group load gets its own 60-second source, linked to the caller's token, so
                // cancelling either one stops it.
                _loadGroupToken = new CancellationTokenSource(60000);
                var groupToken = CancellationTokenSource.CreateLinkedTokenSource(
                    token, _loadGroupToken.Token).Token;

                // Groups load in parallel and are not awaited; LoadGroupsAsync logs its own
                // failures.
                _ = Task.Run(() => LoadGroupsAsync(groupToken));

                var cashierList = await CashierBusiness.GetAllAsync(ContextGuid, true, token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke throws while the window handle does not exist yet, and this task can
                // start before the form is shown. It therefore polls every 100 ms until the handle
                // is created.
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
                    // The queued delegate may run after the form has closed, so disposal and
                    // cancellation are checked again on the UI thread.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // The check list fills itself in the background from the note's stored
                        // items; when MetaData is null it receives null.
                        _ = Task.Run(() => ucCheckList1.InitAsync(ContextGuid, Note?.MetaData?.CheckList, token));

                        CashierBindingSource.DataSource = cashierList?.ToSortableBindingList(token);

                        // A new note gets a different caption from an existing one, has delete
                        // disabled, and takes the current cashier when it has none.
                        if (Note.ChangeStatus == EntityChangeSt.New)
                        {
                            Text = PacketParser.Utilities.GetTranslate("افــزودن یــادداشــت");
                            btnDelete.Enabled = false;

                            if ((Note.CashierGuid ?? Guid.Empty) == Guid.Empty)
                                Note.CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                        }
                        else
                        {
                            Text = PacketParser.Utilities.GetTranslate("ویــرایــش یــادداشـــت");
                        }

                        txtTitle.Text = Note.Title;
                        txtDescription.Text = Note.Text;

                        // A null or empty cashier leaves the combo on whatever item the binding
                        // selected first.
                        if ((Note.CashierGuid ?? Guid.Empty) != Guid.Empty)
                            cmbCashier.SelectedValue = Note.CashierGuid;

                        // With no reminder time the off option is chosen. Otherwise the date box
                        // gets the stored text and the hour and minute boxes get the stored time;
                        // for example, 14:05 gives 14 and 5. Checking these radio buttons raises
                        // their shared handler, which sets whether the time panel is enabled.
                        if (!Note.DateSarResidM.HasValue)
                        {
                            rbtnRemondingOff.Checked = true;
                            rbtnRemindingDate.Checked = false;
                        }
                        else
                        {
                            rbtnRemondingOff.Checked = false;
                            rbtnRemindingDate.Checked = true;
                            txtDate.Text = Note.DateSarResidSh;
                            txtHour.Value = Note.DateSarResidM.Value.Hour;
                            txtMinute.Value = Note.DateSarResidM.Value.Minute;
                        }

                        switch (Note.Pirority)
                        {
                            case NotePirority.Zarori:
                                rbtnEssential.Checked = true;
                                break;
                            case NotePirority.Mohem:
                                rbtnImportant.Checked = true;
                                break;
                            case NotePirority.Mamoli:
                                rbtnNormal.Checked = true;
                                break;
                            default:
                                // A priority outside the three handled values throws here. The
                                // catch below logs it, and the remaining fields stay unfilled.
                                throw new NotImplementedException();
                        }

                        // Only the customer flag is read back from DisplayState. The user and self
                        // boxes come from the note's ShowForAllUsers and ShowForMySelf members
                        // instead.
                        if ((Note.DisplayState & NoteDisplayState.UserAndCustomer) == NoteDisplayState.UserAndCustomer)
                            chbCustomers.Checked = true;

                        // If neither member is true, both boxes are left as they are.
                        if (Note.ShowForAllUsers)
                        {
                            chbUsers.Checked = true;
                            chbMySelf.Checked = false;
                        }
                        else if (Note.ShowForMySelf)
                        {
                            chbUsers.Checked = false;
                            chbMySelf.Checked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Loads the active groups, binds them to the group combo on the UI thread, then selects
        /// Note.GroupGuid. It runs at startup and again after the group picker, with the same
        /// handle wait and disposal rechecks as SetDataAsync.
        /// </summary>
        private async Task LoadGroupsAsync(CancellationToken token)
        {
            try
            {
                var groupList = await NoteGroupBusiness.GetAllAsync(ContextGuid, token);
                // Only groups whose Status is true reach the combo; a null result stays null and
                // binds nothing.
                groupList = groupList?.Where(q => q.Status);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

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
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        GroupBindingSource.DataSource = groupList?.ToSortableBindingList(token);

                        // An empty GroupGuid leaves the combo on its default item, which SaveAsync
                        // then stores as the note's group.
                        if (Note.GroupGuid != Guid.Empty)
                            cmbGroup.SelectedValue = Note.GroupGuid;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Copies the controls into Note and saves it, returning the outcome instead of throwing.
        /// Any exception is logged and added to the result, so callers test HasError. Both the OK
        /// and print buttons use it.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A note without an identity is treated as new and gets a fresh Guid, which the
                // print path later uses to find it.
                if (Note.Guid == Guid.Empty)
                {
                    Note.Guid = Guid.NewGuid();
                    Note.Modified = DateTime.Now;
                }

                Note.Title = this.txtTitle.Text.FixString().Trim();
                Note.Text = this.txtDescription.Text.FixString().Trim();
                // DateM and Status are reset on every save, so an edited note becomes UnRead
                // again.
                Note.DateM = DateTime.Now;
                Note.Status = NoteStatus.UnRead;

                // The day comes from the date box and the time from the two numeric boxes, with
                // seconds set to zero; for example, hour 9 and minute 30 give that day at
                // 09:30:00. With no reminder the stored time is cleared.
                if (rbtnRemindingDate.Checked)
                    Note.DateSarResidM = new DateTime(txtDate.MiladiDate.Year, txtDate.MiladiDate.Month,
                        txtDate.MiladiDate.Day, (int)txtHour.Value, (int)txtMinute.Value, 0);
                else
                    Note.DateSarResidM = null;

                // An empty selection keeps the note's previous value rather than clearing it.
                if (cmbCashier.SelectedValue != null)
                    Note.CashierGuid = (Guid)cmbCashier.SelectedValue;

                if (cmbGroup.SelectedValue != null)
                    Note.GroupGuid = (Guid)cmbGroup.SelectedValue;

                // Any state other than normal or important, including none checked, is saved as
                // Zarori.
                if (rbtnNormal.Checked)
                    Note.Pirority = NotePirority.Mamoli;
                else if (rbtnImportant.Checked)
                    Note.Pirority = NotePirority.Mohem;
                else
                    Note.Pirority = NotePirority.Zarori;

                // Visibility is a flag combination. For example, all users plus customers gives
                // Normal | ShowForAll | UserAndCustomer.
                var ds = NoteDisplayState.Normal;

                if (chbUsers.Checked) ds = ds | NoteDisplayState.ShowForAll;
                if (chbCustomers.Checked) ds = ds | NoteDisplayState.UserAndCustomer;
                if (chbMySelf.Checked) ds = ds | NoteDisplayState.ShowForMySelf;

                Note.DisplayState = ds;
                Note.MetaData ??= new NoteMetaData();
                Note.MetaData.CheckList ??= new List<CheckListModel>();
                // The stored check list is replaced by the control's current items.
                Note.MetaData.CheckList = ucCheckList1.CheckList;
                // The save is also sent to the server; its result, including any failures it
                // reports, is merged into res.
                res.AddReturnedValue(await Note.SaveAsync(system: this.system, send2Server: true));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Runs once. It cancels and releases both load sources so background loads stop, then
        /// disposes the component container and the base form. FormClosed also calls it, so closing
        /// the form disposes it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // Cancelling before disposing lets pending loads see the cancellation. The fields
                // are then nulled so that later code does not reach a disposed source.
                _setDataToken?.Cancel();
                _setDataToken?.Dispose();
                _setDataToken = null;

                _loadGroupToken?.Cancel();
                _loadGroupToken?.Dispose();
                _loadGroupToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Requires a note, builds the controls, and starts loading on the thread pool without
        /// waiting, so the form can be shown while the data arrives.
        /// </summary>
        public frmNoteNew(string contextGuid, NoteBusiness item) : base(contextGuid)
        {
            // This throw sits outside the logging catch, so a missing note reaches the caller.
            if (item == null) throw new ArgumentNullException(nameof(item));

            try
            {
                InitializeComponent();

                this.Note = item;

                _setDataToken = new CancellationTokenSource(60000);
                var token = _setDataToken.Token;
                // The task is not awaited; SetDataAsync logs its own failures.
                Task.Run(() => SetDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Closing disposes the form, which cancels any load still running.
        /// </summary>
        private void frmNoteNew_FormClosed(object sender, FormClosedEventArgs e) => Dispose(true);

        /// <summary>
        /// Shared focus handler for the title, description, hour and minute boxes. It tints the
        /// focused box, and for a numeric box it selects the whole text so typing replaces the
        /// value.
        /// </summary>
        private void txtDescription_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox txt)
                {
                    txt.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                }
                else if (sender is NumericUpDown num)
                {
                    num.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                    num.Select(0, num.Text.Length);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Restores the unfocused color for the same boxes.
        /// </summary>
        private void txtDescription_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox txt)
                {
                    txt.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }
                else if (sender is NumericUpDown num)
                {
                    num.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Shared KeyDown handler: Enter sends Tab, moving focus to the next control in tab order,
        /// and other keys pass through.
        /// </summary>
        private void txtMinFrom_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Enter)
                    return;
                System.Windows.Forms.SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Esc and F5 act through PerformClick, so the same guards and flow as a mouse click apply.
        /// F5 is marked handled so it goes no further.
        /// </summary>
        private void frmNoteNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        btnOk.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Marks the note deleted after a confirmation and closes with OK. The button is disabled
        /// first, so a second click during the await does nothing.
        /// </summary>
        private async void btnDelete_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            var declined = false;
            try
            {
                // Even when this guard returns, finally still runs and, with no error and no
                // decline, closes the form with OK.
                if (!btnDelete.Enabled || !btnDelete.Visible)
                    return;

                btnDelete.Enabled = false;

                // A note with an empty Guid has never been saved, so nothing is deleted and the
                // form simply closes with OK.
                if (Note.Guid != Guid.Empty)
                {
                    var frmVazeyat = new FrmShowErrorMessage(ContextGuid, PacketParser.Utilities.GetTranslate("مایل به حذف یادداشت جاری هستید ؟."), PacketParser.Utilities.GetTranslate("هشدار سیستم"),
                               MessageBoxButtons.YesNo);
                    // Any answer other than Yes sets declined, which keeps the form open, and
                    // returns focus to the title.
                    if (frmVazeyat.ShowDialog(this) != DialogResult.Yes)
                    {
                        frmVazeyat.Dispose();
                        declined = true;
                        txtTitle.Focus();
                        return;
                    }

                    frmVazeyat.Dispose();

                    // Withdrawal changes the status to Deleted instead of removing the row.
                    res.AddReturnedValue(await NoteBusiness.ChangeStatusAsync(ContextGuid, this.system, this.Note.Guid, NoteStatus.Deleted));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The button stays disabled on every path, including a declined confirmation.
                btnDelete.Enabled = false;
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else if (!declined)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Both reminder options share this handler; the time panel is usable only while the dated
        /// option is checked.
        /// </summary>
        private void rbtnRemondingOff_CheckedChanged(object sender, EventArgs e) => pnlRemind.Enabled = rbtnRemindingDate.Checked;

        /// <summary>
        /// Saves the note, then prints it either to a preview or straight to the printer, as the
        /// current cashier's print settings choose. On success it closes with OK.
        /// </summary>
        private async void btnPrint_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Saving first makes the report find the note by Note.Guid. A save error stops the
                // print and is shown in the finally block.
                res.AddReturnedValue(await SaveAsync());
                if (res.HasError) return;

                var cs = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                bool print2Prev = cs.Settings.Print.ShowPreview;
                var enPrintType = cs.Settings.Print.PrinterType;

                var gen = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.Note, enPrintType);
                gen.SanadGuid = this.Note.Guid;

                if (print2Prev)
                    await gen.PrintPreviewAsync(this, true);
                else
                    await gen.Print2PrinterAsync(this, true);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Saves and closes with OK. If the button is disabled or hidden nothing is saved, yet
        /// finally still closes with OK because res holds no error.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (btnOk.Enabled && btnOk.Visible)
                {
                    res.AddReturnedValue(await SaveAsync());
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Source for the current group load. Each group pick replaces it and Dispose cancels it;
        /// the picker cancels the previous source so an older load stops at its next check.
        /// </summary>
        private CancellationTokenSource _loadGroupToken;

        /// <summary>
        /// Opens the group manager. On OK with a selection, it stores that group in the note and
        /// reloads the list so the group appears and gets selected.
        /// </summary>
        private async void btnGroupSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new frmNoteGroupMain(ContextGuid);
                if (await frm.ShowAsync(this) != DialogResult.OK || frm.Current == null) return;
                this.Note.GroupGuid = frm.Current.Guid;

                _loadGroupToken?.Cancel();
                _loadGroupToken = new CancellationTokenSource(60000);
                var token = _loadGroupToken.Token;
                Task.Run(() => LoadGroupsAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Each box sets the other to its opposite, so checking one clears the other and clearing
        /// one checks the other.
        /// </summary>
        private void chbUsers_OnCheckedChanged(object sender, EventArgs e) => chbMySelf.Checked = !chbUsers.Checked;

        private void chbMySelf_OnCheckedChanged(object sender, EventArgs e) => chbUsers.Checked = !chbMySelf.Checked;

        /// <summary>
        /// Lets the user pick a stored description for the title; a cancelled pick or empty text
        /// leaves the title unchanged. MaxLength limits only typing, so a longer picked text is
        /// kept whole and saved.
        /// </summary>
        private async void btnTitleSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new frmDescMainNew(ContextGuid, DescSection.BaseNote);
                if (await frm.ShowAsync(this) != DialogResult.OK || string.IsNullOrEmpty(frm.SelectedDescription))
                    return;
                this.txtTitle.Text = frm.SelectedDescription;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Controls created in InitializeComponent. The components container owns the two binding
        /// sources and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private UcGroupBox ucGroupBox1;
        internal Label Label23;
        internal TextBox txtDescription;
        internal Label Label12;
        internal TextBox txtTitle;
        internal BindingSource GroupBindingSource;
        internal Label lblBankTitle;
        internal CustomeComboBox cmbCashier;
        internal CustomeComboBox cmbGroup;
        internal Label label1;
        internal Label label3;
        private Panel pnlRemind;
        internal NumericUpDown txtHour;
        internal Label Label22;
        internal NumericUpDown txtMinute;
        private DateBoxFa txtDate;
        private UcButtons btnOk;
        private UcButtons btnCancel;
        private UcButtons btnPrint;
        private UcButtons btnDelete;
        internal BindingSource CashierBindingSource;
        internal Panel panel19;
        internal RadioButton rbtnRemondingOff;
        internal RadioButton rbtnRemindingDate;
        internal Panel panel1;
        internal RadioButton rbtnNormal;
        internal RadioButton rbtnImportant;
        internal RadioButton rbtnEssential;
        internal Panel panel2;
        private UcCheckBox chbMySelf;
        private UcCheckBox chbCustomers;
        private UcCheckBox chbUsers;
        private UcCheckList ucCheckList1;
        private UcButtons btnGroupSearch;
        private UcButtons btnTitleSearch;

        /// <summary>
        /// Creates and lays out the controls and wires their events. The binding sources start with
        /// an element type, so the combos can bind Name for display and Guid as value before any
        /// data arrives. The reminder panel starts disabled, the hour and minute boxes are capped
        /// at 23 and 59, and the Enter, Leave and KeyDown handlers are shared across several
        /// inputs.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(frmNoteNew));
            ucGroupBox1 = new UcGroupBox();
            Label23 = new Label();
            txtDescription = new TextBox();
            Label12 = new Label();
            txtTitle = new TextBox();
            lblBankTitle = new Label();
            cmbCashier = new CustomeComboBox();
            CashierBindingSource = new BindingSource(components);
            cmbGroup = new CustomeComboBox();
            GroupBindingSource = new BindingSource(components);
            label1 = new Label();
            label3 = new Label();
            pnlRemind = new Panel();
            txtDate = new DateBoxFa();
            txtHour = new NumericUpDown();
            Label22 = new Label();
            txtMinute = new NumericUpDown();
            btnOk = new UcButtons();
            btnCancel = new UcButtons();
            btnPrint = new UcButtons();
            btnDelete = new UcButtons();
            panel19 = new Panel();
            rbtnRemondingOff = new RadioButton();
            rbtnRemindingDate = new RadioButton();
            panel1 = new Panel();
            rbtnNormal = new RadioButton();
            rbtnEssential = new RadioButton();
            rbtnImportant = new RadioButton();
            panel2 = new Panel();
            chbMySelf = new UcCheckBox();
            chbCustomers = new UcCheckBox();
            chbUsers = new UcCheckBox();
            ucCheckList1 = new UcCheckList();
            btnGroupSearch = new UcButtons();
            btnTitleSearch = new UcButtons();
            ((ISupportInitialize)CashierBindingSource).BeginInit();
            ((ISupportInitialize)GroupBindingSource).BeginInit();
            pnlRemind.SuspendLayout();
            ((ISupportInitialize)txtHour).BeginInit();
            ((ISupportInitialize)txtMinute).BeginInit();
            panel19.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = Color.Transparent;
            ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ucGroupBox1.Dock = DockStyle.Fill;
            ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox1.HeadHeight = 40;
            ucGroupBox1.IsShowHeader = false;
            ucGroupBox1.Location = new Point(0, 0);
            ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = RightToLeft.Yes;
            ucGroupBox1.Size = new Size(784, 427);
            ucGroupBox1.TabIndex = 9;
            ucGroupBox1.Title = "        عنوان";
            // 
            // Label23
            // 
            Label23.AutoSize = true;
            Label23.BackColor = Color.FromArgb(249, 250, 255);
            Label23.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Label23.ForeColor = Color.FromArgb(98, 116, 125);
            Label23.ImeMode = ImeMode.NoControl;
            Label23.Location = new Point(726, 48);
            Label23.Name = "Label23";
            Label23.Size = new Size(45, 20);
            Label23.TabIndex = 55;
            Label23.Text = "[شرح]:";
            Label23.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            txtDescription.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtDescription.ForeColor = Color.FromArgb(98, 116, 125);
            txtDescription.Location = new Point(402, 45);
            txtDescription.MaxLength = 32700;
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.ScrollBars = ScrollBars.Vertical;
            txtDescription.Size = new Size(291, 123);
            txtDescription.TabIndex = 1;
            txtDescription.Enter += new EventHandler(txtDescription_Enter);
            txtDescription.KeyDown += new KeyEventHandler(txtMinFrom_KeyDown);
            txtDescription.Leave += new EventHandler(txtDescription_Leave);
            // 
            // Label12
            // 
            Label12.AutoSize = true;
            Label12.BackColor = Color.FromArgb(249, 250, 255);
            Label12.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Label12.ForeColor = Color.FromArgb(98, 116, 125);
            Label12.ImeMode = ImeMode.NoControl;
            Label12.Location = new Point(720, 15);
            Label12.Name = "Label12";
            Label12.Size = new Size(51, 20);
            Label12.TabIndex = 185;
            Label12.Text = "[عنوان]:";
            Label12.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtTitle
            // 
            txtTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtTitle.ForeColor = Color.FromArgb(98, 116, 125);
            txtTitle.Location = new Point(438, 12);
            txtTitle.MaxLength = 25;
            txtTitle.Name = "txtTitle";
            txtTitle.Size = new Size(255, 27);
            txtTitle.TabIndex = 0;
            txtTitle.Enter += new EventHandler(txtDescription_Enter);
            txtTitle.KeyDown += new KeyEventHandler(txtMinFrom_KeyDown);
            txtTitle.Leave += new EventHandler(txtDescription_Leave);
            // 
            // lblBankTitle
            // 
            lblBankTitle.AutoSize = true;
            lblBankTitle.BackColor = Color.FromArgb(249, 250, 255);
            lblBankTitle.Cursor = Cursors.Hand;
            lblBankTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            lblBankTitle.ForeColor = Color.FromArgb(98, 116, 125);
            lblBankTitle.ImeMode = ImeMode.NoControl;
            lblBankTitle.Location = new Point(698, 211);
            lblBankTitle.Name = "lblBankTitle";
            lblBankTitle.Size = new Size(73, 20);
            lblBankTitle.TabIndex = 187;
            lblBankTitle.Text = "[صادرکننده]:";
            lblBankTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cmbCashier
            // 
            cmbCashier.Cursor = Cursors.Hand;
            cmbCashier.DataSource = CashierBindingSource;
            cmbCashier.DisplayMember = "Name";
            cmbCashier.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbCashier.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            cmbCashier.ForeColor = Color.FromArgb(98, 116, 125);
            cmbCashier.FormattingEnabled = true;
            cmbCashier.Location = new Point(402, 208);
            cmbCashier.Name = "cmbCashier";
            cmbCashier.Size = new Size(291, 28);
            cmbCashier.TabIndex = 3;
            cmbCashier.ValueMember = "Guid";
            cmbCashier.KeyDown += new KeyEventHandler(txtMinFrom_KeyDown);
            // 
            // CashierBindingSource
            // 
            CashierBindingSource.DataSource = typeof(CashierBusiness);
            // 
            // cmbGroup
            // 
            cmbGroup.Cursor = Cursors.Hand;
            cmbGroup.DataSource = GroupBindingSource;
            cmbGroup.DisplayMember = "Name";
            cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGroup.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            cmbGroup.ForeColor = Color.FromArgb(98, 116, 125);
            cmbGroup.FormattingEnabled = true;
            cmbGroup.Location = new Point(438, 174);
            cmbGroup.Name = "cmbGroup";
            cmbGroup.Size = new Size(255, 28);
            cmbGroup.TabIndex = 2;
            cmbGroup.ValueMember = "Guid";
            cmbGroup.KeyDown += new KeyEventHandler(txtMinFrom_KeyDown);
            // 
            // GroupBindingSource
            // 
            GroupBindingSource.DataSource = typeof(NoteGroupBusiness);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = Color.FromArgb(249, 250, 255);
            label1.Cursor = Cursors.Hand;
            label1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            label1.ForeColor = Color.FromArgb(98, 116, 125);
            label1.ImeMode = ImeMode.NoControl;
            label1.Location = new Point(725, 178);
            label1.Name = "label1";
            label1.Size = new Size(45, 20);
            label1.TabIndex = 187;
            label1.Text = "[گروه]:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = Color.FromArgb(249, 250, 255);
            label3.Cursor = Cursors.Hand;
            label3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            label3.ForeColor = Color.FromArgb(98, 116, 125);
            label3.ImeMode = ImeMode.NoControl;
            label3.Location = new Point(323, 15);
            label3.Name = "label3";
            label3.Size = new Size(57, 20);
            label3.TabIndex = 187;
            label3.Text = "[اولویت]:";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pnlRemind
            // 
            pnlRemind.BackColor = Color.FromArgb(249, 250, 255);
            pnlRemind.Controls.Add(txtDate);
            pnlRemind.Controls.Add(txtHour);
            pnlRemind.Controls.Add(Label22);
            pnlRemind.Controls.Add(txtMinute);
            pnlRemind.Enabled = false;
            pnlRemind.Location = new Point(11, 33);
            pnlRemind.Name = "pnlRemind";
            pnlRemind.Size = new Size(246, 43);
            pnlRemind.TabIndex = 4;
            // 
            // txtDate
            // 
            txtDate.AllowNull = false;
            txtDate.BackColor = Color.White;
            txtDate.BackcolorTooltip = Color.Red;
            txtDate.Border.CornerType = eCornerType.Square;
            txtDate.DisabledBackColor = Color.White;
            txtDate.EnterToTab = true;
            txtDate.EscToClose = true;
            txtDate.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Normal;
            txtDate.FocusBackColor = Color.FromArgb(210, 221, 251);
            txtDate.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            txtDate.FocusForeColor = Color.Blue;
            txtDate.FocusTextSelect = true;
            txtDate.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtDate.ForeColor = Color.Black;
            txtDate.Location = new Point(6, 10);
            txtDate.MessageEmptyShowDialog = false;
            txtDate.MessegeEmpty = "";
            txtDate.MessegeEmptyInFormRight = true;
            txtDate.MessegeEmptyShowInForm = false;
            txtDate.MiladiDate = new DateTime(2025, 4, 13, 19, 17, 44, 192);
            txtDate.Name = "txtDate";
            txtDate.RightToLeft = RightToLeft.No;
            txtDate.ShowNameOfDayOnToolTip = true;
            txtDate.ShowToolTipText = true;
            txtDate.Size = new Size(118, 26);
            txtDate.TabIndex = 0;
            txtDate.Text = "4/13/2025 ";
            txtDate.TextAlign = HorizontalAlignment.Center;
            txtDate.TootTipDelay = 500;
            // 
            // txtHour
            // 
            txtHour.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtHour.ForeColor = Color.FromArgb(98, 116, 125);
            txtHour.Location = new Point(135, 9);
            txtHour.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            txtHour.Name = "txtHour";
            txtHour.Size = new Size(45, 27);
            txtHour.TabIndex = 1;
            txtHour.Value = new decimal(new int[] { 23, 0, 0, 0 });
            txtHour.Enter += new EventHandler(txtDescription_Enter);
            txtHour.KeyDown += new KeyEventHandler(txtMinFrom_KeyDown);
            txtHour.Leave += new EventHandler(txtDescription_Leave);
            // 
            // Label22
            // 
            Label22.BackColor = Color.FromArgb(249, 250, 255);
            Label22.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Label22.ForeColor = Color.FromArgb(98, 116, 125);
            Label22.Location = new Point(182, 9);
            Label22.Name = "Label22";
            Label22.Size = new Size(10, 29);
            Label22.TabIndex = 50;
            Label22.Text = ":";
            Label22.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMinute
            // 
            txtMinute.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            txtMinute.ForeColor = Color.FromArgb(98, 116, 125);
            txtMinute.Location = new Point(194, 9);
            txtMinute.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            txtMinute.Name = "txtMinute";
            txtMinute.Size = new Size(45, 27);
            txtMinute.TabIndex = 2;
            txtMinute.Value = new decimal(new int[] { 59, 0, 0, 0 });
            txtMinute.Enter += new EventHandler(txtDescription_Enter);
            txtMinute.KeyDown += new KeyEventHandler(txtMinFrom_KeyDown);
            txtMinute.Leave += new EventHandler(txtDescription_Leave);
            // 
            // btnOk
            // 
            btnOk.BackColor = Color.FromArgb(249, 250, 255);
            btnOk.CornerType = EnButtonCornerType.Normal;
            btnOk.Cursor = Cursors.Hand;
            btnOk.DisplayText = "[تایید](F5)";
            btnOk.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnOk.IsShowMoreDetails = false;
            btnOk.Location = new Point(13, 328);
            btnOk.Margin = new Padding(4, 5, 4, 5);
            btnOk.Name = "btnOk";
            btnOk.RightToLeft = RightToLeft.Yes;
            btnOk.Size = new Size(369, 30);
            btnOk.TabIndex = 5;
            btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnOk.Type = EnButtonType.Primary;
            btnOk.OnClick += new UcButtons.OnClickEventHandler(btnOk_OnClick);
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(249, 250, 255);
            btnCancel.CornerType = EnButtonCornerType.Normal;
            btnCancel.Cursor = Cursors.Hand;
            btnCancel.DisplayText = "[انصراف](Esc)";
            btnCancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnCancel.IsShowMoreDetails = false;
            btnCancel.Location = new Point(13, 391);
            btnCancel.Margin = new Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.RightToLeft = RightToLeft.Yes;
            btnCancel.Size = new Size(369, 30);
            btnCancel.TabIndex = 8;
            btnCancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnCancel.Type = EnButtonType.Default;
            btnCancel.OnClick += new UcButtons.OnClickEventHandler(btnCancel_OnClick);
            // 
            // btnPrint
            // 
            btnPrint.BackColor = Color.FromArgb(249, 250, 255);
            btnPrint.CornerType = EnButtonCornerType.Normal;
            btnPrint.Cursor = Cursors.Hand;
            btnPrint.DisplayText = "[ذخیره و چاپ]";
            btnPrint.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnPrint.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnPrint.IsShowMoreDetails = false;
            btnPrint.Location = new Point(205, 359);
            btnPrint.Margin = new Padding(4, 5, 4, 5);
            btnPrint.Name = "btnPrint";
            btnPrint.RightToLeft = RightToLeft.Yes;
            btnPrint.Size = new Size(177, 30);
            btnPrint.TabIndex = 6;
            btnPrint.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnPrint.Type = EnButtonType.Default;
            btnPrint.OnClick += new UcButtons.OnClickEventHandler(btnPrint_OnClick);
            // 
            // btnDelete
            // 
            btnDelete.BackColor = Color.FromArgb(249, 250, 255);
            btnDelete.CornerType = EnButtonCornerType.Normal;
            btnDelete.Cursor = Cursors.Hand;
            btnDelete.DisplayText = "[ابطال]";
            btnDelete.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnDelete.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnDelete.IsShowMoreDetails = false;
            btnDelete.Location = new Point(13, 359);
            btnDelete.Margin = new Padding(4, 5, 4, 5);
            btnDelete.Name = "btnDelete";
            btnDelete.RightToLeft = RightToLeft.Yes;
            btnDelete.Size = new Size(173, 30);
            btnDelete.TabIndex = 7;
            btnDelete.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnDelete.Type = EnButtonType.Default;
            btnDelete.OnClick += new UcButtons.OnClickEventHandler(btnDelete_OnClick);
            // 
            // panel19
            // 
            panel19.BackColor = Color.FromArgb(249, 250, 255);
            panel19.Controls.Add(rbtnRemondingOff);
            panel19.Controls.Add(rbtnRemindingDate);
            panel19.Controls.Add(pnlRemind);
            panel19.Location = new Point(402, 238);
            panel19.Name = "panel19";
            panel19.Size = new Size(376, 86);
            panel19.TabIndex = 1077;
            // 
            // rbtnRemondingOff
            // 
            rbtnRemondingOff.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbtnRemondingOff.AutoSize = true;
            rbtnRemondingOff.Cursor = Cursors.Hand;
            rbtnRemondingOff.Font = new Font("B Yekan", 9.75F);
            rbtnRemondingOff.ForeColor = Color.FromArgb(98, 116, 125);
            rbtnRemondingOff.Location = new Point(263, 8);
            rbtnRemondingOff.Name = "rbtnRemondingOff";
            rbtnRemondingOff.Size = new Size(102, 24);
            rbtnRemondingOff.TabIndex = 1063;
            rbtnRemondingOff.Text = "[بدون یادآوری]";
            rbtnRemondingOff.UseVisualStyleBackColor = true;
            rbtnRemondingOff.CheckedChanged += new EventHandler(rbtnRemondingOff_CheckedChanged);
            // 
            // rbtnRemindingDate
            // 
            rbtnRemindingDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbtnRemindingDate.AutoSize = true;
            rbtnRemindingDate.Cursor = Cursors.Hand;
            rbtnRemindingDate.Font = new Font("B Yekan", 9.75F);
            rbtnRemindingDate.ForeColor = Color.FromArgb(98, 116, 125);
            rbtnRemindingDate.Location = new Point(263, 43);
            rbtnRemindingDate.Name = "rbtnRemindingDate";
            rbtnRemindingDate.Size = new Size(102, 24);
            rbtnRemindingDate.TabIndex = 1060;
            rbtnRemindingDate.Text = "[تاریخ و ساعت]";
            rbtnRemindingDate.UseVisualStyleBackColor = true;
            rbtnRemindingDate.CheckedChanged += new EventHandler(rbtnRemondingOff_CheckedChanged);
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(249, 250, 255);
            panel1.Controls.Add(rbtnNormal);
            panel1.Controls.Add(rbtnEssential);
            panel1.Controls.Add(rbtnImportant);
            panel1.Location = new Point(12, 10);
            panel1.Name = "panel1";
            panel1.Size = new Size(278, 31);
            panel1.TabIndex = 1077;
            // 
            // rbtnNormal
            // 
            rbtnNormal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbtnNormal.AutoSize = true;
            rbtnNormal.Cursor = Cursors.Hand;
            rbtnNormal.Font = new Font("B Yekan", 9.75F);
            rbtnNormal.ForeColor = Color.FromArgb(98, 116, 125);
            rbtnNormal.Location = new Point(215, 3);
            rbtnNormal.Name = "rbtnNormal";
            rbtnNormal.Size = new Size(60, 24);
            rbtnNormal.TabIndex = 1063;
            rbtnNormal.Text = "[عادی]";
            rbtnNormal.UseVisualStyleBackColor = true;
            // 
            // rbtnEssential
            // 
            rbtnEssential.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbtnEssential.AutoSize = true;
            rbtnEssential.Cursor = Cursors.Hand;
            rbtnEssential.Font = new Font("B Yekan", 9.75F);
            rbtnEssential.ForeColor = Color.FromArgb(98, 116, 125);
            rbtnEssential.Location = new Point(58, 4);
            rbtnEssential.Name = "rbtnEssential";
            rbtnEssential.Size = new Size(73, 24);
            rbtnEssential.TabIndex = 1060;
            rbtnEssential.Text = "[ضروری]";
            rbtnEssential.UseVisualStyleBackColor = true;
            // 
            // rbtnImportant
            // 
            rbtnImportant.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rbtnImportant.AutoSize = true;
            rbtnImportant.Cursor = Cursors.Hand;
            rbtnImportant.Font = new Font("B Yekan", 9.75F);
            rbtnImportant.ForeColor = Color.FromArgb(98, 116, 125);
            rbtnImportant.Location = new Point(142, 4);
            rbtnImportant.Name = "rbtnImportant";
            rbtnImportant.Size = new Size(55, 24);
            rbtnImportant.TabIndex = 1060;
            rbtnImportant.Text = "[مهم]";
            rbtnImportant.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            panel2.BackColor = Color.FromArgb(249, 250, 255);
            panel2.Controls.Add(chbMySelf);
            panel2.Controls.Add(chbCustomers);
            panel2.Controls.Add(chbUsers);
            panel2.Location = new Point(402, 327);
            panel2.Name = "panel2";
            panel2.Size = new Size(376, 96);
            panel2.TabIndex = 1077;
            // 
            // chbMySelf
            // 
            chbMySelf.BackColor = Color.Transparent;
            chbMySelf.Checked = false;
            chbMySelf.Color = Color.Empty;
            chbMySelf.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            chbMySelf.Location = new Point(17, 62);
            chbMySelf.Margin = new Padding(4, 5, 4, 5);
            chbMySelf.Name = "chbMySelf";
            chbMySelf.RightToLeft = RightToLeft.Yes;
            chbMySelf.Size = new Size(347, 29);
            chbMySelf.TabIndex = 1064;
            chbMySelf.Title = "[قابل نمایش فقط برای خودم]";
            chbMySelf.TitleColor = Color.FromArgb(106, 123, 132);
            chbMySelf.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            chbMySelf.OnCheckedChanged += new EventHandler(chbMySelf_OnCheckedChanged);
            // 
            // chbCustomers
            // 
            chbCustomers.BackColor = Color.Transparent;
            chbCustomers.Checked = false;
            chbCustomers.Color = Color.Empty;
            chbCustomers.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            chbCustomers.Location = new Point(11, 32);
            chbCustomers.Margin = new Padding(4, 5, 4, 5);
            chbCustomers.Name = "chbCustomers";
            chbCustomers.RightToLeft = RightToLeft.Yes;
            chbCustomers.Size = new Size(353, 29);
            chbCustomers.TabIndex = 1064;
            chbCustomers.Title = "[قابل نمایش در چاپ ها جهت اطلاع رسانی به مشتریان]";
            chbCustomers.TitleColor = Color.FromArgb(106, 123, 132);
            chbCustomers.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            // 
            // chbUsers
            // 
            chbUsers.BackColor = Color.Transparent;
            chbUsers.Checked = false;
            chbUsers.Color = Color.Empty;
            chbUsers.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            chbUsers.Location = new Point(11, 2);
            chbUsers.Margin = new Padding(4, 5, 4, 5);
            chbUsers.Name = "chbUsers";
            chbUsers.RightToLeft = RightToLeft.Yes;
            chbUsers.Size = new Size(354, 29);
            chbUsers.TabIndex = 1064;
            chbUsers.Title = "[نمایش به کلیه کاربران سیستم]";
            chbUsers.TitleColor = Color.FromArgb(106, 123, 132);
            chbUsers.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            chbUsers.OnCheckedChanged += new EventHandler(chbUsers_OnCheckedChanged);
            // 
            // ucCheckList1
            // 
            ucCheckList1.BackColor = Color.FromArgb(249, 250, 255);
            ucCheckList1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucCheckList1.Location = new Point(12, 49);
            ucCheckList1.Margin = new Padding(4, 5, 4, 5);
            ucCheckList1.Name = "ucCheckList1";
            ucCheckList1.RightToLeft = RightToLeft.Yes;
            ucCheckList1.Size = new Size(370, 275);
            ucCheckList1.TabIndex = 1078;
            // 
            // btnGroupSearch
            // 
            btnGroupSearch.BackColor = Color.FromArgb(249, 250, 255);
            btnGroupSearch.CornerType = EnButtonCornerType.Rounded;
            btnGroupSearch.Cursor = Cursors.Hand;
            btnGroupSearch.DisplayText = "...";
            btnGroupSearch.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnGroupSearch.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnGroupSearch.IsShowMoreDetails = true;
            btnGroupSearch.Location = new Point(402, 174);
            btnGroupSearch.Margin = new Padding(4, 5, 4, 5);
            btnGroupSearch.Name = "btnGroupSearch";
            btnGroupSearch.RightToLeft = RightToLeft.Yes;
            btnGroupSearch.Size = new Size(32, 28);
            btnGroupSearch.TabIndex = 6;
            btnGroupSearch.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnGroupSearch.Type = EnButtonType.Default;
            btnGroupSearch.OnClick += new UcButtons.OnClickEventHandler(btnGroupSearch_OnClick);
            // 
            // btnTitleSearch
            // 
            btnTitleSearch.BackColor = Color.FromArgb(249, 250, 255);
            btnTitleSearch.CornerType = EnButtonCornerType.Rounded;
            btnTitleSearch.Cursor = Cursors.Hand;
            btnTitleSearch.DisplayText = "...";
            btnTitleSearch.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnTitleSearch.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnTitleSearch.IsShowMoreDetails = true;
            btnTitleSearch.Location = new Point(402, 12);
            btnTitleSearch.Margin = new Padding(4, 5, 4, 5);
            btnTitleSearch.Name = "btnTitleSearch";
            btnTitleSearch.RightToLeft = RightToLeft.Yes;
            btnTitleSearch.Size = new Size(32, 27);
            btnTitleSearch.TabIndex = 6;
            btnTitleSearch.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnTitleSearch.Type = EnButtonType.Default;
            btnTitleSearch.OnClick += new UcButtons.OnClickEventHandler(btnTitleSearch_OnClick);
            // 
            // frmNoteNew
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 427);
            Controls.Add(ucCheckList1);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(panel19);
            Controls.Add(btnTitleSearch);
            Controls.Add(btnGroupSearch);
            Controls.Add(btnPrint);
            Controls.Add(btnDelete);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            Controls.Add(label1);
            Controls.Add(label3);
            Controls.Add(lblBankTitle);
            Controls.Add(cmbGroup);
            Controls.Add(cmbCashier);
            Controls.Add(Label12);
            Controls.Add(txtTitle);
            Controls.Add(Label23);
            Controls.Add(txtDescription);
            Controls.Add(ucGroupBox1);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmNoteNew";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[مدیریت یادداشت]";
            FormClosed += new FormClosedEventHandler(frmNoteNew_FormClosed);
            KeyDown += new KeyEventHandler(frmNoteNew_KeyDown);
            ((ISupportInitialize)CashierBindingSource).EndInit();
            ((ISupportInitialize)GroupBindingSource).EndInit();
            pnlRemind.ResumeLayout(false);
            ((ISupportInitialize)txtHour).EndInit();
            ((ISupportInitialize)txtMinute).EndInit();
            panel19.ResumeLayout(false);
            panel19.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
