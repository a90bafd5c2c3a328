using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// The rows added to this order one by one; the order's sums are worked out once at the end where reCalcAcc.
        /// </summary>
        public async Task AddDetListAsync(IEnumerable<OrderDetailBusiness> list, bool reCalcAcc, EnSystem system, CancellationToken token = default)
        {
            foreach (var det in list ?? new List<OrderDetailBusiness>())
                if (det != null)
                    await AddDetAsync(det, system, false, token);
            if (reCalcAcc)
                await RaiseOnSumChangedAsync(token);
        }
    }
}
