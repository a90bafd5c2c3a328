/*
 * Works out the monthly salary summary for the contract being edited in FrmGharardad and keeps the
 * summary labels in step with the salary, allowance and vacation controls. Most handlers cancel
 * the shared _changeToken, make a new one and call SumHoghMazayaAsync. That method rebuilds the
 * coded rows in _clsGharardad.ListGharardadDet from the checkboxes and other inputs, sums them
 * into _sumMazaya and _sumkosor, and writes the totals to the labels on the UI thread.
 * Calculations that only fill text fields (overtime and holiday rates, leave days, leave minutes)
 * read TimeAttendanceSettings or the date fields and never call SumHoghMazayaAsync themselves.
 */
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Exceptions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendancePrint;
using TimeAttendanceUI.Forms.Gharardads;
using static TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox;

namespace TimeAttendanceUI.Forms.Gharardads;
public partial class FrmGharardad : FormExtention
{

    /// <summary>
    /// Opens FrmFormula for the current contract and adds the row it returns only when the dialog
    /// closes with OK. The totals are recalculated on every exit, so cancelling still refreshes the
    /// labels.
    /// </summary>
    private async void BtnMazayaFormula_Click(object sender, EventArgs e)
    {
        try
        {
            FrmFormula frm = new(ContextGuid, _clsGharardad);
            await frm.ShowAsync(this);
            if (frm.DialogResult == DialogResult.OK)
            {
                _clsGharardad.ListGharardadDet.Add(frm.GharardadDet);
            }
            // Cancelling the previous token makes any SumHoghMazayaAsync run still in its 100 ms
            // delay stop, so only the newest change updates the labels.
            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            CancellationToken toke = _changeToken.Token;
            await SumHoghMazayaAsync(toke);
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    private void TabControlPanel3_Enter(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Any edit to the years field starts a fresh recalculation; the code-4 row depends on this
    /// text together with cmbGroupSanavat.
    /// </summary>
    private async void TxtSanavat_TextChanged(object sender, EventArgs e)
    {
        try
        {
            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            CancellationToken token = _changeToken.Token;
            await SumHoghMazayaAsync(token);
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }

    /// <summary>
    /// Pushes the typed salary into _clsGharardad before recalculating, because the summary labels
    /// read SalaryOneMonth from it.
    /// </summary>
    private async void TxtSalary_TextChanged(object sender, EventArgs e)
    {
        try
        {
            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            CancellationToken token = _changeToken.Token;
            // A SalaryType of 0 is replaced with 2, and the combo box is updated to match, so a
            // typed salary always has a type.
            if (_clsGharardad.SalaryType == 0)
            {
                _clsGharardad.SalaryType = 2;
                CmbSalaryType.SelectedValue = _clsGharardad.SalaryType;
            }
            // If parsing fails, tryParse is 0, so SetSalaryPrice receives 0 and the box is reset
            // to "0".
            if (!decimal.TryParse(TxtSalary.Value.ToString(), out decimal tryParse))
            { TxtSalary.Text = "0"; }
            _clsGharardad.SetSalaryPrice(tryParse);
            await SumHoghMazayaAsync(token);
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// Recalculates and shows the contract totals, for calls made through the cancel-then-create
    /// pattern on _changeToken. Each input is turned into a coded row in ListGharardadDet, added
    /// when the input is active and removed when it is not. The rows are then summed and the labels
    /// updated through BeginInvoke.
    /// </summary>
    private async Task SumHoghMazayaAsync(CancellationToken token)
    {
        try
        {
            // The short delay with the check after it works as a debounce: fast typing cancels
            // earlier calls before they touch the list or the labels.
            await Task.Delay(100);

            if (token.IsCancellationRequested)
                return;

            // A null selection counts as 0, which removes the code-4 row below.
            int cmbGroupSanavatSelectedValue = 0;
            if (cmbGroupSanavat.SelectedValue != null)
            { cmbGroupSanavatSelectedValue = Convert.ToInt32(cmbGroupSanavat.SelectedValue.ToString()); }
            // Code 4 needs both a non-empty years text and a positive group. Convert.ToInt32
            // throws on non-numeric text, and the outer catch then logs it.
            if (TxtSanavat.Text != "" && cmbGroupSanavatSelectedValue > 0)
            {
                await _clsGharardad.AddNewGharardadDetAsync(4, (short)TXTStartDate.Year, cmbGroupSanavatSelectedValue, Convert.ToInt32(TxtSanavat.Text), token);
            }
            else
            { _clsGharardad.ListGharardadDet.Remove(_clsGharardad.GetHesabId(4)); }
            // The children row (code 2) is added only when the box is checked and the count is
            // above zero; a count of 0 removes it.
            if (chBxChild.Checked && NumberCountChild.Value > 0)
            {
                await _clsGharardad.AddNewGharardadDetAsync(2, NumberCountChild.Value, token);
            }
            else
            { _clsGharardad.ListGharardadDet.Remove(_clsGharardad.GetHesabId(2)); }
            if (ChbMaskan.Checked)
            {
                await _clsGharardad.AddNewGharardadDetAsync(1, 1, token);
            }
            else
            { _clsGharardad.ListGharardadDet.Remove(_clsGharardad.GetHesabId(1)); }
            if (ChbHaghTaahol.Checked)
            {
                await _clsGharardad.AddNewGharardadDetAsync(7, 1, token);
            }
            else
            { _clsGharardad.ListGharardadDet.Remove(_clsGharardad.GetHesabId(7)); }
            if (chBxKLhoarBar.Checked)
            {
                await _clsGharardad.AddNewGharardadDetAsync(3, 1, token);
            }
            else
            { _clsGharardad.ListGharardadDet.Remove(_clsGharardad.GetHesabId(3)); }
            if (chbxTaxOption.Checked)
            {
                await _clsGharardad.AddNewGharardadDetAsync(6, 1, token);
            }
            else
            { _clsGharardad.ListGharardadDet.Remove(_clsGharardad.GetHesabId(6)); }
            // Code 5 is added when either of these two radio buttons is checked.
            if (rbLeastLawLabor.Checked || rbPayloadCalculations.Checked)
            {
                await _clsGharardad.AddNewGharardadDetAsync(5, 1, token);
            }
            else
            { _clsGharardad.ListGharardadDet.Remove(_clsGharardad.GetHesabId(5)); }
            // The grid is refreshed after the list has been rebuilt and before the sums, so it
            // shows the same rows that are summed.
            SetGridDet();

            // Both sums are reset on every run because they are fields shared with the rest of the
            // form.
            _sumkosor = 0;
            _sumMazaya = 0;
            foreach (GharardadDetNew item in _clsGharardad.ListGharardadDet)
            {
                // Rows whose nValue is -1 are skipped and count toward neither sum.
                if (item.nValue != -1)
                {
                    // TypeAccount 1 goes to _sumMazaya; every other type, not just one particular
                    // code, goes to _sumkosor.
                    if (item.TypeAccount == 1)
                    {
                        _sumMazaya += item.nValue;
                    }
                    else
                    {
                        _sumkosor += item.nValue;
                    }
                }
            }

            // For example, with SalaryOneMonth 10,000,000, _sumMazaya 3,000,000 and _sumkosor
            // 1,000,000, the balance is 2,000,000 and the salary-plus label shows 12,000,000.
            decimal mondehMazayaKosorat = _sumMazaya - _sumkosor;
            string LblSumHogh_Text = _clsGharardad.SalaryOneMonth.ToString("N0");
            string LblSumHoghMazaya_Text = (_clsGharardad.SalaryOneMonth + mondehMazayaKosorat).ToString("N0");
            // UI update
            while (!this.IsHandleCreated)
            {
                // BeginInvoke needs a window handle, so the method polls until the form has one.
                // It gives up if the form is disposed or a newer change cancels this run.
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }
            // The label updates are posted to the UI thread because the code after the awaits is
            // not guaranteed to run there.
            this.BeginInvoke(() =>
            {
                try
                {
                    // Checked again inside the posted callback, because the form may close or a
                    // newer run may start between posting and running.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    LblSumkosor.Text = _sumkosor.ToString("N0");
                    LblSumMazaya.Text = _sumMazaya.ToString("N0");
                    LblMandeh.Text = mondehMazayaKosorat.ToString("N0");
                    LblSumHogh.Text = LblSumHogh_Text;
                    LblSumMazayaKosorat.Text = mondehMazayaKosorat.ToString("N0");
                    LblSumHoghMazaya.Text = LblSumHoghMazaya_Text;
                }
                catch (OperationCanceledException)
                {

                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            });
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// Recalculates so that the code-7 row follows this checkbox.
    /// </summary>
    private async void ChbHaghTahol_CheckValueChanged(object sender, EventArgs e)
    {
        try
        {
            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            CancellationToken token = _changeToken.Token;
            await SumHoghMazayaAsync(token);
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// Recalculates so that the children row follows this checkbox; errors here go to Log rather
    /// than WebErrorLog.
    /// </summary>
    private async void ChBxChild_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            CancellationToken token = _changeToken.Token;
            await SumHoghMazayaAsync(token);
        }
        catch (Exception exception)
        { Log.Error(exception, ""); }
    }
    /// <summary>
    /// The totals are refreshed only if the overtime dialog was accepted.
    /// </summary>
    private async void BtnCalOverLowTime_Click(object sender, EventArgs e)
    {
        try
        {
            if (await CalculatePriceOverTimeAsync())
            {
                _changeToken?.Cancel();
                _changeToken = new CancellationTokenSource();
                CancellationToken token = _changeToken.Token;
                await SumHoghMazayaAsync(token);
            }
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// Fills the overtime, undertime, Friday and holiday price boxes from FrmCalOverLowTime. With
    /// showUi true it shows the dialog and returns true only on OK. With showUi false it copies the
    /// form's prices directly without showing it, yet still returns false, as it does on any
    /// exception.
    /// </summary>
    private async Task<bool> CalculatePriceOverTimeAsync(bool showUi = true)
    {
        // errMsg collects the salary and leave-days inputs so that a logged exception carries the
        // values that were in the form.
        string errMsg = $"TxtSalary.Value={TxtSalary.Value}";
        try
        {
            errMsg += "TxtLeaveDays.Text=" + TxtLeaveDays.Text;
            FrmCalOverLowTime frm = new(ContextGuid, _clsGharardad);
            if (showUi)
            {
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    // The same undertime and overtime prices are written to all three copies of
                    // each box.
                    TxtPriceLowTime.Text = TxtPriceLowTime2.Text = TxtPriceLowTime3.Text = frm.GetPriceLow().ToString();
                    TxtPriceOverTime.Text = TxtPriceOverTime2.Text = TxtPriceOverTime3.Text = frm.GetPriceEzafe().ToString();
                    TxtPriceHoliday.Text = frm.GetPriceFriday().ToString();
                    TxtPriceTatil.Text = frm.GetPriceTatil().ToString();
                    return true;
                }
            }
            else
            {
                TxtPriceLowTime.Text = TxtPriceLowTime2.Text = TxtPriceLowTime3.Text = frm.GetPriceLow().ToString();
                TxtPriceOverTime.Text = TxtPriceOverTime2.Text = TxtPriceOverTime3.Text = frm.GetPriceEzafe().ToString();
                TxtPriceHoliday.Text = frm.GetPriceFriday().ToString();
                TxtPriceTatil.Text = frm.GetPriceTatil().ToString();
            }
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception, "errMsg=" + errMsg); }
        return false;
    }
    /// <summary>
    /// Pressing Space in a price box replaces its text with a default worked out from
    /// SalaryOneHourWithBaseSanavat. The overtime, Friday and holiday defaults scale it by
    /// (coefficient + 100) / 100, so a ZaribEzafeDay of 40 gives 140 percent of the hourly amount.
    /// The undertime default equals the hourly amount, and the Nobatkari boxes use fixed ratios of
    /// 1.1, 1.15 and 1.225.
    /// </summary>
    protected async override void OnKeyDown(KeyEventArgs e)
    {
        try
        {
            base.OnKeyDown(e);
            Control? sender = ActiveControl;
            // Marking Space as handled before the await keeps it from reaching the control as
            // typed input.
            if (e.KeyData == Keys.Space)
            { e.Handled = true; }
            // Settings are loaded on every key press, but only Space uses them.
            TimeAttendanceSettings timeAttendanceSettings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
            if (e.KeyData == Keys.Space)
            {
                // The field is matched by comparing the Name of ActiveControl with each box's
                // Name.
                if (sender.Name == TxtSalary.Name)
                    TxtSalary.Text = _clsGharardad.SalaryPrice.ToString("N0");
                else if (sender.Name == TxtPriceOverTime.Name)
                    TxtPriceOverTime.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * (timeAttendanceSettings.ZaribEzafeDay + 100) / 100).ToString("N0");
                else if (sender.Name == TxtPriceOverTime2.Name)
                    TxtPriceOverTime2.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * (timeAttendanceSettings.ZaribEzafeDay + 100) / 100).ToString("N0");
                else if (sender.Name == TxtPriceOverTime3.Name)
                    TxtPriceOverTime3.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * (timeAttendanceSettings.ZaribEzafeDay + 100) / 100).ToString("N0");
                else if (sender.Name == TxtPriceHoliday.Name)
                    TxtPriceHoliday.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * (timeAttendanceSettings.ZaribFriday + 100) / 100).ToString("N0");
                else if (sender.Name == TxtPriceTatil.Name)
                    TxtPriceTatil.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * (timeAttendanceSettings.ZaribTatil + 100) / 100).ToString("N0");
                else if (sender.Name == TxtPriceLowTime.Name)
                    TxtPriceLowTime.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * 100 / 100).ToString("N0");
                else if (sender.Name == TxtPriceLowTime2.Name)
                    TxtPriceLowTime2.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * 100 / 100).ToString("N0");
                else if (sender.Name == TxtPriceLowTime3.Name)
                    TxtPriceLowTime3.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * 100 / 100).ToString("N0");
                else if (sender.Name == TxtPriceNobatkari1.Name)
                    TxtPriceNobatkari1.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * 110 / 100).ToString("N0");

                else if (sender.Name == TxtPriceNobatkari2.Name)
                    TxtPriceNobatkari2.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * 11500 / 10000).ToString("N0");

                else if (sender.Name == TxtPriceNobatkari3.Name)
                    TxtPriceNobatkari3.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * 12250 / 10000).ToString("N0");
            }
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// After a Yes/No confirmation (No is the default), resets salary and rate fields to the
    /// labor-law values from the settings. The daily wage becomes the salary with SalaryType 2, and
    /// the hourly figure from _clsGharardad then drives the other rates.
    /// </summary>
    private async void BtnUpdateParametersSalary_Click(object sender, EventArgs e)
    {
        try
        {
            string lngUserConfirmUpdateLeaveConsider = "آیا مبالغ حقوق روزانه، اضافه کار، جمعه کاری، تعطیل کاری و غیره طبق قانون کار تامین اجتماعی جایگزین شود؟";
            // A translated prompt or title replaces the built-in Persian text only when the
            // dictionary has the bracketed key.
            if (trDictionary.TryGetValue("[آیا مبالغ حقوق روزانه، اضافه کار، جمعه کاری، تعطیل کاری و غیره طبق قانون کار تامین اجتماعی جایگزین شود؟]", out string? translations))
            {
                lngUserConfirmUpdateLeaveConsider = translations;
            }
            string lngTitleMessage = "توجه";
            if (trDictionary.TryGetValue("[توجه]", out translations))
            {
                lngTitleMessage = translations;
            }
            if (FMessageBox.Show(lngUserConfirmUpdateLeaveConsider, lngTitleMessage, FMessageBoxButtons.YesNo, FMessageBoxIcon.Question, FMessageBoxDefaultButton.SecondButton) != DialogResult.Yes)
            {
                return;
            }
            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            CancellationToken token = _changeToken.Token;
            TimeAttendanceSettings timeAttendanceSettings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
            _clsGharardad.SalaryType = 2;
            CmbSalaryType.SelectedValue = _clsGharardad.SalaryType;
            // SetSalaryPrice runs before the rates below are computed because they read
            // SalaryOneHourWithBaseSanavat, which is derived from the salary just set.
            _clsGharardad.SetSalaryPrice(timeAttendanceSettings.LaborLaw.DailyWage);
            TxtSalary.Text = _clsGharardad.SalaryPrice.ToString(System.Globalization.CultureInfo.CurrentCulture);
            // Overtime multiplies by OvertimeCoefficient directly, while Friday and holiday below
            // use the (coefficient + 100) / 100 percentage form.
            TxtPriceOverTime.Text = TxtPriceOverTime2.Text = TxtPriceOverTime3.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * timeAttendanceSettings.LaborLaw.OvertimeCoefficient).ToString(System.Globalization.CultureInfo.CurrentCulture);
            TxtPriceHoliday.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * (timeAttendanceSettings.ZaribFriday + 100) / 100).ToString(System.Globalization.CultureInfo.CurrentCulture);
            TxtPriceTatil.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * (timeAttendanceSettings.ZaribTatil + 100) / 100).ToString(System.Globalization.CultureInfo.CurrentCulture);
            TxtPriceLowTime.Text = TxtPriceLowTime2.Text = TxtPriceLowTime3.Text = (_clsGharardad.SalaryOneHourWithBaseSanavat * 1).ToString(System.Globalization.CultureInfo.CurrentCulture);
            // These rate boxes are cleared rather than given defaults.
            TxtPriceNobatkari1.Text = TxtPriceNobatkari2.Text = TxtPriceNobatkari3.Text = TxtPriceMission.Text = TxtPriceAbsent.Text = TxtPriceLeave.Text = TxtPriceNight.Text = "";
            // The two allowance checkboxes are ticked only for users whose access level includes
            // GharardadHaghs.
            if (UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadHaghs)
                chBxKLhoarBar.Checked = ChbMaskan.Checked = true;
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// When this option is selected, divides the current leave-days value by the number of 30-day
    /// blocks in the contract, using a minimum of 1, and relabels the field.
    /// </summary>
    private void RbCheckoutVacation_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            if (!rbCheckoutVacation.Checked)
            { return; }
            // The day span adds 2 to the date difference. For example, a difference of 89 days
            // gives 91, 91 / 30 gives 3, and a leave value of 30 becomes 10.00.
            int tedadRoozMah = (PacketParser.Utilities.CalendarToMiladi(TxtEndDate.Text).Date - PacketParser.Utilities.CalendarToMiladi(TXTStartDate.Text).Date).Days + 2 /*تعدادروزبامدمرخصی */;
            double detroach = tedadRoozMah / 30;
            if (detroach <= 0)
                detroach = 1;
            //حق مرخصی در هر ماه
            TxtLeaveDays.Text = (PacketParser.Utilities.ParseToDouble(TxtLeaveDays.Text) / detroach).ToString("N2");
            string lngHaghMorkhasi = "حق مرخصی در هر ماه(روز)";

            if (trDictionary.TryGetValue("[حق مرخصی در هر ماه(روز)]", out string? translations))
            {
                lngHaghMorkhasi = translations;
            }
            LblVacation.Text = lngHaghMorkhasi;
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// When this option is selected, sets leave days to the contract's inclusive day count times a
    /// fixed rate, rounded to two places, and shows the day count in the label.
    /// </summary>
    private void RbNotCheckoutVacation_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            if (!rbNotCheckoutVacation.Checked)
            { return; }
            //تعدادروزبامدمرخصی
            double tedadRoozMah = (PacketParser.Utilities.CalendarToMiladi(TxtEndDate.Text).Date - PacketParser.Utilities.CalendarToMiladi(TXTStartDate.Text).Date).Days + 1;
            // A negative span, with the end date before the start date, is clamped to 0, giving
            // 0.00 leave days.
            if (tedadRoozMah <= 0)
                tedadRoozMah = 0;
            double detroach = 0.07123;
            double roozBadKarkard = detroach * tedadRoozMah;
            // For example, a 364-day difference gives 365 days, and 365 × 0.07123 = 25.99895,
            // which rounds to 26.00.
            TxtLeaveDays.Text = Math.Round(roozBadKarkard, 2).ToString("N2");
            trDictionary.TryGetValue("[حق مرخصی در]", out string? translations);
            trDictionary.TryGetValue("[ ماه (روز)]", out translations);
            LblVacation.Text = string.Format("حق مرخصی در مدت {0} روز:", tedadRoozMah);
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// Limits the child count to MaxTedadOlaadInSalary from the settings, then recalculates.
    /// </summary>
    private async void NumberCountChild_ValueChanged(object sender, EventArgs e)
    {
        try
        {
            TimeAttendanceSettings timeAttendanceSettings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
            if (NumberCountChild.Value > timeAttendanceSettings.MaxTedadOlaadInSalary)
                NumberCountChild.Value = timeAttendanceSettings.MaxTedadOlaadInSalary;
            // When the count changes, the old code-2 row is removed and CountChild is updated, so
            // the recalculation below adds the row again for the new count.
            if (_clsGharardad.CountChild != NumberCountChild.Value)
            {
                _clsGharardad.ListGharardadDet.Remove(_clsGharardad.GetHesabId(2));
                _clsGharardad.CountChild = (short)NumberCountChild.Value;
            }
            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            CancellationToken token = _changeToken.Token;
            await SumHoghMazayaAsync(token);
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// Date edits reuse the handler below, which does nothing unless rbNotCheckoutVacation is
    /// checked.
    /// </summary>
    private void TXTStartAndEndDate_TextChanged(object sender, EventArgs e)
    {
        try
        {
            RbNotCheckoutVacation_CheckedChanged(new object(), new EventArgs());
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// Sets the tooltips on the overtime, Friday and holiday price labels to show the percentage
    /// each rate applies, e.g. 140 for a coefficient of 40.
    /// </summary>
    private async Task SetTooltipAsync()
    {
        // This settings load is outside the try block, so a failure here reaches the caller rather
        // than being logged.
        TimeAttendanceSettings timeAttendanceSettings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
        try
        {
            string lngTootipOverTime = string.Format("[مبلغ یک ساعت حقوق پایه] * {0}[درصد]", 100 + timeAttendanceSettings.ZaribEzafeDay);
            string lngTootipHoliday = string.Format("[مبلغ یک روز حقوق پایه] * {0}[درصد]", 100 + timeAttendanceSettings.ZaribFriday);
            string lngTootipTatil = string.Format("[مبلغ یک ساعت حقوق پایه] * {0}[درصد]", 100 + timeAttendanceSettings.ZaribTatil);
            TimeAttendanceDAL.Utility.Utility.SetTooltip(LblPriceOverTime, lngTootipOverTime, "[اضافه کاری یک ساعت]:");
            TimeAttendanceDAL.Utility.Utility.SetTooltip(LblPriceHoliday, lngTootipHoliday, "[یک ساعت جمعه کاری]:");
            TimeAttendanceDAL.Utility.Utility.SetTooltip(LblPriceTatil, lngTootipTatil, "[یک ساعت تعطیل کاری]:");
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// Applies the chosen salary type, shows the resulting SalaryPrice in the salary box and
    /// recalculates. A null selection or the value "0" is ignored.
    /// </summary>
    private async void CmbSalaryType_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (CmbSalaryType.SelectedValue == null || CmbSalaryType.SelectedValue.ToString() == "0")
                return;
            // short.Parse throws on a non-numeric value; the catch below logs it and leaves the
            // type unchanged.
            _clsGharardad.SalaryType = short.Parse(CmbSalaryType.SelectedValue.ToString()!);
            TxtSalary.Text = _clsGharardad.SalaryPrice.ToString();
            _changeToken?.Cancel();
            _changeToken = new CancellationTokenSource();
            CancellationToken token = _changeToken.Token;
            await SumHoghMazayaAsync(token);
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
    /// <summary>
    /// Stores leave as total minutes, hours × 60 + minutes. For example, 2 hours 30 minutes gives
    /// 150.
    /// </summary>
    private void TxtLeavHoures_ValueChanged(object sender, EventArgs e)
    {
        try
        {
            _clsGharardad.LeaveMinutes = (short)((PacketParser.Utilities.ParseToShort(TxtLeavHoures.Text) * 60) + PacketParser.Utilities.ParseToShort(TxtLeavMinutes.Text));
        }
        catch (Exception exception)
        { WebErrorLog.ErrorLogInstance.StartLog(exception); }
    }
}
