using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor;


public partial class FrmFactorDetail : AccountingBaseForm
{

    private async Task WorkToDoAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
                return;

            await LoadVahedAsync();
            if (LBLVahed2.Text != _str?.ProductVahed)
                LBLVahed2.Text = _str?.ProductVahed;
            // With a second unit, the unit label sits beside the second quantity box, and the two
            // stored quantity strings fill the boxes in crossed order when a second-unit quantity
            // exists.
            if (await _str.GetIsMultivahedAsync())
            {
                LBLVahed2.Location = new Point(TXTQuantity2.Left - 6 - LBLVahed2.Width, LBLVahed2.Top);
                if (!string.IsNullOrEmpty(_str.Quantity2String))
                {
                    // A box with focus is never overwritten, so reloading does not disturb text
                    // the user is typing.
                    if (!TXTQuantity.Focused)
                        TXTQuantity.Text = _str.Quantity2String;

                    if (!TXTQuantity2.Focused)
                        TXTQuantity2.Text = _str.QuantityString;
                }
                else
                    if (!TXTQuantity.Focused)
                    TXTQuantity.Text = _str.QuantityString;
                // The caption states the unit conversion factor to three decimals.
                LBLQ2.Text = Utilities.GetTranslate("هر "
                                          + _str.Unit2
                                          + @" معادل "
                           + Utilities.ToString(await _str.GetV2ZaribAsync(), 3)
                           + @" "
                           + _str.ProductVahed);
            }
            else
            {
                LBLVahed2.Location = new Point(TXTQuantity.Left - 6 - LBLVahed2.Width, LBLVahed2.Top);
                if (!TXTQuantity.Focused)
                    TXTQuantity.Text = _str.QuantityString;
            }

        }
        catch (Exception ex)
        {
            // Load failures are only logged; the dialog stays open with whatever was filled in.
            Serilog.Log.Error(ex, "");
        }
    }

#if OTHER_VERSION // BTNOK_Click: FRMFactorDetail.OkAndPriceKeys.cs holds the fuller copy
    private async void BTNOK_Click(object sender, EventArgs e)
    {
        ReturnedSaveFuncInfo returnedMain = new ReturnedSaveFuncInfo();
        try
        {
            try
            {
                _str.Description = TXTDescription.Text;
                if (!_isShowBahayeVahed)
                    returnedMain.AddReturnedValue(await _str.CheckValidationAsync(EnSystem.Accounting));

                // Returning here still runs the finally block, which shows the errors or warnings
                // and leaves the dialog open.
                if (returnedMain.HasError ||
                    returnedMain.HasWarning)
                    return;

                if (_str.MasterOrder.FactorType == Document.SaleInvoiceReturn)
                {
                    KardexBusiness kardexBusiness = await KardexBusiness.GetLastAsync(ContextGuid,
                                                                                      null,
                                                                                      _str.ProductGuid,
                                                                                      _str.MasterOrder.FactorType);
                    if (IsDisposed) return;
                    var productBusiness = await ProductBusiness.GetAsync(ContextGuid, _str.ProductGuid);

                    if ((kardexBusiness != null && kardexBusiness.UnitPrice != CMBPrice.Text.ParseToDecimal()) ||
                        (productBusiness != null && productBusiness.BuyLast != 0 &&
                         productBusiness.BuyLast != CMBPrice.Text.ParseToDecimal()))
                    {
                        var form = new FrmShowErrorMessage(ContextGuid,
                                                           Utilities.GetTranslate(
                                                               $"قیمت خرید کالا نسبت به آخرین خرید قبلی ({kardexBusiness?.UnitPrice:N0}) تغییر کرده است.\r\n") +
                                                           Utilities.GetTranslate("آیا مایل به جایگزینی قیمت جدید به عنوان آخرین قیمت خرید هستید؟"),
                                                           Utilities.GetTranslate("هشدار"),
                                                           MessageBoxButtons.OK,
                                                           true);
                        FormCustom.Utilities.CheckVisibility(this);
                        // The dialog is created with OK buttons only, so a Yes result comes from
                        // the form itself; a missing product record skips the save even after Yes.
                        if (form.ShowDialog(this) == DialogResult.Yes && productBusiness != null)
                        {
                            // If the combo text still equals the selected price entry's display
                            // title, the entry's own price string is used; any edited text
                            // replaces it. The price key-down and leave handlers pick the price
                            // the same way.
                            string temp = CurrentPrice?.PriceString ?? "";
                            if ((CurrentPrice?.TitleForDisplay ?? "").Trim() != CMBPrice.Text.Trim())
                                temp = CMBPrice.Text;
                            productBusiness.BuyLast = temp.ParseToDecimal();
                            productBusiness.ServerStatus = ServerStatusForClient.Add;
                            returnedMain.AddReturnedValue(await productBusiness.SaveAsync(isForPursant: true,
                                                                                          category: 0));
                            // A failed product save stops the method before the line is marked as
                            // edited, and the finally block then shows the error instead of
                            // closing.
                            if (returnedMain.HasError)
                                return;
                        }
                    }
                }

                // Both branches reduce to a nonempty product name, whatever IsKala is.
                if ((!_str.IsKala && !string.IsNullOrEmpty(_str.ProductName)) ||
                    (_str.IsKala && !string.IsNullOrEmpty(_str.ProductName)))
                    _str.IsEdit = true;
                // A coupon reference is dropped when no positive discount remains, so a line never
                // keeps a coupon without a discount.
                if (_str.Discount <= 0 && (_str.DicountCouponDetailGuid ?? Guid.Empty) != Guid.Empty)
                    _str.DicountCouponDetailGuid = null;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                returnedMain.AddReturnedValue(exception);
            }
        }
        finally
        {
            if (returnedMain.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(returnedMain);
            else if (returnedMain.HasWarning)
            {
                FrmShowErrorMessage form = new FrmShowErrorMessage(ContextGuid, returnedMain, Utilities.GetTranslate("هشدار"), MessageBoxButtons.OKCancel, shiftIsPressed: false);
                FormCustom.Utilities.CheckVisibility(this);
                form.Show(this);
                // The warning form is shown modeless and awaited through its result task; only
                // Ignore closes with OK, and any other result keeps the dialog open for editing.
                if (await form.DialogResultTask.Task == DialogResult.Ignore)
                {
                    base.DialogResult = DialogResult.OK;
                    Close();
                }
            }
            else
            {
                base.DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
#endif


    private async void CMBPrice_KeyDown_1(object sender, KeyEventArgs e)
    {
        try
        {
            var cmbPrice = (ComboBox)sender;

            // Enter moves to the next control only when either the line or the selected price
            // entry holds a positive price; otherwise focus stays on the price box.
            if (e.KeyCode == Keys.Return)
            {
                if ((_str.Price <= 0) && ((CurrentPrice?.Price ?? 0) <= 0))
                    return;
                SendKeys.Send("{Tab}");
            }

            // Digits and deletions reformat the text with thousands separators and keep the caret
            // at the same distance from the end, so a value such as 1234567 shows as 1,234,567
            // while typing goes on.
            if (e.KeyCode is Keys.NumPad0 or Keys.NumPad1 or Keys.NumPad2 or Keys.NumPad3 or Keys.NumPad4 or Keys.NumPad5 or Keys.NumPad6 or Keys.NumPad7 or Keys.NumPad8 or Keys.NumPad9 or Keys.Delete or Keys.Back)
            {
                // When text is selected, the key only clears the selection here and no
                // reformatting happens on this press.
                if (!string.IsNullOrEmpty(cmbPrice.SelectedText))
                {
                    cmbPrice.SelectedText = "";
                }
                else
                    MakePriceReadAble(string.Format("{0:N0}",
                                cmbPrice.Text.RemoveNoNumbers("").ParseToDecimal()),
                            cmbPrice.Text.RemoveNoNumbers("").ParseToDecimal(),
                            cmbPrice.Text.Length - cmbPrice.SelectionStart);
            }
            else if (e.KeyCode is not Keys.Tab and not Keys.Return and not Keys.Up and not Keys.Down and not Keys.Right and not Keys.Left and not Keys.Add
                         and not Keys.OemMinus and not Keys.Multiply and not Keys.Subtract and not Keys.Oemplus and not Keys.ShiftKey
                         and not Keys.RShiftKey and not Keys.LShiftKey and not Keys.Home and not Keys.End) 
            {
                e.Handled = true;
                MakePriceReadAble(string.Format("{0:N0}",
                            cmbPrice.Text.RemoveNoNumbers("").ParseToDecimal()),
                        cmbPrice.Text.RemoveNoNumbers("").ParseToDecimal());
            }


            string temp = CurrentPrice?.PriceString ?? "";
            if ((CurrentPrice?.TitleForDisplay ?? "").Trim() != cmbPrice.Text.Trim())
                temp = cmbPrice.Text;
            if (IsDisposed)
                return;
            await _str.SetPriceStringAsync(EnSystem.Accounting, temp);
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    private async void CMBPrice_TextBoxLeave(object sender, EventArgs e)
    {
        try
        {
            // Reformatting runs only while the price box still holds focus, so leaving it after
            // the form has lost focus does not rewrite the text.
            if (IsDisposed || !CMBPrice.Focused)
                return;

            MakePriceReadAble(string.Format("{0:N0}",
                        CMBPrice.Text.RemoveNoNumbers("").ParseToDecimal()),
                    CMBPrice.Text.RemoveNoNumbers("").ParseToDecimal(),
                    CMBPrice.Text.Length - CMBPrice.SelectionStart);
            string temp = CurrentPrice?.PriceString ?? "";
            if ((CurrentPrice?.TitleForDisplay ?? "").Trim() != CMBPrice.Text.Trim())
                temp = CMBPrice.Text;
            if (_str != null)
            {
                await _str.SetPriceStringAsync(EnSystem.Accounting, temp);
            }
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }
}
