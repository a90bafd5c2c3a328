/*
 * Binds an online-shop user control to a product. LoadDataAsync hands the control ContextGuid,
 * Product and the base form's FileInfoList. FetchDataAsync reads Sku and Slug back into Product
 * and stores FileInfoList under the product guid in a dictionary the caller supplies. FileInfoList
 * is read again at fetch time, so whatever that property holds then is what gets stored.
 */
using AccountingUi.Products.Product.UC;
using EntityCache.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Product.SubForms
{
    public class frm08_ProductOnlineShopInfo : frmProductBaseForm
    {
        private bool _isDisposed;

        private System.ComponentModel.IContainer components;

        private UcProductShopInfo ucProductShopInfo1;

        public Dictionary<Guid, List<FileInfoBusiness>> FileInfoDictionary { get; private set; }

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Fire-and-forget like the other sub-forms: the control may still be loading when
                // this method's completed task is returned.
                Task.Run(() => ucProductShopInfo1.InitAsync(ContextGuid, Product, FileInfoList, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                Product.Sku = ucProductShopInfo1.Sku;
                Product.Slug = ucProductShopInfo1.Slug;
                // Same remove-then-add pattern as the barcode form, keeping one entry per product
                // guid with the newest fetch winning. A null FileInfoDictionary throws here after
                // Sku and Slug are already written, and that exception is only logged.
                if (FileInfoDictionary.TryGetValue(Product.Guid, out List<FileInfoBusiness> _))
                    FileInfoDictionary.Remove(Product.Guid);
                FileInfoDictionary.Add(Product.Guid, FileInfoList);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only components and the base form are disposed here. The shop control was added to
        /// Controls, so it is disposed along with the base form's disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public frm08_ProductOnlineShopInfo(string contextGuid, ProductBusiness prd, Dictionary<Guid, List<FileInfoBusiness>> fileInfoDictionary)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Product = prd;
                FileInfoDictionary = fileInfoDictionary;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        private void frm08_ProductOnlineShopInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void InitializeComponent()
        {
            ucProductShopInfo1 = new AccountingUi.Products.Product.UC.UcProductShopInfo();
            SuspendLayout();
            // 
            // ucProductShopInfo1
            // 
            ucProductShopInfo1.BackColor = System.Drawing.Color.Transparent;
            ucProductShopInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucProductShopInfo1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            ucProductShopInfo1.Location = new System.Drawing.Point(0, 0);
            ucProductShopInfo1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucProductShopInfo1.Name = "ucProductShopInfo1";
            ucProductShopInfo1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucProductShopInfo1.Size = new System.Drawing.Size(512, 498);
            ucProductShopInfo1.TabIndex = 1;
            // 
            // frm08_ProductOnlineShopInfo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            ClientSize = new System.Drawing.Size(512, 498);
            Controls.Add(ucProductShopInfo1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "frm08_ProductOnlineShopInfo";
            Text = "frm08_ProductOnlineShopInfo";
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(frm08_ProductOnlineShopInfo_FormClosed);
            ResumeLayout(false);
        }
    }
}
