/*
 * Maps scale memory history rows between the Scale_MemoryHistory entity and
 * Scale_MemoryHistoryBusiness, one direction per MapAsync overload of a nested mapper. Each call
 * turns a null source into a null result, reuses or creates the destination, and assigns ten
 * properties from Guid through UnitPrice. The result comes back as an already finished task.
 * Cancellations escape unchanged, and any other failure is sent to the web error log before it is
 * rethrown.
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

    /// <summary>
    /// Repository that pairs Scale_MemoryHistoryBusiness with the Scale_MemoryHistory entity and
    /// implements IScale_MemoryHistoryRepository.
    /// </summary>
    internal class Scale_MemoryHistoryPersistenceRepository : PersistenceRepository<Scale_MemoryHistoryBusiness, Scale_MemoryHistory>, IScale_MemoryHistoryRepository
    {

        private class mapper : IItemAsyncMapper<Scale_MemoryHistory, Scale_MemoryHistoryBusiness>, IItemAsyncMapper<Scale_MemoryHistoryBusiness, Scale_MemoryHistory>
        {

            /// <summary>
            /// Entity to business. The tranName and token parameters play no part in the copying
            /// shown here.
            /// </summary>
            public Task<Scale_MemoryHistoryBusiness> MapAsync(string contextGuid, Scale_MemoryHistory source, Scale_MemoryHistoryBusiness destination = default(Scale_MemoryHistoryBusiness), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_MemoryHistoryBusiness>(destination);
                    }
                    if (destination == null)
                    {
                        // The business object takes contextGuid in its constructor, and this is
                        // the only place the mapper uses that argument.
                        destination = (new Scale_MemoryHistoryBusiness(contextGuid));
                    }
                    // Plain assignments with no conversion or checks; the reverse overload assigns
                    // the same ten properties back, so Guid, ScaleName and UnitPrice travel
                    // unchanged both ways.
                    destination.Guid = source.Guid;
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.Date = source.Date;
                    destination.ScaleName = source.ScaleName;
                    destination.ProductCode = source.ProductCode;
                    destination.BarCode = source.BarCode;
                    destination.ProductName = source.ProductName;
                    destination.MemoryNumber = source.MemoryNumber;
                    destination.Vazni = source.Vazni;
                    destination.UnitPrice = source.UnitPrice;
                }
                catch (System.OperationCanceledException ex)
                {
                    throw;
                }
                catch (Exception es)
                {
                    // A failure whose message contains this phrase is treated as a cancellation:
                    // it is rethrown as a bare OperationCanceledException and is not logged.
                    if (es.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(es);
                    // A bare throw keeps the original exception and its stack trace after logging.
                    throw;
                }
                return Task.FromResult<Scale_MemoryHistoryBusiness>(destination);
            }


            public Task<Scale_MemoryHistory> MapAsync(string contextGuid, Scale_MemoryHistoryBusiness source, Scale_MemoryHistory destination = default(Scale_MemoryHistory), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_MemoryHistory>(destination);
                    }
                    if (destination == null)
                    {
                        // The entity is built with its parameterless constructor; contextGuid is
                        // not passed on.
                        destination = (new Scale_MemoryHistory());
                    }
                    destination.Guid = source.Guid;
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.Date = source.Date;
                    destination.ScaleName = source.ScaleName;
                    destination.ProductCode = source.ProductCode;
                    destination.BarCode = source.BarCode;
                    destination.ProductName = source.ProductName;
                    destination.MemoryNumber = source.MemoryNumber;
                    destination.Vazni = source.Vazni;
                    destination.UnitPrice = source.UnitPrice;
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
                return Task.FromResult<Scale_MemoryHistory>(destination);
            }
        }
    }
}
