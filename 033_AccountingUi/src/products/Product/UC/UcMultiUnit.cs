using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using static EntityCache.Business.OrderDetailBusiness;

namespace AccountingUi.Products.Product.UC
{
    /// <summary>
    /// The product page's other-units panel (frm04_ProductMultiUnit): a grid of the product's other units, each
    /// with how many of the main unit it holds (the product's MultiUnitList metadata); SetMultiUnit writes the
    /// rows back into the product.
    /// </summary>
    public class UcMultiUnit : UserControl
    {
        private readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = true,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RowHeadersVisible = false
        };
        private readonly DataGridViewComboBoxColumn colUnit = new DataGridViewComboBoxColumn
        {
            HeaderText = "واحد", DataPropertyName = nameof(DisplayMultiVahed.Guid), DisplayMember = nameof(PrdVahedBusiness.Name), ValueMember = nameof(PrdVahedBusiness.Guid)
        };
        private readonly DataGridViewTextBoxColumn colQuantity = new DataGridViewTextBoxColumn
        {
            HeaderText = "تعداد واحد اصلی", DataPropertyName = nameof(DisplayMultiVahed.Quantity)
        };
        private readonly BindingSource rows = new BindingSource { DataSource = typeof(DisplayMultiVahed) };
        private ProductBusiness _product;

        public UcMultiUnit()
        {
            grid.Columns.AddRange(colUnit, colQuantity);
            grid.DataSource = rows;
            Controls.Add(grid);
        }

        /// <summary>Lists the context's units to choose from and the product's stored other units.</summary>
        public async Task InitAsync(string contextGuid, ProductBusiness prd, CancellationToken token = default)
        {
            if (prd == null) return;
            _product = prd;
            var units = (await PrdVahedBusiness.GetAllAsync(contextGuid, true, token))?.ToList() ?? new List<PrdVahedBusiness>();
            var json = await prd.GetMetaDataAsync(ProductMetaKey.MultiUnitList, token);
            var list = string.IsNullOrEmpty(json) ? new List<DisplayMultiVahed>() : json.FromJson<List<DisplayMultiVahed>>() ?? new List<DisplayMultiVahed>();
            while (!IsHandleCreated && !IsDisposed)
                await Task.Delay(100, token);
            if (IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                colUnit.DataSource = units;
                rows.DataSource = list;
            }));
        }

        /// <summary>Writes the rows with a unit and a positive count, named by their unit, into the product.</summary>
        public void SetMultiUnit()
        {
            if (_product == null) return;
            grid.EndEdit();
            var units = colUnit.DataSource as List<PrdVahedBusiness> ?? new List<PrdVahedBusiness>();
            var list = (rows.DataSource as List<DisplayMultiVahed> ?? new List<DisplayMultiVahed>())
                .Where(q => q.Guid != Guid.Empty && q.Quantity > 0).ToList();
            foreach (var row in list)
                row.Name = units.FirstOrDefault(q => q.Guid == row.Guid)?.Name;
            _product.AddMetaData(ProductMetaKey.MultiUnitList, list.ToStringJson());
        }
    }
}
