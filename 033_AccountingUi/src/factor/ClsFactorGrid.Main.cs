/*
 * Shows an order's lines in an inner DataGridView that is bound through a BindingSource and sorted
 * by Ordinal, and edits those lines from menu items and public row operations. ConfigGrid has to
 * run first: it stores the order and subscribes to the cache's order events. Those events are
 * filtered to this order, moved onto the UI thread by InvokeOnUiAsync and passed to AddOrderItem
 * or RemoveOrderItem. Row operations work on Current or the order and record what they did in
 * Status, and a line is removed by disposing it. The focus and colour helpers wait for the window
 * handle and then post their work with BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Products.Product;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.LkService.Interfaces;
using FormCustom;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// The invoice grid's own piece (no designer of it is in the tree): the lines grid Dgrid, its columns
    /// and menu, the order it shows, and the row operations the invoice window (FRM_Factor) and the
    /// production window (FRMTolid) call. The other pieces (ClsFactorGrid.OrderItems/.MenuAndKeys/.HazineAndFocus/.PrintBarcodeSerial/.Events.cs) hold the key,
    /// click, print and focus handlers.
    /// </summary>
    public partial class ClsFactorGrid
    {
        private IContainer components;
        private DataGridView Dgrid;
        private BindingSource orderDetModelBindingSource;
        /// <summary>
        /// Text columns are bound to line properties through DataPropertyName, and the Col helper
        /// in InitializeComponent makes them unsortable.
        /// </summary>
        private DataGridViewTextBoxColumn dgGuid, DgCode, DgName, DgProductVahed, dgDepotName, DgQuantity, DgPrice, DgRowSum;
        private DataGridViewTextBoxColumn DgHazine1, DgHazine2, DgHazine3, DgHazine4, DgHazine5;
        private DataGridViewCheckBoxColumn DgIsChecked;
        /// <summary>
        /// These button columns show fixed text and stay hidden unless ConfigGrid is called with
        /// isStoreInvoice true.
        /// </summary>
        private DataGridViewButtonColumn DgIncreaseImage, DgDecreaseImage, DgDeleteImage;
        private ContextMenuStrip CMS;
        private ToolStripMenuItem CMSEdit, CMSDelete, CMADDKhadamat, CMSGetDataFrom, mnuHazine, mnuShowIsChecked, mnuSerail24, mnuSerial30, mnuSerial65;

        /// <summary>
        /// Stays null until ConfigGrid runs, and several row operations return early while it is
        /// null.
        /// </summary>
        private OrderBusiness _order;
        private bool _isStoreInvoice;
        private bool _isDisposed;
        /// <summary>
        /// Set by the grid's KeyDown handler to the last key event it received.
        /// </summary>
        private KeyEventArgs _key;
        /// <summary>
        /// _currentChangedToken is cancelled and replaced on each visitor change, so only the
        /// newest change keeps a live token.
        /// </summary>
        private CancellationTokenSource _focusGridToken, _bindingToken, _currentChangedToken, _resetBindingLinkedToken;
        private ILkClientManager _clientManager;

        public IMenuAccess Access { get; set; }

        /// <summary>The window that hosts the grid (its licence checks and dialogs are made through it).</summary>
        public ILkUiFactory Owner { get; private set; }

        /// <summary>What the last row operation was (a new line, an edit, a delete).</summary>
        public EntityChangeSt Status { get; set; }

        /// <summary>The line of the current row (null on an empty grid).</summary>
        public OrderDetailBusiness Current { get; private set; }

        public event Func<ProductCompactBusiness, CancellationToken, Task> OnCurrentChanged;
        public event Func<OrderDetailBusiness, CancellationToken, Task> OnChanged;
        /// <summary>
        /// Raised from Order_OnVisitorChanged with a token that cancels itself after 60 seconds.
        /// </summary>
        public event Func<CancellationToken, Task> OnVisitorChanged;

        #region the inner grid's members, as the pieces and the designers of the host windows use them
        /// <summary>
        /// These members pass straight through to Dgrid, so host designers can set the control up
        /// as if it were the grid.
        /// </summary>
        public DataGridViewColumnCollection Columns => Dgrid.Columns;
        public DataGridViewCell CurrentCell { get => Dgrid.CurrentCell; set => Dgrid.CurrentCell = value; }
        public DataGridViewRow CurrentRow => Dgrid.CurrentRow;
        public int RowCount => Dgrid.RowCount;
        public DataGridViewSelectionMode SelectionMode { get => Dgrid.SelectionMode; set => Dgrid.SelectionMode = value; }
        public Color BackgroundColor { get => Dgrid.BackgroundColor; set => Dgrid.BackgroundColor = value; }
        public DataGridViewCellStyle AlternatingRowsDefaultCellStyle { get => Dgrid.AlternatingRowsDefaultCellStyle; set => Dgrid.AlternatingRowsDefaultCellStyle = value; }
        public DataGridViewColumnHeadersHeightSizeMode ColumnHeadersHeightSizeMode { get => Dgrid.ColumnHeadersHeightSizeMode; set => Dgrid.ColumnHeadersHeightSizeMode = value; }
        public DataGridViewRow RowTemplate { get => Dgrid.RowTemplate; set => Dgrid.RowTemplate = value; }
        #endregion

        /// <summary>The total of the lines shown (the production window's totals read it).</summary>
        public decimal Sum => _order?.SumKalaKhadamat ?? 0;

        public ClsFactorGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DgQuantity's format is set after the N0 loop and overrides it, so a quantity of 2.5
        /// shows as 2.5 instead of a whole number. Columns are added in the order listed, which
        /// gives their default display order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            orderDetModelBindingSource = new BindingSource(components);
            Dgrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                MultiSelect = false,
                RowHeadersVisible = false,
                RightToLeft = RightToLeft.Yes,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.Gainsboro,
                DataSource = orderDetModelBindingSource
            };
            DataGridViewTextBoxColumn Col(string prop, string header, bool visible = true) =>
                new DataGridViewTextBoxColumn { DataPropertyName = prop, HeaderText = PacketParser.Utilities.GetTranslate(header), Visible = visible, SortMode = DataGridViewColumnSortMode.NotSortable };
            DataGridViewButtonColumn Button(string text) =>
                new DataGridViewButtonColumn { Text = text, UseColumnTextForButtonValue = true, Visible = false, FillWeight = 20 };
            dgGuid = Col("Guid", "شناسه", false);
            DgIsChecked = new DataGridViewCheckBoxColumn { DataPropertyName = "IsChecked", HeaderText = "", Visible = false, FillWeight = 20 };
            DgCode = Col("Code", "کد");
            DgName = Col("ProductName", "نام کالا/خدمات");
            DgProductVahed = Col("ProductVahed", "واحد");
            dgDepotName = Col("DepotName", "انبار", false);
            DgQuantity = Col("Quantity", "مقدار");
            DgPrice = Col("Price", "فی");
            DgRowSum = Col("RowSum", "جمع");
            DgHazine1 = Col("Hazine1Price", "هزینه1", false);
            DgHazine2 = Col("Hazine2Price", "هزینه2", false);
            DgHazine3 = Col("Hazine3Price", "هزینه3", false);
            DgHazine4 = Col("Hazine4Price", "هزینه4", false);
            DgHazine5 = Col("Hazine5Price", "هزینه5", false);
            DgIncreaseImage = Button("+");
            DgDecreaseImage = Button("-");
            DgDeleteImage = Button("×");
            foreach (var c in new[] { DgQuantity, DgPrice, DgRowSum, DgHazine1, DgHazine2, DgHazine3, DgHazine4, DgHazine5 })
                c.DefaultCellStyle.Format = "N0";
            DgQuantity.DefaultCellStyle.Format = "0.###";
            Dgrid.Columns.AddRange(new DataGridViewColumn[] { dgGuid, DgIsChecked, DgCode, DgName, DgProductVahed, dgDepotName, DgQuantity, DgPrice, DgRowSum,
                DgHazine1, DgHazine2, DgHazine3, DgHazine4, DgHazine5, DgIncreaseImage, DgDecreaseImage, DgDeleteImage });

            CMS = new ContextMenuStrip(components) { RightToLeft = RightToLeft.Yes };
            ToolStripMenuItem Item(string text) => new ToolStripMenuItem(PacketParser.Utilities.GetTranslate(text));
            CMSEdit = Item("ویرایش سطر (F7)");
            CMSDelete = Item("حذف سطر");
            CMADDKhadamat = Item("افزودن خدمات");
            CMSGetDataFrom = Item("افزودن کالا (F10)");
            mnuHazine = Item("هزینه های خرید");
            mnuShowIsChecked = Item("نمایش ستون انتخاب");
            mnuSerail24 = Item("چاپ سریال 24");
            mnuSerial30 = Item("چاپ سریال 30");
            mnuSerial65 = Item("چاپ سریال 65");
            CMS.Items.AddRange(new ToolStripItem[] { CMSGetDataFrom, CMADDKhadamat, CMSEdit, CMSDelete, mnuHazine, mnuShowIsChecked, mnuSerail24, mnuSerial30, mnuSerial65 });
            CMS.Opened += CMS_Opened;
            CMSEdit.Click += async (s, e) => await EditCurrentRowAsync();
            CMSDelete.Click += (s, e) => DeleteCurrentRow();
            CMADDKhadamat.Click += async (s, e) => await AddCurrentRowAsync(false);
            CMSGetDataFrom.Click += async (s, e) => await AddCurrentRowAsync(true);
            mnuHazine.Click += mnuHazine_Click;
            mnuShowIsChecked.Click += mnuShowIsChecked_Click;
            mnuShowIsChecked.CheckedChanged += mnuShowIsChecked_CheckedChanged;
            mnuSerail24.Click += mnuSerail24_Click;
            mnuSerial30.Click += mnuSerial30_Click;
            mnuSerial65.Click += mnuSerial65_Click;
            Dgrid.ContextMenuStrip = CMS;

            Dgrid.KeyDown += Dgrid_KeyDown;
            Dgrid.CellClick += Dgrid_CellClick;
            Dgrid.CellEnter += Dgrid_CellEnter;
            Dgrid.Enter += Dgrid_Enter;
            Dgrid.Leave += Dgrid_Leave;
            Dgrid.DataError += Dgrid_DataError;
            Dgrid.Sorted += Dgrid_Sorted;
            orderDetModelBindingSource.CurrentChanged += orderDetModelBindingSource_CurrentChanged;

            Controls.Add(Dgrid);
            Name = nameof(ClsFactorGrid);
            Size = new Size(600, 300);
        }

        /// <summary>
        /// Binds the grid to the order's lines and follows the order's adds, removes and visitor
        /// changes; a store (shop) invoice gets the +/-/delete buttons and whole-row selection.
        /// </summary>
        public void ConfigGrid(ILkClientManager clientManager, OrderBusiness order, IMenuAccess access, ILkUiFactory owner, bool isStoreInvoice = false)
        {
            try
            {
                _clientManager = clientManager;
                _order = order;
                Access = access;
                Owner = owner;
                _isStoreInvoice = isStoreInvoice;
                DgIncreaseImage.Visible = DgDecreaseImage.Visible = DgDeleteImage.Visible = isStoreInvoice;
                Dgrid.SelectionMode = isStoreInvoice ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
                // With a null order or list, the data source becomes null and the grid shows
                // nothing.
                orderDetModelBindingSource.DataSource = _order?.ListKala?.OrderBy(q => q.Ordinal).ToSortableBindingList();

                // The events come from the shared cache of this control's context rather than from
                // the order, so the handlers below filter by _order.
                var events = ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness;
                // Each handler is removed before it is added, so calling ConfigGrid again does not
                // subscribe it twice.
                events.OnItemAdd -= Order_OnItemAdd;
                events.OnItemAdd += Order_OnItemAdd;
                events.OnItemRemoved -= Order_OnItemRemoved;
                events.OnItemRemoved += Order_OnItemRemoved;
                events.OnVisitorChanged_static -= Order_OnVisitorChanged;
                events.OnVisitorChanged_static += Order_OnVisitorChanged;
                // Unsubscribes on dispose so that the cache's events stop reaching this grid.
                Disposed += (s, e) =>
                {
                    events.OnItemAdd -= Order_OnItemAdd;
                    events.OnItemRemoved -= Order_OnItemRemoved;
                    events.OnVisitorChanged_static -= Order_OnVisitorChanged;
                };
            }
            catch (Exception ex)
            {
                // A failure here is only logged, which can leave the grid partly configured.
                Log.Error(ex, "");
            }
        }

        private async Task Order_OnItemAdd(object sender, OrderDetailBusiness e)
        {
            // Lines of other orders in the same context are skipped by comparing references. The
            // setting is loaded before the switch to the UI thread.
            if (e?.MasterOrder != _order || IsDisposed) return;
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            await InvokeOnUiAsync(() => AddOrderItem(e, setting));
        }

        private async Task Order_OnItemRemoved(object sender, OrderDetailBusiness e)
        {
            if (e?.MasterOrder != _order || IsDisposed) return;
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            await InvokeOnUiAsync(() => RemoveOrderItem(e, setting));
        }

        private Task Order_OnVisitorChanged(object sender, EventArgs e)
        {
            // Here the sender itself is compared with the order, whereas the line events compare
            // the line's MasterOrder.
            if (sender != _order || OnVisitorChanged == null) return Task.CompletedTask;
            _currentChangedToken?.Cancel();
            _currentChangedToken = new CancellationTokenSource(60000);
            return OnVisitorChanged(_currentChangedToken.Token);
        }

        /// <summary>
        /// Returns a task that completes once action has run. It runs inline before the handle
        /// exists or when already on the UI thread, and otherwise is posted with BeginInvoke. The
        /// finally completes the task even when action throws.
        /// </summary>
        private Task InvokeOnUiAsync(Action action)
        {
            // After disposal nothing runs and the returned task is already complete.
            if (IsDisposed) return Task.CompletedTask;
            if (!IsHandleCreated || !InvokeRequired)
            {
                action();
                return Task.CompletedTask;
            }
            var done = new TaskCompletionSource<bool>();
            BeginInvoke(new Action(() =>
            {
                try { action(); }
                finally { done.TrySetResult(true); }
            }));
            return done.Task;
        }

        /// <summary>Binds the order's lines again (after the order was changed outside the grid).</summary>
        public Task RefreshDataAsync(CancellationToken token = default) => ResetBindingsAsync(token);

        /// <summary>Adds step to the current line's quantity; a line that falls to zero or below goes.</summary>
        public async Task IncAsync(decimal step)
        {
            try
            {
                if (Current == null) return;
                // Example: quantity 1 with step -1 gives 0, so the line is disposed; 2.5 with step
                // -1 gives 1.5 and the line stays.
                var quantity = Current.Quantity + step;
                if (quantity <= 0)
                {
                    // Disposing the line takes it out of the order, the same way DeleteCurrentRow
                    // does, so no refresh is needed here.
                    Current.Dispose();
                    Status = EntityChangeSt.Deleted;
                    return;
                }
                await Current.SetQuantityAsync(EnSystem.WinApplication, quantity);
                Status = EntityChangeSt.Edited;
                // Repaints the grid so the new quantity and row sum appear.
                Dgrid.Refresh();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Picks a product (isKala) or a service from its list and adds it as a new line.</summary>
        public async Task AddCurrentRowAsync(bool isKala = true)
        {
            try
            {
                if (_order == null) return;
                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                using var frm = new FrmProductMain(ContextGuid, isKala ? EnProductType.Product : EnProductType.Service, Access, _order, isSelector: true);
                // Cancelling or making no selection returns before Status is changed.
                if (frm.ShowDialog(this) != DialogResult.OK || frm.SelectedItem == null) return;
                Status = EntityChangeSt.New;
                var det = await _order.GetAsync(EnSystem.WinApplication, frm.SelectedItem.Guid, setting.Sells.AddOriginalPriceToOrder, 0, 1);
                // A zero or negative price goes to the price check, but that check only asks when
                // the price is exactly zero.
                if (det != null && det.Price <= 0)
                    await CheckPriceAsync(setting, det);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Adds a line with no product yet (Enter on an empty grid): its code cell takes the product.</summary>
        public async Task AddEmpRowAsync()
        {
            try
            {
                if (_order == null) return;
                // Set before the add, so Status already reads New while the add is in progress.
                Status = EntityChangeSt.New;
                await _order.AddDetAsync(EnSystem.WinApplication, false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The current line in the invoice line window (FrmFactorDetail): product, quantity, price, discount, tax and visitors.</summary>
        public async Task EditCurrentRowAsync()
        {
            try
            {
                if (Current == null) return;
                using var frm = await FrmFactorDetail.CreateAsync(ContextGuid, Current, Access, EnProductType.None);
                // A null window from CreateAsync is treated like a cancel. The dialog is owned by
                // the host form.
                if (frm == null || frm.ShowDialog(FindForm()) != DialogResult.OK) return;
                Status = EntityChangeSt.Edited;
                Dgrid.Refresh();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Removes the current line from the order (the order's remove event takes it off the grid).</summary>
        public void DeleteCurrentRow()
        {
            try
            {
                if (Current == null) return;
                // Set before Dispose, so Status already reads Deleted while the removal is
                // handled.
                Status = EntityChangeSt.Deleted;
                Current.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Sets a store-invoice line's quantity, price (the unit price when asked) and tax percent.</summary>
        public async Task EditStoreInvoiceAsync(OrderDetailBusiness det, decimal quantity, decimal unitPrice, decimal maliatPercent, bool useUnitPriceAsPrice = false)
        {
            if (det == null) return;
            // Quantity is set first because the tax below is computed from the resulting RowSum.
            if (quantity != det.Quantity)
                await det.SetQuantityAsync(EnSystem.WinApplication, quantity);
            // Example: a unitPrice of 500 sets the price of a line priced 0 but keeps 400 on a
            // line already priced 400, unless useUnitPriceAsPrice is true.
            if (useUnitPriceAsPrice || (unitPrice > 0 && det.Price <= 0))
                await det.SetPriceAsync(EnSystem.WinApplication, unitPrice);
            // The tax is rounded from RowSum: a RowSum of 10000 at 9 percent gives 900. A percent
            // of 0 leaves the existing tax as it was.
            if (maliatPercent > 0)
                det.SetTax(EnSystem.WinApplication, Math.Round(det.RowSum * maliatPercent / 100));
        }

        /// <summary>A line with no price: the price is asked when the settings want it (barcode alarm).</summary>
        private Task CheckPriceAsync(AccGlobalSettings setting, OrderDetailBusiness det) => CheckZeroPriceAsync(det, setting);

        /// <summary>Selects the row of item (the last row without one) in column colIndex.</summary>
        private async Task SetGridFocusAsync(OrderDetailBusiness item, int colIndex, CancellationToken token)
        {
            try
            {
                // Polls every 100 ms until the handle exists, because BeginInvoke needs one;
                // disposal or cancellation ends the wait.
                while (!IsHandleCreated)
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    await Task.Delay(100);
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                BeginInvoke(new Action(() =>
                {
                    // Checked again because the state can change before the posted work runs.
                    if (IsDisposed || token.IsCancellationRequested || Dgrid.RowCount == 0) return;
                    // An item that is missing or not in the list falls back to the last row, so 5
                    // rows and a null item give row 4.
                    var row = item == null ? -1 : orderDetModelBindingSource.IndexOf(item);
                    if (row < 0) row = Dgrid.RowCount - 1;
                    // A hidden or out-of-range column falls back to the code column: colIndex 9
                    // (DgHazine1, hidden by default) lands on DgCode.
                    var col = colIndex >= 0 && colIndex < Dgrid.ColumnCount && Dgrid.Columns[colIndex].Visible ? colIndex : DgCode.Index;
                    Dgrid.CurrentCell = Dgrid[col, row];
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Colours the ticked rows (the rest stay in the grid's colour).</summary>
        private async Task SetGridColorAsync(CancellationToken token = default)
        {
            try
            {
                while (!IsHandleCreated)
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    await Task.Delay(100);
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                BeginInvoke(new Action(() =>
                {
                    // Every row is set on each call, so rows that are no longer ticked return to
                    // Color.Empty, which is the grid's default style.
                    foreach (DataGridViewRow row in Dgrid.Rows)
                        row.DefaultCellStyle.BackColor = (row.DataBoundItem as OrderDetailBusiness)?.IsChecked == true ? Color.LightBlue : Color.Empty;
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Moves to the next visible column (right to left), and to the next row after the last.</summary>
        private Task GOTONextColAsync()
        {
            // Runs synchronously; the Task shape only lets callers await it.
            MoveCol(+1);
            return Task.CompletedTask;
        }

        private void GOTOPreviwsCol() => MoveCol(-1);

        private void MoveCol(int step)
        {
            var cell = Dgrid.CurrentCell;
            if (cell == null) return;
            // Visible columns in on-screen order, so hidden columns are skipped.
            var cols = Dgrid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var at = cols.IndexOf(Dgrid.Columns[cell.ColumnIndex]) + step;
            var row = cell.RowIndex;
            // Moving past the last column goes to the first column of the next row, and moving
            // before the first goes to the last column of the previous row.
            if (at >= cols.Count) { at = 0; row++; }
            if (at < 0) { at = cols.Count - 1; row--; }
            // There is no wrap beyond the first or last row, so the current cell stays where it
            // is.
            if (row < 0 || row >= Dgrid.RowCount) return;
            Dgrid.CurrentCell = Dgrid[cols[at].Index, row];
        }

        private Task PrintSerialAsync(StiType type) => _ExecutePrintSerial(type);

        /// <summary>
        /// new hides Control.Focus, so focusing this control focuses the inner grid; a call made
        /// through a Control reference runs the base Focus instead.
        /// </summary>
        public new bool Focus() => Dgrid.Focus();
    }
}
