/*
 * Loads the product serials matching the filter once when the form opens and projects each into a
 * Row of display text. The rows are sorted by product name then serial and bound to a read-only
 * grid. Every change in the search box rebinds the grid to a filtered copy of the cached rows, so
 * searching makes no further data calls. Escape closes the form through KeyPreview.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.Serial
{
    /// <summary>
    /// The product serials the filter selects (every serial for an empty filter): serial, product, guarantee code,
    /// guarantee dates and whether the item is still in stock. Typing narrows the list by serial or product.
    /// </summary>
    public class FRMSerialMain : CacheBaseForm
    {
        private readonly ProductSerialFilter _filter;
        private readonly TextBox TXTSearch;
        private readonly DataGridView DGrid;
        /// <summary>
        /// Cache of all loaded rows; it is empty until OnLoad finishes, so typing before then shows
        /// an empty grid.
        /// </summary>
        private Row[] _rows = new Row[0];

        public IMenuAccess Access { get; private set; }

        public FRMSerialMain(string contextGuid, ProductSerialFilter filter, IMenuAccess access) : base(contextGuid)
        {
            _filter = filter ?? new ProductSerialFilter();
            Access = access;
            TXTSearch = new TextBox { Dock = DockStyle.Top };
            TXTSearch.TextChanged += (s, e) => ShowRows();
            DGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes
            };
            Controls.Add(DGrid);
            Controls.Add(TXTSearch);
            Text = PacketParser.Utilities.GetTranslate("سریال کالاها");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Size = new System.Drawing.Size(900, 520);
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        /// <summary>
        /// In this async void override the awaited load runs after base.OnLoad. Any exception must
        /// be caught here, since nothing awaits this method.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var serials = await PrdSerialBusiness.GetAllAsync(ContextGuid, _filter, default);
                // A null result becomes an empty sequence. The projection copies only display
                // strings and the in-stock flag, so the grid holds Row objects rather than the
                // business objects.
                _rows = (serials ?? Enumerable.Empty<PrdSerialBusiness>())
                    .Select(q => new Row
                    {
                        Serial = q.Serial,
                        Product = q.PrdName,
                        ProductCode = q.PrdCode,
                        Guarantee = q.GarrantyCode,
                        StartDate = q.StartDateSh,
                        EndDate = q.EndDateSh,
                        InStock = q.IsMojod
                    })
                    .OrderBy(r => r.Product).ThenBy(r => r.Serial)
                    .ToArray();
                // The form can be closed while the query is awaited, and in that case binding to
                // the disposed grid is skipped.
                if (!IsDisposed)
                    ShowRows();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ShowRows()
        {
            var text = TXTSearch.Text.Trim();
            // An empty search shows every row. Otherwise a row matches when its serial or product
            // name contains the text (case-sensitive), or when its product code equals it exactly;
            // "12" finds serial "A123" but not code "120".
            DGrid.DataSource = _rows.Where(r => text.Length == 0 || (r.Serial ?? "").Contains(text) || (r.Product ?? "").Contains(text) || (r.ProductCode ?? "") == text).ToList();
        }

        /// <summary>
        /// The DisplayName attributes give the bound grid its column headers.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("سریال")] public string Serial { get; set; }
            [DisplayName("کد کالا")] public string ProductCode { get; set; }
            [DisplayName("کالا")] public string Product { get; set; }
            [DisplayName("کد گارانتی")] public string Guarantee { get; set; }
            [DisplayName("شروع گارانتی")] public string StartDate { get; set; }
            [DisplayName("پایان گارانتی")] public string EndDate { get; set; }
            [DisplayName("موجود")] public bool InStock { get; set; }
        }
    }
}
