/*
 * Lets the user pick an account for the current grid row. It first checks that a row exists, that
 * the row is a manual entry and that the current cashier's user may see accounts. It then opens
 * FRMKolMoein in select mode, stores the chosen guid on SelectedItem and raises OnMoeinSelected.
 * Finally it moves focus back into the grid.
 */
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Moein;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {

    
        private async void MenuItemKolMoein_Click(object sender, EventArgs e)
        {
            try
            {
                // Read before the dialog, so the focus choice at the end depends on whether the
                // row already had an account.
                Guid oldmoein = SelectedItem?.MoeinGuid ?? Guid.Empty;
                if (DGrid.CurrentRow == null)
                {
                    await this.ShowWarningAsync("هیچ حسابی جهت انتخاب وجود ندارد", "هشدار");
                    return;
                }
                if (!IsManualSanad(DGrid.CurrentRow.Index))
                {
                    this.ShowMessage("ویرایش اقلام اتوماتیک سند فقط از طریق اصلاح برگه اصلی امکانپذیر است.", "پیغام سیستم");
                    return;
                }
                DGrid.Focus();
                if (DGrid.CurrentRow == null) return;
                var current = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid))
                    .GetUserAsync();
                // Without this permission the handler returns without any message.
                if (!current.UserAccess.Hesab.Hesab_See) return;

                Hesab.Forms.FRMKolMoein f = new(ContextGuid, true, "", false, null, null);
                f.SelectMode = true;
                if (f.ShowDialog(this) == DialogResult.OK)
                {

                    await SelectedItem.SetMoeinGuidAsync(f.SelectedMoeinGuid);
                    OnMoeinSelected?.Invoke(f.SelectedMoeinGuid);
                }

                // A row whose old account was Guid.Empty lands on the DGCodeMoein cell, and any
                // other row on DGCodeTafsil. This also runs when the dialog is cancelled.
                DGrid.CurrentCell = oldmoein == Guid.Empty ? DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index] : DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index];
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                // Errors are only logged, so the user sees nothing.
                Serilog.Log.Error(exception, "");
            }
        }

    }
}
