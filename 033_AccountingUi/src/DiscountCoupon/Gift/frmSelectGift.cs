/*
 * Loads one gift's detail rows in the background, filters them by the search text and lets the
 * user tick rows and enter counts before confirming. The constructor starts LoadDataAsync with a
 * 60-second token. Once the gift arrives, it keeps DetailList as _listData and starts SearchAsync,
 * which narrows that list by each search word and hands the result to the UI thread through
 * BeginInvoke. Typing in the search box restarts the search and cancels the older one.
 * SelectedGift follows the binding source's current row and is what the tick and count handlers
 * change. On OK, the amounts are checked against the gift's maximum and the chosen rows are
 * exposed in SelectedGifts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business.Accounting.Gift;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace AccountingUi.DiscountCoupon.Gift;

public partial class frmSelectGift : AccountingBaseForm
{
    /// <summary>
    /// Set first in Dispose so repeat calls return early; background tasks read it through
    /// IsDisposed before touching the form.
    /// </summary>
    private bool _isDisposed;
    /// <summary>
    /// The gift's full detail list. OK validates and selects from this list, not from the filtered
    /// view, so ticked rows hidden by the search still count.
    /// </summary>
    private IEnumerable<GiftDetailBusiness> _listData;
    private IEnumerable<GiftDetailBusiness> _filteredList;
    private CancellationTokenSource _loadDataToken;
    /// <summary>
    /// Replaced on every new search; cancelling it stops the previous search before its result
    /// reaches the grid.
    /// </summary>
    private CancellationTokenSource _searchToken;

    public Guid GiftGuid { get; private set; }
    public List<GiftDetailBusiness> SelectedGifts { get; private set; }
    public GiftDetailBusiness SelectedGift { get; private set; }
    public new GiftBusiness Gift { get; private set; }

    public string SearchString { get; private set; }

    public bool IsDisposed => _isDisposed || base.IsDisposed;


    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            // With no gift guid nothing loads, the grid stays empty and OK reports that there is
            // no data.
            if (GiftGuid == Guid.Empty || IsDisposed || token.IsCancellationRequested) return;

            Gift = await GiftBusiness.GetAsync(ContextGuid, GiftGuid, token);

            if (Gift is null || IsDisposed || token.IsCancellationRequested)
                return;

            _listData = Gift.DetailList;

            // The search token is linked to both the load token and a fresh search token, so
            // cancelling either one stops it.
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var seToken = CancellationTokenSource.CreateLinkedTokenSource(token, _searchToken.Token).Token;
            // Not awaited, so the load returns without waiting for the first search.
            Task.Run(() => SearchAsync(seToken));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            var filteredList = _listData;
            // Each non-empty word narrows the list further, so a row must match every word in code
            // or name. For example, "ab 12" keeps only rows matching both "ab" and "12". The
            // filter is lazy and runs only when it is enumerated on the UI thread.
            foreach (var item in PacketParser.Text.SplitString(SearchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
            {
                if (string.IsNullOrEmpty(item)) continue;
                filteredList = filteredList?.Where(q => PacketParser.Text.StringComparisons(q.Code, item, StringComparison.OrdinalIgnoreCase) ||
                                                      PacketParser.Text.StringComparisons(q.Name, item, StringComparison.OrdinalIgnoreCase));
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            // The search can start before the window handle exists, and BeginInvoke needs a
            // handle, so this polls every 100 ms.
            while (!IsHandleCreated)
            {
                await Task.Delay(100).ConfigureAwait(false);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            this.BeginInvoke(new Action(() =>
            {
                // Checked again because cancellation or disposal can happen while the call waits
                // in the UI queue.
                if (IsDisposed || token.IsCancellationRequested) return;

                try
                {
                    _filteredList = filteredList;
                    BindingSource.DataSource = filteredList?.OrderBy(q => q.Code).ToSortableBindingList(token);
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

    protected override void Dispose(bool disposing)
    {
        try
        {
            // FormClosed already calls Dispose(true), so a later call from the framework returns
            // here.
            if (_isDisposed)
                return;

            _isDisposed = true;
            // Cancelling the load also stops the first search, whose token is linked to this one.
            _loadDataToken?.Cancel();
            _loadDataToken?.Dispose();
            _loadDataToken = null;

            components?.Dispose();

            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    public frmSelectGift(string contextGuid, Guid giftGuid) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            GiftGuid = giftGuid;
            DGrid.Initialize(ApllicationSettings.APPSettings.Font);
            // Code, count and name cannot be edited, so only the tick and the entered count accept
            // input.
            dgCode.ReadOnly = dgCount.ReadOnly = dgName.ReadOnly = true;

            // After 60 seconds the load is abandoned, along with the search it starts.
            _loadDataToken = new CancellationTokenSource(60000);
            var token = _loadDataToken.Token;
            Task.Run(() => LoadDataAsync(token));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private async void frmSelectGift_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                // The first Escape clears the search text and the second Escape cancels the
                // dialog.
                case Keys.Escape when !string.IsNullOrEmpty(txtSearch.Text):
                    txtSearch.Text = "";
                    break;
                case Keys.Escape:
                    btnCancel.PerformClick();
                    break;
                case Keys.F5:
                    btnOk.PerformClick();
                    break;
                default:
                    await new KeyManagment(ContextGuid, this, 0).PressAsync(e);
                    break;
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void dgTypeGift_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Marking Enter as handled stops the grid's default move to the next row.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Space)
            {
                // Do to change selection
                if (SelectedGift is null || DGrid?.CurrentCell == null || DGrid?.CurrentRow == null || DGrid?.CurrentCell.ColumnIndex != dgIsChecked.Index) return;

                // Space toggles the tick only while the tick column's cell is current. The row
                // turns light blue when ticked and white when not.
                SelectedGift.IsChecked = !SelectedGift.IsChecked;
                DGrid.CurrentRow.DefaultCellStyle.BackColor = SelectedGift.IsChecked ? Color.LightBlue : Color.White;
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void txtSearch_OnKeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Moves focus to the grid so the user can go from typing straight to ticking rows.
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return) DGrid.Focus();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void BindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // Current is null when the filtered list is empty, which is why the handlers check
            // SelectedGift for null.
            SelectedGift = (GiftDetailBusiness)BindingSource.Current;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void frmSelectGift_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    #region Other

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

    private async void btnOk_OnClick(object sender, EventArgs e)
    {
        var errs = new ReturnedSaveFuncInfo();
        try
        {
            if (_listData?.Any() != true)
                await errs.AddErrorAsync(PacketParser.Utilities.GetTranslate("هیچ داده ای وجود ندارد"));

            // A ticked row with no entered count adds its full Count, and any other row adds its
            // entered count, ticked or not. For example, ticked A (Count 5, entered 0) plus
            // unticked B (entered 2) gives 7, which fails if MaxGiftCount is 6. A missing gift or
            // missing metadata gives a limit of 0.
            if ((_listData?.Sum(q => q.IsChecked && q.UserEnteredCount <= 0 ? q.Count : q.UserEnteredCount) ?? 0) > (Gift?.MetaData?.MaxGiftCount ?? 0))
                await errs.AddErrorAsync(PacketParser.Utilities.GetTranslate("تعداد هدیه انتخاب شده از تعداد هدیه مجاز بیشتر است"));

            // Returning here still runs finally, which shows the errors and keeps the dialog open.
            if (errs.HasError) return;

            SelectedGifts = _listData?.Where(q => q.IsChecked)?.ToList();
            if (SelectedGifts?.Any() == true)
            {
                foreach (var item in SelectedGifts)
                {
                    // A ticked row with no count gets its full allowed count. The maximum check
                    // above already counts such rows at this full count.
                    if (item?.UserEnteredCount <= 0)
                    {
                        item.UserEnteredCount = item.Count;
                    }
                }
            }
            // Fallback order: ticked rows first, then rows with a positive entered count, then the
            // current row alone, otherwise an error.
            if (SelectedGifts?.Any() != true) SelectedGifts = _listData?.Where(q => q.UserEnteredCount > 0).ToList();
            if (SelectedGifts?.Any() != true && SelectedGift is not null) SelectedGifts = [SelectedGift];
            if (SelectedGifts?.Any() != true)
                await errs.AddErrorAsync(PacketParser.Utilities.GetTranslate("هیچ داده ای انتخاب نشده است"));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // Recording the exception in errs makes finally show it instead of closing with OK.
            errs.AddReturnedValue(ex);
        }
        finally
        {
            if (errs.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(errs, "پیغام سیستم");
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    private void txtSearch_OnTextChanged(object sender, EventArgs e)
    {
        try
        {
            // Stored first because SearchAsync reads this property, not the text box.
            SearchString = txtSearch.Text;
            // Cancelling the older search keeps its slower result from overwriting the newer one.
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var token = _searchToken.Token;
            Task.Run(() => SearchAsync(token));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void DGrid_MouseClick(object sender, MouseEventArgs e)
    {
        try
        {
            // Right clicks never toggle a tick.
            if (e.Button == MouseButtons.Right) return;

            // Do to change selection
            if (SelectedGift is null || DGrid?.CurrentCell == null || DGrid?.CurrentRow == null || DGrid?.CurrentCell.ColumnIndex != dgIsChecked.Index) return;

            SelectedGift.IsChecked = !SelectedGift.IsChecked;
            DGrid.CurrentRow.DefaultCellStyle.BackColor = SelectedGift.IsChecked ? Color.LightBlue : Color.White;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void DGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            // Skips end-edit events that are not for the current cell.
            if (SelectedGift is null || DGrid.CurrentCell.ColumnIndex != e.ColumnIndex || DGrid.CurrentCell.RowIndex != e.RowIndex)
                return;

            // An empty or zero entered count is stored as zero in both the cell and the row
            // object, even when the edited column was another one.
            if (DGrid[dgUserEnteredCount.Index, e.RowIndex].Value == null || (decimal)DGrid[dgUserEnteredCount.Index, e.RowIndex].Value == decimal.Zero)
            {
                DGrid[dgUserEnteredCount.Index, e.RowIndex].Value = decimal.Zero;
                SelectedGift.UserEnteredCount = decimal.Zero;
            }
            else
            {
                if (e.ColumnIndex == dgUserEnteredCount.Index)
                {
                    // An entered 2.34567 becomes 2.346 in both the cell and the row object.
                    var val = PacketParser.Utilities.ParseToDecimal((DGrid[dgUserEnteredCount.Index, e.RowIndex].Value.ToString()));
                    DGrid[dgUserEnteredCount.Index, e.RowIndex].Value = Math.Round(val, 3);
                    SelectedGift.UserEnteredCount = Math.Round(val, 3);
                    DGrid.Refresh();
                }

                // Index 4 is the entered-count column, so after a non-zero entry the next row's
                // count is ready for typing; on the last row the cell stays put.
                if (DGrid.RowCount > (DGrid.CurrentRow.Index + 1))
                    DGrid.CurrentCell = DGrid.Rows[DGrid.CurrentRow.Index + 1].Cells[4];
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    #endregion
}
