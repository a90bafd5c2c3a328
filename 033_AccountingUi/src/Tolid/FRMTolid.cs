/*
 * A WinForms dialog that edits one TolidBusiness record (_cls) across three tabs: two item grids,
 * DGridExport and DGridMavad, and a cost grid, DGHazine, bound through HazineBindingSource. The
 * add, edit and delete buttons, keyboard shortcuts and grid Enter keys all go through the same
 * click handlers, which act on whichever tab is selected. After each change they set
 * IsFormContentsChanged and call RefreshTaraz. RefreshTaraz enables saving only when the cost sum
 * plus the TXTMavad total equals the TXTExport total. Saving validates _cls, asks about any
 * warnings and then, when _isSave is true, saves and prints before closing with DialogResult.OK. A
 * formula picker can append complete material, export and cost lists to the same record.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Reports.PrintFactory;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Forms;
using AccountingUi.factor;
using AccountingUi.Properties;
using AccountingUi.Take;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using WeltaTix;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using PacketParser.Settings.Accounting;
using PrintV6.ClsStiDocumentMgr.Classes;
using PrintV6.UI;
using Serilog;
using System.ComponentModel;
using System.Drawing;
using Microsoft.VisualBasic.CompilerServices;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Tolid
{
    public partial class FRMTolid : FormExtention
    {
        /// <summary>
        /// True when either the base form reports disposal or the _isDisposed flag is set; each
        /// async handler that checks it does so before touching controls, because awaited dialogs
        /// can resume after the form has closed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// The cost row under the binding source's cursor, or null when the cost grid has no
        /// current row; callers return early on null.
        /// </summary>
        private TolidHazineBusiness CurrentHazine
        {
            get
            {
                TolidHazineBusiness result;
                if ((result = (TolidHazineBusiness)HazineBindingSource.Current) == null)
                {
                    result = null;
                }
                return result;
            }
        }

        /// <summary>
        /// Menu permissions passed in by the caller and handed on to the cost and formula dialogs.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Reset to true at the start of every save click and cleared only when the warning dialog
        /// is declined; the save's finally block reads it to decide whether to print and close.
        /// </summary>
        private bool _isLoad = true;
        /// <summary>
        /// When false, a save click only validates: nothing is written or printed, but the form
        /// still closes with OK.
        /// </summary>
        private bool _isSave = true;
        /// <summary>
        /// Created with a 60000 ms timeout, so this source cancels itself one minute after the form
        /// is constructed.
        /// </summary>
        private CancellationTokenSource _token = new CancellationTokenSource(60000);
        /// <summary>
        /// Opens the print form modelessly with this form as owner, waits on its DialogResultTask,
        /// and disposes it only after that task completes.
        /// </summary>
        private async Task PrintAsync()
        {
            try
            {
                if (!IsDisposed)
                {
                    var frm = new FRMPrint(ContextGuid, StiType.Tolid, _cls.Guid, Document.Tolid);
                    this.CheckVisibility();
                    frm.Show(this);
                    await frm.DialogResultTask.Task;
                    frm.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Lets the user change the record's Id2, SanadNo and date in one dialog; nothing happens
        /// when _cls is null or the dialog is not confirmed with OK.
        /// </summary>
        private async Task ChangeNumberOrDateAsync()
        {
            try
            {
                if (!IsDisposed)
                {
                    if (_cls == null)
                    {
                        return;
                    }

                    // The dialog starts from the record's current Id2, SanadNo and Gregorian date,
                    // so cancelling leaves all three unchanged.
                    FRMChangeNumDate frm = await FRMChangeNumDate
                        .GetFactoryAsync(ContextGuid, _cls.Guid, await _cls.GetId2Async(), _cls.SanadNo, _cls.DateM,
                            Document.Tolid);
                    this.CheckVisibility();
                    if (frm.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    _cls.SetId2(frm.Id2);
                    _cls.DateM = frm.GetDateM();
                    _cls.SanadNo = frm.SanadNo;
                    // A SanadNo of zero or below shows an empty box; for example, 0 gives "" and
                    // 57 gives "57".
                    TXTSanadNO.Text = frm.SanadNo <= 0 ? "" : _cls.SanadNo.ToString();
                    // Id2 is read back through GetId2Async instead of using frm.Id2, so the label
                    // shows whatever value the record holds after SetId2.
                    LBLFactorNumber.Text = (await _cls.GetId2Async()).ToString();
                    LBLDate.Text = _cls.DateSh;
                    base.IsFormContentsChanged = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The balance rule that gates saving: costs plus materials must equal exports. For
        /// example, costs 200 and materials 800 balance against exports of 1000, which turns the
        /// label blue and hides the adjust button. Against exports of 950 the label turns red, Save
        /// is disabled and the adjust button appears.
        /// </summary>
        private void RefreshTaraz()
        {
            try
            {
                if (!IsDisposed)
                {
                    if (_cls.HazineSum + TXTMavad.Value == TXTExport.Value)
                    {
                        BTNTadil.Visible = false;
                        BTNSave.Enabled = true;
                        BTNSave.Visible = true;
                        LBLIsEquel.ForeColor = Color.Blue;
                    }
                    else
                    {
                        // Only Enabled is cleared here; Visible is restored only in the balanced
                        // branch.
                        BTNSave.Enabled = false;
                        BTNTadil.Visible = true;
                        LBLIsEquel.ForeColor = Color.Red;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds an empty cost row with a fresh Guid and lets the cost dialog fill it in. The row
        /// joins _cls only when the dialog returns OK, so cancelling leaves the record untouched.
        /// </summary>
        private async Task AddHazineAsync()
        {
            try
            {
                if (!IsDisposed)
                {
                    DGHazine.Focus();
                    TolidHazineBusiness newHazine = new TolidHazineBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid()
                    };
                    TolidHazineBusiness hazine = newHazine;
                    FRMHazine frm = new FRMHazine(ContextGuid, hazine, Access);
                    this.CheckVisibility();
                    if (frm.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    await _cls.AddHazineAsync(hazine, system);
                    // Recomputes the balance directly because the cost sum has changed; the
                    // calling click handler calls RefreshTaraz again afterwards.
                    RefreshTaraz();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the current cost row in the same dialog as AddHazineAsync and, on OK, passes that
        /// same object with its existing Guid back through _cls.AddHazineAsync.
        /// </summary>
        private async Task EditHazineAsync()
        {
            try
            {
                if (!IsDisposed)
                {
                    DGHazine.Focus();
                    if (CurrentHazine == null)
                    {
                        return;
                    }

                    TolidHazineBusiness hazine = CurrentHazine;
                    FRMHazine frm = new FRMHazine(ContextGuid, hazine, Access);
                    this.CheckVisibility();
                    if (frm.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    await _cls.AddHazineAsync(hazine, system);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Removes the current cost row by its Guid after a Yes/No confirmation. The default button
        /// is No, so pressing Enter on the prompt keeps the row.
        /// </summary>
        private async Task DeleteHazineAsync()
        {
            try
            {
                if (!IsDisposed)
                {
                    DGHazine.Focus();
                    if (CurrentHazine == null)
                    {
                        return;
                    }

                    if (MessageBox.Show(Utilities.GetTranslate("مایل به حذف هزینه هستید ؟"),
                            Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No)
                    {
                        return;
                    }

                    await _cls.RemoveFromListHazineAsync(CurrentHazine.Guid);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Takes the record to edit, the menu permissions and the save flag. isSave defaults to
        /// true, so callers that omit it get validate, save, print and close.
        /// </summary>
        public FRMTolid(string contextGuid, TolidBusiness cls, IMenuAccess menu, bool isSave = true) : base(
            contextGuid, false, true)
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
                // Maps _cls onto _originalObject on a pool thread. The constructor does not wait
                // for it, so the mapping may still be running when the form first shows, and its
                // exceptions never reach this catch.
                Task.Run(() =>
                {
                    return EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidMapper.Instance.MapAsync(ContextGuid,
                        _cls, _originalObject);
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Form-wide shortcuts: F3 adds, F7 edits, F5 saves, F6 jumps to the description, F10
        /// adjusts and Insert opens the formula picker. Each one simulates the matching button
        /// click, so it follows the same path as a mouse click.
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
                    // Enter edits only while one of the three grids has focus, so Enter in text
                    // boxes keeps its tab-forward behaviour.
                    case Keys.Return:
                        if (DGHazine.Focused || DGridExport.Focused || DGridMavad.Focused)
                        {
                            BTNEditCurrentRow.PerformClick();
                        }

                        break;
                    case Keys.Escape:
                        // Escape closes with Cancel only when nothing has changed; with unsaved
                        // edits it is ignored.
                        if (!base.IsFormContentsChanged)
                        {
                            base.DialogResult = DialogResult.Cancel;
                            Close();
                        }

                        break;
                }

                // Ctrl+arrow tab switching is skipped when there are two tabs or fewer, so the
                // fixed indices 0 to 2 below always exist.
                if (TCTolid.TabCount <= 2)
                {
                    return;
                }

                // Ctrl+Right moves one tab toward index 0 (2 goes to 1, 1 goes to 0, and 0 stays
                // at 0). Ctrl+Left moves toward index 2 (0 goes to 1, 1 goes to 2, and 2 stays at
                // 2).
                if (e.KeyCode == Keys.Right & e.Control)
                {
                    if (TCTolid.SelectedIndex == 1)
                    {
                        TCTolid.SelectTab(0);
                    }
                    else if (TCTolid.SelectedIndex == 2)
                    {
                        TCTolid.SelectTab(1);
                    }
                    else
                    {
                        TCTolid.SelectTab(0);
                    }
                }
                else if (e.Control & e.KeyCode == Keys.Left)
                {
                    if (TCTolid.SelectedIndex == 0)
                    {
                        TCTolid.SelectTab(1);
                    }
                    else if (TCTolid.SelectedIndex == 1)
                    {
                        TCTolid.SelectTab(2);
                    }
                    else
                    {
                        TCTolid.SelectTab(2);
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
        /// Enter moves to the next control by sending a Tab keystroke.
        /// </summary>
        public void TXTDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        public void TXTDescription_LostFocus(object sender, EventArgs e)
        {
            // The unfocused colour is copied from TXTMavad, so both boxes keep the same resting
            // background.
            TXTDescription.BackColor = TXTMavad.BackColor;
        }

        public void TXTDescription_TextChanged(object sender, EventArgs e)
        {
            base.IsFormContentsChanged = true;
        }

        public async void BTNSave_Click(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            // Each click starts with _isLoad true; _isSave keeps the constructor's value. _isLoad is
            // cleared only when the user declines the warning dialog, and then the finally block
            // neither prints nor closes the form.
            _isLoad = true;
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            TaskCompletionSource<bool> saveTaskComplation = new TaskCompletionSource<bool>();
            // The waiting indicator is bound to saveTaskComplation.Task. The finally block
            // completes that task on every path, including early returns and exceptions, so the
            // indicator always closes.
            new Waiter(Utilities.GetTranslate("ذخیره تولید..."), this, saveTaskComplation.Task);
            try
            {
                BTNSave.Enabled = false;
                // An empty Guid marks a record that has never been saved. It receives a new Guid,
                // the current cashier, and the default product and material account Guids from the
                // accounting settings.
                if (_cls.Guid == Guid.Empty)
                {
                    AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    _cls.Guid = Guid.NewGuid();
                    _cls.CashierGuid = CashierBusiness.GetCurrentCashierGuid(base.ContextGuid);
                    _cls.MahsolMoeinGuid = setting.CodeSetting.TolidCoding.TolidExportMoeinGuid;
                    _cls.MahsolTafsilGuid = setting.CodeSetting.TolidCoding.TolidExportTafsilGuid;
                    _cls.MavadMoeinGuid = setting.CodeSetting.TolidCoding.TolidMavadMoeinGuid;
                    _cls.MavadTafsilGuid = setting.CodeSetting.TolidCoding.TolidMavadTafsilGuid;
                }

                // The description is copied from the text box just before validation, so typed
                // text is included even if the box never lost focus.
                _cls.Description = TXTDescription.Text;
                res.AddReturnedValue(await _cls.CheckValidationAsync(EnSystem.Tolid));
                if (!res.HasError)
                {
                    // Warnings and information messages do not block saving by themselves. The
                    // user must answer Ignore in the message form, and any other answer aborts
                    // without saving.
                    if (res.HasWarning || res.HasInformation)
                    {
                        FrmShowErrorMessage txtDataError = new FrmShowErrorMessage(ContextGuid, res,
                            Utilities.GetTranslate("هشدار"), MessageBoxButtons.OKCancel);
                        this.CheckVisibility();
                        if (txtDataError.ShowDialog(this) != DialogResult.Ignore)
                        {
                            _isLoad = false;
                            return;
                        }
                    }

                    // With _isSave false the validated record is left unsaved; the finally block
                    // still closes with OK and does not print.
                    if (_isSave)
                    {
                        res.AddReturnedValue(await _cls.SaveAsync(EnSystem.Tolid));
                    }
                }
            }
            catch (Exception ex2)
            {
                Log.Error(ex2, "");
                res.AddReturnedValue(ex2);
            }
            finally
            {
                // The changed flag is cleared on every outcome, so after a failed save Escape can
                // close the form without a prompt.
                base.IsFormContentsChanged = false;
                saveTaskComplation.TrySetResult(res.HasError);
                BTNSave.Enabled = true;
                // An error from validation, from saving or from an exception is shown, and the
                // form stays open for correction.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else if (_isLoad)
                {
                    if (_isSave)
                    {
                        await PrintAsync();
                    }

                    base.DialogResult = DialogResult.OK;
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
            {
                SendKeys.Send("{Tab}");
            }
        }

        private void TXTHamlAndHazine_LostFocus(object sender, EventArgs e)
        {
            TXTHazine.BackColor = TXTMavad.BackColor;
        }

        /// <summary>
        /// Export total equals the materials total plus the typed cost amount with thousands
        /// separators removed. For example, "1,250" parses to 1250, and with materials at 800 the
        /// export total becomes 2050.
        /// </summary>
        private void TXTHamlAndHazine_TextChanged(object sender, EventArgs e)
        {
            TXTExport.Value = TXTMavad.Value + Utilities.ParseToDecimal(TXTHazine.Text.Replace(",", ""));
        }

        /// <summary>
        /// Dispatches on the selected tab by casting its index to the TabIndex enum: export and
        /// material tabs add through their grids, and the cost tab opens the cost dialog.
        /// </summary>
        public async void BTNAddNewRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsDisposed)
                {
                    switch ((AccountingUi.Tolid.TabIndex)TCTolid.SelectedIndex)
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

                    // The record is marked changed and the balance rechecked even when the add
                    // dialog was cancelled.
                    base.IsFormContentsChanged = true;
                    RefreshTaraz();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async void BTNEditCurrentRow_Click(object sender, EventArgs e)
        {
            try
            {
                switch ((AccountingUi.Tolid.TabIndex)TCTolid.SelectedIndex)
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

                base.IsFormContentsChanged = true;
                RefreshTaraz();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Export and material rows are deleted at once with no prompt; only cost rows ask for
        /// confirmation first.
        /// </summary>
        public async void BTNDeleteRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsDisposed)
                {
                    switch ((AccountingUi.Tolid.TabIndex)TCTolid.SelectedIndex)
                    {
                        case AccountingUi.Tolid.TabIndex.export:
                            DGridExport.DeleteCurrentRow();
                            break;
                        case AccountingUi.Tolid.TabIndex.mavad:
                            DGridMavad.DeleteCurrentRow();
                            break;
                        case AccountingUi.Tolid.TabIndex.Hazine:
                            await DeleteHazineAsync();
                            break;
                    }

                    base.IsFormContentsChanged = true;
                    RefreshTaraz();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMBSandogh_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        /// <summary>
        /// The number label and the date label both open the same combined number-and-date dialog.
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
        /// The button is disabled for the whole run and re-enabled in finally, so repeated clicks
        /// cannot open several pickers at once.
        /// </summary>
        public async void AddWithFormula_Click(object sender, EventArgs e)
        {
            try
            {
                AddWithFormula.Enabled = false;
                if (!IsDisposed)
                {
                    TCTolid.Focus();
                    // The picker starts from a blank formula with 0.0 as its numeric argument.
                    FRMFormulaSelector txtDataError = await FRMFormulaSelector.GetFactoryAsync(ContextGuid,
                        new TolidFormulaBusiness(ContextGuid), 0.0, Access);
                    this.CheckVisibility();
                    if (txtDataError.ShowDialog(this) == DialogResult.OK)
                    {
                        // The chosen formula's Tolid is mapped into a new TolidBusiness. A null
                        // result aborts before _cls is touched, and the finally block still
                        // re-enables the button.
                        TolidBusiness txtDataError2 = await EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidMapper.Instance.MapAsync(ContextGuid, txtDataError.Tolid, new TolidBusiness(ContextGuid));
                        if (txtDataError2 == null)
                        {
                            return;
                        }

                        // Materials, exports and costs from the formula are added to the current
                        // record with the false flag, and both item grids are refreshed after the
                        // lists change.
                        await _cls.AddMavadListAsync(system, (await txtDataError2.GetMavadListAsync(base.system)).ListKala, false);
                        await _cls.AddExportListAsync(system, (await txtDataError2.GetExportListAsync(base.system)).ListKala, false);
                        await _cls.AddHazineListAsync(txtDataError2.HazineList, system);
                        await DGridExport.RefreshDataAsync();
                        await DGridMavad.RefreshDataAsync();
                        RefreshTaraz();
                        base.IsFormContentsChanged = true;
                        AddWithFormula.PerformClick();
                    }
                    // Focus moves to Save whether or not a formula was applied.
                    BTNSave.Focus();
                }
            }
            catch (Exception ex2)
            {
                Log.Error(ex2, "");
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
        /// Enter is marked handled so the grid does not move its selection itself. An empty grid
        /// adds a row and a non-empty grid edits the current one. Delete removes the current row
        /// through the shared delete handler.
        /// </summary>
        public void DGHazine_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    if (DGHazine.RowCount == 0)
                    {
                        BTNAddNewRow.PerformClick();
                    }
                    else
                    {
                        BTNEditCurrentRow.PerformClick();
                    }
                }

                if (e.KeyCode == Keys.Delete)
                {
                    BTNDeleteRow.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Enter adds a row when the materials grid is empty and edits the current row otherwise;
        /// all other keys are ignored.
        /// </summary>
        public void DGridMavad_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                {
                    return;
                }

                if (DGridMavad.RowCount == 0)
                {
                    BTNAddNewRow.PerformClick();
                }
                else
                {
                    BTNEditCurrentRow.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same Enter behaviour as the materials grid, applied to the export grid.
        /// </summary>
        public void DGridExport_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                {
                    return;
                }

                if (DGridExport.RowCount == 0)
                {
                    BTNAddNewRow.PerformClick();
                }
                else
                {
                    BTNEditCurrentRow.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Rechecks the balance as the cost amount is typed, so Save and the adjust button track
        /// each keystroke.
        /// </summary>
        public void TXTHamlAndHazine_TextChanged_1(object sender, EventArgs e)
        {
            RefreshTaraz();
        }
    }
}
