/*
 * Declares the repository contract for TempBarcodePrintBusiness rows, adding a bulk removal keyed
 * by one master Guid.
 */
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Global
{
    public interface ITempBarcodePrintRepository:IRepository<TempBarcodePrintBusiness>,INoGuidRepository<TempBarcodePrintBusiness>,IDisposable
    {
        /// <summary>
        /// Reports the outcome as a ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, CancellationToken token, string tranName = null);
    }
}
