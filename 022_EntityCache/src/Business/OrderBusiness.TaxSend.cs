/*
 * Validates the selection and the tax-service setting, then loads each chosen invoice, maps it to
 * a web order stamped with the tax subject, reference id and billing date, and turns it into one
 * request packet. All packets go out together in a single SendData call at normal priority, so no
 * request leaves until every invoice has been mapped.
 */
using EntityCache.Mapping.BusinessMappers.OrderDepot;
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
        /// فاکتورهای داده شده را با موضوع subject (و برای اصلاحی/ابطالی/برگشتی، شماره مالیاتی مرجع و
        /// تاریخ صورتحساب) برای ارسال به سامانه مودیان به سرور می فرستد؛ پاسخ هر یک با
        /// OnSendToTaxServiceResponse می رسد و SetTaxResultAsync آن را روی فاکتور ثبت می کند.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SendOrdersToTaxServiceAsync(string contextGuid, IEnumerable<OrderReportBusiness> orders,
            EnTaxInvoiceSubject subject, string baseTaxOrderId, DateTime taxBillingDate, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null sequence becomes empty, and null items or empty Guids are dropped, so
                // either case reaches the "no invoice selected" error.
                var list = (orders ?? Enumerable.Empty<OrderReportBusiness>()).Where(q => q != null && q.Guid != Guid.Empty).ToList();
                if (!list.Any())
                    return ret.AddError(EnSystem.None, "هیچ فاکتوری انتخاب نشده است");

                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                // Only an explicit true passes. A missing setting or TaxService section counts as
                // disabled.
                if (setting?.TaxService?.TaxServiceEnable != true)
                    return ret.AddError(EnSystem.None, "ارسال به سامانه مودیان فعال نیست");

                var packets = new List<Packet>();
                foreach (var item in list)
                {
                    // Cancellation stops mapping, but packets already built are still sent below.
                    if (token.IsCancellationRequested)
                        break;
                    var order = await GetAsync(contextGuid, item.Guid, item.FactorType, true, token);
                    // A missing invoice adds an error and the loop goes on, so ret can carry
                    // errors even when other invoices are sent.
                    if (order == null)
                    {
                        ret.AddError(EnSystem.None, $"فاکتور {item.Id2} یافت نشد");
                        continue;
                    }
                    var webOrder = await OrderMapper.Instance.MapAsync(contextGuid, order, new WebOrder(), "", token);
                    webOrder.TaxSubject = subject;
                    // A null reference id is sent as an empty string.
                    webOrder.BaseTaxOrderId = baseTaxOrderId ?? "";
                    webOrder.TaxBillingDate = taxBillingDate;
                    packets.Add(WebOrder.GenerateSendToTaxServiceRequest(setting.TaxService.ClientId, webOrder));
                }
                // Nothing is sent when every invoice was missing or cancellation came before the
                // first one.
                if (packets.Any())
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).SendData(packets, Priority.Normal));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions are logged and folded into ret, so the caller gets a result instead
                // of a throw.
                ret.AddReturnedValue(ex, "", "SendOrdersToTaxServiceAsync");
            }
            return ret;
        }
    }
}
