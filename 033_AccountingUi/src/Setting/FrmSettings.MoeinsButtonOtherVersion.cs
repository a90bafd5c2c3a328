/*
 * Handles the Click of the form's account-picker buttons. Each click opens the FRMKolMoein picker,
 * and on OK awaits MoeinBusiness.GetAsync to turn the picked Guid into a name. The name goes to
 * the label paired with the clicked button, and the Guid to the matching form field. These fields
 * are the same private Guid fields the rest of the FrmSettings partial class declares. Since the
 * handler is async void, the whole body sits in one try block, and failures are logged rather than
 * passed on.
 */
using AccountingUi.Hesab.Forms;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using static FormCustom.Utilities;
using Serilog;
using System;
using System.Windows.Forms;

namespace AccountingUi.Setting
{
    public partial class FrmSettings : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Shared Click handler for every account-picker button on the form; the branch is chosen
        /// by comparing the sender's Name, so each button wired to this handler must have a
        /// matching branch or a confirmed pick is silently ignored.
        /// </summary>
        private async void BTNMoeins_Click(object sender, EventArgs e)
        {
            // An exception escaping an async void handler would be raised on the WinForms
            // synchronization context. This try keeps every failure, including ones after an
            // await, inside the method.
            try
            {
                // The picker is created before the visibility check, and every pick goes through
                // the same dialog; the button clicked only decides where the result lands.
                var frmMoein = new FRMKolMoein(ContextGuid, true, "", false, null, null);
                // The visibility check gets the handler's name and runs after the picker is
                // constructed but before it is shown. If it throws, the catch logs it and no
                // dialog appears.
                this.CheckVisibility(nameof(BTNMoeins_Click));
                // Nothing changes unless the picker returns OK; cancelling or closing it leaves
                // both the label and the stored Guid as they were.
                if (frmMoein.ShowDialog(this) == DialogResult.OK)
                {
                    // Matching is by control Name, not by reference, so renaming a button in the
                    // designer without updating this comparison drops it out of the chain. The
                    // cast assumes the sender is a Button; any other control wired here throws,
                    // and the exception is only logged.
                    if (((Button)sender).Name == BTNSellProductMoein.Name)
                    {
                        LabelX selectedLabel = LBLSellProductMoein;
                        // The name is fetched after the dialog closes, and the await hands control
                        // back to the message loop, so the form stays responsive and the label
                        // updates when the lookup completes.
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        // If no account matches the selected Guid, the label is cleared to null
                        // while the Guid below is still stored, so the field can hold an account
                        // whose name is not shown.
                        selectedLabel.Text = moein?.Name;
                        // Clearing the local only drops this variable; the label keeps the text
                        // just assigned.
                        selectedLabel = null;

                        // The stored Guid is assigned after the await, so if the lookup throws,
                        // the catch below is reached and neither the label nor this field changes.
                        _sellProductMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNSellDiscountMoein.Name)
                    {
                        // Every branch repeats the same four steps: pick the label, look up by the
                        // picked Guid, set the label text, store the Guid in the branch's own
                        // field.
                        LabelX selectedLabel = LBLSellDiscountMoein;
                        // SelectedMoeinGuid is read from the closed picker twice, once for the
                        // lookup and once for the field.
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _sellDiscountMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNSellTaxMoein.Name)
                    {
                        LabelX selectedLabel = LBLSellTaxMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _sellTaxMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNSellAvarezMoein.Name)
                    {
                        // Sell, back-sell, buy and back-buy each have product, discount, tax and
                        // avarez branches. Only buy and back-buy also have a Haml branch.
                        LabelX selectedLabel = LBLSellAvarezMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _sellAvarezMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyProductMoein.Name)
                    {
                        LabelX selectedLabel = LBLBuyProductMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _buyProductMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyDiscountMoein.Name)
                    {
                        LabelX selectedLabel = LBLBuyDiscountMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _buyDiscountMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyTaxMoein.Name)
                    {
                        LabelX selectedLabel = LBLBuyTaxMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _buyTaxMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyAvarezMoein.Name)
                    {
                        LabelX selectedLabel = LBLBuyAvarezMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _buyAvarezMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyHamlMoein.Name)
                    {
                        // The Haml branch uses the same label-then-field order as the others, so a
                        // lookup failure here also leaves _buyHamlMoein unchanged.
                        LabelX selectedLabel = LBLBuyHamlMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _buyHamlMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellProductMoein.Name)
                    {
                        LabelX selectedLabel = LBLBackSellProductMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _backSellProductMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellDiscountMoein.Name)
                    {
                        LabelX selectedLabel = LBLBackSellDiscountMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _backSellDiscountMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellTaxMoein.Name)
                    {
                        LabelX selectedLabel = LBLBackSellTaxMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _backSellTaxMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellAvarezMoein.Name)
                    {
                        LabelX selectedLabel = LBLBackSellAvarezMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _backSellAvarezMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyProductMoein.Name)
                    {
                        LabelX selectedLabel = LBLBackBuyProductMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _backBuyProductMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyDiscountMoein.Name)
                    {
                        LabelX selectedLabel = LBLBackBuyDiscountMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _backBuyDiscountMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyTaxMoein.Name)
                    {
                        LabelX selectedLabel = LBLBackBuyTaxMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _backBuyTaxMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyAvarezMoein.Name)
                    {
                        LabelX selectedLabel = LBLBackBuyAvarezMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _backBuyAvarezMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyHamlMoein.Name)
                    {
                        LabelX selectedLabel = LBLBackBuyHamlMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _backBuyHamlMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNCheckMReceptionMoein.Name)
                    {
                        // Matching uses only the button's Name. The label and field names need not
                        // follow the button's name, as this branch shows.
                        LabelX selectedLabel = LBLCheckReceptionMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _CheckReceptionMoein = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnTaxMoeinSearch.Name)
                    {
                        // The remaining branches use lower-case control names but match the same
                        // way. A button added to the form needs its own else-if here, plus its own
                        // label and field.
                        LabelX selectedLabel = lblTaxMoeinName;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _TaxMoeinGuid = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnAvarezMoeinSearch.Name)
                    {
                        LabelX selectedLabel = lblAvarezMoeinName;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _AvarezMoeinGuid = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnKasrKarmozdMoein.Name)
                    {
                        LabelX selectedLabel = lblKasrKarmozdMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _kasrKarmozdMoeinGuid = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnVarizSoodMoein.Name)
                    {
                        LabelX selectedLabel = lblVarizSoodMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _varizSoodMoeinGuid = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnTolidExportMoein.Name)
                    {
                        LabelX selectedLabel = lblTolidExportMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        _tolidExportMoeinGuid = frmMoein.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnTolidMavadMoein.Name)
                    {
                        LabelX selectedLabel = lblTolidMavadMoein;
                        var moein = await MoeinBusiness.GetAsync(ContextGuid, frmMoein.SelectedMoeinGuid);

                        selectedLabel.Text = moein?.Name;
                        selectedLabel = null;

                        // This is the last branch. A sender whose Name matches none of the
                        // branches falls through with nothing assigned.
                        _tolidMavadMoeinGuid = frmMoein.SelectedMoeinGuid;
                    }

                    // Only the local reference is dropped here; the picker itself is not disposed
                    // in this method.
                    frmMoein = null;
                }
            }
            catch (Exception exception)
            {
                // The exception is logged with an empty message and not rethrown, so the click
                // ends normally. The user gets no message, and any values assigned before the
                // failure stay.
                Log.Error(exception, "");
            }
        }
    }
}
