/*
 * Shows a product's prices in a form that holds one price control filling its whole client area.
 * The constructor stores the product, and LoadDataAsync waits for the window handle, then passes
 * the context id, the product and the token to the control's InitAsync. FetchDataAsync hands the
 * reload straight to the control. Closing the form disposes it, and every method logs its
 * exceptions instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

using System.Windows.Forms;

using Serilog;
using EntityCache.Business;
using AccountingUi.Products.Product.UC;

namespace AccountingUi.Products.Product.SubForms
{
    public class frm02_ProductPrices : frmProductBaseForm
    {
        private bool _isDisposed;
        private IContainer components;
        private UcProductPrice ucProductPrice1;

        /// <summary>
        /// The form counts as disposed once its own Dispose sets the flag, which happens before the
        /// base disposal runs.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists
                // and stops early on disposal or cancellation.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // اجرای داخل UI thread
                BeginInvoke(new Action(() =>
                {
                    // بررسی مجدد Dispose قبل از ادامه
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // InitAsync runs on the thread pool without being awaited, so
                        // LoadDataAsync does not wait for the prices to load.
                        _ = Task.Run(() => ucProductPrice1.InitAsync(this.ContextGuid, this.Product, token: token));
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }

                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                await ucProductPrice1.FetchDataAsync(token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag turns any later call, such as one after FormClosed has already disposed
                // the form, into a no-op.
                if (_isDisposed) return;
                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public frm02_ProductPrices(string contextGuid, ProductBusiness prd) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Product must be set here, because LoadDataAsync later reads it to give to the
                // price control.
                Product = prd;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frm02_ProductPrices_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        private void InitializeComponent()
        {
            this.ucProductPrice1 = new UcProductPrice();
            this.SuspendLayout();
            // 
            // ucProductPrice1
            // 
            this.ucProductPrice1.Dock = DockStyle.Fill;
            this.ucProductPrice1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucProductPrice1.Location = new Point(0, 0);
            this.ucProductPrice1.Margin = new Padding(4, 5, 4, 5);
            this.ucProductPrice1.Name = "ucProductPrice1";
            this.ucProductPrice1.RightToLeft = RightToLeft.Yes;
            this.ucProductPrice1.Size = new Size(513, 450);
            this.ucProductPrice1.TabIndex = 0;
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
