/*
 * Stores and searches the selected tafsil list in SQLite. GetAllAsync filters the TafsilSelected
 * table by title and description through a connection kept in this class, then maps the rows to
 * business objects with the private two-way mapper, which both mapper properties return. Loaded
 * objects leave the mapper with ChangeStatus None. Dispose sets a flag, drops the mapper and
 * disposes the base; GetAllAsync throws once the flag is set, and the overload with a
 * CancellationToken forwards to it without the token.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using PacketParser;
using SQLite;

namespace EntityCache.Persistence.Repository.Accounting
{
    public class TafsilSelectedListPersistenceRepository : PersistenceRepository<TafsilSelectedBusiness, TafsilSelected>, ITafsilSelectedListRepository
    {        
        /// <summary>
        /// Both flags are fixed at true for every instance.
        /// </summary>
        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }


        /// <summary>
        /// Holds the same connection passed to the base; GetAllAsync queries through this field.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;

        #region Private Properties
        /// <summary>
        /// One mapper serves both directions; Dispose sets it to null, after which both mapper
        /// properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion Private Properties

        #region Constructor
        public TafsilSelectedListPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            connectionAync = asyncConnection;
        }
        #endregion Constructor

        #region Async Methods
        /// <summary>
        /// Returns null after a logged failure; the transaction name given here is not passed to
        /// the mapper, which gets an empty one instead.
        /// </summary>
        public async Task<List<TafsilSelectedBusiness>> GetAllAsync(string title, string description, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // The monitor is disposed on every way out of the block, including the return from the
            // catch.
            using (var monitor = new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    // A row passes when its Title is null or contains title, and its Description
                    // is null or contains description. For example, with title "ab" and a passing
                    // description, rows titled "xaby" or with no title pass, and a row titled "ba"
                    // does not.
                    var result = await connectionAync.Table<TafsilSelected>().Where(p => (p.Title == null || p.Title.Contains(title)) && (p.Description == null || p.Description.Contains(description))).ToListAsync();
                    // Rows are mapped with the base's ContextGuid into new business objects.
                    return await MapFromDatabase.MapListAsync(ContextGuid, result, null, "");
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        #endregion Async Methods

        #region Disposable
        /// <summary>
        /// Set only by Dispose and never cleared.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                // Set before base.Dispose, so a throwing base still leaves later calls returning
                // early.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion Disposable

        #region Mapper
        public override IItemAsyncMapper<TafsilSelected, TafsilSelectedBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelected> MapToDatabase => Mapper;
        private class mapper : IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelected>, IItemAsyncMapper<TafsilSelected, TafsilSelectedBusiness>
        {

            #region DatabaseEntity
            /// <summary>
            /// Business-to-row direction: a null source gives null; otherwise the passed row is
            /// filled in place or a new one is made. ChangeStatus is not copied.
            /// </summary>
            public async Task<TafsilSelected> MapAsync(string contextGuid, TafsilSelectedBusiness source, TafsilSelected destination = default(TafsilSelected), string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                try
                {
                    #region Map DetaillessEntity properties
                    if (destination == null) destination = new TafsilSelected();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    #endregion Map DetaillessEntity properties

                    #region Map Entity properties
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.UGuid = source.UGuid;
                    destination.Description = source.Description;
                    #endregion Map Entity properties
                }
                catch (Exception ex)
                {
                    // A failure midway is logged and the partly filled row is still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }
            /// <summary>
            /// The list form hands this mapper to the MapListAsync extension; the token is not
            /// passed on.
            /// </summary>
            public Task<List<TafsilSelected>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedBusiness> source, List<TafsilSelected> destination = null, string tranName = "", System.Threading.CancellationToken token = default) =>
                source.MapListAsync(contextGuid, this, destination, tranName);
            #endregion DatabaseEntity

            #region OperationalEntity
            public async Task<TafsilSelectedBusiness> MapAsync(string contextGuid, TafsilSelected source, TafsilSelectedBusiness destination = default(TafsilSelectedBusiness), string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                try
                {
                    #region Map DetaillessEntity properties
                    // A new business object is built with the caller's context Guid.
                    if (destination == null) destination = new TafsilSelectedBusiness(contextGuid);
                    // Also set for a passed-in object, so a reused destination takes the current
                    // context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    #endregion Map DetaillessEntity properties

                    #region Map Entity properties
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.UGuid = source.UGuid;
                    destination.Description = source.Description;
                    #endregion Map Entity properties
                    // Set last, after all field copies, so a loaded object leaves with status
                    // None; if a copy above throws, this line is skipped and the status stays as
                    // it was.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }
            /// <summary>
            /// Used by GetAllAsync to turn the query result into business objects.
            /// </summary>
            public Task<List<TafsilSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilSelected> source, List<TafsilSelectedBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default) =>
                source.MapListAsync(contextGuid, this, destination, tranName);
            #endregion OperationalEntity
        }
        #endregion Mapper
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<TafsilSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName = null) => GetAllAsync(title, description, tranName);

    }
}
