/*
 * Declares the SaveTemp repository. It adds a filtered listing that returns SaveTempViewModel rows
 * and two removals, one keyed by a Guid and Document value and one named by date.
 */
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Global
{
    public interface ISaveTempRepository : IRepository<SaveTempBusiness>
    {
        Task<IEnumerable<SaveTempViewModel>> GetAllAsync(SaveTempFilter filter, CancellationToken token, string tranName);

        /// <summary>
        /// The rows to remove are identified by a Guid together with a Document value.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName);


        /// <summary>
        /// Takes no date argument, only a token and a transaction name.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(CancellationToken token, string tranName);
    }
}
