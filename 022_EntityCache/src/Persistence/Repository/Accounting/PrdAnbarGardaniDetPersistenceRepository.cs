/*
 * Loads and maps the detail lines of a PrdAnbarGardani sheet stored in SQLite. A private mapper
 * copies the same fields both ways between the stored row and the business object, and both mapper
 * properties hand out that one instance. GetAllAsync selects the rows whose MasterGuid equals the
 * sheet's Guid, maps each through MapFromDatabase and adds it to the sheet. Dispose marks the
 * repository, drops the mapper and then disposes the base, and GetAllAsync refuses to run after
 * that.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;

namespace EntityCache.Persistence.Repository.Accounting
{
    class PrdAnbarGardaniDetPersistenceRepository : PersistenceMasterRepository<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet>, IPrdAnbargardaniDetRepository
    {

        #region Private Properties
        /// <summary>
        /// A single instance serves both mapping directions; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase both return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion Private Properties

        #region Constructor
        public PrdAnbarGardaniDetPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }
        #endregion Constructor

        #region Disposable
        /// <summary>
        /// Set only by Dispose and never cleared; GetAllAsync checks it before touching the sheet
        /// or the connection.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                // The flag is set before base.Dispose, so even if the base throws, a later call
                // returns early and the base is disposed at most once from here.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions from disposing are logged and not rethrown, so callers of Dispose
                // never see them.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion Disposable

        #region Mapper
        /// <summary>
        /// Both properties return the same mapper, seen through a different interface for each
        /// direction.
        /// </summary>
        public override IItemAsyncMapper<PrdAnbarGardaniDet, PrdAnbarGardaniDetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet> MapToDatabase => Mapper;
        private class mapper : IItemAsyncMapper<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet>, IItemAsyncMapper<PrdAnbarGardaniDet, PrdAnbarGardaniDetBusiness>
        {

            #region DatabaseEntity
            /// <summary>
            /// Business-to-row direction. A null source gives null whatever destination was passed;
            /// otherwise the given row is filled in place, or a new one is made when none is given.
            /// </summary>
            public async Task<PrdAnbarGardaniDet> MapAsync(string contextGuid, PrdAnbarGardaniDetBusiness source, PrdAnbarGardaniDet destination = default(PrdAnbarGardaniDet), string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                try
                {
                    #region Map DetaillessEntity properties
                    if (destination == null) destination = new PrdAnbarGardaniDet();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    #endregion Map DetaillessEntity properties

                    #region Map MasterEntity Properties
                    // MasterGuid is the link to the parent sheet; GetAllAsync selects rows by this
                    // column.
                    destination.MasterGuid = source.MasterGuid;
                    #endregion Map MasterEntity Properties

                    #region Map Entity properties
                    destination.DptGuid = source.DptGuid;
                    destination.QtKasr = source.QtKasr;
                    destination.QtEzafe = source.QtEzafe;
                    destination.UnitPrice = source.UnitPrice;
                    #endregion Map Entity properties
                }
                catch (Exception ex)
                {
                    // A failure midway is logged and the partly filled destination is still
                    // returned below.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }
            /// <summary>
            /// The list form passes this mapper to the MapListAsync extension with the context and
            /// transaction name; the token is not handed on.
            /// </summary>
            public Task<List<PrdAnbarGardaniDet>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardaniDetBusiness> source, List<PrdAnbarGardaniDet> destination = null, string tranName = "", System.Threading.CancellationToken token = default) =>
                source.MapListAsync(contextGuid, this, destination, tranName);
            #endregion DatabaseEntity

            #region OperationalEntity
            public async Task<PrdAnbarGardaniDetBusiness> MapAsync(string contextGuid, PrdAnbarGardaniDet source, PrdAnbarGardaniDetBusiness destination = default(PrdAnbarGardaniDetBusiness), string tranName = "", System.Threading.CancellationToken token = default)
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                try
                {
                    #region Map DetaillessEntity properties
                    // Row-to-business direction; a new business object is built with the caller's
                    // context Guid.
                    if (destination == null) destination = new PrdAnbarGardaniDetBusiness(contextGuid);
                    // Assigned even for a passed-in destination, so a reused object takes the
                    // current context Guid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    #endregion Map DetaillessEntity properties

                    #region Map MasterEntity Properties
                    destination.MasterGuid = source.MasterGuid;
                    #endregion Map MasterEntity Properties

                    #region Map Entity properties
                    destination.DptGuid = source.DptGuid;
                    destination.QtKasr = source.QtKasr;
                    destination.QtEzafe = source.QtEzafe;
                    destination.UnitPrice = source.UnitPrice;
                    #endregion Map Entity properties

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }
            public Task<List<PrdAnbarGardaniDetBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardaniDet> source, List<PrdAnbarGardaniDetBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default) =>
                source.MapListAsync(contextGuid, this, destination, tranName);
            #endregion OperationalEntity
        }
        #endregion Mapper


        /// <summary>
        /// Reads the stored lines of the sheet and adds each to it. A failure is logged and leaves
        /// the lines read so far on the sheet.
        /// </summary>
        public async Task GetAllAsync(PrdAnbarGardaniBusiness master, System.Threading.CancellationToken token, string tranName)
        {
            // This check comes first, so a disposed repository throws even when master is null.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // A null sheet has no lines to load; the method returns without querying.
            if (master == null)
                return;
            try
            {
                // Read into a local so the Where expression compares against a fixed Guid value.
                var masterGuid = master.Guid;
                // All matching rows are loaded in one query before any mapping starts.
                var rows = await AsyncConnection.Table<PrdAnbarGardaniDet>().Where(x => x.MasterGuid == masterGuid).ToListAsync();
                foreach (var row in rows)
                {
                    // Each row is mapped into a new business object under this repository's
                    // context Guid and passed to the sheet in the order the query returned it.
                    master.AddToDetList(await MapFromDatabase.MapAsync(Context.Guid, row, null, tranName, token));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
