using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tolid;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Tolid
{
    /// <summary>
    /// Store for the materials rows of a production formula, read and removed by the formula (master) Guid.
    /// </summary>
    public interface ITolidFormulaMavadRepository
    {
        Task<List<TolidFormulaMavadBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, CancellationToken token, string tranName);
    }
}
