/*
 * Changes the product of an order row and rebuilds everything that depends on it. When the
 * InsertPRDQT setting is on, it first rejects a product already used in the master order. It then
 * clears the serial list and the old unit, visitor, discount, tax and avarez state and loads the
 * product info. For Sepidar it may also pick a saved default sales unit. Next it fills the unit
 * name, price, discount and tax percent, recalculates visitor prices and tax, and raises the
 * change events. The price must be set before the discount update, because that update uses
 * Quantity * Price.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.DepotReceipt;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// شامل اطلاعات هر رکوردی است که در جدول سفارش های مشتریان/فاکتور فروش/بدهی و طلب مشتریان/... ثبت می شود
    /// )اصطلاحا به آن ردیف می گوییم
    /// </summary>
    public partial class OrderDetailBusiness : Serializable<OrderDetailBusiness>, IOrderDetail, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IDisposable, IHasContext, ITolidFormulaRelation, INotifyPropertyChanged, IHasQuantity
    {
        #region Public 

        #region Override

        /// <summary>
        /// Runs only when the product really changes and the system is not VelneDex. It resets all
        /// per-product state, then reloads the unit, price, discount and tax, and raises the change
        /// events. If the guid is unchanged, nothing happens and no event is raised.
        /// </summary>
        internal async Task SetProductGuidAsync(Guid value, EnSystem system, bool isLoadOriginalPrice, CancellationToken token, string tranName)
        {
            try
            {
                if (this._productGuid != value && system != EnSystem.VelneDex)
                {
                    // The settings are loaded once here and reused later for InsertPRDQT,
                    // OrderSellDefaultQT and CustomerTaxEnable.
                    var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, token, "");
                    if (setting.Factors.InsertPRDQT)
                    {
                        // Searches the master order's rows for one that already holds the new
                        // guid. If MasterOrder or ListKala is null, the lookup yields null and the
                        // check passes.
                        OrderDetailBusiness qtOrder = this.MasterOrder?.ListKala?.FirstOrDefault(oDetail => oDetail.ProductGuid == value);
                        // Throws before any field is changed, so the row keeps its previous
                        // product and state.
                        if (qtOrder != null) throw new InvalidOperationException("در ویرایش اقلام فاکتور خطی کالا به صورت تکراری اضافه می شود");
                    }
                    if (this._productGuid != value) ClearSerialList();
                    this._productGuid = value;
                    // Clears the unit guid so a unit chosen for the previous product is not
                    // carried over. SetVGuidAsync below may assign a new one.
                    this._vGuid = null;
                    this._visitor1.Reset();
                    this._visitor2.Reset();
                    this._visitor3.Reset();
                    this._visitor4.Reset();
                    this._discount.Reset();
                    this._tax.Reset();
                    this._avarez.Reset();


                    // Used as the fallback discount percent. A price level's DiscountCoefficient
                    // replaces it when a price type is set and ChangeInDiscount is false.
                    var discount = this.DiscountPercent;

                    var product = await this.GetPrdInfoAsync(system, token, tranName);
                    // May be null. The unit-name, price and tax steps below each test _prdInfo
                    // before using it.
                    this._prdInfo = product;

                    // A default sales unit is looked up only for Sepidar, for a non-empty product,
                    // and for a row attached to a master order.
                    if (this._productGuid != Guid.Empty && this.MasterOrder != null && system == EnSystem.Sepidar)
                    {
                        var cacheRepo = ClsCache.GetCache(this.ContextGuid);

                        if (cacheRepo.Source != ENSource.PayanehCentral)
                        {
                            var multiLiterUnit = await this.GetIsMultivahedAsync(token, tranName);
                            if (multiLiterUnit)
                            {
                                // The saved unit is keyed by context, current cashier, factor type
                                // and product. Guid.Empty means none was saved, and then the unit
                                // is left cleared.
                                var defaultSalesUnitGuid = await LocalSettingBusiness.GetLastUnitGuidAsync(this.ContextGuid, CashierBusiness.GetCurrentCashierGuid(this.ContextGuid), this.MasterOrder.FactorType, this._productGuid, token, tranName);
                                if (defaultSalesUnitGuid != Guid.Empty)
                                {
                                    // The second-unit quantity gets the configured default before
                                    // SetVGuidAsync runs for the chosen unit.
                                    this._v2Qt = (decimal)setting.Sells.OrderSellDefaultQT;
                                    await this.SetVGuidAsync(system, defaultSalesUnitGuid, token, tranName);
                                }
                            }
                        }
                    }

                    if (this._prdInfo != null)
                    {
                        var productVahed = await PrdVahedBusiness.GetAsync(contextGuid: this.ContextGuid, guid: this._prdInfo.GuidVahed, token, tranName);
                        this.ProductVahed = productVahed.Name;
                    }

                    // A price the user already changed (ChangeInPrice) is kept, so none of the
                    // branches below run.
                    if (!this.ChangeInPrice)
                    {
                        if (this._prdInfo != null && (this.PriceTypeGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            this._price = await this._prdInfo.GetSellAsync(this.PriceTypeGuid.Value, isLoadOriginalPrice, token, tranName);
                        }
                        else if (this._prdInfo != null && (this.PriceTypeGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            // With no price type, the first entry of all prices is used. For
                            // example, a null or empty list gives 0.
                            var prdPrice = await this.GetAllPricesAsync(system, token, tranName);
                            this._price = prdPrice?.FirstOrDefault()?.Price ?? 0;
                        }
                        else
                        {
                            this._price = 0;
                        }
                    }

                    if (!this.ChangeInDiscount && (this.PriceTypeGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        var priceLevel = await ProductPriceLevelBusiness.GetAsync(this.ContextGuid, this.PriceTypeGuid.Value, system, token, tranName);
                        discount = priceLevel?.DiscountCoefficient ?? 0;
                    }

                    // The discount applies only when the percent is in (0, 100] and the document
                    // is not Tavafogh, EslahFaktor or EslahFaktorKharid. Example: discount 10,
                    // Quantity 3, Price 1000 gives UpdatePrice(3, 3000, 10).
                    if (discount > 0 && discount <= 100 && this.MasterOrder?.FactorType != Document.Tavafogh && this.MasterOrder?.FactorType != Document.EslahFaktor && this.MasterOrder?.FactorType != Document.EslahFaktorKharid)
                    {
                        this._discount.UpdatePrice(this.Quantity, this.Quantity * this.Price, discount);
                    }

                    // This block sets TaxPercentString only when tax is enabled, the product has
                    // IsTax and the document type is not one of the three excluded ones. Otherwise
                    // it leaves the value alone.
                    if (this.GetTaxEnable(token, tranName) && this._prdInfo?.IsTax == true && this.MasterOrder?.FactorType != Document.Tavafogh && this.MasterOrder?.FactorType != Document.EslahFaktor && this.MasterOrder?.FactorType != Document.EslahFaktorKharid)
                    {
                        // A row without a master order has no customer, so it falls to the else
                        // branch and takes the product's tax rate.
                        var customer = this.MasterOrder == null ? null : await this.MasterOrder.GetCustomerBusinessAsync(system, token, tranName);
                        var taxPercent = await this._prdInfo.GetTaxPercentAsync(token, tranName);

                        if (customer != null)
                        {
                            // Customers with no tax type set are taxed only when CustomerTaxEnable is on.
                            // Exempt (NotContains) customers are always 0, and Contains gets the product rate.
                            switch (customer.TaxType)
                            {
                                default:
                                    {
                                        if (setting?.Sells?.CustomerTaxEnable ?? false)
                                        {
                                            this.TaxPercentString = PacketParser.Utilities.ToString(taxPercent, 3);
                                        }
                                        else
                                        {
                                            this.TaxPercentString = "0";
                                        }
                                        break;
                                    }
                                case EnTaxType.NotContains:
                                    {
                                        this.TaxPercentString = "0";
                                        break;
                                    }
                                case EnTaxType.Contains:
                                    this.TaxPercentString = PacketParser.Utilities.ToString(taxPercent, 3);
                                    break;
                            }
                        }
                        else
                        {
                            this.TaxPercentString = PacketParser.Utilities.ToString(taxPercent, 3);
                        }
                    }

                    // Runs after price, discount and tax percent are set, so the visitor prices
                    // and tax amounts use the new values.
                    await this.UpdateVisitorPricesAsync(system, token, tranName);
                    await this.UpdateTax_AvarexAsync(system, tranName, token);

                    // Each event is raised only when it has subscribers, and only on a real
                    // product change.
                    if (this.OnQuantityChanged != null) PacketParser.Utilities.RaiseEvent(this.OnQuantityChanged, this, new EventArgs(), token);
                    if (this.OnRowSumChanged != null) PacketParser.Utilities.RaiseEvent(this.OnRowSumChanged, this, new EventArgs(), token);
                    if (this.OnDecimalChanged != null) PacketParser.Utilities.RaiseEvent(this.OnDecimalChanged, this, new EventArgs(), token);
                    // The ProductGuid notification is posted through the UI invoker. If
                    // UiInvokerHolder.Instance is null, no notification is sent.
                    if (this.PropertyChanged != null) UiInvokerHolder.Instance?.RunOnUiThread(() => this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ProductGuid))));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The bare throw rethrows the same exception with its stack trace after it is
                // logged.
                throw;
            }
        }
        #endregion

        #endregion
    }
}
