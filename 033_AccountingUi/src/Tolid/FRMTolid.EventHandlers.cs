/*
 * Handles the user's actions on a form that edits one TolidBusiness, held in _cls, across an
 * export grid, a mavad grid and a hazine list. The row buttons and their shortcut keys pick the
 * target from the selected tab: the grids do their own add, edit and delete, and hazine items go
 * through FRMHazine dialogs. After each change RefreshTaraz compares HazineSum plus the mavad
 * total with the export total, and the result decides whether Save is enabled or BTNTadil is
 * shown. Save fills defaults for a new document, validates, may persist and print, then closes
 * with OK. OnFormClosing asks the user before discarding changes.
 */
#region Using Directives

using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using AccountingUi.factor;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using FormCustom.Waiting;
using Microsoft.VisualBasic;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PayamakUi;
using PrintV6.UI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

#endregion

namespace AccountingUi.Tolid
{
    public partial class FRMTolid : FormExtention
    {
        #region Constructors

        /// <summary>
        /// Stores the menu access, the business object and the save mode, and applies the
        /// application font and context to the grids. It then starts mapping _cls into
        /// _originalObject on a thread-pool task that is not awaited, so the constructor returns
        /// without waiting for that mapping.
        /// </summary>
        public FRMTolid(string contextGuid, TolidBusiness cls, IMenuAccess menu, bool isSave = true) :
            base(
                contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                FormExtentions.Initialize(DGHazine, ApllicationSettings.APPSettings.Font);
                DGridExport.Font = ApllicationSettings.APPSettings.Font;
                DGridMavad.Font = ApllicationSettings.APPSettings.Font;
                DGridExport.ContextGuid = contextGuid;
                DGridMavad.ContextGuid = contextGuid;
                _cls = cls;
                _isSave = isSave;
                Task.Run(() => EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidMapper.Instance.MapAsync(ContextGuid, _cls, _originalObject));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the print form without blocking, owned by this form, and then awaits its
        /// DialogResultTask. The caller therefore resumes only after the print window reports a
        /// result, and the window is disposed after that. BTNSave_Click calls this after a save
        /// when _isSave is set.
        /// </summary>
        private async Task PrintAsync()
        {
            try
            {
                if (IsDisposed)
                    return;
                var frm = new FRMPrint(ContextGuid, StiType.Tolid, _cls.Guid, Document.Iraie_K03);
                Utilities.CheckVisibility(this);
                frm.Show(this);
                await frm.DialogResultTask.Task;
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Seeds FRMChangeNumDate with the current Id2, SanadNo and date, and writes the new values
        /// back only when the dialog returns OK. Any other result leaves _cls and the labels
        /// unchanged.
        /// </summary>
        private async Task ChangeNumberOrDateAsync()
        {
            try
            {
                if (IsDisposed)
                    return;
                if (_cls == null)
                    return;
                FRMChangeNumDate frmChangeNumDate = await FRMChangeNumDate.GetFactoryAsync(ContextGuid, _cls.Guid, await _cls.GetId2Async(), _cls.SanadNo,
                    _cls.DateM, Document.Iraie_K03);
                Utilities.CheckVisibility(this);
                if (frmChangeNumDate.ShowDialog(this) != DialogResult.OK)
                    return;
                _cls.SetId2(frmChangeNumDate.Id2);
                _cls.DateM = frmChangeNumDate.GetDateM();
                _cls.SanadNo = frmChangeNumDate.SanadNo;
                // A SanadNo of zero or less is shown as an empty box instead of a number.
                TXTSanadNO.Text = frmChangeNumDate.SanadNo <= 0 ? "" : _cls.SanadNo.ToString();
                // The label is read back from _cls after SetId2, not from the dialog, so it shows
                // what the business object now holds.
                LBLFactorNumber.Text = (await _cls.GetId2Async()).ToString();
                LBLDate.Text = _cls.DateSh;
                IsFormContentsChanged = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Decides the balance with exact decimal equality. Example: HazineSum 200 plus TXTMavad
        /// 800 against TXTExport 1000 is equal, so Save is shown and enabled, BTNTadil is hidden
        /// and the label turns blue. With TXTExport at 950, Save is disabled, BTNTadil appears and
        /// the label turns red. The unbalanced branch does not change BTNSave.Visible.
        /// </summary>
        private void RefreshTaraz()
        {
            try
            {
                if (IsDisposed)
                    return;
                if (_cls.HazineSum + TXTMavad.Value == TXTExport.Value)
                {
                    BTNTadil.Visible = false;
                    BTNSave.Enabled = true;
                    BTNSave.Visible = true;
                    LBLIsEquel.ForeColor = System.Drawing.Color.Blue;
                }
                else
                {
                    BTNSave.Enabled = false;
                    BTNTadil.Visible = true;
                    LBLIsEquel.ForeColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds a new hazine item with a fresh Guid and lets FRMHazine fill it. The item is added
        /// to _cls and the balance rechecked only on OK; on any other result the new item is
        /// dropped.
        /// </summary>
        private async Task AddHazineAsync()
        {
            try
            {
                if (IsDisposed)
                    return;
                DGHazine.Focus();
                var cls = new TolidHazineBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid()
                };
                var cls2 = cls;
                var frmHazine = new FRMHazine(ContextGuid, cls2, Access);
                Utilities.CheckVisibility(this);
                if (frmHazine.ShowDialog(this) != DialogResult.OK)
                    return;
                await _cls.AddHazineAsync(cls2, system);
                RefreshTaraz();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Passes the selected hazine item itself to FRMHazine and, on OK, hands it to
        /// _cls.AddHazineAsync. This method does not refresh the balance; BTNEditCurrentRow_Click
        /// does that after it returns.
        /// </summary>
        private async Task EditHazineAsync()
        {
            try
            {
                if (IsDisposed)
                    return;
                DGHazine.Focus();
                if (CurrentHazine == null)
                    return;
                var cls = CurrentHazine;
                var frmHazine = new FRMHazine(ContextGuid, cls, Access);
                Utilities.CheckVisibility(this);
                if (frmHazine.ShowDialog(this) != DialogResult.OK)
                    return;
                await _cls.AddHazineAsync(cls, system);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task DeleteHazineAsync()
        {
            try
            {
                if (IsDisposed)
                    return;
                DGHazine.Focus();
                if (CurrentHazine == null)
                    return;
                // Button2 makes No the default, so pressing Enter on the prompt keeps the item.
                if (MessageBox.Show("مایل به حذف هزینه هستید ؟", "پیغام سیستم",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.No)
                    return;
                // The item is removed from _cls by its Guid, not by its row position.
                await _cls.RemoveFromListHazineAsync(CurrentHazine.Guid, default);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Applies the same balance rule as RefreshTaraz, but leaves BTNSave.Visible and the label
        /// colour unchanged.
        /// </summary>
        private async Task ClsOnOnSumChanged(object sender, EventArgs e)
        {
            try
            {
                lock (_cls)
                    if (IsDisposed)
                        return;
                if (_cls.HazineSum + TXTMavad.Value == TXTExport.Value)
                {
                    BTNTadil.Visible = false;
                    BTNSave.Enabled = true;
                }
                else
                {
                    BTNSave.Enabled = false;
                    BTNTadil.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// When the MDI parent is closing, every check below is skipped: the form closes with no
        /// prompt and no save.
        /// </summary>
        protected override async void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.MdiFormClosing)
            {
                if (Disposing || IsDisposed)
                    return;
                // A close with OK and nothing changed (a finished save or delete) needs no prompt.
                if (DialogResult == DialogResult.OK && !IsFormContentsChanged)
                    return;
                // Otherwise the prompt is skipped only when Windows or Task Manager is closing the
                // form and nothing has changed; in every other case the user is asked. Cancel maps to null,
                // Yes to true, and anything else to false.
                bool? nullable = e.CloseReason is CloseReason.TaskManagerClosing or CloseReason.WindowsShutDown &&
                                 !IsFormContentsChanged ? new bool?(false) : MessageBox.Show("مقادیر جدید ذخیره نشده است آیا مایل به ذخیره هستید؟",
                                                "پیغام سیستم", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                                                MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) switch
                                            {
                                                DialogResult.Cancel => new bool?(),
                                                DialogResult.Yes => new bool?(true),
                                                _ => new bool?(false)
                                            };
                // On Yes the close is cancelled and Save runs instead. On success Save closes the
                // form itself with OK, and because it has cleared IsFormContentsChanged, that
                // second close passes without a prompt.
                if (nullable.HasValue && nullable.GetValueOrDefault())
                {
                    e.Cancel = true;
                    BTNSave.PerformClick();
                }
                else
                {
                    // On No, DialogResult becomes Cancel and the close goes ahead. On Cancel
                    // (null) the close is stopped and the form stays open.
                    if (nullable.HasValue && !nullable.GetValueOrDefault())
                        DialogResult = DialogResult.Cancel;
                    else
                        e.Cancel = true;
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Maps function keys to the same buttons the mouse uses, so each shortcut follows that
        /// button's tab dispatch and checks.
        /// </summary>
        public void FRMTolid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F3:
                        BTNAddNewRow.PerformClick();
                        break;
                    case Keys.F7:
                        BTNEditCurrentRow.PerformClick();
                        break;
                    case Keys.F5:
                        BTNSave.PerformClick();
                        break;
                    case Keys.F6:
                        TXTDescription.Focus();
                        break;
                    case Keys.F10:
                        BTNTadil.PerformClick();
                        break;
                    case Keys.Insert:
                        AddWithFormula.PerformClick();
                        break;
                    // Enter only opens the current row when one of the three lists has focus, so
                    // Enter in other controls is left alone.
                    case Keys.Return:
                        if (DGHazine.Focused || DGridExport.Focused || DGridMavad.Focused)
                            BTNEditCurrentRow.PerformClick();
                        break;
                    // Escape closes only when nothing has changed; with unsaved changes it is
                    // ignored instead of prompting.
                    case Keys.Escape:
                        if (!IsFormContentsChanged)
                        {
                            DialogResult = DialogResult.Cancel;
                            Close();
                        }

                        break;
                }

                // Ctrl+arrow tab switching is active only when the tab control has more than two
                // tabs.
                if (TCTolid.TabCount <= 2)
                    return;
                // Ctrl+Right steps toward index 0 and Ctrl+Left toward index 2, stopping at the
                // ends. For example, Ctrl+Right from tab 2 selects 1, from tab 0 it stays on 0,
                // and Ctrl+Left from tab 2 stays on 2.
                if (e.KeyCode == Keys.Right & e.Control)
                {
                    switch (TCTolid.SelectedIndex)
                    {
                        case 1:
                            TCTolid.SelectTab(0);
                            break;
                        case 2:
                            TCTolid.SelectTab(1);
                            break;
                        default:
                            TCTolid.SelectTab(0);
                            break;
                    }
                }
                else if (e.Control & e.KeyCode == Keys.Left)
                {
                    switch (TCTolid.SelectedIndex)
                    {
                        case 0:
                            TCTolid.SelectTab(1);
                            break;
                        case 1:
                            TCTolid.SelectTab(2);
                            break;
                        default:
                            TCTolid.SelectTab(2);
                            break;
                    }
                }
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void TXTDescription_GotFocus(object sender, EventArgs e)
        {
            TXTDescription.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        /// <summary>
        /// Enter is turned into a simulated Tab so the user moves to the next control.
        /// </summary>
        public void TXTDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                SendKeys.Send("{Tab}");
        }

        public void TXTDescription_LostFocus(object sender, EventArgs e)
        {
            // TXTMavad's back colour serves as the normal colour to restore when the box loses
            // focus.
            TXTDescription.BackColor = TXTMavad.BackColor;
        }

        /// <summary>
        /// Any edit marks the form dirty, which makes closing ask about saving.
        /// </summary>
        public void TXTDescription_TextChanged(object sender, EventArgs e)
        {
            IsFormContentsChanged = true;
        }

        /// <summary>
        /// _isLoad starts true and is cleared only when the user declines the warnings. The finally
        /// block uses it to decide whether to close. The Waiter is tied to saveTaskComplation.Task,
        /// and the finally block completes that task on every exit path.
        /// </summary>
        public async void BTNSave_Click(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;
            _isLoad = true;
            var res = new ReturnedSaveFuncInfo();
            var saveTaskComplation = new TaskCompletionSource<bool>();
            new Waiter("ذخیره تولید...", this, saveTaskComplation.Task);
            try
            {
                BTNSave.Enabled = false;
                // An empty Guid marks a new document. It gets a fresh Guid, the current cashier,
                // and the moein and tafsil accounts for product and mavad taken from the local
                // TolidCoding settings.
                if (_cls.Guid == Guid.Empty)
                {
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    _cls.Guid = Guid.NewGuid();
                    _cls.CashierGuid = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Guid;
                    _cls.MahsolMoeinGuid = setting.CodeSetting.TolidCoding.TolidExportMoeinGuid;
                    _cls.MahsolTafsilGuid = setting.CodeSetting.TolidCoding.TolidExportTafsilGuid;
                    _cls.MavadMoeinGuid = setting.CodeSetting.TolidCoding.TolidMavadMoeinGuid;
                    _cls.MavadTafsilGuid = setting.CodeSetting.TolidCoding.TolidMavadTafsilGuid;
                }

                _cls.Description = TXTDescription.Text;
                res.AddReturnedValue(await _cls.CheckValidationAsync(PacketParser.Entities.EnSystem.Tolid, false));
                // A validation error returns at once, and the finally block then shows the errors
                // and leaves the form open.
                if (res.HasError)
                    return;
                if (res.HasWarning || res.HasInformation)
                {
                    var error = new FrmShowErrorMessage(ContextGuid, res, "هشدار");
                    Utilities.CheckVisibility(this);
                    // Only Ignore continues past warnings or information. Any other answer returns
                    // with _isLoad false, so the form stays open.
                    if (error.ShowDialog(this) != DialogResult.Ignore)
                    {
                        _isLoad = false;
                        return;
                    }
                }
                // With _isSave false, the document is only validated, and the form closes with OK
                // without SaveAsync or printing.
                if (_isSave)
                    res.AddReturnedValue(await _cls.SaveAsync(PacketParser.Entities.EnSystem.Tolid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is added to the result so that the finally block reports it like a
                // validation error.
                res.AddReturnedValue(ex);
            }
            finally

            {
                // Runs on every exit path, including the early returns above, and re-enables Save.
                // The order that follows matters: errors are shown and the form stays open;
                // otherwise, if _isLoad is still true, the form prints (when saving), sets OK and
                // closes.
                IsFormContentsChanged = false;
                saveTaskComplation.TrySetResult(res.HasError);
                BTNSave.Enabled = true;
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else if (_isLoad)
                {
                    if (_isSave)
                        await PrintAsync();
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        public void TXTHamlAndHazine_GotFocus(object sender, EventArgs e)
        {
            TXTHazine.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        private void TXTHamlAndHazine_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
                SendKeys.Send("{Tab}");
        }

        private void TXTHamlAndHazine_LostFocus(object sender, EventArgs e)
        {
            TXTHazine.BackColor = TXTMavad.BackColor;
        }

        private void TXTHamlAndHazine_TextChanged(object sender, EventArgs e)
        {
            // Recomputes the export total as the mavad total plus the hazine text with thousands
            // separators removed. For example, TXTMavad 1000 and hazine text "2,500" give 3500.
            TXTExport.Value = TXTMavad.Value + PacketParser.Utilities.ParseToDecimal(TXTHazine.Text.Replace(",", ""));
        }

        /// <summary>
        /// The selected tab index is cast to TabIndex. An index that matches no case does nothing,
        /// but the form is still marked changed and the balance rechecked.
        /// </summary>
        public async void BTNAddNewRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;
                switch ((TabIndex)(short)TCTolid.SelectedIndex)
                {
                    case AccountingUi.Tolid.TabIndex.export:
                        await DGridExport.AddCurrentRowAsync();
                        break;
                    case AccountingUi.Tolid.TabIndex.mavad:
                        await DGridMavad.AddCurrentRowAsync();
                        break;
                    case AccountingUi.Tolid.TabIndex.Hazine:
                        await AddHazineAsync();
                        break;
                }

                IsFormContentsChanged = true;
                RefreshTaraz();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Dispatches by tab like the add handler, then marks the form changed and rechecks the
        /// balance whatever the dialog returned.
        /// </summary>
        public async void BTNEditCurrentRow_Click(object sender, EventArgs e)
        {
            try
            {
                switch ((TabIndex)(short)TCTolid.SelectedIndex)
                {
                    case AccountingUi.Tolid.TabIndex.export:
                        await DGridExport.EditCurrentRowAsync();
                        break;
                    case AccountingUi.Tolid.TabIndex.mavad:
                        await DGridMavad.EditCurrentRowAsync();
                        break;
                    case AccountingUi.Tolid.TabIndex.Hazine:
                        await EditHazineAsync();
                        break;
                }

                IsFormContentsChanged = true;
                RefreshTaraz();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async void BTNDeleteRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;
                switch ((TabIndex)(short)TCTolid.SelectedIndex)
                {
                    case AccountingUi.Tolid.TabIndex.export:
                        // Grid rows are deleted here without the confirmation prompt that the
                        // hazine path shows.
                        DGridExport.DeleteCurrentRow();
                        break;
                    case AccountingUi.Tolid.TabIndex.mavad:
                        DGridMavad.DeleteCurrentRow();
                        break;
                    case AccountingUi.Tolid.TabIndex.Hazine:
                        await DeleteHazineAsync();
                        break;
                }

                IsFormContentsChanged = true;
                RefreshTaraz();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMBSandogh_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                SendKeys.Send("{Tab}");
        }

        /// <summary>
        /// The number label and the date label both open the same number and date dialog.
        /// </summary>
        public async void LBLFactorNumber_Click(object sender, EventArgs e)
        {
            await ChangeNumberOrDateAsync();
        }

        public async void LBLDate_Click(object sender, EventArgs e)
        {
            await ChangeNumberOrDateAsync();
        }

        /// <summary>
        /// The button is disabled while this runs so it cannot start twice, and the finally block
        /// re-enables it.
        /// </summary>
        public async void AddWithFormula_Click(object sender, EventArgs e)
        {
            try
            {
                AddWithFormula.Enabled = false;
                if (IsDisposed)
                    return;
                TCTolid.Focus();
                var frmFormulaSelector = await FRMFormulaSelector.GetFactoryAsync(ContextGuid, new TolidFormulaBusiness(ContextGuid), 0.0, Access);
                Utilities.CheckVisibility(this);
                if (frmFormulaSelector.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen formula is mapped into a fresh TolidBusiness. Its mavad, export
                    // and hazine lists are then appended to _cls, not swapped in for the existing
                    // rows.
                    var tolid = await EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidMapper.Instance.MapAsync(ContextGuid, frmFormulaSelector.Tolid, new TolidBusiness(ContextGuid));
                    if (tolid == null)
                        return;
                    await _cls.AddMavadListAsync(system, (await tolid.GetMavadListAsync(system))
                        .ListKala);
                    await _cls.AddExportListAsync(system, (await tolid.GetExportListAsync(system))
                        .ListKala);
                    await _cls.AddHazineListAsync(tolid.HazineList, system);
                    // The grids are refreshed after the lists are added so they show the new rows
                    // before the balance is checked.
                    await DGridExport.RefreshDataAsync();
                    await DGridMavad.RefreshDataAsync();
                    RefreshTaraz();
                    IsFormContentsChanged = true;

                    AddWithFormula.PerformClick();
                }

                BTNSave.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
{
AddWithFormula.Enabled = true;
}
        }

        public void TCTolid_TabStopChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enter opens an add when the list is empty and an edit otherwise. Handled stops the grid
        /// from also moving to the next row. Delete goes through BTNDeleteRow, which asks for
        /// confirmation for hazine items.
        /// </summary>
        public void DGHazine_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    if (DGHazine.RowCount == 0)
                        BTNAddNewRow.PerformClick();
                    else
                        BTNEditCurrentRow.PerformClick();
                }

                if (e.KeyCode == Keys.Delete)
                    BTNDeleteRow.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Enter adds a row when the grid is empty and edits the current row otherwise, through the
        /// same buttons as the mouse.
        /// </summary>
        public void DGridMavad_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                    return;
                if (DGridMavad.RowCount == 0)
                    BTNAddNewRow.PerformClick();
                else
                    BTNEditCurrentRow.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same Enter rule as the mavad grid: add when empty, otherwise edit the current row.
        /// </summary>
        public void DGridExport_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                    return;
                if (DGridExport.RowCount == 0)
                    BTNAddNewRow.PerformClick();
                else
                    BTNEditCurrentRow.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Rechecks the balance whenever the hazine text changes.
        /// </summary>
        public void TXTHamlAndHazine_TextChanged_1(object sender, EventArgs e)
        {
            RefreshTaraz();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Cleared only when the user declines save warnings, which keeps the form open after the
        /// save handler finishes.
        /// </summary>
        private bool _isLoad = true;

        /// <summary>
        /// Set from the constructor. When false, the save button validates and closes with OK but
        /// neither persists nor prints.
        /// </summary>
        private bool _isSave = true;

        private CancellationTokenSource _token = new(60000);

        /// <summary>
        /// Holds the mavad total that the balance check and the export calculation read.
        /// </summary>
        internal TextBoxFa TXTMavad;

        #endregion

        #region Properties

        /// <summary>
        /// Treats the form as gone when either the base flag or _isDisposed is set, and the
        /// handlers check it before touching controls.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Returns the binding source's current item, or null when there is none, which the hazine
        /// edit and delete paths check before acting.
        /// </summary>
        private TolidHazineBusiness CurrentHazine => (TolidHazineBusiness)HazineBindingSource.Current;

        /// <summary>
        /// Passed on to FRMHazine and the formula selector.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        #endregion
    }
}
