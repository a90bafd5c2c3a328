/*
 * Lets the user pick attribute values for a product variant against its master product.
 * LoadDataAsync asks MasterProduct for its attribute guid list. Then, only when Product has a
 * non-empty MasterGuid, it collects the attribute value guids the master already relates to this
 * product and passes both lists to the selection control. FetchDataAsync sends the control's
 * chosen values back to MasterProduct for this product's guid. Without a MasterProduct, loading
 * passes null lists and fetching saves nothing.
 */
using AccountingUi.Products.Variation.UserControls;
using EntityCache.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Product.SubForms
{
    public class frm09_ProductAttributesInfo : frmProductBaseForm
    {
        private bool _isDisposed;

        private System.ComponentModel.IContainer components;

        private UcVariationSelect ucVariationSelect;


        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                List<Guid> listAttribute = null;
                if (MasterProduct != null)
                    listAttribute = await MasterProduct.GetAttributeGuidListAsync(token, "");

                // The form can be closed, or the load cancelled, while the await above runs.
                // Returning here keeps the control from being initialized on a disposed form.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // A null Product or a MasterGuid equal to Guid.Empty skips initialization, so the
                // control stays empty.
                if ((Product?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                {
                    //-اگر نسخه مشتق باشد اقدام به کشیدن مشخصه ها می کنیم
                    var selectedAttribute = MasterProduct?.AttributeRelations?.Where(q => q.ProductGuid == Product.Guid).Select(q => q.AttributeValueGuid).ToList();

                    // Unlike the await above, this InitAsync call is discarded, so LoadDataAsync
                    // finishes before the control is filled. The call also receives no
                    // cancellation token.
                    _ = Task.Run(() => ucVariationSelect.InitAsync(ContextGuid, listAttribute, selectedAttribute));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                if (MasterProduct == null)
                    return;

                // The third argument is passed as true and the token is passed on. A failure in
                // this save is logged rather than thrown to the caller.
                await MasterProduct.AddAttributeRelationGuidListAsync(ucVariationSelect.GetValueList(),
                Product.Guid, true, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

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

        public frm09_ProductAttributesInfo(string contextGuid, ProductBusiness prd,ProductBusiness masterProduct)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Product = prd;
                MasterProduct = masterProduct;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frm09_ProductAttributesInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void InitializeComponent()
        {
            ucVariationSelect = new UcVariationSelect();
            SuspendLayout();
            // 
            // ucVariationSelect
            // 
            ucVariationSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            ucVariationSelect.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            ucVariationSelect.Location = new System.Drawing.Point(0, 0);
            ucVariationSelect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucVariationSelect.Name = "ucVariationSelect";
            ucVariationSelect.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucVariationSelect.Size = new System.Drawing.Size(417, 182);
            ucVariationSelect.TabIndex = 2;
            // 
            // frm09_ProductAttributesInfo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            ClientSize = new System.Drawing.Size(417, 182);
            Controls.Add(ucVariationSelect);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "frm09_ProductAttributesInfo";
            Text = "frm09_ProductAttributesInfo";
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(frm09_ProductAttributesInfo_FormClosed);
            ResumeLayout(false);
        }
    }
}
