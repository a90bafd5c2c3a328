/*
 * Looks up and converts depot records stored in SQLite, pairing the Depot row type with
 * DepotBusiness through a private mapper. The base repository reaches that mapper through
 * MapFromDatabase and MapToDatabase. GetByNameAsync queries the table by name through the
 * connection given to the constructor and maps the first hit into a business object tied to the
 * repository's ContextGuid. Dispose sets IsDisposed and clears the mapper, so later lookups throw
 * ObjectDisposedException; ResetCache does nothing.
 */
namespace EntityCache.Persistence.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;
    using EntityCache.Business;
    using EntityCache.Core.Repository;
    using EntityCache.Entities;
    using PacketParser.Entities;
    using PacketParser.Mapping;

    /// <summary>
    /// Status and Modified are reported as present (both flags are true), and the mapper copies
    /// both fields along with the delivery fields.
    /// </summary>
    internal class DepotPersistenceRepository : PersistenceSyncRepository<DepotBusiness, Depot>, IDepotRepository
    {
        #region Property

        public bool IsDisposed { get; private set; }

        public override bool HasStatus => true;

        public override bool HasModified => true;
        /// <summary>
        /// The database repository keeps no cache of its own, so there is nothing to clear here.
        /// </summary>
        public void ResetCache(CancellationToken token, string tranName = "") { }

        /// <summary>
        /// The same mapper object serves both directions; these properties return null after
        /// Dispose has cleared it.
        /// </summary>
        public override IItemAsyncMapper<Depot, DepotBusiness> MapFromDatabase => this.Mapper;

        public override IItemAsyncMapper<DepotBusiness, Depot> MapToDatabase => this.Mapper;

        private mapper Mapper { get; set; } = new mapper();

        #endregion Property

        #region Ctor

        public DepotPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context)
         : base(asyncConnection, context)
        {
        }

        #endregion Ctor

        #region Interface Method

        /// <summary>
        /// Gives null when no row has that Name or when any exception other than
        /// ThreadAbortException occurs. When several rows share a name, only the first one returned
        /// is mapped.
        /// </summary>
        public async Task<DepotBusiness> GetByNameAsync(string name, string tranName)
        {
            // The disposed check comes first because Dispose sets Mapper to null, and the mapping
            // call would otherwise fail inside the try and be logged as an ordinary error.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor Monitor = new JaegerMonitor())
            {
                try
                {
                    // The Name comparison is turned into a query by sqlite-net, and
                    // FirstOrDefaultAsync gives null when nothing matches; the mapper passes that
                    // null straight back.
                    var mR = await this.AsyncConnection.Table<Depot>().FirstOrDefaultAsync(x => x.Name == name);
                    // The call passes no tranName, so the mapper receives its default empty
                    // transaction name.
                    return await Mapper.MapAsync(ContextGuid, mR);
                }
                catch (ThreadAbortException)
                {
                    // ThreadAbortException is rethrown so that the general handler below does not
                    // log and swallow it.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure is logged and reported as null instead of being thrown.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        #endregion Interface Method

        #region Public

        /// <summary>
        /// IsDisposed is set before base.Dispose runs, so a second call returns at once even if the
        /// first call's base.Dispose threw; exceptions here are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion Public

        #region Mapper

        /// <summary>
        /// Maps twelve fields each way, Description and Manfi among them. A null source gives null,
        /// and a supplied destination is filled in place instead of being replaced.
        /// </summary>
        private class mapper :
                IItemAsyncMapper<DepotBusiness, Depot>
                , IItemAsyncMapper<Depot, DepotBusiness>
        {
            #region Public

            public async Task<Depot> MapAsync(string contextGuid, DepotBusiness source, Depot destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new Depot();
                    }
                    destination.Description = source.Description;
                    destination.Manfi = source.Manfi;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                }
                catch (Exception ex)
                {
                    // An exception part-way through is logged, and the destination comes back with
                    // only the fields set before the failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public async Task<DepotBusiness> MapAsync(string contextGuid, Depot source, DepotBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new DepotBusiness(contextGuid);
                    }
                    // The caller's contextGuid overwrites whatever context a reused destination
                    // carried, not only the context of new objects.
                    destination.ContextGuid = contextGuid;
                    destination.Description = source.Description;
                    destination.Manfi = source.Manfi;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // ChangeStatus is reset to EntityChangeSt.None so the mapped object starts
                    // with no recorded change, even when a reused destination had one.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// The list overloads delegate to MapperUtilities.MapListAsync and pass this mapper as
            /// the single-item mapper to use.
            /// </summary>
            public Task<List<Depot>> MapListAsync(string contextGuid,
                IEnumerable<DepotBusiness> source, List<Depot> destination = null, string tranName = "", CancellationToken token = default) =>
               MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<DepotBusiness>> MapListAsync(string contextGuid,
               IEnumerable<Depot> source, List<DepotBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
              MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            #endregion Public
        }

        #endregion Mapper
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<DepotBusiness> GetByNameAsync(string name, CancellationToken token, string tranName = null) => GetByNameAsync(name, tranName);

    }
}
