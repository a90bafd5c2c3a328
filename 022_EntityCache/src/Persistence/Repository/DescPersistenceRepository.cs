/*
 * Serves description records from the SQLite table of Entities.Desc through its
 * PersistenceSyncRepository base. One private mapper converts between the stored row type and
 * DescBusiness in both directions. Both GetAllAsync queries start from a sqlite-net table query
 * narrowed to one section and, when a status is given, to that status. The search form also keeps
 * only rows whose Description holds every search word. Each composed query runs once on
 * ToListAsync, and the rows are mapped with this repository's ContextGuid. Calls after Dispose
 * throw ObjectDisposedException, while query and mapping failures are logged and give null.
 */
namespace EntityCache.Persistence.Repository
{
    using EntityCache.Business;
    using EntityCache.Core.Repository;
    using EntityCache.Entities;
    using PacketParser;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Mapping;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    internal class DescPersistenceRepository : PersistenceSyncRepository<DescBusiness, Entities.Desc>, IDescRepository
    {
        #region Public Override Properties
        /// <summary>
        /// Both flags are true for Desc, and the mapper copies Status and Modified in each
        /// direction, so those columns are always filled.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        #endregion

        #region Private Properties

        /// <summary>
        /// A single mapper instance implements both mapping directions and is returned by
        /// MapFromDatabase and MapToDatabase. Dispose sets it to null, after which both properties
        /// return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public DescPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }
        #endregion


        #region IDescRepository interface
        public async Task<IEnumerable<DescBusiness>> GetAllAsync(DescSection _section, bool? status, string tranName)
        {
            // The check runs before the try, so the ObjectDisposedException reaches the caller
            // instead of being logged and turned into null.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            // The monitor spans the whole query and is disposed when the block exits, whether the
            // method returns a result, returns null from the catch, or throws.
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Table<>().Where only builds a deferred sqlite-net query. Nothing runs until
                    // ToListAsync, so each later Where adds a condition to the same statement.
                    var q = AsyncConnection.Table<Entities.Desc>().Where(x => x.Section == _section);
                    // For bool? the default is null, so null means every status, while true or
                    // false keeps only rows with that Status.
                    if (status != default)
                    {
                        q = q.Where(x => x.Status == status);

                    }
                    // Rows become DescBusiness objects bound to this repository's ContextGuid,
                    // each with ChangeStatus reset to None by the mapper.
                    return await MapFromDatabase.MapListAsync(ContextGuid, await q.ToListAsync());
                }
                catch (Exception exp)
                {

                    // Any query or mapping failure is logged, and the caller gets null rather than
                    // an empty list, so callers must check for null.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return default;
                }
            }

        }


        /// <summary>
        /// Search form: a row is returned only if its Description contains every word of search.
        /// Example: "red/blue  box" splits into "red", "blue", "", "box". The empty piece is
        /// skipped, and three Contains conditions are ANDed onto the section and status filters.
        /// </summary>
        public async Task<IEnumerable<DescBusiness>> GetAllAsync(string search, DescSection Section, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    search = search.FixString().Trim();
                    // Whitespace, brackets, slashes and punctuation in Latin and Arabic script all
                    // separate words, and adjacent separators yield empty pieces.
                    string[] searchparam = search.Split(" /\\\r\n\t)(-_=+%$#@*|><`~'\":.?؟،".ToCharArray());
                    string sqlText = "";
                    string addWhere = "";
                    var q = AsyncConnection.Table<Entities.Desc>().Where(x => x.Section == Section);
                    if (status != default)
                    {
                        q = q.Where(x => x.Status == status);
                    }
                    foreach (var item0 in searchparam)
                    {
                        // The variable is declared inside the loop, so each Where lambda captures
                        // its own word rather than one shared variable.
                        var item = item0.Trim();
                        // Empty pieces add no condition. If every piece is empty, the result is
                        // every row of the section and status.
                        if (!String.IsNullOrEmpty(item))
                        {
                            q = q.Where(x => x.Description.Contains(item));
                        }
                    }

                    // addWhere is never filled in this method, so this branch always runs and
                    // returns the rows of the section and status that contain every search term.
                    if (string.IsNullOrEmpty(addWhere))
                    {
                        return await MapFromDatabase.MapListAsync(ContextGuid, await q.ToListAsync());
                    }
                    sqlText = $@"select * from Acc_Desc";
                    return await MapFromDatabase.MapListAsync(ContextGuid, await AsyncConnection.QueryAsync<Entities.Desc>(sqlText));
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown so it reaches the caller, unlike other failures,
                    // which are logged and turned into null.
                    throw;
                }
                catch (Exception exp)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return default;
                }
            }
        }
        #endregion
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before base.Dispose, so the repository stays marked disposed
                // even if the base throws, and later calls return early.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                // Disposal errors are logged and not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        public override IItemAsyncMapper<Entities.Desc, DescBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<DescBusiness, Entities.Desc> MapToDatabase => Mapper;

        /// <summary>
        /// One class implements both directions of IItemAsyncMapper and keeps no state between
        /// calls, so one instance serves every mapping.
        /// </summary>
        private class mapper : IItemAsyncMapper<DescBusiness, Entities.Desc>, IItemAsyncMapper<Entities.Desc, DescBusiness>
        {
            public async Task<Entities.Desc> MapAsync(string contextGuid, DescBusiness source, Entities.Desc destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null whatever destination was passed. A null
                    // destination gets a fresh Entities.Desc; otherwise the given object is filled
                    // in place.
                    if (source == default)
                    {
                        destination = default;
                        return destination;
                    }
                    if (destination == default)
                    {
                        destination = new Entities.Desc();
                    }

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Section = source.Section;
                    destination.Description = source.Description;
                    destination.SourceType = source.SourceType;
                    destination.Source = source.Source;
                    destination.DestinationType = source.DestinationType;
                    destination.Destination = source.Destination;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception exp)
                {
                    // If an assignment throws, the error is logged and the partly filled
                    // destination is still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;

            }

            public async Task<DescBusiness> MapAsync(string contextGuid, Entities.Desc source, DescBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == default)
                    {
                        destination = default;
                        return destination;
                    }
                    if (destination == default)
                    {
                        // New business objects are built with the context guid. ContextGuid is
                        // assigned again below so a passed-in destination also takes this context.
                        destination = new DescBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Section = source.Section;
                    destination.Description = source.Description;
                    destination.SourceType = source.SourceType;
                    destination.Source = source.Source;
                    destination.DestinationType = source.DestinationType;
                    destination.Destination = source.Destination;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // Every object mapped from a row starts with no pending change.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.None;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;
            }

            /// <summary>
            /// Both list forms hand the sequence to the MapListAsync extension with this mapper,
            /// passing destination and tranName through.
            /// </summary>
            public Task<List<Entities.Desc>> MapListAsync(string contextGuid, IEnumerable<DescBusiness> source, List<Entities.Desc> destination = default, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<DescBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Desc> source, List<DescBusiness> destination = default, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }


        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<DescBusiness>> GetAllAsync(DescSection _section, bool? status, CancellationToken token, string tranName = null) => GetAllAsync(_section, status, tranName);

    } 
}
