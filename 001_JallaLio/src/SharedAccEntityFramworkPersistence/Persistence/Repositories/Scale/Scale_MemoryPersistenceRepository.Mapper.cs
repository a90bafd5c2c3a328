/*
 * Copies scale memory slots between the Scale_Memory entity and Scale_MemoryBusiness through the
 * two MapAsync overloads of a nested mapper. Both directions handle a null source the same way,
 * create the destination only when none is supplied, and assign twelve properties, including
 * MyProperty, Taeed and Vazni as they stand. Results are returned as completed tasks. Errors
 * follow the shared policy of passing cancellations through and logging other failures before
 * rethrowing them.
 */
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    using EntityCache.Business.Scale;
    using EntityCache.Core.Repository.Scale;
    using System.Threading.Tasks;
    using JallaLio.Persistence;
    using PacketParser.Mapping;
    using SharedAccEntityFramworkPersistence.Entities.Scale;
    using PacketParser.Entities;
    using System;
    using System.Threading;

    internal class Scale_MemoryPersistenceRepository : PersistenceRepository<Scale_MemoryBusiness, Scale_Memory>, IScale_MemoryRepository
    {

        /// <summary>
        /// Stateless; nothing is kept between calls, so one instance can serve every conversion.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_Memory, Scale_MemoryBusiness>, IItemAsyncMapper<Scale_MemoryBusiness, Scale_Memory>
        {

            /// <summary>
            /// Entity to business; the returned task is already complete when the method returns.
            /// </summary>
            public Task<Scale_MemoryBusiness> MapAsync(string contextGuid, Scale_Memory source, Scale_MemoryBusiness destination = default(Scale_MemoryBusiness), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // Returning early skips the destination entirely, so a destination passed in
                    // with a null source is neither filled nor returned.
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_MemoryBusiness>(destination);
                    }
                    if (destination == null)
                    {
                        destination = (new Scale_MemoryBusiness(contextGuid));
                    }
                    // TotalQT and TotalPrice are copied as stored; no totals are worked out from
                    // MemoryPrice here.
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.MyProperty = source.MyProperty;
                    destination.ProductGuid = source.ProductGuid;
                    destination.MemoryNumber = source.MemoryNumber;
                    destination.MemoryName = source.MemoryName;
                    destination.MemoryPrice = source.MemoryPrice;
                    destination.Date = source.Date;
                    destination.Taeed = source.Taeed;
                    destination.Vazni = source.Vazni;
                    destination.TotalQT = source.TotalQT;
                    destination.TotalPrice = source.TotalPrice;
                    destination.Description = source.Description;
                }
                catch (System.OperationCanceledException ex)
                {
                    throw;
                }
                catch (Exception es)
                {
                    // An exception whose message holds this phrase is recast as
                    // OperationCanceledException, so callers see a cancellation instead of the
                    // original error, and nothing is logged.
                    if (es.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(es);
                    throw;
                }
                return Task.FromResult<Scale_MemoryBusiness>(destination);
            }


            /// <summary>
            /// Business to entity, mirroring the overload above property for property.
            /// </summary>
            public Task<Scale_Memory> MapAsync(string contextGuid, Scale_MemoryBusiness source, Scale_Memory destination = default(Scale_Memory), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_Memory>(destination);
                    }
                    if (destination == null)
                    {
                        // Only created when the caller gave no entity to update.
                        destination = (new Scale_Memory());
                    }
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.MyProperty = source.MyProperty;
                    destination.ProductGuid = source.ProductGuid;
                    destination.MemoryNumber = source.MemoryNumber;
                    destination.MemoryName = source.MemoryName;
                    destination.MemoryPrice = source.MemoryPrice;
                    destination.Date = source.Date;
                    destination.Taeed = source.Taeed;
                    destination.Vazni = source.Vazni;
                    destination.TotalQT = source.TotalQT;
                    destination.TotalPrice = source.TotalPrice;
                    destination.Description = source.Description;
                }
                catch (System.OperationCanceledException ex)
                {
                    throw;
                }
                catch (Exception es)
                {
                    if (es.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(es);
                    throw;
                }
                return Task.FromResult<Scale_Memory>(destination);
            }
        }
    }
}
