/*
 * Runs the report search for a person's account activity and binds the results to one of two
 * grids, chosen by _isGardeshTajmi. SearchAsync awaits the shared _gardeshTafsili task, loads the
 * saved checked items, then builds either the aggregated list through GardeshHesabBusiness or the
 * detailed list, narrowing it by the words and digits of _searchString. Binding is marshalled to
 * the UI thread once the window handle exists, and afterwards the labels and checked state are
 * refreshed. Cancellation or disposal of the form ends the search quietly at many checkpoints.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Filters;
using AccountingDal.Logger;
namespace AccountingUi.Report
{
    public partial class FRMRPTGardeshPerson : FormCustom.AccountingBaseForm
    {
        private async Task SearchAsync(CancellationToken token)
        {
            using JaegerMonitor monitor = new();
            // Breadcrumb copied into every error-log message, so a logged exception shows which
            // step was last reached.
            var __line = 0;
            var sw = Stopwatch.StartNew();
            // Collects the result of the data load; the finally block uses it to decide whether to
            // show an error dialog.
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                __line = 1;
                (await AccLogger.GetLoggerAsync(ContextGuid, token)).Debug($"FrmRptGardeshPerson.SearchAsync...");
                if (token.IsCancellationRequested || IsDisposed) return;


                __line = 2;
                // [重要][目的] 取得 GardeshTafsil（明細）資料。
                var gardeshTafsilResult = await _gardeshTafsili!;

                ret.AddReturnedValue(gardeshTafsilResult);
                // On a load error the method returns here, and the finally block then reports ret
                // to the user.
                if (ret.HasError) return;

                // 取得已勾選項目
                var checkedList = await CheckedSaveBusiness.GetAllAsync(ContextGuid, await GetReportTypeAsync(), _filter.TafsilGuid ?? Guid.Empty);
                if (IsDisposed) return;

                #region [-Time-]
                if (_isGardeshTajmi)
                {

                    _filteredTajmiForDisplay = await GardeshHesabBusiness.GetGardeshTajmieiAsync(ContextGuid, gardeshTafsilResult.value, checkedList);
                    __line = 4;

                    #region [#نمایش و یا عدم نمایش ستون مانده ها]
                    // hasQest is true only when at least one row's AsType is AghsatMain or
                    // AghsatSh; it later decides whether the two remaining-balance columns are
                    // visible.
                    bool hasQest = _filteredTajmiForDisplay?
                        .Any(q => q.AsType == (short)Document.AghsatMain || q.AsType == (short)Document.AghsatSh) == true;
                    #endregion [#نمایش و یا عدم نمایش ستون مانده ها]
                    __line = 5;

                    // 解析出這個，一次就好，別每一行重算一遍
                    decimal price1 = PacketParser.Utilities.KeepCharacters(_searchString, "0123456789").ParseToDecimal(0);

                    // Each word further narrows the previous result, so all words must match
                    // (AND), while within one word any listed field may match (OR).
                    foreach (var word in _searchString?.SplitString() ?? new List<string>())
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;
                        __line = 6;

                        _filteredTajmiForDisplay = _filteredTajmiForDisplay?
    .Where(e =>
        PacketParser.Text.StringComparisons(e.AutoDescriptionShort, word, StringComparison.OrdinalIgnoreCase) ||
        (price1 > 1000 && e.Debit == price1) ||
        (price1 > 1000 && e.Credit == price1) ||
        (price1 > 1000 && e.Rem == price1));
                    }

                    __line = 7;
                    if (_filteredTajmiForDisplay?.Any() == true)
                    {
                        foreach (var item in _filteredTajmiForDisplay)
                            item.Ischecked = false;
                    }
                    // Materialises the deferred filter chain into a sortable binding list.
                    _filteredTajmiForDisplay = _filteredTajmiForDisplay?.ToSortableBindingList(token);

                    #region Bindpart
                    __line = 8;
                    if (token.IsCancellationRequested || IsDisposed) return;
                    // Polls every 100 ms until the form has a window handle, because BeginInvoke
                    // needs one; cancellation or disposal stops the wait.
                    while (!this.IsHandleCreated) { await Task.Delay(100); if (token.IsCancellationRequested || IsDisposed) return; }
                    __line = 9;
                    if (token.IsCancellationRequested || IsDisposed) return;

                    // 建立等待 BindCompleted 的 Task
                    var bindCompleted = new TaskCompletionSource<bool>();

                    // Runs on the UI thread: assigns the data source, sets column visibility and
                    // restores the selected row. Its finally block always completes bindCompleted,
                    // so the awaiting code is released even when binding throws.
                    void onBindCompleted(object? s, EventArgs e)
                    {
                        __line = 10;
                        try
                        {
                            // 如果已經被 Cancel 或 Disposed，就直接結束，不要再碰 UI
                            if (token.IsCancellationRequested || IsDisposed) return;

                            __line = 12;

                            WebGardeshHesabBindingSource.DataSource = _filteredTajmiForDisplay;

                            dgTajmiRemWithQest.Visible =
                            dgTajmiRemWithQestTashkhis.Visible = hasQest;

                            // 還原 / 移動到適當的列
                            if (_rowindex < DGTajmi.RowCount && _rowindex > 0)
                                DGTajmi.CurrentCell = DGTajmi[SanadNO.Index, _rowindex];
                            else if (DGTajmi.RowCount > 0)
                                DGTajmi.CurrentCell = DGTajmi[SanadNO.Index, DGTajmi.RowCount - 1];
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex, $"FrmRptGardeshPerson.SearchAsync----------- Line:{__line}", nameof(SearchAsync));
                        }
                        finally
                        {
                            bindCompleted?.TrySetResult(true);
                        }

                    }



                    // Invoke 到 Handler 所屬的 UI 執行緒完成綁定
                    this.BeginInvoke((Action)(() => onBindCompleted(this, EventArgs.Empty)));

                    // 等待結果，最多 100 秒
                    if (token.IsCancellationRequested || IsDisposed) return;
                    // Waits for the binding or 100 seconds, whichever comes first; because the
                    // delay uses the token, cancellation also ends the wait without throwing from
                    // WhenAny.
                    await Task.WhenAny(bindCompleted.Task, Task.Delay(100000, token));
                    if (token.IsCancellationRequested || IsDisposed) return;
                    #endregion

                }
                #endregion [-Time-]

                #region [-Tafsil-]
                else
                {
                    // Without detail data the method returns, so the labels and checked state are
                    // not refreshed.
                    if (gardeshTafsilResult.value == null) return;

                    // Runs SetPrdAsync for all rows concurrently and waits until every one has
                    // finished before filtering.
                    await Task.WhenAll(gardeshTafsilResult.value.Select(p => p.SetPrdAsync(EnSystem.Accounting)));

                    __line = 15;
                    _filteredTafsilForDisplay = gardeshTafsilResult.value;
                    
                    __line = 16;
                    decimal price1 = PacketParser.Utilities.KeepCharacters(_searchString, "0123456789").ParseToDecimal(0);

                    // Empty words are skipped. Each remaining word must match one of five text
                    // fields or, when the digit number is above 1000, one of the amounts.
                    foreach (var word in _searchString?.SplitString() ?? new List<string>())
                    {
                        if (!string.IsNullOrEmpty(word))
                        {
                            __line = 17;
                            if (token.IsCancellationRequested || IsDisposed) return;
                            __line = 18;
                           
                            __line = 19;
                            _filteredTafsilForDisplay = _filteredTafsilForDisplay?
                                .Where(e =>
                                PacketParser.Text.StringComparisons(e.DescForDisplay, word, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(e.Description, word, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(e.RowDesc, word, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(e.SanadDesc, word, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(e.SanadNO, word, StringComparison.OrdinalIgnoreCase) ||
                                (price1 > 1000 && e.Debit == price1) ||
                                (price1 > 1000 && e.Credit == price1) ||
                                (price1 > 1000 && e.Rem == price1));
                        }
                    }
                    _filteredTafsilForDisplay = _filteredTafsilForDisplay?.ToSortableBindingList(token);
                    #region Bindpart
                    __line = 20;
                    if (token.IsCancellationRequested || IsDisposed) return;
                    __line = 21;
                    while (!this.IsHandleCreated) { await Task.Delay(100); if (token.IsCancellationRequested || IsDisposed) return; __line = 22; }
                    if (token.IsCancellationRequested || IsDisposed) return;
                    // Binds the detail grid on the UI thread; the returned handle is waited on
                    // below with EndInvoke.
                    var w = this.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            __line = 23;
                            if (token.IsCancellationRequested || IsDisposed) return;
                           
                            __line = 140;
                            WebGardeshTafsiliBindingSource.DataSource = _filteredTafsilForDisplay;
                            
                            __line = 24;
                            DGTafsil.Refresh();
                            // With no rows the delegate returns here, which leaves lblSoodPrice
                            // unchanged.
                            if (DGTafsil.RowCount <= 0) return;
                            if (_rowindex < DGTafsil.RowCount && _rowindex > 0)
                                DGTafsil.CurrentCell = DGTafsil[DG_SanadNO.Index, _rowindex];
                            else
                                DGTafsil.CurrentCell = DGTafsil[DG_SanadNO.Index, DGTafsil.RowCount - 1];
                            __line = 25;
                            // Shows the total of Sood over the bound rows in N0 format, or zero
                            // when the list is null.
                            lblSoodPrice.Text = _filteredTafsilForDisplay?.Sum(q => q.Sood).ToString("N0") ?? decimal.Zero.ToString("N0");
                        }
                        catch (Exception e)
                        {
                            WebErrorLog.Instance.StartLog(e, $"******** Line:{__line}", nameof(SearchAsync));
                        }
                    }));
                    if (token.IsCancellationRequested || IsDisposed) return;
                    // Blocks until the UI-thread delegate has finished, so the label refresh below
                    // runs after binding.
                    this.EndInvoke(w);
                    if (token.IsCancellationRequested || IsDisposed) return;
                    #endregion
                }
                #endregion [-Tafsil-]

                __line = 27;
                // Cancelling the previous source stops an older label refresh still running from
                // an earlier search.
                _refreshLableToken?.Cancel();   // 先取消舊的，避免畫面一直顯示過時的資訊
                __line = 28;
                // The new label refresh gets a 6000 ms timeout of its own, independent of the
                // search token.
                _refreshLableToken = new CancellationTokenSource(6000);
                var lableToken = _refreshLableToken.Token;
                __line = 29;
                await RefreshLabelAsync(lableToken, _isGardeshTajmi);
                // Applies the checked items loaded at the start to the freshly bound rows.
                await RefreshCheckedSaveAsync(checkedList, token);
            }
            catch (Exception e)
            {
                // Any exception is logged with the last breadcrumb and is not rethrown, so callers
                // see a normal completion.
                WebErrorLog.Instance.StartLog(e, $"////////// Line:{__line}", nameof(SearchAsync));
            }
            finally
            {
                (await AccLogger.GetLoggerAsync(ContextGuid, token)).Debug($"FrmRptGardeshPerson.SearchAsync finiehsed on {sw.ElapsedMilliseconds}(ms)");
                // The error dialog appears only for a load error and only while the form is alive,
                // has a handle and the search was not cancelled.
                if (ret.HasError && !IsDisposed && this.IsHandleCreated && !token.IsCancellationRequested)
                    await this.ShowReturnedSavedFuncInfoAsync(ret, PacketParser.Utilities.GetTranslate("خطا در یافت گردش حساب"), nameof(SearchAsync));
            }

        }
    }
}
