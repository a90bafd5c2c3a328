using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;

namespace EntityCache.Core.Repository.Accounting
{
    /// <summary>
    /// Store for the rows of a selected-product list, read by the list (master) Guid.
    /// </summary>
    public interface IPrdSelectedDetListRepository
    {
        Task<List<PrdSelectedDetListBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
    }
}
