/*
 * Maps CategoryGroup rows between the entity set and CategoryGroupBusiness objects and supplies
 * that mapping to PersistenceRepository, adding no queries of its own. The nested mapper copies
 * Guid, Modified, Name and the two category lists in each direction. One instance of it is
 * returned by both MapFromDatabase and MapToDatabase. Dispose clears the context holder and the
 * mapper, then calls the base Dispose.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Entity = JallaLio.Entities;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Declares HasStatus and HasModified as true and otherwise takes all data access from the base
    /// class.
    /// </summary>
    internal class CategoryGroupPersistenceRepository : PersistenceRepository<CategoryGroupBusiness, Entity.Advertise.CategoryGroup>, ICategoryGroupRepository
    {



        #region Properties and Construction
        /// <summary>
        /// Shared by both mapping directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal CategoryGroupPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Determines if the module works with boolean state or not
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Determines if the module works with Modified property or not
        /// </summary>
        public override bool HasModified => true;


        #endregion



        #region Disposing

        /// <summary>
        /// Determines whether this instance has been disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Dispose the object
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // IsDisposed is set before anything else is released, so a repeated call returns
                // at once even if a later step threw.
                if (IsDisposed) return;
                IsDisposed = true;
                // dbContext is cleared before base.Dispose runs, so the base sees a null holder at
                // that point.
                dbContext = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region Mapper

        /// <summary>
        /// The mapper class
        /// </summary>
        private class mapper : IItemAsyncMapper<CategoryGroupBusiness, Entity.Advertise.CategoryGroup>, IItemAsyncMapper<Entity.Advertise.CategoryGroup, CategoryGroupBusiness>
        {
            /// <summary>
            /// Entity direction. A null source returns null even if a destination was given.
            /// Otherwise the passed entity is updated in place, or a new one is made.
            /// </summary>
            public Task<Entity.Advertise.CategoryGroup> MapAsync(string contextGuid, CategoryGroupBusiness source, Entity.Advertise.CategoryGroup destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Entity.Advertise.CategoryGroup();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // The category list values are assigned as they are, with no conversion
                    // between the two sides.
                    destination.DivarCategoryList = source.DivarCategoryList;
                    destination.SheypoorCategoryList = source.SheypoorCategoryList;
                    destination.Name = source.Name;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }
            /// <summary>
            /// Business direction. A new object gets contextGuid through its constructor, and the
            /// ContextGuid assignment below also binds a reused destination to the current context.
            /// </summary>
            public Task<CategoryGroupBusiness> MapAsync(string contextGuid, Entity.Advertise.CategoryGroup source, CategoryGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new CategoryGroupBusiness(contextGuid);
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
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }
            public Task<List<Entity.Advertise.CategoryGroup>> MapListAsync(string contextGuid, IEnumerable<CategoryGroupBusiness> source, List<Entity.Advertise.CategoryGroup> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Both list overloads pass the sequence, this mapper and the fixed argument 20 to
                // MapperUtilities.MapListAsync.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
            }
            public Task<List<CategoryGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<Entity.Advertise.CategoryGroup> source, List<CategoryGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
            }
        }

        /// <summary>
        /// Gets or sets the mapping object
        /// </summary>
        /// <value>
        /// The mapping object.
        /// </value>
        public override IItemAsyncMapper<Entity.Advertise.CategoryGroup, CategoryGroupBusiness> MapFromDatabase
        {
            get
            {
                // Returns the single shared mapper, or null once Dispose has run.
                return Mapper;
            }
        }

        public override IItemAsyncMapper<CategoryGroupBusiness, Entity.Advertise.CategoryGroup> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }
        #endregion

    }
}
