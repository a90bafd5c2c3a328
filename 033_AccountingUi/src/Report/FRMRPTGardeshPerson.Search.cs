/*
 * Runs a search over a person's account turnover report. It awaits a detail load started
 * elsewhere, then either builds an aggregated list or keeps the detail rows. It narrows that list
 * by the words and the digit amount in _searchString, and binds the result to the matching grid on
 * the UI thread. A line counter records progress, so each logged exception names the last step
 * reached. After binding, it restarts the label refresh and reapplies the saved checked rows.
 */
using FormCustom.Cache;
using PacketParser.BusinessExetentions;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Filters;
using EntityCache.Business;
using EntityCache.Entity.Ui;
using EntityCache.Entity.Ui.BaseInfoEntity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using DevComponents.DotNetBar;
using EntityCache.Entity.Ui.Reports;
using System.Threading;
using AccountingDal.Setting;
using AccountingDal.Logger;

namespace AccountingUi.Report
{
    public partial class FRMRPTGardeshPerson : CacheBaseForm
    {
        /// <summary>
        /// Exceptions raised inside the inner try are logged, not rethrown. Errors reported by the
        /// detail load are collected in ret and shown to the user from the finally block.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor("SearchAsync");
            // This breadcrumb value is written into every error log. The lambdas below capture it,
            // so the UI-thread delegates update the same variable.
            var line = 0;
            try
            {
                line = 1;
                var sw = System.Diagnostics.Stopwatch.StartNew();
                // Holds the result of the detail load. When that result reports an error, the
                // method returns early and the finally block shows the error.
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    AccLogger.UiLogger.Debug("FrmRptGardeshPerson.SearchAsync...");
                    // Every await is followed by a check like this one, so a cancelled search or a
                    // closed form stops before touching controls.
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    line = 2;
                    // _gardeshTafsili is an already started task; awaiting it here reuses that
                    // load, and its value feeds both branches.
                    var gardeshTafsilResult = await _gardeshTafsili;
                    ret.AddReturnedValue(gardeshTafsilResult);
                    if (ret.HasError)
                        return;
                    var reportType = await GetReportTypeAsync();
                    // Saved checked rows are looked up by context, report type and the filter's
                    // TafsilGuid, with Guid.Empty when none is set. The list is reused at the end
                    // by RefreshCheckedSaveAsync.
                    var checkedList = await CheckedSaveBusiness.GetAllAsync(ContextGuid, reportType, _filter.TafsilGuid ?? Guid.Empty);
                    if (IsDisposed)
                        return;
                    // In aggregated mode a summarized list is bound to DGTajmi. Otherwise the
                    // detail rows themselves are filtered and bound to DGTafsil.
                    if (_isGardeshTajmi)
                    {
                        var filteredList = await GardeshHesabBusiness.GetGardeshTajmieiAsync(ContextGuid, gardeshTafsilResult.value, checkedList);
                        line = 4;
                        _filteredTajmiForDisplay = filteredList;
                        // Decides whether the installment remainder columns are shown. This is
                        // true only if some row has type Qest or QestReturn.
                        var hasQest = _filteredTajmiForDisplay?.Any(q => q.AsType == EnGardeshType.Qest || q.AsType == EnGardeshType.QestReturn) == true;
                        line = 5;
                        // All digits of the search string are joined into one amount, so "rent
                        // 1,500" gives 1500. The filters below ignore amounts of 1000 or less, so
                        // short numbers only match text.
                        decimal price1 = PacketParser.Utilities.ParseToDecimal(
                            PacketParser.Utilities.KeepCharacters(_searchString, "0123456789"), 0, 0);
                        foreach (var word in _searchString?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:") ?? new List<string>())
                        {
                            if (token.IsCancellationRequested || IsDisposed)
                                return;
                            line = 6;
                            // Filters stack one per word, so a row must match every word. A row
                            // matches a word when its short description contains it, or when its
                            // Debit, Credit or Rem equals the joined amount. For "rent 1500", a
                            // row is kept if its text contains "rent" and it either contains
                            // "1500" or has an amount of 1500.
                            _filteredTajmiForDisplay =
                                _filteredTajmiForDisplay?.Where(e =>
                                    e.AutoDescriptionShort.StringComparisons(word, StringComparison.OrdinalIgnoreCase) ||
                                    price1 > 1000 && (e.Debit == price1 || e.Credit == price1 || e.Rem == price1));
                        }
                        line = 7;
                        // Clears the check flag on each remaining row, so rows start unchecked
                        // before RefreshCheckedSaveAsync reapplies the saved checks.
                        if (_filteredTajmiForDisplay?.Any() == true)
                            foreach (var item in _filteredTajmiForDisplay)
                                item.Ischecked = false;
                        // Materializes the deferred filter chain into a sortable list the grid can
                        // bind to, passing the token along.
                        _filteredTajmiForDisplay = _filteredTajmiForDisplay?.ToSortableBindingList(token);
                        line = 8;
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        // Controls cannot be invoked before the window handle exists. The method
                        // polls every 100 ms until it does, leaving early on cancellation or
                        // disposal.
                        while (!this.IsHandleCreated)
                        {
                            await Task.Delay(100);
                            if (token.IsCancellationRequested || IsDisposed)
                                return;
                        }
                        line = 9;
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        // This source is signaled from the finally of the UI delegate. The
                        // awaiting code therefore resumes whether binding succeeded, failed or
                        // returned early.
                        var bindCompleted = new TaskCompletionSource<bool>(); ;
                        this.BeginInvoke(new Action(() =>
                        {
                            line = 10;
                            try
                            {
                                if (token.IsCancellationRequested || IsDisposed)
                                    return;
                                line = 12;
                                WebGardeshHesabBindingSource.DataSource = _filteredTajmiForDisplay;
                                dgTajmiRemWithQest.Visible = dgTajmiRemWithQestTashkhis.Visible = hasQest;
                                // Restores the previous current row when _rowindex is between 1
                                // and RowCount - 1; otherwise it selects the last row. With 10
                                // rows, _rowindex 3 selects row 3, while 0 or 12 selects row 9.
                                if (_rowindex < DGTajmi.RowCount && _rowindex > 0)
                                    DGTajmi.CurrentCell = DGTajmi[SanadNO.Index, _rowindex];
                                else if (DGTajmi.RowCount > 0)
                                    DGTajmi.CurrentCell = DGTajmi[SanadNO.Index, DGTajmi.RowCount - 1];


                                return;
                            }

                            catch (Exception ex)
                            {
                                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex,
                                    $"FrmRptGardeshPerson.SearchAsync----------- Line:{line}");


                            }
                            finally
                            {
                                bindCompleted?.TrySetResult(true);
                            }
                        }));

                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        // Waits for binding, but stops waiting after 100000 ms or on cancellation.
                        // WhenAny does not throw in either case, so the following check decides
                        // whether to continue.
                        await Task.WhenAny(bindCompleted.Task, Task.Delay(100000, token));
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                    }
                    else
                    {
                        // A null value leaves the grid unchanged and skips the label and
                        // checked-row refresh.
                        if (gardeshTafsilResult.value == null)
                            return;

                        // Runs SetPrdAsync for every row concurrently, and all calls must finish
                        // before filtering starts.
                        await Task.WhenAll(gardeshTafsilResult.value.Select(p => p.SetPrdAsync(EnSystem.Acc)));
                        line = 15;
                        _filteredTafsilForDisplay = gardeshTafsilResult.value;
                        line = 16;
                        decimal price1 = PacketParser.Utilities.ParseToDecimal(
                            PacketParser.Utilities.KeepCharacters(_searchString, "0123456789"), 0, 0);
                        foreach (var word in _searchString?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:") ??
                                             new List<string>())
                        {
                            // Empty pieces from the split are skipped, so they cannot narrow the
                            // list.
                            if (string.IsNullOrEmpty(word))
                                continue;
                            line = 17;
                            if (token.IsCancellationRequested || IsDisposed)
                                return;
                            line = 18;
                            line = 19;
                            // Uses the same stacked word filter as the aggregated branch, but a
                            // word may match any of four description fields.
                            _filteredTafsilForDisplay =
                                    _filteredTafsilForDisplay?.Where(e =>
                                    e.DescForDisplay.StringComparisons(word, StringComparison.OrdinalIgnoreCase) ||
                                    e.Description.StringComparisons(word, StringComparison.OrdinalIgnoreCase) ||
                                    e.RowDesc.StringComparisons(word, StringComparison.OrdinalIgnoreCase) ||
                                    e.SanadDesc.StringComparisons(word, StringComparison.OrdinalIgnoreCase) ||
                                    price1 > 1000 && (e.Debit == price1 || e.Credit == price1 || e.Rem == price1));

                        }
                        _filteredTafsilForDisplay = _filteredTafsilForDisplay?.ToSortableBindingList(token);
                        line = 20;
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        line = 21;
                        while (!this.IsHandleCreated)
                        {
                            await Task.Delay(100);
                            if (token.IsCancellationRequested || IsDisposed)
                                return;
                            line = 22;
                        }
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        // Keeps the IAsyncResult so EndInvoke below can wait for this delegate; no
                        // completion source is used in this branch.
                        var t = this.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                line = 23;

                                if (token.IsCancellationRequested || IsDisposed)
                                    return;
                                line = 140;
                                WebGardeshTafsiliBindingSource.DataSource = _filteredTafsilForDisplay;
                                line = 24;
                                DGTafsil.Refresh();
                                if (DGTafsil.RowCount > 0)
                                {
                                    if (_rowindex < DGTafsil.RowCount && _rowindex > 0)
                                        DGTafsil.CurrentCell = DGTafsil[DG_SanadNO.Index, _rowindex];
                                    else
                                        DGTafsil.CurrentCell = DGTafsil[DG_SanadNO.Index, DGTafsil.RowCount - 1];

                                    line = 25;
                                    // Shows the sum of Sood over the filtered rows with group
                                    // separators, so 1234567 appears as 1,234,567. The label is
                                    // updated only when the grid has rows.
                                    lblSoodPrice.Text = ((_filteredTafsilForDisplay?.Sum(q => q.Sood)) ?? 0).ToString("N0");
                                }
                            }
                            catch (Exception ex)
                            {
                                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"******** Line:{line}");
                            }
                        }));
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        // Waits until the UI delegate has run before the label and checked-row
                        // refresh start.
                        this.EndInvoke(t);
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                    }
                    line = 27;
                    // Cancels any label refresh still running from an earlier search, so only the
                    // latest search updates the labels.
                    _refreshLableToken?.Cancel();
                    line = 28;
                    // This token cancels itself after 6000 ms, which bounds how long the label
                    // refresh can run.
                    _refreshLableToken = new CancellationTokenSource(6000);
                    var cancelToken = _refreshLableToken.Token;

                    line = 29;
                    await RefreshLabelAsync(cancelToken, _isGardeshTajmi);
                    // Reapplies the checked rows fetched above to the newly bound list, under the
                    // search's own token.
                    await this.RefreshCheckedSaveAsync(checkedList, token);
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"////////// Line:{line}");
                }
                finally
                {
                    AccountingDal.Logger.AccLogger.UiLogger.Debug($"FrmRptGardeshPerson.SearchAsync finiehsed on {sw.ElapsedMilliseconds}(ms)");
                    // The error dialog appears only when the load reported an error and the form
                    // is still open, has a handle and was not cancelled.
                    if (ret.HasError && !IsDisposed && this.IsHandleCreated && !token.IsCancellationRequested)
                        await this.ShowReturnedSavedFuncInfoAsync(ret,
                            "خطا در یافت گردش حساب", "SearchAsync");
                }
            }
            finally
            {

            }
        }
    }
}
