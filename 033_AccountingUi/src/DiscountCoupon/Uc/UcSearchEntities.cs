/*
 * Builds a search box over a grid of ticked Item rows and keeps the ticks in a Guid set apart from
 * the grid. This lets narrowing the list, which rebinds the grid, keep every tick. Each subclass's
 * InitAsync passes LoadAsync a reader that maps its own records to Item. LoadAsync reads them,
 * ticks the given Guids, waits for a window handle, and then stores and shows the sorted list on
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.DiscountCoupon.Uc
{
    /// <summary>
    /// The coupon window's pickers: a search box over a ticked list of products, customers, product groups or
    /// customer groups. InitAsync loads the list and ticks the given Guids; SelectedGuidList is what is ticked.
    /// Typing narrows the list by code or name (ticks are kept while narrowed).
    /// </summary>
    public abstract class UcSearchEntityBase : UserControl
    {
        private readonly TextBox _search;
        private readonly DataGridView _grid;
        /// <summary>
        /// These ticks are what SelectedGuidList returns. A Guid ticked at load but missing from
        /// the loaded items stays here and is still returned.
        /// </summary>
        private readonly HashSet<Guid> _checked = new HashSet<Guid>();
        /// <summary>
        /// The full sorted list; ShowItems filters it on each search change.
        /// </summary>
        private List<Item> _items = new List<Item>();

        protected UcSearchEntityBase()
        {
            _search = new TextBox { Dock = DockStyle.Top };
            _search.TextChanged += (s, e) => ShowItems();
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes
            };
            // Columns are regenerated from Item on each rebind, so this runs every time to keep
            // only the tick column editable and Guid hidden.
            _grid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn c in _grid.Columns)
                    c.ReadOnly = c.DataPropertyName != nameof(Item.IsChecked);
                if (_grid.Columns[nameof(Item.Guid)] is DataGridViewColumn guid)
                    guid.Visible = false;
            };
            // A checkbox edit stays pending until the cell is left. Committing it at once makes
            // CellValueChanged update _checked on the click.
            _grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (_grid.IsCurrentCellDirty)
                    _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            _grid.CellValueChanged += (s, e) =>
            {
                // Header cells report row -1 and are ignored.
                if (e.RowIndex < 0 || !(_grid.Rows[e.RowIndex].DataBoundItem is Item item))
                    return;
                if (item.IsChecked)
                    _checked.Add(item.Guid);
                else
                    _checked.Remove(item.Guid);
            };
            Controls.Add(_grid);
            Controls.Add(_search);
        }

        public string ContextGuid { get; private set; }

        /// <summary>The ticked items.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Guid> SelectedGuidList => _checked.ToList();

        protected async Task LoadAsync(string contextGuid, List<Guid> selectedGuids, Func<Task<IEnumerable<Item>>> read, CancellationToken token)
        {
            ContextGuid = contextGuid;
            try
            {
                var items = (await read())?.ToList() ?? new List<Item>();
                // The given Guids replace any earlier ticks; null means nothing is ticked.
                _checked.Clear();
                foreach (var guid in selectedGuids ?? new List<Guid>())
                    _checked.Add(guid);
                // Ticks are set on the items before binding, so the grid shows them without
                // raising CellValueChanged.
                foreach (var item in items)
                    item.IsChecked = _checked.Contains(item.Guid);
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                // BeginInvoke needs a handle, so this polls every 100 ms and gives up if the token
                // is cancelled or the control is disposed.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed) return;
                    // Customer groups all have Code 0, so they end up ordered by name alone.
                    _items = items.OrderBy(i => i.Code).ThenBy(i => i.Name).ToList();
                    ShowItems();
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ShowItems()
        {
            // Empty text shows everything. Otherwise an item matches if Name contains the text,
            // case-sensitively, or if Code equals it exactly. For example, "12" matches code 12
            // but not 123.
            var text = _search.Text.Trim();
            _grid.DataSource = new BindingList<Item>(_items
                .Where(i => text.Length == 0 || (i.Name ?? "").Contains(text) || i.Code.ToString() == text)
                .ToList());
        }

        public sealed class Item
        {
            /// <summary>
            /// DisplayName gives the generated column headers; Guid has none and is hidden after
            /// binding.
            /// </summary>
            [DisplayName("انتخاب")] public bool IsChecked { get; set; }
            public Guid Guid { get; set; }
            [DisplayName("کد")] public long Code { get; set; }
            [DisplayName("نام")] public string Name { get; set; }
        }
    }

    /// <summary>The products to pick (active products).</summary>
    public class UcSearchProduct : UcSearchEntityBase
    {
        /// <summary>
        /// Only products with Status true are offered.
        /// </summary>
        public Task InitAsync(string contextGuid, List<Guid> selectedGuids, CancellationToken token = default)
            => LoadAsync(contextGuid, selectedGuids, async () =>
                (await ProductCompactBusiness.GetAllAsync(contextGuid, default, new EntityCache.Filters.ProductCompactFilter { Status = true }, token))
                ?.Select(p => new Item { Guid = p.Guid, Code = p.Code, Name = p.Name }), token);
    }

    /// <summary>The customers to pick; the list given (already loaded by the caller) is used when there is one.</summary>
    public class UcSearchCustomer : UcSearchEntityBase
    {
        /// <summary>
        /// A non-null list is used as given, even if empty; only null makes it fetch active
        /// customers.
        /// </summary>
        public Task InitAsync(string contextGuid, List<Guid> selectedGuids, IEnumerable<CusCompactBusiness> customers = null, CancellationToken token = default)
            => LoadAsync(contextGuid, selectedGuids, async () =>
                (customers ?? await CusCompactBusiness.GetAllAsync(contextGuid, default, token, status: true))
                ?.Select(c => new Item { Guid = c.Guid, Code = c.Code, Name = c.Name }), token);
    }

    /// <summary>The product groups to pick.</summary>
    public class UcSearchProductGroup : UcSearchEntityBase
    {
        public Task InitAsync(string contextGuid, List<Guid> selectedGuids, CancellationToken token = default)
            => LoadAsync(contextGuid, selectedGuids, async () =>
                (await PrdGroupBusiness.GetAllAsync(contextGuid, new ProductGroupFilter { Status = true }, token))
                ?.Select(g => new Item { Guid = g.Guid, Code = g.Code, Name = g.Name }), token);
    }

    /// <summary>The customer groups to pick.</summary>
    public class UcSearchCustomerGroup : UcSearchEntityBase
    {
        /// <summary>
        /// Groups are mapped with Code 0, so a search for "0" matches every group.
        /// </summary>
        public Task InitAsync(string contextGuid, List<Guid> selectedGuids, CancellationToken token = default)
            => LoadAsync(contextGuid, selectedGuids, async () =>
                (await CusGroupBusiness.GetAllAsync(contextGuid, default, true, true, token))
                ?.Select(g => new Item { Guid = g.Guid, Code = 0, Name = g.Name }), token);
    }
}
