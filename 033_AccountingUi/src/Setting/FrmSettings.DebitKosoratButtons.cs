/*
 * Three click handlers on the settings form each open a picker dialog modally, keep the chosen
 * record's Guid in a form field, and then load that record to show its name and code in labels.
 * The debit moein handler fills the moein code label. The debit tafsil handler reads that label to
 * limit its picker to that moein. Failures are logged through Serilog, not shown to the user.
 */
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Windows.Forms;

namespace AccountingUi.Setting
{
    public partial class FrmSettings : FormCustom.AccountingBaseForm
    {
        private async void BTNDebitKosoratMoein_Click(object? sender, EventArgs e)
        {
            try
            {
                // The true argument is passed to the moein picker along with the context;
                // cancelling leaves the stored Guid and labels as they were.
                var frm = new FRMKolMoein(ContextGuid, true);

                FormCustom.Utilities.CheckVisibility(this);

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _kosoratDebitMoeinGuid = frm.SelectedMoeinGuid;

                    var moein = await MoeinBusiness.GetAsync(ContextGuid, _kosoratDebitMoeinGuid);

                    // A null lookup result blanks both labels through the null-conditional
                    // operator.
                    LBLDebitKosoratMoein.Text = moein?.Name;
                    LBLDebitKosorat_CodeMoein.Text = moein?.Code.ToString();
                }

                frm.Dispose();
            }
            catch (Exception exception)
            {
                // These are async void handlers, so catching here keeps an exception from escaping
                // onto the UI thread.
                Serilog.Log.Error(exception, "");
            }
        }
        private async void BTNDebitKosorat_Click(object? sender, EventArgs e)
        {
            try
            {
                FRMTafsil_Main Frm;
                // An empty code label means no debit moein has been picked yet, so the tafsil
                // picker opens without a moein filter.
                if (LBLDebitKosorat_CodeMoein.Text == "")
                    Frm = new FRMTafsil_Main(ContextGuid, Access);
                else
                {
                    var moein = await MoeinBusiness.GetAsync(ContextGuid, LBLDebitKosorat_CodeMoein.Text.ParseToLong(), CancellationToken.None, "");
                    // A code that matches no moein passes Guid.Empty to the picker.
                    var guid = moein?.Guid ?? Guid.Empty;

                    Frm = new FRMTafsil_Main(ContextGuid, Access, "", guid);
                }

                FormCustom.Utilities.CheckVisibility(this);
                if (Frm.ShowDialog(this) == DialogResult.OK)
                {
                    _kosoratDebitTafsilGuid = Frm.SelectedGuid;

                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _kosoratDebitTafsilGuid);
                    LBLDebitKosoratTafsil.Text = tafsil?.Name;
                    LBLDebitKosorat_CodeTafsil.Text = tafsil?.Code.ToString();
                }

                Frm.Dispose();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        private async void BTNKeraye_Foroshgahi_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMTafsil_Main(ContextGuid, Access);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _KerayeTafsilGuid = frm.SelectedGuid;

                    // Both labels come from separate lookups of the same Guid; a null result
                    // leaves a label empty.
                    LBLCodeKeraye_Foroshgahi.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _KerayeTafsilGuid))?.Code.ToString();
                    LBLNameKeraye_Foroshgahi.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _KerayeTafsilGuid))?.Name;
                }

                frm.Dispose();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
    }
}
