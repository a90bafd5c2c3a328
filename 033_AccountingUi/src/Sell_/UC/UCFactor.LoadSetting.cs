/*
 * Reprices an order's line items from the selected price tier, fills the invoice form from the
 * order, its reception and the customer, and refreshes the summary labels under the grid.
 * LoadSetting walks _order.ListKala and writes a tier price and a scaled discount back into each
 * item. LoadDataAsync hooks the sum-changed and customer-selection events, configures DGrid and
 * copies order, reception and customer values into the controls. FtrEvents_OnTotalSumChanged reads
 * the current grid row and the shared fields total, discountPrice, unitPrice and prd to rebuild
 * the count and price labels. Both async members stop early when the control is disposed or token
 * is cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;
using DevComponents.DotNetBar.SuperGrid;
using System.Windows.Forms;
using AccountingDAL;
using AccountingDAL.Class;
using AccountingDAL.Sanad;
using AccountingUi.factor;
using AccountingUi.Payamak.Message;
using AccountingUi.Sell;
using AccountingUi.Sell_.UC;
using AccountingUi.tafsil;
using DevComponents.DotNetBar.Controls;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Customers;
using EntityCache.Business.printer;
using EntityCache.Query;
using EntityCache.Tools;
using Serilog;
using PacketBAL.Customers;
using PacketParser;
using PacketParser.AccInterface;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.CoreEntities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Patient;
using PacketParser.Query;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Responses;
using Responses.Accounting;
using Responses.Accounting.CheckPrint;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        /// <summary>
        /// Declared async void, so callers cannot await it and it returns at its first await.
        /// Errors are caught and logged here instead of reaching the caller.
        /// </summary>
        public async void LoadSetting()
        {
            try
            {
                if (_order?.ListKala?.Any() != true)
                    return;
                // The settings are fetched once per call and reused for every item.
                PacketParser.Settings.Accounting.AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                foreach (var fks in _order.ListKala)
                {
                    if (fks == null) continue;
                    {
                        decimal regularPrice = 0;
                        decimal discountPercent = 0;

                        ProductCompactBusiness prd = await fks.GetPrdInfoAsync(EnSystem.Accounting);
                        // With no price type selected the whole method returns, not just this
                        // item, so items handled earlier keep their new values and later ones are
                        // untouched.
                        if (CMBPriceType.SelectedValue == null)
                            return;
                        // Each tier pairs its SellN price with its Sell_Discount_N multiplier
                        // applied to the product's DiscountPercent and rounded to 2 places; for
                        // example, a multiplier of 0.5 and a DiscountPercent of 12.345 give
                        // 6.1725, which is stored as 6.17.
                        switch ((EnPriceType)CMBPriceType.SelectedValue)
                        {
                            case EnPriceType.Price_2:
                                discountPercent = Math.Round(setting.Products.Sell_Discount_2 * prd.DiscountPercent,2);
                                if (prd.Sell2 > 0)
                                    regularPrice = prd.Sell2;
                                break;
                            case EnPriceType.Price_3:
                                discountPercent = Math.Round(setting.Products.Sell_Discount_3 * prd.DiscountPercent,2);
                                if (prd.Sell3 > 0)
                                    regularPrice = prd.Sell3;
                                break;
                            case EnPriceType.Price_4:
                                discountPercent = Math.Round(setting.Products.Sell_Discount_4 * prd.DiscountPercent,2);
                                if (prd.Sell4 > 0)
                                    regularPrice = prd.Sell4;
                                break;
                            case EnPriceType.Price_5:
                                discountPercent = Math.Round(setting.Products.Sell_Discount_5 * prd.DiscountPercent,2);
                                if (prd.Sell5 > 0)
                                    regularPrice = prd.Sell5;
                                break;
                            case EnPriceType.Price_6:
                                discountPercent = Math.Round(setting.Products.Sell_Discount_6 * prd.DiscountPercent,2);
                                if (prd.Sell6 > 0)
                                    regularPrice = prd.Sell6;
                                break;
                            case EnPriceType.Price_7:
                                discountPercent = Math.Round(setting.Products.Sell_Discount_7 * prd.DiscountPercent,2);
                                if (prd.Sell7 > 0)
                                    regularPrice = prd.Sell7;
                                break;
                            case EnPriceType.Price_8:
                                discountPercent = Math.Round(setting.Products.Sell_Discount_8 * prd.DiscountPercent,2);
                                if (prd.Sell8 > 0)
                                    regularPrice = prd.Sell8;
                                break;
                            // The regular-price tier always sets the discount percent to zero.
                            case EnPriceType.RegularPrice:
                                discountPercent = 0;
                                if (prd.RegularPrice > 0)
                                    regularPrice = prd.RegularPrice;
                                break;
                            // Price_1 and any unlisted enum value fall through to Sell1 and
                            // Sell_Discount_1.
                            default:
                                discountPercent = Math.Round(setting.Products.Sell_Discount_1 * prd.DiscountPercent,2);
                                if (prd.Sell1 > 0)
                                    regularPrice = prd.Sell1;
                                break;
                        }

                        // A tier price of zero or less falls back to the item's current Price, so
                        // a product with no price for this tier keeps the price it already had.
                        if (regularPrice <= 0)
                            regularPrice = fks.Price;
                        await fks.SetPriceAsync(EnSystem.Sell, regularPrice);
                        await fks.SetDiscountPercentAsync(EnSystem.Sell,discountPercent);
                        // When the percent is zero or negative, the absolute discount is cleared
                        // as well, so a discount left from an earlier tier does not survive.
                        if(discountPercent<=0)
                            await fks.SetDiscountAsync(EnSystem.Sell, 0);

                    }
                }
            }
            catch (Exception exception)
            {
                // Items updated before the failure keep their new values.
                Log.Error(exception,"");
            }
        }
        public async Task LoadDataAsync(bool updateCode = true, int sanadNo = 0)
        {
            try
            {
                // Checked first so no control is touched after disposal or cancellation.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                if (_order == null)
                    return;
                lblSanadNo.Text = sanadNo.ToString();
                // Removing each handler before adding it means repeated calls do not stack
                // duplicate subscriptions on the cache's static event.
                ClsCache.GetCache(this.ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= Str_OnSumChanged;
                ClsCache.GetCache(this.ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static += Str_OnSumChanged;
                ucCustomers1.SelectedGuidEvent -= UcCustomers1_SelectedGuidEvent;
                ucCustomers1.SelectedGuidEvent += UcCustomers1_SelectedGuidEvent;

                DGrid.ConfigGrid(_order, Access, true);
                // Any status other than NoSend disables save and cash entry; nothing in this
                // method enables them again.
                if (_order.ServerStatus != ServerStatusForClient.NoSend)
                {
                    BTNSave.Enabled = false;
                    BTNNaghd.Enabled = false;
                }

                // The cash button takes its edit caption only when a reception exists with a
                // positive sum.
                if (_Reception != null && _Reception.Sum > 0)
                    BTNNaghd.Text = "ویرایش دریافت";
                else
                    BTNNaghd.Text = "نقدی";
                TXTReceptionSum.Value = _Reception == null ? 0 : _Reception.Sum;
                // Only for a customer listed in the settings' CustomerMotefaregheList, and when
                // guid is set, does the print record supply the name suffix, phone, mobile and
                // address. In the other branch TxtTel and TxtMob1 are not written, so they keep
                // whatever they held before.
                if (_cusInfo != null && guid != Guid.Empty && _setting.Customers.CustomerMotefaregheList.Contains(_cusInfo?.Guid ?? Guid.Empty))
                {
                    TxtCode.Text = _cusInfo?.Code.ToString();
                    TxtCustomer.Text = _cusInfo?.FullName + "(" + _SanadPrint?.Name + ")";
                    TxtTel.Text = _SanadPrint?.Tel;
                    TxtMob1.Text = _SanadPrint?.Mob;
                    TxtAddress.Text = _SanadPrint?.Address;
                }
                else
                {
                    TxtCode.Text = _cusInfo?.Code.ToString();
                    TxtCustomer.Text = _cusInfo?.FullName;
                    TxtAddress.Text = _cusInfo?.Address1;
                }

                lblDate.Text = PacketParser.Calendar.MiladiToShamsi(_order.GetDate());
                TXTDescription.Text = _order.Description;
                TXTDiscountPercent.Text = _order.DiscountPercent.ToString();
                TXTHazinePercent.Text = _order.Keraye.ToString();
                lblId2.Text = id2.ToString();

                TXTSum.Value = _order.SumKala;
                TXTDiscount.Value = _order.Discount;
                TXTHazine.Value = _order.Keraye;
                TXTTotalSum.Value = _order.TotalSum;
                // Remaining balance is the order total minus the received sum, with no reception
                // counted as zero; a total of 1,000,000 with 400,000 received shows 600,000.
                TXTMande.Value = _order.TotalSum - (_Reception?.Sum ?? 0);
                // The customer picker is hidden unless it currently has focus.
                if (!ucCustomers1.Focused)
                    ucCustomers1.Visible = false;
                // Reset after all fields are filled, so the freshly loaded values start out
                // unchanged.
                _changed = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "UcFactor.LoadDataAsync");
            }
        }


        private async Task FtrEvents_OnTotalSumChanged(object? sender, decimal e)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                if (DGrid.RowCount > 0)
                {
                    // With no rows or no current row, discountPrice and unitPrice keep their
                    // previous values.
                    OrderDetailBusiness kala = DGrid.Current;
                    if (kala != null)
                    {
                        discountPrice = kala.Discount;
                        // Net unit price is price minus discount, for example 50,000 − 5,000 =
                        // 45,000.
                        unitPrice = kala.Price - kala.Discount;
                    }
                }
                // Checked again because the control may have been disposed while the grid was
                // being read.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                total = Math.Round(total,2);
                // With a dot decimal separator, N2 turns 1234.5 into "1,234.50", which becomes
                // "1,234/50", while 1234 becomes "1,234/00" and then "1,234".
                LBLFactorCount.Text = DGrid.RowCount.ToString("N0") + "سطر - جمع مقادیر  " + total.ToString("N2").Replace(".", "/").Replace("/00", "");
                LBLDiscountPrice.Text = discountPrice.ToString("N0");
                LBLUnitPrice_Discounted.Text = unitPrice.ToString("N0");
                // Shows 0 when no product is held in prd.
                lblProductAmount.Text = (prd?.Amount ?? 0).ToString();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
