/*
 * Shows a barcode user control for one product and, on fetch, publishes the control's barcode list
 * into a dictionary keyed by product guid. The caller passes that dictionary in through the
 * constructor, so writes made here are visible to its owner. LoadDataAsync fills the control from
 * ContextGuid and Product, and FetchDataAsync has to run after the user's edits so it records the
 * list as it then stands.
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
    public class frm07_ProductBarcodeInfo : frmProductBaseForm
    {
        private bool _isDisposed;

        private System.ComponentModel.IContainer components;

        private UcProductBarcodeInfo ucProductBarcodeInfo1;

        /// <summary>
        /// Supplied by the caller. Because of the remove-then-add in FetchDataAsync, it holds at
        /// most one list per product guid.
        /// </summary>
        public Dictionary<Guid, List<BarcodeBusiness>> BarcodeDictionary { get; private set; }

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // The third InitAsync argument is null here. As in the other sub-forms, the call
                // is not awaited and the returned task is already complete.
                Task.Run(() => ucProductBarcodeInfo1.InitAsync(ContextGuid, Product, null, token));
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
                // Removing before Add replaces an earlier entry for the same product, since Add
                // alone throws on a duplicate key. For example, fetching twice for one product
                // leaves a single entry holding the latest BarcodeList. A null dictionary ends in
                // an exception that is only logged.
                if (BarcodeDictionary.TryGetValue(Product.Guid, out List<BarcodeBusiness> _))
                    BarcodeDictionary.Remove(Product.Guid);
                BarcodeDictionary.Add(Product.Guid, ucProductBarcodeInfo1.BarcodeList);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                ucProductBarcodeInfo1?.Dispose();
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex) 
            {
                Log.Error(ex, "");
            }
        }

        public frm07_ProductBarcodeInfo(string contextGuid, ProductBusiness prd, Dictionary<Guid, List<BarcodeBusiness>> barcodeDictionary)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Product = prd;
                BarcodeDictionary = barcodeDictionary;
            }
            catch (Exception ex) 
            {
                Log.Error(ex, "");
            }
        }

        private void frm07_ProductBarcodeInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void InitializeComponent()
        {
            ucProductBarcodeInfo1 = new AccountingUi.Products.Product.UC.UcProductBarcodeInfo();
            SuspendLayout();
            // 
            // ucProductBarcodeInfo1
            // 
            ucProductBarcodeInfo1.BackColor = System.Drawing.Color.Transparent;
            ucProductBarcodeInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucProductBarcodeInfo1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            ucProductBarcodeInfo1.Location = new System.Drawing.Point(0, 0);
            ucProductBarcodeInfo1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucProductBarcodeInfo1.Name = "ucProductBarcodeInfo1";
            ucProductBarcodeInfo1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucProductBarcodeInfo1.Size = new System.Drawing.Size(433, 208);
            ucProductBarcodeInfo1.TabIndex = 1;
            // 
            // frm07_ProductBarcodeInfo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            ClientSize = new System.Drawing.Size(433, 208);
            Controls.Add(ucProductBarcodeInfo1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "frm07_ProductBarcodeInfo";
            Text = "frm07_ProductBarcodeInfo";
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(frm07_ProductBarcodeInfo_FormClosed);
            ResumeLayout(false);
        }
    }
}
