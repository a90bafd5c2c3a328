using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using PacketParser.Entities;

namespace AccountingUi.Products.Product.UC
{
    /// <summary>
    /// The product's barcodes (the barcode page frm07_ProductBarcodeInfo): one row per barcode with its name,
    /// quantity and price; a new barcode is typed in the box above the grid and added with Enter or the add button.
    /// A stored barcode's text cannot change (BarcodeBusiness refuses it); its other cells can.
    /// </summary>
    public class UcProductBarcodeInfo : UserControl
    {
        private readonly DataGridView DGrid = ListFormParts.NewGrid(false);
        private readonly TextBox txtNewBarcode = new TextBox { Dock = DockStyle.Fill };
        private BindingList<BarcodeBusiness> _barcodes = new BindingList<BarcodeBusiness>();
        private string _contextGuid;
        private ProductBusiness _product;

        public UcProductBarcodeInfo()
        {
            DGrid.ReadOnly = false;
            DGrid.AllowUserToDeleteRows = true;
            DGrid.AddBoundColumn(nameof(BarcodeBusiness.BarCode), "بارکد");
            DGrid.AddBoundColumn(nameof(BarcodeBusiness.Name), "عنوان");
            DGrid.AddBoundColumn(nameof(BarcodeBusiness.Quantity), "تعداد");
            DGrid.AddBoundColumn(nameof(BarcodeBusiness.Price), "قیمت");
            DGrid.CellBeginEdit += (s, e) =>
            {
                if (DGrid.Columns[e.ColumnIndex].Name == nameof(BarcodeBusiness.BarCode) &&
                    DGrid.Rows[e.RowIndex].DataBoundItem is BarcodeBusiness b && !string.IsNullOrEmpty(b.BarCode))
                    e.Cancel = true;
            };
            var btnAdd = ListFormParts.NewButton("افزودن", 80);
            btnAdd.Dock = DockStyle.Left;
            btnAdd.Click += (s, e) => AddBarcode();
            txtNewBarcode.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                e.Handled = true;
                AddBarcode();
            };
            var bar = new Panel { Dock = DockStyle.Top, Height = 30 };
            bar.Controls.Add(txtNewBarcode);
            bar.Controls.Add(btnAdd);
            Controls.Add(DGrid);
            Controls.Add(bar);
        }

        /// <summary>Adds the typed barcode as a new row of the product (once; an empty box adds nothing).</summary>
        private void AddBarcode()
        {
            var code = txtNewBarcode.Text.Trim();
            if (_product == null || code.Length == 0 || _barcodes.Any(q => q.BarCode == code)) return;
            _barcodes.Add(new BarcodeBusiness(_contextGuid)
            {
                BarCode = code, PrdGuid = _product.Guid, CreateDate = DateTime.Now, Quantity = 1,
                ChangeStatus = EntityChangeSt.New, Ordinal = (short)_barcodes.Count
            });
            txtNewBarcode.Clear();
        }

        /// <summary>The product's barcodes as edited (the rows with a barcode).</summary>
        public List<BarcodeBusiness> BarcodeList => _barcodes.Where(q => !string.IsNullOrWhiteSpace(q.BarCode)).ToList();

        /// <summary>
        /// Shows barcodes (where null, the product's stored barcodes) and selects the row of barcodeForEdit, the
        /// barcode being edited in the product grid.
        /// </summary>
        public async Task InitAsync(string contextGuid, ProductBusiness prd, List<BarcodeBusiness> barcodes,
            CancellationToken token = default, string barcodeForEdit = null)
        {
            _contextGuid = contextGuid;
            _product = prd;
            if (prd == null) return;
            barcodes ??= await BarcodeBusiness.GetByPrdGuidAsync(contextGuid, new List<Guid> { prd.Guid }, token)
                         ?? new List<BarcodeBusiness>();
            while (!IsHandleCreated && !IsDisposed)
                await Task.Delay(100, token);
            if (IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                _barcodes = new BindingList<BarcodeBusiness>(barcodes.OrderBy(q => q.Ordinal).ToList());
                DGrid.DataSource = _barcodes;
                var row = DGrid.Rows.Cast<DataGridViewRow>()
                    .FirstOrDefault(r => r.DataBoundItem is BarcodeBusiness b && b.BarCode == barcodeForEdit);
                if (row != null) DGrid.CurrentCell = row.Cells[0];
            }));
        }
    }
}
