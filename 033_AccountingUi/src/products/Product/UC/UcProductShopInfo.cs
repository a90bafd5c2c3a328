/*
 * Shows a product's online-shop details for editing: the SKU and slug from the product, the SEO
 * title, main keyword and description from the SeoModel metadata JSON, and a read-only list of
 * picture file names. InitAsync gathers everything off the UI thread, waits for the window handle,
 * then fills all the controls in one BeginInvoke. Callers read the edited values back through the
 * trimmed string properties, and nothing here writes to the product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;

namespace AccountingUi.Products.Product.UC
{
    /// <summary>
    /// The product page's online-shop panel (frm08_ProductOnlineShopInfo): the product's SKU and slug, its SEO
    /// title, description and main keyword (the product's SeoModel metadata), and the names of its pictures
    /// that the page keeps in its file dictionary; the page writes the fields back into the product.
    /// </summary>
    public class UcProductShopInfo : UserControl
    {
        private readonly TextBox txtSku = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtSlug = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtSeoTitle = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtSeoMainKeyWord = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtSeoDescription = new TextBox { Dock = DockStyle.Fill };
        /// <summary>
        /// Holds only the file names as plain strings, not the FileInfoBusiness objects.
        /// </summary>
        private readonly ListBox lstPictures = new ListBox { Dock = DockStyle.Fill };

        public UcProductShopInfo()
        {
            var table = ListFormParts.NewFieldTable(120);
            table.Dock = DockStyle.Top;
            table.Height = 190;
            ListFormParts.AddRow(table, "SKU", txtSku);
            ListFormParts.AddRow(table, "نامک (Slug)", txtSlug);
            ListFormParts.AddRow(table, "عنوان سئو", txtSeoTitle);
            ListFormParts.AddRow(table, "کلمه کلیدی اصلی", txtSeoMainKeyWord);
            ListFormParts.AddRow(table, "توضیحات سئو", txtSeoDescription);
            // The list is added before the table because docking lays out the last-added control
            // first, so the table takes the top strip and the list fills the space left below it.
            Controls.Add(lstPictures);
            Controls.Add(table);
        }

        /// <summary>
        /// Each property returns the box's text with surrounding whitespace removed, so a box
        /// holding only spaces comes back as an empty string.
        /// </summary>
        public string Sku => txtSku.Text.Trim();

        public string Slug => txtSlug.Text.Trim();

        public string SeoTitle => txtSeoTitle.Text.Trim();

        public string SeoMainKeyWord => txtSeoMainKeyWord.Text.Trim();

        public string SeoDescription => txtSeoDescription.Text.Trim();

        /// <summary>Shows the product's SKU, slug, stored SEO fields and the pictures listed for it in fileInfoDictionary.</summary>
        public async Task InitAsync(string contextGuid, ProductBusiness prd, Dictionary<Guid, List<FileInfoBusiness>> fileInfoDictionary, CancellationToken token = default)
        {
            // With no product the boxes keep whatever they already show.
            if (prd == null) return;
            var seoJson = await prd.GetMetaDataAsync(ProductMetaKey.SeoModel, token);
            // A missing or empty metadata value, or JSON that deserializes to null, falls back to
            // an empty model, so the SEO boxes get null text and show empty.
            var seo = string.IsNullOrEmpty(seoJson) ? new ProductSeoModel() : seoJson.FromJson<ProductSeoModel>() ?? new ProductSeoModel();
            List<FileInfoBusiness> files = null;
            // If the dictionary is null or has no entry for this product, files stays null and the
            // list ends up empty.
            fileInfoDictionary?.TryGetValue(prd.Guid, out files);
            // The names are turned into object[] because ListBox.Items.AddRange takes an object
            // array.
            var pictures = (files ?? new List<FileInfoBusiness>()).Select(q => q.FileName).ToArray<object>();
            // BeginInvoke needs a window handle, so this polls every 100 ms. Cancelling the token
            // makes Task.Delay throw OperationCanceledException out of this method.
            while (!IsHandleCreated && !IsDisposed)
                await Task.Delay(100, token);
            if (IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                txtSku.Text = prd.Sku;
                txtSlug.Text = prd.Slug;
                txtSeoTitle.Text = seo.SeoTitle;
                txtSeoMainKeyWord.Text = seo.SeoMainKeyWord;
                txtSeoDescription.Text = seo.SeoDescription;
                // The list is cleared first, so a second InitAsync replaces the names instead of
                // appending to them.
                lstPictures.Items.Clear();
                lstPictures.Items.AddRange(pictures);
            }));
        }
    }
}
