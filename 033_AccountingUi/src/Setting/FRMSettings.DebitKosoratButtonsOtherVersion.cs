/*
 * Three settings-form button handlers each open a picker dialog modally; on OK they store the
 * chosen account's Guid in a form field and show its name and code in a pair of labels. The
 * deductions tafsil picker receives the moein whose code is currently shown, so picking the moein
 * first changes how that dialog opens. Exceptions are logged and the labels are left as they were.
 */
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;
using System;
using System.Windows.Forms;

namespace AccountingUi.Setting;

public partial class FRMSettings : CacheBaseForm
{
    private async void BTNDebitKosoratMoein_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FRMKolMoein(ContextGuid, true, "", false, null, null);
            FormCustom.Utilities.CheckVisibility(this);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // The Guid is kept even if the lookup below returns null, in which case both
                // labels get null text.
                _kosoratDebitMoeinGuid = frm.SelectedMoeinGuid;
                var moein = await MoeinBusiness.GetAsync(ContextGuid, _kosoratDebitMoeinGuid, "");
                LBLDebitKosoratMoein.Text = moein?.Name;
                // BTNDebitKosorat_Click reads this code label back to find the moein again.
                LBLDebitKosorat_CodeMoein.Text = moein?.Code.ToString();
            }
            frm.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void BTNDebitKosorat_Click(object sender, EventArgs e)
    {
        try
        {
            FRMTafsil_Main frm;
            // An empty code label means no moein has been picked yet, so the dialog gets a null
            // moein.
            if (LBLDebitKosorat_CodeMoein.Text == "")
            {
                frm = new FRMTafsil_Main(ContextGuid, Access, "", null, EnMoeinTafsilRelationLevel.Level1);
            }
            else
            {
                // Text that fails to parse falls back to 0 and is looked up as code 0.
                var moein = await MoeinBusiness.GetAsync(ContextGuid, PacketParser.Utilities.ParseToLong(LBLDebitKosorat_CodeMoein.Text, 0L), "");
                // A moein not found becomes Guid.Empty rather than null, so the dialog still
                // receives a value.
                Guid moeinGuid = moein?.Guid ?? Guid.Empty;
                frm = new FRMTafsil_Main(ContextGuid, Access, "", moeinGuid, EnMoeinTafsilRelationLevel.Level1);
            }

            FormCustom.Utilities.CheckVisibility(this);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                _kosoratDebitTafsilGuid = frm.SelectedGuid;
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _kosoratDebitTafsilGuid, "");
                LBLDebitKosoratTafsil.Text = tafsil?.Name;
                LBLDebitKosorat_CodeTafsil.Text = tafsil?.Code.ToString();
            }
            frm.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void BTNKeraye_Foroshgahi_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FRMTafsil_Main(ContextGuid, Access, "", null, EnMoeinTafsilRelationLevel.Level1);
            FormCustom.Utilities.CheckVisibility(this);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Unlike the deductions picker, this one never receives a moein.
                _KerayeTafsilGuid = frm.SelectedGuid;
                LBLCodeKeraye_Foroshgahi.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _KerayeTafsilGuid, ""))?.Code.ToString();
                LBLNameKeraye_Foroshgahi.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _KerayeTafsilGuid, ""))?.Name;
            }
            frm.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
