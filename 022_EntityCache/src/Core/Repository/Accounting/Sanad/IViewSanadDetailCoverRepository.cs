/*
 * Declares the repository for ViewSanadDetailCoverBusiness articles. On top of IRepository it adds
 * a removal by owner, a batch save, and a listing of invalid relations.
 */
using EntityCache.Business.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Accounting.Sanad
{
    public interface IViewSanadDetailCoverRepository : IRepository<ViewSanadDetailCoverBusiness>
    {
        /// <summary>
        /// The articles to remove are identified by a Guid together with a Document value, not by
        /// the Guid alone.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveArticlesAsync(Guid asGuid, Document asType, CancellationToken token, string tranName);

        /// <summary>
        /// Saves a whole sequence in one call and reports one ReturnedSaveFuncInfo for it.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveArticlesAsync(IEnumerable<ViewSanadDetailCoverBusiness> lst, CancellationToken token, string tranName);

        Task<IEnumerable<ViewSanadDetailCoverBusiness>> GetAllInvalidRelationsAsync(CancellationToken token, string tranName);
    }
}
