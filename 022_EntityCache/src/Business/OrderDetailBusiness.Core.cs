using EntityCache.Business.Accounting;
using EntityCache.Utilities;

using PacketParser.Entities;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Utilities;

namespace EntityCache.Business
{
    /// <summary>
    /// The row fields of an order line (product, quantity, unit, price, discount, tax, marketer
    /// shares, depot), its events and the recalculations the other pieces of OrderDetailBusiness call.
    /// </summary>
    public partial class OrderDetailBusiness
    {
        #region ========== رویدادها

        public event PropertyChangedEventHandler PropertyChanged;
        public event Func<object, EventArgs, Task> OnRowSumChanged;
        public event Func<object, EventArgs, Task> OnQuantityChanged;
        public event Func<object, EventArgs, Task> OnVisitorChanged;
        public event Func<object, EventArgs, Task> OnDecimalChanged;
        /// <summary>پس از Dispose ردیف خبر می دهد تا فاکتور آن را از فهرست بردارد</summary>
        public event Func<object, Task> OnDisposed;

        #endregion

        #region ========== فیلدها

        private Guid _productGuid;
        private decimal? _quantity;
        private decimal? _v2Qt;
        private Guid? _vGuid;
        private decimal _price;
        private Guid _depotGuid;
        private ProductCompactBusiness _prdInfo;
        private decimal _hazinePrice1;
        private decimal _hazinePrice2;
        private decimal _hazinePrice3;
        private decimal _hazinePrice4;
        private decimal _hazinePrice5;
        private Guid? _decimalGuid;
        private DecimalBusiness _decimalObject;
        private CancellationTokenSource _loadDecimalToken;
        private readonly PercentagePropertyContainer _discount = new PercentagePropertyContainer();
        private readonly PercentagePropertyContainer _tax = new PercentagePropertyContainer();
        private readonly PercentagePropertyContainer _avarez = new PercentagePropertyContainer();
        private readonly PercentagePropertyContainer _visitor1 = new PercentagePropertyContainer();
        private readonly PercentagePropertyContainer _visitor2 = new PercentagePropertyContainer();
        private readonly PercentagePropertyContainer _visitor3 = new PercentagePropertyContainer();
        private readonly PercentagePropertyContainer _visitor4 = new PercentagePropertyContainer();

        #endregion

        #region ========== سازنده

        public OrderDetailBusiness() { }

        public OrderDetailBusiness(string contextGuid, OrderBusiness parent)
        {
            ContextGuid = contextGuid;
            MasterOrder = parent;
            Guid = Guid.NewGuid();
            Modified = DateTime.Now;
            OrderDetState = EntityChangeSt.New;
        }

        /// <summary>
        /// ردیف تازه ای برای فاکتور parent می سازد؛ انبار پیش فرض صندوق دار جاری روی آن نشانده می شود
        /// </summary>
        public static Task<OrderDetailBusiness> GetOrderDetailBusinessAsync(string contextGuid, OrderBusiness parent,
            CancellationToken token = default, string tranName = "")
            => OrderDetailFactoryAsync(contextGuid, parent, token, tranName);

        public static async Task<OrderDetailBusiness> OrderDetailFactoryAsync(string dataGuid, OrderBusiness parent,
            CancellationToken token = default, string tranName = "")
        {
            var det = new OrderDetailBusiness(dataGuid, parent);
            var cashier = await CashierBusiness.GetCurrentCashierAsync(dataGuid, token);
            det._depotGuid = cashier?.DepotGuid ?? Guid.Empty;
            return det;
        }

        #endregion

        #region ========== مشخصات ردیف

        public string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public int Ordinal { get; set; }
        public string Description { get; set; }
        public string Serial { get; set; }
        public string ProductName { get; set; }
        public string ProductVahed { get; set; }
        public decimal? Price2 { get; set; }
        public EnPriceType PriceType { get; set; }
        public EntityChangeSt OrderDetState { get; set; }
        public Guid? GrouppingGuid { get; set; }
        public Guid? TolidFormulaGuid { get; set; }
        public short TolidFormulaIndex { get; set; }
        public decimal DecimalQt { get; set; }
        /// <summary>قیمت به دست کاربر عوض شده و با عوض شدن کالا دوباره خوانده نمی شود</summary>
        public bool ChangeInPrice { get; set; }
        /// <summary>تخفیف به دست کاربر عوض شده و از سطح قیمت خوانده نمی شود</summary>
        public bool ChangeInDiscount { get; set; }
        /// <summary>ردیف کالا (نه خدمت)؛ بی اطلاعات کالا، کالا شمرده می شود</summary>
        public bool IsKala => _prdInfo == null || _prdInfo.Type != EnProductType.Service;
        /// <summary>کد کالای ردیف</summary>
        public string Code => _prdInfo?.IdProduct ?? "";
        /// <summary>ردیف از پایگاه داده خوانده شده و در حال ویرایش است</summary>
        public bool IsEdit { get; set; }

        /// <summary>ردیف های زیرگروه این ردیف (ردیف هایی که GrouppingGuid آنها Guid این ردیف است)</summary>
        public List<OrderDetailBusiness> DetailList { get; } = new List<OrderDetailBusiness>();

        public Guid ProductGuid => _productGuid;
        public Task SetProductGuidAsync(Guid value, EnSystem system, CancellationToken token = default, string tranName = "")
            => SetProductGuidAsync(value, system, false, token, tranName);

        public ProductCompactBusiness GetPrdInfo(string tranName = "") => _prdInfo;

        public async Task<ProductCompactBusiness> GetPrdInfoAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            if (_prdInfo == null && _productGuid != Guid.Empty)
                _prdInfo = await ProductCompactBusiness.GetAsync(ContextGuid, _productGuid, token, tranName);
            return _prdInfo;
        }

        #endregion

        #region ========== انبار

        public Guid DepotGuid => _depotGuid;
        public Guid GetDepotGuid() => _depotGuid;
        public Task<Guid> GetDepotGuidAsync(CancellationToken token = default, string tranName = "") => Task.FromResult(_depotGuid);

        public Task SetDepotGuidAsync(Guid value, CancellationToken token = default, string tranName = "")
        {
            _depotGuid = value;
            return Task.CompletedTask;
        }

        public void SetDepotGuid(Guid value, EnSystem system, string tranName = "") => _depotGuid = value;

        #endregion

        #region ========== مقدار، واحد، قیمت

        public decimal Quantity => _quantity ?? decimal.Zero;
        public string QuantityString => PacketParser.Utilities.ToString(Quantity, 3);
        public decimal? V2Qt => _v2Qt;
        public string V2QtString => _v2Qt.HasValue ? PacketParser.Utilities.ToString(_v2Qt.Value, 3) : "";
        public Guid? VGuid => _vGuid;
        /// <summary>مقدار به واحد دوم برای نمایش</summary>
        public string Quantity2String => V2QtString;

        /// <summary>
        /// مقدار ردیف را عوض می کند و تخفیف، پورسانت بازاریاب و مالیات را با مقدار تازه دوباره حساب می کند
        /// </summary>
        /// <summary>مقدار و مقدار واحد دوم خوانده شده از پایگاه داده را بی محاسبه دوباره می نشاند</summary>
        public void SetQtAndQt2FromMapper(decimal quantity, decimal? v2Qt)
        {
            _quantity = quantity;
            _v2Qt = v2Qt;
        }

        public async Task SetQuantityAsync(EnSystem system, decimal quantity, CancellationToken token = default, string tranName = "")
        {
            var tax = TaxPercent;
            var avarez = AvarezPercent;
            _quantity = quantity;
            await UpdateDiscountPriceAsync(tax, avarez, system, token, tranName);
            if (IsDisposed) return;
            await UpdateVisitorPricesAsync(system, token, tranName);
            await UpdateTax_AvarexAsync(system, tranName, token);
            if (OnQuantityChanged != null)
                await RaiseEvent(OnQuantityChanged, this, EventArgs.Empty, token);
            if (OnRowSumChanged != null)
                await RaiseEvent(OnRowSumChanged, this, EventArgs.Empty, token);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Quantity)));
        }

        /// <summary>
        /// واحد دوم ردیف را عوض می کند؛ مقدار واحد دوم با ضریب تازه دوباره به مقدار اصلی برگردانده می شود
        /// </summary>
        public async Task SetVGuidAsync(EnSystem system, Guid? value, CancellationToken token = default, string tranName = "")
        {
            if (_vGuid == value) return;
            _vGuid = value;
            if (_v2Qt.HasValue)
                await SetV2QtAsync(system, _v2Qt, token, tranName);
        }

        /// <summary>ضریب واحد دوم نسبت به واحد اصلی کالا؛ بدون واحد دوم صفر است</summary>
        public Task<decimal> GetV2ZaribAsync()
            => Task.FromResult((_vGuid ?? Guid.Empty) == Guid.Empty ? decimal.Zero : _prdInfo?.V2Qt ?? decimal.Zero);

        public decimal V2Zarib => (_vGuid ?? Guid.Empty) == Guid.Empty ? decimal.Zero : _prdInfo?.V2Qt ?? decimal.Zero;

        public decimal Price => _price;

        public async Task SetPriceAsync(EnSystem system, decimal value, CancellationToken token = default, string tranName = "")
        {
            if (_price == value) return;
            var tax = TaxPercent;
            var avarez = AvarezPercent;
            _price = value;
            await UpdateDiscountPriceAsync(tax, avarez, system, token, tranName);
            await UpdateVisitorPricesAsync(system, token, tranName);
            await UpdateTax_AvarexAsync(system, tranName, token);
            if (OnRowSumChanged != null)
                await RaiseEvent(OnRowSumChanged, this, EventArgs.Empty, token);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Price)));
        }

        /// <summary>قیمت های تعریف شده کالای ردیف در سطح های قیمت (نخستین آنها قیمت پیش فرض ردیف است)</summary>
        public async Task<IEnumerable<PacketParser.BusinessLayer.Models.ProductPriceRelationModel>> GetAllPricesAsync(EnSystem system,
            CancellationToken token = default, string tranName = "")
        {
            if (_productGuid == Guid.Empty)
                return Enumerable.Empty<PacketParser.BusinessLayer.Models.ProductPriceRelationModel>();
            var prices = await Products.ProductPriceRelationBusiness.GetAllAsync(ContextGuid, system,
                new PacketParser.Filters.ProductPriceRelationFilter { ProductGuid = _productGuid }, token, tranName);
            return prices?.Where(p => p != null && p.Status) ?? Enumerable.Empty<PacketParser.BusinessLayer.Models.ProductPriceRelationModel>();
        }

        /// <summary>
        /// بهای واحد و تخفیفی که جمع ردیف را به مبلغ کل داده شده می رساند: بهای واحد به ریال کامل بالا گرد می شود
        /// و مازاد آن (تعداد × بهای واحد − مبلغ کل) تخفیف ردیف است؛ با تعداد صفر هر دو صفرند
        /// </summary>
        public Task<PacketParser.BusinessLayer.Models.Order.OrderCalculateUnitPriceModel> CalculateUnitPriceAsync(decimal totalPrice,
            CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            var quantity = Math.Round(Quantity, 3);
            var unitPrice = quantity == 0 ? 0 : Math.Ceiling(totalPrice / quantity);
            return Task.FromResult(new PacketParser.BusinessLayer.Models.Order.OrderCalculateUnitPriceModel
            {
                ProductGuid = ProductGuid, ProductCode = Code, ProductName = ProductNameForDisplay, Quantity = quantity,
                UnitPrice = unitPrice, Discount = quantity == 0 ? 0 : Math.Floor(quantity * unitPrice) - totalPrice,
                TotalPrice = totalPrice
            });
        }

        #endregion

        #region ========== تخفیف، مالیات، عوارض، بازاریاب

        public decimal Discount => _discount.GetPrice();

        public async Task SetDiscountAsync(EnSystem system, decimal value, CancellationToken token = default, string tranName = "")
        {
            if (!_discount.SetPrice(value)) return;
            _discount.SetPriceString(value.ToString(), Quantity);
            await UpdateVisitorPricesAsync(system, token, tranName);
            await UpdateTax_AvarexAsync(system, tranName, token);
            if (OnRowSumChanged != null)
                await RaiseEvent(OnRowSumChanged, this, EventArgs.Empty, token);
        }

        decimal IOrderDetail.Tax { get => Tax; set => SetTax(default, value); }

        public decimal TaxPercent { get => _tax.GetPercent(RowSum); set => _tax.SetPercentString(value.ToString(), RowSum); }
        public decimal AvarezPercent { get => _avarez.GetPercent(RowSum); set => _avarez.SetPercentString(value.ToString(), RowSum); }

        public string TaxPercentString
        {
            get => PacketParser.Utilities.ToString(TaxPercent, 3);
            set
            {
                if (_tax.SetPercentString(value, RowSum) && OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, EventArgs.Empty);
            }
        }

        /// <summary>مالیات بر ارزش افزوده در این فاکتور فعال است (فاکتورهای اصلاحی و توافقی مالیات ندارند)</summary>
        public bool GetTaxEnable(CancellationToken token = default, string tranName = "")
            => MasterOrder == null || MasterOrder.FactorType != Document.Tavafogh;

        /// <summary>تخفیف ردیف را با مقدار و قیمت تازه دوباره حساب می کند و درصد مالیات و عوارض را نگه می دارد</summary>
        private Task UpdateDiscountPriceAsync(decimal taxPercent, decimal avarezPercent, EnSystem system,
            CancellationToken token = default, string tranName = "")
        {
            _discount.UpdatePrice(Quantity, Math.Floor(Math.Round(Quantity, 3) * Price), 0);
            if (taxPercent > 0)
                _tax.SetPercentString(taxPercent.ToString(), RowSum);
            if (avarezPercent > 0)
                _avarez.SetPercentString(avarezPercent.ToString(), RowSum);
            return Task.CompletedTask;
        }

        public Task UpdateVisitorPricesAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var changed = _visitor1.UpdatePrice(Quantity, RowSum, 0);
            changed |= _visitor2.UpdatePrice(Quantity, RowSum, 0);
            changed |= _visitor3.UpdatePrice(Quantity, RowSum, 0);
            changed |= _visitor4.UpdatePrice(Quantity, RowSum, 0);
            if (changed && OnVisitorChanged != null)
                return RaiseEvent(OnVisitorChanged, this, EventArgs.Empty, token);
            return Task.CompletedTask;
        }

        public Task UpdateTax_AvarexAsync(EnSystem system, string tranName = "", CancellationToken token = default)
        {
            var changed = _tax.UpdatePrice(Quantity, RowSum, 0);
            changed |= _avarez.UpdatePrice(Quantity, RowSum, 0);
            if (changed && OnRowSumChanged != null)
                return RaiseEvent(OnRowSumChanged, this, EventArgs.Empty, token);
            return Task.CompletedTask;
        }

        #endregion

        #region ========== چاپ و نمایش

        /// <summary>درصدهای تخفیف پلکانی ردیف (مثلا 10+5)؛ در شرح سند و چاپ کنار شرح ردیف می آید</summary>
        public string SteppedDiscount { get; set; }
        public string Unit2 { get; set; }
        public string ProductNameForDisplay => ProductName ?? "";
        public string QuantityUnitForDisplay => $"{QuantityString} {ProductVahed}".Trim();
        public string QtWithVahedPrint() => $"{QuantityString} {ProductVahed}".Trim();

        /// <summary>مقدار برای چاپ: با واحد دوم، مقدار واحد دوم و نام آن؛ وگرنه مقدار اصلی</summary>
        public string QuantityForPrint =>
            (_vGuid ?? Guid.Empty) != Guid.Empty && _v2Qt.HasValue ? $"{V2QtString} {Unit2}".Trim() : QuantityString;

        public string RowDescriptionForPrint =>
            string.IsNullOrEmpty(SteppedDiscount) ? Description ?? "" : $"{Description} (تخفیف: {SteppedDiscount} درصد)";

        public string DiscountString => Discount.ToString("N0");

        public string DiscountPercentString
        {
            get => DiscountPercent > 0 ? PacketParser.Utilities.ToString(DiscountPercent, 3) : "";
            set
            {
                if (string.IsNullOrWhiteSpace(value)) return;
                if (_discount.SetPercentString(value, Math.Floor(Math.Round(Quantity, 3) * Price)) && OnRowSumChanged != null)
                    RaiseEvent(OnRowSumChanged, this, EventArgs.Empty);
            }
        }

        #endregion

        #region ========== سند حسابداری

        /// <summary>تفصیلی کالای ردیف؛ اگر ردیف تفصیلی خود را ندارد تفصیلی کالای فاکتور به کار می رود</summary>
        public Guid? ProductTafsilGuid { get; set; }

        public Task<Guid?> GetProductTafsilGuidAsync(CancellationToken token = default)
            => Task.FromResult(ProductTafsilGuid ?? MasterOrder?.ProductTafsilGuid);

        /// <summary>بخشی از مالیات ردیف که کسرشدنی نیست و به بهای تمام شده کالا افزوده می شود</summary>
        public decimal TaxImpactonCost { get; set; }

        /// <summary>
        /// آخرین بهای واحد کالا در انبار ردیف: بهای واحد مانده (RemUnitPrice) آخرین ردیف کاردکس کالا تا تاریخ
        /// فاکتور. سند بهای کالای فروش رفته (دائمی) آن را در مقدار ردیف ضرب می کند؛ کالای بی کاردکس بهای صفر دارد.
        /// </summary>
        public async Task<decimal> GetUnitLastCostAsync(CancellationToken token = default, string tranName = "")
        {
            if (_productGuid == Guid.Empty)
                return decimal.Zero;
            var filter = new PacketParser.Filters.KardexFilter
            {
                PrdGuid = _productGuid,
                DepotGuid = _depotGuid == Guid.Empty ? (Guid?)null : _depotGuid,
                Date2 = MasterOrder?.GetDate(),
            };
            var rows = (await KardexBusiness.GetAllAsync(ContextGuid, filter, token, tranName))?.value;
            var last = rows?.Where(q => q.DetailGuid != Guid && q.RemUnitPrice.HasValue)
                .OrderBy(q => q.DateM).ThenBy(q => q.Ordinal).LastOrDefault();
            return last?.RemUnitPrice ?? decimal.Zero;
        }

        /// <summary>بهای تمام شده ردیف که سند بهای کالای فروش رفته (دائمی) برای آن نوشته می شود</summary>
        public decimal TotalCostPrice { get; set; }

        #endregion

        #region ========== سریال

        /// <summary>سریال های کالای ردیف</summary>
        public List<Accounting.PrdSerialBusiness> SerialStr { get; set; } = new List<Accounting.PrdSerialBusiness>();
        public void ClearSerialList() => SerialStr?.Clear();

        #endregion

        #region ========== Dispose

        public override void Dispose()
        {
            if (IsDisposed) return;
            base.Dispose();
            IsDisposed = true;
            if (OnDisposed != null)
                OnDisposed.Invoke(this);
        }

        #endregion
    }
}
