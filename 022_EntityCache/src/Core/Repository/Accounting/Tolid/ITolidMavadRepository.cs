using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tolid;

namespace EntityCache.Core.Repository.Accounting.Tolid
{
    /// <summary>
    /// Store for the materials rows of a production document, read by the document (master) Guid.
    /// </summary>
    public interface ITolidMavadRepository
    {
        Task<List<TolidMavadBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
    }
}
