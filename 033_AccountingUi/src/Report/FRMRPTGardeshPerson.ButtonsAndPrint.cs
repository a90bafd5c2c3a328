/*
 * Handles the person account-turnover report's grid keys, disposal, printing and report-type
 * choice, all driven by shared form state: `_isGardeshTajmi` picks the aggregated (Tajmi) or
 * detailed (Tafsil) grid and data, and `_filter` supplies the Tafsil guid. In the grids, Enter
 * starts a cancellable preview and Space toggles row selection, then refreshes a label in the
 * background. Each of these jobs has its own token source, and a new key press cancels the job it
 * replaces. Printing maps the current mode's data, either the filtered Tajmi list or the awaited
 * `_gardeshTafsili` task, into report rows for `frmOptionalPrint`.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Utilities;
using Color = System.Drawing.Color;

namespace AccountingUi.Report
{
    /// <summary>
    /// فرم گزارش گردش حساب به تفکیک تفصیلی و تجمیعی برای اشخاص
    /// </summary>
    public partial class FRMRPTGardeshPerson: AccountingBaseForm
    {
        /// <summary>
        /// Runs `ApplyAccessAsync` with `CancellationToken.None`, so callers of `ldr` cannot cancel
        /// it.
        /// </summary>
        private Task ldr() { return ApplyAccessAsync(CancellationToken.None); }

        #region Buttons and GUI Events

        /// <summary>
        /// مدیریت کلید Enter و Space در جدول‌ها با ابطال عملیات‌های ناهمگام قبلی
        /// </summary>
        private async void DG_KeyDown(
            object sender,
            KeyEventArgs e)
        {
            try
            {
                // Enter cancels any preview still running, then starts a new one whose token also
                // cancels itself after 60000 ms (60 seconds).
                if (e.KeyCode == Keys.Return)
                {
                    // Marking the key handled keeps the grid from also acting on Enter itself,
                    // such as moving to the next row.
                    e.Handled = true;
                    _loadSanadToken?.Cancel();
                    _loadSanadToken = new CancellationTokenSource(60000);
                    await PreviewSanadAsync(_loadSanadToken.Token);
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    // Escape only cancels a pending preview and starts nothing new.
                    _loadSanadToken?.Cancel();
                }
                else if (Keys.Space == e.KeyCode)
                {
                    // بررسی وجودی فعالیت سلول جاری تا از پردازش سلولی مجازی یا خالی در جدول‌های حسابی و تفصیلی جلوگیری شود
                    if (_isGardeshTajmi)
                    {
                        // Returning here also skips the label refresh below, so nothing changes
                        // when there is no current row.
                        if (DGTajmi?.CurrentCell == null || DGTajmi?.CurrentRow == null)
                        {
                            return;
                        }

                        // The row turns light blue when the flag becomes true and white when it
                        // becomes false, so the row colour always tracks the toggled flag.
                        CurrentTajmi.Ischecked = !CurrentTajmi.Ischecked;
                        DGTajmi.CurrentRow.DefaultCellStyle.BackColor = CurrentTajmi.Ischecked ? Color.LightBlue : Color.White;
                    }
                    else
                    {
                        if (DGTafsil?.CurrentCell == null || DGTafsil?.CurrentRow == null)
                        {
                            return;
                        }

                        CurrentTafsil.IsChecked = !CurrentTafsil.IsChecked;
                        DGTafsil.CurrentRow.DefaultCellStyle.BackColor = CurrentTafsil.IsChecked ? Color.LightBlue : Color.White;
                    }

                    // Each Space press cancels the previous refresh, so a burst of presses should
                    // leave only the latest refresh running. The token is copied to a local so the
                    // background lambda keeps this press's token even if the field is replaced.
                    _refreshLableToken?.Cancel();
                    _refreshLableToken = new CancellationTokenSource(60000);
                    CancellationToken tkn = _refreshLableToken.Token;

                    // The mode is read now and passed in, so the refresh uses the mode current at
                    // the time of the press. The task is not awaited.
                    _ = Task.Run(() => RefreshLabelAsync(tkn, _isGardeshTajmi));
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the user sees no message from this handler.
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Awaits the pending Tafsil load, disposes each non-null item, then clears the field so a
        /// later call returns at once. If the awaited task throws, the error is logged and the
        /// field stays set.
        /// </summary>
        private async Task DoDispose()
        {
            try
            {
                if (_gardeshTafsili == null)
                {
                    return;
                }
                var result = await _gardeshTafsili;
                if (result?.value?.Any() == true)
                {
                    foreach (var item in result.value)
                    {
                        item?.Dispose();
                    }
                }
                _gardeshTafsili = null;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        #endregion
        #region Report
        /// <summary>
        /// بازیابی جزئیات بافت اصلی تفصیلی بر اساس کلید لغو شده پس از تغییر جدول‌ها
        /// </summary>
        private async Task<TafsilBusiness> GetTafasilAsync(CancellationToken token)
        {
            try
            {
                // A missing filter or an empty `TafsilGuid` yields null, which makes `CheckState`
                // fall through to its default branch.
                if ((_filter?.TafsilGuid ?? Guid.Empty) == Guid.Empty)
                {
                    return null;
                }
                return await TafsilBusiness.GetAsync(ContextGuid, system, (Guid)_filter.TafsilGuid, "", token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Rethrows after logging, so callers still see the failure.
                throw;
            }
        }
        /// <summary>
        /// محاسبه گزارش گردش حساب بصورت ناهمگام بهینه و فرآخوانی نمایش فرم گزارش
        /// </summary>
        private async void BtnPrint_Click(object? sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BtnPrint_Click));

            var info = new ReturnedSaveFuncInfo();

            try
            {
                // Does nothing unless the button is both enabled and visible.
                if (!BtnPrint.Enabled || !BtnPrint.Visible)
                {
                    return;
                }

                List<GradeshReportBusiness> deliverySheet;
                StiType stype;

                if (_isGardeshTajmi)
                {
                    DGTajmi.Focus();
                    // An empty or null filtered list ends the handler without printing or showing
                    // an error.
                    if (_filteredTajmiForDisplay?.Any() != true)
                    {
                        return;
                    }

                    stype = StiType.GardeshHesab;
                    deliverySheet = await GardeshHesabMapper.Instance.MapListAsync(
                        ContextGuid, 
                        _filteredTajmiForDisplay, 
                        new List<GradeshReportBusiness>());
                }
                else
                {
                    DGTafsil.Focus();
                    // The load result is added to `info` so any error it carries is shown by the
                    // `finally` block even after the early return.
                    var result = await _gardeshTafsili;
                    info.AddReturnedValue(result);
                    if (result.HasError || result?.value?.Any() != true)
                    {
                        return;
                    }
                    
                    stype = StiType.GardeshTafsil;
                    deliverySheet = await GardeshTafsilMapper.Instance.MapListAsync(
                        ContextGuid, 
                        result.value, 
                        new List<GradeshReportBusiness>());
                }
                // Needs `_filter.TafsilGuid` to hold a value; otherwise `.Value` throws, and the
                // exception is caught and reported below.
                frmOptionalPrint frm = new(
                        ContextGuid,
                    stype,
                    deliverySheet,
                    "",
                    _filter.TafsilGuid.Value);

                FormCustom.Utilities.CheckVisibility(this);

                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                info.AddReturnedValue(ex, "", "BtnPrint_Click");
            }
            finally
            {
                // Shows the error dialog only while the form still exists.
                if (!IsDisposed && info.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(info, GetTranslate("خطا در چاپ گزارش گردش حساب"));
                }
            }
        }

        #endregion

        /// <summary>
        /// Maps the Tafsil's `HType` to a report type: `BankDetail` gives Bank and `Cash` gives
        /// Cash. Any other type, or no Tafsil, gives moein in Tajmi mode and tafzeli otherwise.
        /// </summary>
        private async Task<checkedTablReportType> CheckState()
        {
            switch ((await GetTafasilAsync(CancellationToken.None))?.HType)
            {
                case HesabType.BankDetail:
                    return checkedTablReportType.Bank;
                case HesabType.Cash:
                    return checkedTablReportType.Cash;
                default:

                    return _isGardeshTajmi ? checkedTablReportType.moein : checkedTablReportType.tafzeli;
            }

        }
    }
}
