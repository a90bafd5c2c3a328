/*
 * Implements the lookup and line-item handlers of the contract form. Each "more" handler opens a
 * picker form, reloads its combo and reselects an ID. Each "del" handler sets its combo to 0 and
 * clears the matching field on _clsGharardad. The grid handlers add, edit and remove lines in
 * _clsGharardad.ListGharardadDet, where a HesabId of -1 marks a formula line, and then await
 * SumHoghMazayaAsync to refresh totals. Edit and delete index the list by the grid's current row,
 * so grid rows must stay in list order, as SetGridDet builds them. Every async handler replaces
 * the shared _changeToken and cancels the previous source first, which signals any earlier load
 * still holding that token.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using Utilities = PacketParser.Utilities;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Utility;
using TimeAttendanceUI.Forms.Bimeh;
using TimeAttendanceUI.Forms.Gharardads;
using TimeAttendanceUI.Forms.Person.KhedmatPlace;
using TimeAttendanceUI.Forms.Person.Khedmat;
using TimeAttendanceUI.Forms.Person.Part;
using TimeAttendanceUI.Forms.Person.TypeBankHesab;
using TimeAttendanceUI.Forms.Person.TypeEstekhdam;
using TimeAttendanceUI.Forms.Person.Work;
using TimeAttendanceUI.Salary.Forms.Codeing;
using TimeAttendanceUI.Salary.Shift;

namespace TimeAttendanceUI.Forms.Gharardads;

public partial class FrmGharardad : FormExtention
{
    /// <summary>
    /// Looks up the person for the typed code on every text change. Non-digit characters are
    /// removed first. If parsing still fails, for example on an empty box, TryParse leaves
    /// codeTafsil at 0 and the lookup runs with 0.
    /// </summary>
    private async void TxtcodePerson_TextChanged(object sender, EventArgs e)
    {
        try
        {
            TxtcodePerson.Text = PacketParser.Text.RemoveNoNumbers(TxtcodePerson.Text);
            long.TryParse(TxtcodePerson.Text, out var codeTafsil);

            // Cancelling the previous source before creating a new one lets an earlier, slower
            // lookup be abandoned. Without it, typing "12" then "123" could leave two lookups
            // running, and the older one could finish last.
            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            _clsPerson = await TimeAttendanceDAL.Dal.DALNENORPerson.Person.GetByPersonCodeTafsilAsync(ContextGuid, codeTafsil, token);
            // LoadPersonData runs only after the awaited lookup has assigned _clsPerson. An
            // exception in either step is caught below and logged, and the form stays as it was.
            LoadPersonData();
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Opens the company picker, then rebuilds the company combo. It reselects the picker's
    /// SelectedRow.Id, which is read whatever the dialog returns.
    /// </summary>
    private async void BtnmoreCompany_Click(object sender, EventArgs e)
    {
        try
        {
            CmbCompany.Focus();
            var frm = new FrmCompanyMain(ContextGuid, _font, true);
            short id = 0;
            if (CmbCompany.SelectedValue != null)
            {
                // This parse fails if SelectedValue is not a number that fits in a short. The
                // catch below then logs the error and the picker is never shown.
                id = short.Parse(CmbCompany.SelectedValue.ToString());
            }

            await frm.ShowAsync(this);
            id = frm.SelectedRow.Id;
            // The placeholder text comes from trDictionary under the bracketed key, with the
            // unbracketed literal as the fallback when no translation exists.
            var name = trDictionary.TryGetValue("[نامشخص]", out var TrBox48) ? TrBox48 : "نامشخص";

            var lst = await Company.SelectAllAsync(ContextGuid, name);
            CmbCompany.DataSource = lst;

            CmbCompany.SelectedValue = id;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Opens the group picker. Only when the dialog returns OK is the group list reloaded and the
    /// returned ID selected. Totals are recomputed in every case, so the sums always follow the
    /// current group.
    /// </summary>
    private async void BtnGroupSanavat_Click(object sender, EventArgs e)
    {
        try
        {
            CmbCompany.Focus();

            var frm = new FrmGroupSanavatList(ContextGuid, true);

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            if (await frm.ShowAsync(this) == DialogResult.OK)
            {
                await LoadDataGroupSanavatAsync(token);
                cmbGroupSanavat.SelectedValue = frm.ID;
            }
            await SumHoghMazayaAsync(token);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Opens the shift picker with the blocking ShowDialog rather than ShowAsync. The token is
    /// created only after the picker closes. The combo is then reloaded and set to the picker's
    /// ShiftId.
    /// </summary>
    private async void BTNMore_Click(object sender, EventArgs e)
    {
        try
        {
            CmbShift.Focus();
            var frm = new FrmShiftMain(ContextGuid, _font, true);
            short id = 0;
            if (CmbShift.SelectedValue != null)
            {
                id = short.Parse(CmbShift.SelectedValue.ToString());
            }

            frm.ShowDialog();
            id = frm.ShiftId;

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            await LoadDataShiftAsync(token);

            CmbShift.SelectedValue = id;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Keeps the current bank ID unless the picker returns OK, in which case the picked item's ID
    /// replaces it. The list is reloaded after the picker closes, and the kept or picked ID is then
    /// reselected.
    /// </summary>
    private async void BtnMorebank_Click(object sender, EventArgs e)
    {
        try
        {
            CmbBank.Focus();
            short id = 0;
            var frm = new FRMBankMain(ContextGuid, _font);
            if (CmbBank.SelectedValue != null)
            {
                id = short.Parse(CmbBank.SelectedValue.ToString());
            }

            var frmResult = await frm.ShowAsync(this);
            if (frmResult == DialogResult.OK)
            {
                id = frm.SelectedItem.ID;
            }

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            await LoadDataBankAsync(token);

            CmbBank.SelectedValue = id;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Clears the bank by selecting value 0 in the combo and setting BankId on the contract object
    /// to null, so both the UI and the stored value are emptied.
    /// </summary>
    private void BtnDelBank_Click(object sender, EventArgs e)
    {
        try
        {
            CmbBank.Focus();
            CmbBank.SelectedValue = 0;
            _clsGharardad.BankId = null;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Same flow as the bank picker, applied to the bank account type combo and its list loader.
    /// </summary>
    private async void BtnMorebankType_Click(object sender, EventArgs e)
    {
        try
        {
            CmbBankType.Focus();
            short id = 0;
            var frm = new FrmTypeHesabMain(ContextGuid, true, _font);
            if (CmbBankType.SelectedValue != null)
            {
                id = short.Parse(CmbBankType.SelectedValue.ToString());
            }

            var frmResult = await frm.ShowAsync(this);
            if (frmResult == DialogResult.OK)
            {
                id = frm.SelectedRow.ID;
            }

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            await LoadDataBankTypeAsync(token);

            CmbBankType.SelectedValue = id;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Clears the account type in the combo and on the contract object. Focusing first moves focus
    /// away from whichever control had it.
    /// </summary>
    private void BtnDelBankType_Click(object sender, EventArgs e)
    {
        try
        {
            CmbBankType.Focus();
            CmbBankType.SelectedValue = 0;
            _clsGharardad.BankType = null;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// The job is shown in a text box, not a combo, so nothing is reloaded. On OK, the ID goes to
    /// _clsGharardad and the name to TxtJob, each only when its target and the name are not null.
    /// </summary>
    private async void BtnMoreJob_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FrmWorkTMain(ContextGuid, true);
            var frmResult = await frm.ShowAsync(this);

            if (frmResult != DialogResult.OK)
            {
                return;
            }

            if (_clsGharardad != null)
            {
                _clsGharardad.JobId = frm.SelectedRow.ID;
            }

            if (TxtJob != null && frm.SelectedRow.Name != null)
            {
                TxtJob.Text = frm.SelectedRow.Name;
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Empties the job text and sets JobId to null. Unlike the picker handler, it does not check
    /// _clsGharardad for null, so a null contract is caught and logged.
    /// </summary>
    private void BtnDelJob_Click(object sender, EventArgs e)
    {
        try
        {
            TxtJob.Focus();
            TxtJob.Text = "";
            _clsGharardad.JobId = null;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Picker flow for the part combo. The previous selection is kept on cancel, and the list is
    /// reloaded before the ID is reapplied.
    /// </summary>
    private async void BtnMorePart_Click(object sender, EventArgs e)
    {
        try
        {
            CmbPart.Focus();
            short id = 0;
            var frm = new FRMPartMain(ContextGuid, true, _font);
            if (CmbPart.SelectedValue != null)
            {
                id = short.Parse(CmbPart.SelectedValue.ToString());
            }

            var frmResult = await frm.ShowAsync(this);
            if (frmResult == DialogResult.OK)
            {
                id = frm.SelectedRow.ID;
            }

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            await LoadDataPartAsync(token);

            CmbPart.SelectedValue = id;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    private void BtnDelPart_Click(object sender, EventArgs e)
    {
        try
        {
            CmbPart.Focus();
            CmbPart.SelectedValue = 0;
            _clsGharardad.PartId = null;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Picker flow for the recruitment status combo. This handler passes FontFrm where the others
    /// pass _font.
    /// </summary>
    private async void BtnMoreRecruitmentST_Click(object sender, EventArgs e)
    {
        try
        {
            CmbRecruitmentST.Focus();
            short id = 0;
            var frm = new FRMKHSTMain(ContextGuid, true, FontFrm);
            if (CmbRecruitmentST.SelectedValue != null)
            {
                id = short.Parse(CmbRecruitmentST.SelectedValue.ToString());
            }

            var frmResult = await frm.ShowAsync(this);
            if (frmResult == DialogResult.OK)
            {
                id = frm.SelectedRow.ID;
            }

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            await LoadDataRecruitmentStAsync(token);

            CmbRecruitmentST.SelectedValue = id;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Selects 0 in the combo and sets RecruitmentSt to null on the contract.
    /// </summary>
    private void BtnDelRecruitmentST_Click(object sender, EventArgs e)
    {
        try
        {
            CmbRecruitmentST.Focus();
            CmbRecruitmentST.SelectedValue = 0;
            _clsGharardad.RecruitmentSt = null;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Picker flow for the recruitment type combo.
    /// </summary>
    private async void BtnMoreRecruitmentType_Click(object sender, EventArgs e)
    {
        try
        {
            CmbRecruitmentType.Focus();
            short id = 0;
            var frm = new FRMTypeEmain(ContextGuid, true, _font);
            if (CmbRecruitmentType.SelectedValue != null)
            {
                id = short.Parse(CmbRecruitmentType.SelectedValue.ToString());
            }

            var frmResult = await frm.ShowAsync(this);
            if (frmResult == DialogResult.OK)
            {
                id = frm.SelectedRow.ID;
            }

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            await LoadDataRecruitmentTypeAsync(token);

            CmbRecruitmentType.SelectedValue = id;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Selects 0 in the combo and sets RecruitmentType to null on the contract.
    /// </summary>
    private void BtnDelRecruitmentType_Click(object sender, EventArgs e)
    {
        try
        {
            CmbRecruitmentType.Focus();
            CmbRecruitmentType.SelectedValue = 0;
            _clsGharardad.RecruitmentType = null;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Picker flow for the place combo. FRMKhedmatPMain is created without a font argument.
    /// </summary>
    private async void BtnMorePlace_Click(object sender, EventArgs e)
    {
        try
        {
            CmbPlace.Focus();
            short id = 0;
            var frm = new FRMKhedmatPMain(ContextGuid, true);
            if (CmbPlace.SelectedValue != null)
            {
                id = short.Parse(CmbPlace.SelectedValue.ToString());
            }

            var frmResult = await frm.ShowAsync(this);
            if (frmResult == DialogResult.OK)
            {
                id = frm.SelectedRow.ID;
            }

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            await LoadDataPlaceAsync(token);

            CmbPlace.SelectedValue = id;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Selects 0 in the combo and sets PlaceId to null on the contract.
    /// </summary>
    private void BtnDelPlace_Click(object sender, EventArgs e)
    {
        try
        {
            CmbPlace.Focus();
            CmbPlace.SelectedValue = 0;
            _clsGharardad.PlaceId = null;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Only the combo is reset here. No field on _clsGharardad is cleared and totals are not
    /// recomputed.
    /// </summary>
    private void BtnDelGroupSanavat_Click(object sender, EventArgs e)
    {
        try
        {
            cmbGroupSanavat.Focus();
            cmbGroupSanavat.SelectedValue = 0;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Adds the accounts chosen in FrmHesabList to the contract lines. This handler passes 1 and
    /// BTNAddKosorat_Click passes 2; otherwise the two are the same.
    /// </summary>
    private async void BTNADDMazaya_Click(object sender, EventArgs e)
    {
        if (!BTNADDMazaya.Enabled || !BTNADDMazaya.Visible)
        {
            return;
        }

        try
        {
            DGrid.Focus();

            var frm = new FrmHesabList(ContextGuid, _font, 1)
            {
                WindowState = FormWindowState.Normal
            };

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            if (await frm.ShowAsync(this) == DialogResult.OK)
            {
                var selectedIds = "";
                selectedIds = frm.SelectedItems;

                // When the picker returns OK with nothing selected, the handler returns early and
                // SumHoghMazayaAsync is skipped.
                if (selectedIds == "")
                {
                    return;
                }

                // SelectedItems is a ';'-separated list of IDs. For "5;12", ID 5 and ID 12 are
                // each checked and added. A part that is not an integer makes int.Parse throw, and
                // the remaining IDs are skipped.
                var lstIds = selectedIds.Split(char.Parse(";"));
                foreach (var id in lstIds)
                {
                    // An ID is added only when the grid is empty or CheckRepeat finds no row with
                    // that HesabId. CheckRepeat reads the grid, not _clsGharardad's list.
                    if (DGrid.RowCount <= 0 || !CheckRepeat(int.Parse(id)) )
                    {
                        await AddAsync(int.Parse(id), token);
                    }
                }
            }

            await SumHoghMazayaAsync(token);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Same flow as BTNADDMazaya_Click, but the picker is opened with 2.
    /// </summary>
    private async void BTNAddKosorat_Click(object sender, EventArgs e)
    {
        if (!BTNAddKosorat.Enabled || !BTNAddKosorat.Visible)
        {
            return;
        }

        try
        {
            DGrid.Focus();
            var frm = new FrmHesabList(ContextGuid, _font, 2)
            {
                WindowState = FormWindowState.Normal
            };

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;

            if (await frm.ShowAsync(this) == DialogResult.OK)
            {
                var selectedIds = frm.SelectedItems;

                if (selectedIds == "")
                {
                    return;
                }

                var lstIds = selectedIds.Split(char.Parse(";"));
                foreach (var id in lstIds)
                {
                    if (DGrid.RowCount <= 0 || !CheckRepeat(int.Parse(id)))
                    {
                        await AddAsync(int.Parse(id), token);
                    }
                }
            }

            await SumHoghMazayaAsync(token);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Edits the line under the grid's current row. The row index is used directly as the index
    /// into ListGharardadDet.
    /// </summary>
    private async void BTNEdit_Click(object sender, EventArgs e)
    {
        if (!BTNEdit.Enabled || !BTNEdit.Visible)
        {
            return;
        }

        try
        {
            DGrid.Focus();

            if (DGrid.CurrentRow == null)
            {
                return;
            }

            // A HesabId of -1 marks a formula line, which is edited in FrmFormula. Only on OK does
            // the form's GharardadDet replace the list entry. Any other line is passed to
            // FrmGharardadDet, and the list entry is not replaced.
            if (Utilities.ParseToInt(DGrid[DGHesabID.Index, DGrid.CurrentRow.Index].Value.ToString()) == -1)
            {
                var frm2 = new FrmFormula(ContextGuid, _clsGharardad, _clsGharardad.ListGharardadDet[DGrid.CurrentRow.Index]);
                await frm2.ShowAsync(this);
                if (frm2.DialogResult == DialogResult.OK)
                {
                    _clsGharardad.ListGharardadDet[DGrid.CurrentRow.Index] = frm2.GharardadDet;
                }
            }
            else
            {
                var frm = new FrmGharardadDet(ContextGuid, _clsGharardad.ListGharardadDet[DGrid.CurrentRow.Index]);
                await frm.ShowAsync(this);
            }

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;
            // Totals are recomputed whatever either dialog returned.
            await SumHoghMazayaAsync(token);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Deletes the current line, unless it is a non-formula line whose HesabId is at or below
    /// FishHesab.LastValBaseHesabOnHkgogh. In that case an error message is shown and nothing is
    /// removed.
    /// </summary>
    private async void BTNDelete_Click(object sender, EventArgs e)
    {
        if (!BTNDelete.Enabled || !BTNDelete.Visible)
        {
            return;
        }

        try
        {
            DGrid.Focus();

            if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
            {
                return;
            }

            var hesabId = Utilities.ParseToInt(DGrid[DGHesabID.Index, DGrid.CurrentRow.Index].Value.ToString());

            // Checking for -1 first keeps formula lines deletable. For example, with a limit of
            // 10, ID 7 is refused, while ID 15 and ID -1 are both removed.
            if (hesabId != -1 && hesabId <= FishHesab.LastValBaseHesabOnHkgogh)
            {
                Utility.MessageBoxShowError("[شما مجاز به حذف این مزایا نیستید. برای حذف به صفحه اطلاعات حقوقی برودید و تیک مربوط به این مزایا را بردارید]", ContextGuid);
            }
            else
            {
                _clsGharardad.RemoveAt(DGrid.CurrentRow.Index);
            }

            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            var token = _changeToken.Token;
            await SumHoghMazayaAsync(token);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Fetches the line details for one account ID and appends them to the contract's list. Errors
    /// are logged and not rethrown, so one failed ID does not stop the caller's loop over the
    /// remaining IDs.
    /// </summary>
    private async Task AddAsync(int pHesabId, CancellationToken token)
    {
        try
        {
            GharardadDetNew gharardadDetNew = await GharardadDetNew.GetAsync(ContextGuid, pHesabId, token);
            _clsGharardad.AddToList(gharardadDetNew);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Rebuilds the grid from ListGharardadDet in list order. That order is what lets edit and
    /// delete use grid row indices as list indices.
    /// </summary>
    private void SetGridDet()
    {
        try
        {
            DGrid.Rows.Clear();

            foreach (var r in _clsGharardad.ListGharardadDet)
            {
                DGrid.Rows.Add();
                DGrid[DGHesabID.Index, DGrid.RowCount - 1].Value = r.HesabId.ToString();
                DGrid[DGName.Index, DGrid.RowCount - 1].Value = r.Name;

                // TypeAccount 1 puts the amount in the credit column; any other value puts it in
                // the debit column. "N0" gives whole numbers with group separators, so 1234567
                // shows as "1,234,567" under a culture that groups with commas.
                if (r.TypeAccount == 1)
                {
                    DGrid[DGCredit.Index, DGrid.RowCount - 1].Value = r.nValue.ToString("N0");
                }
                else
                {
                    DGrid[DGDebit.Index, DGrid.RowCount - 1].Value = r.nValue.ToString("N0");
                }
            }

            // The label shows the formula explanation when any line has HesabId -1, and the hint
            // about formula lines otherwise. Each text is looked up in trDictionary, with the
            // bracketless literal as fallback.
            var ifFormulaExist = _clsGharardad.ListGharardadDet.Any(q => q.HesabId == -1);
            var msgFormula = trDictionary.TryGetValue("[بدلیل وجود فرمول در مزایا و کسورات مبالغ آنها در هنگام صدور فیش حقوقی تعیین میشود بنابراین در اینجا مبلغ آن 1- در نظر گرفته شده و در جمع مزایا و کسورات محاسبه نشده است]", out var TrBox231) ? TrBox231 : "بدلیل وجود فرمول در مزایا و کسورات مبالغ آنها در هنگام صدور فیش حقوقی تعیین میشود بنابراین در اینجا مبلغ آن 1- در نظر گرفته شده و در جمع مزایا و کسورات محاسبه نشده است";
            var msgFind = trDictionary.TryGetValue("[شما با استفاده از دکمه مزایا و کسورات فرمولی میتوانید هر نوع مزایا و یا کسورات را بصورت فرمولی تعریف کنید ]", out var TrBox232) ? TrBox232 : "شما با استفاده از دکمه مزایا و کسورات فرمولی میتوانید هر نوع مزایا و یا کسورات را بصورت فرمولی تعریف کنید ";

            LblDescFormula.Text = ifFormulaExist ? msgFormula : msgFind;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Scans the grid's HesabID column linearly and returns true on the first match. If a cell is
    /// empty or not numeric, the exception is logged and the method returns false, so the ID counts
    /// as not repeated.
    /// </summary>
    private bool CheckRepeat(int hesabId)
    {
        try
        {
            for (var i = 0; i < DGrid.RowCount; i++)
            {
                if (hesabId == int.Parse(DGrid[DGHesabID.Index, i].Value.ToString()))
                {
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return false;
    }

    /// <summary>
    /// Sends double-clicks through BTNEdit.PerformClick, so double-click editing follows the same
    /// path as the Edit button.
    /// </summary>
    private void DGrid_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        BTNEdit.PerformClick();
    }
}
