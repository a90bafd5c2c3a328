using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal partial class KardexPersistenceRepository
    {
        /// <summary>
        /// Completes the rows read from sp_Acc_Kardex_Sum: each gets a guid of its own and the product group
        /// its product is in (the first group of the product), which the kardex access of the user is matched on.
        /// </summary>
        private async Task<List<KardexViewModel>> GenerateListKardexViewModelAsync(Acc_ModelContext context, List<KardexViewModel> list,
            CancellationToken token, string tranName)
        {
            if (list == null || list.Count == 0)
                return list;
            var productGuids = list.Select(q => q.ProductGuid).Distinct().ToList();
            var groups = new Dictionary<Guid, Guid>();
            foreach (var part in productGuids.Select((g, i) => new { g, i }).GroupBy(q => q.i / 1000, q => q.g))
            {
                var slice = part.ToList();
                var rows = await context.PrdGroupRelation.Where(r => slice.Contains(r.ProductGuid))
                    .Select(r => new { r.ProductGuid, r.GroupGuid, r.Ordinal }).ToListAsync(token).ConfigureAwait(false);
                foreach (var prd in rows.GroupBy(r => r.ProductGuid))
                    groups[prd.Key] = prd.OrderBy(r => r.Ordinal).First().GroupGuid;
            }
            foreach (var item in list)
            {
                token.ThrowIfCancellationRequested();
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                if (groups.TryGetValue(item.ProductGuid, out var groupGuid))
                    item.ProductGroupGuid = groupGuid;
            }
            return list;
        }
    }
}
