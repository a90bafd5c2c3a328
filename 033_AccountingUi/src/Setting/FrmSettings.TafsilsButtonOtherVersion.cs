/*
 * Handles the click events of many tafsil-selection buttons on the settings form through one
 * shared handler. Each click opens the same tafsil picker as a modal dialog. If the user confirms,
 * the handler finds which button was clicked by comparing its Name, shows the chosen tafsil's name
 * in the label paired with that button, and stores the chosen Guid in the matching form field.
 * Those fields belong to the partial FrmSettings class; this code only writes them and never reads
 * them. Any exception raised during the click is logged rather than shown to the user.
 */
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using AccountingUi.Helper;
using AccountingUi.Hesab.Forms.Cheque;
using AccountingUi.Hesab.Forms.Kasr;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Access;
using EntityCache.Business.Accounting;
using EntityCache.Configuration;
using EntityCache.Entity;
using FormCustom.Cache;
using FormCustom.Components.CustomButton;
using FormCustom.Components.CustomMessageBox;
using FormCustom.Components.CustomToolTip;
using FormCustom.Components.CustomValidation;
using FormCustom.Components.MessageBoxWpf;
using FormCustom.Components.ToastNotification;
using FormCustom.Components.TreeDropdownSelector;
using FormCustom.SeedWork;
using FormCustom.SeedWork.Enum;
using GARVEDOR.Utility;
using PacketParser.Entities;
using PayamakDAL;
using System;
using System.Windows.Forms;
using UPersian.Components;

namespace AccountingUi.Setting
{
    public partial class FrmSettings
    {
        /// <summary>
        /// The handler is async void because event handlers must return void. Every await sits
        /// inside the try block, so lookup failures reach the catch below and are not thrown back
        /// to the WinForms message loop.
        /// </summary>
        private async void BTNTafsils_Click(object sender, EventArgs e)
        {
            // The try also covers the dialog itself and the cast of sender, so a failure at any
            // step is only logged.
            try
            {
                // The picker is built fresh on each click with identical arguments, whichever
                // button was pressed. It always receives the FilterTafsilBankMoein relation level,
                // so every target field is offered the same candidate list.
                var fechtafsil = new Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, Access,"", null,
                    EnMoeinTafsilRelationLevel.FilterTafsilBankMoein);
                // CheckVisibility runs on every click before the picker opens. It runs whether or
                // not the user later confirms a choice.
                this.CheckVisibility();
                // ShowDialog(this) blocks until the picker closes and makes this form its owner.
                // Only an OK result changes anything. Cancelling leaves every label and stored
                // Guid exactly as it was.
                if (fechtafsil.ShowDialog(this) == DialogResult.OK)
                {
                    // The chain matches on the Name of sender, so sender must be a Button.
                    // Anything else throws InvalidCastException, which the catch logs. Names are
                    // tested in order and the first match wins, so exactly one branch runs. A
                    // button wired to this handler but absent from the chain closes the dialog
                    // with no visible effect.
                    if (((Button)sender).Name == BTNSellProductTafsil.Name)
                    {
                        var lbltafsil = this.LBLSellProductTafsil;
                        // The await has no ConfigureAwait, so the code after it resumes on the
                        // form's UI context, where setting Text is allowed. If GetAsync returns
                        // null, the ?. operator yields null and the label shows empty text.
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        // The Guid is stored only after the name lookup finishes. If GetAsync
                        // throws, the field keeps its previous value and does not disagree with
                        // the label. If the lookup returns null, the selected Guid is still
                        // stored, even though the label is blank.
                        _sellProductTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNSellDiscountTafsil.Name)
                    {
                        // Each remaining branch repeats the same three steps: pick a label, fill
                        // it from the lookup, then store the Guid. Only the label and the field
                        // differ. To add a new setting, copy one branch and change both of them
                        // together.
                        var lbltafsil = this.LBLSellDiscountTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _sellDiscountTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNSellTaxTafsil.Name)
                    {
                        var lbltafsil = this.LBLSellTaxTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _sellTaxTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNSellAvarezTafsil.Name)
                    {
                        var lbltafsil = this.LBLSellAvarezTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _sellAvarezTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyProductTafsil.Name)
                    {
                        var lbltafsil = this.LBLBuyProductTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _buyProductTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyDiscountTafsil.Name)
                    {
                        var lbltafsil = this.LBLBuyDiscountTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _buyDiscountTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyTaxTafsil.Name)
                    {
                        var lbltafsil = this.LBLBuyTaxTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _buyTaxTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyAvarezTafsil.Name)
                    {
                        var lbltafsil = this.LBLBuyAvarezTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _buyAvarezTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyHamlTafsil.Name)
                    {
                        // Haml appears only in the buy and back-buy groups. Its label and field
                        // must be read and saved wherever the other buy settings are handled.
                        var lbltafsil = this.LBLBuyHamlTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _buyHamlTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellProductTafsil.Name)
                    {
                        // The back-sell branches pair BTNBackSell* buttons with LBLBackSell*
                        // labels and _backSell* fields, in the same pattern as the forward sell
                        // group.
                        var lbltafsil = this.LBLBackSellProductTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _backSellProductTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellDiscountTafsil.Name)
                    {
                        var lbltafsil = this.LBLBackSellDiscountTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _backSellDiscountTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellTaxTafsil.Name)
                    {
                        var lbltafsil = this.LBLBackSellTaxTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _backSellTaxTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellAvarezTafsil.Name)
                    {
                        var lbltafsil = this.LBLBackSellAvarezTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _backSellAvarezTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyProductTafsil.Name)
                    {
                        var lbltafsil = this.LBLBackBuyProductTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _backBuyProductTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyDiscountTafsil.Name)
                    {
                        var lbltafsil = this.LBLBackBuyDiscountTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _backBuyDiscountTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyTaxTafsil.Name)
                    {
                        var lbltafsil = this.LBLBackBuyTaxTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _backBuyTaxTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyAvarezTafsil.Name)
                    {
                        var lbltafsil = this.LBLBackBuyAvarezTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _backBuyAvarezTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyHamlTafsil.Name)
                    {
                        var lbltafsil = this.LBLBackBuyHamlTafsil;
                        lbltafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lbltafsil = null;
                        _backBuyHamlTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == BTNCheckMReceptionTafsil.Name)
                    {
                        // This button's name includes an extra M that its label,
                        // LBLCheckReceptionTafsil, does not have. The pairing is written out
                        // explicitly, so the difference in spelling has no effect.
                        var lblGroup = this.LBLCheckReceptionTafsil;
                        lblGroup.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lblGroup = null;
                        _CheckMReceptionTafsil = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == btnTaxTafsilSearch.Name)
                    {
                        // From here on, the controls use lowercase btn/lbl names and the fields
                        // end in Guid. Matching still works the same way, through each control's
                        // Name property.
                        var lblGroup = this.lblTaxTafsilName;
                        lblGroup.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lblGroup = null;
                        _TaxTafsilGuid = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == btnAvarezTafsilSearch.Name)
                    {
                        var lblGroup = this.lblAvarezTafsilName;
                        lblGroup.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lblGroup = null;
                        _AvarezTafsilGuid = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == btnKasrKarmozdTafsil.Name)
                    {
                        // The Kasr, Variz and Tolid settings below use the same picker level as
                        // the sales settings. They are not offered a different list of tafsils.
                        var lblGroup = this.lblKasrKarmozdTafsil;
                        lblGroup.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lblGroup = null;
                        _kasrKarmozdTafsilGuid = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == btnVarizSoodTafsil.Name)
                    {
                        var lblGroup = this.lblVarizSoodTafsil;
                        lblGroup.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lblGroup = null;
                        _varizSoodTafsilGuid = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == btnTolidExportTafsil.Name)
                    {
                        // The Tolid pair is the last branch. A click from any button not matched
                        // above, after an OK result, makes no change.
                        var lblGroup = this.lblTolidExportTafsil;
                        lblGroup.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lblGroup = null;
                        _tolidExportTafsilGuid = fechtafsil.SelectedGuid;
                    }
                    else if (((Button)sender).Name == btnTolidMavadTafsil.Name)
                    {
                        // The final branch follows the same pattern and updates
                        // lblTolidMavadTafsil and _tolidMavadTafsilGuid.
                        var lblGroup = this.lblTolidMavadTafsil;
                        lblGroup.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, fechtafsil.SelectedGuid))?.Name;
                        lblGroup = null;
                        _tolidMavadTafsilGuid = fechtafsil.SelectedGuid;
                    }
                }
                fechtafsil = null;
            }
            catch (Exception ex)
            {
                // Errors are logged through Serilog with an empty message template, so only the
                // exception carries the details. The user gets no feedback. Any label text or Guid
                // set before the failure stays in place.
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
