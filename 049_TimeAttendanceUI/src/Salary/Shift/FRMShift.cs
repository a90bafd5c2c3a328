/*
 * Edits one shift, a header (code, name, description, a holiday flag) plus a list of ShiftDet
 * detail rows shown in the grid. The constructor picks one of three modes: new (Id <= 0),
 * read-only, or edit, where the details load asynchronously behind a Waiter. Add, edit, delete and
 * split change only the in-memory _clsShift.LstShiftDet and then rebind shiftDetBindingSource.
 * Nothing is written until Accept, which validates, deletes the stored details for the shift id,
 * then saves. SelectedShiftDet, kept current by the binding source, is the row that edit and split
 * act on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendance.ValidatorAttribute.Salary.DALNENORShift;

namespace TimeAttendanceUI.Salary.Shift
{
    public partial class FrmShift : BaseForm
    {
        /// <summary>
        /// The shift being edited, passed in by the caller and changed in place by GetData and the
        /// detail buttons.
        /// </summary>
        private readonly Shifts _clsShift;
        private Font _font;
        private bool _isDisposed;
        /// <summary>
        /// Cancels an in-flight detail load or save. The constructor and Accept each replace it,
        /// and Dispose cancels it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Set to true before the edit-mode load starts and cleared only after the load succeeds.
        /// If GetAllAsync throws, the flag stays true and Accept returns without doing anything.
        /// </summary>
        private bool _detailsNotLoaded;

        /// <summary>
        /// Turns true as soon as this class's Dispose starts, before base.Dispose has run.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// The binding source's current item, or null when the grid is empty. Edit and split return
        /// early when it is null.
        /// </summary>
        public ShiftDet SelectedShiftDet { get; private set; }

        /// <summary>
        /// Runs only once because of the _isDisposed guard. It cancels any pending load so the
        /// continuation that calls FillForm is not left waiting on a form being torn down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        /// <summary>
        /// Adds each caption translation only if its key is missing, so calling it again adds no
        /// duplicates. It runs on a thread-pool thread from the constructor.
        /// </summary>
        private void SetTrDictionary()
        {
            try
            {
                if (trDictionary == null) trDictionary = new Dictionary<string, string>();

                if (!trDictionary.TryGetValue("[افزودن شیفت جدید]", out _))
                    trDictionary.Add("[افزودن شیفت جدید]", PacketParser.Utilities.GetTranslate("[افزودن شیفت جدید]"));
                if (!trDictionary.TryGetValue("[شیفت]", out _))
                    trDictionary.Add("[شیفت]", PacketParser.Utilities.GetTranslate("[شیفت]"));
                if (!trDictionary.TryGetValue("[ویرایش شیفت]", out _))
                    trDictionary.Add("[ویرایش شیفت]", PacketParser.Utilities.GetTranslate("[ویرایش شیفت]"));
                if (!trDictionary.TryGetValue("[مشاهده لاگ عملکرد کاربران ( فقط خواندنی ) اطلاعات شیفت]", out _))
                    trDictionary.Add("[مشاهده لاگ عملکرد کاربران ( فقط خواندنی ) اطلاعات شیفت]",
                        PacketParser.Utilities.GetTranslate("[مشاهده لاگ عملکرد کاربران ( فقط خواندنی ) اطلاعات شیفت]"));
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();

        /// <summary>
        /// A null shift throws before anything else runs. Any other failure during setup is logged
        /// and the form still opens.
        /// </summary>
        public FrmShift(string contextGuid, Shifts shift, Font font, bool isReadOnly) : base(contextGuid)
        {
            if (shift == null)
                throw new NullReferenceException("please fill shift before call this form");

            try
            {
                _font = font;
                // Starts filling translations in the background, alongside InitializeComponent.
                // The TryGetValue lookups below use a translation only if it is already present;
                // otherwise the literal text stays.
                Task.Run(SetTrDictionary);
                this.InitializeComponent();
                DGrid.Font = font;
                _clsShift = shift;
                numCodeShift.Focus();
                // In new mode this shows the code the caller put on the shift, and that code is
                // then appended to the default name. For example, code 7 gives the default name
                // followed by 7.
                numCodeShift.Text = _clsShift.Code.ToString();
                TXTDes.Text = shift.Description;
                TxtName.Text = shift.Name;
                if (shift.Id <= 0)
                {
                    TxtName.Text = @"شیفت" + numCodeShift.Text;
                    if(trDictionary.TryGetValue("[شیفت]", out var translateName))
                        TxtName.Text = translateName + numCodeShift.Text;

                    this.Text = @"افزودن شیفت جدید";
                    if(trDictionary.TryGetValue("[افزودن شیفت جدید]", out var translateNewShiftName))
                        this.Text = translateNewShiftName;
                }
                else
                if (isReadOnly)
                {
                    BtnAccept.Enabled = false;
                    // Read-only mode does not load from the store. It fills the grid from whatever
                    // LstShiftDet the caller already put on the shift, and the disabled Accept
                    // button blocks saving.
                    FillForm();

                    this.Text = @"مشاهده لاگ عملکرد کاربران ( فقط خواندنی ) اطلاعات شیفت";
                    if (trDictionary.TryGetValue("[مشاهده لاگ عملکرد کاربران ( فقط خواندنی ) اطلاعات شیفت]",
                        out string translateCaption)) this.Text = translateCaption;
                }
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource();
                    var token = _loadDataToken.Token;
                    _detailsNotLoaded = true;
                    // The Waiter is given the running load task. The form relies on
                    // _detailsNotLoaded, not on the Waiter, to stop Accept before the details
                    // arrive.
                    _ = new Waiter("بارگذاری داده", this, LoadListShiftDetAsync(token));

                    this.Text = @"ویرایش شیفت";
                    if (trDictionary.TryGetValue("[ویرایش شیفت]",
                        out string translateCaption)) this.Text = translateCaption;
                }



            }
            catch (Exception e) {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Replaces the shift's detail list with the stored rows for its Id. It then clears the
        /// loading flag and refreshes every control through FillForm.
        /// </summary>
        private async Task LoadListShiftDetAsync(CancellationToken token)
        {
            try
            {
                var list = await ShiftDet.GetAllAsync(ContextGuid, _clsShift.Id, token);
                _clsShift.LstShiftDet = list;
                _detailsNotLoaded = false;
                FillForm();

            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        private void FillForm()
        {
            try
            {
                TxtName.Text = _clsShift.Name;
                numCodeShift.Text = _clsShift.Code;
                TXTDes.Text = _clsShift.Description;
                ChbSTTatili.Checked = _clsShift.StTatili;

                // Binds a sortable copy of the list. Grid sorting therefore reorders that copy and
                // leaves LstShiftDet in its own order.
                shiftDetBindingSource.DataSource = _clsShift.LstShiftDet.ToSortableBindingList();

            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Copies the header controls back into _clsShift, trimming and passing each text through
        /// FixString. It leaves the detail list untouched.
        /// </summary>
        private void GetData()
        {
            try
            {
                _clsShift.Name = TxtName.Text.Trim().FixString();
                _clsShift.Code = numCodeShift.Text.Trim().FixString();
                _clsShift.Description = TXTDes.Text.Trim().FixString();
                _clsShift.StTatili = ChbSTTatili.Checked;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Does nothing while the button is disabled or hidden, or while edit-mode details are
        /// still loading. This also covers F5, which calls PerformClick.
        /// </summary>
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnAccept.Enabled || !BtnAccept.Visible || _detailsNotLoaded)
                    return;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                this.GetData();

                // The validator's result picks the outcome. Cancel closes the form with Cancel.
                // Ignore or Yes saves. Any other result, such as No, leaves the form open for
                // correction.
                var result = await ShiftsCheckValidation.CheckValidationAsync(ContextGuid, _clsShift, true, token);
                if (result != DialogResult.Cancel)
                {
                    if (result == DialogResult.Ignore || result == DialogResult.Yes)
                    {
                        // Stored details for this shift id are deleted before SaveAsync. The
                        // form's DialogResult becomes OK only when SaveAsync returns true.
                        await ShiftDet.DeleteAsync(ContextGuid, _clsShift.Id, token);
                        var res = await _clsShift.SaveAsync(token);
                        DialogResult = (res) ? DialogResult.OK : DialogResult.Cancel;
                        Close();
                    }
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Keyboard shortcuts for the form. Return moves focus to the next control instead of
        /// pressing a default button. F5, Insert and F7 press Accept, Add and Edit.
        /// </summary>
        private void FRMShift_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        e.Handled = true;
                        SelectNextControl(ActiveControl, true, true, true, true);
                        break;

                    case Keys.F5:
                        e.Handled = true;
                        BtnAccept.PerformClick();
                        break;

                    case Keys.Escape:
                        e.Handled = true;
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;

                    case Keys.Insert:
                        e.Handled = true;
                        BtnAddDeTail.PerformClick();
                        break;

                    case Keys.F7:
                        e.Handled = true;
                        BtnEditDetail.PerformClick();
                        break;

                    // Delete only removes rows when the grid has focus, so the Delete key still
                    // edits text in the text boxes.
                    case Keys.Delete:
                        if (DGrid.Focused)
                        {
                            e.Handled = true;
                            BtnDelDetail.PerformClick();
                        }
                        break;

                    case Keys.F12:
                        break;
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            BtnEditDetail.PerformClick();
        }

        private void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    BtnEditDetail.PerformClick();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// The grid is read-only, so ticks in the unbound check column are toggled here in code. A
        /// cell with no value converts to false, so the first click sets it to true.
        /// </summary>
        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0)
                    return;

                if (e.ColumnIndex != DGCheck.Index)
                    return;

                var check = DGrid.CurrentCell as DataGridViewCheckBoxCell;
                if (check != null && Convert.ToBoolean(check.Value) == true)
                    check.Value = false;
                else
                    if (check != null)
                    check.Value = true;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Opens the detail dialog for a new row. The row is rejected if another row already has
        /// the same DateStartM and ShiftCodingId.
        /// </summary>
        private void BtnAddDetail_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmShiftDet(ContextGuid, _font);
                if (frm.ShowDialog() != DialogResult.OK)
                    return;

                if (_clsShift.LstShiftDet
                               .Where(p => p.DateStartM == frm.ClsShiftDet.DateStartM)
                                .Where(p => p.ShiftCodingId == frm.ClsShiftDet.ShiftCodingId)
                                .ToList().Count > 0)

                {
                    Utility.MessageBoxShowError("[تاریخ شروع و نوع تردد دو تا شیفت با یکدیگر نمیتواند برابر باشد]", ContextGuid);
                    return;
                }


                _clsShift.LstShiftDet.Add(frm.ClsShiftDet);
                // Replacing DataSource rebuilds the grid rows, so every tick in the check column
                // is cleared after an add, edit, delete or split.
                shiftDetBindingSource.DataSource = _clsShift.LstShiftDet.ToBindingList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Replaces the selected row with the dialog's result, which is added at the end of the
        /// list.
        /// </summary>
        private void BtnEditDetail_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnEditDetail.Visible || !BtnEditDetail.Enabled || DGrid.CurrentRow == null)
                    return;

                if (SelectedShiftDet == null)
                    return;

                var frm = new FrmShiftDet(ContextGuid, _font, SelectedShiftDet);
                if (frm.ShowDialog() != DialogResult.OK)
                    return;

                _clsShift.LstShiftDet.Remove(SelectedShiftDet);
                _clsShift.LstShiftDet.Add(frm.ClsShiftDet);
                shiftDetBindingSource.DataSource = _clsShift.LstShiftDet.ToBindingList();

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Deletes every ticked row, not the selected row, after a confirmation whose default
        /// button is the second one (No). The rows are removed only from memory; the stored copy
        /// changes on Accept.
        /// </summary>
        private async void BtnDelDetail_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnDelDetail.Visible || !BtnDelDetail.Enabled || DGrid.RowCount <= 0)
                    return;

                var descDeleted = new List<ShiftDet>();
                // Rows whose DataBoundItem is not a ShiftDet are skipped even if ticked.
                for (int i = 0; i < DGrid.RowCount; i++)
                    if (Convert.ToBoolean(((DataGridViewCheckBoxCell)DGrid[DGCheck.Index, i]).Value)
                        && DGrid.Rows[i].DataBoundItem is ShiftDet rowShiftDet)
                        descDeleted.Add(rowShiftDet);
                if (descDeleted.Count <= 0)
                {
                    FMessageBox.Show("هیچ نوع ترددی انتخاب نشده است", "حذف نوع تردد");
                    return;
                }

                if (FMessageBox.Show(PacketParser.Utilities.GetTranslate("[مایل به حذف شیفت (های) انتخاب شده هستید ؟]"), "",
                    FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;

                foreach (var descToDelete in descDeleted)
                    _clsShift.LstShiftDet.Remove(descToDelete);
                shiftDetBindingSource.DataSource = _clsShift.LstShiftDet.ToBindingList();

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Uses the Edit button's visible and enabled state as its own permission check. The
        /// selected row is replaced by the three rows the split dialog returns.
        /// </summary>
        private void btnSplit_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedShiftDet == null)
                    return;

                if (!BtnEditDetail.Visible || !BtnEditDetail.Enabled)
                    return;

                var frm = new FrmShiftSplit(ContextGuid, SelectedShiftDet);
                if (frm.ShowDialog() != DialogResult.OK)
                    return;

                _clsShift.LstShiftDet.Remove(SelectedShiftDet);
                _clsShift.LstShiftDet.Add(frm.ClsShiftDet1);
                _clsShift.LstShiftDet.Add(frm.ClsShiftDet2);
                _clsShift.LstShiftDet.Add(frm.ClsShiftDet3);
                shiftDetBindingSource.DataSource = _clsShift.LstShiftDet.ToBindingList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void shiftDetBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Current is null when the list is empty, and the cast then gives null. That is the
            // case edit and split test for.
            SelectedShiftDet = (ShiftDet)shiftDetBindingSource.Current;
        }
    }
}
