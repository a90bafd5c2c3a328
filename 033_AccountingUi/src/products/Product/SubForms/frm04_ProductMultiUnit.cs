/*
 * Shows a multi-unit editing control that fills a borderless form, for a product given at
 * construction. LoadDataAsync starts the control's initialisation on a thread-pool task and
 * returns at once. FetchDataAsync tells the control to apply its multi-unit data. Closing the form
 * disposes it.
 */
using EntityCache.Business;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Product.SubForms
{
    public partial class frm04_ProductMultiUnit : frmProductBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so that any later call returns early.
        /// </summary>
        private bool _isDisposed = false;
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // The task is not awaited, so LoadDataAsync completes before the control finishes
                // initialising.
                Task.Run(() => ucMultiUnit1.InitAsync(
                   ContextGuid, Product, token));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return Task.CompletedTask;
        }
        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                ucMultiUnit1.SetMultiUnit();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return Task.CompletedTask;
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                if ( _isDisposed ) return;
                _isDisposed = true;
            components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        public frm04_ProductMultiUnit(string contextGuid, ProductBusiness prd) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Product is what LoadDataAsync later hands to the control's InitAsync.
                Product = prd;
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private void frm04_ProductMultiUnit_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes; the flag stops a second disposal.
            Dispose(true);
        }
    }
}
