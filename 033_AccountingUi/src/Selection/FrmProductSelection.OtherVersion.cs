/*
 * Runs a two-pane product picker: the right side shows product groups and the active products of
 * the selected group and its child groups, and the left side shows the detail rows of the
 * PrdSelectedBusiness passed to the constructor. Both lists load off the UI thread, each under its
 * own cancellation source: _loadDataToken for the right product list and _searchToken for the left
 * filtered list. Each new request cancels the previous one, and results reach the grids through
 * BeginInvoke. Checked right rows are copied into cls.DetList and checked left rows are removed
 * from it, and each change restarts the left load. Saving writes cls, offers to print it, and
 * closes the form with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;

namespace AccountingUi.Selection;

public partial class FrmProductSelection : CacheBaseForm
{
    /// <summary>
    /// The selection being edited. Its DetList feeds the left grid. It is set once in the
    /// constructor and saved by BTNSave_Click.
    /// </summary>
    EntityCache.Business.Accounting.PrdSelectedBusiness cls;

    /// <summary>
    /// Guards the right-hand product load. Every new request cancels this source and replaces it,
    /// so only the latest load may write to VProductsBindingSource.
    /// </summary>
    private CancellationTokenSource _loadDataToken = new();
    /// <summary>
    /// Guards the left-hand detail filter in the same way. It is replaced on every search, copy or
    /// delete.
    /// </summary>
    private CancellationTokenSource _searchToken = new();

    /// <summary>
    /// CurrentItem
    /// </summary>
    EntityCache.Business.Accounting.PrdSelectedDetListBusiness Current
    {
        // Returns null when the binding source has no current item or the item is of another type.
        // DGridSelect_CellClick relies on that null to ignore the click.
        get => pRDDetBindingSource?.Current as EntityCache.Business.Accounting.PrdSelectedDetListBusiness;
    }

    /// <summary>
    /// مقدار گروه انتخاب شده
    /// </summary>
    /// <value>
    /// مقدار
    /// </value>
    private System.Guid SelectedGroupGuid
    {
        get
        {
            // With no current group row, Guid.Empty is returned.
            if (DGGroup.CurrentRow == null)
            {
                return System.Guid.Empty;
            }
            else
            {
                // The cast assumes the hidden DGGroup_Guid column holds a Guid. Any other value
                // throws, and the caller's catch logs it.
                return (System.Guid)DGGroup[DGGroup_Guid.Index, DGGroup.CurrentRow.Index].Value;
            }
        }
    }

    /// <summary>
    /// متن جستجو لیست انتخابی
    /// </summary>
    public string DetailSearchString { get; private set; }
    public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

    /// <summary>
    /// لود خودکار گروه ها
    /// </summary>
    private async Task LoadGroupsAsync(CancellationToken token = default)
    {
        try
        {
            // Any failure is only logged, which leaves the group grid empty. A null result also
            // clears the data source.
            var groups = await EntityCache.Business.PrdGroupBusiness.GetAllAsync(ContextGuid, new() { System = system}, default);
            ProductsgroupBindingSource.DataSource = groups?.ToSortableBindingList(token);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// لود خودکار جزئیات
    /// </summary>
    private async Task LoadDataDetAsync(CancellationToken token)
    {
        // A breadcrumb written into every logged error, so an exception logged as "#Line_5"
        // happened while filtering with a word.
        int line = 0;

        try
        {
            // Filtering starts from the full DetList on every run, so words from an earlier search
            // never carry over.
            _filteredListDetail = cls.DetList;
            line = 1;
            if (token.IsCancellationRequested || IsDisposed)
            {
                return;
            }

            line = 2;
            // Splits the left search text on spaces, slashes, line breaks, tabs and the listed
            // punctuation, including the Arabic-script question mark and comma.
            var tktWord = PacketParser.Text.SplitString(DetailSearchString, " " + @"/\" + "\r\n" + "\t" + ")(-_=+%$#@*|><,`~'\".?؟،;:");
            line = 3;
            // A null or empty word list leaves _filteredListDetail as the whole DetList.
            if (tktWord?.Count > 0)
            {

                foreach (string item in tktWord)
                {
                    line = 4;
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }
                    line = 5;
                    if (!string.IsNullOrEmpty(item))
                    {
                        // Each word adds a Where, so words combine with AND, while code and name
                        // combine with OR. For example, the words "ab" and "cd" keep a row only if
                        // "ab" is in its code or name and "cd" is too. Where is lazy, so nothing
                        // runs until the list is enumerated.
                        _filteredListDetail = _filteredListDetail?.Where(x => x.PrdCode.Contains(item) || x.PrdName.Contains(item));
                    }

                    line = 6;
                }
            }

            line = 7;
            if (token.IsCancellationRequested || IsDisposed)
            {
                return;
            }
            line = 8;
            // BeginInvoke needs a window handle, so this polls every 100 ms until the form has
            // one, stopping early on cancel or dispose.
            while (!IsHandleCreated)
            {
                line = 9;
                await Task.Delay(100);
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }
            }
            line = 10;
            if (token.IsCancellationRequested || IsDisposed)
            {
                return;
            }
            // Marshals the binding change onto the UI thread. The queued call is not awaited.
            _ = BeginInvoke(new Action(() =>
            {
                try
                {
                    line = 11;
                    // The token may have been cancelled between queueing and running, and a newer
                    // search then owns the grid.
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }
                    // The lazy filter is enumerated here, on the UI thread.
                    pRDDetBindingSource.DataSource = _filteredListDetail?.ToSortableBindingList(token);
                }
                catch (Exception exx)
                {
                    Serilog.Log.Error(exx, $"#Line_{line}");
                }
            }));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, $"#Line_{line}");
        }
    }

    /// <summary>
    /// Shared by all LoadDataDetAsync runs. Each run reassigns it before filtering.
    /// </summary>
    private IEnumerable<EntityCache.Business.Accounting.PrdSelectedDetListBusiness> _filteredListDetail;

    /// <summary>
    /// لود خودکار کالا
    /// </summary>
    private async Task LoadDataPrdAsync(CancellationToken token, string SearchText)
    {

        try
        {
            // Polls every 200 ms until the handle exists, because the result is applied through
            // BeginInvoke.
            while (!IsHandleCreated)
            {
                await Task.Delay(200);

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }

            // The group Guids the product query is limited to. The list stays empty when no group
            // is found.
            List<Guid> groups = new();

            EntityCache.Business.PrdGroupBusiness selectedGroup = await EntityCache.Business.PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid, default, "");

            if (selectedGroup != null)
            {
                // If the group has children, the Guids returned here are used. Otherwise only
                // SelectedGroupGuid itself is used.
                var childGroups = await selectedGroup.GetGroupAndChildsAsync(system, default, true);
                if (childGroups != null && childGroups.Any())
                {
                    groups.AddRange(childGroups.Select(q => q.Guid));
                }
                else
                {
                    groups.Add(SelectedGroupGuid);
                }

            }
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            // Asks for products with Status true whose code, name or barcode match SearchText
            // under the code_Name_barCOde option, limited to the collected groups.
            var filter = new EntityCache.Filters.ProductCompactFilter()
            {
                SearchText = SearchText,
                ProductSearchOption = PacketParser.Entities.ProductSearchOption.code_Name_barCOde,
                Status = true,
                GroupGuids = groups,

            };
            var products = await EntityCache.Business.ProductCompactBusiness.GetAllAsync(ContextGuid, system, filter, token);

            // Converted before switching threads, so the UI-thread call only assigns the list.
            products = products?.ToSortableBindingList(token);

            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            _ = BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                    // A late run whose token has been cancelled returns above, so the grid never
                    // shows a stale group.
                    VProductsBindingSource.DataSource = products;

                    // Once the product grid changes, the left list is reloaded under a fresh
                    // 60-second source. That new source cancels any left load still running.
                    _searchToken?.Cancel();
                    _searchToken = new(60000);
                    var searchToken = _searchToken.Token;
                    _ = Task.Run(() => LoadDataDetAsync(searchToken));
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// تغییر حالت نمایش چک باکس ستون چک سمت راست
    /// </summary>
    private void InverthCheck_Right()
    {
        try
        {
            // With no rows there is nothing to toggle.
            if (DGrid.RowCount <= 0)
            {
                return;
            }

            // Toggles the flag on the bound object rather than the cell. The check column is bound
            // to IsChecked, so the grid follows.
            if (VProductsBindingSource.Current is EntityCache.Business.ProductCompactBusiness compact)
            {
                compact.IsChecked = !compact.IsChecked;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// انتقال همه _مجموعه انتخاب شده به لیست سمت چپ_
    /// </summary>
    private async Task Move2LeftAsync()
    {
        try
        {
            // An empty right grid copies nothing and skips the left reload.
            if (DGrid.RowCount == 0)
            {
                return;
            }

            // Walks every right row. Each checked row is copied and then unchecked, so pressing
            // select again does not resubmit it.
            for (int i = 0; i < DGrid.RowCount; i++)
            {
                bool value = false;
                // A null check cell counts as unchecked.
                if (DGrid[DGR_Checked.Index, i].Value != null)
                {
                    value = (bool)DGrid[DGR_Checked.Index, i].Value;
                }
                else
                {
                    value = false;
                }
                if (value)
                {
                    // Copies run one after another on the UI thread, since each is awaited inside
                    // the loop.
                    await Move2LeftAsync(i);
                    DGrid[DGR_Checked.Index, i].Value = false;
                }
            }

            // Reloads the left list once after all copies, under a fresh token.
            _searchToken?.Cancel();
            _searchToken = new(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => LoadDataDetAsync(token));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// انتقال _سطر انتخابی به لیست سمت چپ_
    /// </summary>
    private async Task Move2LeftAsync(int index)
    {
        try
        {
            // Reads the product Guid from the hidden DGR_GUID column of the given row.
            Guid prdGuid = (Guid)DGrid[DGR_GUID.Index, index].Value;
            // Skips products that are already in DetList, compared by GetPrdGuid. This keeps one
            // detail row per product.
            if (cls.DetList.FirstOrDefault(p => p.GetPrdGuid() == prdGuid) is not null)
            {
                return; // Product already in the list
            }

            // Each detail row gets its own new Guid. That Guid is what BTNDelete_Click later
            // removes by.
            var item = new EntityCache.Business.Accounting.PrdSelectedDetListBusiness(ContextGuid)
            {
                Guid = Guid.NewGuid(),
            };
            // Links the row to the product for the accounting system. The returned value is
            // discarded.
            _ = await item.SetPrdGuid(prdGuid, PacketParser.Entities.EnSystem.accounting, default);
            cls.AddToDetList(item);
        }
        catch (Exception ex)
        {
            // A failure is logged and swallowed, so the calling loop goes on with the next checked
            // row.
            Serilog.Log.Error(ex, "");

        }

    }

    /// <summary>
    /// محاسبه و نمایش وضعیت برچسب های سمت راست
    /// </summary>
    private void RefreshLabelsRight()
    {
        try
        {
            // An empty grid leaves the labels showing their previous values.
            if (DGrid.RowCount == 0)
            {
                return;
            }

            var y = 0;

            // Counts checked rows in y. If any check cell is null the method returns and neither
            // label is updated. With 5 rows and 2 checked, LBLKol_R shows 5 and LBLSelected_R
            // shows 2 followed by the unit suffix.
            for (int i = 0; i <= DGrid.RowCount - 1; i++)
            {
                if (DGrid[DGR_Checked.Index, i].Value == null)
                {
                    return;
                }
                if ((bool)DGrid[DGR_Checked.Index, i].Value)
                {
                    y++;
                }
            }

            // The total is written without the suffix that the selected count gets.
            LBLKol_R.Text = DGrid.Rows.Count.ToString();
            LBLSelected_R.Text = y.ToString() + " عدد ";
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// محاسبه و نمایش وضعیت برچسب های سمت چپ
    /// </summary>
    private void RefreshLabelsLeft()
    {
        try
        {
            // Mirrors RefreshLabelsRight for the left grid, with the same early returns on an
            // empty grid or a null check cell.
            if (DGridSelect.RowCount == 0)
            {
                return;
            }

            int y = 0;
            for (int i = 0; i <= DGridSelect.RowCount - 1; i++)
            {
                if (DGridSelect[DGL_Checked.Index, i].Value == null)
                {
                    return;
                }
                if ((bool)DGridSelect[DGL_Checked.Index, i].Value)
                {
                    y++;
                }
            }

            // The left total carries the same suffix as the selected count.
            LBLKol_L.Text = DGridSelect.RowCount.ToString() + " عدد ";
            LBLSelected_L.Text = y.ToString() + " عدد ";
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// selectedPrd must not be null. Dereferencing cls below would throw, and the catch would only
    /// log it, leaving a half-initialised form.
    /// </summary>
    public FrmProductSelection(string contextGuid, EntityCache.Business.Accounting.PrdSelectedBusiness selectedPrd, AccountingDal.Access.Interfaces.IMenuAccess _menu) : base(contextGuid)
    {
        try
        {
            InitializeComponent();

            Access = _menu;

            // Cancels the source created by the field initializer and replaces it with one that
            // cancels itself after 60 000 ms.
            _loadDataToken.Cancel();
            _loadDataToken = new(60000);
            var token = _loadDataToken.Token;

            cls = selectedPrd;
            // Both loads are started without awaiting. The group load gets no token.
            _ = LoadGroupsAsync();
            _ = LoadDataPrdAsync(token, "");

            // The grids may still be empty here, in which case both methods return without
            // changing the labels.
            RefreshLabelsRight();
            RefreshLabelsLeft();

            // The window title gets an edit or add prefix depending on ChangeStatus, followed by
            // the list title.
            this.Text = cls.ChangeStatus == PacketParser.Entities.EntityChangeSt.edit ? $@" ویرایش : {cls?.Title} " : $@" اضافه : {cls?.Title} ";
            TxtNameGroup.Text = PacketParser.Text.FixString(cls.Title);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void FrmProductMain_GotFocus(object sender, EventArgs e)
    {
        DGrid.Focus();
    }

    /// <summary>
    /// Greys the selection color while the group grid has no focus. DGGroup_Enter restores the
    /// blue.
    /// </summary>
    private void DGGroup_Leave(object sender, EventArgs e)
    {
        DGGroup.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
    }

    /// <summary>
    /// Return and Left both hand focus to the product grid. Setting Handled suppresses the grid's
    /// own handling of those keys.
    /// </summary>
    private void DGGroup_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    {
                        e.Handled = true;
                        DGrid.Focus();
                        break;
                    }

                case Keys.Left:
                    {
                        e.Handled = true;
                        DGrid.Focus();
                        break;
                    }
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void DGGroup_Enter(object sender, EventArgs e)
    {
        DGGroup.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(255, 51, 153, 255);
    }

    /// <summary>
    /// Every cell entry in the group grid starts a new product load and cancels the previous one.
    /// The search text is read here on the UI thread and passed into the task, because the control
    /// must not be read from the worker.
    /// </summary>
    private void DGGroup_CellEnter(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            _loadDataToken.Cancel();
            _loadDataToken = new(60000);
            var token = _loadDataToken.Token;
            var searchText = TXTSearch_R.Text;
            _ = Task.Run(() => LoadDataPrdAsync(token, searchText));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// A click on any cell toggles the current row and recounts the right labels.
    /// </summary>
    private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (DGrid.RowCount == 0)
            {
                return;
            }
            InverthCheck_Right();
            RefreshLabelsRight();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void DGrid_Enter(object sender, EventArgs e)
    {
        DGrid.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(255, 51, 153, 255);
    }

    private void DGrid_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    {
                        // Space does nothing without a current row.
                        if (DGrid.CurrentRow == null)
                        {
                            return;
                        }
                        // Space toggles the check cell only when focus is on another column. A
                        // null cell value makes the cast throw, which the catch logs.
                        if (DGrid.CurrentCell.ColumnIndex != DGR_Checked.Index)
                        {
                            DGrid[DGR_Checked.Index, DGrid.CurrentRow.Index].Value = (bool)DGrid[DGR_Checked.Index, DGrid.CurrentRow.Index].Value == false;
                        }

                        break;
                    }

                // Right moves focus to the group grid only if that grid can take it.
                case Keys.Right:
                    {
                        if (DGGroup.Enabled && DGGroup.Visible)
                        {
                            e.Handled = true;
                            DGGroup.Focus();
                        }

                        break;
                    }
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private async void BTNSelect_Click(object sender, EventArgs e)
    {
        try
        {
            // Waits for every copy to finish before recounting, so the labels see the rows already
            // unchecked.
            await Move2LeftAsync();
            RefreshLabelsRight();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private async void BTNSave_Click(object sender, EventArgs e)
    {
        // Collects the save result, or the exception, for the finally block.
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new();
        try
        {
            var currentCashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            _ = DGrid.Focus();
            // A list with no owner yet gets the current cashier's Guid. An existing owner is kept.
            if (cls.UserGuid == default)
            {
                cls.UserGuid = currentCashier.Guid;
            }

            // The title is taken from the textbox at save time, passed through FixString.
            cls.Title = PacketParser.Text.FixString(TxtNameGroup.Text);
            res.AddReturnedValue(
                await cls.SaveAsync(PacketParser.Entities.EnSystem.accounting),
                PacketParser.Entities.ReturnedState.none);

            if (!res.HasError)
            {
                // The print prompt appears only after a save without errors.
                if (MessageBox.Show(this, "مایل به چاپ کالاهای انتخابی می باشید؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    _ = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    var reportGenerator = await PrintV6.ReportGenerator.GetFactoryAsync(ContextGuid, PacketParser.Entities.StiType.selectionProduct, null);
                    // Points the report at the list just saved.
                    reportGenerator.SanadGuid = cls.Guid;
                    await reportGenerator.PrintAsync(this);
                }
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            // On error the message is shown and the form stays open. Otherwise the form closes
            // with OK, whether or not printing was chosen.
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    /// <summary>
    /// The next four handlers recount labels whenever rows change state or an edit begins.
    /// </summary>
    private void DGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
        RefreshLabelsRight();
    }

    private void DGrid_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
    {
        RefreshLabelsRight();
    }

    private void DGridSelect_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
    {
        RefreshLabelsLeft();
    }

    private void DGridSelect_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
        RefreshLabelsLeft();
    }

    private void DGridSelect_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            // Clicks that arrive with no current detail row are ignored.
            if (Current == null)
            {
                return;
            }
            // Toggles the bound detail object, and the grid's IsChecked column shows the change.
            Current.IsChecked = !Current.IsChecked;

            RefreshLabelsLeft();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// انتخاب همه
    /// </summary>
    private void CMSRAll_Click(object sender, EventArgs e)
    {
        try
        {
            if (DGrid.RowCount == 0)
            {
                return;
            }

            // Writes the cell directly. DGR_Checked is bound to IsChecked, so the product objects
            // change too.
            for (int i = 0; i <= DGrid.RowCount - 1; i++)
            {
                DGrid[DGR_Checked.Index, i].Value = true;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// هیچکدام
    /// </summary>
    private void CMSRNone_Click(object sender, EventArgs e)
    {
        try
        {
            if (DGrid.RowCount == 0)
            {
                return;
            }

            for (int i = 0; i <= DGrid.RowCount - 1; i++)
            {
                DGrid[DGR_Checked.Index, i].Value = false;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// معکوس کردن انتخاب ها
    /// </summary>
    private void CMSRInverse_Click(object sender, EventArgs e)
    {
        try
        {
            if (DGrid.RowCount == 0)
            {
                return;
            }

            for (int i = 0; i <= DGrid.RowCount - 1; i++)
            {
                // A null check cell makes the cast throw. Rows from that one on are then left as
                // they were, and the error is logged.
                DGrid[DGR_Checked.Index, i].Value = (bool)DGrid[DGR_Checked.Index, i].Value == false;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void BTNDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // An empty DetList needs neither removal nor reload.
            if (cls.DetList.Count == 0)
            {
                return;
            }
            // Walks from the end, so lower indices are still valid if a removal shrinks DetList.
            for (int i = cls.DetList.Count - 1; i != -1; i--)
            {
                if (cls.DetList[i].IsChecked)
                {
                    // Removes by the detail row's own Guid, not the product Guid.
                    _ = cls.RemoveFromDetList(null, cls.DetList[i].Guid);
                }
            }
            // Restarts the left load so the removed rows leave the grid.
            _searchToken?.Cancel();
            _searchToken = new(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => LoadDataDetAsync(token));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Each keystroke cancels the running product load and starts a new one with the current text.
    /// Only the last keystroke's load reaches the grid.
    /// </summary>
    private void TXTSearch_R_TextChanged(object sender, EventArgs e)
    {
        try
        {
            _loadDataToken.Cancel();
            _loadDataToken = new(60000);
            var token = _loadDataToken.Token;
            var searchText = TXTSearch_R.Text;
            _ = Task.Run(() => LoadDataPrdAsync(token, searchText));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void TXTSearch_L_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // Stored before the task starts, because LoadDataDetAsync reads DetailSearchString
            // rather than taking the text as an argument.
            DetailSearchString = TXTSearch_L.Text;
            _searchToken?.Cancel();
            _searchToken = new(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => LoadDataDetAsync(token));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The search boxes are yellow while focused and white otherwise.
    /// </summary>
    private void TXTSearch_R_Leave(object sender, EventArgs e)
    {
        TXTSearch_R.BackColor = System.Drawing.Color.White;
    }

    private void TXTSearch_R_Enter(object sender, EventArgs e)
    {
        TXTSearch_R.BackColor = System.Drawing.Color.Yellow;
    }

    private void TXTSearch_L_Enter(object sender, EventArgs e)
    {
        TXTSearch_L.BackColor = System.Drawing.Color.Yellow;
    }

    private void TXTSearch_L_Leave(object sender, EventArgs e)
    {
        TXTSearch_L.BackColor = System.Drawing.Color.White;
    }

    /// <summary>
    /// The designer sets KeyPreview, so these keys are seen here before the focused control. The
    /// cashier and user are fetched before every key. If that fails, the error is logged and no key
    /// acts.
    /// </summary>
    private async void FRMPRD_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            var currentCashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            var currentUser = await currentCashier.GetUserAsync();
            switch (e.KeyCode)
            {
                case Keys.F7:
                    {
                        TXTSearch_L.Focus();
                        break;
                    }

                case Keys.F8:
                    {
                        TXTSearch_R.Focus();
                        break;
                    }
                case Keys.F5:
                    {
                        // F5 goes through PerformClick, so it follows the same save path as the
                        // button.
                        BTNSave.PerformClick();
                        break;
                    }
                case Keys.F10: // کاردکس خرید
                    {
                        // Without the Product_Cardex permission, F10 does nothing.
                        if (!currentUser.UserAccess.Product.Product_Cardex)
                        {
                            return;
                        }
                        if (DGrid.CurrentRow == null)
                        {
                            return;
                        }
                        // Uses the current right row's product Guid from the hidden column.
                        var guid = (Guid)DGrid[DGR_GUID.Index, DGrid.CurrentRow.Index].Value;
                        // The filter spans the widest date range and a price range of plus or
                        // minus 99999999999999, so only the product restricts it.
                        var filter = new PacketParser.Filters.KardexFilter
                        {
                            PrdGuid = guid,
                            Date1 = AccountingUi.Report.UC.UCDate.MinDate,
                            Date2 = AccountingUi.Report.UC.UCDate.MaxDate,
                            UnitPrice1 = -99999999999999M,
                            UnitPrice2 = 99999999999999M
                        };
                        // Mode 1 is also what the buy link passes, and mode 2 is what the sell
                        // link passes.
                        var frm = new AccountingUi.Products.Report.FRMKalaMoshtarit(ContextGuid, filter, 1, Access);
                        this.CheckVisibility();
                        // Shown modally and disposed once closed.
                        _ = frm.ShowDialog(this);
                        frm.Dispose();
                        break;
                    }

                case Keys.F11: // کاردکس فروش
                    {
                        if (!currentUser.UserAccess.Product.Product_Cardex)
                        {
                            return;
                        }
                        if (DGrid.CurrentRow == null)
                        {
                            return;
                        }
                        var guid = (Guid)DGrid[DGR_GUID.Index, DGrid.CurrentRow.Index].Value;
                        var filter = new PacketParser.Filters.KardexFilter
                        {
                            PrdGuid = guid,
                            Date1 = AccountingUi.Report.UC.UCDate.MinDate,
                            Date2 = AccountingUi.Report.UC.UCDate.MaxDate,
                            UnitPrice1 = -99999999999999M,
                            UnitPrice2 = 99999999999999M
                        };
                        var frm = new AccountingUi.Products.Report.FRMKalaMoshtarit(ContextGuid, filter, 2, Access);
                        _ = frm.ShowDialog(this);
                        frm.Dispose();
                        break;
                    }

                case Keys.Escape:
                    {
                        // BTNCancel has DialogResult.Cancel, so clicking it gives the form that
                        // result.
                        BTNCancel.PerformClick();
                        break;
                    }
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void BTNPrint_Click(object sender, EventArgs e)
    {
        try
        {
            // An empty Guid leads to the save-first prompt. Printing itself only happens through
            // the print question shown after a successful save.
            if (cls.Guid == Guid.Empty)
            {
                if (MessageBox.Show("مایل به ثبت لیست انتخابی هستید ؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    BTNSave.PerformClick();
                }
                else
                {
                    _ = MessageBox.Show("لیست انتخابی تا زمانی که ثبت نشود قابل چاپ نیست", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                }
            }
            else
            {
                // For a list that already has a Guid, this asks to apply changes, which also runs
                // through save and its print prompt.
                if (MessageBox.Show("مایل به اعمال تغییرات هستید ؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    BTNSave.PerformClick();
                }
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// مشاهده کاردکس خرید
    /// </summary>
    private async void LBLBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // Same flow as F10: permission check, current product, wide filter, then mode 1.
            var currentCashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            var currentUser = await currentCashier.GetUserAsync();
            if (!currentUser.UserAccess.Product.Product_Cardex)
            {
                return;
            }
            if (DGrid.CurrentRow == null)
            {
                return;
            }
            var guid = (Guid)DGrid[DGR_GUID.Index, DGrid.CurrentRow.Index].Value;
            var filter = new PacketParser.Filters.KardexFilter
            {
                PrdGuid = guid,
                Date1 = AccountingUi.Report.UC.UCDate.MinDate,
                Date2 = AccountingUi.Report.UC.UCDate.MaxDate,
                UnitPrice1 = -99999999999999M,
                UnitPrice2 = 99999999999999M
            };
            var frm = new AccountingUi.Products.Report.FRMKalaMoshtarit(ContextGuid, filter, 1, Access);
            this.CheckVisibility();
            _ = frm.ShowDialog(this);
            frm.Dispose();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// مشاهده کاردکس فروش
    /// </summary>
    private async void LBLSell_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // Same flow as F11, with mode 2.
            var currentCashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            var currentUser = await currentCashier.GetUserAsync();
            if (!currentUser.UserAccess.Product.Product_Cardex)
            {
                return;
            }
            if (DGrid.CurrentRow == null)
            {
                return;
            }
            var guid = (Guid)DGrid[DGR_GUID.Index, DGrid.CurrentRow.Index].Value;
            var filter = new PacketParser.Filters.KardexFilter
            {
                PrdGuid = guid,
                Date1 = AccountingUi.Report.UC.UCDate.MinDate,
                Date2 = AccountingUi.Report.UC.UCDate.MaxDate,
                UnitPrice1 = -99999999999999M,
                UnitPrice2 = 99999999999999M
            };
            var frm = new AccountingUi.Products.Report.FRMKalaMoshtarit(ContextGuid, filter, 2, Access);
            this.CheckVisibility();
            _ = frm.ShowDialog(this);
            frm.Dispose();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// انتخاب همه
    /// </summary>
    private void BtnSelectAll_Click(object sender, EventArgs e)
    {
        // Each side button forwards to the matching context menu handler, so both routes behave
        // the same.
        this.CMSRAll_Click(sender, e);
    }

    private void button3_Click(object sender, EventArgs e)
    {
        this.CMSRInverse_Click(sender, e);
    }

    private void btnDeSelect_Click(object sender, EventArgs e)
    {
        this.CMSRNone_Click(sender, e);
    }
}
