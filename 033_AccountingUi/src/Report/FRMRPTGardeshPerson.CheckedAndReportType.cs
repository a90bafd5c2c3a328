/*
 * Tracks which rows of a turnover report the user has marked, and saves those marks. The Space key
 * flips the mark on the current row, colors the row and starts a background label refresh.
 * SaveCheckedAsync then goes through the filtered rows of the active grid, cumulative or detail as
 * chosen by _isGardeshTajmi, and either saves or deletes a checked record for each row under the
 * type from GetReportTypeAsync. Return starts a cancellable sanad preview and Escape cancels it.
 * DisposeGardeshTafsiliAsync awaits the pending detail result and disposes its items.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.BusinessLayer;

namespace AccountingUi.Report
{
    public partial class FRMRPTGardeshPerson : CacheBaseForm
    {
        #region AKHAREN CHAPTER MOSTAGHIM Recal software
        /// <summary>
        /// Each row's save or delete result goes into one ReturnedSaveFuncInfo. Exceptions are
        /// logged and added to that same object rather than thrown, so callers must inspect the
        /// returned value instead of catching.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveCheckedAsync(CancellationToken cancellationToken = default)
        {
            var returnedValues = new ReturnedSaveFuncInfo()
            {
            };
            try
            {
                // The type is resolved once before the loop, so every row in this pass is saved or
                // deleted under the same report type.
                var reportType = await GetReportTypeAsync();
                if (_isGardeshTajmi)
                {
                    DGTajmi.Focus();
                    // A NAN type is replaced by the cumulative type before any record is written.
                    if (reportType == checkedTablReportType.NAN)
                        reportType = checkedTablReportType.GardeshTajmifi;
                    // Only the currently filtered rows are visited. A null list is iterated as
                    // empty, so nothing is saved or deleted.
                    foreach (var item in _filteredTajmiForDisplay ?? [])
                    {
                        var detailGuid = item.AsGuid;
                        // A row without a Guid has no key to store or delete under, so it is
                        // skipped.
                        if (!detailGuid.HasValue) continue;
                        var acId = detailGuid.Value;

                        // IsDebit is true only when Debit is strictly positive. A row with Debit 0
                        // and Credit 500 is therefore stored with IsDebit false.
                        if (item.Ischecked)
                        {
                            var res = await new CheckedSaveBusiness(ContextGuid)
                            {
                                ContextGuid = ContextGuid,
                                Guid = Guid.NewGuid(),
                                Status = true,
                                DateM = DateTime.Now,
                                Modified = DateTime.Now,
                                ReportType = reportType,
                                EntityGuid = _filter.TafsilGuid ?? Guid.Empty,
                                DetailGuid = acId,
                                IsDebit = item.Debit > 0,
                            }.SaveAsync(default, true);
                            returnedValues.AddReturnedValue(res);
                        }
                        else
                        {
                            // The delete uses the same key the save branch writes: context, report
                            // type, entity Guid (Guid.Empty when the filter has no TafsilGuid) and
                            // detail Guid. This is how unchecking a row undoes an earlier save.
                            var res = await CheckedSaveBusiness.DeleteAsync(
                                ContextGuid,
                                reportType,
                                _filter.TafsilGuid ?? Guid.Empty,
                                acId);
                            returnedValues.AddReturnedValue(res);
                        }
                    }
                }
                else
                {
                    DGTafsil.Focus();
                    if (reportType == checkedTablReportType.NAN)
                        reportType = checkedTablReportType.GardeshTafsilifi;
                    foreach (var item in _filteredTafsilForDisplay ?? [])
                    {
                        // In the detail grid the row's DetailGuid serves as the key directly, with
                        // no skip step as in the cumulative branch.
                        var detailGuid = item.DetailGuid;

                        if (item.IsChecked)
                        {
                            var res = await new CheckedSaveBusiness(ContextGuid)
                            {
                                ContextGuid = ContextGuid,
                                Guid = Guid.NewGuid(),
                                Status = true,
                                DateM = DateTime.Now,
                                Modified = DateTime.Now,
                                ReportType = reportType,
                                EntityGuid = _filter?.TafsilGuid ?? Guid.Empty,
                                DetailGuid = detailGuid,
                                IsDebit = item.Debit > 0,
                            }.SaveAsync(default, true);
                            returnedValues.AddReturnedValue(res);
                        }
                        else
                        {
                            var res = await CheckedSaveBusiness.DeleteAsync(
                                 ContextGuid,
                                 reportType,
                                 _filter.TafsilGuid ?? Guid.Empty,
                                 detailGuid);
                            returnedValues.AddReturnedValue(res);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Adding the exception to the result lets the caller see the failure alongside any
                // results already gathered.
                returnedValues.AddReturnedValue(ex);
            }

            return returnedValues;
        }

        /// <summary>
        /// A tafsil account maps to GardeshTafsili and a moein account to GardeshMoeinifi. A null
        /// account or any other HType falls back on the view: GardeshTajmifi for cumulative,
        /// GardeshTafsilifi otherwise.
        /// </summary>
        private async Task<checkedTablReportType> GetReportTypeAsync()
        {
            var tafsil = (await GetTafasilAsync())?.HType;

            checkedTablReportType reportType = tafsil switch
            {
                HesabType.tafsil => checkedTablReportType.GardeshTafsili,
                HesabType.moein => checkedTablReportType.GardeshMoeinifi,
                _ => _isGardeshTajmi ? checkedTablReportType.GardeshTajmifi : checkedTablReportType.GardeshTafsilifi,
            };
            return reportType;
        }

        /// <summary>
        /// Errors are logged and swallowed, so callers can call this without a try block.
        /// </summary>
        private async Task DisposeGardeshTafsiliAsync()
        {
            try
            {
                if (_gardeshTafsili != null)
                {
                    var res = await _gardeshTafsili;
                    // The null-conditional chain with ?? false skips the loop when the result, its
                    // value or the sequence itself is null or empty.
                    if (res?.value?.Any() ?? false)
                    {
                        foreach (var item in res.value)
                            item?.Dispose();
                    }

                    // Clearing the field makes a second call a no-op instead of awaiting and
                    // disposing the same items again.
                    _gardeshTafsili = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The handler is async void, so nothing awaits it and any exception would escape to the UI
        /// thread. That is why the whole body is wrapped and logged.
        /// </summary>
        private async void DGTafsil_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    // Marking the key as handled stops the grid's own Return behavior, which moves
                    // the selection to the next row.
                    e.Handled = true;

                    // Any preview still running is cancelled first. The new source cancels itself
                    // after 60000 ms, that is 60 seconds.
                    _loadSanadToken?.Cancel();
                    _loadSanadToken = new CancellationTokenSource(60000);
                    var token = _loadSanadToken.Token;

                    await PreviewSanadAsync(token);
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    // Escape only cancels the running preview and creates no new token.
                    _loadSanadToken?.Cancel();
                }
                else if (Keys.Space == e.KeyCode)
                {
                    if (_isGardeshTajmi)
                    {
                        // Without a current cell and row there is no item to toggle, so the
                        // handler returns before the casts.
                        if (DGTajmi?.CurrentCell == null || DGTajmi?.CurrentRow == null) return;
                        ((GardeshHesabBusiness)WebGardeshHesabBindingSource.Current).Ischecked = !((GardeshHesabBusiness)WebGardeshHesabBindingSource.Current).Ischecked;

                        // Light blue marks a checked row and white an unchecked one, so the color
                        // always follows the flag just set.
                        DGTajmi.CurrentRow.DefaultCellStyle.BackColor = ((GardeshHesabBusiness)WebGardeshHesabBindingSource.Current).Ischecked ? Color.LightBlue : Color.White;
                    }
                    else
                    {
                        if (DGTafsil?.CurrentCell == null || DGTafsil?.CurrentRow == null) return;
                        ((GardeshTafsilBusiness)WebGardeshTafsiliBindingSource.Current).IsChecked = !((GardeshTafsilBusiness)WebGardeshTafsiliBindingSource.Current).IsChecked;

                        DGTafsil.CurrentRow.DefaultCellStyle.BackColor = ((GardeshTafsilBusiness)WebGardeshTafsiliBindingSource.Current).IsChecked ? Color.LightBlue : Color.White;
                    }

                    // Each Space press cancels the previous label refresh and starts a new one
                    // with its own 60-second timeout.
                    _refreshLableToken?.Cancel();
                    _refreshLableToken = new CancellationTokenSource(60000);
                    var tkn = _refreshLableToken.Token;
                    // The refresh runs on the thread pool and is not awaited, so the key handler
                    // returns at once.
                    _ = Task.Run(() =>
                        RefreshLabelAsync(tkn, _isGardeshTajmi));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        #endregion
    }
}
