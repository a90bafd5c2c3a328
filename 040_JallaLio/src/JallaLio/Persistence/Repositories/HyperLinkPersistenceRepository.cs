/*
 * Reads hyperlink records from the global model context and maps them between the HyperLink entity
 * and HyperLinkBusiness objects. GetByCategoryAsync builds a filtered query and checks that it has
 * rows. It then fetches up to a given count asynchronously and passes the rows through the nested
 * mapper, which also serves both mapping properties of the base repository. A context fetched
 * without a transaction name is disposed after the call.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Derives from PersistenceRepository rather than the sync variant used for Gps, and can only
    /// be constructed inside this assembly.
    /// </summary>
    internal class HyperLinkPersistenceRepository : PersistenceRepository<HyperLinkBusiness, HyperLink>, IHyperLinkRepository
    {
        private mapper Mapper { get; set; } = new mapper();
        internal HyperLinkPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        #region Prop
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion

        #region IHyperLinkRepository members

        /// <summary>
        /// Returns only enabled links whose Category equals category exactly. A non-null status
        /// adds a match on Status, while null leaves status unfiltered. For example, category
        /// "menu", top 5 and status null make every enabled "menu" row a candidate, and at most
        /// five are mapped.
        /// </summary>
        public async Task<IEnumerable<HyperLinkBusiness>> GetByCategoryAsync(string category, int top, bool? status, CancellationToken token, string tranName)
        {
            Global_ModelContext dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            using JaegerMonitor monitor = new();
            try
            {
                var res = dbcontext.HyperLink?.Where(w => w.Category == category && w.Enable == true);
                if (status != null)
                    res = res?.Where(q => q.Status == status);
                // Returns null, not an empty list, when the HyperLink set is null or nothing
                // matches; Any() is its own query, so a non-empty result costs two round trips.
                if (res == null || !res.Any())
                    return null;

                // Take(top) applies after all filters, and ToListAsync receives the token, so
                // cancellation can stop the fetch.
                return await MapFromDatabase.MapListAsync(ContextGuid, await res.Take(top).ToListAsync(token), null, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Same ownership rule as the Gps read: a context fetched without a transaction
                // name is disposed, while a named one stays open.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        #endregion
        #region Dispose
        public bool IsDisposed { get; private set; } = false;

        public override void Dispose()
        {
            try
            {
                // Makes Dispose idempotent, and clearing Mapper before base.Dispose leaves both
                // mapping properties returning null.
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region Mapper

        /// <summary>
        /// Both properties return the one nested mapper, seen through its two interfaces.
        /// </summary>
        public override IItemAsyncMapper<HyperLink, HyperLinkBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<HyperLinkBusiness, HyperLink> MapToDatabase { get => Mapper; }


        /// <summary>
        /// Copies the same twelve fields in each direction, so a new column needs adding to both
        /// MapAsync methods.
        /// </summary>
        private class mapper :
         IItemAsyncMapper<HyperLinkBusiness, HyperLink>
        , IItemAsyncMapper<HyperLink, HyperLinkBusiness>
        {
            public Task<HyperLink> MapAsync(string contextGuid,HyperLinkBusiness source, HyperLink destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new();
                try
                {
                    // A null source returns null whatever destination was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new HyperLink();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Category = source.Category;
                    destination.Enable = source.Enable;
                    destination.Icon = source.Icon;
                    destination.Order = source.Order;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Style = source.Style;
                    destination.Target = source.Target;
                    destination.Title = source.Title;
                    destination.Url = source.Url;
                    destination.Status = source.Status;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<HyperLinkBusiness> MapAsync(string contextGuid,HyperLink source, HyperLinkBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // Here ContextGuid is set without a cast, re-tagging a reused destination with
                    // the caller's context.
                    destination ??= new HyperLinkBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Category = source.Category;
                    destination.Enable = source.Enable;
                    destination.Icon = source.Icon;
                    destination.Order = source.Order;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Style = source.Style;
                    destination.Target = source.Target;
                    destination.Title = source.Title;
                    destination.Url = source.Url;
                    destination.Status = source.Status;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<HyperLink>> MapListAsync(string contextGuid, IEnumerable<HyperLinkBusiness> source, List<HyperLink> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cast makes each item go through the business-to-entity MapAsync.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<HyperLinkBusiness, HyperLink>)this, destination, tranName);
            }

            public Task<List<HyperLinkBusiness>> MapListAsync(string contextGuid, IEnumerable<HyperLink> source, List<HyperLinkBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Used by GetByCategoryAsync to turn fetched rows into HyperLinkBusiness objects.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<HyperLink, HyperLinkBusiness>)this, destination, tranName);
            }
        }

        #endregion
    }
}
