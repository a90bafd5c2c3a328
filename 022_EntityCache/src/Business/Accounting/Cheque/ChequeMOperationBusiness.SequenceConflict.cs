using PacketParser.Filters;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    partial class ChequeMOperationBusiness
    {
        /// <summary>
        /// Check 34 (عدم تطابق حساب های معین و تفصیلی در کاردکس چک): in each cheque's kardex, taken in the order the
        /// operations happened (as ComputeOrdinal orders them), the operations whose credit side (moein and tafsil) is not
        /// the account the previous operation moved the cheque to (its debit side).
        /// </summary>
        public static async Task<List<ChequeMOperationBusiness>> GetAllMoghayeratInSequenceOrderAsync(string contextGuid, CancellationToken token = default)
        {
            var result = new List<ChequeMOperationBusiness>();
            var operations = await GetAllAsync(contextGuid, new ChequeMOperationFilter(), token);
            foreach (var kardex in (operations ?? Enumerable.Empty<ChequeMOperationBusiness>()).Where(q => q.Status).GroupBy(q => q.GuidCheque))
            {
                ChequeMOperationBusiness previous = null;
                foreach (var operation in kardex.OrderBy(q => q.DateM).ThenBy(q => q.DateSabt).ThenBy(q => q.Ordinal > 0 ? 0 : 1).ThenBy(q => q.Ordinal))
                {
                    if (previous != null && (operation.CreditMoeinGuid != previous.DebitMoeinGuid || operation.CreditTafsilGuid != previous.DebitTafsilGuid))
                        result.Add(operation);
                    previous = operation;
                }
            }
            return result;
        }
    }
}
