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
            ProductName = product?.Name ?? "";
            ProductVahed = product?.VahedName ?? "";
        }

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
            DepotName = depot?.Name ?? "";
        }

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

        /// <summary>مقدار پیش فرض تنظیمات (double) برای ردیف تازه</summary>
        public Task SetQuantityAsync(EnSystem system, double value, CancellationToken token = default, string tranName = "")
            => SetQuantityAsync(system, (decimal)value, token, tranName);

        /// <summary>مقدار به واحد دوم؛ بی واحد دوم نگه داشته نمی شود</summary>
        public Task SetV2QtAsync(decimal? value, CancellationToken token = default, string tranName = "")
        {
            _v2Quantity = _v2Guid == null ? null : value;
            return Task.CompletedTask;
        }

        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction,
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
