using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tolid;
using PacketParser.Entities;

namespace EntityCache.Business
{
    public partial class OrderDetailBusiness
    {
        /// <summary>
        /// بهای تمام شده تولید یک واحد از کالای ردیف: از نخستین فرمول فعالی که این کالا را تولید می کند،
        /// (جمع مواد اولیه + هزینه های تولید) تقسیم بر مقدار این کالا در خروجی فرمول. بدون فرمول صفر است.
        /// </summary>
        public async Task<decimal> GetTolidPriceAsync(CancellationToken token = default, string tranName = "")
        {
            if (_productGuid == Guid.Empty)
                return 0;
            var formulas = await TolidFormulaBusiness.GetAllByExportPrdGuidAsync(ContextGuid, _productGuid, token, tranName);
            foreach (var formula in formulas?.Where(f => f != null && f.Status) ?? Enumerable.Empty<TolidFormulaBusiness>())
            {
                var export = await formula.GetExportListAsync(EnSystem.Tolid, tranName, token);
                var quantity = export?.ListKala?.Where(d => d.ProductGuid == _productGuid).Sum(d => d.Quantity) ?? 0;
                if (quantity <= 0)
                    continue;
                var cost = await formula.GetMavadSumAsync(EnSystem.Tolid, token, tranName) + formula.HazineSum;
                return Math.Round(cost / quantity);
            }
            return 0;
        }
    }
}
