/*
 * Maps category groups between the stored entity and its business object for the generic
 * persistence repository, and adds no queries of its own. The base repository relies on the two
 * mapping properties and on the Status and Modified flags. Dispose clears both the context holder
 * and the mapper, so the repository can't be used after it.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using Serilog;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class CategoryGroupPersistenceRepository : PersistenceRepository<CategoryGroupBusiness, CategoryGroup>, ICategoryGroupRepository
    {
        /// <summary>
        /// Shared by both mapping properties; cleared on Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal CategoryGroupPersistenceRepository(ContextHolder db)
            : base(db)
        {
        }

        public bool IsDisposed { get; private set; }

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// A repeat call does nothing because of IsDisposed. Unlike the tokens repository, this one
        /// also nulls dbContext, so base.Dispose runs with dbContext already null.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                dbContext = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Both properties point at the same mapper, which becomes null after Dispose.
        /// </summary>
        public override IItemAsyncMapper<CategoryGroup, CategoryGroupBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CategoryGroupBusiness, CategoryGroup> MapToDatabase => Mapper;

        private class mapper : IItemAsyncMapper<CategoryGroupBusiness, CategoryGroup>, IItemAsyncMapper<CategoryGroup, CategoryGroupBusiness>
        {
            /// <summary>
            /// Entity direction: a null source gives null. Otherwise Guid, Modified, both category
            /// lists and Name are copied into the supplied entity or a new one; Status is not
            /// assigned.
            /// </summary>
            public Task<CategoryGroup?> MapAsync(string contextGuid, CategoryGroupBusiness? source, CategoryGroup? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DivarCategoryList = source.DivarCategoryList;
                    destination.SheypoorCategoryList = source.SheypoorCategoryList;
                    destination.Name = source.Name;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business direction: ContextGuid is taken from the argument even when a destination
            /// is supplied, so a reused object moves to the caller's context.
            /// </summary>
            public Task<CategoryGroupBusiness?> MapAsync(string contextGuid, CategoryGroup? source, CategoryGroupBusiness? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DivarCategoryList = source.DivarCategoryList;
                    destination.SheypoorCategoryList = source.SheypoorCategoryList;
                    destination.Name = source.Name;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates to the MapListAsync extension with this mapper; the cancellation token
            /// passed in is not forwarded.
            /// </summary>
            public Task<List<CategoryGroup>> MapListAsync(string contextGuid, IEnumerable<CategoryGroupBusiness>? source, List<CategoryGroup>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }

            public Task<List<CategoryGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<CategoryGroup>? source, List<CategoryGroupBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
