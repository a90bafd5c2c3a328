using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Selection.ProductGroup;

namespace EntityCache.Core.Repository.Accounting.Selection.ProductGroup
{
    /// <summary>
    /// The rows (selected product groups) of a product-group selection, read by the selection's Guid; the
    /// counterpart of IPrdSelectedDetListRepository for groups.
    /// </summary>
    public interface IPrdGroupSelectedDetListRepository
    {
        Task<List<PrdGroupSelectedDetListBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
    }
}
