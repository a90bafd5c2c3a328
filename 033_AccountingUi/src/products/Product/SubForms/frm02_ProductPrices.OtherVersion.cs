/*
 * Hosts one product price control that fills the form and passes loading and fetching on to it.
 * LoadDataAsync waits for the window handle, then runs the control's initialization on the UI
 * thread. FetchDataAsync calls the control directly. Each step logs exceptions instead of throwing
 * them, and closing the form disposes it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;

namespace AccountingUi.Products.Product.SubForms
{
    public class frm02_ProductPrices : frmProductBaseForm
    {
        /// <summary>
        /// Set by Dispose so that a second call, such as one after FormClosed has already disposed
        /// the form, returns early.
        /// </summary>
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        private AccountingUi.Products.Product.UC.UcProductPriceNew ucProductPrice1;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms. The delay ignores
                // the token, so a cancellation can be noticed up to 100 ms late.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke only queues the delegate, so LoadDataAsync returns before InitAsync
                // runs. The outer catch never sees errors from inside it.
                BeginInvoke(new Action(async () =>
                {
                    // Checked again because disposal or cancellation can happen between queuing
                    // and running.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // The task is awaited on the UI thread, so this catch sees errors from
                        // InitAsync itself.
                        await ucProductPrice1.InitAsync(ContextGuid, this.Product, null, token);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }


        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
               
                // Unlike LoadDataAsync, this does not wait for a handle or marshal to the UI
                // thread.
                await this.ucProductPrice1.FetchDataAsync(token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                // Set before disposing anything, so a re-entrant call during base.Dispose stops at
                // the check above.
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        public frm02_ProductPrices(string contextGuid, EntityCache.Business.ProductBusiness prd)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                this.Product = prd;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        private void frm02_ProductPrices_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form disposes it. The guard in Dispose makes any later Dispose call do
            // nothing.
            Dispose(true);
        }

        private void InitializeComponent()
        {
            this.ucProductPrice1 = new AccountingUi.Products.Product.UC.UcProductPriceNew();
            this.SuspendLayout();
            // 
            // ucProductPrice1
            // 
            this.ucProductPrice1.BackColor = Color.Transparent;
            this.ucProductPrice1.Dock = DockStyle.Fill;
            this.ucProductPrice1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucProductPrice1.Location = new Point(0, 0);
            this.ucProductPrice1.Margin = new Padding(4, 5, 4, 5);
            this.ucProductPrice1.Name = "ucProductPrice1";
            this.ucProductPrice1.RightToLeft = RightToLeft.Yes;
            this.ucProductPrice1.Size = new Size(513, 450);
            this.ucProductPrice1.TabIndex = 148;
            // 
            // frm02_ProductPrices
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(513, 450);
            this.Controls.Add(this.ucProductPrice1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frm02_ProductPrices";
            this.Text = "frm02_ProductPrices";
            this.FormClosed += new FormClosedEventHandler(this.frm02_ProductPrices_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
