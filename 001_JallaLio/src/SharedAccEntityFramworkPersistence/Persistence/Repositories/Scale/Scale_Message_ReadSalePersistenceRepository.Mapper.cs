/*
 * Maps sale-reading messages for scales between the Scale_Message_ReadSale entity and
 * Scale_Message_ReadSaleBusiness, using one nested mapper with an overload for each direction. Six
 * properties are assigned one by one, DateM and Priority among them. A null source yields null,
 * and results come back as completed tasks. Failures are either surfaced as cancellations or
 * logged and rethrown.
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

    internal class Scale_Message_ReadSalePersistenceRepository : PersistenceRepository<Scale_Message_ReadSaleBusiness, Scale_Message_ReadSale>, IScale_Message_ReadSaleRepository
    {

        /// <summary>
        /// Handles both directions of the Scale_Message_ReadSale conversion; the overload is chosen
        /// by the static types of source and destination.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_Message_ReadSale, Scale_Message_ReadSaleBusiness>, IItemAsyncMapper<Scale_Message_ReadSaleBusiness, Scale_Message_ReadSale>
        {

            /// <summary>
            /// Entity to business; exceptions come straight out of the call because no await or
            /// async state machine is involved.
            /// </summary>
            public Task<Scale_Message_ReadSaleBusiness> MapAsync(string contextGuid, Scale_Message_ReadSale source, Scale_Message_ReadSaleBusiness destination = default(Scale_Message_ReadSaleBusiness), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_Message_ReadSaleBusiness>(destination);
                    }
                    if (destination == null)
                    {
                        // The new business object receives contextGuid; an existing destination
                        // keeps its own context, and this path does not change it.
                        destination = (new Scale_Message_ReadSaleBusiness(contextGuid));
                    }
                    // MemoryGuid, Count and Priority are copied as is; nothing here checks their
                    // values or ranges.
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.MemoryGuid = source.MemoryGuid;
                    destination.Count = source.Count;
                    destination.DateM = source.DateM;
                    destination.Priority = source.Priority;
                    destination.Guid = source.Guid;
                }
                catch (System.OperationCanceledException ex)
                {
                    // Already a cancellation, so it passes through unchanged and is not logged.
                    throw;
                }
                catch (Exception es)
                {
                    if (es.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Only failures that are not cancellations reach the log; a bare throw then
                    // keeps the original stack trace.
                    WebErrorLog.Instance.StartLog(es);
                    throw;
                }
                return Task.FromResult<Scale_Message_ReadSaleBusiness>(destination);
            }


            public Task<Scale_Message_ReadSale> MapAsync(string contextGuid, Scale_Message_ReadSaleBusiness source, Scale_Message_ReadSale destination = default(Scale_Message_ReadSale), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_Message_ReadSale>(destination);
                    }
                    if (destination == null)
                    {
                        destination = (new Scale_Message_ReadSale());
                    }
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.MemoryGuid = source.MemoryGuid;
                    destination.Count = source.Count;
                    destination.DateM = source.DateM;
                    destination.Priority = source.Priority;
                    destination.Guid = source.Guid;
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
                return Task.FromResult<Scale_Message_ReadSale>(destination);
            }
        }
    }
}
