/*
 * Stores and reads cashier accounts in a SQLite table through SQLite-net. A nested mapper turns
 * each Cashier row into a CashierBusiness object and back. Each lookup follows the same steps: it
 * throws ObjectDisposedException after Dispose, runs inside a JaegerMonitor scope, queries
 * AsyncConnection from the base repository and maps the rows. When a lookup fails it logs the
 * exception and returns null or false rather than throwing. Settings and cashier times are kept in
 * the row as JSON text and parsed back on reading. Dispose clears the mapper that both mapping
 * properties return, so calls must come before it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Settings.Accounting.UserSettings;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// The class adds cashier lookups to PersistenceSyncRepository and supplies the mapper through
    /// the overridden MapFromDatabase and MapToDatabase properties.
    /// </summary>
    class CashierPersistenceRepository : PersistenceSyncRepository<CashierBusiness, Cashier>, ICashierRepository
    {

        /// <summary>
        /// HasStatus and HasModified are both true here: the cashier mapping copies Status and
        /// Modified in both directions, and GetAllAsync can filter on Status.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        SQLiteAsyncConnection connectionAync;

        /// <summary>
        /// The database repository keeps no cache of its own, so there is nothing to clear here.
        /// </summary>
        public void ResetCache(CancellationToken token, string tranName = "") { }

        /// <summary>
        /// One instance serves both mapping directions, and Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #region Ctor

        public CashierPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            connectionAync = asyncConnection;
        }

        #endregion

        #region IChashierRepository Members

        /// <summary>
        /// Returns true when no cashier other than the one with _guid has exactly this user name,
        /// so a cashier can keep its own name when edited. Example: if cashier G1 holds "ali",
        /// checking "ali" with G1 gives true and with any other Guid gives false. The match is
        /// exact, without the normalisation GetAsync uses. Any error gives false, which reads the
        /// same as a taken name.
        /// </summary>
        public async Task<bool> CheckUserNameAsync(string uName, Guid _guid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    return await AsyncConnection.Table<Cashier>().FirstOrDefaultAsync(x => x.UserName == uName && x.Guid != _guid) == null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }

        public async Task<CashierBusiness> GetAsync(string uName, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    // A null name becomes an empty string, so the search then only finds user
                    // names that also normalise to empty; rows with a null UserName never match.
                    uName = uName?.FixString()?.ToLower() ?? "";
                    // Both sides are normalised with FixString and ToLower, so "Ali" and "ali"
                    // find the same cashier. The rows are compared in memory, because SQLite-net
                    // cannot translate these calls into SQL.
                    var all = await AsyncConnection.Table<Cashier>().ToListAsync();
                    var temp = all.FirstOrDefault(x => x.UserName?.FixString()?.ToLower() == uName);
                    // With no match, temp is null and the mapper returns null, so the settings
                    // step is skipped and null is returned.
                    var res = await MapFromDatabase.MapAsync(ContextGuid, temp);
                    if (res != null)
                    {
                        res.Settings = temp.Setting.FromJson<UserSettings>();
                    }
                    return res;
                }
                catch (ThreadAbortException)
                {
                    // A thread abort is rethrown rather than logged, so it does not turn into a
                    // null result.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        public async Task<CashierBusiness> GetByNameAsync(string name, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    // Exact match on Name; if several rows match, the first one SQLite returns is
                    // used, and no match maps to null.
                    var item = await AsyncConnection.Table<Cashier>().FirstOrDefaultAsync(x => x.Name == name);
                    return await MapFromDatabase.MapAsync(ContextGuid, item);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        public async Task<IEnumerable<CashierBusiness>> GetAllAsync(Guid userGuid, bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    // The query does not run until ToListAsync; a null status adds no filter, so
                    // active and inactive cashiers both come back.
                    var res = AsyncConnection.Table<Cashier>().Where(x => x.UserGuid == userGuid);
                    if (status != null)
                        res = res.Where(q => q.Status == status);

                    // The query runs twice: once for mapping and once for the raw rows whose
                    // Setting JSON is parsed below. Settings are paired by index, so both reads
                    // must return the same rows in the same order.
                    var ret = await MapFromDatabase.MapListAsync(ContextGuid, await res.ToListAsync());
                    var res1 = await res.ToListAsync();
                    for (var i = 0; i < ret.Count; i++)
                    {
                        ret[i].Settings = res1[i].Setting.FromJson<UserSettings>();
                    }

                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        public async Task<CashierBusiness> GetByUsernameAsync(string username, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    // Exact UserName match without the FixString and lower-casing that GetAsync
                    // applies; settings come only from the mapper.
                    var item = await AsyncConnection.Table<Cashier>().Where(x => x.UserName == username).FirstOrDefaultAsync();
                    return await MapFromDatabase.MapAsync(ContextGuid, item);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }



        #endregion
        /// <summary>
        /// Set once by Dispose; each lookup checks it first.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #region IDisposable Members

        /// <summary>
        /// Only the first call clears Mapper and disposes the base; later calls return at once.
        /// After that, MapFromDatabase and MapToDatabase return null. Errors are logged, not
        /// thrown.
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
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        public override IItemAsyncMapper<Cashier, CashierBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<CashierBusiness, Cashier> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        private class mapper : IItemAsyncMapper<CashierBusiness, Cashier>, IItemAsyncMapper<Cashier, CashierBusiness>
        {
            /// <summary>
            /// A null source gives null. A destination that is passed in is filled in place;
            /// otherwise a new row is created. An exception is logged and the partly filled row is
            /// still returned.
            /// </summary>
            async public Task<Cashier> MapAsync(string contextGuid, CashierBusiness source, Cashier destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Cashier();
                    }

                    destination.Guid = source.Guid;
                    destination.UserGuid = source.UserGuid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.UserName = source.UserName;
                    destination.HashedPassword = source.HashedPassword;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.Status = source.Status;
                    // CashierTime is kept as JSON text in StrCashierTime; the reverse mapping
                    // parses it back as a List<CashierTime>.
                    destination.StrCashierTime = source.CashierTime.ToStringJson();
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                    // Setting holds the settings as text, written through the
                    // Serializable<UserSettings> form of Settings and read back with
                    // FromJson<UserSettings>.
                    destination.Setting = (source.Settings as Serializable<UserSettings>).ToString(false);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Mirrors the method above for reads: it fills or creates a CashierBusiness bound to
            /// contextGuid. A null row gives null, and errors are logged with the partly filled
            /// object returned.
            /// </summary>
            async public Task<CashierBusiness> MapAsync(string contextGuid, Cashier source, CashierBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new CashierBusiness(contextGuid);
                    }

                    // ContextGuid is set on a passed-in destination too, so a reused object takes
                    // on the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.UserGuid = source.UserGuid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.UserName = source.UserName;
                    destination.HashedPassword = source.HashedPassword;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.Status = source.Status;
                    destination.CashierTime = source.StrCashierTime.FromJson<List<CashierTime>>();
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                    destination.Settings = source.Setting.FromJson<UserSettings>();

                    // Objects built from a row are marked Synced, because they match what the
                    // database holds.
                    destination.ChangeStatus = EntityChangeSt.Synced;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// The list forms hand each item to this mapper through MapperUtilities.
            /// </summary>
            public Task<List<Cashier>> MapListAsync(string contextGuid, IEnumerable<CashierBusiness> source, List<Cashier> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<CashierBusiness>> MapListAsync(string contextGuid, IEnumerable<Cashier> source, List<CashierBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<bool> CheckUserNameAsync(string uName, Guid _guid, CancellationToken token, string tranName = null) => CheckUserNameAsync(uName, _guid, tranName);
        public Task<IEnumerable<CashierBusiness>> GetAllAsync(Guid userGuid, bool? status, CancellationToken token, string tranName = null) => GetAllAsync(userGuid, status, tranName);
        public Task<CashierBusiness> GetAsync(string uName, CancellationToken token, string tranName = null) => GetAsync(uName, tranName);
        public Task<CashierBusiness> GetByNameAsync(string name, CancellationToken token, string tranName = null) => GetByNameAsync(name, tranName);
        public Task<CashierBusiness> GetByUsernameAsync(string username, CancellationToken token, string tranName = null) => GetByUsernameAsync(username, tranName);

    }


}
