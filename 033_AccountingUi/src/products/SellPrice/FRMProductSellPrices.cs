/*
 * Shows the eight sale prices of a list of products in one editable grid. OnLoad builds one Row
 * per product, and each Row keeps a copy of its starting prices. After every binding,
 * SetColumnsAsync names the price columns from the settings and locks every other column.
 * SaveAsync saves only the rows whose prices differ from that copy, loading each full product,
 * setting its eight prices and saving it. When no save returned an error, the form closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.Products.SellPrice
{
    /// <summary>
    /// The eight sale prices of the given products, seen and edited in one grid (ثبت و مشاهده قیمت کالاها); the
    /// columns are named after the price names of the settings. Save (F5) stores the products whose prices changed.
    /// </summary>
    public class FRMProductSellPrices : CacheBaseForm
    {
        /// <summary>
        /// A null list becomes empty, which gives an empty grid.
        /// </summary>
        private readonly List<Guid> _productGuids;
        private readonly DataGridView DGrid;
        /// <summary>
        /// The same list the grid edits and SaveAsync reads.
        /// </summary>
        private List<Row> _rows = new List<Row>();

        public FRMProductSellPrices(string contextGuid, List<Guid> productGuids) : base(contextGuid)
        {
            _productGuids = productGuids ?? new List<Guid>();
            DGrid = ListFormParts.NewGrid();
            // The whole grid is made editable here; SetColumnsAsync then locks every column except
            // the prices.
            DGrid.ReadOnly = false;
            // Runs again on each binding, because the columns are regenerated each time.
            DGrid.DataBindingComplete += async (s, e) => await SetColumnsAsync();
            var buttons = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ثبت (F5)");
            btnSave.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(btnSave);
            Controls.Add(DGrid);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "ثبت و مشاهده قیمت کالاها", 1000, 560);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    e.Handled = true;
                    await SaveAsync();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var rows = new List<Row>();
                // Distinct keeps a product that was passed twice from getting two rows. Products
                // are fetched one at a time, and any that is not found is skipped.
                foreach (var guid in _productGuids.Distinct())
                {
                    var product = await ProductCompactBusiness.GetAsync(ContextGuid, guid, Token, "");
                    if (product != null)
                        rows.Add(new Row(product));
                }
                // The form may have closed while the products were awaited.
                if (IsDisposed)
                    return;
                _rows = rows.OrderBy(q => q.Name).ToList();
                // The BindingList wraps _rows, so grid edits land on the same Row objects that
                // SaveAsync checks.
                DGrid.DataSource = new BindingList<Row>(_rows);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The price columns take the price names of the settings; only the prices are edited.</summary>
        private async Task SetColumnsAsync()
        {
            // With no settings every name is null and the headers stay Sell1 to Sell8.
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, Token);
            var names = new[] { setting?.Products?.Sell1Name, setting?.Products?.Sell2Name, setting?.Products?.Sell3Name, setting?.Products?.Sell4Name,
                setting?.Products?.Sell5Name, setting?.Products?.Sell6Name, setting?.Products?.Sell7Name, setting?.Products?.Sell8Name };
            foreach (DataGridViewColumn column in DGrid.Columns)
            {
                // Only the SellN columns stay editable, so Guid, Code and Name are locked.
                column.ReadOnly = !column.Name.StartsWith("Sell");
                // The digits after "Sell" pick the name. For example, "Sell3" gives index 3 and
                // names[2], which is Sell3Name. An empty name keeps the default header.
                if (column.Name.StartsWith("Sell") && int.TryParse(column.Name.Substring(4), out var index) && !string.IsNullOrEmpty(names[index - 1]))
                    column.HeaderText = names[index - 1];
                if (column.Name.StartsWith("Sell"))
                    column.DefaultCellStyle.Format = "N0";
            }
            // The pattern test skips hiding when no Guid column exists.
            if (DGrid.Columns[nameof(Row.Guid)] is DataGridViewColumn guid) guid.Visible = false;
        }

        private async Task SaveAsync()
        {
            try
            {
                // Commits a cell still being edited, so the last typed price reaches its Row
                // before IsChanged is read.
                DGrid.EndEdit();
                var res = new ReturnedSaveFuncInfo();
                foreach (var row in _rows.Where(q => q.IsChanged))
                {
                    // The full product is loaded so the save writes the whole record with only the
                    // eight prices replaced. A product that is no longer found is skipped.
                    var product = await ProductBusiness.GetAsync(ContextGuid, row.Guid, Token);
                    if (product == null)
                        continue;
                    product.Sell1 = row.Sell1; product.Sell2 = row.Sell2; product.Sell3 = row.Sell3; product.Sell4 = row.Sell4;
                    product.Sell5 = row.Sell5; product.Sell6 = row.Sell6; product.Sell7 = row.Sell7; product.Sell8 = row.Sell8;
                    // The loop does not stop on an error. Every changed product is attempted, and
                    // the results are gathered in res and reported once.
                    res.AddReturnedValue(await product.SaveAsync(true, "", "", 60000, Token, system, true));
                }
                // On error the form stays open. _original is not updated after a save, so saving
                // again writes every changed product again.
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // OK tells the opener that prices were saved.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            /// <summary>
            /// The prices as loaded, taken once in the constructor.
            /// </summary>
            private readonly decimal[] _original;

            public Row(ProductCompactBusiness product)
            {
                Guid = product.Guid;
                Code = product.IdProduct;
                Name = product.Name;
                Sell1 = product.Sell1; Sell2 = product.Sell2; Sell3 = product.Sell3; Sell4 = product.Sell4;
                Sell5 = product.Sell5; Sell6 = product.Sell6; Sell7 = product.Sell7; Sell8 = product.Sell8;
                // Prices builds a new array on each read, so later edits in the grid do not change
                // this copy.
                _original = Prices;
            }

            private decimal[] Prices => new[] { Sell1, Sell2, Sell3, Sell4, Sell5, Sell6, Sell7, Sell8 };
            /// <summary>
            /// Compares the eight prices in order. Changing Sell2 from 1000 to 1200 makes the row
            /// changed; setting it back to 1000 makes it unchanged again.
            /// </summary>
            public bool IsChanged => !Prices.SequenceEqual(_original);

            /// <summary>
            /// Not shown; it is hidden in SetColumnsAsync and used to load the product on save.
            /// </summary>
            public Guid Guid { get; }
            [DisplayName("کد")] public string Code { get; }
            [DisplayName("نام کالا")] public string Name { get; }
            public decimal Sell1 { get; set; }
            public decimal Sell2 { get; set; }
            public decimal Sell3 { get; set; }
            public decimal Sell4 { get; set; }
            public decimal Sell5 { get; set; }
            public decimal Sell6 { get; set; }
            public decimal Sell7 { get; set; }
            public decimal Sell8 { get; set; }
        }
    }
}
