using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;

namespace EntityCache.Core.Repository.Accounting
{
    /// <summary>
    /// Store for the rows of a selected-tafsil list, read by the list (master) Guid.
    /// </summary>
    public interface ITafsilSelectedDetListRepository
    {
        Task<List<TafsilSelectedDetListBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
    }
}
