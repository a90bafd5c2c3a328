using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Gift;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The fields of an order line that the order-detail repository (JallaLio) stores and loads with it:
    /// its loading record (Abad), serials, sub-rows, coupon and reference lines, fee/profit/cost prices,
    /// stepped discount, gifts and the percentage modes of its discount, tax and duty.
    /// </summary>
    public partial class OrderDetailBusiness
    {
        /// <summary>کالای ردیف را می نشاند (شکل فراخوانی فرم ها و مخزن ردیف ها: اول سیستم)</summary>
        public Task SetProductGuidAsync(EnSystem system, Guid value, bool isLoadOriginalPrice, string tranName = "", CancellationToken token = default)
            => SetProductGuidAsync(value, system, isLoadOriginalPrice, token, tranName);

        /// <summary>مشخصات بارگیری ردیف</summary>
        public OrderDepot.OrderAbadBusiness AbadStr { get; set; }

        /// <summary>سریال را (یک بار) به سریال های ردیف می افزاید</summary>
        public Task SetSerialAsync(PrdSerialBusiness serial)
        {
            if (serial == null) return Task.CompletedTask;
            SerialStr ??= new List<PrdSerialBusiness>();
            if (!SerialStr.Any(q => q.Guid == serial.Guid))
                SerialStr.Add(serial);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Ties a sub-row (a grouped cost line) to this row and keeps it in DetailList: the order's
        /// ListKala drops sub-rows from the order's own rows, and the save writes them from here.
        /// </summary>
        public Task AddDetailListAsync(string caller, EnSystem system, OrderDetailBusiness det, CancellationToken token = default, string tranName = "")
        {
            if (det == null) return Task.CompletedTask;
            GrouppingGuid ??= Guid;
            det.GrouppingGuid = Guid;
            if (!DetailList.Contains(det))
                DetailList.Add(det);
            return Task.CompletedTask;
        }

        /// <summary>نوع کالای ردیف</summary>
        public EnProductKind ProductKind { get; set; }

        /// <summary>انبار ردیف؛ با نشاندن آن، انبار ردیف همان می شود</summary>
        public DepotBusiness DepotInfo
        {
            get => _depotInfo;
            set
            {
                _depotInfo = value;
                if (value != null)
                    _depotGuid = value.Guid;
            }
        }
        private DepotBusiness _depotInfo;

        public async Task SetDecimalQuantityAsync(EnSystem system, decimal value, bool raiseEvents, CancellationToken token = default)
        {
            if (DecimalQt == value) return;
            DecimalQt = value;
            if (raiseEvents && OnDecimalChanged != null)
                await PacketParser.Utilities.RaiseEvent(OnDecimalChanged, this, EventArgs.Empty, token);
        }

        public void SetOrdinalChange(EnSystem system, int ordinal, OrderDetailBusiness det, CancellationToken token = default)
            => (det ?? this).Ordinal = ordinal;

        /// <summary>حالت (درصد/مبلغ) تخفیف، بازاریاب ها، مالیات و عوارض ردیف</summary>
        public OrderDetailSerializedData SerialzedData => new OrderDetailSerializedData
        {
            DiscountMode = _discount.Mode,
            Visitor1Mode = _visitor1.Mode,
            Visitor2Mode = _visitor2.Mode,
            Visitor3Mode = _visitor3.Mode,
            Visitor4Mode = _visitor4.Mode,
            TaxMode = _tax.Mode,
            AvarezMode = _avarez.Mode,
        };

        /// <summary>حالت های ذخیره شده را روی مبالغ کنونی ردیف می نشاند</summary>
        public Task SetSerialzedDataAsync(OrderDetailSerializedData data)
        {
            if (data == null) return Task.CompletedTask;
            _discount.SetPercentageMode(data.DiscountMode, Quantity, RowSum + Discount);
            _visitor1.SetPercentageMode(data.Visitor1Mode, Quantity, RowSum);
            _visitor2.SetPercentageMode(data.Visitor2Mode, Quantity, RowSum);
            _visitor3.SetPercentageMode(data.Visitor3Mode, Quantity, RowSum);
            _visitor4.SetPercentageMode(data.Visitor4Mode, Quantity, RowSum);
            _tax.SetPercentageMode(data.TaxMode, Quantity, RowSum);
            _avarez.SetPercentageMode(data.AvarezMode, Quantity, RowSum);
            return Task.CompletedTask;
        }

        /// <summary>ردیف کوپن تخفیفی که این ردیف از آن تخفیف گرفته است</summary>
        public Guid? DicountCouponDetailGuid { get; set; }
        /// <summary>ردیف فاکتوری که این ردیف به آن برمی گردد (مثلاً ردیف فروشِ برگشتی)</summary>
        public Guid? ReferenceGuid { get; set; }

        /// <summary>کارمزد ردیف</summary>
        public decimal FeePrice { get; private set; }
        /// <summary>سود ردیف</summary>
        public decimal ProfitPrice { get; private set; }

        public async Task SetFeePriceAsync(EnSystem system, decimal value, CancellationToken token = default, string tranName = "")
        {
            if (FeePrice == value) return;
            FeePrice = value;
            if (OnRowSumChanged != null)
                await PacketParser.Utilities.RaiseEvent(OnRowSumChanged, this, EventArgs.Empty, token);
        }

        public async Task SetProfitPrice(EnSystem system, decimal value, CancellationToken token = default, string tranName = "")
        {
            if (ProfitPrice == value) return;
            ProfitPrice = value;
            if (OnRowSumChanged != null)
                await PacketParser.Utilities.RaiseEvent(OnRowSumChanged, this, EventArgs.Empty, token);
        }

        #region محاسبه ردیف اعشاری (طلا): وزن × قیمت هر گرم + اجرت + سود + مالیات

        /// <summary>وزن (مقدار اعشاری) ردیف، با سه رقم اعشار</summary>
        public string DecimalQtString => PacketParser.Utilities.ToString(DecimalQt, 3);
        /// <summary>قیمت هر گرم (هر واحد ارز مبنا) ردیف</summary>
        public decimal MetaSellPrice => DecimalPrice;
        /// <summary>مبلغ طلای خام: وزن × قیمت هر گرم</summary>
        public decimal GoldPrice => Math.Floor(DecimalQt * MetaSellPrice);
        /// <summary>اجرت ساخت ردیف</summary>
        public decimal TotalFeePrice => FeePrice;
        /// <summary>سود تکفروشی ردیف</summary>
        public decimal TotalProfitPrice => ProfitPrice;
        /// <summary>درصد اجرت از مبلغ طلای خام؛ بی مبلغ طلا صفر</summary>
        public string FeePercentString => PacketParser.Utilities.ToString(GoldPrice > 0 ? FeePrice * 100 / GoldPrice : 0, 3);
        /// <summary>درصد سود از طلای خام به اضافه اجرت؛ بی آنها صفر</summary>
        public string ProfitPercentString => PacketParser.Utilities.ToString(GoldPrice + FeePrice > 0 ? ProfitPrice * 100 / (GoldPrice + FeePrice) : 0, 3);
        /// <summary>درصد مالیات اجرت و سود: همان درصد مالیات ردیف</summary>
        public string FeeTaxPercentString => TaxPercentString;
        public string ProfitTaxPercentString => TaxPercentString;
        /// <summary>مالیات و عوارض ردیف</summary>
        public decimal TotalTaxPrice => Tax + Avarez;
        /// <summary>جمع ردیف اعشاری پیش از مالیات: طلای خام + اجرت + سود</summary>
        public decimal DecimalTotalPrice => GoldPrice + TotalFeePrice + TotalProfitPrice;
        /// <summary>جمع ردیف: برای ردیف اعشاری (با وزن) جمع طلای آن، و گرنه جمع ردیف</summary>
        public decimal DecimalRowSum => DecimalQt != 0 ? DecimalTotalPrice : RowSum;

        #endregion

        /// <summary>مالیات ردیف کسرشدنی نیست و بر بهای تمام شده اثر دارد</summary>
        public bool IsTaxImpactOnCost { get; set; }
        /// <summary>بهای تمام شده واحد ردیف</summary>
        public decimal CostPrice { get; set; }

        public Task SetSteppedDiscountAsync(string value, EnSystem system, CancellationToken token = default)
        {
            SteppedDiscount = value;
            return Task.CompletedTask;
        }

        /// <summary>هدیه های این ردیف</summary>
        public List<GiftDetailBusiness> GiftDetailList { get; set; }
    }
}
