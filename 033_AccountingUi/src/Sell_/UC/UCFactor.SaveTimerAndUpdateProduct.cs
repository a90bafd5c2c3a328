/*
 * Two async handlers for the sales invoice control. One applies a newly chosen customer to the
 * open order, and the other edits the product on the grid's current row. The customer handler
 * holds a semaphore while it loads the customer and sets the order's customer and price type. It
 * then queues the combo, address, phone and code updates on the control's thread with BeginInvoke.
 * The product handler checks the user's edit permission and opens the product form. After that
 * form is confirmed, it reapplies the product and its first sell price to the row. Both handlers
 * log exceptions and do not rethrow them.
 */
using Accounting.UC;
using AccountingDal;
using AccountingUi.Commons;
using AccountingUi.Customers;
using AccountingUi.PosPrint;
using AccountingUi.Products.Product;
using AccountingUi.Reception;
using AccountingUi.Sell_.Frm;
using AccountingUi.Sell_.Frm.Filter;
using AccountingUi.Sell_.Frm.ozviatKasr;
using AccountingUi.Sell_.Frm.ozviatKasr.GiftCard;
using AccountingUi.Sell_.Frm.ozviatKasr.pos;
using AccountingUi.Sell_.Frm.payments.Efpos;
using AccountingUi.Sell_.Frm.payments.Efpos.Sepidar;
using AccountingUi.Sell_.Frm.payments.Efpos.Telewebion;
using AccountingUi.Sell_.Frm.payments.LalePark;
using AccountingUi.Sell_.Frm.payments.Pasargad;
using AccountingUi.Sell_.Frm.payments.Pasargad.New;
using AccountingUi.Sell_.Frm.payments.Saderat.Efpos;
using AccountingUi.Sell_.Frm.payments.Saderat.Sport;
using AccountingUi.Sell_.Frm.payments.Sepidar;
using AccountingUi.Sell_.Frm.payments.Sepidar.SepidarPresent;
using AccountingUi.Sell_.Frm.payments.Telewebion;
using AccountingUi.Sell_.Frm.payments.tosan;
using AccountingUi.Sell_.Frm.Report.CustomerReport.Settings;
using BehComponents;
using DevComponents.DotNetBar;
using EntityCache.Access;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Business.Financial;
using EntityCache.Business.Products;
using EntityCache.Entities;
using EntityCache.Entities.AccountingBasicInfo.InfoInventory.Barcodes;
using EntityCache.Entities.AccountingBasicInfo.InfoProjectAndActivity;
using EntityCache.Entities.Customers;
using EntityCache.Entities.Sells.Offers;
using EntityCache.Entities.Sells.Orders;
using EntityCache.Entities.Sells.Orders.Barcodes;
using EntityCache.Entities.Sells.Reciepts;
using EntityCache.Entities.Sells.SellInvoices;
using EntityCache.Entities.Sells.SellInvoices.ForSellInvoicesSearchDtos;
using EntityCache.Entities.Sells.SellInvoices.Remark;
using EntityCache.Entities.Sells.SellReception;
using EntityCache.QueryModel.QueryAccounting;
using EntityCache.QueryModel.QueryCustomer;
using EntityCache.QueryModel.QueryPayment;
using EntityCache.QueryModel.QuerySell;
using EntityCache.Repositories;
using EntityCache.UnitOfWorks;
using EntityCache.ViewModels.Accounting;
using EntityCache.ViewModels.ListReceptionItems;
using EntityCache.ViewModels.Payment.Card;
using EntityCache.ViewModels.Products;
using EntityCache.ViewModels.Sell;
using FormCustom;
using FormCustom.Forms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MyIxsafen;
using NP.Obnero.UCConnectionTools;
using NSPublicPrintCard.Models;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Enums;
using PacketParser.Models.ModelData;
using PacketParser.Models.ModelData.Sells;
using PacketParser.Models.ModelData.Sells.Custom;
using PacketParser.Property;
using PacketParser.PropertyClass.Errors;
using PacketParser.Query.MemberMapper;
using PacketParser.Query.Models.Sells.Orders;
using PacketParser.Query.Models.Sells.Orders.Barcodes;
using PacketParser.Query.Models.Sells.SellOffer.GetSellOffers;
using PacketParser.Query.Models.Sells.SellReciept.GetSellReciepts;
using PacketParser.Query.Models.Sells.SellReciept.GetSellReciepts.Custom;
using PacketParser.Query.mq.ForSells.Commands.EditSellOffers;
using PacketParser.Query.mq.ForSells.Commands.EditSellReciepts;
using PacketParser.Query.mq.ForSells.Querys.Dto;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PacketParser.Utilities;
using PacketParser.ViewModel.Sells.Offer;
using PacketParser.ViewModel.Sells.Reciept;
using Serilog;
using SharedUi.Helpers;
using static AccountingUi.Sell_.Frm.FrmCustomerNameCh;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : System.Windows.Forms.UserControl,INpDisposable
    {
        private async Task Tmr_Save_SelectionChangedAsync(bool updateCode, Guid tafsilGuid)
        {
            try
            {
                // Overlapping customer changes run one at a time. The finally block releases the
                // semaphore on every return path below.
                await _changeCustomerSemaphore.WaitAsync();

                // Choosing the customer that is already set, or having no order, does no work.
                if(_order == null || _order.GetTafsilGuid() == tafsilGuid) 
                    return;

                // The lookup can return null for an unknown guid. That case is handled below by
                // clearing the customer.
                CusBusiness? strC = await CusBusiness.GetAsync(ContextGuid, EnSystem.Acc, tafsilGuid);

                // The control can be disposed during the await, and touching it afterwards would
                // throw.
                if (IsDisposed) 
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
                // and quits if the control is disposed in the meantime.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed) return;
                }

                // For an unknown customer, the order's customer becomes Guid.Empty and the combo
                // falls back to the all-prices option. The selection handler is rerun so that
                // dependent values follow.
                if (strC == null)
                {
                    await _order.SetTafsilGuid(Guid.Empty, EnSystem.Acc);
                    // BeginInvoke is queued and not awaited, so this method can return before the
                    // lambda runs.
                    BeginInvoke(() =>
                    {
                        CboPriceType.SelectedValue = _allPriceOption.Guid;
                        CboPriceType_SelectedIndexChanged(null, null);
                    });
                    return;
                }

                await _order.SetTafsilGuid(strC.Guid, EnSystem.Acc);

                var AccGlobalSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // Customers in CustomerMotefaregheList only get the all-prices option in the
                // combo. The order's price type is left as it was, and the selection handler is
                // not called.
                if (AccGlobalSetting.Customers.CustomerMotefaregheList.Contains(strC.Guid))
                {
                    BeginInvoke(() => CboPriceType.SelectedValue = _allPriceOption.Guid);
                }
                else
                {
                    // The numbers are fetched here because the queued lambda below reads them.
                    var tafsilNumbers = await TafsilNumberBusiness.GetAsync(ContextGuid,strC.Guid);

                    var role = await strC.GetRoleAsync();
                    // Uses the role's price type, or Guid.Empty when either the role or its price
                    // type is null.
                    var res = await _order.SetPriceTypeAsync(EnSystem.Acc, role?.PriceTypeGuid?? Guid.Empty,
                        ReturnedState.Warning);

                    // Runs later on the UI thread, possibly after the semaphore has already been
                    // released.
                    BeginInvoke(async () =>
                    {
                        CboPriceType.SelectedValue = role?.PriceTypeGuid ?? _allPriceOption.Guid;
                        CboPriceType_SelectedIndexChanged(null, null);
                        
                        // Flattens a multi-line address into one line. A null role leaves the text
                        // box null.
                        txtAddressSend.Text = role?.Address?.ToString()?.ReplaceNewLines(" ");

                        if (!tafsilNumbers.IsNullOrEmpty())
                        {
                            ChkPhoneSend.Checked = true;
                            // Joins all of the customer's numbers with dashes, so "111" and "222"
                            // become "111-222".
                            txtPhoneSend.Text = tafsilNumbers!.Select(q => q.Number).JoinStrings("-").ToString();
                            await lblChangeCustomer_Click(null, null);
                        }   
                    });
                }

                // Runs on both price paths but never for an unknown customer, because that path
                // returned earlier.
                if (updateCode)
                {
                    var tafsil = await strC.GetTafsilAsync(EnSystem.Acc);
                    BeginInvoke(() => BtnSubAcc.Text = tafsil?.Code.ToString());
                }
            }
            catch (Exception e)
            {
                // The exception is logged with an empty message and swallowed.
                Log.Error(e, "");
            }
            finally
            {
                _changeCustomerSemaphore.Release();
            }
        }
        
        private async Task Update_ProductAsync()
        {
            try
            {
                // The cashier and user are loaded next, before any row checks. They are only used
                // when a row is selected.
                SetParentFocus();

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();

                // With no rows or no current row, the method does nothing and shows no message.
                if (DGrid.RowCount > 0 && DGrid.CurrentRow != null)
                {
                    // Without product-update permission, a translated error is shown and no form
                    // opens.
                    if (!user.UserAccess.Product.Product_Upadte)
                    {
                        this.ShowError(GetTranslate("شما اجازه دسترسی جهت ویرایش کالا را ندارید"));
                        return;
                    }

                    // Falls back to Guid.Empty when there is no current item, and that skips the
                    // edit.
                    Guid selProductGuid = DGrid.Current?.ProductGuid ?? Guid.Empty;

                    if (selProductGuid != Guid.Empty)
                    {
                        ProductBusiness? productBusiness = await ProductBusiness.GetAsync(ContextGuid,selProductGuid);

                        frmProductNew frmPr = await frmProductNew.GetFactoryAsync(ContextGuid,productBusiness,Access);

                        Utilities.CheckVisibility(this);
                        
                        // Only OK refreshes the row. Cancel leaves its product and price
                        // unchanged.
                        if (frmPr.ShowDialog(this) == DialogResult.OK)
                        {
                            AccGlobalSettings accGlobalSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                            // Fetched before the row is updated, so the price below comes from the
                            // edited product's first sell price relation.
                            ProductPriceRelationBusiness? productPriceRelation = await ProductPriceRelationBusiness.GetFirstSellAsync(ContextGuid,selProductGuid);

                            // Sets the same product guid again, honouring AddOriginalPriceToOrder.
                            // DGrid.Current is read again here, after the dialog closes.
                            await DGrid.Current.SetProductGuidAsync(EnSystem.Acc,selProductGuid,accGlobalSetting.Sells.AddOriginalPriceToOrder);
                            // With no price relation, the row keeps whatever price
                            // SetProductGuidAsync left.
                            if (productPriceRelation != null)
                                await DGrid.Current.SetPriceAsync(EnSystem.Acc,productPriceRelation.Price);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures from the lookups or the dialog are logged and swallowed.
                Log.Error(e, "");
            }
        }
    }
}
