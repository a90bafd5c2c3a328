/*
 * Converts Scale_Mem records between the database entity and the Scale_MemBusiness object for a
 * repository that inherits its data access from PersistenceRepository over a ContextHolder. The
 * base class reaches the private nested mapper through MapFromDatabase and MapToDatabase. One
 * mapper instance handles both directions. For lists it hands itself to a MapListAsync extension.
 * Each single-item mapping copies properties one by one, synchronously, and returns a completed
 * task. Dispose clears the mapper, so any mapping through this repository has to happen before
 * disposal.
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
    internal class Scale_MemPersistenceRepository : PersistenceRepository<Scale_MemBusiness, Scale_Mem>, IScale_MemRepository
    {
        /// <summary>
        /// One stateless instance backs both mapper properties. Once Dispose sets it to null,
        /// MapFromDatabase and MapToDatabase both return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public Scale_MemPersistenceRepository(ContextHolder db) : base(db)
        {

        }



        public override IItemAsyncMapper<Scale_Mem, Scale_MemBusiness> MapFromDatabase => Mapper;



        public override IItemAsyncMapper<Scale_MemBusiness, Scale_Mem> MapToDatabase => Mapper;


        public bool IsDisposed { get; private set; }

        /// <summary>
        /// HasStatus and HasModified are constant overrides of base members, and nothing in this
        /// class changes them.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override void Dispose()
        {
            try
            {
                // This guard turns a second Dispose call into a no-op, so this path disposes the
                // base repository at most once.
                if (IsDisposed)
                {
                    return;
                }

                // The flag is set before base.Dispose runs. If base disposal throws, later calls
                // still return early and do not retry it.
                IsDisposed = true;
                Mapper = null;

                //Respository 
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures during disposal are logged and swallowed, so Dispose does not pass
                // exceptions from base.Dispose on to the caller.
                WebErrorLog.Instance.StartLog(ex);

            }
        }

        /// <summary>
        /// Implementing both interfaces lets the same object serve the base class for reading and
        /// for writing.
        /// </summary>
        private class mapper : IItemAsyncMapper<Scale_Mem, Scale_MemBusiness>, // Database --> App
                                    IItemAsyncMapper<Scale_MemBusiness, Scale_Mem> // App --> Database
        {
            public Task<Scale_MemBusiness> MapAsync(string contextGuid, Scale_Mem source, Scale_MemBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source gives a completed task holding null, even when a destination
                    // was supplied. For example, MapAsync(ctx, null, existing) returns null, not
                    // existing, and leaves existing untouched.
                    if (source == null)
                    {
                        destination = null;

                        return Task.FromResult(destination);
                    }
                    // If the caller passes an existing business object, its properties are
                    // overwritten in place and that same instance is returned. Otherwise a new one
                    // is created and tied to contextGuid.
                    if (destination == null)
                    {
                        destination = new Scale_MemBusiness(contextGuid);
                    }

                    // This is a straight copy of thirteen properties, Guid included, with no
                    // conversion or validation, so values pass through unchanged.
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
                catch (OperationCanceledException)
                {
                    // Caught first, so a genuine cancellation is rethrown untouched and skips the
                    // logging branch below.
                    throw;
                }
                catch (Exception ex)
                {
                    //should be catched in Outer Method
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        // An error whose message contains either text becomes a new
                        // OperationCanceledException and is not logged. The original message and
                        // stack trace are not attached to it.
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        // Any other failure is logged and then rethrown with its original stack.
                        WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }
                }



                // Nothing is awaited; the copy runs synchronously and the result is wrapped in an
                // already completed task.
                return Task.FromResult(destination);

            }

            /// <summary>
            /// Reverse direction: builds or refreshes a Scale_Mem from the business object, with
            /// the same null rule, the same reuse of a supplied destination and the same thirteen
            /// properties.
            /// </summary>
            public Task<Scale_Mem> MapAsync(string contextGuid, Scale_MemBusiness source, Scale_Mem destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
                        // New database entities are built without contextGuid; only the business
                        // side receives it.
                        destination = new Scale_Mem();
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

            public Task<List<Scale_MemBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_Mem> source, List<Scale_MemBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // The extension is passed this mapper, so it can map each item with the MapAsync
                // overloads above. A supplied destination list is forwarded along with it.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<Scale_Mem>> MapListAsync(string contextGuid, IEnumerable<Scale_MemBusiness> source, List<Scale_Mem> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

        }
    }
}
