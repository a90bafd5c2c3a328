/*
 * Holds the pricing side of an order row: quantity entered in a second unit, four visitor amounts,
 * tax, avarez, five hazine amounts, a discount percent, a loaded decimal object and per-document
 * price-edit access checks. SetV2QtAsync is the main path: it turns the second-unit value into
 * _quantity through a factor, then runs the discount, visitor and tax/avarez updates in that order
 * and raises change events. The visitor, tax, avarez and discount values live in helper objects
 * that keep both a number and a string form, and their setters raise OnRowSumChanged or
 * OnVisitorChanged only when SetPrice or SetPercentString reports a change. PropertyChanged
 * notifications are sent through UiInvokerHolder onto the UI thread. Most failures are logged; the
 * async quantity and access methods also rethrow.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using EntityCache.Business.Accounting;
using EntityCache.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.DepotReceipt;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using static PacketParser.Utilities;
using Serilog;

namespace EntityCache.Business
{
    public partial class OrderDetailBusiness : Serializable<OrderDetailBusiness>, IOrderDetail, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IDisposable, IHasContext, ITolidFormulaRelation, INotifyPropertyChanged, IHasQuantity
    {
        #region BaseOnProperty

        public async Task SetV2QtAsync(EnSystem system, decimal? value, CancellationToken token = default, string tranName = "")
        {
            // Records how far the method got, so the error log shows whether it failed before or
            // after the quantity was set or after the follow-up updates.
            int line = 0;
            try
            {
                // The early return needs both conditions: an unchanged value alone does not skip
                // the work unless the context's cache source is ClientHub, so other sources
                // recompute even when the same value is set again.
                if (_v2Qt == value && ClsCache.GetCache(ContextGuid).Source == ENSource.ClientHub) return;
                // For the ClientHub system only the raw value is stored: no quantity
                // recalculation, no price updates and no events.
                if (system == EnSystem.ClientHub)
                {
                    _v2Qt = value;
                    return;
                }
                // Tax and avarez percents are read before _quantity changes, so
                // UpdateDiscountPriceAsync receives the values as they stood before this update.
                var tax = TaxPercent;
                var avarez = AvarezPercent;

                _v2Qt = value;
                // With a positive factor the quantity is factor times value, e.g. factor 12 and
                // value 3 give 36; with a zero factor the value is taken as the quantity; a null
                // value or a negative factor leaves _quantity as it was.
                var zarib = await GetV2ZaribAsync();
                if (value.HasValue && zarib > decimal.Zero)
                {
                    _quantity = zarib * value;

                }
                else if (value.HasValue && zarib == decimal.Zero)
                {
                    _quantity = value.Value;

                }
                line = 1;
                // The discount update runs first; if the row was disposed while it ran, the
                // visitor and tax updates and all events are skipped.
                await UpdateDiscountPriceAsync(tax, avarez, system, token, tranName);
                if (IsDisposed) return;
                await UpdateVisitorPricesAsync(system, token);
                await UpdateTax_AvarexAsync(system, tranName, token);
                // Events are raised only after every recalculation, so handlers read the updated
                // quantity and totals.
                if (OnQuantityChanged != null)
                    RaiseEvent(OnQuantityChanged, this, EventArgs.Empty, token);
                line = 2;

                if (OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, EventArgs.Empty, token);

                // If UiInvokerHolder.Instance is null, no property notifications are raised at
                // all.
                if (PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Quantity2String)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(V2Qt)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(V2QtString)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(V2Zarib)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(V2Price)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(QuantityString)));
                    });



            }
            catch (Exception e)
            {
                Log.Error(e, $"line={line}");
                throw;
            }

        }



        /// <summary>
        /// Reads as zero when the stored price is not positive, or when there is no master order or
        /// it has no B1TafsilGuid, unless the cache source is ClientHub, RadyOrder or ReadyButton.
        /// The setter raises OnVisitorChanged only on a real change but always rewrites the string
        /// form against the current Quantity.
        /// </summary>
        public decimal VisitorPrice1
        {
            get
            {
                if (_visitor1.GetPrice() <= decimal.Zero) return decimal.Zero;
                if ((MasterOrder?.B1TafsilGuid ?? Guid.Empty) == Guid.Empty && ClsCache.GetCache(ContextGuid).Source != ENSource.ClientHub && ClsCache.GetCache(ContextGuid).Source != ENSource.RadyOrder &&
                    ClsCache.GetCache(ContextGuid).Source != ENSource.ReadyButton) return 0;
                return _visitor1.GetPrice();
            }
            set
            {
                if (_visitor1.SetPrice(value) && OnVisitorChanged != null)
                    RaiseEvent(OnVisitorChanged, this, new EventArgs());

                _visitor1.SetPriceString(value.ToString(), Quantity);
            }
        }

        /// <summary>
        /// Same rules as VisitorPrice1, gated on B2TafsilGuid.
        /// </summary>
        public decimal VisitorPrice2
        {
            get
            {
                if (_visitor2.GetPrice() <= decimal.Zero) return decimal.Zero;
                if ((MasterOrder?.B2TafsilGuid ?? Guid.Empty) == Guid.Empty && ClsCache.GetCache(ContextGuid).Source != ENSource.ClientHub && ClsCache.GetCache(ContextGuid).Source != ENSource.RadyOrder &&
                    ClsCache.GetCache(ContextGuid).Source != ENSource.ReadyButton) return 0;
                return _visitor2.GetPrice();
            }
            set
            {
                if (_visitor2.SetPrice(value) && OnVisitorChanged != null)
                    RaiseEvent(OnVisitorChanged, this, new EventArgs());

                _visitor2.SetPriceString(value.ToString(), Quantity);
            }
        }

        /// <summary>
        /// Same rules as VisitorPrice1, gated on B3TafsilGuid.
        /// </summary>
        public decimal VisitorPrice3
        {
            get
            {
                if (_visitor3.GetPrice() <= decimal.Zero) return decimal.Zero;
                if ((MasterOrder?.B3TafsilGuid ?? Guid.Empty) == Guid.Empty && ClsCache.GetCache(ContextGuid).Source != ENSource.ClientHub && ClsCache.GetCache(ContextGuid).Source != ENSource.RadyOrder &&
                    ClsCache.GetCache(ContextGuid).Source != ENSource.ReadyButton) return 0;
                return _visitor3.GetPrice();
            }
            set
            {
                if (_visitor3.SetPrice(value) && OnVisitorChanged != null)
                    RaiseEvent(OnVisitorChanged, this, new EventArgs());

                _visitor3.SetPriceString(value.ToString(), Quantity);
            }
        }

        /// <summary>
        /// Same rules as VisitorPrice1, gated on B4TafsilGuid.
        /// </summary>
        public decimal VisitorPrice4
        {
            get
            {
                if (_visitor4.GetPrice() <= decimal.Zero) return decimal.Zero;
                if ((MasterOrder?.B4TafsilGuid ?? Guid.Empty) == Guid.Empty && ClsCache.GetCache(ContextGuid).Source != ENSource.ClientHub && ClsCache.GetCache(ContextGuid).Source != ENSource.RadyOrder &&
                    ClsCache.GetCache(ContextGuid).Source != ENSource.ReadyButton) return 0;
                return _visitor4.GetPrice();
            }
            set
            {
                if (_visitor4.SetPrice(value) && OnVisitorChanged != null)
                    RaiseEvent(OnVisitorChanged, this, new EventArgs());

                _visitor4.SetPriceString(value.ToString(), Quantity);
            }
        }

        /// <summary>
        /// Built from the four getters, so any visitor amount hidden by the tafsil check counts as
        /// zero here.
        /// </summary>
        public decimal TotalVisitorPrice => VisitorPrice1 + VisitorPrice2 + VisitorPrice3 + VisitorPrice4;

        /// <summary>
        /// The setter ignores assignments; the total is always the sum of the five hazine amounts.
        /// </summary>
        public decimal TotalHazinePrice
        {
            get => Hazine1Price + Hazine2Price + Hazine3Price + Hazine4Price + Hazine5Price;
            set { }
        }

        /// <summary>
        /// Discount times TaxPercent over 100, rounded to a whole number with Math.Round's default
        /// to-even rule: Discount 1,250 at 9 percent gives 112.5, which becomes 112. A non-positive
        /// percent or discount gives zero.
        /// </summary>
        public decimal TaxDiscount
        {
            get
            {
                try
                {
                    if (TaxPercent <= decimal.Zero || Discount <= decimal.Zero) return decimal.Zero;

                    return Math.Round(Discount * TaxPercent / 100);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Stores the value in _tax; OnRowSumChanged fires only when SetPrice reports a change,
        /// while the string form is rewritten every time.
        /// </summary>
        public void SetTax(EnSystem system, decimal value, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var newVal = value;


                if (_tax.SetPrice(newVal) && OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, new EventArgs(), token);

                _tax.SetPriceString(value.ToString(), Quantity);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Writes the string form first, then passes the value through ToString and ParseToDecimal,
        /// which falls back to zero, into SetTax.
        /// </summary>
        public void SetTaxString(EnSystem system,decimal value, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var newVal = value;

                _tax.SetPriceString(newVal.ToString(), Quantity);
                SetTax(system, newVal.ToString().ParseToDecimal(decimal.Zero), token);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Positive tax is floored to a whole number, e.g. 112.9 reads as 112; zero or negative
        /// reads as zero.
        /// </summary>
        public decimal Tax
        {
            get
            {
                var price1 = _tax.GetPrice();
                if (price1 <= decimal.Zero) return decimal.Zero;
                return Math.Floor(price1);
            }
        }

        /// <summary>
        /// Unlike Tax, a positive avarez is returned without flooring; zero or negative reads as
        /// zero.
        /// </summary>
        public decimal Avarez
        {
            get
            {
                var price = _avarez.GetPrice();
                if (price <= decimal.Zero) return decimal.Zero;
                return _avarez.GetPrice();
            }
            set
            {
                if (_avarez.SetPrice(value) && OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, new EventArgs());
                _avarez.SetPriceString(value.ToString(), Quantity);
            }
        }

        /// <summary>
        /// Quantity is rounded to three decimals, multiplied by Price, floored, then Discount is
        /// subtracted: 2.4567 at 1,005 gives 2.457 × 1,005 = 2,469.285, floored to 2,469, minus a
        /// discount of 69 gives 2,400.
        /// </summary>
        public decimal RowSum => Math.Floor(Math.Round(Quantity, 3) * Price) - Discount;

        /// <summary>
        /// Adds the floored Tax and the unfloored Avarez to the row sum.
        /// </summary>
        public decimal RowSumWithTax => RowSum + Tax + Avarez;

        /// <summary>
        /// A plain stored value; its setter raises no notification, while SetV2QtAsync announces
        /// it.
        /// </summary>
        public decimal V2Price { get; set; }

        /// <summary>
        /// The setter has no equality check, so every assignment raises OnRowSumChanged and
        /// announces both the number and its string form.
        /// </summary>
        public decimal Hazine1Price
        {
            get => _hazinePrice1;
            set
            {
                _hazinePrice1 = value;

                if (OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, EventArgs.Empty);

                if (PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine1Price)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine1String)));
                    });
            }
        }

        /// <summary>
        /// Same behaviour as Hazine1Price for the second amount.
        /// </summary>
        public decimal Hazine2Price
        {
            get => _hazinePrice2;
            set
            {
                _hazinePrice2 = value;

                if (OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, EventArgs.Empty);

                if (PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine2Price)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine2String)));
                    });
            }
        }

        /// <summary>
        /// Same behaviour as Hazine1Price for the third amount.
        /// </summary>
        public decimal Hazine3Price
        {
            get => _hazinePrice3;
            set
            {
                _hazinePrice3 = value;

                if (OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, EventArgs.Empty);

                if (PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine3Price)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine3String)));
                    });
            }
        }

        /// <summary>
        /// Same behaviour as Hazine1Price for the fourth amount.
        /// </summary>
        public decimal Hazine4Price
        {
            get => _hazinePrice4;
            set
            {
                _hazinePrice4 = value;

                if (OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, EventArgs.Empty);

                if (PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine4Price)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine4String)));
                    });
            }
        }

        /// <summary>
        /// Same behaviour as Hazine1Price for the fifth amount.
        /// </summary>
        public decimal Hazine5Price
        {
            get => _hazinePrice5;
            set
            {
                _hazinePrice5 = value;
                if (OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, EventArgs.Empty);

                if (PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine5Price)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hazine5String)));
                    });
            }
        }

        /// <summary>
        /// The getter rounds to three decimals and then formats with N0, which shows no decimals
        /// and uses group separators of the current culture. Text that does not parse stores zero,
        /// and that still goes through the full setter with its events.
        /// </summary>
        public string Hazine1String
        {
            get => Math.Round(Hazine1Price, 3).ToString("N0");
            set
            {
                Hazine1Price = decimal.TryParse(value, out var num) ? num : decimal.Zero;
            }
        }

        /// <summary>
        /// Same conversion as Hazine1String for the second amount.
        /// </summary>
        public string Hazine2String
        {
            get => Math.Round(Hazine2Price, 3).ToString("N0");
            set
            {
                Hazine2Price = decimal.TryParse(value, out var num) ? num : decimal.Zero;
            }
        }

        /// <summary>
        /// Same conversion as Hazine1String for the third amount.
        /// </summary>
        public string Hazine3String
        {
            get => Math.Round(Hazine3Price, 3).ToString("N0");
            set
            {
                Hazine3Price = decimal.TryParse(value, out var num) ? num : decimal.Zero;
            }
        }

        /// <summary>
        /// Same conversion as Hazine1String for the fourth amount.
        /// </summary>
        public string Hazine4String
        {
            get => Math.Round(Hazine4Price, 3).ToString("N0");
            set
            {
                Hazine4Price = decimal.TryParse(value, out var num) ? num : decimal.Zero;
            }
        }

        /// <summary>
        /// Same conversion as Hazine1String for the fifth amount.
        /// </summary>
        public string Hazine5String
        {
            get => Math.Round(Hazine5Price, 3).ToString("N0");
            set
            {
                Hazine5Price = decimal.TryParse(value, out var num) ? num : decimal.Zero;
            }
        }

        /// <summary>
        /// Guid.Empty is stored as null, and the setter returns before starting any load. A real
        /// guid cancels the previous load, clears the cached object and starts a new background
        /// load with a fresh token, without awaiting it.
        /// </summary>
        public Guid? DecimalGuid
        {
            get => _decimalGuid;
            set
            {
                _decimalGuid = value == Guid.Empty ? (Guid?)null : value;

                if (!_decimalGuid.HasValue)
                    return;

                _loadDecimalToken?.Cancel();
                _decimalObject = null;
                _loadDecimalToken = new CancellationTokenSource();
                var token = _loadDecimalToken.Token;
                Task.Run(() => SetDecimalAsync(token));
            }
        }

        /// <summary>
        /// Does nothing if an object is already cached or no guid is set. The token check after
        /// GetAsync keeps a load superseded by a newer DecimalGuid from overwriting _decimalObject.
        /// Errors are only logged because the Task.Run caller never observes this task.
        /// </summary>
        private async Task SetDecimalAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (_decimalObject != null || !DecimalGuid.HasValue)
                    return;
                // Cancellation is checked here, by the token passed to GetAsync and before storing.
                if (token.IsCancellationRequested)
                    return;
                var obj = await DecimalBusiness.GetAsync(ContextGuid, DecimalGuid.Value, token);

                if (token.IsCancellationRequested)
                    return;
                _decimalObject = obj;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public decimal DecimalPrice { get; set; }

        /// <summary>
        /// True when the product has a positive quantity in the second, third or fourth unit,
        /// checked in that order; the async lookups run only while earlier ones gave zero. Without
        /// product info the answer is false; errors are logged and rethrown.
        /// </summary>
        public async Task<bool> GetIsMultivahedAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (_prdInfo == null) return false;

                var qt = _prdInfo.V2Qt > decimal.Zero;

                if (!qt)
                    qt = await _prdInfo.GetV3QtAsync(token, tranName) > decimal.Zero;

                if (!qt)
                    qt = await _prdInfo.GetV4QtAsync(token, tranName) > decimal.Zero;

                return qt;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// For any factor type other than Poreseh the price is visible. For Poreseh it requires the
        /// current cashier's user to have SeeLastPrice set to true, so a missing cashier or user
        /// hides it. MasterOrder is used without a null check here.
        /// </summary>
        public async Task<bool> GetPriceVisibleAsync(CancellationToken token = default, string tranName = "")
        {
            var casher = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
            var access = casher == null ? null : await casher.GetUserAsync(token, tranName);
            return MasterOrder.FactorType != Document.Poreseh
                                        || MasterOrder.FactorType == Document.Poreseh && access?.UserAccess.Product.SeeLastPrice == true;
        }
        /// <summary>
        /// Every check that fails returns false, in this order: master order present, master order
        /// allows editing, moein not Tedadi, current cashier user found, then the per-document
        /// right. The line value tags the log entry with the last step reached.
        /// </summary>
        public async Task<bool> PriceEnableAsync(CancellationToken token = default, string tranName = "")
        {
            var line = 0;
            try
            {
                if (MasterOrder == null) return false;

                line = 1000;
                if (!await MasterOrder.EnableEditPrice(token, tranName)) return false;

                line = 1;
                if (MasterOrder?.Moein != null && MasterOrder.Moein.Tedadi) return false;

                line = 2;
                var casher = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);

                line = 3;
                var access = casher == null ? null : await casher.GetUserAsync(token, tranName);
                if (access == null) return false;

                line = 4;
                // Each document type maps to its own edit-price right. Poreseh also needs
                // GetPriceVisibleAsync, both production order types share one right, and any
                // unlisted type is refused.
                switch (MasterOrder.FactorType)
                {
                    case Document.SellOrder:
                        return access.UserAccess.Sell.Sell_EditPrice;
                    case Document.BuyOrder:
                        return access.UserAccess.Buy.Buy_EditPrice;
                    case Document.BackBuyOrder:
                        return access.UserAccess.BackBuy.BackBuy_EditPrice;
                    case Document.BackSellOrder:
                        return access.UserAccess.BackSell.BackSell_EditPrice;
                    case Document.PishFactor:
                        return access.UserAccess.PishFacotr.PishFactor_EditPrice;
                    case Document.PreBuyOrder:
                        return access.UserAccess.PreBuy.PreBuy_EditPrice;
                    case Document.Poreseh:
                        return access.UserAccess.Zayeat.Zayeat_EditPrice && await GetPriceVisibleAsync(token, tranName);
                    case Document.HavaleBeyneiAnbari:
                        return access.UserAccess.HavaleBeyneAnbar.EditPrice;
                    case Document.AnbarGardani:
                        return access.UserAccess.AnbarGardani.EditPrice;
                    case Document.AmaniVared:
                        return access.UserAccess.AmaniVarede.EditPrice;
                    case Document.AmaniSadere:
                        return access.UserAccess.AmaniSadere.EditPrice;
                    case Document.TolidOrder:
                    case Document.TolidMasarefOrder:
                        return access.UserAccess.Tolid.EditPriceMahsul;
                    case Document.MavadMasraf:
                        return access.UserAccess.Tolid.EditPriceMavad;
                    default:
                        return false;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, $"#Line_{line}");
                throw;
            }
        }

        /// <summary>
        /// Empty until the background load started by DecimalGuid has stored an object.
        /// </summary>
        public string DecimalName => _decimalObject?.NameForDisplay ?? "";

        /// <summary>
        /// DecimalQt scaled by the row quantity.
        /// </summary>
        public decimal DecimalSum => DecimalQt * Quantity;

        public Guid? PriceTypeGuid { get; set; }
        #endregion
        #region kb4r object
        /// <summary>
        /// درصد تخفیف به صورت دسکریپتور
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public decimal DiscountPercent => _discount.GetPercent(RowSum + Discount);

        /// <summary>
        /// مسیر تغییر درصد تخفیف به تخفیف
        /// </summary>
        public Task SetDiscountPercentAsync(EnSystem system, decimal value, CancellationToken token = default(CancellationToken))
        {
            // The percent is applied to RowSum plus Discount, the row amount before discount: with
            // RowSum 900 and Discount 100, a value of 10 is taken against 1,000. The work is
            // synchronous; errors are logged and a completed task is returned.
            try
            {
                if (_discount.SetPercentString(value.ToString(), RowSum + Discount) && OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, new EventArgs(), token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return Task.CompletedTask;
        }




        /// <summary>
        /// درصد ویزیتور1
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public float VisitorPrice1Percent
        {
            // The percent is measured against RowSum, which already has the discount taken off,
            // and is narrowed to float; a failure reads as zero.
            get
            {
                try
                {
                    return (float)_visitor1.GetPercent(RowSum);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return 0;
            }
            // The float goes in as text; OnVisitorChanged fires only when SetPercentString reports
            // a change.
            set
            {
                if (_visitor1.SetPercentString(value.ToString(), RowSum) && OnVisitorChanged != null)
                    RaiseEvent(OnVisitorChanged, this, new EventArgs());
            }
        }

        /// <summary>
        /// درصد ویزیتور2
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public float VisitorPrice2Percent
        {
            // Same percent rules as VisitorPrice1Percent, for the second visitor.
            get
            {
                try
                {
                    return (float)_visitor2.GetPercent(RowSum);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return 0;
            }
            set
            {
                if (_visitor2.SetPercentString(value.ToString(), RowSum) && OnVisitorChanged != null)
                    RaiseEvent(OnVisitorChanged, this, new EventArgs());
            }
        }

        /// <summary>
        /// درصد ویزیتور3
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public float VisitorPrice3Percent
        {
            // Same percent rules as VisitorPrice1Percent, for the third visitor.
            get
            {
                try
                {
                    return (float)_visitor3.GetPercent(RowSum);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return 0;
            }
            set
            {
                if (_visitor3.SetPercentString(value.ToString(), RowSum) && OnVisitorChanged != null)
                    RaiseEvent(OnVisitorChanged, this, new EventArgs());
            }
        }

        /// <summary>
        /// Formats the row sum as a whole number with group separators for display.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string RowSumForDisplay => RowSum.ToString("N0");

        /// <summary>
        /// درصد ویزیتور4
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public float VisitorPrice4Percent
        {
            // Same percent rules as VisitorPrice1Percent, for the fourth visitor.
            get
            {
                try
                {
                    return (float)_visitor4.GetPercent(RowSum);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return 0;
            }
            set
            {
                if (_visitor4.SetPercentString(value.ToString(), RowSum) && OnVisitorChanged != null)
                    RaiseEvent(OnVisitorChanged, this, new EventArgs());
            }
        }
        #endregion Percent

        /// <summary>
        /// Can be null; PriceEnableAsync and the visitor getters check for that,
        /// GetPriceVisibleAsync does not.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public OrderBusiness MasterOrder { get; internal set; }

        /// <summary>
        /// Zero when no product info is loaded.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public decimal ProductWeight => _prdInfo?.Weight??decimal.Zero;

        /// <summary>
        /// Rounded to three decimals, e.g. weight 0.3333 at quantity 3 gives 0.9999, shown as
        /// 1.000.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public decimal TotalProductWeight => Math.Round(ProductWeight * Quantity, 3);
    }
}
