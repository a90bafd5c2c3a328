/*
 * Shows a borderless product sub-form with a variation selector, where the attribute values of a
 * product that belongs to a master product are chosen and then written back to that master.
 * LoadDataAsync reads the master's attribute list and the values already linked to this product,
 * then starts the selector's setup in the background. FetchDataAsync hands the selector's values
 * to the master. Each step logs its exceptions instead of throwing them.
 */
using EntityCache.Business;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;
using AccountingUi.Products.Variation.UserControls;

namespace AccountingUi.Products.Product.SubForms
{
    public class frm09_ProductAttributesInfo : frmProductBaseForm
    {
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        private UcVariationSelect ucVariationSelect;
        /// <summary>
        /// True once Dispose has run here or the base form reports disposal.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                List<Guid> listAttribute = null;

                if (MasterProduct != null)
                    listAttribute = await MasterProduct.GetAttributeGuidListAsync(token);

                // Checked after the await so that a form closed or cancelled meanwhile is not
                // touched.
                if (IsDisposed || token.IsCancellationRequested) return;

                // Only a product with a non-empty MasterGuid gets the selector filled; otherwise
                // the selector is left uninitialised.
                if ((Product?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                {
                    // Collects the attribute value Guids of the master's relations that point at
                    // this product; yields null if the master or its relations are null.
                    List<Guid> selectedAttribute = MasterProduct?.AttributeRelations
                        ?.Where(q => q.ProductGuid == this.Product.Guid)
                        ?.Select(q => q.AttributeValueGuid)
                        ?.ToList();


                    // The returned task is discarded, so exceptions thrown inside InitAsync are
                    // not caught by the catch below.
                    _ = Task.Run(() => ucVariationSelect.InitAsync(ContextGuid, listAttribute, selectedAttribute, token));
                }


            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                if (MasterProduct == null) return;

                await MasterProduct.AddAttributeRelationGuidListAsync(ucVariationSelect.GetValueList(), Product.Guid, true, token);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeated calls, such as one from FormClosed and a later one from the
                // owner, do nothing.
                if (_isDisposed) return;

                _isDisposed = true;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        public frm09_ProductAttributesInfo(string contextGuid, ProductBusiness prd, ProductBusiness masterProduct) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Product = prd;
                MasterProduct = masterProduct;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private void frm09_ProductAttributesInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void InitializeComponent()
        {
            this.ucVariationSelect = new UcVariationSelect();
            this.SuspendLayout();
            // 
            // ucVariationSelect
            // 
            this.ucVariationSelect.Dock = DockStyle.Fill;
            this.ucVariationSelect.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucVariationSelect.Location = new System.Drawing.Point(0, 0);
            this.ucVariationSelect.Margin = new Padding(4, 5, 4, 5);
            this.ucVariationSelect.Name = "ucVariationSelect";
            this.ucVariationSelect.RightToLeft = RightToLeft.Yes;
            this.ucVariationSelect.Size = new System.Drawing.Size(417, 182);
            this.ucVariationSelect.TabIndex = 2;
            // 
            // frm09_ProductAttributesInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(417, 182);
            this.Controls.Add(this.ucVariationSelect);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "frm09_ProductAttributesInfo";
            this.Text = "frm09_ProductAttributesInfo";
            this.FormClosed += new FormClosedEventHandler(this.frm09_ProductAttributesInfo_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
