/*
 * Links the Scale_Log database entity to its Scale_LogBusiness counterpart by giving the generic
 * PersistenceRepository base a two-way mapper. MapFromDatabase and MapToDatabase both return the
 * same private mapper object, so one instance handles both directions. Each single-item map copies
 * DateM, Guid and Description and completes at once through Task.FromResult. List mapping goes to
 * MapperUtilities, with this mapper doing the per-item work. Once Dispose has run, the mapper
 * reference is cleared and both mapping properties return null.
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
	internal class Scale_LogPersistenceRepository : PersistenceRepository<Scale_LogBusiness, Scale_Log>, IScale_LogRepository
	{
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Kept in a settable property so Dispose can drop it. Both mapping properties read it on
        /// every access rather than keeping their own copy.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<Scale_Log, Scale_LogBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<Scale_LogBusiness, Scale_Log> MapToDatabase => Mapper;

        public Scale_LogPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
        }


        /// <summary>
        /// Repeat calls do nothing because of the IsDisposed check. The flag is set before
        /// base.Dispose runs, so if that call throws, the error is logged and swallowed and
        /// base.Dispose is never tried again.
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


		private class mapper:IItemAsyncMapper<Scale_Log, Scale_LogBusiness>,
			IItemAsyncMapper<Scale_LogBusiness , Scale_Log>
		{
			/// <summary>
			/// Maps from the database entity to the business object. A null source returns a
			/// completed task whose result is null, even when a destination was passed in. A
			/// supplied destination is overwritten in place and returned; a missing one is created
			/// with contextGuid. tranName and token are not read.
			/// </summary>
			public Task<Scale_LogBusiness> MapAsync(string contextGuid, Scale_Log source,
				Scale_LogBusiness destination = null, string tranName= ""  , CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination == null)
						destination = new Scale_LogBusiness(contextGuid);


					destination.DateM = source.DateM;
					destination.Guid = source.Guid;
					destination.Description = source.Description;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
                    // Any other exception whose message contains one of these phrases becomes a
                    // new OperationCanceledException without being logged, so callers treat it as
                    // cancellation. All other exceptions are logged and rethrown with their stack
                    // trace intact.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                    throw;
				}


				return Task.FromResult(destination);
			}

			/// <summary>
			/// Maps the business object back to the entity and follows the same null and in-place
			/// rules. The new entity is created without a context guid.
			/// </summary>
			public Task<Scale_Log> MapAsync(string contextGuid, Scale_LogBusiness source,
				Scale_Log destination = null, string tranName= "", CancellationToken token = default(CancellationToken))
			{
				
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}

					if (destination == null)
						destination = new Scale_Log();


					destination.DateM = source.DateM;
					destination.Guid = source.Guid;
					destination.Description = source.Description;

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






			public Task<List<Scale_LogBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_Log> source,
				List<Scale_LogBusiness> destination = null, string tranName= "" , CancellationToken token = default(CancellationToken))
			{
				// MapperUtilities is given this mapper, the optional destination list and
				// tranName, and it calls back into the matching MapAsync for each item.
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
			}

            public Task<List<Scale_Log>> MapListAsync(string contextGuid, IEnumerable<Scale_LogBusiness> source,
                List<Scale_Log> destination = null, string tranName= "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
		}

	}
}
