/*
 * Updates the cheque form when the user enters a cell of the DGCheckM grid. Once the form is fully
 * loaded, it fetches the selected cheque, shows or hides the visitor label from the cheque's
 * visitor tafsil record, and rebuilds the context menu and toolbar for that cheque's status. Menu
 * visibility is first reset to a common baseline, then the status switch turns on the actions
 * valid for that state, and the toolbar buttons are derived last from the resulting menu items, so
 * these steps must keep their order. Several items appear only when the cached source for
 * ContextGuid is ENSource.Accounting.
 */
using System;
using System.Windows.Forms;
using EntityCache;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI;
using Utilities = PacketParser.Utilities;
namespace AccountingUi.Check.Check;

partial class FRMCheck
{
    private async void DGCheckM_CellEnter(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            // Cell-enter events raised before _fullFormLoad is set return at once without touching
            // any control.
            if (!_fullFormLoad)
            {
                return;
            }
            var source = ClsCache.GetCache(ContextGuid).Source;

            // Get selected check asynchronously
            var check = await GetSelectedVCheckMAsync();
            // With no selected cheque the handler returns early, so the label, menus and toolbar
            // keep the state of the previously entered row.
            if (check is null)
            {
                return;
            }

            /////////////////جزئیات تحویل گیرنده//////////////////////////

            if ((check.VisitorGuid ?? Guid.Empty) != Guid.Empty)
            {
                // استفاده از متد Async به جای All
                var visitor = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(
                    ContextGuid, system, check.VisitorGuid ?? Guid.Empty);

                // Reached only when VisitorGuid is neither null nor Guid.Empty; if the lookup
                // finds no record, visitor?.Name is null and the label shows just the translated
                // prefix.
                LBLVisitorName.Visible = true;
                LBLVisitorName.Text = Utilities.GetTranslate(" تحویل گیرنده : " + visitor?.Name);
            }
            else
            {
                LBLVisitorName.Text = "";
                LBLVisitorName.Visible = false;
            }

            ///////////////فعال سازی منو ها//////////////////////

            CMCheckM.Enabled = true;
            CMCheckSH.Enabled = false;
            sp4.Visible = true;

            // Hides every menu item and separator in CMA, so that only what the status switch
            // below turns back on ends up shown; other item types are left untouched.
            foreach (var o in CMA.Items)
            {
                if (o is ToolStripMenuItem i5)
                {
                    i5.Visible = false;
                }
                else
                {
                    if (o is ToolStripSeparator iX1)
                    {
                        iX1.Visible = false;
                    }
                }
            }

            // Only ToolStripMenuItem entries of CMCheckM's drop-down are disabled; any other kinds
            // of items keep their enabled state.
            foreach (var bt in CMCheckM.DropDownItems)
            {
                if (bt is ToolStripMenuItem item5)
                {
                    item5.Enabled = false;
                }
            }

            CMAAddNewAvale2re.Visible = true;
            CMAAddNewCheck.Visible = true;
            // These Accounting-only items, along with the operation and Excel import items below,
            // are hidden for any other source.
            mnuAddNewChequeM_Entezami.Visible = source == ENSource.Accounting;
            mnuAddNewChequeM_Entezami_A2re.Visible = source == ENSource.Accounting;
            mnuEditChequeM_Entezami.Visible = source == ENSource.Accounting;
            CMA_CheckM_GroupSelection.Visible = true;
            CM_CheckM_DESelectAll.Visible = true;
            CM_CheckM_SelectAll.Visible = true;
            CM_CheckM_SelectInvert.Visible = true;
            mnuChequeMOeration.Visible = source == ENSource.Accounting;
            // mnuChangeSandouq starts hidden here and is shown again only for a Day cheque under
            // the Accounting source.
            mnuChangeSandouq.Visible = false;
            mnuImportChequeMFromExcel.Visible = source == ENSource.Accounting;
            SP3.Visible = true;
            SP2.Visible = true;
            sp4.Visible = true;


            if (DGCheckM.RowCount > 0 && check != null)
            {
                // Each status turns on its own set of actions on top of the reset baseline; for
                // example, a Cancelled cheque shows only CMAConvertBatel2Mojood and CMSabeghe.
                switch (check.Status)
                {
                    case ENUMCheck.Day:
                        CMACheck.Visible = true;
                        CMAPreviewReception.Visible = true;
                        CMAPardazandeInfo.Visible = true;
                        CMAKharjKardan.Visible = true;
                        CMAVagozar.Visible = true;
                        CMABargasht.Visible = true;
                        CMANaghd.Visible = true;
                        CMABatel.Visible = true;
                        CMAPayamak_Send.Visible = true;

                        CMSabeghe.Visible = true;
                        CMACheckVisitor_ElamTahvil.Visible = true;
                        mnuChangeSandouq.Visible = source == ENSource.Accounting;
                        break;

                    case ENUMCheck.Passed:
                        CMACheck.Visible = true;
                        CMAPreviewReception.Visible = true;
                        CMAPardazandeInfo.Visible = true;
                        CMAConvertBargashty2Ghabl.Visible = true;
                        CMAOdatBargashti.Visible = true;

                        CMSabeghe.Visible = true;
                        break;

                    case ENUMCheck.Released:
                        CMACheck.Visible = true;
                        CMAPreviewReception.Visible = true;
                        CMAPreviewPardakht.Visible = true;
                        CMAPardazandeInfo.Visible = true;
                        CMAGirandeInfo.Visible = true;
                        CMAPayamak_Send.Visible = true;

                        CMSabeghe.Visible = true;
                        CMABargasht.Visible = true;
                        if (source == ENSource.Accounting)
                            CMAOdatKharjShode.Visible = true;
                        else
                            CMAOdatKharjShode.Visible = false;
                        break;

                    case ENUMCheck.Mature:
                        CMACheck.Visible = true;
                        CMAPreviewReception.Visible = true;
                        CMAPardazandeInfo.Visible = true;
                        CMABargasht.Visible = true;
                        CMAVosool.Visible = true;
                        CMAConvertVagozar2Mojood.Visible = true;
                        CMAPayamak_Send.Visible = true;

                        CMSabeghe.Visible = true;
                        break;

                    case ENUMCheck.NonMature:
                        CMACheck.Visible = true;
                        CMAPreviewReception.Visible = true;
                        CMAPardazandeInfo.Visible = true;
                        CMAConvertNaghd2Mojood.Visible = true;

                        CMSabeghe.Visible = true;
                        break;

                    case ENUMCheck.Cancelled:
                        CMAConvertBatel2Mojood.Visible = true;

                        CMSabeghe.Visible = true;
                        break;

                    case ENUMCheck.WaitForCash:
                        CMACheck.Visible = true;
                        CMAPreviewReception.Visible = true;
                        CMAPardazandeInfo.Visible = true;
                        CMAConvertVosol2Vagozar.Visible = true;

                        CMSabeghe.Visible = true;
                        break;
                    case ENUMCheck.EntezamiChequeM:
                        mnuOdatEntezami.Visible = true;
                        break;
                    case ENUMCheck.DoneChequeM:
                        mnuOdatToMojodEntezami.Visible = true;
                        break;
                    default:
                        // An unlisted status throws, and the catch below logs it. The toolbar
                        // buttons and RefreshSelectionListMAsync are then skipped for that row,
                        // while the menus stay in their reset state.
                        throw new ArgumentOutOfRangeException();
                }

                //////////ToolStrips//////////////////
                BTNVagozar.Visible = CMAVagozar.Available;
                // Available is used rather than Visible because a ToolStripItem's Visible getter
                // is false while its owning menu is not on screen, whereas Available reports the
                // item's own setting. Each button mirrors whether its menu item is both enabled
                // and set to show.
                BTNBargasht.Visible = CMABargasht.Enabled && CMABargasht.Available;
                BTNNaghd.Visible = CMANaghd.Enabled && CMANaghd.Available;
                BTNBatel.Visible = CMABatel.Enabled && CMABatel.Available;
                BTNVosool.Visible = CMAVosool.Enabled && CMAVosool.Available;
                BTNOdatBargashti.Visible = CMAOdatBargashti.Enabled && CMAOdatBargashti.Available;
                BTNOdatKharjShode.Visible = CMAOdatKharjShode.Enabled && CMAOdatKharjShode.Available;
                BTNBargasht2Ghabl.Visible = CMAConvertBargashty2Ghabl.Enabled && CMAConvertBargashty2Ghabl.Available;
                BTNVagozar2Mojood.Visible = CMAConvertVagozar2Mojood.Enabled && CMAConvertVagozar2Mojood.Available;
                BTNNaghd2Mojood.Visible = CMAConvertNaghd2Mojood.Enabled && CMAConvertNaghd2Mojood.Available;
                BTNBatel2Mojood.Visible = CMAConvertBatel2Mojood.Enabled && CMAConvertBatel2Mojood.Available;
                BTNVosool2Vagozar.Visible = CMAConvertVosol2Vagozar.Enabled && CMAConvertVosol2Vagozar.Available;
                btnOdatEntezami.Visible = mnuOdatEntezami.Available;
                btnOdatToMojodEntezami.Visible = mnuOdatToMojodEntezami.Available;
            }


            // Runs after the menus are set, and only when no step above has thrown.
            await RefreshSelectionListMAsync();

            check = null;
        }
        catch (Exception exception)
        {
            // In an async void handler, an exception not caught here would be raised on the UI
            // thread; here it is logged with an empty message instead.
            Serilog.Log.Error(exception,"");
        }
    }
}
