using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DepotReceipt;

namespace EntityCache.Business.Accounting.DepotReceipt
{
    /// <summary>
    /// A row of a depot receipt or remittance: which product, in which depot, how much (in the main
    /// unit, and optionally in a second unit). The receipt (MasterItem) holds the rows and drops a
    /// row when it is disposed.
    /// </summary>
    public class DepotReceiptDetailBusiness : PacketParser.Entities.Serializable<DepotReceiptDetailBusiness>, IDepotReceiptDetail, PacketParser.Entities.Interfaces.IHasContext
    {
        private Guid _productGuid;
        private Guid _depotGuid;
        private Guid? _v2Guid;
        private decimal _quantity;
        private decimal? _v2Quantity;
        private ProductCompactBusiness _prdInfo;

        /// <summary>پس از Dispose ردیف خبر می دهد تا رسید آن را از فهرست بردارد</summary>
        public event Func<object, EventArgs, Task> OnDisposed;

        public DepotReceiptDetailBusiness(string contextGuid, DepotReceiptBusiness master = null)
        {
            ContextGuid = contextGuid;
            MasterItem = master;
            MasterGuid = master?.Guid ?? Guid.Empty;
        }

        public static Task<DepotReceiptDetailBusiness> GetFactoryAsync(string contextGuid, DepotReceiptBusiness master,
            CancellationToken token = default, string tranName = "")
            => Task.FromResult(new DepotReceiptDetailBusiness(contextGuid, master) { Guid = Guid.NewGuid(), Modified = DateTime.Now });

        public string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public Guid MasterGuid { get; set; }
        public DepotReceiptBusiness MasterItem { get; set; }
        public string Description { get; set; }
        public int Ordinal { get; set; }
        public Guid? ReferenceGuid { get; set; }
        /// <summary>علامت حمل ردیف (ShippingMark رسید) و نام آن</summary>
        public Guid? ShippingMarkGuid { get; set; }
        public string ShippingMarkName { get; set; } = "";
        /// <summary>وضعیت تغییر ردیف (خوانده شده از پایگاه داده، تازه، ویرایش شده)</summary>
        public EntityChangeSt ChangeStatus { get; set; } = EntityChangeSt.New;

        /// <summary>سریال های کالای ردیف</summary>
        public System.Collections.Generic.List<PrdSerialBusiness> SerialStr { get; set; } = new System.Collections.Generic.List<PrdSerialBusiness>();

        /// <summary>سریال را (یک بار) به سریال های ردیف می افزاید</summary>
        public Task SetSerialAsync(PrdSerialBusiness serial, EnSystem system)
        {
            if (serial == null) return Task.CompletedTask;
            SerialStr ??= new System.Collections.Generic.List<PrdSerialBusiness>();
            if (!System.Linq.Enumerable.Any(SerialStr, q => q.Guid == serial.Guid))
                SerialStr.Add(serial);
            return Task.CompletedTask;
        }

        public Guid ProductGuid => _productGuid;
        public Guid DepotGuid => _depotGuid;
        public Guid? V2Guid => _v2Guid;
        public decimal Quantity => _quantity;
        public decimal? V2Quantity => _v2Quantity;

        /// <summary>کالای ردیف؛ با عوض شدن کالا واحد دوم و مقدار آن پاک می شود</summary>
        public async Task SetProductGuidAsync(Guid value, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            if (_productGuid != value)
            {
                _v2Guid = null;
                _v2Quantity = null;
            }
            _productGuid = value;
            var product = value == Guid.Empty ? null : await ProductCompactBusiness.GetAsync(ContextGuid, value, token, tranName);
            _prdInfo = product;
            ProductName = product?.Name ?? "";
            ProductVahed = product?.VahedName ?? "";
        }

        /// <summary>کالای با این کد را در ردیف می نشاند؛ کد ناشناخته ردیف را دست نمی زند</summary>
        public async Task SetProductCodeAsync(string code, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            if (string.IsNullOrWhiteSpace(code)) return;
            var prd = await ProductCompactBusiness.GetAsync(ContextGuid, code.Trim(), system, true, tranName, _depotGuid == Guid.Empty ? (Guid?)null : _depotGuid, token);
            if (prd == null || prd.Guid == Guid.Empty) return;
            await SetProductGuidAsync(prd.Guid, system, token, tranName);
        }

        /// <summary>کالای ردیف (کد، شرح، واحد دوم و ضریب آن)؛ با گزینش کالا خوانده می شود</summary>
        public async Task<ProductCompactBusiness> GetPrdInfoAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            if (_prdInfo == null && _productGuid != Guid.Empty)
                _prdInfo = await ProductCompactBusiness.GetAsync(ContextGuid, _productGuid, token, tranName);
            return _prdInfo;
        }

        public string ProductCode => _prdInfo == null ? "" : _prdInfo.Code.ToString();
        public string ProductDescription => _prdInfo?.Description ?? "";

        /// <summary>کالای ردیف واحد دوم دارد</summary>
        public async Task<bool> GetIsMultiUnitAsync(CancellationToken token = default)
            => ((await GetPrdInfoAsync(EnSystem.None, token))?.V2Guid ?? Guid.Empty) != Guid.Empty;

        /// <summary>هر واحد دوم چند واحد اصلی است؛ بی واحد دوم صفر</summary>
        public async Task<decimal> GetV2ZaribAsync(CancellationToken token = default)
            => (_v2Guid ?? Guid.Empty) == Guid.Empty ? decimal.Zero : (await GetPrdInfoAsync(EnSystem.None, token))?.V2Qt ?? decimal.Zero;

        /// <summary>واحد اصلی و واحد دوم کالا، برای گزینش واحد ردیف</summary>
        public async Task<System.Collections.Generic.List<OrderDetailBusiness.DisplayMultiVahed>> GetMultiUnitListAsync(EnSystem system, CancellationToken token = default)
        {
            var prd = await GetPrdInfoAsync(system, token);
            var list = new System.Collections.Generic.List<OrderDetailBusiness.DisplayMultiVahed>();
            if (prd == null) return list;
            list.Add(new OrderDetailBusiness.DisplayMultiVahed { Guid = prd.GuidVahed, Name = prd.VahedName, Quantity = 1 });
            if ((prd.V2Guid ?? Guid.Empty) != Guid.Empty)
                list.Add(new OrderDetailBusiness.DisplayMultiVahed { Guid = prd.V2Guid.Value, Name = PrdVahedBusiness.Get(ContextGuid, prd.V2Guid.Value)?.Name ?? "", Quantity = prd.V2Qt });
            return list;
        }

        /// <summary>نام واحد دوم ردیف ("" بی واحد دوم)</summary>
        public string Unit2 => (_v2Guid ?? Guid.Empty) == Guid.Empty ? "" : PrdVahedBusiness.Get(ContextGuid, _v2Guid.Value)?.Name ?? "";

        /// <summary>مقدار به واحد دوم برای نمایش ("" بی آن)</summary>
        public string Quantity2String => _v2Quantity.HasValue ? PacketParser.Utilities.ToString(_v2Quantity.Value, 3) : "";

        /// <summary>نام کالای ردیف، با گزینش کالا خوانده می شود</summary>
        public string ProductName { get; private set; } = "";

        /// <summary>نام واحد کالای ردیف، با گزینش کالا خوانده می شود</summary>
        public string ProductVahed { get; private set; } = "";

        /// <summary>مقدار ردیف برای نمایش (تا سه رقم اعشار)</summary>
        public string QuantityString => PacketParser.Utilities.ToString(Quantity, 3);

        public async Task SetDepotGuidAsync(Guid value, CancellationToken token = default, string tranName = "")
        {
            _depotGuid = value;
            var depot = value == Guid.Empty ? null : await EntityCache.Business.DepotBusiness.GetAsync(ContextGuid, value, token, tranName);
            DepotInfo = depot;
            DepotName = depot?.Name ?? "";
        }

        /// <summary>انبار ردیف، با گزینش انبار خوانده می شود</summary>
        public EntityCache.Business.DepotBusiness DepotInfo { get; private set; }

        /// <summary>نام انبار ردیف، با گزینش انبار خوانده می شود</summary>
        public string DepotName { get; private set; } = "";

        public Task SetV2GuidAsync(EnSystem system, Guid? value, CancellationToken token = default, string tranName = "")
        {
            _v2Guid = value == Guid.Empty ? null : value;
            if (_v2Guid == null)
                _v2Quantity = null;
            return Task.CompletedTask;
        }

        public Task SetQuantityAsync(EnSystem system, decimal value, CancellationToken token = default, string tranName = "")
        {
            _quantity = value;
            return Task.CompletedTask;
        }

        /// <summary>مقداری که در جعبه نوشته شده (جداکننده های هزارگان پذیرفته می شود)</summary>
        public Task SetQuantityStringAsync(EnSystem system, string value, CancellationToken token = default, string tranName = "")
            => SetQuantityAsync(system, PacketParser.Utilities.ParseToDecimal((value ?? "").Replace(",", "").Replace("٬", "").Trim(), 0m), token, tranName);

        /// <summary>مقدار پیش فرض تنظیمات (double) برای ردیف تازه</summary>
        public Task SetQuantityAsync(EnSystem system, double value, CancellationToken token = default, string tranName = "")
            => SetQuantityAsync(system, (decimal)value, token, tranName);

        /// <summary>مقدار به واحد دوم؛ بی واحد دوم نگه داشته نمی شود، با آن مقدار اصلی ردیف (مقدار ضرب در ضریب) می شود</summary>
        public async Task SetV2QtAsync(decimal? value, CancellationToken token = default, string tranName = "")
        {
            _v2Quantity = _v2Guid == null ? null : value;
            var zarib = await GetV2ZaribAsync(token);
            if (_v2Quantity.HasValue && zarib > decimal.Zero)
                _quantity = _v2Quantity.Value * zarib;
        }

        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction = false,
            CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            if (isDeleteAction)
                return Task.FromResult(res);
            if (_productGuid == Guid.Empty)
                res.AddError(system, $"در ردیف {Ordinal} کالا انتخاب نشده است");
            if (_depotGuid == Guid.Empty)
                res.AddError(system, $"در ردیف {Ordinal} انبار انتخاب نشده است");
            if (_quantity <= decimal.Zero)
                res.AddError(system, $"در ردیف {Ordinal} مقدار وارد نشده است");
            return Task.FromResult(res);
        }

        public override void Dispose()
        {
            if (IsDisposed) return;
            base.Dispose();
            IsDisposed = true;
            OnDisposed?.Invoke(this, EventArgs.Empty);
        }
    }
}
