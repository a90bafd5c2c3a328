using System.Threading;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Entities;
using EntityCache.Filters;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// All members throw NotImplementedException; even the status and modification flags cannot be
    /// read, so generic base operations on this store fail.
    /// </summary>
    internal class TolidPersistenceRepository : PersistenceRepository<TolidBusiness, Tolid>, ITolidRepository
    {
        public TolidPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public override bool HasStatus => throw new NotImplementedException();

        public override bool HasModified => throw new NotImplementedException();

        public override IItemAsyncMapper<Tolid, TolidBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<TolidBusiness, Tolid> MapToDatabase => throw new NotImplementedException();
        public Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<TolidBusiness> GetFromDbAsync(Guid guid, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws on call, so no identifier can be drawn from this repository.
        /// </summary>
        public Task<int> NextId2Async(string tranName)
        {
            throw new NotImplementedException();
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<TolidBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName = null) => GetFromDbAsync(guid, tranName);
        public Task<int> NextId2Async(CancellationToken token, string tranName = null) => NextId2Async(tranName);

    }
}
