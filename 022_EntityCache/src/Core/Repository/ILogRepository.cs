/*
 * Extends the IRepository contract for LogBusiness with a removal by date that reports through
 * ReturnedSaveFuncInfo. It also adds two listings, one per LogPartEnum value and one named
 * GetAllWithOutCacheAsync, and both take a nullable status flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository
{
    public interface ILogRepository : IRepository<LogBusiness>
    {
        Task<ReturnedSaveFuncInfo> RemoveAllByDateAsync(DateTime Date, short tryCount, CancellationToken token, string tranName);
        Task<IEnumerable<LogBusiness>> GetAllWithOutCacheAsync(bool? status, CancellationToken token, string tranName);
        Task<IEnumerable<LogBusiness>> GetAllAsync(LogPartEnum part, bool? status, CancellationToken token, string tranName);
    }
}
