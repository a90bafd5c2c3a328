/*
 * Lets the user pick an account from a selection dialog for one of many account slots on the
 * settings form, then shows the chosen account's name in that slot's label and stores its Guid in
 * that slot's private field. A single click handler serves every slot button: after the dialog
 * returns OK, it compares the clicked button's Name against each known button and updates only the
 * matching label and field pair. The fields written here are state shared across the FrmSettings
 * partial class. If the dialog is cancelled or closed without OK, nothing changes.
 */
using AccountingUi.Classes;
using AccountingUi.Hesab.Forms;
using BackUpDLL;
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using FormCustom.Cache;
using static FormCustom.Utilities;
using Microsoft.VisualBasic;
using Serilog;
using System;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Resources;
using System.Web.UI;
using System.Windows.Forms;

namespace AccountingUi.Setting
{
    public partial class FrmSettings
    {
        
        /// <summary>
        /// Because this handler is async void, an exception that escaped it would be raised on the
        /// UI message loop rather than returned to a caller, so the whole body is wrapped in
        /// try/catch and failures are only logged.
        /// </summary>
        private async void BTNMoeins_Click(object sender, EventArgs e)
        {
            try
            {
                // A new selection dialog is built for each click, using the form's ContextGuid and
                // a true flag; its SelectedMoeinGuid is read only after it closes with OK.
                var form = new FRMKolMoein(ContextGuid, true);
                // Runs on this settings form before the modal dialog opens, so it happens even
                // when the user later cancels.
                this.CheckVisibility();
                // Shown modally with this form as owner; any result other than OK skips every
                // branch below and leaves all labels and fields as they were.
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Buttons are told apart by Name, and the first matching branch wins. A button
                    // wired to this handler but not listed here matches nothing and changes
                    // nothing. A sender that is not a Button makes the cast throw, and the catch
                    // below logs it.
                    if (((Button)sender).Name == BTNSellProductMoein.Name)
                    {
                        var lblSellProductMoein = LBLSellProductMoein;
                        // The await resumes on the WinForms UI context, so setting Text afterwards
                        // is on the UI thread. If the lookup finds no account, the
                        // null-conditional passes a null name to Text instead of throwing.
                        lblSellProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        // This only clears the local alias. The label stays on the form and keeps
                        // the text just set.
                        lblSellProductMoein = null;
                        // The Guid is stored after the label update and even when the lookup
                        // returned no account. If GetAsync throws, this line is skipped, so both
                        // the label and the field keep their previous values.
                        _sellProductMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNSellDiscountMoein.Name)
                    {
                        // Each branch repeats the same steps for its own label and field: look up
                        // the name, show it, then store the Guid. Here the sell discount slot is
                        // updated.
                        var lblSellDiscountMoein = LBLSellDiscountMoein;
                        lblSellDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblSellDiscountMoein = null;
                        _sellDiscountMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNSellTaxMoein.Name)
                    {
                        // Sell tax slot. It is kept separately from the general tax slot set by
                        // btnTaxMoeinSearch further down.
                        var lblSellTaxMoein = LBLSellTaxMoein;
                        lblSellTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblSellTaxMoein = null;
                        _sellTaxMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNSellAvarezMoein.Name)
                    {
                        // Sell Avarez slot. It is distinct from the general Avarez slot set by
                        // btnAvarezMoeinSearch below.
                        var lblSellAvarezMoein = LBLSellAvarezMoein;
                        lblSellAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblSellAvarezMoein = null;
                        _sellAvarezMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyProductMoein.Name)
                    {
                        // The buy group starts here. Besides the product, discount, tax and Avarez
                        // slots that the sell group also has, it adds a Haml slot.
                        var lblBuyProductMoein = LBLBuyProductMoein;
                        lblBuyProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBuyProductMoein = null;
                        _buyProductMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyDiscountMoein.Name)
                    {
                        var lblBuyDiscountMoein = LBLBuyDiscountMoein;
                        lblBuyDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBuyDiscountMoein = null;
                        _buyDiscountMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyTaxMoein.Name)
                    {
                        var lblBuyTaxMoein = LBLBuyTaxMoein;
                        lblBuyTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBuyTaxMoein = null;
                        _buyTaxMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyAvarezMoein.Name)
                    {
                        var lblBuyAvarezMoein = LBLBuyAvarezMoein;
                        lblBuyAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBuyAvarezMoein = null;
                        _buyAvarezMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBuyHamlMoein.Name)
                    {
                        // Haml slot for buys. Only the buy and back-buy groups have one; the sell
                        // groups do not.
                        var lblBuyHamlMoein = LBLBuyHamlMoein;
                        lblBuyHamlMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBuyHamlMoein = null;
                        _buyHamlMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellProductMoein.Name)
                    {
                        // The back-sell group mirrors the four sell slots, each with its own label
                        // and field.
                        var lblBackSellProductMoein = LBLBackSellProductMoein;
                        lblBackSellProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBackSellProductMoein = null;
                        _backSellProductMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellDiscountMoein.Name)
                    {
                        var lblBackSellDiscountMoein = LBLBackSellDiscountMoein;
                        lblBackSellDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBackSellDiscountMoein = null;
                        _backSellDiscountMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellTaxMoein.Name)
                    {
                        var lblBackSellTaxMoein = LBLBackSellTaxMoein;
                        lblBackSellTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBackSellTaxMoein = null;
                        _backSellTaxMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackSellAvarezMoein.Name)
                    {
                        var lblBackSellAvarezMoein = LBLBackSellAvarezMoein;
                        lblBackSellAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBackSellAvarezMoein = null;
                        _backSellAvarezMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyProductMoein.Name)
                    {
                        // The back-buy group mirrors the five buy slots, including Haml.
                        var lblBackBuyProductMoein = LBLBackBuyProductMoein;
                        lblBackBuyProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBackBuyProductMoein = null;
                        _backBuyProductMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyDiscountMoein.Name)
                    {
                        var lblBackBuyDiscountMoein = LBLBackBuyDiscountMoein;
                        lblBackBuyDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBackBuyDiscountMoein = null;
                        _backBuyDiscountMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyTaxMoein.Name)
                    {
                        var lblBackBuyTaxMoein = LBLBackBuyTaxMoein;
                        lblBackBuyTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBackBuyTaxMoein = null;
                        _backBuyTaxMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyAvarezMoein.Name)
                    {
                        var lblBackBuyAvarezMoein = LBLBackBuyAvarezMoein;
                        lblBackBuyAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBackBuyAvarezMoein = null;
                        _backBuyAvarezMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNBackBuyHamlMoein.Name)
                    {
                        var lblBackBuyHamlMoein = LBLBackBuyHamlMoein;
                        lblBackBuyHamlMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblBackBuyHamlMoein = null;
                        _backBuyHamlMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == BTNCheckMReceptionMoein.Name)
                    {
                        // The button name here is BTNCheckMReceptionMoein while the label is
                        // LBLCheckReceptionMoein, so matching relies on that exact button name.
                        // The field written is _CheckReceptionMoein.
                        var lblCheckReceptionMoein = LBLCheckReceptionMoein;
                        lblCheckReceptionMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblCheckReceptionMoein = null;
                        _CheckReceptionMoein = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnTaxMoeinSearch.Name)
                    {
                        // The local has the same name as the form's label field, so the this.
                        // qualifier is needed to read the field. The same pattern is used in each
                        // branch below.
                        var lblTaxMoeinName = this.lblTaxMoeinName;
                        lblTaxMoeinName.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblTaxMoeinName = null;
                        _TaxMoeinGuid = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnAvarezMoeinSearch.Name)
                    {
                        // General Avarez slot, written to _AvarezMoeinGuid rather than to one of
                        // the per-document Avarez fields above.
                        var lblAvarezMoeinName = this.lblAvarezMoeinName;
                        lblAvarezMoeinName.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblAvarezMoeinName = null;
                        _AvarezMoeinGuid = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnKasrKarmozdMoein.Name)
                    {
                        // Kasr Karmozd slot, written to _kasrKarmozdMoeinGuid.
                        var lblKasrKarmozdMoein = this.lblKasrKarmozdMoein;
                        lblKasrKarmozdMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblKasrKarmozdMoein = null;
                        _kasrKarmozdMoeinGuid = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnVarizSoodMoein.Name)
                    {
                        // Variz Sood slot, written to _varizSoodMoeinGuid.
                        var lblVarizSoodMoein = this.lblVarizSoodMoein;
                        lblVarizSoodMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblVarizSoodMoein = null;
                        _varizSoodMoeinGuid = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnTolidExportMoein.Name)
                    {
                        // Tolid export slot, written to _tolidExportMoeinGuid.
                        var lblTolidExportMoein = this.lblTolidExportMoein;
                        lblTolidExportMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblTolidExportMoein = null;
                        _tolidExportMoeinGuid = form.SelectedMoeinGuid;
                    }
                    else if (((Button)sender).Name == btnTolidMavadMoein.Name)
                    {
                        // Last branch, the Tolid Mavad slot. Any other button name falls out of
                        // the chain with no update.
                        var lblTolidMavadMoein = this.lblTolidMavadMoein;
                        lblTolidMavadMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, form.SelectedMoeinGuid))?.Name;
                        lblTolidMavadMoein = null;
                        _tolidMavadMoeinGuid = form.SelectedMoeinGuid;
                    }
                }
            }
            catch (Exception exception)
            {
                // Logged with an empty message template and no user-facing message. Any failure
                // from the dialog, the cast or the lookup ends the click silently, apart from the
                // log entry.
                Serilog.Log.Error(exception, "");
            }
        }
    }
}
