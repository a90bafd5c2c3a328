using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Products;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.Products.Product.UC
{
    /// <summary>
    /// The product's price per price level (the prices page frm02_ProductPrices and the public-info page): one row
    /// per active price level with the product's price there, edited in the grid; FetchDataAsync writes the prices
    /// into the product's price list.
    /// </summary>
    public class UcProductPrice : UserControl
    {
        private readonly DataGridView DGrid = ListFormParts.NewGrid(false);
        private List<PriceRow> _rows = new List<PriceRow>();
        private ProductBusiness _product;
        private string _contextGuid;

        /// <summary>A price level and the price the product has there.</summary>
        public class PriceRow
        {
            public Guid PriceLevelGuid { get; set; }
            public EnPriceLevelType Type { get; set; }
            public string Name { get; set; }
            public decimal Price { get; set; }
        }

        public UcProductPrice()
        {
            DGrid.ReadOnly = false;
            DGrid.AddBoundColumn(nameof(PriceRow.Name), "سطح قیمت");
            DGrid.AddBoundColumn(nameof(PriceRow.Price), "قیمت");
            DGrid.Columns[nameof(PriceRow.Name)].ReadOnly = true;
            DGrid.Columns[nameof(PriceRow.Price)].DefaultCellStyle.Format = "N0";
            Controls.Add(DGrid);
        }

        /// <summary>
        /// Loads the active price levels in their order (at most levelCount of them where it is above 0) with the
        /// product's price in each.
        /// </summary>
        public async Task InitAsync(string contextGuid, ProductBusiness prd, int levelCount = 0, CancellationToken token = default)
        {
            _contextGuid = contextGuid;
            _product = prd;
            if (prd == null) return;
            var levels = (await ProductPriceLevelBusiness.GetAllAsync(contextGuid, EnSystem.Accounting,
                              new ProductPriceLevelFilter { Status = true, IsLoadSystem = true }, token))?.OrderBy(q => q.Ordinal).ToList()
                         ?? new List<ProductPriceLevelBusiness>();
            if (levelCount > 0)
                levels = levels.Take(levelCount).ToList();
            var rows = levels.Select(q => new PriceRow
            {
                PriceLevelGuid = q.Guid,
                Type = q.Type,
                Name = q.Name,
                Price = prd.PriceList?.FirstOrDefault(p => p.PriceLevelGuid == q.Guid)?.Price ?? 0
            }).ToList();
            while (!IsHandleCreated && !IsDisposed)
                await Task.Delay(100, token);
            if (IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                _rows = rows;
                DGrid.DataSource = _rows;
            }));
        }

        /// <summary>Commits the price cell being edited.</summary>
        public void EndEdit() => DGrid.EndEdit();

        /// <summary>Writes each level's price into the product's price list (a new row where the product has none and the price is not 0).</summary>
        public Task FetchDataAsync(CancellationToken token = default)
        {
            if (_product == null) return Task.CompletedTask;
            foreach (var row in _rows)
            {
                var item = _product.PriceList?.FirstOrDefault(p => p.PriceLevelGuid == row.PriceLevelGuid);
                if (item != null)
                {
                    item.Price = row.Price;
                    item.Modified = DateTime.Now;
                    continue;
                }
                if (row.Price == 0) continue;
                _product.AddToPriceList(new ProductPriceRelationBusiness(_contextGuid)
                {
                    Guid = Guid.NewGuid(), ProductGuid = _product.Guid, PriceLevelGuid = row.PriceLevelGuid, Type = row.Type,
                    Price = row.Price, Modified = DateTime.Now
                });
            }
            return Task.CompletedTask;
        }
    }
}
