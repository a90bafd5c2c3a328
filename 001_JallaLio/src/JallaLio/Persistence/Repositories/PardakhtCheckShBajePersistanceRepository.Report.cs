using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;

namespace JallaLio.Persistence.Repositories
{
    internal partial class PardakhtCheckShBajePersistanceRepository
    {
        /// <summary>
        /// Summarises the cheques of the view by due date, one entry per date with its cheque count
        /// and price total, as the accounting repository does on its table; Count, when set, limits
        /// the cheques summed. Null when nothing matches.
        /// </summary>
        public override async Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            var cheques = (await GetAllAsync(new PardakhtChequeFilter { DateFrom = filter?.DateFrom, DateTo = filter?.DateTo }, token, tranName)
                .ConfigureAwait(false))?.ToList();
            if (cheques != null && filter?.Count > 0)
                cheques = cheques.Take(filter.Count).ToList();
            if (cheques == null || !cheques.Any())
                return null;
            return cheques.GroupBy(q => q.DateSarresidSh).Select(q => new BedehiTalabModel
            {
                Count = q.Count(),
                DateSh = q.Key,
                Sum = q.Sum(p => p.Price),
            }).ToList();
        }
    }
}
