/*
 * Hosts a tax-info user control as a borderless product sub-form. LoadDataAsync starts the
 * control's initialization from ContextGuid and the current Product, and FetchDataAsync copies the
 * control's TaxCode and TaxName back onto that Product. Product has to be set through the
 * constructor before either call, and closing the form disposes it.
 */
using AccountingUi.Products.Product.UC;
using EntityCache.Business;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Product.SubForms
{
    public class frm06_ProductTaxInfo : frmProductBaseForm
    {
        private bool _isDisposed;

        private System.ComponentModel.IContainer components;

        private UcProductTaxInfo ucProductTaxInfo1;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Starts InitAsync on a thread-pool task without awaiting it and hands back an already
        /// completed task, so the caller goes on before the control has loaded. This catch only
        /// covers starting the task, not exceptions raised inside InitAsync.
        /// </summary>
        public override Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                Task.Run(() => ucProductTaxInfo1.InitAsync(ContextGuid, Product, token));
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
                // Code is set before name. An exception from either is logged and swallowed, so
                // the returned task still completes normally.
                Product.SetTaxCode(ucProductTaxInfo1.TaxCode);
                Product.SetTaxName(ucProductTaxInfo1.TaxName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;

        }

        /// <summary>
        /// The _isDisposed flag makes any later call a no-op, for example a disposal that follows
        /// the one made from FormClosed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try 
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                ucProductTaxInfo1?.Dispose();
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex) 
            {
                Log.Error(ex, "");
            }
        }

        public frm06_ProductTaxInfo(string contextGuid, ProductBusiness prd)
            : base(contextGuid)
        {
            try 
            {
                InitializeComponent();
                Product = prd;
            }
            catch (Exception ex) 
            {
                Log.Error(ex, "");
            }

        }

        private void frm06_ProductTaxInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void InitializeComponent()
        {
            ucProductTaxInfo1 = new AccountingUi.Products.Product.UC.UcProductTaxInfo();
            SuspendLayout();
            // 
            // ucProductTaxInfo1
            // 
            ucProductTaxInfo1.BackColor = System.Drawing.Color.Transparent;
            ucProductTaxInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucProductTaxInfo1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            ucProductTaxInfo1.Location = new System.Drawing.Point(0, 0);
            ucProductTaxInfo1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucProductTaxInfo1.Name = "ucProductTaxInfo1";
            ucProductTaxInfo1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucProductTaxInfo1.Size = new System.Drawing.Size(494, 320);
            ucProductTaxInfo1.TabIndex = 107;
            // 
            // frm06_ProductTaxInfo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            ClientSize = new System.Drawing.Size(494, 320);
            Controls.Add(ucProductTaxInfo1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "frm06_ProductTaxInfo";
            Text = "frm06_ProductTaxInfo";
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(frm06_ProductTaxInfo_FormClosed);
            ResumeLayout(false);
        }
    }
}
