using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;

namespace EntityCache.Core.Repository.Accounting
{
    /// <summary>
    /// Store for the rows of a depot transfer, read by the transfer (master) Guid.
    /// </summary>
    public interface IDepEnteghalDetRepository
    {
        Task<List<DepEnteghalDetBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
    }
}
