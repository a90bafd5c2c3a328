/*
 * Event handlers for the Moein pick buttons of the tafsil group form. Each handler opens the
 * FRMKolMoein picker modally and, on OK, stores the chosen guid on _currentObject. It then awaits
 * MoeinBusiness.GetAsync and shows the returned Name in the matching text box. BTNMoein sets the
 * main Moein and also copies its choice into every one of the eight other Moein fields whose text
 * box is still empty, so it acts as a default. Each single-field handler overwrites only its own
 * field, and every handler logs exceptions instead of letting them leave the async void method.
 */
using System;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew : AccountingBaseForm
    {

        private async void BTNMoein_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Every handler builds the picker with the same arguments, including lstMoeinguid,
                // so all fields draw from the same candidate list.
                FRMKolMoein frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                Utilities.CheckVisibility(this);
                // Only an OK result changes anything; on cancel, both _currentObject and the text
                // boxes keep their previous values.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The main Moein goes through SetMoeinGuid and is read back through
                    // GetMoeinGuidAsync, so the name shown is for whatever that getter returns.
                    // The dialog's value is not used directly here. A null lookup result sets Text
                    // to null, which a WinForms TextBox shows as an empty string.
                    _currentObject.SetMoeinGuid(frm.SelectedMoeinGuid);
                    TXTMoein.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                        .GetAsync(ContextGuid, await _currentObject.GetMoeinGuidAsync()))?.Name;

                    // The fill-if-empty test looks at the text box, not the stored guid. For
                    // example, picking A first fills all eight empty boxes with A. Picking B later
                    // changes the main Moein only, because those boxes now show A's name. A box
                    // whose name lookup came back null stays empty and is filled again on the next
                    // pick.
                    if (TXTMoein_Sell.Text == "")
                    {
                        _currentObject.MoeinSellGuid = frm.SelectedMoeinGuid;
                        TXTMoein_Sell.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                            .GetAsync(ContextGuid, _currentObject.MoeinSellGuid))?.Name;
                    }

                    if (TXTMoein_Buy.Text == "")
                    {
                        _currentObject.MoeinBuyGuid = frm.SelectedMoeinGuid;
                        TXTMoein_Buy.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                            .GetAsync(ContextGuid, _currentObject.MoeinBuyGuid))?.Name;
                    }

                    if (TXTMoein_BSell.Text == "")
                    {
                        _currentObject.MoeinBackSellGuid = frm.SelectedMoeinGuid;
                        TXTMoein_BSell.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                            .GetAsync(ContextGuid, _currentObject.MoeinBackSellGuid))?.Name;
                    }

                    if (TXTMoein_BBuy.Text == "")
                    {
                        _currentObject.MoeinBackBuyGuid = frm.SelectedMoeinGuid;
                        TXTMoein_BBuy.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                            .GetAsync(ContextGuid, _currentObject.MoeinBackBuyGuid))?.Name;
                    }

                    // Reception and Pardakht receive the same default, in the same way as the sale
                    // and purchase fields above.
                    if (TXTMoein_Reception.Text == "")
                    {
                        _currentObject.MoeinReceptionGuid = frm.SelectedMoeinGuid;
                        TXTMoein_Reception.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                            .GetAsync(ContextGuid, _currentObject.MoeinReceptionGuid))?.Name;
                    }

                    if (TXTMoein_Pardakht.Text == "")
                    {
                        _currentObject.MoeinPardakhtGuid = frm.SelectedMoeinGuid;
                        TXTMoein_Pardakht.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                            .GetAsync(ContextGuid, _currentObject.MoeinPardakhtGuid))?.Name;
                    }

                    // Both Amani fields follow the same rule, and each is checked separately.
                    if (TXTMoein_AmaniMaNazdDigaran.Text == "")
                    {
                        _currentObject.MoeinAmaniMaNazdDigaranGuid = frm.SelectedMoeinGuid;
                        TXTMoein_AmaniMaNazdDigaran.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                            .GetAsync(ContextGuid, _currentObject.MoeinAmaniMaNazdDigaranGuid))?.Name;
                    }

                    if (TXTMoein_AmaniDigaranNazdMa.Text == "")
                    {
                        _currentObject.MoeinAmaniDigaranNazdMaGuid = frm.SelectedMoeinGuid;
                        TXTMoein_AmaniDigaranNazdMa.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                            .GetAsync(ContextGuid, _currentObject.MoeinAmaniDigaranNazdMaGuid))?.Name;
                    }
                }
            }

            catch (Exception ex)
            {
                // Failures from the dialog, the setters or the lookups are logged with an empty
                // message and swallowed. Any fields assigned before the failure keep their new
                // values.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Unlike BTNMoein, this handler replaces the Pardakht Moein even when its box already
        /// shows a name.
        /// </summary>
        private async void BTNMoein_Pardakht_OnClick(object sender, EventArgs e)
        {
            try
            {
                FRMKolMoein
                    frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The guid is stored before the await, so if GetAsync throws, the new guid
                    // stays on the object while the box still shows the old name.
                    _currentObject.MoeinPardakhtGuid = frm.SelectedMoeinGuid;
                    TXTMoein_Pardakht.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                        .GetAsync(ContextGuid, _currentObject.MoeinPardakhtGuid))?.Name;
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reception-only picker, with the same overwrite behaviour as the Pardakht handler.
        /// </summary>
        private async void BTNMoein_Reception_OnClick(object sender, EventArgs e)
        {
            try
            {
                FRMKolMoein
                    frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinReceptionGuid = frm.SelectedMoeinGuid;
                    TXTMoein_Reception.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                        .GetAsync(ContextGuid, _currentObject.MoeinReceptionGuid))?.Name;
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sell-only picker, which lets the user replace a default copied in by BTNMoein.
        /// </summary>
        private async void BTNMoein_Sell_OnClick(object sender, EventArgs e)
        {
            try
            {
                FRMKolMoein frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinSellGuid = frm.SelectedMoeinGuid;
                    TXTMoein_Sell.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                        .GetAsync(ContextGuid, _currentObject.MoeinSellGuid))?.Name;
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This writes MoeinBazaryabBackSell1, which BTNMoein never fills, so it can only be set
        /// here.
        /// </summary>
        private async void btnMoein_VisitorBSell1_OnClick(object sender, EventArgs e)
        {
            try
            {
                FRMKolMoein
                    frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBazaryabBackSell1 = frm.SelectedMoeinGuid;
                    txtMoein_VisitorBSell1.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                        .GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell1))?.Name;
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This is the second Bazaryab back-sell field, handled in the same way as the first but
        /// stored in MoeinBazaryabBackSell2.
        /// </summary>
        private async void btnMoein_VisitorBSell2_OnClick(object sender, EventArgs e)
        {
            try
            {
                FRMKolMoein
                    frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBazaryabBackSell2 = frm.SelectedMoeinGuid;
                    txtMoein_VisitorBSell2.Text = (await EntityCache.Business.Accounting.MoeinBusiness
                        .GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell2))?.Name;
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
