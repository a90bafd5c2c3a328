/*
 * Adds to IRepository<DecimalUpdatesBusiness> a read of all rows for one decimal Guid, with a
 * nullable bool status that callers may pass as null.
 */
using EntityCache.Business.Accounting;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IDecimalUpdatesRepository : IRepository<DecimalUpdatesBusiness>
    {
        Task<IEnumerable<DecimalUpdatesBusiness>> GetAllByDecimalGuidAsync(Guid decimalGuid, bool? status, CancellationToken token, string tranName = "");
    }
}
