/*
 * Tests the barcode and tax pages of the product window against a local cache. Each test builds a
 * product with only a Guid, shows the page under a WindowContext, runs LoadDataAsync to fill it
 * and edits its controls. It then runs FetchDataAsync and checks what the page wrote into the
 * product or into the dictionary it shares with the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Products.Product.SubForms;
using EntityCache.Business;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The product window's pages over the year's local cache: each fills from the product and writes back into it.</summary>
    public class ProductPageTests
    {
        [Fact]
        public void The_barcode_page_hands_on_a_barcode_typed_in_its_grid_for_the_product()
        {
            var cache = Run(LocalStore.OpenAsync());
            var product = new ProductBusiness(cache.ContextGuid) { Guid = Guid.NewGuid() };
            // The barcodes dictionary is shared with the page; the fetch is expected to put the
            // product's barcodes under its Guid.
            var barcodes = new Dictionary<Guid, List<BarcodeBusiness>>();
            using var page = new frm07_ProductBarcodeInfo(cache.ContextGuid, product, barcodes);
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            Run(page.LoadDataAsync(CancellationToken.None));
            var panel = page.Controls.Find("ucProductBarcodeInfo1", true).Single();
            var grid = panel.Controls.OfType<DataGridView>().Single();
            // Polls until the grid is bound before a barcode is added to it.
            WaitFor(() => grid.DataSource != null);

            // The only Panel in the control holds the text box and the button that add a barcode
            // to the grid.
            var bar = panel.Controls.OfType<Panel>().Single();
            bar.Controls.OfType<TextBox>().Single().Text = "6260000000017";
            bar.Controls.OfType<Button>().Single().PerformClick();
            Run(page.FetchDataAsync(CancellationToken.None));

            // Exactly one barcode must be handed on, linked to the product's Guid and marked as
            // New.
            var saved = Assert.Single(barcodes[product.Guid]);
            Assert.Equal("6260000000017", saved.BarCode);
            Assert.Equal(product.Guid, saved.PrdGuid);
            Assert.Equal(EntityChangeSt.New, saved.ChangeStatus);
        }

        [Fact]
        public void The_tax_page_shows_the_products_tax_code_and_writes_the_edited_one_back()
        {
            var cache = Run(LocalStore.OpenAsync());
            var product = new ProductBusiness(cache.ContextGuid) { Guid = Guid.NewGuid() };
            // The tax code is set before the page is built, so the load is expected to show it in
            // the first text box.
            product.SetTaxCode("2710000000001");
            using var page = new frm06_ProductTaxInfo(cache.ContextGuid, product);
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            Run(page.LoadDataAsync(CancellationToken.None));
            // In the control's first child, the first text box holds the tax code and the second
            // holds the tax name.
            var boxes = page.Controls.Find("ucProductTaxInfo1", true).Single().Controls[0].Controls.OfType<TextBox>().ToList();
            WaitFor(() => boxes[0].Text.Length > 0);
            Assert.Equal("2710000000001", boxes[0].Text);

            boxes[0].Text = "2710000000018";
            boxes[1].Text = "کالای نمونه";
            Run(page.FetchDataAsync(CancellationToken.None));

            Assert.Equal("2710000000018", Run(product.GetTaxCodeAsync()));
            // The second box must be written back as the product's name of the Tax type.
            Assert.Equal("کالای نمونه", Run(product.GetNameAsync(EnProductNameType.Tax)));
        }
    }
}
