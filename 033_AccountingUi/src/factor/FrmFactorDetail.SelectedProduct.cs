/*
 * Pushes the selected product's state from _str into the form's inputs, price and display toggles,
 * then redraws and recalculates. It also shows the product's stock amount in LBLMojoodi, coloured
 * by sign, and starts or stops Timer1. Both methods stop when the form is disposed or their token
 * is cancelled, and log any other error rather than rethrowing it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using FormCustom;
using PacketParser;
using PacketParser.Assistance;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor;

public partial class FrmFactorDetail : AccountingBaseForm
{
    private async Task ShowSelectedProductAsync(CancellationToken token, object temp, decimal taxPercent,
        decimal avarezPercent, decimal b1Percent, decimal b2Percent, decimal b3Percent, decimal b4Percent,
        CancellationToken refreshFormToken)
    {
        try
        {
            if (token.IsCancellationRequested || IsDisposed)
            {
                return;
            }
            // With a second quantity string, TXTQuantity takes Quantity2String and TXTQuantity2
            // takes QuantityString. Otherwise only TXTQuantity takes QuantityString. A focused box
            // is never overwritten, so text the user is typing survives.
            if (!string.IsNullOrEmpty(_str.Quantity2String))
            {
                if (!TXTQuantity.Focused)
                {
                    TXTQuantity.Text = _str.Quantity2String;
                }
                if (!TXTQuantity2.Focused)
                {
                    TXTQuantity2.Text = _str.QuantityString;
                }
            }
            else if (!TXTQuantity.Focused)
            {
                TXTQuantity.Text = _str.QuantityString;
            }
            if (_isShowBahayeVahed && CMBAnbar.SelectedValue != null && _str.ProductGuid != Guid.Empty)
            {
                // The price box is replaced only when the flag is set, CMBAnbar has a selection
                // and the product Guid is not empty.
                CMBPrice.Text = (await _str.GetBahayeVahedAsync(system)).ToString("N0");
            }
            // This runs after the price box may have been refreshed, so _str gets the new text.
            // Unparsable text falls back to CurrentPrice's price, or zero when CurrentPrice is
            // null.
            await _str.SetPriceAsync(system,
                Utilities.ConvertPriceStringToDecimal(CMBPrice.Text, CurrentPrice?.Price ?? decimal.Zero),
                default(CancellationToken), "");
            // The awaits above can outlast the form, so cancellation and disposal are checked
            // again before touching controls.
            if (token.IsCancellationRequested || IsDisposed)
            {
                return;
            }
            // These toggles are only switched on here, never off.
            if (!CMSShowTax.Checked && (taxPercent != decimal.Zero || avarezPercent != decimal.Zero))
            {
                CMSShowTax.Checked = true;
            }
            if ((((ProductMicroBusiness)temp)?.DiscountPercent ?? decimal.Zero) != decimal.Zero && !CMSShowDiscount.Checked)
            {
                CMSShowDiscount.Checked = true;
            }
            if (b1Percent != decimal.Zero && !CMSShowBazaryab.Checked)
            {
                CMSShowBazaryab.Checked = true;
            }
            if ((b2Percent != decimal.Zero || b3Percent != decimal.Zero || b4Percent != decimal.Zero) && !CMSShowBazaryab2.Checked)
            {
                CMSShowBazaryab2.Checked = true;
            }
            // Because ShowSayer becomes checked, a repeat call will not append the description
            // again unless it is unchecked.
            if (!string.IsNullOrEmpty(_str.Description) && !TXTDescription.Visible && !ShowSayer.Checked)
            {
                ShowSayer.Checked = true;
                TXTDescription.Text += _str.Description;
            }
            Draw();
            // Recalculation uses its own token, separate from the one guarding this method.
            await RefreshFormAsync(refreshFormToken);
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    private void ShowMojoodi(CancellationToken token, UserAccBusiness user, PrdAnbarRelationBusiness prdRelation)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            // When Label7 is disabled, the stock display stays hidden and the timer stays off.
            if (!Label7.Enabled)
            {
                LBLMojoodi.Visible = false;
                LBLWarning.Visible = false;
                Timer1.Enabled = false;
                return;
            }
            // Without the permission, the stock display is disabled, but execution continues
            // below. Later calls then return at the Label7 check.
            if (!user.UserAccess.Product.Product_SeeMojoodi)
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                Label7.Enabled = false;
                LBLMojoodi.Visible = false;
                LBLWarning.Visible = false;
                Timer1.Enabled = false;
            }
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            // Both a null relation and a zero amount show "0" in Goldenrod.
            if ((prdRelation?.Amount ?? decimal.Zero) == decimal.Zero)
            {
                LBLMojoodi.ForeColor = Color.Goldenrod;
                LBLMojoodi.Text = "0";
                Timer1.Enabled = true;
                return;
            }
            // Zero has already returned above, so only negatives reach this branch. For example,
            // -3 turns red with the timer on, while 5 turns green with it off.
            if ((prdRelation?.Amount ?? decimal.Zero) <= decimal.Zero)
            {
                LBLMojoodi.ForeColor = Color.Red;
                Timer1.Enabled = true;
            }
            else
            {
                LBLMojoodi.ForeColor = Color.Green;
                Timer1.Enabled = false;
            }
            // The label shows AdadToHoroof of the amount, then a space and the product's
            // ProductVahed.
            LBLMojoodi.Text = NumberManager.AdadToHoroof(prdRelation.Amount) + " " + _str?.ProductVahed;
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }
}
