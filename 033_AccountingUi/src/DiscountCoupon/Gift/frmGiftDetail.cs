/*
 * A dialog for editing one GiftForProduct held in Cls: it shows the gift's name and count, lets
 * the user pick a product through FrmProductMain, and on confirm writes the count back to Cls and
 * closes with OK. The constructor stores the gift and starts SetDataAsync on a worker task with a
 * 60-second token. That task waits for the window handle, then fills the controls on the UI thread
 * through BeginInvoke. Dispose cancels the token, so a load that is still waiting stops.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Products.Product;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business;
using EntityCache.Business.Accounting.Gift.TypeClasses;
using FormCustom;
using FormCustom.UC;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using AccountingDal;

namespace AccountingUi.DiscountCoupon.Gift
{
    public partial class frmGiftDetail : AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose so later calls return early. IsDisposed also reads it, so the
        /// load task sees disposal even before base.IsDisposed turns true.
        /// </summary>
        private bool _isDisposed;

        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        private CancellationTokenSource? _loadtoken;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed and the cancel button both call Dispose(true), so this can run more
                // than once.
                if (_isDisposed) return;
                _isDisposed = true;

                _loadtoken?.Cancel();
                _loadtoken?.Dispose();
                _loadtoken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle. The loop polls every 100 ms until the handle
                // exists and rechecks disposal and cancellation each round. With the 60000 ms
                // token it gives up about a minute after construction if no handle appears.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Controls must be set on the UI thread, not on the Task.Run thread, so the update
                // is queued there.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        txtSelectGift.Text = Cls.Name ?? "";
                        nudNumber.Value = (Cls?.Count).Value;

                        // A gift with no product yet opens the product picker at once.
                        if (Cls.ProductGuid == Guid.Empty)
                            btnSelectGift.PerformClick();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public IMenuAccess Access { get; private set; }
        public GiftForProduct Cls { get; private set; }

        public frmGiftDetail(string contextGuid, GiftForProduct gift) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Cls = gift;

                _loadtoken?.Cancel();
                _loadtoken = new CancellationTokenSource(60000);
                var Token = _loadtoken.Token;

                // Fire-and-forget: SetDataAsync logs its own errors, and nothing awaits it.
                _ = Task.Run(() => SetDataAsync(Token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void frmGiftDetail_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private async void frmGiftDetail_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;

                    // Enter opens the product picker rather than confirming; F5 confirms.
                    case Keys.Return:
                        btnSelectGift.PerformClick();
                        break;

                    case Keys.F5:
                        btnOk.PerformClick();
                        break;

                    default:
                        // Every other key goes to the shared key handling for this context.
                        await new KeyManagment(ContextGuid, this).PressAsync(e);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSelectGift_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The fields are cleared before the picker opens. Cls.ProductGuid changes only
                // when a non-empty product guid comes back with OK.
                txtSelectGift.Text = "";
                nudNumber.Value = 1;

                var frm = new FrmProductMain(ContextGuid, EnProductType.None, Access);
                var dialog = await frm.ShowAsync(this);

                if (dialog == DialogResult.OK && frm?.SelectedItem?.Guid != null)
                {
                    var guid = frm?.SelectedItem?.Guid ?? Guid.Empty;
                    if (guid != Guid.Empty)
                    {
                        // The product is loaded only to show its name; Cls keeps just the guid.
                        var bus = await ProductBusiness.GetAsync(ContextGuid, guid, CancellationToken.None);
                        txtSelectGift.Text = bus?.Name;

                        Cls.ProductGuid = guid;
                    }
                    frm = null;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // No Minimum is set on nudNumber, so 0 is the lowest value it can hold and the
                // only one this check rejects.
                if (nudNumber.Value <= 0)
                {
                    res.AddError(PacketParser.Utilities.GetTranslate("تعداد باید بیشتر از صفر باشد"));
                }

                Cls.Count = (int) nudNumber.Value;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Any validation error or caught exception is shown and the dialog stays open.
                // Otherwise DialogResult is set to OK before Close, so the caller sees OK.
                if (res.HasError)
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            // This disposes the form without setting DialogResult, so the caller does not get OK.
            Dispose(true);
        }
    }
}
