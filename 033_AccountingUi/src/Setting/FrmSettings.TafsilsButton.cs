/*
 * Lets the user pick a tafsil for each of many accounting slots on the settings form through one
 * click handler that every slot button shares. The handler opens the tafsil picker as a modal
 * dialog. If the user confirms, it finds which button raised the event by comparing control names,
 * looks up the chosen tafsil to show its name in the paired label, and stores the selected Guid in
 * the paired private field. Each slot's label and field change only when its own button is clicked
 * and the dialog ends with OK. Any exception is logged, not shown to the user.
 */
#region

using System;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using Serilog;

#endregion

namespace AccountingUi.Setting;

public partial class FrmSettings : AccountingBaseForm
{
    /// <summary>
    /// Shared by all slot buttons, so sender must be a Button; any other sender makes a cast below
    /// throw, which the catch logs. Because the awaits sit inside the try, exceptions raised after
    /// an await are caught here too, despite the async void signature.
    /// </summary>
    private async void BTNTafsils_Click(object sender, EventArgs e)
{
        try
        {
            // Every button opens the picker with the same arguments (Moein relation level, first
            // tafsil level), so every slot chooses from the same list. The form is created before
            // the button is identified, so the choice of slot plays no part in what the dialog
            // offers.
            var froption = new FRMTafsil_Main(ContextGuid, Access, "", null, EnMoeinTafsilRelationLevel.Moein, EnTafsilLevel.First);
            // Runs before the dialog is shown. Its return value, if any, is not used, so nothing
            // below depends on it.
            Utilities.CheckVisibility(this, "BTNTafsils_Click");
            // Only an OK result changes state. Cancelling or closing the dialog leaves every label
            // and stored Guid as it was.
            if (froption.ShowDialog(this) == DialogResult.OK)
            {
                // Reused by each branch to point at the label paired with the clicked button.
                Label label;
                // Buttons are matched by Name, not by reference, and the first matching branch
                // wins. A sender whose name matches no branch updates nothing, and the dialog's
                // selection is discarded.
                if (((Button)sender).Name == BTNSellProductTafsil.Name)
                {
                    label = LBLSellProductTafsil;
                    // Loads the tafsil for the selected Guid, using the form's ContextGuid and
                    // system, only to display its name. If the lookup returns null, the label text
                    // is set to null while the Guid is still stored. If the lookup throws, the
                    // field assignment below is skipped and the error is logged.
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    // The label is updated before the field. Example: clicking
                    // BTNSellProductTafsil and confirming a tafsil puts that tafsil's name in
                    // LBLSellProductTafsil, then its Guid in _sellProductTafsil.
                    _sellProductTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNSellDiscountTafsil.Name)
                {
                    label = LBLSellDiscountTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _sellDiscountTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNSellTaxTafsil.Name)
                {
                    label = LBLSellTaxTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _sellTaxTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNSellAvarezTafsil.Name)
                {
                    label = LBLSellAvarezTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _sellAvarezTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBuyProductTafsil.Name)
                {
                    label = LBLBuyProductTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _buyProductTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBuyDiscountTafsil.Name)
                {
                    label = LBLBuyDiscountTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _buyDiscountTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBuyTaxTafsil.Name)
                {
                    label = LBLBuyTaxTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _buyTaxTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBuyAvarezTafsil.Name)
                {
                    label = LBLBuyAvarezTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _buyAvarezTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBuyHamlTafsil.Name)
                {
                    label = LBLBuyHamlTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _buyHamlTafsil = froption.SelectedGuid;
                }
                
                else if (((Button)sender).Name == BTNBackSellProductTafsil.Name)
                {
                    label = LBLBackSellProductTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _backSellProductTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBackSellDiscountTafsil.Name)
                {
                    label = LBLBackSellDiscountTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _backSellDiscountTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBackSellTaxTafsil.Name)
                {
                    label = LBLBackSellTaxTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _backSellTaxTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBackSellAvarezTafsil.Name)
                {
                    label = LBLBackSellAvarezTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _backSellAvarezTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBackBuyProductTafsil.Name)
                {
                    label = LBLBackBuyProductTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _backBuyProductTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBackBuyDiscountTafsil.Name)
                {
                    label = LBLBackBuyDiscountTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _backBuyDiscountTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBackBuyTaxTafsil.Name)
                {
                    label = LBLBackBuyTaxTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _backBuyTaxTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBackBuyAvarezTafsil.Name)
                {
                    label = LBLBackBuyAvarezTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _backBuyAvarezTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNBackBuyHamlTafsil.Name)
                {
                    label = LBLBackBuyHamlTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _backBuyHamlTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == BTNCheckMReceptionTafsil.Name)
                {
                    label = LBLCheckReceptionTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _CheckMReceptionTafsil = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == btnKasrKarmozdTafsil.Name)
                {
                    label = lblKasrKarmozdTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _kasrKarmozdTafsilGuid = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == btnVarizSoodTafsil.Name)
                {
                    label = lblVarizSoodTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _varizSoodTafsilGuid = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == btnTolidExportTafsil.Name)
                {
                    label = lblTolidExportTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _tolidExportTafsilGuid = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == btnTolidMavadTafsil.Name)
                {
                    label = lblTolidMavadTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _tolidMavadTafsilGuid = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == btnAghsatTafsil.Name)
                {
                    label = lblAghsatTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _aghsatTafsilGuid = froption.SelectedGuid;
                }
                else if (((Button)sender).Name == btnAghsatPaneltyTafsil.Name)
                {
                    label = lblAghsatPaneltyTafsil;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, froption.SelectedGuid);
                    label.Text = tafsil?.Name;
                    label = null;
                    _aghsatPenaltyTafsilGuid = froption.SelectedGuid;
                }
            }
        }
        catch (Exception ex)
        {
            // Logged with an empty message and no prompt to the user. If the failure came from the
            // lookup, the label may still show its old text while the field keeps its previous
            // Guid.
            Log.Error(ex, "");
        }
}
}
