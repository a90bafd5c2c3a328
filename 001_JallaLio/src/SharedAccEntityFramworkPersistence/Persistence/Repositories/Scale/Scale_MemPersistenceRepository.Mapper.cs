/*
 * Converts scale memory records between the Scale_Mem entity and the Scale_MemBusiness object, in
 * both directions, through one nested mapper. Each MapAsync call either fills the destination it
 * is given or creates a new one, copies the same thirteen properties by plain assignment, and
 * returns a task that is already complete. Both overloads share one error policy: cancellations
 * pass through, messages with the cancel phrase become OperationCanceledException, and other
 * failures are logged and rethrown.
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

    internal class Scale_MemPersistenceRepository : PersistenceRepository<Scale_MemBusiness, Scale_Mem>, IScale_MemRepository
    {

        /// <summary>
        /// One instance serves both directions; the two MapAsync overloads are told apart only by
        /// their source and destination parameter types.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_Mem, Scale_MemBusiness>, IItemAsyncMapper<Scale_MemBusiness, Scale_Mem>
        {

            /// <summary>
            /// Entity to business. The work runs synchronously and Task.FromResult wraps the
            /// result, so an exception is thrown by the call itself rather than stored in a faulted
            /// task.
            /// </summary>
            public Task<Scale_MemBusiness> MapAsync(string contextGuid, Scale_Mem source, Scale_MemBusiness destination = default(Scale_MemBusiness), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source gives a null result even when a destination was passed in;
                    // that object is left untouched.
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_MemBusiness>(destination);
                    }
                    // When a destination is supplied it is updated in place and that same instance
                    // is returned. For example, an existing object with Name "A" and a source with
                    // Name "B" comes back as the same object with Name "B".
                    if (destination == null)
                    {
                        destination = (new Scale_MemBusiness(contextGuid));
                    }
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.MemoryNumber = source.MemoryNumber;
                    destination.Date = source.Date;
                    destination.ISSaved = source.ISSaved;
                    destination.PriceOnScale = source.PriceOnScale;
                    destination.CodeOnScale = source.CodeOnScale;
                    destination.NameScale = source.NameScale;
                    destination.BarCode = source.BarCode;
                    destination.Name = source.Name;
                    destination.Price = source.Price;
                    destination.Vazni = source.Vazni;
                    destination.Guid = source.Guid;
                }
                catch (System.OperationCanceledException ex)
                {
                    // Cancellations are rethrown without logging; this clause has to stay ahead of
                    // the general Exception clause.
                    throw;
                }
                catch (Exception es)
                {
                    // The match is ordinal and case-sensitive, so "operation cancelled by user."
                    // in lower case is logged instead. On a match, a new exception replaces the
                    // original, which drops its message and stack trace.
                    if (es.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(es);
                    throw;
                }
                return Task.FromResult<Scale_MemBusiness>(destination);
            }


            public Task<Scale_Mem> MapAsync(string contextGuid, Scale_MemBusiness source, Scale_Mem destination = default(Scale_Mem), string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = (null);
                        return Task.FromResult<Scale_Mem>(destination);
                    }
                    if (destination == null)
                    {
                        destination = (new Scale_Mem());
                    }
                    destination.ScaleGuid = source.ScaleGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.MemoryNumber = source.MemoryNumber;
                    destination.Date = source.Date;
                    destination.ISSaved = source.ISSaved;
                    destination.PriceOnScale = source.PriceOnScale;
                    destination.CodeOnScale = source.CodeOnScale;
                    destination.NameScale = source.NameScale;
                    destination.BarCode = source.BarCode;
                    destination.Name = source.Name;
                    destination.Price = source.Price;
                    destination.Vazni = source.Vazni;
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
                return Task.FromResult<Scale_Mem>(destination);
            }
        }
    }
}
