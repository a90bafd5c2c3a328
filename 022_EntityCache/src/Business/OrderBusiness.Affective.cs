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
        /// <summary>شمار چاپ فاکتور را یکی بالا می برد و زمان چاپ (dateM) را روی آن می نشاند</summary>
        public Task<ReturnedSaveFuncInfo> SetPrintCountAsync(DateTime dateM, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(ContextGuid).CacheRepository.IOrder.SetPrintCountAsync(this, dateM, token, tranName);

        /// <summary>
        /// فاکتورهای داده شده (Guid و نوع هر یک) را اثرگذار در سند می کند؛ شماره سند آنها صفر می شود تا
        /// سند تازه بگیرند. فاکتوری که پیدا نشود یا از پیش اثرگذار باشد کنار می ماند و خطای ذخیره یکی
        /// بقیه را نگه نمی دارد.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateSanadAffectiveAsync(string contextGuid, List<Tuple<Guid, Document>> orderGuids, EnSystem system)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var tuple in orderGuids ?? Enumerable.Empty<Tuple<Guid, Document>>())
                {
                    if (tuple.Item1 == Guid.Empty)
                        continue;
                    var order = await GetAsync(contextGuid, tuple.Item1, tuple.Item2);
                    if (order == null || order.SanadAffective)
                        continue;
                    order.SanadAffective = true;
                    order.SanadNo = 0;
                    res.AddReturnedValue(await order.SaveAsync(system, true, false));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// فاکتورهای داده شده را اثرگذار در کاردکس می کند؛ شماره سند تنها برای فاکتوری صفر می شود که
        /// اثری در سند ندارد.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateKardexAffectiveAsync(string contextGuid, List<Tuple<Guid, Document>> orderGuids, EnSystem system)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var tuple in orderGuids ?? Enumerable.Empty<Tuple<Guid, Document>>())
                {
                    if (tuple.Item1 == Guid.Empty)
                        continue;
                    var order = await GetAsync(contextGuid, tuple.Item1, tuple.Item2);
                    if (order == null || order.KardexAffective)
                        continue;
                    order.KardexAffective = true;
                    if (!order.SanadAffective)
                        order.SanadNo = 0;
                    res.AddReturnedValue(await order.SaveAsync(system, true, false));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }
    }
}
