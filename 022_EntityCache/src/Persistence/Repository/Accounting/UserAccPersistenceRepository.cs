/*
 * Stores and loads accounting user records as UserAcc rows in SQLite through an async connection,
 * turning each row into a UserAccBusiness and back with one nested two-way mapper. Reads look up a
 * row by Guid, by name, by numeric id or by an optional status filter. Guid and list reads fall
 * back to plain JSON parsing of the stored access text when the mapper leaves UserAccess null.
 * Writes put the access level into UserAccessStr and hold the shared Locks.DbSemaphore around
 * every insert-or-replace, retrying after a one-second pause as tryCount allows. Dispose sets
 * IsDisposed and drops the mapper, after which the guarded methods throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Cache.Repository.Accounting;
using EntityCache.Entities.Accounting;
using Nito.AsyncEx;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SQLite;
using EnSystem = PacketParser.Entities.EnSystem;

namespace EntityCache.Persistence.Repository.Accounting
{

    // ReSharper disable once ApplicationDefinitionError
    internal class UserAccPersistenceRepository : PersistenceSyncRepository<UserAccBusiness, UserAcc>, IUserAccRepository
    {
        #region Property

        /// <summary>
        /// Both flags are true, reporting that UserAcc rows carry the Status and Modified values
        /// that the mapper copies in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// A single instance serves both mapping directions through MapFromDatabase and
        /// MapToDatabase. Dispose sets it to null, so both of those properties return null
        /// afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion Property

        #region Constructors
       
        /// <summary>
        /// Passes the connection and context to the base class and adds no state of its own.
        /// </summary>
        public UserAccPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        #endregion Constructors

        #region IUserAccRepository Members

        /// <summary>
        /// Returns null both when no row has this Guid and when a non-abort exception is caught, so
        /// callers cannot tell the two cases apart from the result.
        /// </summary>
        public async Task<UserAccBusiness> GetAsync(Guid guid)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            //ReSharper disable once ExplicitCallerInfoArgument
            using (new JaegerMonitor())
            {
                // Records progress for the error log: 0 means the failure came from the query, 1
                // from mapping, and 2 from the UserAccess fallback.
                var line = 0;
                try
                {
                    // FirstOrDefaultAsync gives null rather than throwing when no row matches.
                    var temp = await AsyncConnection.Table<UserAcc>().FirstOrDefaultAsync(x => x.Guid == guid);
                    line = 1;
                    if (temp == null)
                        return null;

                    // The mapper catches and logs its own exceptions and returns a partly filled
                    // object, so UserAccess can still be null here.
                    var m = await MapFromDatabase.MapAsync(ContextGuid, temp);
                    line = 2;

                    // This falls back to a direct JSON parse of the stored text only when the
                    // mapper set no UserAccess value.
                    m.UserAccess = m.UserAccess ??
                        //ReSharper disable once ExplicitCallerInfoArgument
                        temp.UserAccessStr.FromJson<AccessLevel>();

                    return m;
                }
                catch (ThreadAbortException)
                {
                    // Rethrown so that a thread abort is not turned into a logged null result.
                    throw;
                }
                catch (Exception er)
                {
                    Log.Error(er, $"line:{line}");
                }

                return null;
            }
        }

        #endregion IUserAccRepository Members

        #region ISyncRepository Members

        /// <summary>
        /// Returns every row when status is null and only matching rows for true or false. Returns
        /// null, not an empty list, when any exception is caught.
        /// </summary>
        public override async Task<IEnumerable<UserAccBusiness>> GetAllAsync(bool? status = null, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            //ReSharper disable once ExplicitCallerInfoArgument
            using (new JaegerMonitor())
            {
                try
                {
                    var query = AsyncConnection.Table<UserAcc>();
                    if (status != null)
                        query = query.Where(q => q.Status == status);

                    var temps = await query.ToListAsync();
                    // The mapped list is read by index against temps below, so position i in one
                    // must be the same record as position i in the other.
                    var temp = await MapFromDatabase.MapListAsync(ContextGuid, temps, new List<UserAccBusiness>());

                    // Applies the same JSON fallback as the single-Guid read to each record that
                    // the mapper left without UserAccess.
                    for (var i = 0; i < temps.Count; i++)
                        temp[i].UserAccess = temp[i].UserAccess ??
                            //ReSharper disable once ExplicitCallerInfoArgument
                            temps[i].UserAccessStr.FromJson<AccessLevel>();

                    return temp;
                }
                catch (Exception er)
                {
                    Log.Error(er, "");
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns success without touching the database when item is null. On any other failure it
        /// waits one second and calls itself with tryCount lowered by one, for as long as tryCount
        /// is not negative.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(UserAccBusiness item, short tryCount = 0, string tranName = "")
        {
            //ReSharper disable once ExplicitCallerInfoArgument
            using (new JaegerMonitor())
            {
                try
                {
                    // Placed inside the try, but the ObjectDisposedException catch below rethrows
                    // it, so a disposed repository never enters the retry path.
                    if (IsDisposed)
                        throw new ObjectDisposedException(nameof(AsyncConnection));
                    if (item == null)
                        return new ReturnedSaveFuncInfo();

                    var temp = await MapToDatabase.MapAsync(ContextGuid, item);
                    // Overwrites whatever the mapper put in UserAccessStr with the text form of
                    // the access level. The value is an empty string when the item has no access
                    // level.
                    temp.UserAccessStr = item?.UserAccess?.ToString(false) ?? "";
                    // The semaphore is released in the finally block before the outer catch can
                    // retry, so a retry never waits on a slot that this same call still holds.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.InsertOrReplaceAsync(temp);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }

                    return new ReturnedSaveFuncInfo();
                }
                catch (ObjectDisposedException)
                {
                    throw;
                }
                catch (Exception er)
                {
                    // Trace: with the default tryCount 0, the first failure retries with -1, and a
                    // failure there is logged and returned. That gives two attempts; tryCount 2
                    // gives four.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(item, --tryCount, tranName);
                    }

                    Log.Error(er, $"Data:{Json.ToStringJson(item, false)}");
                    return new ReturnedSaveFuncInfo(er);
                }
            }
        }

        /// <summary>
        /// Maps every item, then writes them all in one SQLite transaction, so a failure rolls back
        /// the whole batch rather than leaving part of it saved.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<UserAccBusiness> items, short tryCount = 0, string tranName = "")
        {
            // Materialised once so that query[i] matches temps[i] in the loop below.
            var query = items.ToList();
            var tt = await MapToDatabase.MapListAsync(ContextGuid, query, new List<UserAcc>());
            var temps = tt;
            for (var i = 0; i < temps.Count; i++)
                temps[i].UserAccessStr = query[i].UserAccess?.ToString(false) ?? "";
            // Tracks whether the catch already released the semaphore, so the finally block does
            // not release it a second time.
            var released = false;
            await Locks.DbSemaphore.WaitAsync();
            try
            {
                await AsyncConnection.RunInTransactionAsync(tran =>
                {
                    foreach (var temp in temps)
                        tran.InsertOrReplace(temp);
                });
            }
            catch (Exception er)
            {
                // Unlike SaveAsync, this checks tryCount > 0, so the default 0 means no retry, and
                // tryCount 2 gives three attempts in total.
                if (tryCount > 0)
                {
                    // Released before the recursive call because that call waits on the same
                    // semaphore, and this call's finally block runs only after the recursive call
                    // returns.
                    Locks.DbSemaphore.Release();
                    released = true;
                    await Task.Delay(1000);
                    return await SaveRangeAsync(items, --tryCount, tranName);
                }

                Log.Error(er, "");
                return new ReturnedSaveFuncInfo(er);
            }
            finally
            {
                if (!released)
                    Locks.DbSemaphore.Release();
            }

            // This reports success once the transaction has completed.
            return new ReturnedSaveFuncInfo();
        }

        #endregion ISyncRepository Members

        /// <summary>
        /// Returns the first row whose Name matches, or null when none matches or an exception is
        /// caught. Unlike the Guid read, it adds no JSON fallback for UserAccess.
        /// </summary>
        public async Task<UserAccBusiness> GetAsync(string name, string tranName = "")
        {
            //ReSharper disable once ExplicitCallerInfoArgument
            using (new JaegerMonitor())
            {
                try
                {
                    var temp = await AsyncConnection.Table<UserAcc>().FirstOrDefaultAsync(x => x.Name == name);
                    return temp == null ? null : await MapFromDatabase.MapAsync(ContextGuid, temp);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception er)
                {
                    Log.Error(er, "");
                }

                return null;
            }
        }

        /// <summary>
        /// Looks up by the numeric Id column and otherwise behaves like the name lookup, with no
        /// UserAccess fallback.
        /// </summary>
        public async Task<UserAccBusiness> GetAsync(short id)
        {
            //ReSharper disable once ExplicitCallerInfoArgument
            using (new JaegerMonitor())
            {
                try
                {
                    var temp = await AsyncConnection.Table<UserAcc>().FirstOrDefaultAsync(x => x.Id == id);
                    return temp == null ? null : await MapFromDatabase.MapAsync(ContextGuid, temp);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception er)
                {
                    Log.Error(er, "");
                }

                return null;
            }
        }

        /// <summary>
        /// Set only by Dispose. GetAsync(Guid), GetAllAsync and SaveAsync check it before doing any
        /// work.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A repeated call returns at once. Exceptions from base disposal are logged and not
        /// rethrown.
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
            catch (Exception er)
            {
                Log.Error(er, "");
            }
        }

        #region Methods

        /// <summary>
        /// Blocks the calling thread until the async read finishes. AsyncContext.Run runs the
        /// awaited continuations on its own single-threaded context.
        /// </summary>
        public UserAccBusiness Get(Guid guid, string tranName = "")
        {
            return AsyncContext.Run(async () => await GetAsync(guid, tranName));
        }

        
        /// <summary>
        /// Both directions hand out the same mapper object, which implements both interfaces.
        /// </summary>
        public override IItemAsyncMapper<UserAcc, UserAccBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<UserAccBusiness, UserAcc> MapToDatabase => Mapper;


        #endregion Methods
        /// <summary>
        /// Copies fields one by one in each direction. Each MapAsync catches and logs its own
        /// exceptions and returns whatever it has filled in so far.
        /// </summary>
        private class mapper : IItemAsyncMapper<UserAccBusiness, UserAcc>,
            IItemAsyncMapper<UserAcc, UserAccBusiness>
        {
            public async Task<UserAcc> MapAsync(string contextGuid, UserAccBusiness source,
                UserAcc destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source always gives a null result, even when a destination was passed
                    // in.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new UserAcc();

                    destination.Guid = source.GetGuid();
                    destination.Modified = source.Modified;
                    destination.BankGuid1 = source.BankGuid1;
                    destination.BankGuid2 = source.BankGuid2;
                    destination.BankGuid3 = source.BankGuid3;
                    destination.BankGuid4 = source.BankGuid4;
                    // Takes the customer Guid that belongs to the Accounting system.
                    destination.CusGuid = source.GetCusGuid(EnSystem.Accounting);
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.SandoghGuid = source.SandoghGuid;
                    destination.Status = source.Status;
                    destination.AllVisitorAccess = source.AllVisitorAccess;
                    destination.LoginAccess = source.LoginAccess;
                    destination.AllSandoghsAccess = source.AllSandoghsAccess;
                    destination.AllDepotsAccess = source.AllDepotsAccess;
                    destination.AllBanksAccess = source.AllBanksAccess;
                    destination.VisitorGuid = source.VisitorGuid;
                    // Copies the access-level object as it stands. The string column is set
                    // separately by the repository's save methods.
                    destination.UserAccess = source.UserAccess;
                    destination.UserTime = source.UserTime;
                    destination.DefaultCusGroup = source.DefaultCusGroup;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception er)
                {
                    Log.Error(er, "");
                }

                return destination;
            }

            /// <summary>
            /// Builds a new business object keyed by the context and the row's Guid when none is
            /// supplied, then copies the row's fields onto it.
            /// </summary>
            public async Task<UserAccBusiness> MapAsync(string contextGuid, UserAcc source,
                UserAccBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new UserAccBusiness(contextGuid, source.Guid);

                    destination.ContextGuid = contextGuid;
                    destination.Modified = source.Modified;
                    destination.BankGuid1 = source.BankGuid1;
                    destination.BankGuid2 = source.BankGuid2;
                    destination.BankGuid3 = source.BankGuid3;
                    destination.BankGuid4 = source.BankGuid4;
                    destination.SetCusGuid(source.CusGuid);
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.SandoghGuid = source.SandoghGuid;
                    destination.Status = source.Status;
                    destination.AllVisitorAccess = source.AllVisitorAccess;
                    destination.LoginAccess = source.LoginAccess;
                    destination.AllSandoghsAccess = source.AllSandoghsAccess;
                    destination.AllDepotsAccess = source.AllDepotsAccess;
                    destination.AllBanksAccess = source.AllBanksAccess;
                    destination.VisitorGuid = source.VisitorGuid;
                    // Text containing "Aghsat" is parsed as JSON directly. Any other text is first
                    // decrypted with the row's Guid string as the key and then parsed. If this
                    // throws, UserAccess and every field after it stay unset.
                    destination.UserAccess = source.UserAccessStr.Contains("Aghsat") ?
                            //ReSharper disable once ExplicitCallerInfoArgument
                        source.UserAccessStr.FromJson<AccessLevel>() :
                            //ReSharper disable once ExplicitCallerInfoArgument
                        Encryption.DecryptString(source.UserAccessStr, source.Guid.ToString()).FromJson<AccessLevel>();
                    destination.UserTime = source.UserTime;
                    destination.DefaultCusGroup = source.DefaultCusGroup;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception er)
                {
                    Log.Error(er, "");
                }

                return destination;
            }

            /// <summary>
            /// Hands each item to this mapper's single-item MapAsync through MapperUtilities. The
            /// cancellation token is not passed along.
            /// </summary>
            public Task<List<UserAcc>> MapListAsync(string contextGuid, IEnumerable<UserAccBusiness> source,
                List<UserAcc> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Same per-item delegation in the database-to-business direction.
            /// </summary>
            public Task<List<UserAccBusiness>> MapListAsync(string contextGuid, IEnumerable<UserAcc> source,
                List<UserAccBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<UserAccBusiness> GetAsync(string name, CancellationToken token, string tranName = null) => GetAsync(name, tranName);

    }
}
