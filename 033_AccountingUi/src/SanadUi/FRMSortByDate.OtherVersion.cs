/*
 * Runs one of three renumbering jobs for the form's context and reports the outcome. One button
 * calls SanadBusiness.SanadSortAsync, and the other two call OrderBusiness.OrderSortAsync with
 * Document.Buy or Document.Sell. Each click handler disables the buttons and awaits its job. It
 * gathers the job's result, or any caught exception, into a ReturnedSaveFuncInfo, then re-enables
 * the buttons and shows either the errors or a success message. Escape closes the form, and
 * closing disposes it.
 */
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Windows.Forms;

namespace AccountingUi.SanadUi
{
    public partial class FRMSortByDate : CacheBaseForm
    {
        /// <summary>
        /// Set by Dispose so that any later call returns early instead of disposing twice.
        /// </summary>
        private bool _isDisposed = false;
        public FRMSortByDate(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Toggles all three buttons together so no second sort can start while one is still
        /// awaited.
        /// </summary>
        private void SetFormEnable(bool status)
        {
            try
            {
                this.BTNSell.Enabled = this.BTNBuy.Enabled = this.BTNAsnad.Enabled = status;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNAsnad_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            // Disabled before the await; the finally block re-enables the buttons even when the
            // call throws.
            this.SetFormEnable(false);
            try
            {
                res.AddReturnedValue(await SanadBusiness.SanadSortAsync(this.ContextGuid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception goes into res, so the finally block reports it through the same
                // HasError path as a failure returned by the business call.
                res.AddReturnedValue(ex);
            }
            finally
            {
                this.SetFormEnable(true);
                // The result is shown only after the buttons are enabled again.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                    this.ShowMessage("عملیات مرتب سازی اسناد حسابداری با موفقیت انجام شد");
            }
        }

        private async void BTNBuy_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            this.SetFormEnable(false);
            try
            {
                // Same flow as BTNAsnad_Click, with the order sort limited to Document.Buy.
                res.AddReturnedValue(await OrderBusiness.OrderSortAsync(this.ContextGuid, Document.Buy));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                this.SetFormEnable(true);
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                    this.ShowMessage("عملیات مرتب سازی فاکتورهای خرید با موفقیت انجام شد");
            }
        }

        private async void BTNSell_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            this.SetFormEnable(false);
            try
            {
                // Same flow, with Document.Sell.
                res.AddReturnedValue(await OrderBusiness.OrderSortAsync(this.ContextGuid, Document.Sell));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                this.SetFormEnable(true);
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                    this.ShowMessage("عملیات مرتب سازی فاکتورهای فروش با موفقیت انجام شد");
            }
        }

        private void FRMSortByDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Escape is handled. KeyPreview, set in the designer, lets the form see the key
            // even while a button has focus.
            if (e.KeyCode != Keys.Escape)
                return;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void FRMSortByDate_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes; the guard in Dispose makes any later call a
            // no-op.
            this.Dispose(true);
        }
        /// <summary>
        /// True when either the base form or this class's own flag reports disposal.
        /// </summary>
        private bool IsDisposed => base.IsDisposed || this._isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this._isDisposed)
                    return;
                // The flag is set before disposing, so a nested call made during base.Dispose
                // returns immediately.
                this._isDisposed = true;
                if (disposing)
                    this.components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and swallowed, so closing the form never throws from
                // here.
                Log.Error(ex, "");
            }
        }
    }
}
