/*
 * Declares the order operations that a derived repository must implement, along with a constructor
 * that first runs the context-only constructor and may then replace the relation repository with
 * one passed in.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Persistence.Repositories.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The members OrderPersistenceRepository overrides and the constructor it calls: the order's relation
    /// repository is the one the aggregator hands over, so relations the order saves share its context.
    /// </summary>
    internal abstract partial class OrderPersistenceRepositoryBase
    {
        /// <summary>
        /// Chaining to this(context) runs that constructor first, so orderRelationShipRepo already
        /// holds its default when the body runs.
        /// </summary>
        internal OrderPersistenceRepositoryBase(ContextHolder context, ITableRelationShipRepository attachmentRepo) : this(context)
        {
            // A null attachmentRepo, or one of another ITableRelationShipRepository type, makes
            // the as-cast yield null, so the default repository is kept.
            orderRelationShipRepo = attachmentRepo as TableRelatioShipPersistenceRepository ?? orderRelationShipRepo;
        }

        /// <summary>
        /// tranName defaults to empty; in this class's implemented methods, an empty name means a
        /// context is opened and disposed within the call.
        /// </summary>
        public abstract Task<ReturnedSaveFuncInfo> UpdateSanadAffectiveAsync(bool value, CancellationToken token, string tranName = "");
        public abstract Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName = "");
        public abstract Task<IEnumerable<OrderDetailSerialModel>> GetAllDetailSerialAsync(string serial, CancellationToken token, string tranName = "");
        public abstract Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token, string tranName = "");
        public abstract Task<ReturnedSaveFuncInfo> UpdateKardexAffectiveAsync(Document factorType, bool kardexAffective, CancellationToken token, string tranName = "");
        public abstract Task<decimal> GetRelatedBackSellSumAsync(Guid orderGuid, CancellationToken token, string tranName = "");
    }
}
