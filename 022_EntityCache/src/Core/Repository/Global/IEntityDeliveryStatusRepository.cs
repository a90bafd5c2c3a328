using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Global
{
    /// <summary>
    /// Declares the repository contract for EntityDeliveryStatusBusiness rows, keyed by an
    /// EntityPart and an isTemp flag.
    /// </summary>
    public interface IEntityDeliveryStatusRepository:INoGuidRepository<EntityDeliveryStatusBusiness>,IDisposable
    {
        /// <summary>
        /// Removal needs all three values: the entity Guid, its EntityPart and the isTemp flag.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid entityGuid, EntityPart entityPart, bool isTemp, CancellationToken token, string tranName = null);
        /// <summary>
        /// Lists rows for one EntityPart and isTemp combination.
        /// </summary>
        Task<IEnumerable<EntityDeliveryStatusBusiness>> GetAllAsync(EntityPart entityPart, bool isTemp, CancellationToken token, string tranName= null);
    }
}
