using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using PacketParser.Entities;

namespace AccountingUi.Products.Product.UC
{
    /// <summary>
    /// The product page's tax panel (frm06_ProductTaxInfo): the product's tax code (شناسه مالیاتی) and tax name,
    /// read from the product's metadata; the page writes TaxCode and TaxName back into the product.
    /// </summary>
    public class UcProductTaxInfo : UserControl
    {
        private readonly TextBox txtTaxCode = new TextBox { Dock = DockStyle.Fill, MaxLength = 13 };
        private readonly TextBox txtTaxName = new TextBox { Dock = DockStyle.Fill };

        public UcProductTaxInfo()
        {
            var table = ListFormParts.NewFieldTable(120);
            table.Dock = DockStyle.Top;
            table.Height = 64;
            ListFormParts.AddRow(table, "شناسه مالیاتی", txtTaxCode);
            ListFormParts.AddRow(table, "عنوان مالیاتی", txtTaxName);
            Controls.Add(table);
        }

        public string TaxCode => txtTaxCode.Text.Trim();

        public string TaxName => txtTaxName.Text.Trim();

        /// <summary>Shows the product's stored tax code and tax name (empty for a new product).</summary>
        public async Task InitAsync(string contextGuid, ProductBusiness prd, CancellationToken token = default)
        {
            if (prd == null) return;
            var code = await prd.GetTaxCodeAsync(token);
            var name = await prd.GetNameAsync(EnProductNameType.Tax, token);
            while (!IsHandleCreated && !IsDisposed)
                await Task.Delay(100, token);
            if (IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                txtTaxCode.Text = code;
                txtTaxName.Text = name;
            }));
        }
    }
}
