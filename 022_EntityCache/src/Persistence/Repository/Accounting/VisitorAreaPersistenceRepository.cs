/*
 * Binds the visitor-area repository contract to the shared SQLite persistence base. It reports
 * true for both HasStatus and HasModified, yet reading either mapper property raises
 * NotImplementedException, as does every query and update member. Only construction and the two
 * flags complete normally.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Entities.Accounting;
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
    internal class VisitorAreaPersistenceRepository : PersistenceRepository<VisitorAreaBusiness, VisitorArea>, IVistorAreaRepository
    {
        /// <summary>
        /// Passes the connection and context to the base and keeps no state of its own.
        /// </summary>
        public VisitorAreaPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// These two flags are the only members that return a value; the HesabType repository
        /// returns false for both.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<VisitorArea, VisitorAreaBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<VisitorAreaBusiness, VisitorArea> MapToDatabase => throw new NotImplementedException();

        /// <summary>
        /// GetAllByProductAsync and the GetAsync that takes only a code accept a transaction name
        /// and no token. The newer GetAsync below adds a parent guid and a token but does not
        /// forward here.
        /// </summary>
        public Task<List<VisitorAreaBusiness>> GetAllByProductAsync(Guid prdGuid, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<VisitorAreaBusiness> GetAsync(long code, string tranName)
        {
            throw new NotImplementedException();
        }

        // Like the members above (and both mappers), visitor areas are not served by this local
        // store, so the members of the newer contract throw too.
        public Task<VisitorAreaBusiness> GetAsync(long code, Guid? parentGuid, System.Threading.CancellationToken token, string tranName = "") => throw new NotImplementedException();
        public Task<IEnumerable<VisitorAreaBusiness>> GetAllAsync(Guid? parentGuid, bool status, System.Threading.CancellationToken token, string tranName = "") => throw new NotImplementedException();
        /// <summary>
        /// The level is a short and the next code a long, matching the long code that GetAsync
        /// takes.
        /// </summary>
        public Task<long> GetNextCodeAsync(short level, System.Threading.CancellationToken token, string tranName = "") => throw new NotImplementedException();
        public Task<IEnumerable<VisitorAreaBusiness>> GetChildrenAsync(Guid parentGuid, System.Threading.CancellationToken token, string tranName = "") => throw new NotImplementedException();
        /// <summary>
        /// Unlike the Tolid repository, this one returns not-sent items as Guids rather than
        /// business objects; the call still throws.
        /// </summary>
        public Task<List<Guid>> GetAllNotSentAsync(System.Threading.CancellationToken token, string tranName = "") => throw new NotImplementedException();
        public Task<ReturnedSaveFuncInfo> SetSaveResult(PacketParser.EventArgs.SaveResponse item, System.Threading.CancellationToken token, short tryCount, string tranName = "") => throw new NotImplementedException();
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, System.Threading.CancellationToken token, string tranName = "") => throw new NotImplementedException();
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, System.Threading.CancellationToken token, short tryCount = 10, string tranName = "") => throw new NotImplementedException();
    }
}
