/*
 * Keeps the signed-in user's data as a JSON blob in a SQLite UserInformation row, looked up by
 * username and password, and rebuilds business objects from it. GetByCredentialAsync records the
 * credentials it was asked about, and InitializeAsync reuses them when it gets none, so the order
 * of those calls matters. UpdateAsync builds the row itself and writes it with
 * InsertOrReplaceAsync under the shared database semaphore, retrying after a one-second pause.
 * SaveAsync instead goes through the base repository and the nested mapper. Disposal is one-way,
 * and each public method refuses to run afterwards.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using EntityCache.Mapping;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    class UserInfoPersistenceRepository : 
        PersistenceNoGuidRepository<UserInformationBusiness, UserInformation>, IUserInformationRepository
    {
        /// <summary>
        /// This is a private copy of the connection the base also receives; the queries and writes
        /// in this class use this field, and the constructor rejects null for it.
        /// </summary>
        private SQLiteAsyncConnection asyncConnection;

        #region Mapper

        /// <summary>
        /// The single mapper serves both directions and is set to null on Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public UserInfoPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            this.asyncConnection = asyncConnection ?? throw new ArgumentNullException(nameof(asyncConnection));
        }

        #endregion Mapper

        #region IUserInformationRepository Members

        public async Task<UserInformationBusiness> GetAsync(string traName)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            using (JaegerMonitor watch = new JaegerMonitor(nameof(GetAsync)))
            {
                try
                {
                    // Takes the first row matching a fixed pair of credential values and
                    // deserializes its UserData JSON; when no row matches, the ?? hands the JSON
                    // reader a string rather than null.
                    UserInformation user = await asyncConnection.Table<UserInformation>().Where(x => x.Username == "" && x.Password == "").FirstOrDefaultAsync();
                    UserInformationBusiness ret = Json.FromJson<UserInformationBusiness>(user?.UserData ?? "");
                    // The context is attached only when deserialization produced an object, so a
                    // null result passes straight back.
                    if (ret != null)
                    {
                        ret.ContextGuid = this.ContextGuid;
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    // Errors are logged and become null, the same result as no stored user.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Check User Credentials
        /// </summary>
        /// <param name="username">user to check</param>
        /// <param name="password">pass to check</param>
        /// <returns></returns>
        public async Task<UserInformationBusiness> GetByCredentialAsync(string username, string password, string traName)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            using (JaegerMonitor watch = new JaegerMonitor(nameof(GetByCredentialAsync)))
            {
                try
                {
                    // The credentials are recorded before the query and whether or not a row
                    // matches, so a later InitializeAsync without credentials reuses them even
                    // after a failed lookup.
                    CustomerUsername = username;
                    CustomerPassword = password;
                    UserInformation user = await asyncConnection.Table<UserInformation>().Where(x => x.Username == username && x.Password == password).FirstOrDefaultAsync();
                    if (user == null) { return null; }
                    // The business object comes straight from the row's UserData JSON; the nested
                    // mapper is not used here.
                    return Json.FromJson<UserInformationBusiness>(user.UserData);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// insert or update current user
        /// </summary>
        /// <param name="item">user data that was signed in</param>
        /// <param name="token">cancellation token</param>
        /// <param name="tryCount">number of tries left</param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(UserInformationBusiness item, CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor watch = new JaegerMonitor(nameof(SaveAsync)))
            {
                try
                {
                    // Cancellation is checked before and after the base save, so a token cancelled
                    // during the write reports cancellation even when the write succeeded.
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    ret.AddReturnedValue(await base.SaveAsync(item, 0, tranName));
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    // Error results are retried with the count decremented first. With tryCount 3,
                    // failures bring it to 2, then 1, then 0, and at 0 the error result is
                    // returned, so there are three attempts in all. These retries have no pause,
                    // unlike the exception path below.
                    if (ret.HasError && --tryCount > 0)
                    {
                        return await SaveAsync(item, token, tryCount, tranName);
                    }
                    return ret;
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation thrown from inside the save is returned as an error result
                    // rather than retried.
                    return new ReturnedSaveFuncInfo(ex);
                }
                catch (Exception ex)
                {
                    // An exception that arrives after cancellation reports cancellation instead of
                    // retrying.
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    // The result of the retry is returned; the original exception is logged and
                    // returned only when no tries are left. Task.Delay with the token can throw
                    // on cancellation out of this catch.
                    if (tryCount > 0) { await Task.Delay(1000, token); return await SaveAsync(item, token, tryCount: --tryCount, tranName: tranName); }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> UpdateAsync(UserInformationBusiness item, string username, string password, short tryCount, string tranName)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor watch = new JaegerMonitor(nameof(UpdateAsync)))
            {
                try
                {
                    // A null item throws inside the try, so it is caught and takes the retry path
                    // like any other failure before it is finally logged.
                    if (item == null) { throw new ArgumentNullException(nameof(item)); }
                    UserInformation info = new UserInformation()
                    {
                        UserData = item.ToString(false),
                        Username = username,
                        Password = password
                    };
                    // The shared DbSemaphore serializes this write with other holders of the lock.
                    // Releasing it in finally keeps a failed insert from leaving it held, which
                    // would block the next waiter and the retry below.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {// Insert or Update
                        // sqlite-net replaces any existing row with the same primary key and
                        // otherwise inserts a new one.
                        await asyncConnection.InsertOrReplaceAsync(info);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (Exception ex)
                {
                    // This delay ignores cancellation, and the retry result is returned in place
                    // of the first exception.
                    if (tryCount > 0) { await Task.Delay(1000); return await UpdateAsync(item, username, password, tryCount: --tryCount, tranName: tranName); }
                    // This is reached only when tryCount is 0. With tryCount 2 there are three
                    // attempts and two one-second pauses before the exception is logged and added
                    // to the result.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// These hold the last credentials recorded by GetByCredentialAsync or InitializeAsync, and
        /// InitializeAsync falls back to them when called without credentials.
        /// </summary>
        public string CustomerUsername { get; private set; }
        public string CustomerPassword { get; private set; }

        /// <summary>
        /// Maps the user information of a login answer and stores it (insert or replace) under the
        /// customer credentials; null credentials take the last ones looked up.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<UserInformationBusiness>> InitializeAsync(PacketParser.EventArgs.LoginResponseEventArgs login,
            string customerUsername = null, string customerPassword = null, short tryCount = 10, string tranName = "",
            CancellationToken token = default, WebContextHolder context = null)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            var ret = new ReturnedSaveFuncInfoWithValue<UserInformationBusiness>();
            try
            {
                // A missing login or missing user info returns an empty result with no error and
                // no value, and the stored credentials stay as they were.
                if (login?.UserInfo == null)
                    return ret;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // Precedence is the argument, then the stored value, then an empty string; for
                // example, a null customerUsername after GetByCredentialAsync("a", "b") resolves
                // to "a".
                customerUsername = customerUsername ?? CustomerUsername ?? "";
                customerPassword = customerPassword ?? CustomerPassword ?? "";
                // A context passed in overrides the repository's own ContextGuid, but only for the
                // mapped object.
                var contextGuid = context?.Guid ?? ContextGuid;
                var item = await Mapping.BusinessMappers.UserInformationMapper.Instance.MapAsync(contextGuid, login.UserInfo,
                    new UserInformationBusiness(contextGuid), tranName, token);
                ret.AddReturnedValue(await UpdateAsync(item, customerUsername, customerPassword, tryCount, tranName));
                // The credentials are stored even when UpdateAsync reported an error, while the
                // value is set only on success.
                CustomerUsername = customerUsername;
                CustomerPassword = customerPassword;
                if (!ret.HasError)
                    ret.value = item;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion IUserInformationRepository Members

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // Repeated calls return here; errors from base.Dispose are logged, not thrown.
                if (IsDisposed) { return; }
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public override IItemAsyncMapper<UserInformation, UserInformationBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<UserInformationBusiness, UserInformation> MapToDatabase => Mapper;

        #region mapper class

        private class mapper : IItemAsyncMapper<UserInformationBusiness, UserInformation>, IItemAsyncMapper<UserInformation, UserInformationBusiness>
        {
            public async Task<UserInformation> MapAsync(string contextGuid, UserInformationBusiness source, UserInformation destination = null, string tranName = "", CancellationToken token = default)
            {
                if (source == null) { destination = null; return destination; }
                if (destination == null) { destination = new UserInformation(); }

                try
                {
                    destination.Username = source.UserName;
                    // Password is written only when a hash exists; otherwise a supplied
                    // destination keeps its previous Password, and a new one leaves it unset.
                    if (source.HashedPassword != null)
                    {
                        destination.Password = Convert.ToBase64String(source.HashedPassword);
                    }
                    // The whole business object is stored as JSON through ToString(false), the
                    // same serialization UpdateAsync uses.
                    destination.UserData = source.ToString(false);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public async Task<UserInformationBusiness> MapAsync(string contextGuid, UserInformation source, UserInformationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (source == null) { destination = null; return destination; }
                if (destination == null) { destination = new UserInformationBusiness(contextGuid); }
                destination.ContextGuid = contextGuid;

                try
                {
                    // The JSON holds the user data, but the Username column overrides UserName,
                    // and the result is then copied into destination through the business mapper.
                    // If the JSON yields null, the next line throws, the error is logged, and a
                    // destination holding only the ContextGuid comes back.
                    UserInformationBusiness user = Json.FromJson<UserInformationBusiness>(source.UserData);
                    user.UserName = source.Username;
                    if (destination != null)
                        await Mapping.BusinessMappers.UserInformationMapper.Instance.MapAsync(contextGuid, user, destination);
                    else
                        destination = user;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public Task<List<UserInformation>> MapListAsync(string contextGuid, IEnumerable<UserInformationBusiness> source, List<UserInformation> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Each item goes through this same mapper, with MapperUtilities building the list.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<UserInformationBusiness>> MapListAsync(string contextGuid, IEnumerable<UserInformation> source, List<UserInformationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion mapper class
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<UserInformationBusiness> GetAsync(CancellationToken token, string traName = null) => GetAsync(traName);
        public Task<UserInformationBusiness> GetByCredentialAsync(string username, string password, CancellationToken token, string traName = null) => GetByCredentialAsync(username, password, traName);
        public Task<ReturnedSaveFuncInfo> UpdateAsync(UserInformationBusiness item, string username, string password, short tryCount, CancellationToken token, string tranName = null) => UpdateAsync(item, username, password, tryCount, tranName);

    }
}
