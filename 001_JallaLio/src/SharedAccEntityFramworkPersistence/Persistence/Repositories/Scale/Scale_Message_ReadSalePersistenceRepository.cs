/*
 * Translates Scale_Message_ReadSale entities to and from Scale_Message_ReadSaleBusiness objects
 * inside a repository derived from PersistenceRepository and built on a ContextHolder. A private
 * mapper, exposed both ways through MapFromDatabase and MapToDatabase, does the per-item copy
 * synchronously. For collections it passes itself to a MapListAsync extension. Disposal nulls the
 * mapper, so mapping through this repository is expected only before Dispose.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Scale;
using EntityCache.Core;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    internal class Scale_Message_ReadSalePersistenceRepository : PersistenceRepository<Scale_Message_ReadSaleBusiness, Scale_Message_ReadSale>, IScale_Message_ReadSaleRepository
    {
        /// <summary>
        /// This single instance serves both directions and becomes null once Dispose runs.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public Scale_Message_ReadSalePersistenceRepository(ContextHolder db) : base(db)
        {

        }



        public override IItemAsyncMapper<Scale_Message_ReadSale, Scale_Message_ReadSaleBusiness> MapFromDatabase => Mapper;



        public override IItemAsyncMapper<Scale_Message_ReadSaleBusiness, Scale_Message_ReadSale> MapToDatabase => Mapper;


        public bool IsDisposed { get; private set; }

        /// <summary>
        /// HasStatus and HasModified are constant true overrides of the base class and do not vary
        /// per instance.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override void Dispose()
        {
            try
            {
                // An already disposed repository returns at once, so calling Dispose twice is
                // harmless.
                if (IsDisposed)
                {
                    return;
                }

                // The flag is set first, so if base.Dispose throws, a later call does not try it
                // again.
                IsDisposed = true;
                Mapper = null;

                //Respository 
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and suppressed instead of reaching the caller.
                WebErrorLog.Instance.StartLog(ex);

            }
        }

        /// <summary>
        /// One type covers both mapping interfaces, so the same object can be used for loading and
        /// for saving.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_Message_ReadSale, Scale_Message_ReadSaleBusiness>, // Database --> App
                                    IItemAsyncMapper<Scale_Message_ReadSaleBusiness, Scale_Message_ReadSale> // App --> Database
        {
            public Task<Scale_Message_ReadSaleBusiness> MapAsync(string contextGuid, Scale_Message_ReadSale source, Scale_Message_ReadSaleBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // With a null source the result is null regardless of the destination
                    // argument. For example, MapAsync(ctx, null, existing) completes with null and
                    // does not modify existing.
                    if (source == null)
                    {
                        destination = null;

                        return Task.FromResult(destination);
                    }
                    // An existing business object is reused and overwritten. Otherwise a new one
                    // is created for contextGuid.
                    if (destination == null)
                    {
                        destination = new Scale_Message_ReadSaleBusiness(contextGuid);
                    }

                    // Six properties are copied as they are: ScaleGuid, MemoryGuid, Count, DateM,
                    // Priority and Guid.
                    destination.ScaleGuid = source.ScaleGuid;

                    destination.MemoryGuid = source.MemoryGuid;

                    destination.Count = source.Count;

                    destination.DateM = source.DateM;

                    destination.Priority = source.Priority;

                    destination.Guid = source.Guid;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown before the general handler, so it is never logged
                    // here.
                    throw;
                }
                catch (Exception ex)
                {
                    //should be catched in Outer Method
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        // Either matching message is converted to a fresh
                        // OperationCanceledException with no inner exception, and nothing is
                        // logged.
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        // Other exceptions are logged and rethrown unchanged.
                        WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }
                }



                // The mapping has already finished, so the returned task is completed.
                return Task.FromResult(destination);

            }

            /// <summary>
            /// Reverse direction: builds or refreshes a Scale_Message_ReadSale from the business
            /// object with the same six properties and the same null and error rules.
            /// </summary>
            public Task<Scale_Message_ReadSale> MapAsync(string contextGuid, Scale_Message_ReadSaleBusiness source, Scale_Message_ReadSale destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;

                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new Scale_Message_ReadSale();
                    }

                    destination.ScaleGuid = source.ScaleGuid;

                    destination.MemoryGuid = source.MemoryGuid;

                    destination.Count = source.Count;

                    destination.DateM = source.DateM;

                    destination.Priority = source.Priority;

                    destination.Guid = source.Guid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    //should be catched in Outer Method
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }
                }



                return Task.FromResult(destination);

            }

            public Task<List<Scale_Message_ReadSaleBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_Message_ReadSale> source, List<Scale_Message_ReadSaleBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // Hands this mapper to the MapListAsync extension as the item mapper, along with
                // any destination list.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<Scale_Message_ReadSale>> MapListAsync(string contextGuid, IEnumerable<Scale_Message_ReadSaleBusiness> source, List<Scale_Message_ReadSale> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

        }
    }
}
