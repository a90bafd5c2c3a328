/*
 * This part of the sell control covers four steps of editing an invoice. It asks about unsaved
 * changes before clearing the form, and it renumbers or redates the current order. It also shows
 * stock and picture details for a chosen item row, and it copies header fields into the order
 * before a save. The methods share the control's _order and _changed state, and each wraps its
 * body in try/catch and logs failures with Serilog. Two of them can trigger BTNSave, so saving
 * goes through that button's handler before the form is reset or another invoice is loaded.
 */
namespace AccountingUi.Sell_.UC;

using System.Diagnostics.Contracts;
using System.Drawing.Printing;
using DevComponents.DotNetBar;
using FormCustom.Assistance;
using FormCustom.Reports.Tools;
using PacketParser;
using PacketParser.Assistance.Interfaces;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Assistance.Tools;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Enums;
using PacketParser.Models;
using PacketParser.PResources;
using AccountingUi.factor;
using AccountingUi.Setting.Account;
using EntityCache.Business;
using EntityCache.Business.Accounting.Bill;
using FormCustom;
using PacketParser.BusinessLayer.AccountingCustomCommands;
using PacketParser.Exstentions;
using PacketParser.Settings.Accounting;
using PayamakProviderPackage.CustomPanel;
using Serilog;

public partial class UCFactor : UserControl, INpDisposable
{
    /// <summary>
    /// Returns false when the user picks Cancel or an exception is caught, and true once
    /// ResetFormAsync has finished. The prompt appears only when _changed is set and the order
    /// holds at least one item, so an order with no items is reset without asking.
    /// </summary>
    private async Task<bool> ConfirmResetFormAsync()
    {
        try
        {
            // This runs before the prompt, so the back-sell checkbox is enabled even when the user
            // then cancels.
            chbBackSell.Enabled = true;

            if (_changed)
            {
                if (_order?.ListKala?.Any() == true)
                {
                    switch (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به اعمال تغییرات هستید؟"), PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.Cancel:
                            return false;
                        case DialogResult.Yes:
                            // The reset below runs after the click returns, whatever the save's
                            // outcome. Choosing No skips the save and still resets.
                            BTNSave.PerformClick();
                            break;
                    }
                }
            }

            await ResetFormAsync();

            return true;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            return false;
        }
    }

    /// <summary>
    /// تغییرات تاریخ یا شماره فاکتور را انجام میدهد.
    /// </summary>
    private async Task ChangeNumberOrDateAsync(CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            var contextGuid = ContextGuid; //چون داخل تابع داخلی دیگر در دسترس منبع شناسه تغییر نیست
            var orderGuid = _order.Guid; //چون داخل تابع داخلی دیگر در دسترس منبع شناسه تغییر نیست
            var orderId = await _order.GetId2Async();
            var frm = await FRMChangeNumDate.GetFactoryAsync(contextGuid, orderGuid, orderId, _order.SanadNo, _order.GetDate(), _order.FactorType, true);
            FormCustom.Utilities.CheckVisibility(this);
            // Any dialog result other than OK leaves the order's number and date untouched.
            if (frm.ShowDialog(this) != DialogResult.OK) return;
            var newId = frm.Id2;
            var newDate = frm.GetDateM();

            //بررسی وجود فاکتوری با همین شماره در سیستم
            var existedOrderId = await EntityCache.Business.OrderBusiness.GetById2Async(true, token, contextGuid: ContextGuid, factortype: _order.FactorType, id: newId);
            // An empty Guid, or this invoice's own, means no other invoice of this type has newId.
            // If the user declines to view the other invoice, the new number is still applied to
            // the current one.
            if (existedOrderId != Guid.Empty && existedOrderId != _order.Guid && new FrmShowErrorMessage(ContextGuid, PacketParser.Utilities.GetTranslate("فاکتور دیگری با همین شماره از قبل در سیستم ثبت شده است. \r\n آیا مایل به مشاهده آن هستید؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, true).ShowDialog(this) == DialogResult.Yes)
            {
                // Here Cancel does not stop anything: like No, it skips the save, and the other
                // invoice is still loaded.
                if (_changed)
                {
                    switch (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به اعمال تغییرات هستید؟"), PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.Cancel:
                            break;
                        case DialogResult.Yes:
                            _reset = false;
                            BTNSave.PerformClick();
                            break;
                    }
                }

                // Loading the found invoice replaces the current one, so the new number and date
                // chosen in the dialog are not applied to it.
                await LoadFactorAsync(existedOrderId, token);
                return;
            }

            _order.SetId2(newId);
            await _order.SetDateAsync(newDate);
            lblId2.Text = newId.ToString();
            // The linked payment and receipt objects take the new date so their dates match the
            // invoice. Either may be null, and a null one is skipped.
            var pardakhtBusiness = await _order.GetPardakhtAsync();
            var recptionBusiness = await _order.GetReceptionAsync();
            if (pardakhtBusiness != null)
                pardakhtBusiness.Date = newDate;

            if (recptionBusiness != null)
                recptionBusiness.Date = newDate;
            lblDate.Text = _order.GetDate().MiladiToShamsi();
            _order.SanadNo = frm.SanadNo;
            // A SanadNo of zero or less shows "---" instead of asking the order for its document
            // number.
            lblSanadNo.Text = frm.SanadNo > 0 ? (await _order.GetSanadNumberAsync()).ToString() : "---";
            
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Shows quantity, defunct-stock, code and picture details for the given detail row. Data
    /// loading runs asynchronously, and the labels are then updated on the UI thread. A null row, a
    /// cancelled token or a disposed control ends the method without changes.
    /// </summary>
    private async Task FillPrdInfoAsync(OrderDetailBusiness? sender, CancellationToken token)
    {
        try
        {
            if (sender == null || token.IsCancellationRequested || IsDisposed) return;

            var unitPrice = 0M;
            var discountPrice = 0M;
            // This is the sum of quantities over every row of the invoice, not just the given row.
            // It is 0 when the order or its item list is null.
            var total = (_order?.ListKala?.Sum(q => q.Quantity)).GetValueOrDefault();

            if (sender == null || token.IsCancellationRequested || IsDisposed) return;
            var prd = await sender.GetPrdInfoAsync(EnSystem.AccountingUser, token);
            // Checked again after the await because the control may have been disposed, or the
            // token cancelled, while product info was loading.
            if (IsDisposed || token.IsCancellationRequested) return;

            // BeginInvoke queues the update on the UI thread and returns without waiting, so the
            // lambda repeats the cancellation and disposal check when it actually runs.
            BeginInvoke(new Action(() =>
                        {
                            if (token.IsCancellationRequested || IsDisposed) return;
                            txtTotQuantity.Text = $"{PacketParser.Utilities.DecFormat(total)} کالا از {PacketParser.Utilities.DecFormat(prd.GetCurrentTotalQuantity)} کالا";
                            txtTotalQuantity.Text = $"از {PacketParser.Utilities.DecFormat(prd.GetCurrentTotalQuantity)}";
                            // The label stays empty only when both the defunct-stock start date
                            // and end date equal that fixed date. Otherwise it shows the
                            // date-range text.
                            lblQuantityDef.Text = prd.DefunctedStockStartDate == new DateTime(1970, 12, 30, 0, 0, 0) && prd.DefunctedStockEndDate == new DateTime(1970, 12, 30, 0, 0, 0) ? "" : "در بازه تاریخ ابطال";
                            lblDefunctedStock.Text = $"{PacketParser.Utilities.DecFormat(prd.DefunctedStock)}";

                            TXTCodekala.Text = prd.Code;
                            Image? img = null;
                            // A conversion failure is swallowed, so bad picture bytes fall through
                            // to the placeholder image, just as missing bytes do.
                            if (prd.Picture is { Length: > 0 })
                            {
                                try
                                {
                                    var imgconvert = new ImageConverter();
                                    img = (Image?)imgconvert.ConvertFrom(prd.Picture);
                                }
                                catch
                                {
                                    // ignored
                                }
                            }

                            // The relative path is resolved against the process's current working
                            // directory.
                            PicPic.Image = img ?? Image.FromFile("ImageView/no_image.png");
                            PicPic.SizeMode = PictureBoxSizeMode.StretchImage;
                            if (unitPrice > 0)
                                sender.Sanad.MablaghKol = unitPrice * sender.Sanad.Count;
                        }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Copies the header fields into _order before a save and collects problems in the returned
    /// info object instead of throwing. An empty grid returns at once with a single error. An empty
    /// order Guid throws, and the exception is caught and stored in the result. A missing party
    /// code or tafsil adds an error but does not stop the remaining fields from being copied.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> FillStrAsync()
    {
        using var monitor = new JaegerMonitor();
        var retValue = new ReturnedSaveFuncInfo();
        try
        {
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            var glSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

            if (DGrid.RowCount == 0)
            {
                return retValue.AddError(EnSystem.AccountingUser, PacketParser.Utilities.GetTranslate("فاکتور فاقد اقلام قابل ذخیره سازی نمیباشد"));
            }

            if (_order.Guid == Guid.Empty) throw new Exception("order Guid is empty!");

            if (string.IsNullOrEmpty(TxtCode.Text))
            {
                retValue.AddError(EnSystem.AccountingUser, PacketParser.Utilities.GetTranslate("لطفا طرف حساب فاکتور را مشخص نمایید"));
            }

            // With no fare tafsil configured, the current cashier's SandoghGuid is used. Otherwise
            // the configured tafsil is looked up, and a failed lookup leaves Guid.Empty.
            if (glSetting.Sells.KerayeTafsilGuid == null || glSetting.Sells.KerayeTafsilGuid == Guid.Empty)
            {
                _order.FareTafsilGuid = cashier.SandoghGuid;
            }
            else
            {
                var tfs = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.AccountingUser, glSetting.Sells.KerayeTafsilGuid ?? Guid.Empty);
                _order.FareTafsilGuid = tfs?.Guid ?? Guid.Empty;
            }

            if (_order.GetTafsilGuid() == Guid.Empty)
            {
                retValue.AddError(EnSystem.AccountingUser, PacketParser.Utilities.GetTranslate("طرف حساب فاکتور انتخاب نشده"));
            }

            // Discount and fare come from the text boxes through ParseToDecimal.
            _order.Discount = PacketParser.Utilities.ParseToDecimal(TXTDiscount.Text);
            _order.Keraye = PacketParser.Utilities.ParseToDecimal(TXTHazine.Text);
            _order.FactorType = FactorType;
            _order.Description = TXTDescription.Text.FixString().Trim();

            // PLACEMENT :
            if (ucPlacement1.SelectedPlacementList?.Any() == true)
            {
                retValue.AddReturnedValue(await _order.AddOpeinInvoiceAsync(ucPlacement1.Current, (int)ucNumericUpDown1.Quantity), ReturnedState.NoError);
            }

            return retValue;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            retValue.AddReturnedValue(ex);
            return retValue;
        }
    }
}
