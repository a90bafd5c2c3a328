/*
 * The grid is bound to a BindingList over _rows, which OnLoad builds once from the variations of
 * _productGuid. In single-select mode, a double click or Enter accepts the current row. In
 * multi-select mode only the tick column can be edited, and OK collects every ticked row. Accept
 * fills SelectedGuidList and closes with OK only when at least one Guid was picked; otherwise the
 * window stays open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache;
using EntityCache.Business;
using EntityCache.Filters;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Products.Variation
{
    /// <summary>
    /// Picks variations (تنوع) of one product: the active products whose master is the product, with their stock in
    /// the depot when one is given. One row is picked with Enter/double click, or several by ticking them when
    /// isMultiSelect; OK leaves their Guids in SelectedGuidList (clsProductAttribute.ShowAttributesAsync reads it).
    /// </summary>
    public class frmProductAttributeSelect : CacheBaseForm
    {
        private readonly Guid _productGuid;
        private readonly Guid? _depotGuid;
        private readonly bool _isMultiSelect;
        private readonly DataGridView DGrid;
        private readonly Button BTNOk;
        private readonly Button BTNCancel;
        /// <summary>
        /// The rows behind the grid. The BindingList wraps these same Row objects, so ticks made in
        /// the grid are read back from here in Accept.
        /// </summary>
        private List<Row> _rows = new List<Row>();

        public List<Guid> SelectedGuidList { get; private set; } = new List<Guid>();

        public frmProductAttributeSelect(string contextGuid, Guid productGuid, Guid? depotGuid, bool isMultiSelect) : base(contextGuid)
        {
            _productGuid = productGuid;
            _depotGuid = depotGuid;
            _isMultiSelect = isMultiSelect;

            DGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                RightToLeft = RightToLeft.Yes
            };
            DGrid.DataBindingComplete += (s, e) =>
            {
                // Every column except the tick column is read-only, so the grid cannot change
                // names or stock figures.
                foreach (DataGridViewColumn c in DGrid.Columns)
                    c.ReadOnly = c.DataPropertyName != nameof(Row.IsChecked);
                // The tick column is shown only in multi-select mode. In single-select mode it
                // stays hidden and is never read.
                if (DGrid.Columns[nameof(Row.IsChecked)] is DataGridViewColumn check)
                    check.Visible = _isMultiSelect;
                if (DGrid.Columns[nameof(Row.Guid)] is DataGridViewColumn guid)
                    guid.Visible = false;
            };
            // RowIndex is -1 on the header row, so double-clicking a column caption does not
            // accept.
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && !_isMultiSelect) Accept(); };

            var buttons = ListFormParts.NewButtonBar();
            BTNOk = ListFormParts.NewButton("تایید", 90);
            BTNCancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), Width = 90, DialogResult = DialogResult.Cancel };
            BTNOk.Click += (s, e) => Accept();
            buttons.Controls.Add(BTNOk);
            buttons.Controls.Add(BTNCancel);
            Controls.Add(DGrid);
            Controls.Add(buttons);

            Text = PacketParser.Utilities.GetTranslate("انتخاب تنوع کالا");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(560, 420);
            CancelButton = BTNCancel;
            // KeyPreview lets the form handle Enter before the grid, where Enter would otherwise
            // move to the next row.
            KeyPreview = true;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter && !_isMultiSelect)
                {
                    Accept();
                    e.Handled = true;
                }
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var filter = new ProductCompactFilter { MasterGuid = _productGuid, Status = true };
                // With a depot, the depot Guid is passed to the cache repository's query. Without
                // one, ProductCompactBusiness.GetAllAsync is read with the same filter.
                IEnumerable<ProductCompactBusiness> list = _depotGuid.HasValue
                    ? await ClsCache.GetCache(ContextGuid).CacheRepository.IProductCompact.GetAllAsync(_depotGuid, null, default, CancellationToken.None, filter, "")
                    : await ProductCompactBusiness.GetAllAsync(ContextGuid, default, filter);
                // The list is filtered again in memory, whatever the source returned: the product
                // itself and any product with a different master are dropped.
                _rows = (list ?? Enumerable.Empty<ProductCompactBusiness>())
                    .Where(q => q.Guid != _productGuid && q.MasterGuid == _productGuid)
                    .Select(q => new Row { Guid = q.Guid, Name = q.Name, Amount = q.Amount })
                    .ToList();
                // The window may have closed while the list was loading; binding is then skipped.
                if (IsDisposed)
                    return;
                DGrid.DataSource = new BindingList<Row>(_rows);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Accept()
        {
            // EndEdit commits a tick still being edited in the current cell. Without it, the last
            // box ticked would not yet be in its Row.
            DGrid.EndEdit();
            // Multi-select reads every ticked row, including rows scrolled out of view.
            // Single-select takes just the current row, or nothing when there is no current row.
            SelectedGuidList = _isMultiSelect
                ? _rows.Where(q => q.IsChecked).Select(q => q.Guid).ToList()
                : (DGrid.CurrentRow?.DataBoundItem is Row row ? new List<Guid> { row.Guid } : new List<Guid>());
            // When nothing is picked, the window stays open instead of returning OK with an empty
            // list.
            if (!SelectedGuidList.Any())
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private sealed class Row
        {
            [DisplayName("انتخاب")] public bool IsChecked { get; set; }
            public Guid Guid { get; set; }
            [DisplayName("نام")] public string Name { get; set; }
            [DisplayName("موجودی")] public decimal Amount { get; set; }
        }
    }
}
