/*
 * Provides the Scale_PRD repository by plugging a bidirectional mapper into the generic
 * PersistenceRepository base. MapFromDatabase and MapToDatabase both return one private mapper
 * instance, which moves eight fields between the Scale_PRD entity and Scale_PRDBusiness. Single
 * items are mapped synchronously and wrapped in completed tasks. Lists are sent to
 * MapperUtilities, which calls back into those per-item methods. Disposing the repository nulls
 * the mapper after a one-time guard, so the mapping properties return null from then on.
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
	internal class Scale_PRDPersistenceRepository : PersistenceRepository<Scale_PRDBusiness, Scale_PRD>, IScale_PRDRepository
	{
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// A single object serves both interface directions. It is replaced only by Dispose, which
        /// sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<Scale_PRD, Scale_PRDBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<Scale_PRDBusiness, Scale_PRD> MapToDatabase => Mapper;

        public Scale_PRDPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
        }


        /// <summary>
        /// A second or later call returns straight away. Exceptions from base.Dispose are logged
        /// and swallowed rather than rethrown, and since the flag is already set, that cleanup is
        /// not retried.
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


		private class mapper:IItemAsyncMapper<Scale_PRD, Scale_PRDBusiness>,
			IItemAsyncMapper<Scale_PRDBusiness , Scale_PRD>
		{
			/// <summary>
			/// Maps from Scale_PRD to Scale_PRDBusiness. A null source always gives a null result.
			/// A supplied destination is mutated and returned as the same object. Otherwise a new
			/// business object is created with contextGuid.
			/// </summary>
			public Task<Scale_PRDBusiness> MapAsync(string contextGuid, Scale_PRD source,
				Scale_PRDBusiness destination = null, string tranName= ""  , CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination == null)
						destination = new Scale_PRDBusiness(contextGuid);


					// The eight assignments copy MemoryNumber, MemoryName, MemoryPrice, Vazni,
					// TotalQT, TotalPrice, ProductGuid and Guid unchanged. TotalPrice is copied,
					// not recalculated from the other values.
					destination.MemoryNumber = source.MemoryNumber;
					destination.MemoryName = source.MemoryName;
					destination.MemoryPrice = source.MemoryPrice;
					destination.Vazni = source.Vazni;
					destination.TotalQT = source.TotalQT;
					destination.TotalPrice = source.TotalPrice;
					destination.ProductGuid = source.ProductGuid;
					destination.Guid = source.Guid;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
                    // Message matching turns these two error texts into OperationCanceledException
                    // before logging happens. A real OperationCanceledException was already
                    // rethrown untouched by the catch above.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                    throw;
				}


				return Task.FromResult(destination);
			}

			/// <summary>
			/// Maps the business object back to a Scale_PRD, copying the same eight fields in the
			/// same order. A new entity is created only when none is supplied.
			/// </summary>
			public Task<Scale_PRD> MapAsync(string contextGuid, Scale_PRDBusiness source,
				Scale_PRD destination = null, string tranName= "", CancellationToken token = default(CancellationToken))
			{
				
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
						destination = new Scale_PRD();


					destination.MemoryNumber = source.MemoryNumber;
					destination.MemoryName = source.MemoryName;
					destination.MemoryPrice = source.MemoryPrice;
					destination.Vazni = source.Vazni;
					destination.TotalQT = source.TotalQT;
					destination.TotalPrice = source.TotalPrice;
					destination.ProductGuid = source.ProductGuid;
					destination.Guid = source.Guid;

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






			public Task<List<Scale_PRDBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_PRD> source,
				List<Scale_PRDBusiness> destination = null, string tranName= "" , CancellationToken token = default(CancellationToken))
			{
				// Hands the whole sequence to MapperUtilities together with this mapper. The
				// destination list and tranName are passed along unchanged.
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
			}

            public Task<List<Scale_PRD>> MapListAsync(string contextGuid, IEnumerable<Scale_PRDBusiness> source,
                List<Scale_PRD> destination = null, string tranName= "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
		}

	}
}
