/*
 * Copies the five fields DataType, EntityGuid, EntityType, Key and Value between the stored
 * MetaData entity and MetaDataBusiness, in both directions. A value mapped one way and back
 * therefore arrives with those fields unchanged. Each MapAsync fills a passed destination in place
 * or creates a new one, returns null for a null source, and finishes synchronously with a
 * completed task. Cancellation is passed through, and any other failure is logged and rethrown.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    public class MetaDataPersistenceRepository :
       PersistenceNoGuidRepository<MetaDataBusiness, Entities.Accounting.MetaData>,
       IMetaDataRepository
    {

        private class mapper :
            IItemAsyncMapper<MetaDataBusiness, Entities.Accounting.MetaData>,
            IItemAsyncMapper<Entities.Accounting.MetaData, MetaDataBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. A new entity comes from the parameterless constructor,
            /// and no context value is copied into it.
            /// </summary>
            public Task<Entities.Accounting.MetaData> MapAsync(string contextGuid, MetaDataBusiness source, Entities.Accounting.MetaData destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives null even when a destination was supplied, and that
                    // destination is not modified.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // The cast to object makes this a pure reference check, unaffected by any
                    // overloaded ==.
                    if ((object)destination == null)
                    {

                        destination = new Entities.Accounting.MetaData();
                    }
                    destination.DataType = source.DataType;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;
                    destination.Key = source.Key;
                    destination.Value = source.Value;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains this text becomes a bare
                    // OperationCanceledException, and the original exception is discarded.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                // This is reached only on success, since each catch rethrows.
                return Task.FromResult(destination);
            }


            /// <summary>
            /// Entity-to-business direction. A new object gets contextGuid through its constructor,
            /// but a reused destination keeps the ContextGuid it already had, because this method
            /// never assigns it.
            /// </summary>
            public Task<MetaDataBusiness> MapAsync(string contextGuid, Entities.Accounting.MetaData source, MetaDataBusiness destination = null, string tranName = "", CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if ((object)destination == null)
                    {

                        destination = new MetaDataBusiness(contextGuid);
                    }

                    // These are the same five fields as in the other direction, so the two stay
                    // symmetric.
                    destination.DataType = source.DataType;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;
                    destination.Key = source.Key;
                    destination.Value = source.Value;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // The error is logged, then rethrown with the original stack trace.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
