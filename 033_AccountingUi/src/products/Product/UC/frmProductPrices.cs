/*
 * Lists the product links of one currency, sorted by product name, in an editable grid where only
 * the currency amount can be changed, and saves the whole list on request. OnLoad fetches all
 * links, keeps those whose DecimalGuid matches the one passed in, and binds them. The grid edits
 * the same _list objects that SaveRangeAsync later receives. A successful save closes the form
 * with OK, and an error shows a warning and keeps it open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Products.Product.UC
{
    /// <summary>
    /// The sale prices of the products priced in one currency (قیمت فروش بر اساس نرخ ارز): each product with its
    /// amount in the currency, the currency's rate, the sale price they make, its last buy price and the difference.
    /// The amounts are edited in the grid; Save (F5) stores them (ProductDecimalRelationBusiness.SaveRangeAsync).
    /// </summary>
    public class frmProductPrices : CacheBaseForm
    {
        private readonly Guid _decimalGuid;
        private readonly DataGridView DGrid;
        /// <summary>
        /// Holds the bound rows. The grid edits these objects in place, and SaveAsync sends the
        /// whole list, edited or not.
        /// </summary>
        private List<ProductDecimalRelationBusiness> _list = new List<ProductDecimalRelationBusiness>();

        public frmProductPrices(string contextGuid, Guid decimalGuid) : base(contextGuid)
        {
            _decimalGuid = decimalGuid;
            DGrid = ListFormParts.NewGrid(false);
            DGrid.ReadOnly = false;
            AddColumn(nameof(ProductDecimalRelationBusiness.ProductCode), "کد کالا");
            AddColumn(nameof(ProductDecimalRelationBusiness.ProductName), "نام کالا");
            AddColumn(nameof(ProductDecimalRelationBusiness.ProductVahed), "واحد");
            // Amount is the only column added as editable, and every other column keeps the
            // read-only default.
            AddColumn(nameof(ProductDecimalRelationBusiness.Amount), "مقدار ارزی", false);
            AddColumn(nameof(ProductDecimalRelationBusiness.DecimalPrice), "نرخ ارز");
            AddColumn(nameof(ProductDecimalRelationBusiness.DecimalSellPrice), "قیمت فروش");
            AddColumn(nameof(ProductDecimalRelationBusiness.LastBuy), "آخرین خرید");
            AddColumn(nameof(ProductDecimalRelationBusiness.Varriance), "اختلاف");
            // The whole row is repainted after an edit, so its read-only columns are redrawn from
            // the row object once its Amount has changed.
            DGrid.CellEndEdit += (s, e) => DGrid.InvalidateRow(e.RowIndex);
            var buttons = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ثبت (F5)");
            btnSave.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(btnSave);
            Controls.Add(DGrid);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "قیمت فروش بر اساس نرخ ارز", 900, 520);
            // F5 is marked handled and saves, while Escape closes without saving.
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

        private void AddColumn(string property, string header, bool readOnly = true)
        {
            DGrid.AddBoundColumn(property, header);
            DGrid.Columns[property].ReadOnly = readOnly;
            // Every column except code, name and unit is numeric and gets N0, which hides
            // decimals: 1234.6 displays as 1,235 under a culture that groups digits with commas.
            if (property != nameof(ProductDecimalRelationBusiness.ProductName) && property != nameof(ProductDecimalRelationBusiness.ProductVahed)
                && property != nameof(ProductDecimalRelationBusiness.ProductCode))
                DGrid.Columns[property].DefaultCellStyle.Format = "N0";
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // A null result becomes an empty list, so the title and grid still work with no
                // rows.
                _list = (await ProductDecimalRelationBusiness.GetAllAsync(ContextGuid, Token))?
                    .Where(q => q.DecimalGuid == _decimalGuid).OrderBy(q => q.ProductName).ToList() ?? new List<ProductDecimalRelationBusiness>();
                // The form may have been closed while the fetch was awaited, and touching it then
                // would fail, so the method stops here.
                if (IsDisposed)
                    return;
                // The currency name is taken from the first row. With no rows, the title holds
                // only the translated text and a trailing space.
                Text = PacketParser.Utilities.GetTranslate("قیمت فروش بر اساس نرخ ارز") + " " + (_list.FirstOrDefault()?.DecimalName ?? "");
                DGrid.DataSource = new BindingList<ProductDecimalRelationBusiness>(_list);
            }
            catch (Exception ex)
            {
                // A failed load is only logged, and the grid stays empty.
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            try
            {
                // This commits the cell being typed in, so an unfinished amount is included in the
                // saved list.
                DGrid.EndEdit();
                var res = await ProductDecimalRelationBusiness.SaveRangeAsync(ContextGuid, _list, Token);
                if (res.HasError)
                {
                    // The form stays open with the edits intact, so the user can correct them and
                    // save again.
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and the form stays open with its DialogResult
                // unchanged.
                Log.Error(ex, "");
            }
        }
    }
}
