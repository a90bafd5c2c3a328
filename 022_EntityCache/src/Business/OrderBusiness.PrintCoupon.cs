using EntityCache.Business.Accounting.DiscountCoupon;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// بارکد کل فاکتور با نخستین قالب فعال تنظیمات بارکد (TotalBarcodes)؛ بی قالب فعال رشته خالی است.
        /// </summary>
        public async Task<string> GenerateBarcodeAsync(CancellationToken token = default)
        {
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            var format = setting?.Products?.BarcodeSettings?.TotalBarcodes?.FirstOrDefault(q => q.Status && !string.IsNullOrEmpty(q.Format));
            if (format == null)
                return "";
            var id2 = await GetId2Async(token);
            return new BarcodeCreator(format.Format, format.ControlChar ?? "", format.ZaribRial, 0, id2, Sum, GetDate(), "").TotalBarcode();
        }

        /// <summary>نام مشتری فاکتور را (برای مشتری متفرقه) به name تغییر می دهد و ذخیره می کند</summary>
        public Task<ReturnedSaveFuncInfo> UpdateCustomerNameAsync(string name, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(ContextGuid).CacheRepository.IOrder.UpdateCustomerNameAsync(this, name, token, tranName);

        /// <summary>
        /// کوپن های تخفیفی که این فاکتور (طرف حساب، تاریخ، مبلغ و شماره آن) مشمولشان است.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<CouponDiscountBusiness>>> GetRelatedCouponsAsync(CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<CouponDiscountBusiness>> { value = new List<CouponDiscountBusiness>() };
            try
            {
                var id2 = await GetId2Async(token);
                var guids = await CouponDiscountBusiness.GetAllOrderRelationAsync(ContextGuid, TafsilGuid, GetDate(), Sum, id2, token);
                foreach (var guid in guids ?? Enumerable.Empty<Guid>())
                {
                    var coupon = await CouponDiscountBusiness.GetAsync(ContextGuid, guid, token);
                    if (coupon != null)
                        ret.value.Add(coupon);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
