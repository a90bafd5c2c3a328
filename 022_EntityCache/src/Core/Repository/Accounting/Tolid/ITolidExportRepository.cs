using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tolid;

namespace EntityCache.Core.Repository.Accounting.Tolid
{
    /// <summary>
    /// Store for the product rows of a production document, read by the document (master) Guid.
    /// </summary>
    public interface ITolidExportRepository
    {
        Task<List<TolidExportBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
    }
}
