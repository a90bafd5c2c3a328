/*
 * Puts OrderDetailBusiness behind MasterCacheRepository and changes how removal works. The base
 * removal overload that takes a retry count is overridden to throw, and is marked obsolete as an
 * error so callers cannot compile against it. Callers must use the overload that takes a Document
 * type, which goes to the database repository. A further GetAllAsync loads details for an
 * OrderBusiness through the same typed reference.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.EventArgs;
using PacketParser.BusinessLayer.Models;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Filters;
using EntityCache.Mapping.BusinessMappers.Attendance;

namespace EntityCache.Cache.Repository
{
    internal class OrderDetailCacheRepository : MasterCacheRepository<OrderDetailBusiness>, IOrderDetailRepository
    {
        IOrderDetailRepository dbRepository;

        public OrderDetailCacheRepository(IOrderDetailRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            this.dbRepository = dbRepository;
        }



        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                this.dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Obsolete with error set to true, so any call that binds to this overload fails at
        /// compile time. A call made through the base type still reaches the body and throws
        /// NotImplementedException.
        /// </summary>
        [Obsolete("please use another overLoad and pass orderType", true)]
        public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short trycount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("please use anotheroverLoads and pass orderType");
        }

        /// <summary>
        /// Replaces the trycount overload. The Document value is passed with the master Guid so the
        /// database repository can tell which kind of document's details to remove.
        /// </summary>
        public virtual Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, Document factorType, CancellationToken token, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.RemoveAsync(MasterGuid, factorType, token, tranName);
        }

        /// <summary>
        /// dbRepository is already typed as IOrderDetailRepository, so the cast changes nothing.
        /// The returned Task carries no value, which suggests the details are loaded into the given
        /// order.
        /// </summary>
        public Task GetAllAsync(OrderBusiness order, CancellationToken token, string tranName = "")
        {
            return ((IOrderDetailRepository)dbRepository).GetAllAsync(order, token, tranName);
        }
    }
}
