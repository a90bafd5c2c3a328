/*
 * Exercises pages of the product window and of the fiscal-year transfer against a local cache.
 * Page tests install a WindowContext over the page and set its text boxes, or load it from the
 * product. They then call FetchDataAsync, which writes the controls into the product, its metadata
 * or a dictionary shared with the page, and the assertions read those back. The transfer tests
 * check that the steps Transfer_Sp returns all complete, and that text typed on the new-database
 * page is what CLSTransfer reads as the opening row description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Products.Product.SubForms;
using AccountingUi.TransferMali;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The product window's public-info, other-units and online-shop pages, and the fiscal-year transfer's steps and new-database page.</summary>
    public class ProductAndTransferPageTests
    {
        [Fact]
        public void The_public_info_page_writes_the_typed_code_and_name_into_the_product()
        {
            var cache = Run(LocalStore.OpenAsync());
            // A new product with only a Guid, so every value asserted afterwards comes from the
            // page.
            var product = new ProductBusiness(cache.ContextGuid) { Guid = Guid.NewGuid() };
            // The files dictionary is shared with the page and is expected to gain an entry under
            // the product's Guid once the page is fetched.
            var files = new Dictionary<Guid, List<FileInfoBusiness>>();
            using var page = new frm01_ProductPublicInfo(cache.ContextGuid, product, new Dictionary<Guid, List<PrdAnbarRelationBusiness>>(), files);
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            var panel = page.Controls.Find("pnlPublicInfo", true).Single();
            // The code is typed as text; the fetch is expected to store it both as the text "1024"
            // in IdProduct and as the number 1024 in Code.
            panel.Controls["TXTCode"].Text = "1024";
            panel.Controls["TXTName"].Text = "چای سبز";
            Run(page.FetchDataAsync(CancellationToken.None));

            Assert.Equal("1024", product.IdProduct);
            Assert.Equal(1024, product.Code);
            Assert.Equal("چای سبز", product.Name);
            Assert.True(files.ContainsKey(product.Guid));
        }

        [Fact]
        public void The_other_units_page_keeps_the_rows_with_a_unit_and_a_count_for_the_product()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The unit must exist in the store so that the page can give its name to the rows it
            // keeps.
            var box = new PrdVahedBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "کارتن", Status = true, Description = "" };
            Assert.False(Run(box.SaveAsync()).HasError);
            var product = new ProductBusiness(cache.ContextGuid) { Guid = Guid.NewGuid() };
            // Two rows for the same unit, with counts 12 and 0, stored as JSON metadata; only the
            // row with a count is expected to survive the fetch.
            product.AddMetaData(ProductMetaKey.MultiUnitList, new List<OrderDetailBusiness.DisplayMultiVahed>
            {
                new OrderDetailBusiness.DisplayMultiVahed { Guid = box.Guid, Quantity = 12 },
                new OrderDetailBusiness.DisplayMultiVahed { Guid = box.Guid, Quantity = 0 },
            }.ToStringJson());
            using var page = new frm04_ProductMultiUnit(cache.ContextGuid, product);
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            // LoadDataAsync fills the grid from the metadata, and the grid is then polled until
            // both rows are shown.
            Run(page.LoadDataAsync(CancellationToken.None));
            var grid = page.Controls.Find("ucMultiUnit1", true).Single().Controls.OfType<DataGridView>().Single();
            WaitFor(() => grid.Rows.Count >= 2);

            Run(page.FetchDataAsync(CancellationToken.None));

            // The metadata is read back and parsed from JSON; the single remaining row must carry
            // the unit's Guid, the count 12 and the unit's name.
            var saved = Run(product.GetMetaDataAsync(ProductMetaKey.MultiUnitList)).FromJson<List<OrderDetailBusiness.DisplayMultiVahed>>();
            var unit = Assert.Single(saved);
            Assert.Equal(box.Guid, unit.Guid);
            Assert.Equal(12, unit.Quantity);
            Assert.Equal("کارتن", unit.Name);
        }

        [Fact]
        public void The_online_shop_page_writes_the_shop_fields_and_seo_into_the_product()
        {
            var cache = Run(LocalStore.OpenAsync());
            var product = new ProductBusiness(cache.ContextGuid) { Guid = Guid.NewGuid() };
            using var page = new frm08_ProductOnlineShopInfo(cache.ContextGuid, product, new Dictionary<Guid, List<FileInfoBusiness>>());
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            // The shop fields are reached by their position among the TextBoxes of the control's
            // TableLayoutPanel, so the assertions depend on that order.
            var boxes = page.Controls.Find("ucProductShopInfo1", true).Single().Controls.OfType<TableLayoutPanel>().Single()
                .Controls.OfType<TextBox>().ToList();
            boxes[0].Text = "Green Tea 500";
            boxes[2].Text = "چای سبز ممتاز";
            Run(page.FetchDataAsync(CancellationToken.None));

            // The SKU is compared with the form WordPressFixSlugOrSku gives the typed text, not
            // with the raw text.
            Assert.Equal("Green Tea 500".WordPressFixSlugOrSku(), product.Sku);
            // The text of the third box must end up as the SEO title inside the SeoModel metadata
            // JSON.
            var seo = Run(product.GetMetaDataAsync(ProductMetaKey.SeoModel)).FromJson<ProductSeoModel>();
            Assert.Equal("چای سبز ممتاز", seo.SeoTitle);
        }

        [Fact]
        public void The_fiscal_year_transfer_completes_every_step_it_is_not_asked_for()
        {
            var cache = Run(LocalStore.OpenAsync());
            // GetAll gets the cache's ContextGuid for both of its Guid arguments and a default
            // TransferMaliYearConfig.
            var steps = Transfer_Sp.GetAll(cache.ContextGuid, cache.ContextGuid, new TransferMaliYearConfig());
            // Each step exposes a task source through Result; WhenAll completes only once every
            // step has set its result.
            var all = Task.WhenAll(steps.Select(s => s.Result.Task));
            WaitFor(() => all.IsCompleted);

            Assert.True(all.IsCompleted, "a step left its waiters hanging");
            // The test expects exactly 35 step results.
            Assert.Equal(35, all.Result.Length);
            // At least one step's information message must contain the success text, with a count
            // of 0.
            Assert.Contains(all.Result, r => r.Item2.GetInformationMessage().Contains("انتقال شرح های آماده(0) با موفقیت انجام شد."));
        }

        [Fact]
        public void The_new_database_page_hands_the_typed_opening_row_description_to_the_transfer()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Opened with null as its second argument.
            using var page = new Frm15CreateDatabase(cache.ContextGuid, null);
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            // Nothing else happens on the page before CLSTransfer reads the description back, so
            // setting the text is expected to store it immediately.
            page.Controls.Find("TXTEftetahieRows", true).Single().Text = "انتقال از سال مالی قبل";

            Assert.Equal("انتقال از سال مالی قبل", Run(CLSTransfer.GetSanadEftetahieRowDesAsync(cache.ContextGuid)));
        }
    }
}
