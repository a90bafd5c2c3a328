/*
 * A dialog that starts one of three sort operations for the current ContextGuid: one through
 * SanadBusiness.SanadSortAsync, and two through OrderBusiness.OrderSortAsync with Document.Factor
 * or Document.Peesh. Each click handler disables all three buttons, awaits the business call and
 * records either its result or the caught exception in a ReturnedSaveFuncInfo. Afterwards it
 * re-enables the buttons and shows the error details when HasError is set, or a translated success
 * message otherwise. Escape cancels and closes the form, and closing it disposes it at once.
 */
using System;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.SanadUi
{
    public partial class FRMSortByDate : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so later calls return early, for example a second disposal
        /// after the one made from FormClosed.
        /// </summary>
        private bool _isDisposed;
        public FRMSortByDate(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();

        }

        private void SetFormEnable(bool status)
        {
            try
            {
                // The chained assignment gives all three buttons the same state, so no other sort
                // can start while one is being awaited.
                BTNAsnad.Enabled = BTNBuy.Enabled = BTNSell.Enabled = status;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception,"");
            }
        }
        private async void BTNAsnad_Click(object sender, EventArgs e)
        {
            // Holds either the business result or a caught exception, and HasError later picks
            // which message is shown.
            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            SetFormEnable(false);
            try
            {
                // The await resumes on the UI thread, which is why the finally block can touch
                // controls directly.
                res.AddReturnedValue(await EntityCache.Business.SanadBusiness.SanadSortAsync(ContextGuid));

              
            }
            catch(Exception exception)
            {
                
                Serilog.Log.Error(exception, "");
                res.AddReturnedValue(exception, "");
            }
            finally
            {
                // Re-enabling happens in finally, so the buttons come back even when the call
                // threw.
                SetFormEnable(true);
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    this.ShowMessage(Utilities.GetTranslate("عملیات مرتب سازی اسناد حسابداری با موفقیت انجام شد"));
                }
            }
        }

        private async void BTNBuy_Click(object sender, EventArgs e)
        {
            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            SetFormEnable(false);
            try
            {

                // This is the same call BTNSell_Click makes, differing only in the Document value
                // passed.
                res.AddReturnedValue(await EntityCache.Business.OrderBusiness.OrderSortAsync(ContextGuid,
                    Document.Factor));
            }
            catch (Exception exception)
            {
                
                Serilog.Log.Error(exception, "");
                res.AddReturnedValue(exception, "");
            }
            finally
            {
                SetFormEnable(true);
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    this.ShowMessage(Utilities.GetTranslate("عملیات مرتب سازی فاکتورهای خرید با موفقیت انجام شد"));
                }
            }
        }

        private async void BTNSell_Click(object sender, EventArgs e)
        {
            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            SetFormEnable(false);
            try
            {

                res.AddReturnedValue(await EntityCache.Business.OrderBusiness.OrderSortAsync(ContextGuid,
                    Document.Peesh));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                res.AddReturnedValue(exception, "");
            }
            finally
            {
                SetFormEnable(true);
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    this.ShowMessage(Utilities.GetTranslate("عملیات مرتب سازی فاکتورهای فروش با موفقیت انجام شد"));
                }
            }
        }

        private void FRMSortByDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Escape) return;
            // DialogResult is set before Close so a ShowDialog caller sees Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void FRMSortByDate_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes; the _isDisposed guard turns any later Dispose
            // into a no-op.
            Dispose(true);
        }
         
        private bool IsDisposed => base.IsDisposed || _isDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                // The flag is set before any disposal work, so a re-entrant call returns at the
                // check above.
                _isDisposed = true;
                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                // Exceptions during disposal are logged and not rethrown to the caller.
                Serilog.Log.Error(e, "");
            }
        }
    }
}
