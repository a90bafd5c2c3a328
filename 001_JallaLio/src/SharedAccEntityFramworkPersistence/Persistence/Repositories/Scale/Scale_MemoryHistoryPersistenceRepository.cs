/*
 * Converts Scale_MemoryHistory rows to and from Scale_MemoryHistoryBusiness objects for the
 * generic PersistenceRepository base. A single nested mapper implements both mapping interfaces
 * and is exposed through both MapFromDatabase and MapToDatabase. Each direction copies the same
 * ten fields one-to-one with no conversion or checks. The work is synchronous and returned as
 * already-completed tasks. Collections are passed to MapperUtilities, which reuses the per-item
 * methods. Dispose is guarded so it runs only once, and it clears the mapper, after which the
 * mapping properties return null.
 */
using JallaLio.Persistence;
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;




namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
	internal class Scale_MemoryHistoryPersistenceRepository : PersistenceRepository<Scale_MemoryHistoryBusiness, Scale_MemoryHistory>, IScale_MemoryHistoryRepository
	{
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Shared by both mapping directions. Dispose sets it to null, and any later read of
        /// MapFromDatabase or MapToDatabase then returns null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<Scale_MemoryHistory, Scale_MemoryHistoryBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<Scale_MemoryHistoryBusiness, Scale_MemoryHistory> MapToDatabase => Mapper;

        public Scale_MemoryHistoryPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
        }


        /// <summary>
        /// Because IsDisposed becomes true before the base call, a failure inside base.Dispose is
        /// logged and swallowed but never retried, and the object still reports itself as disposed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;


                IsDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "","Dispose");
            }
        }


		private class mapper:IItemAsyncMapper<Scale_MemoryHistory, Scale_MemoryHistoryBusiness>,
			IItemAsyncMapper<Scale_MemoryHistoryBusiness , Scale_MemoryHistory>
		{
			/// <summary>
			/// Maps from the entity to the business object. If source is null, the result is null
			/// and any destination passed in is ignored. Otherwise the given destination is updated
			/// and returned, or a new one is built using contextGuid.
			/// </summary>
			public Task<Scale_MemoryHistoryBusiness> MapAsync(string contextGuid, Scale_MemoryHistory source,
				Scale_MemoryHistoryBusiness destination = null, string tranName= ""  , CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination == null)
						destination = new Scale_MemoryHistoryBusiness(contextGuid);


					// Assignments copy values exactly as they are, so nulls or default values on
					// the source appear unchanged on the destination. Fields not listed here keep
					// whatever a supplied destination already held.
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
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
                    // Exceptions that are not already cancellations but whose message matches
                    // either phrase are rethrown as OperationCanceledException. Both the original
                    // exception and the logging step are skipped in that case.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    // Reached only for exceptions that are not treated as cancellation. The bare
                    // throw keeps the original stack trace.
                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                    throw;
				}


				return Task.FromResult(destination);
			}

			/// <summary>
			/// Maps in the reverse direction with the same ten fields. When no destination is
			/// given, a new Scale_MemoryHistory is created with its parameterless constructor
			/// instead of a context guid.
			/// </summary>
			public Task<Scale_MemoryHistory> MapAsync(string contextGuid, Scale_MemoryHistoryBusiness source,
				Scale_MemoryHistory destination = null, string tranName= "", CancellationToken token = default(CancellationToken))
			{
				
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
						destination = new Scale_MemoryHistory();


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
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                    throw;
				}


				return Task.FromResult(destination);
			}






			public Task<List<Scale_MemoryHistoryBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_MemoryHistory> source,
				List<Scale_MemoryHistoryBusiness> destination = null, string tranName= "" , CancellationToken token = default(CancellationToken))
			{
				// MapperUtilities receives this mapper as the item mapper, together with the
				// optional destination list and tranName, and calls the MapAsync overload that
				// matches the element type.
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
			}

            public Task<List<Scale_MemoryHistory>> MapListAsync(string contextGuid, IEnumerable<Scale_MemoryHistoryBusiness> source,
                List<Scale_MemoryHistory> destination = null, string tranName= "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
		}

	}
}
