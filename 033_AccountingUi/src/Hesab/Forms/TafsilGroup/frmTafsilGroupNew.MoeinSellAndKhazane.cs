/*
 * Event handlers for the account-picker buttons on the new-TafsilGroup form. Each handler opens
 * the FRMKolMoein dialog (limited by lstMoeinguid), stores the chosen guid on _currentObject, then
 * awaits MoeinBusiness.GetAsync to show that Moein's name in the matching text box. The main
 * BTNMoein handler also copies its choice into every related field whose text box is still empty.
 * If the dialog is not confirmed, nothing changes. Any exception is logged with Serilog and not
 * rethrown.
 */
using System;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom;

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew : AccountingBaseForm
    {
        /// <summary>
        /// Sets the main Moein and uses it as the default for the eight related fields (sell, buy,
        /// back sell, back buy, reception, pardakht and both amani fields), but only for those
        /// whose text box is empty, so choices the user already made are kept.
        /// </summary>
        private async void BTNMoein_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Every handler builds a fresh picker with the same ContextGuid and lstMoeinguid,
                // so each button offers the same set of Moeins.
                var frm = new FRMKolMoein(ContextGuid, lstMoeinguid: lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The main guid goes through SetMoeinGuid and is read back with
                    // GetMoeinGuidAsync, so the shown name comes from what _currentObject holds,
                    // not straight from the dialog.
                    _currentObject.SetMoeinGuid(frm.SelectedMoeinGuid);
                    TXTMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, await _currentObject.GetMoeinGuidAsync()))?.Name;
                    // Emptiness is judged by the text box, not by the stored guid. A field whose
                    // name lookup came back null shows no text, so a later main pick overwrites
                    // its guid too. Example: the user set Sell to X, then picks Y here; Sell keeps
                    // X while the empty Buy box gets Y.
                    if (TXTMoein_Sell.Text == "")
                    {
                        _currentObject.MoeinSellGuid = frm.SelectedMoeinGuid;
                        TXTMoein_Sell.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinSellGuid))?.Name;
                    }

                    if (TXTMoein_Buy.Text == "")
                    {
                        _currentObject.MoeinBuyGuid = frm.SelectedMoeinGuid;
                        TXTMoein_Buy.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBuyGuid))?.Name;

                    }

                    if (TXTMoein_BSell.Text == "")
                    {
                        _currentObject.MoeinBackSellGuid = frm.SelectedMoeinGuid;
                        TXTMoein_BSell.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackSellGuid))?.Name;
                    }

                    if (TXTMoein_BBuy.Text == "")
                    {
                        _currentObject.MoeinBackBuyGuid = frm.SelectedMoeinGuid;
                        TXTMoein_BBuy.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackBuyGuid))?.Name;
                    }

                    if (TXTMoein_Reception.Text == "")
                    {
                        _currentObject.MoeinReceptionGuid = frm.SelectedMoeinGuid;
                        TXTMoein_Reception.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinReceptionGuid))?.Name;
                    }

                    if (TXTMoein_Pardakht.Text == "")
                    {
                        _currentObject.MoeinPardakhtGuid = frm.SelectedMoeinGuid;
                        TXTMoein_Pardakht.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinPardakhtGuid))?.Name;
                    }

                    if (TXTMoein_AmaniMaNazdDigaran.Text == "")
                    {
                        _currentObject.MoeinAmaniMaNazdDigaranGuid = frm.SelectedMoeinGuid;
                        TXTMoein_AmaniMaNazdDigaran.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniMaNazdDigaranGuid))?.Name;

                    }

                    if (TXTMoein_AmaniDigaranNazdMa.Text == "")
                    {
                        _currentObject.MoeinAmaniDigaranNazdMaGuid = frm.SelectedMoeinGuid;
                        TXTMoein_AmaniDigaranNazdMa.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniDigaranNazdMaGuid))?.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                // Because the handlers are async void, this catch is the only place their failures
                // surface. A failure partway leaves the fields assigned before it in place.
                Serilog.Log.Error(ex, "");
            }


        }

        /// <summary>
        /// Sets only the reception Moein and always replaces its current value, unlike the
        /// fill-if-empty defaulting in BTNMoein_OnClick.
        /// </summary>
        private async void BTNMoein_Reception_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(ContextGuid, lstMoeinguid: lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinReceptionGuid = frm.SelectedMoeinGuid;
                    TXTMoein_Reception.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinReceptionGuid))?.Name;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }


        }

        /// <summary>
        /// Sets only the pardakht Moein, overwriting any value, including one that was copied in
        /// from the main pick.
        /// </summary>
        private async void BTNMoein_Pardakht_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(ContextGuid, lstMoeinguid: lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinPardakhtGuid = frm.SelectedMoeinGuid;
                    TXTMoein_Pardakht.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinPardakhtGuid))?.Name;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }


        }

        /// <summary>
        /// Sets only the sell Moein, overwriting any value. After this, a later main pick leaves
        /// the sell field alone, because its text box is no longer empty.
        /// </summary>
        private async void BTNMoein_Sell_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(ContextGuid, lstMoeinguid: lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinSellGuid = frm.SelectedMoeinGuid;
                    TXTMoein_Sell.Text = (await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinSellGuid))?.Name;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }


        }
    }
}
