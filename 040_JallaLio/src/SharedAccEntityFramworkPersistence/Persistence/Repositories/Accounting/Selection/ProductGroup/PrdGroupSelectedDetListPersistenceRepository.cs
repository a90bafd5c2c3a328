/*
 * Converts product group selected-detail rows between the business object and the database entity,
 * and hands the base repository one nested mapper instance for both directions. A null source maps
 * to null in both directions. A supplied destination is overwritten field by field rather than
 * replaced. List mapping is passed to MapperUtilities together with that same mapper. Dispose
 * marks the repository, drops the mapper and then disposes the base.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using EntityCache.Core.Repository.Accounting.Selection.ProductGroup;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection.ProductGroup
{
    internal class PrdGroupSelectedDetListPersistenceRepository : PersistenceMasterRepository<PrdGroupSelectedDetListBusiness, ProductGroupSelectedDetails>, IPrdGroupSelectedDetListRepository
    {
        /// <summary>
        /// Lets repeated Dispose calls return early, so base.Dispose runs at most once.
        /// </summary>
        bool _isDisposed = false;

        /// <summary>
        /// After Dispose this is null, so MapFromDatabase and MapToDatabase return null from then
        /// on.
        /// </summary>
        private mapper Mapper { get; set; } = new();
        public PrdGroupSelectedDetListPersistenceRepository(ContextHolder dbContext) : base(dbContext) { }

        public override IItemAsyncMapper<ProductGroupSelectedDetails, PrdGroupSelectedDetListBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdGroupSelectedDetListBusiness, ProductGroupSelectedDetails> MapToDatabase => Mapper;

        /// <summary>
        /// Any exception is logged and swallowed, so Dispose never throws. The flag is set first,
        /// so even if base.Dispose fails, a second call still returns early.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private class mapper : IItemAsyncMapper<PrdGroupSelectedDetListBusiness, ProductGroupSelectedDetails>, IItemAsyncMapper<ProductGroupSelectedDetails, PrdGroupSelectedDetListBusiness>
        {
            /// <summary>
            /// The contextGuid, tranName and token arguments are not used in this direction.
            /// </summary>
            public Task<ProductGroupSelectedDetails> MapAsync(string contextGuid, PrdGroupSelectedDetListBusiness source, ProductGroupSelectedDetails destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // Only the five fields below are written; any other fields on a reused entity
                    // keep their values.
                    if (destination == null)
                        destination = new ProductGroupSelectedDetails();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.GroupGuid = source.GetGroupGuid();
                    destination.MasterGuid = source.MasterGuid;
                    // A null description is stored as an empty string.
                    destination.Description = source.Description ?? "";
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }

                return Task.FromResult(destination);
            }

            public async Task<PrdGroupSelectedDetListBusiness> MapAsync(string contextGuid, ProductGroupSelectedDetails source, PrdGroupSelectedDetListBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new PrdGroupSelectedDetListBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // Awaited so the group guid is fully set before the method returns the object.
                    await destination.SetGroupGuid(source.GroupGuid);
                    destination.MasterGuid = source.MasterGuid;
                    // Copied as is, so a null stays null here, unlike the opposite direction.
                    destination.Description = source.Description;
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }

                return destination;
            }

            /// <summary>
            /// The token is not passed on to MapperUtilities.
            /// </summary>
            public Task<List<ProductGroupSelectedDetails>> MapListAsync(string contextGuid, IEnumerable<PrdGroupSelectedDetListBusiness> source, List<ProductGroupSelectedDetails> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PrdGroupSelectedDetListBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductGroupSelectedDetails> source, List<PrdGroupSelectedDetListBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
