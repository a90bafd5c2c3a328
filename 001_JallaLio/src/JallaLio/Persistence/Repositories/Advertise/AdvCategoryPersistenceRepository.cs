/*
 * Reads advertise categories from an Adv_ModelContext and converts between AdvCategory database
 * rows and AdvCategoryBusiness objects. GetAllAsync gets a context for the given transaction name,
 * filters by parent, type and optionally status, and hands the rows to the nested mapper through
 * MapFromDatabase. One mapper instance serves both directions as MapFromDatabase and
 * MapToDatabase, and it stays in use until Dispose clears it. A context fetched without a
 * transaction name is disposed at the end of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class AdvCategoryPersistenceRepository : PersistenceRepository<AdvCategoryBusiness, AdvCategory>,
        IAdvCategoryRepository
    {
        #region Properties

        /// <summary>
        /// Declares that AdvCategory has Status and Modified fields; the mapper copies both fields
        /// in each direction.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// One instance backs both MapFromDatabase and MapToDatabase; Dispose sets it to null, so
        /// both properties return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Constructor

        internal AdvCategoryPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both ParentGuid and Type must match exactly; a null status keeps every status, while
        /// true or false keeps only rows with that value. For example, status false returns only
        /// rows whose Status is false.
        /// </summary>
        public async Task<IEnumerable<AdvCategoryBusiness>> GetAllAsync(Guid parentGuid, AdvertiseType type, bool? status, string tranName)
        {

            var tmpContext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var monitor = new JaegerMonitor())
            {
                try
                {

                    // The filter stays a deferred query until ToList below, so the optional status
                    // condition is added before any row is read.
                    var result = tmpContext.AdvCategory.Where(q => q.ParentGuid == parentGuid && q.Type == type);
                    if (status != null)
                        result = result?.Where(q => q.Status == status);
                    // ContextGuid is passed so each resulting business object carries this
                    // repository's context id.
                    return await MapFromDatabase.MapListAsync(ContextGuid, result.ToList()).ConfigureAwait(false);

                }
                catch (Exception e) {
                    // The failure is logged, and the bare throw rethrows it with its original
                    // stack trace.
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    monitor?.Dispose();
                    // Only a context fetched without a transaction name is disposed here; one tied
                    // to a named transaction is not disposed by this method.
                    if (string.IsNullOrEmpty(tranName))
                        await tmpContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }


        #endregion

        #region IDisposable Support

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The IsDisposed guard makes a second call return at once; dbContext and Mapper are
        /// cleared before the base class disposes the rest.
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
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        #endregion

        #region IMapperDb

        public override PacketParser.Mapping.IItemAsyncMapper<AdvCategory, AdvCategoryBusiness> MapFromDatabase => Mapper;

        public override PacketParser.Mapping.IItemAsyncMapper<AdvCategoryBusiness, AdvCategory> MapToDatabase => Mapper;

        #endregion

        /// <summary>
        /// Implements both mapping directions in one class, so one object can be handed out as
        /// either mapper interface.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<AdvCategoryBusiness, AdvCategory>,
            PacketParser.Mapping.IItemAsyncMapper<AdvCategory, AdvCategoryBusiness>

        {
            public Task<AdvCategory> MapAsync(string contextGuid, AdvCategoryBusiness source,
                AdvCategory destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null and discards any supplied destination.
                    if (source == null)

                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is overwritten field by field instead of being
                    // replaced.
                    if (destination == null)
                        destination = new AdvCategory();

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Type = source.Type;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<AdvCategoryBusiness> MapAsync(string contextGuid, AdvCategory source,
                AdvCategoryBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // ContextGuid is also assigned below, so a reused destination is retagged with
                    // the current context id.
                    if (destination == null)
                        destination = new AdvCategoryBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Type = source.Type;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<AdvCategory>> MapListAsync(string contextGuid,
                IEnumerable<AdvCategoryBusiness> source, List<AdvCategory> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // The list is mapped item by item with this mapper through MapperUtilities,
                // passing along the optional destination list and the transaction name.
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<AdvCategoryBusiness>> MapListAsync(string contextGuid,
                IEnumerable<AdvCategory> source, List<AdvCategoryBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
