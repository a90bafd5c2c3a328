/*
 * Runs a modal window for building a named list of chosen products held in the PrdSelectedBusiness
 * passed to the constructor. Picking a row in the group grid loads that group's active products,
 * including its subgroups, into the right grid. Ticked products are copied into the list's
 * DetList, which the left grid shows after filtering by the left search box. Two cancellation
 * sources make sure that only the latest product load and the latest detail refresh can reach the
 * grids. Each product load ends by starting a detail refresh. Saving writes the title and the
 * details through SaveAsync, can print the list, and closes the window with OK.
 */
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Properties;
using AccountingDal.Access.Interfaces;
using AccountingUi.Products.Report;
using AccountingUi.Report.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Filters;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;
using KardexFilter = PacketParser.Filters.KardexFilter;
namespace AccountingUi.Selection
{
    public class FrmProductSelection : AccountingBaseForm
    {
        /// <summary>
        /// The selection being edited. It is supplied by the caller, changed in place by the move
        /// and delete handlers, and saved by BTNSave_Click.
        /// </summary>
        private PrdSelectedBusiness cls;
        /// <summary>
        /// Guards product loads. Each new load cancels the previous source and replaces it with one
        /// that also cancels itself after 60000 ms, so a stale load stops at its next token check.
        /// </summary>
        private CancellationTokenSource _loadDataToken = new CancellationTokenSource();
        /// <summary>
        /// Guards detail-list refreshes in the same way: cancel the old source, then create a new
        /// 60-second one before each LoadDataDetAsync run.
        /// </summary>
        private CancellationTokenSource _searchToken = new CancellationTokenSource();
        /// <summary>
        /// Deferred LINQ query over cls.DetList, narrowed by the detail search. It is enumerated
        /// only when it is turned into the left grid's binding list.
        /// </summary>
        private IEnumerable<PrdSelectedDetListBusiness> _filteredListDetail;
        private System.ComponentModel.IContainer components;
        internal BindingSource VProductsBindingSource;
        internal DataGridView DGGroup;
        internal BindingSource ProductsgroupBindingSource;
        internal DataGridView DGrid;
        public DataGridView DGridSelect;
        private TextBox TXTSearch_R;
        private Label label5;
        private Button BTNDelete;
        private Button BTNSelect;
        private Label label10;
        private TextBox TXTSearch_L;
        private Label LBLSelected_L;
        private Label label8;
        private Label LBLKol_L;
        private Label label9;
        internal Button BTNCancel;
        internal Button BTNSave;
        private BindingSource pRDDetBindingSource;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem انتخابToolStripMenuItem;
        private ToolStripMenuItem CMSRAll;
        private ToolStripMenuItem CMSRNone;
        private ToolStripMenuItem CMSRInverse;
        private Button BTNPrint;
        private DataGridViewCheckBoxColumn checkedDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn vahedDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DGR_Code;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn DGL_PrdGuid;
        internal PanelEx panelEx1;
        private Label LBLSelected_R;
        private Label label3;
        private LinkLabel LBLBuy;
        private LinkLabel LBLSell;
        internal PanelEx panelEx2;
        internal PanelEx panelEx3;
        private Button button3;
        private Button btnDeSelect;
        private Button BtnSelectAll;
        private Label LBLKol_R;
        private Label label2;
        internal PanelEx panelEx4;
        private TextBox TxtNameGroup;
        private Label label1;
        private DataGridViewCheckBoxColumn DGL_Checked;
        private DataGridViewTextBoxColumn DGL_Guid;
        private DataGridViewTextBoxColumn DGL_Code;
        private DataGridViewTextBoxColumn DGL_PrdName;
        private DataGridViewTextBoxColumn DGL_MasterGuid;
        private DataGridViewCheckBoxColumn DGR_Checked;
        private DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DgR_Name;
        private DataGridViewTextBoxColumn DGR_GUID;
        private DataGridViewTextBoxColumn DgR_Amount;
        private DataGridViewTextBoxColumn DGR_Sell1;
        private DataGridViewTextBoxColumn DgR_sell2;
        private DataGridViewTextBoxColumn DG_GuidGROUP;
        private DataGridViewCheckBoxColumn specialDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn amountDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DGGroup_Guid;
        private DataGridViewTextBoxColumn DGGroup_Name;
        /// <summary>
        /// Detail row under the left grid's cursor, or null when the binding source has no current
        /// item.
        /// </summary>
        private PrdSelectedDetListBusiness Current => (PrdSelectedDetListBusiness)pRDDetBindingSource?.Current;
        /// <summary>
        /// Reads the hidden Guid column of the current group row. It gives Guid.Empty when no group
        /// row is current.
        /// </summary>
        private Guid SelectedGroupGuid => (DGGroup.CurrentRow == null) ? Guid.Empty : ((Guid)DGGroup[DGGroup_Guid.Index, DGGroup.CurrentRow.Index].Value);
        /// <summary>
        /// Text from the left search box. It is stored here so that the background LoadDataDetAsync
        /// does not read the TextBox itself.
        /// </summary>
        public string DetailSearchString { get; private set; }
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Loads every product group for this form's system into the group grid. A failure is
        /// logged and leaves the grid's previous data in place.
        /// </summary>
        private async Task LoadGroupsAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                ProductGroupFilter filter = new ProductGroupFilter
                {
                    System = base.system
                };
                ProductGroupModel groupModel = await PrdGroupBusiness.GetAllAsync(base.ContextGuid, filter);
                ProductsgroupBindingSource.DataSource = groupModel?.List?.ToSortableBindingList(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Rebuilds the left grid from cls.DetList after applying DetailSearchString. It is always
        /// started through Task.Run with a fresh _searchToken, so a newer search or edit makes an
        /// older run quit.
        /// </summary>
        private async Task LoadDataDetAsync(CancellationToken token)
        {
            // Breadcrumb step number. Both catch blocks log it as "#Line_n", which shows how far
            // the method got before it failed.
            int line = 0;
            try
            {
                // 1. مقداردهی لیست پایه
                _filteredListDetail = cls.DetList;
                line = 1;
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // 2. اعمال فیلتر جستجو
                line = 2;
                // Splits the search text into words at spaces, slashes, brackets and other
                // punctuation, including the Persian question mark and comma. If the split gives a
                // null or empty list, no filter is applied and the whole list is shown.
                var lst = PacketParser.Text.SplitString(DetailSearchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                line = 3;
                if (lst?.Count > 0)
                {
                    foreach (var item in lst)
                    {
                        line = 4;
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        line = 5;
                        // Each non-empty word adds another Where, so every word must match. Any
                        // word can match either the code or the name. With "pen 12", a row named
                        // "blue pen" with code "A12" is kept. A row named "pencil" with code "B7"
                        // is dropped, because "12" is in neither field.
                        if (!string.IsNullOrEmpty(item))
                            _filteredListDetail = _filteredListDetail?.Where(x => x.PrdCode.Contains(item) || x.PrdName.Contains(item));
                        line = 6;
                    }
                }

                // 3. انتظار تا آماده شدن Handle اصلی فرم
                line = 7;
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                line = 8;
                // BeginInvoke throws if the window handle does not exist yet. A refresh started
                // before the form is shown therefore polls every 100 ms until the handle exists,
                // the token is cancelled or the form is disposed.
                while (!this.IsHandleCreated)
                {
                    line = 9;
                    await Task.Delay(100); // هر 100ms صبر کن
                    if (token.IsCancellationRequested || IsDisposed) return;
                }

                // 4. انجام Invoke داخل رشته UI (برای try/catch کامل)
                line = 10;
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                // BeginInvoke queues the work on the UI thread and returns at once. Exceptions
                // thrown inside the delegate never reach the outer catch, so the delegate has its
                // own try block.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        line = 11;
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        // The deferred query runs here, on the UI thread. It reads DetList as it
                        // is at this moment, not as it was when the filter was built.
                        pRDDetBindingSource.DataSource = _filteredListDetail?.ToSortableBindingList(token);
                    }
                    catch (Exception exInvoke)
                    {
                        Log.Error(exInvoke, $"#Line_{line}");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
            }
        }
        /// <summary>
        /// Fills the right grid with active products, matched by name and code, from the current
        /// group and all its descendant groups. It then triggers a detail refresh.
        /// </summary>
        private async Task LoadDataPrdAsync(CancellationToken token, string SearchText)
        {
            try
            {
                // Polls every 200 ms until the handle exists, because the constructor starts this
                // method before the form is shown.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(200);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                // If the group lookup returns null, this list stays empty and the filter is sent
                // with no group Guids.
                List<Guid> groups = new List<Guid>();
                var selectedGroup = await PrdGroupBusiness.GetAsync(base.ContextGuid, SelectedGroupGuid);
                if (selectedGroup != null)
                {
                    // Collects the group and its children. If that gives nothing, only the
                    // selected group's Guid is used.
                    List<PrdGroupBusiness> subGroups = await selectedGroup.GetGroupAndChildsAsync(base.system);
                    if (subGroups != null && subGroups.Any())
                        groups.AddRange(subGroups.Select(q => q.Guid));
                    else
                        groups.Add(SelectedGroupGuid);
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                ProductCompactFilter filter = new ProductCompactFilter
                {
                    SearchText = SearchText,
                    ProductSearchOption = ProductSearchOption.BothNameAndCode,
                    Status = true,
                    GroupGuids = groups
                };
                IEnumerable<ProductCompactBusiness> products = await ProductCompactBusiness.GetAllAsync(base.ContextGuid, base.system, filter, token);
                // Builds the sortable binding list before switching to the UI thread, so the UI
                // thread only has to assign the data source.
                products = products?.ToSortableBindingList(token);
                // Checks again after the awaited fetch, so a load superseded by a newer group or
                // search text never overwrites the grid.
                if (IsDisposed || token.IsCancellationRequested) return;
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        VProductsBindingSource.DataSource = products;
                        // Once the products are bound, the left list is refreshed with a new
                        // detail token. This cancels any refresh that is already running.
                        _searchToken?.Cancel();
                        _searchToken = new CancellationTokenSource(60000);
                        var searchToken = _searchToken.Token;
                        Task.Run(() => LoadDataDetAsync(searchToken));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Flips IsChecked on the product under the right grid's cursor. Rows whose bound item is
        /// not a ProductCompactBusiness are ignored.
        /// </summary>
        private void InverthCheck_Right()
        {
            try
            {
                if (DGrid.RowCount > 0)
                {
                    object currentObj = VProductsBindingSource.Current;
                    if (currentObj is ProductCompactBusiness cur)
                        cur.IsChecked = !cur.IsChecked;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Copies every ticked row of the right grid into the selection, one at a time, and clears
        /// each tick afterwards. A single detail refresh follows once all rows are done.
        /// </summary>
        private async Task Move2LeftAsync()
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;
                for (int c1 = 0; c1 < DGrid.RowCount; c1++)
                {
                    bool Check = false;
                    // A null checkbox value counts as unticked instead of being cast.
                    if (DGrid[DGR_Checked.Index, c1].Value != null)
                    {
                        Check = (bool)DGrid[DGR_Checked.Index, c1].Value;
                    }
                    else
                    {
                        Check = false;
                    }
                    if (Check)
                    {
                        // Awaited so that rows are added in grid order and each duplicate check
                        // sees the rows added before it.
                        await Move2LeftAsync(c1);
                        DGrid[DGR_Checked.Index, c1].Value = false;
                    }
                }
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var searchToken = _searchToken.Token;
                Task.Run(() => LoadDataDetAsync(searchToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Adds the product in right-grid row index as a new detail with a fresh Guid. Products
        /// already in DetList, compared by GetPrdGuid, are skipped, so ticking one twice never
        /// duplicates it.
        /// </summary>
        private async Task Move2LeftAsync(int index)
        {
            try
            {
                Guid prdGuid = (Guid)DGrid[DGR_GUID.Index, index].Value;
                bool isUsed = cls.DetList.FirstOrDefault(p => p.GetPrdGuid() == prdGuid) != null;
                if (!isUsed)
                {
                    PrdSelectedDetListBusiness det = new PrdSelectedDetListBusiness(base.ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                    };
                    // The product Guid is attached through SetPrdGuid before the detail is added
                    // to the list.
                    await det.SetPrdGuid(prdGuid, EnSystem.Accounting);
                    cls.AddToDetList(det);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Shows the right grid's row count and ticked count in the labels below it. With zero
        /// rows, or with any null checkbox cell, it returns early and leaves both labels as they
        /// were.
        /// </summary>
        private void RefreshLabelsRight()
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;
                int counter = 0;
                for (int c1 = 0; c1 <= DGrid.RowCount - 1; c1++)
                {
                    if (DGrid[DGR_Checked.Index, c1].Value == null)
                        return;
                    if ((bool)DGrid[DGR_Checked.Index, c1].Value)
                        counter++;
                }
                // The total label gets the bare number, while the ticked label below gets the
                // translated unit word appended.
                LBLKol_R.Text = DGrid.Rows.Count.ToString();
                LBLSelected_R.Text = counter + PacketParser.Utilities.GetTranslate(" عدد ");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The same counting for the left grid, with the same early returns. Here both labels get
        /// the translated unit word.
        /// </summary>
        private void RefreshLabelsLeft()
        {
            try
            {
                if (DGridSelect.RowCount == 0)
                    return;
                int Selected = 0;
                for (int c1 = 0; c1 <= DGridSelect.RowCount - 1; c1++)
                {
                    if (DGridSelect[DGL_Checked.Index, c1].Value == null)
                        return;
                    if ((bool)DGridSelect[DGL_Checked.Index, c1].Value)
                        Selected++;
                }
                LBLKol_L.Text = DGridSelect.RowCount + PacketParser.Utilities.GetTranslate(" عدد ");
                LBLSelected_L.Text = Selected + PacketParser.Utilities.GetTranslate(" عدد ");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Binds the form to the selection it edits and starts both grid loads. The loads are not
        /// awaited, so the constructor finishes while they wait for the window handle.
        /// </summary>
        public FrmProductSelection(string contextGuid, PrdSelectedBusiness selectedPrd, IMenuAccess _menu)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = _menu;
                // Cancels the source from the field initializer, which nothing has used yet, and
                // replaces it with a 60-second one shared by this first product load.
                _loadDataToken.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var tkn = _loadDataToken.Token;
                cls = selectedPrd;
                LoadGroupsAsync();
                // The first product load uses an empty search and the group row that is current at
                // that time.
                LoadDataPrdAsync(tkn, "");
                // Probably runs before any rows exist. The RowStateChanged handlers update the
                // labels again as rows change.
                RefreshLabelsRight();
                RefreshLabelsLeft();
                // The window title reflects whether the selection is being edited or added,
                // followed by its title.
                if (cls.ChangeStatus == EntityChangeSt.Edited)
                    Text = PacketParser.Utilities.GetTranslate(" ویرایش : " + cls?.Title + " ");
                else
                    Text = PacketParser.Utilities.GetTranslate(" اضافه : " + cls?.Title + " ");
                // The group-name box starts with the selection's title, passed through FixString.
                // BTNSave_Click reads it back the same way.
                TxtNameGroup.Text = PacketParser.Text.FixString(cls.Title);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void FrmProductMain_GotFocus(object sender, EventArgs e)
        {
            DGrid.Focus();
        }
        private void DGGroup_Leave(object sender, EventArgs e)
        {
            DGGroup.DefaultCellStyle.SelectionBackColor = Color.LightGray;
        }
        /// <summary>
        /// Enter or Left moves focus from the group grid to the product grid, which sits to its
        /// left in this right-to-left layout.
        /// </summary>
        private void DGGroup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        e.Handled = true;
                        DGrid.Focus();
                        break;
                    case Keys.Left:
                        e.Handled = true;
                        DGrid.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Shows the strong selection color while the group grid has focus. DGGroup_Leave switches
        /// it back to light gray.
        /// </summary>
        private void DGGroup_Enter(object sender, EventArgs e)
        {
            DGGroup.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 51, 153, 255);
        }
        /// <summary>
        /// Every cell entered in the group grid starts a new product load for that group with the
        /// current right-hand search text. Any earlier load is cancelled first.
        /// </summary>
        private void DGGroup_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                _loadDataToken.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var tkn = _loadDataToken.Token;
                // The text is copied on the UI thread before Task.Run, so the background load
                // never touches the TextBox.
                string search = TXTSearch_R.Text;
                Task.Run(() => LoadDataPrdAsync(tkn, search));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// A click anywhere in a product row toggles its tick through the bound item, then recounts
        /// the labels.
        /// </summary>
        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;
                InverthCheck_Right();
                RefreshLabelsRight();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void DGrid_Enter(object sender, EventArgs e)
        {
            DGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 51, 153, 255);
        }
        /// <summary>
        /// Space toggles the tick of the current row when focus is outside the checkbox column. A
        /// null cell value throws inside the cast, and the catch logs it. Right moves focus back to
        /// the group grid if that grid is usable.
        /// </summary>
        private void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Space:
                        if (DGrid.CurrentRow == null) return;
                        if (DGrid.CurrentCell.ColumnIndex != DGR_Checked.Index)
                            DGrid[DGR_Checked.Index, DGrid.CurrentRow.Index].Value = !(bool)DGrid[DGR_Checked.Index, DGrid.CurrentRow.Index].Value;
                        break;
                    case Keys.Right:
                        if (DGGroup.Enabled && DGGroup.Visible) { e.Handled = true; DGGroup.Focus(); }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Moves the ticked products to the selection, then recounts the right labels, since the
        /// move clears the ticks.
        /// </summary>
        private async void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                await Move2LeftAsync();
                RefreshLabelsRight();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Saves the selection and, if the user agrees, prints it. The finally block decides the
        /// outcome: any error in res, including a caught exception, is shown and the form stays
        /// open. Otherwise the form closes with OK.
        /// </summary>
        private async void BTNSave_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid);
                DGrid.Focus();
                // A selection with no user yet takes the current cashier's Guid. An existing user
                // is kept.
                if (cls.UserGuid == Guid.Empty)
                    cls.UserGuid = cashier.Guid;
                cls.Title = PacketParser.Text.FixString(TxtNameGroup.Text);
                res.AddReturnedValue(await cls.SaveAsync(EnSystem.Accounting, default, true, 10));
                // Returning here still runs the finally block, which shows the save errors instead
                // of closing.
                if (res.HasError)
                    return;
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("مایل به چاپ کالاهای انتخابی می باشید؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    await LocalSettingBusiness.GetSettingAsync(base.ContextGuid);
                    // Printing uses the selection's Guid, so it can only happen after SaveAsync
                    // has succeeded.
                    PrintV6.ReportGenerator rptFactroy = await PrintV6.ReportGenerator.GetFactoryAsync(base.ContextGuid, StiType.PrdSelectionPrint);
                    rptFactroy.SanadGuid = cls.Guid;
                    await rptFactroy.PrintAsync(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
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
        /// <summary>
        /// Toggles the tick of the current detail row through the binding source, since the left
        /// grid is read-only.
        /// </summary>
        private void DGridSelect_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (Current == null) return;
                Current.IsChecked = !Current.IsChecked;
                RefreshLabelsLeft();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Ticks every row in the right grid. It is also reached through BtnSelectAll.
        /// </summary>
        private void CMSRAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;
                for (int c1 = 0; c1 <= DGrid.RowCount - 1; c1++)
                    DGrid[DGR_Checked.Index, c1].Value = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Clears every tick in the right grid. It is also reached through btnDeSelect.
        /// </summary>
        private void CMSRNone_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;
                for (int c1 = 0; c1 <= DGrid.RowCount - 1; c1++)
                    DGrid[DGR_Checked.Index, c1].Value = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Inverts every tick. A null cell makes the bool cast throw, which stops the loop part way
        /// and is logged.
        /// </summary>
        private void CMSRInverse_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;
                for (int c1 = 0; c1 <= DGrid.RowCount - 1; c1++)
                    DGrid[DGR_Checked.Index, c1].Value = !(bool)DGrid[DGR_Checked.Index, c1].Value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Removes every ticked detail from the selection, then refreshes the left grid.
        /// </summary>
        private void BTNDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (cls.DetList.Count == 0)
                    return;
                // Walks from the end, so a removal only shifts items that have already been
                // visited.
                for (int c1 = cls.DetList.Count - 1; c1 != -1; c1--)
                {
                    if (cls.DetList[c1].IsChecked)
                    {
                        cls.RemoveFromDetList(null, cls.DetList[c1].Guid);
                    }
                }
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var searchToken = _searchToken.Token;
                Task.Run(() => LoadDataDetAsync(searchToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Each keystroke cancels the running product load and starts a new one with the current
        /// text.
        /// </summary>
        private void TXTSearch_R_TextChanged(object sender, EventArgs e)
        {
            try
            {
                _loadDataToken.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var tkn = _loadDataToken.Token;
                string search = TXTSearch_R.Text;
                Task.Run(() => LoadDataPrdAsync(tkn, search));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Each keystroke saves the text for LoadDataDetAsync and restarts the detail refresh under
        /// a new token.
        /// </summary>
        private void TXTSearch_L_TextChanged(object sender, EventArgs e)
        {
            try
            {
                DetailSearchString = TXTSearch_L.Text;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var searchToken = _searchToken.Token;
                Task.Run(() => LoadDataDetAsync(searchToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void TXTSearch_R_Leave(object sender, EventArgs e)
        {
            TXTSearch_R.BackColor = Color.White;
        }
        private void TXTSearch_R_Enter(object sender, EventArgs e)
        {
            TXTSearch_R.BackColor = Color.Yellow;
        }
        private void TXTSearch_L_Enter(object sender, EventArgs e)
        {
            TXTSearch_L.BackColor = Color.Yellow;
        }
        private void TXTSearch_L_Leave(object sender, EventArgs e)
        {
            TXTSearch_L.BackColor = Color.White;
        }
        /// <summary>
        /// Form-level shortcut keys; KeyPreview lets the form see them before the focused control.
        /// The cashier and the user are looked up on every key press before the switch is reached.
        /// F10 and F11 open the purchase and sales kardex for the current product only when the
        /// user has Product_Cardex access.
        /// </summary>
        private async void FRMPRD_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid);
                UserAccBusiness user = await cashier.GetUserAsync();
                switch (e.KeyCode)
                {
                    case Keys.F7:
                        TXTSearch_L.Focus();
                        break;
                    case Keys.F8:
                        TXTSearch_R.Focus();
                        break;
                    case Keys.F5:
                        BTNSave.PerformClick();
                        break;
                    case Keys.F10:
                        {
                            if (user.UserAccess.Product.Product_Cardex)
                            {
                                if (DGrid.CurrentRow == null) return;
                                Guid ProductGUID = (Guid)DGrid[DGR_GUID.Index, DGrid.CurrentRow.Index].Value;
                                // The kardex is opened over the widest date range and the price
                                // range ±99999999999999, so no row of the product is filtered out.
                                KardexFilter filter = new KardexFilter
                                {
                                    PrdGuid = ProductGUID,
                                    Date1 = UCDate.MinDate,
                                    Date2 = UCDate.MaxDate,
                                    UnitPrice1 = -99999999999999m,
                                    UnitPrice2 = 99999999999999m,
                                    CountForDisplay = null
                                };
                                // Mode 1 is the same one LBLBuy uses, and mode 2 below matches
                                // LBLSell.
                                FRMKalaMoshtarit frm = new FRMKalaMoshtarit(base.ContextGuid, filter, 1, Access);
                                this.CheckVisibility();
                                frm.ShowDialog(this);
                                frm.Dispose();
                            }
                            break;
                        }
                    case Keys.F11:
                        {
                            if (user.UserAccess.Product.Product_Cardex)
                            {
                                if (DGrid.CurrentRow == null) return;
                                Guid ProductGUID = (Guid)DGrid[DGR_GUID.Index, DGrid.CurrentRow.Index].Value;
                                KardexFilter filter = new KardexFilter
                                {
                                    PrdGuid = ProductGUID,
                                    Date1 = UCDate.MinDate,
                                    Date2 = UCDate.MaxDate,
                                    UnitPrice1 = -99999999999999m,
                                    UnitPrice2 = 99999999999999m,
                                    CountForDisplay = null
                                };
                                FRMKalaMoshtarit frm = new FRMKalaMoshtarit(base.ContextGuid, filter, 2, Access);
                                frm.ShowDialog(this);
                                frm.Dispose();
                            }
                            break;
                        }
                    // BTNCancel has DialogResult.Cancel, so clicking it closes the modal form with
                    // Cancel.
                    case Keys.Escape:
                        BTNCancel.PerformClick();
                        break;
                    case Keys.F6:
                    case Keys.F9: break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Does not print directly. An unsaved selection, with an empty Guid, must first be saved;
        /// choosing Yes runs the save handler, which then offers to print. A saved selection is
        /// offered a save of its changes. In both prompts, No is the default button.
        /// </summary>
        private void BTNPrint_Click(object sender, EventArgs e)
        {
            try
            {
                if (cls.Guid == Guid.Empty)
                {
                    if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به ثبت لیست انتخابی هستید ؟"),
                        PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                        BTNSave.PerformClick();
                    else
                        MessageBox.Show(PacketParser.Utilities.GetTranslate("لیست انتخابی تا زمانی که ثبت نشود قابل چاپ نیست"),
                            PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK,
                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.RightAlign);
                }
                else
                {
                    if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟"),
                        PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                        BTNSave.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Opens mode 1 of the kardex form for the current product in the right grid, if the
        /// current user has kardex access.
        /// </summary>
        private async void LBLBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid);
                UserAccBusiness user = await cashier.GetUserAsync();
                if (user.UserAccess.Product.Product_Cardex)
                {
                    if (DGrid.CurrentRow == null) return;
                    Guid ProductGUID = (Guid)DGrid[DGR_GUID.Index, DGrid.CurrentRow.Index].Value;
                    KardexFilter filter = new KardexFilter
                    {
                        PrdGuid = ProductGUID,
                        Date1 = UCDate.MinDate,
                        Date2 = UCDate.MaxDate,
                        UnitPrice1 = -99999999999999m,
                        UnitPrice2 = 99999999999999m,
                        CountForDisplay = null
                    };
                    FRMKalaMoshtarit frm = new FRMKalaMoshtarit(base.ContextGuid, filter, 1, Access);
                    this.CheckVisibility();
                    frm.ShowDialog(this);
                    frm.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Opens mode 2 of the kardex form for the current product, with the same access check.
        /// </summary>
        private async void LBLSell_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid);
                UserAccBusiness user = await cashier.GetUserAsync();
                if (user.UserAccess.Product.Product_Cardex)
                {
                    if (DGrid.CurrentRow == null) return;
                    Guid ProductGUID = (Guid)DGrid[DGR_GUID.Index, DGrid.CurrentRow.Index].Value;
                    KardexFilter filter = new KardexFilter
                    {
                        PrdGuid = ProductGUID,
                        Date1 = UCDate.MinDate,
                        Date2 = UCDate.MaxDate,
                        UnitPrice1 = -99999999999999m,
                        UnitPrice2 = 99999999999999m,
                        CountForDisplay = null
                    };
                    FRMKalaMoshtarit frm = new FRMKalaMoshtarit(base.ContextGuid, filter, 2, Access);
                    this.CheckVisibility();
                    frm.ShowDialog(this);
                    frm.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void BtnSelectAll_Click(object sender, EventArgs e)
        {
            CMSRAll_Click(sender, e);
        }
        private void button3_Click(object sender, EventArgs e)
        {
            CMSRInverse_Click(sender, e);
        }
        private void btnDeSelect_Click(object sender, EventArgs e)
        {
            CMSRNone_Click(sender, e);
        }
        /// <summary>
        /// Disposes the designer container, and with it the binding sources and the context menu it
        /// owns, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout. The group grid and product grid are on the right, the move buttons in
        /// the middle, and the selected-list grid, search box, counters and Save, Print and Cancel
        /// buttons on the left. The binding sources link the grids to groups, products and detail
        /// rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProductSelection));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            this.ProductsgroupBindingSource = new BindingSource(this.components);
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.انتخابToolStripMenuItem = new ToolStripMenuItem();
            this.CMSRAll = new ToolStripMenuItem();
            this.CMSRNone = new ToolStripMenuItem();
            this.CMSRInverse = new ToolStripMenuItem();
            this.VProductsBindingSource = new BindingSource(this.components);
            this.pRDDetBindingSource = new BindingSource(this.components);
            this.panelEx3 = new PanelEx();
            this.button3 = new Button();
            this.btnDeSelect = new Button();
            this.BtnSelectAll = new Button();
            this.BTNSelect = new Button();
            this.BTNDelete = new Button();
            this.panelEx2 = new PanelEx();
            this.LBLSelected_L = new Label();
            this.label8 = new Label();
            this.LBLKol_L = new Label();
            this.label9 = new Label();
            this.BTNPrint = new Button();
            this.BTNSave = new Button();
            this.BTNCancel = new Button();
            this.label10 = new Label();
            this.TXTSearch_L = new TextBox();
            this.DGridSelect = new DataGridView();
            this.panelEx1 = new PanelEx();
            this.LBLKol_R = new Label();
            this.label2 = new Label();
            this.LBLSelected_R = new Label();
            this.label3 = new Label();
            this.LBLBuy = new LinkLabel();
            this.label5 = new Label();
            this.LBLSell = new LinkLabel();
            this.TXTSearch_R = new TextBox();
            this.DGrid = new DataGridView();
            this.DGGroup = new DataGridView();
            this.panelEx4 = new PanelEx();
            this.TxtNameGroup = new TextBox();
            this.label1 = new Label();
            this.DGGroup_Guid = new DataGridViewTextBoxColumn();
            this.DGGroup_Name = new DataGridViewTextBoxColumn();
            this.DGR_Checked = new DataGridViewCheckBoxColumn();
            this.codeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.DgR_Name = new DataGridViewTextBoxColumn();
            this.DGR_GUID = new DataGridViewTextBoxColumn();
            this.DgR_Amount = new DataGridViewTextBoxColumn();
            this.DGR_Sell1 = new DataGridViewTextBoxColumn();
            this.DgR_sell2 = new DataGridViewTextBoxColumn();
            this.DG_GuidGROUP = new DataGridViewTextBoxColumn();
            this.specialDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.statusDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.amountDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.DGL_Checked = new DataGridViewCheckBoxColumn();
            this.DGL_Guid = new DataGridViewTextBoxColumn();
            this.DGL_Code = new DataGridViewTextBoxColumn();
            this.DGL_PrdName = new DataGridViewTextBoxColumn();
            this.DGL_MasterGuid = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.ProductsgroupBindingSource)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VProductsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pRDDetBindingSource)).BeginInit();
            this.panelEx3.SuspendLayout();
            this.panelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGridSelect)).BeginInit();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGGroup)).BeginInit();
            this.panelEx4.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProductsgroupBindingSource
            // 
            this.ProductsgroupBindingSource.DataSource = typeof(PrdGroupBusiness);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.انتخابToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RightToLeft = RightToLeft.Yes;
            this.contextMenuStrip1.Size = new Size(107, 26);
            // 
            // انتخابToolStripMenuItem
            // 
            this.انتخابToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.CMSRAll,
            this.CMSRNone,
            this.CMSRInverse});
            this.انتخابToolStripMenuItem.Name = "انتخابToolStripMenuItem";
            this.انتخابToolStripMenuItem.Size = new Size(106, 22);
            this.انتخابToolStripMenuItem.Text = "انتخاب";
            // 
            // CMSRAll
            // 
            this.CMSRAll.Name = "CMSRAll";
            this.CMSRAll.Size = new Size(190, 22);
            this.CMSRAll.Text = "انتخاب همه";
            this.CMSRAll.Click += new EventHandler(this.CMSRAll_Click);
            // 
            // CMSRNone
            // 
            this.CMSRNone.Name = "CMSRNone";
            this.CMSRNone.Size = new Size(190, 22);
            this.CMSRNone.Text = "انتخاب هیچکدام";
            this.CMSRNone.Click += new EventHandler(this.CMSRNone_Click);
            // 
            // CMSRInverse
            // 
            this.CMSRInverse.Name = "CMSRInverse";
            this.CMSRInverse.Size = new Size(190, 22);
            this.CMSRInverse.Text = "معکوس کردن انتخاب ها";
            this.CMSRInverse.Click += new EventHandler(this.CMSRInverse_Click);
            // 
            // VProductsBindingSource
            // 
            this.VProductsBindingSource.DataSource = typeof(ProductCompactBusiness);
            // 
            // pRDDetBindingSource
            // 
            this.pRDDetBindingSource.DataSource = typeof(PrdSelectedDetListBusiness);
            // 
            // panelEx3
            // 
            this.panelEx3.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.panelEx3.CanvasColor = SystemColors.Control;
            this.panelEx3.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.panelEx3.Controls.Add(this.button3);
            this.panelEx3.Controls.Add(this.btnDeSelect);
            this.panelEx3.Controls.Add(this.BtnSelectAll);
            this.panelEx3.Controls.Add(this.BTNSelect);
            this.panelEx3.Controls.Add(this.BTNDelete);
            this.panelEx3.DisabledBackColor = Color.Empty;
            this.panelEx3.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.panelEx3.Location = new Point(512, 44);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new Size(71, 527);
            this.panelEx3.Style.Alignment = StringAlignment.Center;
            this.panelEx3.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.panelEx3.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.panelEx3.Style.Border = eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelEx3.Style.BorderWidth = 5;
            this.panelEx3.Style.CornerDiameter = 10;
            this.panelEx3.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelEx3.Style.GradientAngle = 90;
            this.panelEx3.TabIndex = 51;
            // 
            // button3
            // 
            this.button3.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.button3.FlatStyle = FlatStyle.Popup;
            this.button3.Font = new Font("Tahoma", 8.25F);
            this.button3.ForeColor = Color.Blue;
            this.button3.Image = Resources.Disable;
            this.button3.Location = new Point(13, 412);
            this.button3.Name = "button3";
            this.button3.Size = new Size(45, 83);
            this.button3.TabIndex = 16;
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // btnDeSelect
            // 
            this.btnDeSelect.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.btnDeSelect.FlatStyle = FlatStyle.Popup;
            this.btnDeSelect.Font = new Font("Tahoma", 8.25F);
            this.btnDeSelect.ForeColor = Color.Blue;
            this.btnDeSelect.Image = Resources.ServerStatus_DeliveryFailed;
            this.btnDeSelect.Location = new Point(13, 313);
            this.btnDeSelect.Name = "btnDeSelect";
            this.btnDeSelect.Size = new Size(45, 83);
            this.btnDeSelect.TabIndex = 15;
            this.btnDeSelect.UseVisualStyleBackColor = true;
            this.btnDeSelect.Click += new EventHandler(this.btnDeSelect_Click);
            // 
            // BtnSelectAll
            // 
            this.BtnSelectAll.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.BtnSelectAll.FlatStyle = FlatStyle.Popup;
            this.BtnSelectAll.Font = new Font("Tahoma", 8.25F);
            this.BtnSelectAll.ForeColor = Color.Blue;
            this.BtnSelectAll.Image = Resources.ServerStatus_Delivered;
            this.BtnSelectAll.Location = new Point(13, 214);
            this.BtnSelectAll.Name = "BtnSelectAll";
            this.BtnSelectAll.Size = new Size(45, 83);
            this.BtnSelectAll.TabIndex = 14;
            this.BtnSelectAll.UseVisualStyleBackColor = true;
            this.BtnSelectAll.Click += new EventHandler(this.BtnSelectAll_Click);
            // 
            // BTNSelect
            // 
            this.BTNSelect.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.BTNSelect.FlatStyle = FlatStyle.Popup;
            this.BTNSelect.Font = new Font("Tahoma", 8.25F);
            this.BTNSelect.ForeColor = Color.Blue;
            this.BTNSelect.Image = Resources.Actions_arrow_left_double_icon;
            this.BTNSelect.Location = new Point(13, 115);
            this.BTNSelect.Name = "BTNSelect";
            this.BTNSelect.Size = new Size(45, 83);
            this.BTNSelect.TabIndex = 13;
            this.BTNSelect.UseVisualStyleBackColor = true;
            this.BTNSelect.Click += new EventHandler(this.BTNSelect_Click);
            // 
            // BTNDelete
            // 
            this.BTNDelete.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.BTNDelete.FlatStyle = FlatStyle.Flat;
            this.BTNDelete.Font = new Font("Tahoma", 8.25F);
            this.BTNDelete.ForeColor = Color.Blue;
            this.BTNDelete.Image = Resources.Actions_arrow_rigth_double_icon;
            this.BTNDelete.Location = new Point(13, 16);
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.Size = new Size(45, 83);
            this.BTNDelete.TabIndex = 12;
            this.BTNDelete.UseVisualStyleBackColor = true;
            this.BTNDelete.Click += new EventHandler(this.BTNDelete_Click);
            // 
            // panelEx2
            // 
            this.panelEx2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)));
            this.panelEx2.CanvasColor = SystemColors.Control;
            this.panelEx2.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.panelEx2.Controls.Add(this.LBLSelected_L);
            this.panelEx2.Controls.Add(this.label8);
            this.panelEx2.Controls.Add(this.LBLKol_L);
            this.panelEx2.Controls.Add(this.label9);
            this.panelEx2.Controls.Add(this.BTNPrint);
            this.panelEx2.Controls.Add(this.BTNSave);
            this.panelEx2.Controls.Add(this.BTNCancel);
            this.panelEx2.Controls.Add(this.label10);
            this.panelEx2.Controls.Add(this.TXTSearch_L);
            this.panelEx2.Controls.Add(this.DGridSelect);
            this.panelEx2.DisabledBackColor = Color.Empty;
            this.panelEx2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.panelEx2.Location = new Point(0, 44);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new Size(506, 527);
            this.panelEx2.Style.Alignment = StringAlignment.Center;
            this.panelEx2.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.panelEx2.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.panelEx2.Style.Border = eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelEx2.Style.BorderWidth = 5;
            this.panelEx2.Style.CornerDiameter = 10;
            this.panelEx2.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelEx2.Style.GradientAngle = 90;
            this.panelEx2.TabIndex = 47;
            // 
            // LBLSelected_L
            // 
            this.LBLSelected_L.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.LBLSelected_L.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.LBLSelected_L.ForeColor = Color.Blue;
            this.LBLSelected_L.Location = new Point(26, 454);
            this.LBLSelected_L.Name = "LBLSelected_L";
            this.LBLSelected_L.Size = new Size(56, 18);
            this.LBLSelected_L.TabIndex = 28;
            this.LBLSelected_L.Text = "[0 عدد]";
            this.LBLSelected_L.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.label8.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new Point(88, 454);
            this.label8.Name = "label8";
            this.label8.Size = new Size(150, 18);
            this.label8.TabIndex = 25;
            this.label8.Text = "[تعداد کالاهای انتخاب شده :]";
            this.label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLKol_L
            // 
            this.LBLKol_L.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.LBLKol_L.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.LBLKol_L.ForeColor = Color.Blue;
            this.LBLKol_L.Location = new Point(308, 454);
            this.LBLKol_L.Name = "LBLKol_L";
            this.LBLKol_L.Size = new Size(42, 18);
            this.LBLKol_L.TabIndex = 27;
            this.LBLKol_L.Text = "[0 عدد]";
            this.LBLKol_L.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.label9.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new Point(347, 454);
            this.label9.Name = "label9";
            this.label9.Size = new Size(140, 18);
            this.label9.TabIndex = 26;
            this.label9.Text = "[تعداد کل کالاها ی گروه : ]";
            this.label9.TextAlign = ContentAlignment.MiddleRight;
            // 
            // BTNPrint
            // 
            this.BTNPrint.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.BTNPrint.FlatStyle = FlatStyle.Flat;
            this.BTNPrint.Font = new Font("Tahoma", 8.25F);
            this.BTNPrint.ForeColor = Color.Blue;
            this.BTNPrint.Image = Resources.printer_blue;
            this.BTNPrint.ImageAlign = ContentAlignment.MiddleRight;
            this.BTNPrint.Location = new Point(278, 481);
            this.BTNPrint.Name = "BTNPrint";
            this.BTNPrint.Size = new Size(114, 36);
            this.BTNPrint.TabIndex = 18;
            this.BTNPrint.Text = "[چاپ]";
            this.BTNPrint.TextAlign = ContentAlignment.MiddleLeft;
            this.BTNPrint.UseVisualStyleBackColor = true;
            this.BTNPrint.Click += new EventHandler(this.BTNPrint_Click);
            // 
            // BTNSave
            // 
            this.BTNSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.BTNSave.FlatStyle = FlatStyle.Flat;
            this.BTNSave.Image = ((Image)(resources.GetObject("BTNSave.Image")));
            this.BTNSave.ImageAlign = ContentAlignment.MiddleRight;
            this.BTNSave.Location = new Point(147, 481);
            this.BTNSave.Margin = new Padding(3, 4, 3, 4);
            this.BTNSave.Name = "BTNSave";
            this.BTNSave.Size = new Size(114, 36);
            this.BTNSave.TabIndex = 15;
            this.BTNSave.TabStop = false;
            this.BTNSave.Text = "[ثبت  (F5)]";
            this.BTNSave.TextAlign = ContentAlignment.MiddleLeft;
            this.BTNSave.UseVisualStyleBackColor = true;
            this.BTNSave.Click += new EventHandler(this.BTNSave_Click);
            // 
            // BTNCancel
            // 
            this.BTNCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.BTNCancel.DialogResult = DialogResult.Cancel;
            this.BTNCancel.FlatStyle = FlatStyle.Flat;
            this.BTNCancel.Image = ((Image)(resources.GetObject("BTNCancel.Image")));
            this.BTNCancel.ImageAlign = ContentAlignment.MiddleRight;
            this.BTNCancel.Location = new Point(17, 481);
            this.BTNCancel.Margin = new Padding(3, 4, 3, 4);
            this.BTNCancel.Name = "BTNCancel";
            this.BTNCancel.Size = new Size(114, 36);
            this.BTNCancel.TabIndex = 16;
            this.BTNCancel.TabStop = false;
            this.BTNCancel.Text = "[انصراف (ESC)]";
            this.BTNCancel.TextAlign = ContentAlignment.MiddleLeft;
            this.BTNCancel.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label10.AutoSize = true;
            this.label10.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new Point(418, 19);
            this.label10.Name = "label10";
            this.label10.Size = new Size(88, 13);
            this.label10.TabIndex = 8;
            this.label10.Text = "[جستجو  (F7):]";
            // 
            // TXTSearch_L
            // 
            this.TXTSearch_L.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.TXTSearch_L.Location = new Point(11, 16);
            this.TXTSearch_L.Name = "TXTSearch_L";
            this.TXTSearch_L.Size = new Size(401, 21);
            this.TXTSearch_L.TabIndex = 7;
            this.TXTSearch_L.TextChanged += new EventHandler(this.TXTSearch_L_TextChanged);
            this.TXTSearch_L.Enter += new EventHandler(this.TXTSearch_L_Enter);
            this.TXTSearch_L.Leave += new EventHandler(this.TXTSearch_L_Leave);
            // 
            // DGridSelect
            // 
            this.DGridSelect.AllowUserToAddRows = false;
            this.DGridSelect.AllowUserToDeleteRows = false;
            this.DGridSelect.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(255, 255, 192);
            this.DGridSelect.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGridSelect.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.DGridSelect.AutoGenerateColumns = false;
            this.DGridSelect.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGridSelect.Columns.AddRange(new DataGridViewColumn[] {
            this.DGL_Checked,
            this.DGL_Guid,
            this.DGL_Code,
            this.DGL_PrdName,
            this.DGL_MasterGuid});
            this.DGridSelect.DataSource = this.pRDDetBindingSource;
            this.DGridSelect.Location = new Point(11, 44);
            this.DGridSelect.Margin = new Padding(4);
            this.DGridSelect.MultiSelect = false;
            this.DGridSelect.Name = "DGridSelect";
            this.DGridSelect.ReadOnly = true;
            this.DGridSelect.RightToLeft = RightToLeft.Yes;
            this.DGridSelect.RowHeadersVisible = false;
            this.DGridSelect.RowTemplate.Height = 29;
            this.DGridSelect.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGridSelect.Size = new Size(482, 402);
            this.DGridSelect.TabIndex = 6;
            this.DGridSelect.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.DGridSelect_CellBeginEdit);
            this.DGridSelect.CellClick += new DataGridViewCellEventHandler(this.DGridSelect_CellClick);
            this.DGridSelect.RowStateChanged += new DataGridViewRowStateChangedEventHandler(this.DGridSelect_RowStateChanged);
            // 
            // panelEx1
            // 
            this.panelEx1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Right)));
            this.panelEx1.CanvasColor = SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.LBLKol_R);
            this.panelEx1.Controls.Add(this.label2);
            this.panelEx1.Controls.Add(this.LBLSelected_R);
            this.panelEx1.Controls.Add(this.label3);
            this.panelEx1.Controls.Add(this.LBLBuy);
            this.panelEx1.Controls.Add(this.label5);
            this.panelEx1.Controls.Add(this.LBLSell);
            this.panelEx1.Controls.Add(this.TXTSearch_R);
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.Controls.Add(this.DGGroup);
            this.panelEx1.DisabledBackColor = Color.Empty;
            this.panelEx1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.panelEx1.Location = new Point(589, 44);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(693, 527);
            this.panelEx1.Style.Alignment = StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelEx1.Style.BorderWidth = 5;
            this.panelEx1.Style.CornerDiameter = 10;
            this.panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 43;
            // 
            // LBLKol_R
            // 
            this.LBLKol_R.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.LBLKol_R.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.LBLKol_R.ForeColor = Color.Blue;
            this.LBLKol_R.Location = new Point(292, 481);
            this.LBLKol_R.Name = "LBLKol_R";
            this.LBLKol_R.Size = new Size(42, 18);
            this.LBLKol_R.TabIndex = 29;
            this.LBLKol_R.Text = "[0 عدد]";
            this.LBLKol_R.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.label2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(337, 481);
            this.label2.Name = "label2";
            this.label2.Size = new Size(141, 18);
            this.label2.TabIndex = 28;
            this.label2.Text = "[تعداد کل کالاهای گروه  :]";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLSelected_R
            // 
            this.LBLSelected_R.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.LBLSelected_R.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.LBLSelected_R.ForeColor = Color.Blue;
            this.LBLSelected_R.Location = new Point(62, 481);
            this.LBLSelected_R.Name = "LBLSelected_R";
            this.LBLSelected_R.Size = new Size(53, 18);
            this.LBLSelected_R.TabIndex = 24;
            this.LBLSelected_R.Text = "label5";
            this.LBLSelected_R.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.label3.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(118, 481);
            this.label3.Name = "label3";
            this.label3.Size = new Size(160, 18);
            this.label3.TabIndex = 21;
            this.label3.Text = "[تعداد کالا های انتخاب شده :]";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLBuy
            // 
            this.LBLBuy.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.LBLBuy.AutoSize = true;
            this.LBLBuy.Location = new Point(523, 484);
            this.LBLBuy.Name = "LBLBuy";
            this.LBLBuy.Size = new Size(168, 13);
            this.LBLBuy.TabIndex = 25;
            this.LBLBuy.TabStop = true;
            this.LBLBuy.Text = "[مشاهده کاردکس خرید (F10)]";
            this.LBLBuy.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LBLBuy_LinkClicked);
            // 
            // label5
            // 
            this.label5.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(604, 16);
            this.label5.Name = "label5";
            this.label5.Size = new Size(88, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "[جستجو  (F8):]";
            // 
            // LBLSell
            // 
            this.LBLSell.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.LBLSell.AutoSize = true;
            this.LBLSell.Location = new Point(514, 459);
            this.LBLSell.Name = "LBLSell";
            this.LBLSell.Size = new Size(177, 13);
            this.LBLSell.TabIndex = 18;
            this.LBLSell.TabStop = true;
            this.LBLSell.Text = "[مشاهده کاردکس فروش (F11)]";
            this.LBLSell.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LBLSell_LinkClicked);
            // 
            // TXTSearch_R
            // 
            this.TXTSearch_R.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.TXTSearch_R.Location = new Point(19, 11);
            this.TXTSearch_R.Name = "TXTSearch_R";
            this.TXTSearch_R.Size = new Size(563, 21);
            this.TXTSearch_R.TabIndex = 5;
            this.TXTSearch_R.TextChanged += new EventHandler(this.TXTSearch_R_TextChanged);
            this.TXTSearch_R.Enter += new EventHandler(this.TXTSearch_R_Enter);
            this.TXTSearch_R.Leave += new EventHandler(this.TXTSearch_R_Leave);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(255, 255, 192);
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.DGR_Checked,
            this.codeDataGridViewTextBoxColumn,
            this.DgR_Name,
            this.DGR_GUID,
            this.DgR_Amount,
            this.DGR_Sell1,
            this.DgR_sell2,
            this.DG_GuidGROUP,
            this.specialDataGridViewCheckBoxColumn,
            this.statusDataGridViewCheckBoxColumn,
            this.amountDataGridViewTextBoxColumn});
            this.DGrid.ContextMenuStrip = this.contextMenuStrip1;
            this.DGrid.DataSource = this.VProductsBindingSource;
            this.DGrid.Location = new Point(19, 44);
            this.DGrid.Margin = new Padding(3, 4, 3, 4);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.RowTemplate.Height = 30;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new Size(472, 402);
            this.DGrid.StandardTab = true;
            this.DGrid.TabIndex = 2;
            this.DGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.DGrid_CellBeginEdit);
            this.DGrid.CellClick += new DataGridViewCellEventHandler(this.DGrid_CellClick);
            this.DGrid.RowStateChanged += new DataGridViewRowStateChangedEventHandler(this.DGrid_RowStateChanged);
            this.DGrid.Enter += new EventHandler(this.DGrid_Enter);
            this.DGrid.KeyDown += new KeyEventHandler(this.DGrid_KeyDown);
            // 
            // DGGroup
            // 
            this.DGGroup.AllowUserToAddRows = false;
            this.DGGroup.AllowUserToDeleteRows = false;
            this.DGGroup.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(255, 255, 192);
            this.DGGroup.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.DGGroup.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Right)));
            this.DGGroup.AutoGenerateColumns = false;
            this.DGGroup.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGGroup.Columns.AddRange(new DataGridViewColumn[] {
            this.DGGroup_Guid,
            this.DGGroup_Name});
            this.DGGroup.DataSource = this.ProductsgroupBindingSource;
            this.DGGroup.Location = new Point(497, 44);
            this.DGGroup.Margin = new Padding(3, 4, 3, 4);
            this.DGGroup.Name = "DGGroup";
            this.DGGroup.ReadOnly = true;
            this.DGGroup.RightToLeft = RightToLeft.Yes;
            this.DGGroup.RowHeadersVisible = false;
            this.DGGroup.RowTemplate.Height = 30;
            this.DGGroup.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGGroup.Size = new Size(181, 402);
            this.DGGroup.StandardTab = true;
            this.DGGroup.TabIndex = 3;
            this.DGGroup.CellEnter += new DataGridViewCellEventHandler(this.DGGroup_CellEnter);
            this.DGGroup.Enter += new EventHandler(this.DGGroup_Enter);
            this.DGGroup.KeyDown += new KeyEventHandler(this.DGGroup_KeyDown);
            this.DGGroup.Leave += new EventHandler(this.DGGroup_Leave);
            // 
            // panelEx4
            // 
            this.panelEx4.CanvasColor = SystemColors.Control;
            this.panelEx4.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.panelEx4.Controls.Add(this.TxtNameGroup);
            this.panelEx4.Controls.Add(this.label1);
            this.panelEx4.DisabledBackColor = Color.Empty;
            this.panelEx4.Dock = DockStyle.Top;
            this.panelEx4.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.panelEx4.Location = new Point(0, 0);
            this.panelEx4.Name = "panelEx4";
            this.panelEx4.Size = new Size(1283, 43);
            this.panelEx4.Style.Alignment = StringAlignment.Center;
            this.panelEx4.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.panelEx4.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.panelEx4.Style.Border = eBorderType.SingleLine;
            this.panelEx4.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelEx4.Style.BorderWidth = 5;
            this.panelEx4.Style.CornerDiameter = 10;
            this.panelEx4.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelEx4.Style.GradientAngle = 90;
            this.panelEx4.TabIndex = 73;
            // 
            // TxtNameGroup
            // 
            this.TxtNameGroup.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.TxtNameGroup.Location = new Point(11, 12);
            this.TxtNameGroup.Name = "TxtNameGroup";
            this.TxtNameGroup.Size = new Size(1194, 21);
            this.TxtNameGroup.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label1.Location = new Point(1211, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(60, 21);
            this.label1.TabIndex = 1;
            this.label1.Text = "[نام گروه :]";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // DGGroup_Guid
            // 
            this.DGGroup_Guid.DataPropertyName = "Guid";
            this.DGGroup_Guid.HeaderText = "Guid";
            this.DGGroup_Guid.Name = "DGGroup_Guid";
            this.DGGroup_Guid.ReadOnly = true;
            this.DGGroup_Guid.Visible = false;
            // 
            // DGGroup_Name
            // 
            this.DGGroup_Name.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.DGGroup_Name.DataPropertyName = "Name";
            this.DGGroup_Name.HeaderText = "[نام گروه کالا]";
            this.DGGroup_Name.Name = "DGGroup_Name";
            this.DGGroup_Name.ReadOnly = true;
            // 
            // DGR_Checked
            // 
            this.DGR_Checked.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.DGR_Checked.DataPropertyName = "IsChecked";
            this.DGR_Checked.HeaderText = "";
            this.DGR_Checked.Name = "DGR_Checked";
            this.DGR_Checked.ReadOnly = true;
            this.DGR_Checked.SortMode = DataGridViewColumnSortMode.Automatic;
            this.DGR_Checked.Width = 20;
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            this.codeDataGridViewTextBoxColumn.HeaderText = "[کد]";
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // DgR_Name
            // 
            this.DgR_Name.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.DgR_Name.DataPropertyName = "Name";
            this.DgR_Name.HeaderText = "[نام]";
            this.DgR_Name.Name = "DgR_Name";
            this.DgR_Name.ReadOnly = true;
            // 
            // DGR_GUID
            // 
            this.DGR_GUID.DataPropertyName = "Guid";
            this.DGR_GUID.HeaderText = "GUID";
            this.DGR_GUID.Name = "DGR_GUID";
            this.DGR_GUID.ReadOnly = true;
            this.DGR_GUID.Visible = false;
            // 
            // DgR_Amount
            // 
            this.DgR_Amount.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.DgR_Amount.DataPropertyName = "Amount";
            dataGridViewCellStyle4.NullValue = null;
            this.DgR_Amount.DefaultCellStyle = dataGridViewCellStyle4;
            this.DgR_Amount.HeaderText = "[موجودی]";
            this.DgR_Amount.MinimumWidth = 90;
            this.DgR_Amount.Name = "DgR_Amount";
            this.DgR_Amount.ReadOnly = true;
            this.DgR_Amount.Width = 90;
            // 
            // DGR_Sell1
            // 
            this.DGR_Sell1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.DGR_Sell1.DataPropertyName = "sell1";
            dataGridViewCellStyle5.Format = "N0";
            this.DGR_Sell1.DefaultCellStyle = dataGridViewCellStyle5;
            this.DGR_Sell1.HeaderText = "[جزئی]";
            this.DGR_Sell1.Name = "DGR_Sell1";
            this.DGR_Sell1.ReadOnly = true;
            this.DGR_Sell1.Visible = false;
            this.DGR_Sell1.Width = 72;
            // 
            // DgR_sell2
            // 
            this.DgR_sell2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.DgR_sell2.DataPropertyName = "sell2";
            dataGridViewCellStyle6.Format = "N0";
            this.DgR_sell2.DefaultCellStyle = dataGridViewCellStyle6;
            this.DgR_sell2.HeaderText = "[کلی]";
            this.DgR_sell2.Name = "DgR_sell2";
            this.DgR_sell2.ReadOnly = true;
            this.DgR_sell2.Visible = false;
            this.DgR_sell2.Width = 64;
            // 
            // DG_GuidGROUP
            // 
            this.DG_GuidGROUP.DataPropertyName = "GuidGroup";
            this.DG_GuidGROUP.HeaderText = "ID_GROUP";
            this.DG_GuidGROUP.Name = "DG_GuidGROUP";
            this.DG_GuidGROUP.ReadOnly = true;
            this.DG_GuidGROUP.Visible = false;
            // 
            // specialDataGridViewCheckBoxColumn
            // 
            this.specialDataGridViewCheckBoxColumn.DataPropertyName = "Special";
            this.specialDataGridViewCheckBoxColumn.HeaderText = "Special";
            this.specialDataGridViewCheckBoxColumn.Name = "specialDataGridViewCheckBoxColumn";
            this.specialDataGridViewCheckBoxColumn.ReadOnly = true;
            this.specialDataGridViewCheckBoxColumn.Visible = false;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            this.statusDataGridViewCheckBoxColumn.HeaderText = "Status";
            this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            this.statusDataGridViewCheckBoxColumn.ReadOnly = true;
            this.statusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // amountDataGridViewTextBoxColumn
            // 
            this.amountDataGridViewTextBoxColumn.DataPropertyName = "Amount";
            this.amountDataGridViewTextBoxColumn.HeaderText = "Amount";
            this.amountDataGridViewTextBoxColumn.Name = "amountDataGridViewTextBoxColumn";
            this.amountDataGridViewTextBoxColumn.ReadOnly = true;
            this.amountDataGridViewTextBoxColumn.Visible = false;
            // 
            // DGL_Checked
            // 
            this.DGL_Checked.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.DGL_Checked.DataPropertyName = "IsChecked";
            this.DGL_Checked.HeaderText = "";
            this.DGL_Checked.Name = "DGL_Checked";
            this.DGL_Checked.ReadOnly = true;
            this.DGL_Checked.Width = 20;
            // 
            // DGL_Guid
            // 
            this.DGL_Guid.DataPropertyName = "PRDGuid";
            this.DGL_Guid.HeaderText = "Guid";
            this.DGL_Guid.Name = "DGL_Guid";
            this.DGL_Guid.ReadOnly = true;
            this.DGL_Guid.Visible = false;
            // 
            // DGL_Code
            // 
            this.DGL_Code.DataPropertyName = "PRDCode";
            dataGridViewCellStyle7.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.DGL_Code.DefaultCellStyle = dataGridViewCellStyle7;
            this.DGL_Code.HeaderText = "[کد کالا]";
            this.DGL_Code.Name = "DGL_Code";
            this.DGL_Code.ReadOnly = true;
            // 
            // DGL_PrdName
            // 
            this.DGL_PrdName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.DGL_PrdName.DataPropertyName = "PrdName";
            this.DGL_PrdName.HeaderText = "[نام کالا]";
            this.DGL_PrdName.Name = "DGL_PrdName";
            this.DGL_PrdName.ReadOnly = true;
            // 
            // DGL_MasterGuid
            // 
            this.DGL_MasterGuid.DataPropertyName = "MasterGuid";
            this.DGL_MasterGuid.HeaderText = "MasterGuid";
            this.DGL_MasterGuid.Name = "DGL_MasterGuid";
            this.DGL_MasterGuid.ReadOnly = true;
            this.DGL_MasterGuid.Visible = false;
            // 
            // FrmProductSelection
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1283, 571);
            this.Controls.Add(this.panelEx4);
            this.Controls.Add(this.panelEx3);
            this.Controls.Add(this.panelEx2);
            this.Controls.Add(this.panelEx1);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "FrmProductSelection";
            this.RightToLeft = RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[لیست کالای انتخابی]";
            this.KeyDown += new KeyEventHandler(this.FRMPRD_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.ProductsgroupBindingSource)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.VProductsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pRDDetBindingSource)).EndInit();
            this.panelEx3.ResumeLayout(false);
            this.panelEx2.ResumeLayout(false);
            this.panelEx2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGridSelect)).EndInit();
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGGroup)).EndInit();
            this.panelEx4.ResumeLayout(false);
            this.panelEx4.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
