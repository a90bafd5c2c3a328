/*
 * Maps Scale_Memory database entities to and from Scale_MemoryBusiness objects for a repository
 * whose querying and saving come from PersistenceRepository over a ContextHolder. The base class
 * gets the nested mapper in both directions through MapFromDatabase and MapToDatabase. Single
 * items are copied field by field in one synchronous pass. Lists go to a MapListAsync extension
 * that receives the mapper itself. Dispose drops the mapper reference, so this repository can map
 * only until it is disposed.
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
    internal class Scale_MemoryPersistenceRepository : PersistenceRepository<Scale_MemoryBusiness, Scale_Memory>, IScale_MemoryRepository
    {
        /// <summary>
        /// Shared by both mapping properties. The mapper keeps no fields of its own, and after
        /// Dispose the property is null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public Scale_MemoryPersistenceRepository(ContextHolder db) : base(db)
        {

        }



        public override IItemAsyncMapper<Scale_Memory, Scale_MemoryBusiness> MapFromDatabase => Mapper;



        public override IItemAsyncMapper<Scale_MemoryBusiness, Scale_Memory> MapToDatabase => Mapper;


        public bool IsDisposed { get; private set; }

        /// <summary>
        /// HasStatus and HasModified are fixed at true for this entity and are never changed at run
        /// time.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override void Dispose()
        {
            try
            {
                // Repeated Dispose calls return here, so base.Dispose is reached at most once
                // through this method.
                if (IsDisposed)
                {
                    return;
                }

                // Marking the repository disposed before calling the base means a throwing
                // base.Dispose is not attempted again on a later call.
                IsDisposed = true;
                Mapper = null;

                //Respository 
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions raised while disposing are written to the error log and not rethrown.
                WebErrorLog.Instance.StartLog(ex);

            }
        }

        /// <summary>
        /// Both directions live in one class so a single object can be returned from
        /// MapFromDatabase and MapToDatabase.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_Memory, Scale_MemoryBusiness>, // Database --> App
                                    IItemAsyncMapper<Scale_MemoryBusiness, Scale_Memory> // App --> Database
        {
            public Task<Scale_MemoryBusiness> MapAsync(string contextGuid, Scale_Memory source, Scale_MemoryBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source always maps to null, and any destination passed in is ignored.
                    // For example, mapping null onto an existing business object returns null and
                    // leaves that object as it was.
                    if (source == null)
                    {
                        destination = null;

                        return Task.FromResult(destination);
                    }
                    // A supplied destination is updated in place and returned. A new
                    // Scale_MemoryBusiness is created and tied to contextGuid only when none is
                    // given.
                    if (destination == null)
                    {
                        destination = new Scale_MemoryBusiness(contextGuid);
                    }

                    // Copies twelve properties, from ScaleGuid to Description, unchanged and
                    // without checks.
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
                catch (OperationCanceledException)
                {
                    // Handled before the general catch, so real cancellations are not logged or
                    // rewrapped.
                    throw;
                }
                catch (Exception ex)
                {
                    //should be catched in Outer Method
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        // A message match on either text is reported as a plain
                        // OperationCanceledException and is not logged; the original exception is
                        // not kept as its inner exception.
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        // Every other error is logged, then rethrown with its stack preserved.
                        WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }
                }



                // The copy finishes before returning, so callers get a task that has already
                // completed.
                return Task.FromResult(destination);

            }

            /// <summary>
            /// Builds or refreshes a Scale_Memory from the business object, following the same
            /// null, reuse and error rules as the opposite direction.
            /// </summary>
            public Task<Scale_Memory> MapAsync(string contextGuid, Scale_MemoryBusiness source, Scale_Memory destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
                        // The database entity has a parameterless constructor, so contextGuid is
                        // not used on this side.
                        destination = new Scale_Memory();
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

            public Task<List<Scale_MemoryBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_Memory> source, List<Scale_MemoryBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // The mapper hands itself to the MapListAsync extension so list items can be
                // mapped with the overloads above. Any destination list is passed on as given.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<Scale_Memory>> MapListAsync(string contextGuid, IEnumerable<Scale_MemoryBusiness> source, List<Scale_Memory> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

        }
    }
}
