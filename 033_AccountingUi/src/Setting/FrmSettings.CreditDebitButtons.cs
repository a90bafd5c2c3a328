/*
 * Click handlers of the settings form that let the user pick customers, Moein accounts and Tafsil
 * accounts through modal dialogs, and record each pick in private fields and in labels or grid
 * cells. Each Moein button stores the chosen Moein Guid in a field and writes its name and code
 * into a label pair. The matching Tafsil button later reads that code label back, looks the Moein
 * up by code and passes its Guid to the Tafsil dialog, so picking a Moein first changes what that
 * dialog is given. Every handler catches and logs its own exceptions, because async void handlers
 * have no caller to receive them.
 */
#pragma warning disable

using AccountingDal.Access.Interfaces;
using AccountingUi.Customers.Customers;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using JALLEDEX;
using Microsoft.VisualBasic;
using PacketParser.Entities;
using PrintV6;
using Serilog;
using Serilog.Events;
using Softgroup.NetCalculator;
using Stimulsoft.Base;
using Stimulsoft.Report;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AccountingUi.Setting
{
    public partial class FrmSettings : FormCustom.AccountingBaseForm
	{
		private async void BTNAddMotafaregheCustomer_Click(object sender, EventArgs e)
        {
            try
            {
                DGCustomerMotafareghe.Focus();
                // Opens the customer dialog; on OK a new row is appended, the selected Guid goes
                // into its ID cell at once, and the name follows after an async lookup.
                var frm = new FrmCustomerMainNew(ContextGuid, Access, true);
                this.CheckVisibility("BTNAddMotafaregheCustomer_Click");
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                DGCustomerMotafareghe.Rows.Add();
                DGCustomerMotafareghe[DGMotafaregheID.Index, DGCustomerMotafareghe.Rows.Count - 1].Value = frm.SelectedGuid;
                var customer = await CusCompactBusiness.GetAsync(ContextGuid, system, frm.SelectedGuid);

                // Rows.Count - 1 is evaluated again after the await, so the name lands in
                // whichever row is last at that moment; a null customer leaves the cell null.
                DGCustomerMotafareghe[DGMotafaregheName.Index, DGCustomerMotafareghe.Rows.Count - 1].Value = customer?.FullName;
            }
            catch (Exception exception)
            {
                // The message is empty and the exception object carries the detail; the form stays
                // open and the row added so far is kept.
                Log.Error(exception, "");
            }
        }

        private async void BTNCreditEzafat_Click(object sender, EventArgs e)
        {
            try
            {

                Form frm;
                // An empty Moein label means no Moein was picked, so the Tafsil dialog opens
                // without a Moein Guid; otherwise the Moein is found by the numeric code shown
                // beside it.
                if (LBLCreditEzafatMoein.Text == "")
                    frm = new FRMTafsil_Main(ContextGuid, Access, "",
                        tafsilRelationLevel: EnMoeinTafsilRelationLevel.One);
                else
                {
                    // A code label that fails to parse yields 0 here; if no Moein comes back,
                    // Guid.Empty is what the dialog receives.
                    var moein = await MoeinBusiness.GetAsync(ContextGuid,
                        PacketParser.Utilities.ParseToLong(LBLCreditEzafat_CodeMoein.Text, 0L), "");
                    var gtafsil = moein?.Guid ?? Guid.Empty;
                    frm = new FRMTafsil_Main(ContextGuid, Access, "",
                        gtafsil, tafsilRelationLevel: EnMoeinTafsilRelationLevel.One);
                }
                this.CheckVisibility("BTNCreditEzafat_Click");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The cast holds because both branches build FRMTafsil_Main. The Guid is kept
                    // in the field even if the lookup below returns null, in which case both
                    // labels are set to null.
                    _ezafatCreditTafsilGuid = ((FRMTafsil_Main)frm).SelectedGuid;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting,
                        _ezafatCreditTafsilGuid, "");
                    LBLCreditEzafatTafsil.Text = tafsil?.Name;
                    LBLCreditEzafat_CodeTafsil.Text = tafsil?.Code.ToString();
                }
                // Runs whether or not the user confirmed, but an exception thrown earlier in the
                // try skips it.
                frm.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// Picks the Moein whose name and code labels BTNCreditEzafat_Click reads to decide how to
        /// open its Tafsil dialog.
        /// </summary>
        private async void BTNCreditEzafatMoein_Click(object sender, EventArgs e)
        {
            try
            {

                var frm = new FRMKolMoein(ContextGuid, true);
                this.CheckVisibility("BTNCreditEzafatMoein_Click");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The field takes the dialog's Guid before the lookup, so it stays set even
                    // when the lookup finds nothing and the labels become null.
                    _ezafatCreditMoeinGuid = frm.SelectedMoeinGuid;
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, _ezafatCreditMoeinGuid, "");
                    LBLCreditEzafatMoein.Text = moein?.Name;
                    LBLCreditEzafat_CodeMoein.Text = moein?.Code.ToString();
                }
                frm.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// Same flow as BTNCreditEzafat_Click, but reading the Kosorat credit Moein labels and
        /// storing into _kosoratCreditTafsilGuid.
        /// </summary>
        private async void BTNCreditKosorat_Click(object sender, EventArgs e)
        {
            try
            {

                Form frm;
                if (LBLCreditKosoratMoein.Text == "")
                    frm = new FRMTafsil_Main(ContextGuid, Access, "",
                        tafsilRelationLevel: EnMoeinTafsilRelationLevel.One);
                else
                {
                    // As in the Ezafat handler, a code of 0 or an unknown Moein leads to
                    // Guid.Empty being passed to the dialog.
                    var moein = await MoeinBusiness.GetAsync(ContextGuid,
                        PacketParser.Utilities.ParseToLong(LBLCreditKosorat_CodeMoein.Text, 0L), "");
                    var gtafsil = moein?.Guid ?? Guid.Empty;
                    frm = new FRMTafsil_Main(ContextGuid, Access, "",
                        gtafsil, tafsilRelationLevel: EnMoeinTafsilRelationLevel.One);
                }

                this.CheckVisibility("BTNCreditKosorat_Click");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _kosoratCreditTafsilGuid = ((FRMTafsil_Main)frm).SelectedGuid;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting,
                        _kosoratCreditTafsilGuid, "");
                    LBLCreditKosoratTafsil.Text = tafsil?.Name;
                    LBLCreditKosorat_CodeTafsil.Text = tafsil?.Code.ToString();
                }
                frm.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// Fills the Kosorat credit Moein field and labels that BTNCreditKosorat_Click depends on.
        /// </summary>
        private async void BTNCreditKosoratMoein_Click(object sender, EventArgs e)
        {
            try
            {

                var frm = new FRMKolMoein(ContextGuid, true);
                this.CheckVisibility("BTNCreditKosoratMoein_Click");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _kosoratCreditMoeinGuid = frm.SelectedMoeinGuid;
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, _kosoratCreditMoeinGuid, "");
                    LBLCreditKosoratMoein.Text = moein?.Name;
                    LBLCreditKosorat_CodeMoein.Text = moein?.Code.ToString();
                }
                frm.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// Same flow as BTNCreditEzafat_Click, on the Ezafat debit labels and
        /// _ezafatDebitTafsilGuid.
        /// </summary>
        private async void BTNDebitEzafat_Click(object sender, EventArgs e)
        {
            try
            {

                Form frm;
                if (LBLDebitEzafatMoein.Text == "")
                    frm = new FRMTafsil_Main(ContextGuid, Access, "",
                        tafsilRelationLevel: EnMoeinTafsilRelationLevel.One);
                else
                {
                    var moein = await MoeinBusiness.GetAsync(ContextGuid,
                        PacketParser.Utilities.ParseToLong(LBLDebitEzafat_CodeMoein.Text, 0L), "");
                    var gtafsil = moein?.Guid ?? Guid.Empty;
                    frm = new FRMTafsil_Main(ContextGuid, Access, "",
                        gtafsil, tafsilRelationLevel: EnMoeinTafsilRelationLevel.One);
                }

                // The handler name passed here matches this method, as in every other handler in
                // this group.
                this.CheckVisibility("BTNDebitEzafat_Click");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _ezafatDebitTafsilGuid = ((FRMTafsil_Main)frm).SelectedGuid;
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting,
                        _ezafatDebitTafsilGuid, "");
                    LBLDebitEzafatTafsil.Text = tafsil?.Name;
                    LBLDebitEzafat_CodeTafsil.Text = tafsil?.Code.ToString();
                }
                frm.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// Fills the Ezafat debit Moein field and labels that BTNDebitEzafat_Click reads before
        /// opening its Tafsil dialog.
        /// </summary>
        private async void BTNDebitEzafatMoein_Click(object sender, EventArgs e)
        {
            try
            {

                var frm = new FRMKolMoein(ContextGuid, true);
                this.CheckVisibility("BTNDebitEzafatMoein_Click");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _ezafatDebitMoeinGuid = frm.SelectedMoeinGuid;
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, _ezafatDebitMoeinGuid, "");
                    LBLDebitEzafatMoein.Text = moein?.Name;
                    LBLDebitEzafat_CodeMoein.Text = moein?.Code.ToString();
                }
                // Disposed after the labels are updated, so nothing from the dialog is read after
                // this point.
                frm.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
