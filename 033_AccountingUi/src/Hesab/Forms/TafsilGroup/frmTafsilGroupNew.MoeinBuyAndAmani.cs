/*
 * Five click handlers on this partial form share one flow for choosing a Moein. Each builds an
 * FRMKolMoein dialog from the form's ContextGuid, passing true and the form's lstMoeinguid, then
 * calls CheckVisibility with its own handler name. If the dialog returns OK, the handler writes
 * the chosen guid into one field of _currentObject. It then looks that guid up through
 * MoeinBusiness.GetAsync to show the Name in the matching textbox. Exceptions are logged through
 * Serilog and not rethrown.
 */
using System;
using EntityCache.Business.Accounting;
using FormCustom;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew : AccountingBaseForm
    {
        /// <summary>
        /// The guid is stored before the lookup runs, so a failing GetAsync leaves _currentObject
        /// updated while TXTMoein_BBuy keeps its previous text.
        /// </summary>
        private async void BTNMoein_BBuy_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(this.ContextGuid, true, lstMoeinguid: this.lstMoeinguid);
                this.CheckVisibility("BTNMoein_BBuy_OnClick");
                // Any result other than OK leaves both the field and the textbox unchanged.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBackBuyGuid = frm.SelectedMoeinGuid;
                    // If GetAsync returns null, the null-conditional sets Text to null, which a
                    // WinForms TextBox displays as empty.
                    this.TXTMoein_BBuy.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackBuyGuid))?.Name;
                }
            }
            catch (Exception ex)
            {
                // The handler is async void, so this catch is the only thing that stops an
                // exception from reaching the UI thread.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as the BBuy handler, targeting MoeinBackSellGuid and TXTMoein_BSell.
        /// </summary>
        private async void BTNMoein_BSell_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(this.ContextGuid, true, lstMoeinguid: this.lstMoeinguid);
                this.CheckVisibility("BTNMoein_BSell_OnClick");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBackSellGuid = frm.SelectedMoeinGuid;
                    this.TXTMoein_BSell.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackSellGuid))?.Name;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow, targeting MoeinBuyGuid and TXTMoein_Buy.
        /// </summary>
        private async void BTNMoein_Buy_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(this.ContextGuid, true, lstMoeinguid: this.lstMoeinguid);
                this.CheckVisibility("BTNMoein_Buy_OnClick");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBuyGuid = frm.SelectedMoeinGuid;
                    this.TXTMoein_Buy.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBuyGuid))?.Name;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow, targeting MoeinAmaniDigaranNazdMaGuid and its textbox.
        /// </summary>
        private async void BTNMoein_AmaniDigaranNazdMa_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(this.ContextGuid, true, lstMoeinguid: this.lstMoeinguid);
                this.CheckVisibility("BTNMoein_AmaniDigaranNazdMa_OnClick");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinAmaniDigaranNazdMaGuid = frm.SelectedMoeinGuid;
                    this.TXTMoein_AmaniDigaranNazdMa.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniDigaranNazdMaGuid))?.Name;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow, targeting MoeinAmaniMaNazdDigaranGuid and TXTMoein_AmaniMaNazdDigaran.
        /// </summary>
        private async void BTNMoein_AmaniMaNazdDigaran_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(this.ContextGuid, true, lstMoeinguid: this.lstMoeinguid);
                this.CheckVisibility("BTNMoein_AmaniMaNazdDigaran_OnClick");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinAmaniMaNazdDigaranGuid = frm.SelectedMoeinGuid;
                    this.TXTMoein_AmaniMaNazdDigaran.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniMaNazdDigaranGuid))?.Name;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
