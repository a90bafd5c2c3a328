/*
 * Lets a cashier edit the product on the selected sale-invoice grid row and then refreshes that
 * row. It checks the current user's product-edit permission, opens the product form as a modal
 * dialog and, only if the dialog returns OK, reloads settings and product data. It then writes the
 * product and its first sell price back into the row. Any exception is logged and swallowed, so
 * the caller never sees a failure.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using AccountingDal;
using AccountingUi.Accounting.UserAcc;
using AccountingUi.Setting.UserAcc;
using AccountingDal.Accounting;
using AccountingUi.Products.Product;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Base;
using FormCustom;
using FormCustom.Utilities;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Utilities;
using Payamak.DAL.Models;
using AccountingUi.Sell_.UC;
using AccountingUi.printdocument;
using PostgreSQLPersistence.AccountingTable;
using Serilog;
using TelerikGridBusiness;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, PacketParser.Entities.Interfaces.INpDisposable, IDisposable
    {
        private async Task Update_ProductAsync()
        {
            try
            {
                SetParentFocus();
                // The cashier tied to this control's ContextGuid gives the user whose UserAccess
                // decides whether editing is allowed.
                var curr = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var res = await curr.GetUserAsync();
                // With an empty grid or no selected row the method does nothing, not even show a
                // message.
                if (DGrid.RowCount > 0 && DGrid.CurrentRow != null)
                {
                    if (!res.UserAccess.Product.Product_Upadte)
                        MessageBox.Show(@"شما اجازه دسترسی جهت ویرایش کالا را ندارید", @"خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);
                    else
                    {
                        // The null-conditionals turn a missing current row or product into
                        // Guid.Empty, which the next check then skips.
                        var guid = DGrid?.Current?.ProductGuid ?? Guid.Empty;
                        if (guid != Guid.Empty)
                        {
                            // EnProductType.Unknow is passed because the type is not known here;
                            // the existing product is found by its guid.
                            var cmd = await ProductBusiness.GenerateNewWithDefaultsAsync(ContextGuid,
                                EnSystem.Sell, guid, EnProductType.Unknow);
                            var rs = await FRMproduct.GetFactoryAsync(ContextGuid, cmd, Access);
                            this.CheckVisibility();
                            // Cancel or any result other than OK leaves the grid row unchanged.
                            if (rs.ShowDialog(this) == DialogResult.OK)
                            {
                                var setting=await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                                // The product is read again after the dialog, so the edits just
                                // saved are what feed the row.
                                var unit_order = await ProductCompactBusiness.GetAsync(ContextGuid, guid, EnSystem.Sell, _order);
                                // Re-setting the same guid makes the row pick up the edited
                                // product, and AddOriginalPriceToOrder from local settings decides
                                // how its price is handled.
                                await DGrid.Current.SetProductGuidAsync(EnSystem.Sell, guid, setting.Sells.AddOriginalPriceToOrder);
                                // If no compact record is found, the row keeps whatever price
                                // SetProductGuidAsync gave it.
                                if(unit_order!=null)
                                    await DGrid.Current.SetPriceAsync(EnSystem.Sell,unit_order.Sell1);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        
    }
}
