/*
 * Reads and writes hyperlink records in SQLite through a private two-way mapper that copies each
 * field between HyperLink rows and HyperLinkBusiness objects. Beyond the inherited repository
 * operations, GetByCategoryAsync returns up to a given number of enabled links in one category,
 * optionally filtered by Status. Dispose marks the repository disposed and drops the mapper, so
 * the mapper properties return null afterwards.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Adds a category lookup to the generic repository. The SQLite connection it queries comes
    /// from the base class, since this class declares none.
    /// </summary>
    internal class HyperLinkPersistenceRepository : PersistenceRepository<HyperLinkBusiness, HyperLink>, IHyperLinkRepository
    {
        /// <summary>
        /// Both flags are true, and the mapper copies the Status and Modified columns that back
        /// them.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #region Mappers
        private mapper Mapper { get; set; } = new mapper();
        private class mapper : IItemAsyncMapper<HyperLinkBusiness, HyperLink>, IItemAsyncMapper<HyperLink, HyperLinkBusiness>
        {
            /// <summary>
            /// Null in gives null out. Otherwise it copies the twelve fields into the given or a
            /// new HyperLink. A throw is logged, and the partly filled destination is returned.
            /// </summary>
            public async Task<HyperLink> MapAsync(string contextGuid, HyperLinkBusiness source, HyperLink destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new HyperLink();

                    destination.Category = source.Category;
                    destination.Enable = source.Enable;
                    destination.Icon = source.Icon;
                    destination.Order = source.Order;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Style = source.Style;
                    destination.Target = source.Target;
                    destination.Title = source.Title;
                    destination.Url = source.Url;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;

                    return destination;
                }
                catch (Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x);
                }
                return destination;
            }

            /// <summary>
            /// Stamps contextGuid on the object whether it is newly created or passed in, then
            /// copies the same twelve fields. Unlike the Gps mapper, it leaves ChangeStatus
            /// untouched.
            /// </summary>
            public async Task<HyperLinkBusiness> MapAsync(string contextGuid, HyperLink source, HyperLinkBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new HyperLinkBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Category = source.Category;
                    destination.Enable = source.Enable;
                    destination.Icon = source.Icon;
                    destination.Order = source.Order;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Style = source.Style;
                    destination.Target = source.Target;
                    destination.Title = source.Title;
                    destination.Url = source.Url;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;

                    return destination;
                }
                catch (Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x);
                }
                return destination;

            }

            /// <summary>
            /// Per-item conversion goes through this mapper via MapperUtilities; the token is not
            /// forwarded.
            /// </summary>
            public Task<List<HyperLink>> MapListAsync(string contextGuid, IEnumerable<HyperLinkBusiness> source, List<HyperLink> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source: source,
                                             contextGuid: contextGuid,
                                             mapper: this,
                                             destination: destination,
                                             tranName: tranName);

            }

            public Task<List<HyperLinkBusiness>> MapListAsync(string contextGuid, IEnumerable<HyperLink> source, List<HyperLinkBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source: source,
                                             contextGuid: contextGuid,
                                             mapper: this,
                                             destination: destination,
                                             tranName: tranName);

            }
        }
        #endregion
        #region Methords
        public HyperLinkPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) :
            base(asyncConnection, context)
        {
        }
        /// <summary>
        /// Matches Category exactly and keeps only rows with Enable true. There is no OrderBy, so
        /// which rows fill the top limit depends on SQLite's return order. For example, category
        /// "menu", top 10 and status null give up to ten enabled "menu" links of any status.
        /// </summary>
        public async Task<IEnumerable<HyperLinkBusiness>> GetByCategoryAsync(string category, int top, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new System.ObjectDisposedException(GetType().Name);
            using (var monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {

                    // The query is only built here; nothing runs until ToListAsync below.
                    var query = AsyncConnection.Table<HyperLink>().Where(w => w.Category == category && w.Enable);

                    // A null status leaves out the Status filter, while true or false keeps only
                    // rows with that exact value.
                    if (status != null)
                        query = query.Where(q => q.Status == status);

                    // The inner await runs the SQL with its LIMIT. The outer one maps the rows
                    // under this repository's ContextGuid.
                    var result = await MapFromDatabase
                                       .MapListAsync(ContextGuid,
                                                     await query
                                                           .Take(top).ToListAsync());

                    return result;
                }
                catch (Exception x)
                {
                    // Errors are logged and the method returns null, so callers must handle a null
                    // result.
                    WebErrorLog.ErrorLogInstance.StartLog(x);
                }
            }
            return null;
        }
        #endregion
        #region IDisposable Support
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Runs only once. Clearing Mapper makes MapFromDatabase and MapToDatabase return null from
        /// then on, and errors during disposal are logged, not thrown.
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
            catch (Exception x)
            {
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }
        }
        #endregion

        /// <summary>
        /// Both mapper properties return the single private instance, or null after Dispose.
        /// </summary>
        public override IItemAsyncMapper<HyperLink, HyperLinkBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<HyperLinkBusiness, HyperLink> MapToDatabase => Mapper;
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<HyperLinkBusiness>> GetByCategoryAsync(string category, int top, bool? status, CancellationToken token, string tranName = null) => GetByCategoryAsync(category, top, status, tranName);

    }
}
