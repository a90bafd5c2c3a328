/*
 * Loads advertisements from the Advertise table of Adv_ModelContext, optionally filtered by group
 * and status, and converts them to and from AdvertiseBusiness objects through a nested two-way
 * mapper. GetAllAsync gets a context from the inherited dbContext holder by tranName, builds the
 * query and maps the rows. It also logs and rethrows failures, and disposes the context only when
 * no tranName was given. Dispose clears both dbContext and the mapper before passing control to
 * the base class.
 */
using JallaLio.Entities;
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class AdvertisePersistenceRepository : PersistenceRepository<EntityCache.Business.Advertise.AdvertiseBusiness, JallaLio.Entities.Advertise.Advertise>, EntityCache.Core.Repository.Advertise.IAdvertiseRepository
    {
        private mapper Mapper { get; set; } = new mapper();
        internal AdvertisePersistenceRepository(ContextHolder db) : base(db)
        {

        }
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // A second Dispose call returns at once, so the fields are cleared and
                // base.Dispose runs only once.
                if (IsDisposed) return;
                IsDisposed = true;
                dbContext = null;
                Mapper = null;

                base.Dispose();

            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }

        }
        /// <summary>
        /// Both flags are true, and the mapper carries Status and Modified across in each
        /// direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Guid.Empty and a null status each mean no filter on that column. Examples: (Guid.Empty,
        /// null) returns every advertisement; (g, true) returns those with GroupGuid g and Status
        /// true; (Guid.Empty, false) returns every advertisement with Status false, across all
        /// groups. The result is a List typed as IEnumerable.
        /// </summary>
        public async Task<IEnumerable<EntityCache.Business.Advertise.AdvertiseBusiness>> GetAllAsync(Guid groupGuid, bool? status, string tranName)
        {

            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Filters are composed on the IQueryable, so they become part of one database
                    // query that runs only at ToList.
                    IQueryable<JallaLio.Entities.Advertise.Advertise> _list = context.Advertise;
                    if (groupGuid != Guid.Empty)
                    {
                        _list = _list?.Where(q => q.GroupGuid == groupGuid);
                    }
                    if (status != null)
                    {
                        _list = _list?.Where(q => q.Status == status);
                    }
                    return await MapFromDatabase.MapListAsync(ContextGuid, _list?.ToList());
                }
                catch (Exception ex)
                {
                    // Logs the failure and discards the logger's return value, then "throw;"
                    // rethrows the original exception with its stack trace.
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                finally
                {
                    // Only a call without a tranName disposes the context here; with a tranName it
                    // is left open.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        public override PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Advertise.Advertise, EntityCache.Business.Advertise.AdvertiseBusiness> MapFromDatabase => Mapper;
        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Advertise.AdvertiseBusiness, JallaLio.Entities.Advertise.Advertise> MapToDatabase => Mapper;     
        /// <summary>
        /// Copies Guid, Status, Modified, GroupGuid, Name, Price, IsPishNevis and the content,
        /// title, image and both category lists, the same twelve properties in each direction. A
        /// null source yields null and ignores any supplied destination; otherwise a supplied
        /// destination is overwritten in place.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Advertise.AdvertiseBusiness, JallaLio.Entities.Advertise.Advertise>, PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Advertise.Advertise, EntityCache.Business.Advertise.AdvertiseBusiness>
        {
            public Task<JallaLio.Entities.Advertise.Advertise?> MapAsync(string contextGuid, EntityCache.Business.Advertise.AdvertiseBusiness? source, JallaLio.Entities.Advertise.Advertise? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new JallaLio.Entities.Advertise.Advertise();

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ContentList = source.ContentList;
                    destination.DivatCategoryList = source.DivatCategoryList;
                    destination.GroupGuid = source.GroupGuid;
                    destination.ImageList = source.ImageList;
                    destination.IsPishNevis = source.IsPishNevis;
                    destination.Price = source.Price;
                    destination.SheypoorCategoryList = source.SheypoorCategoryList;
                    destination.TitleList = source.TitleList;
                    destination.Name = source.Name;
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<EntityCache.Business.Advertise.AdvertiseBusiness?> MapAsync(string contextGuid, JallaLio.Entities.Advertise.Advertise? source, EntityCache.Business.Advertise.AdvertiseBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new EntityCache.Business.Advertise.AdvertiseBusiness(contextGuid);
                    // ContextGuid is also set on a supplied destination, retagging a reused object
                    // with the calling context; the entity-bound mapping copies no ContextGuid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ContentList = source.ContentList;
                    destination.DivatCategoryList = source.DivatCategoryList;
                    destination.GroupGuid = source.GroupGuid;
                    destination.ImageList = source.ImageList;
                    destination.IsPishNevis = source.IsPishNevis;
                    destination.Price = source.Price;
                    destination.SheypoorCategoryList = source.SheypoorCategoryList;
                    destination.TitleList = source.TitleList;
                    destination.Name = source.Name;
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                return Task.FromResult(destination);

            }
            public Task<List<JallaLio.Entities.Advertise.Advertise>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Advertise.AdvertiseBusiness>? source, List<JallaLio.Entities.Advertise.Advertise>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            /// <summary>
            /// Lists are delegated to MapperUtilities, with this mapper passed as the per-item
            /// converter.
            /// </summary>
            public Task<List<EntityCache.Business.Advertise.AdvertiseBusiness>?> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.Advertise.Advertise>? source, List<EntityCache.Business.Advertise.AdvertiseBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
