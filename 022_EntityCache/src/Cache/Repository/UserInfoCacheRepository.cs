/*
 * Holds the current user's information in a cache repository keyed by Credential. An in-memory
 * copy in _UserInfo stands for the entry stored under an empty username and password. GetAsync
 * returns that copy once it is set; otherwise, under a shared semaphore, it reads the timing cache
 * with the empty credential and then the stored repository. The credential lookup, update,
 * initialize and save paths each call the stored repository and refresh the timing cache entry for
 * the credential they use. CustomerUsername and CustomerPassword keep the last credentials given.
 * Dispose sets its own flag and clears the copy, the repository and the refresh time before the
 * base disposal.
 */
using System;
using System.Collections.Concurrent;
using PacketParser.Caching;
using PacketParser.Mapping;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using Serilog;
using PacketParser.BusinessLayer;
using EntityCache.Business;
using PacketParser.Entities;

namespace EntityCache.Cache.Repository
{
    public class UserInfoCacheRepository : CacheRepositoryNoGuiId<UserInformationBusiness, Credential>, IUserInformationRepository
    {
        #region Variables

        private bool _isDisposed;
        private UserInformationBusiness _UserInfo;
        private IUserInformationRepository dbRepository;
        /// <summary>
        /// Time of the last successful credential load. GetByCredentialAsync reloads from the
        /// repository once more than three minutes have passed, whatever the cache holds.
        /// </summary>
        private DateTime lastCacheRefresh;
        #endregion
        #region Properties
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// True when either this class's flag or the base's flag is set; only Dispose here sets
        /// _isDisposed.
        /// </summary>
        public bool IsDisposed { get => _isDisposed || base.IsDisposed; }
        #endregion
        #region Ctor

        public UserInfoCacheRepository(EntityCache.Core.Repository.IUserInformationRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    this.dbRepository = dbRepository ?? throw new ArgumentNullException(nameof(dbRepository));
                    // Starting ten hours back puts the first GetByCredentialAsync call past the
                    // three-minute limit, so that call always loads from the repository.
                    lastCacheRefresh = DateTime.Now.Subtract(new TimeSpan(10, 0, 0));
                    TimingCache = new TimingCache<Credential, UserInformationBusiness>(ContextGuid, Mapper, CachingTime);
                    // Not awaited, so loading starts during construction and the constructor
                    // returns without waiting; errors inside are handled by GetAsync's own catch.
                    GetAsync(default(CancellationToken), "");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        #endregion
        #region Methods

        #endregion
        #region Async
        protected override TimingCache<Credential, UserInformationBusiness> TimingCache { get; set; }
        public async Task<UserInformationBusiness> GetAsync(CancellationToken token, string traName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Once set, the copy is returned without taking the semaphore. It then changes only
            // through SaveAsync, UpdateAsync with an empty username, or Dispose.
            if (_UserInfo != null)
                return _UserInfo;
            // A semaphore shared through Locks serializes the first loads; it is awaited without
            // the token, so cancellation does not stop the wait.
            await Locks.DbReadUserInfoSemaphore.WaitAsync();
            try
            {

                var userCred = new Credential()
                {
                    Password = "",
                    Username = ""
                };
                // The empty username and password form the key for the current user; a hit fills
                // _UserInfo directly.
                TimingCache.TryGetValue(userCred, out _UserInfo);
                if (_UserInfo == null)
                {
                    _UserInfo = await this.dbRepository.GetAsync(token, traName);
                    if (_UserInfo == null)
                        _UserInfo = new UserInformationBusiness(ContextGuid);
                    await TimingCache.UpdateTimeAsync(userCred, _UserInfo, traName);
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors other than thread aborts are logged and swallowed; the method then
                // returns whatever _UserInfo holds, which may be null.
                Log.Error(ex, "");
            }
            finally
            {
                Locks.DbReadUserInfoSemaphore.Release();
            }
            return _UserInfo;
        }

        public async Task<UserInformationBusiness> GetByCredentialAsync(string username, string password, CancellationToken token, string traName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            {
                try
                {

                    // The credentials are recorded before the lookup, so InitializeAsync can fall
                    // back on them even when this lookup fails.
                    CustomerUsername = username;
                    CustomerPassword = password;
                    Credential cred = new Credential() { Password = password, Username = username };
                    // Example: after a load at 10:00, a call at 10:02 with a cached entry returns
                    // that entry, while a call at 10:04 removes and reloads it. The one timestamp
                    // is shared by all credentials, so loading one credential delays reloads for
                    // the others.
                    if (DateTime.Now.Subtract(lastCacheRefresh).TotalMinutes > 3 || !TimingCache.TryGetValue(cred, out UserInformationBusiness item))
                    {
                        TimingCache.TryRemove(cred, out _);
                        var res = await dbRepository.GetByCredentialAsync(username, password, token, traName);
                        // A not-found result returns a blank item without caching it or moving
                        // lastCacheRefresh, so the next call asks the repository again.
                        if (res == null)
                            return new UserInformationBusiness(ContextGuid);
                        await TimingCache.UpdateTimeAsync(cred, res, traName);
                        lastCacheRefresh = DateTime.Now;
                        return res;
                    }
                    return item;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        public async Task<ReturnedSaveFuncInfo> UpdateAsync(UserInformationBusiness item, string username, string password, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            int line = 1;
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    line = 2;
                    // Null credentials become empty strings, so the cache key below never holds
                    // null parts.
                    if (username == null)
                        username = "";
                    line = 5;
                    if (password == null)
                        password = "";
                    line = 10;
                    // An empty username marks the current user, so the in-memory copy is replaced
                    // with this item.
                    if (string.IsNullOrEmpty(username))
                        _UserInfo = item;
                    line = 15;
                    if (item == null)
                        throw new ArgumentNullException(nameof(item));
                    Credential key = new Credential() { Username = username, Password = password };
                    ret.AddReturnedValue(await dbRepository.UpdateAsync(item, username, password, tryCount, token, tranName),
                        ReturnedState.Success);
                    // If this throws, the cache update below is skipped and the catch adds the
                    // exception to ret instead.
                    ret.throwExceptionIfError();
                    line = 17;
                    await this.TimingCache.UpdateTimeAsync(key, item, tranName);
                    line = 16;
                }
                catch (Exception ex)
                {
                    // line records the last step reached, and the message adds the disposed state
                    // and whether the repository reference is null.
                    Log.Error(ex, $"Line:{line}//IsDisposed:{IsDisposed}//DbRepository is null:{dbRepository == null}");
                    ret.AddReturnedValue(ex, "");
                }
            }
            return ret;
        }

        #endregion

        public string CustomerUsername { get; private set; }
        public string CustomerPassword { get; private set; }

        /// <summary>
        /// Stored in the database first; the cache entry of the credentials then holds the new record.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<UserInformationBusiness>> InitializeAsync(PacketParser.EventArgs.LoginResponseEventArgs login,
            string customerUsername = null, string customerPassword = null, short tryCount = 10, string tranName = "",
            CancellationToken token = default, WebContextHolder context = null)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // An argument wins over the stored property, which wins over an empty string. For
            // example, a null argument with CustomerUsername "u1" gives "u1", and a null argument
            // with nothing stored gives "".
            customerUsername = customerUsername ?? CustomerUsername ?? "";
            customerPassword = customerPassword ?? CustomerPassword ?? "";
            var ret = await dbRepository.InitializeAsync(login, customerUsername, customerPassword, tryCount, tranName, token, context);
            // The credentials are stored even when the repository result reports an error.
            CustomerUsername = customerUsername;
            CustomerPassword = customerPassword;
            // The cache is refreshed only when the result has a value and no error.
            if (ret?.value != null && !ret.HasError)
                await TimingCache.UpdateTimeAsync(new Credential() { Username = customerUsername, Password = customerPassword }, ret.value, tranName);
            return ret;
        }

        public override IItemAsyncMapper<UserInformationBusiness, UserInformationBusiness> Mapper => UserInformationMapper.Instance;

        #region Save
        public override Task<ReturnedSaveFuncInfo> SaveAsync(UserInformationBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            // The override only reorders arguments so that the token comes before tryCount in the
            // overload below.
            return SaveAsync(item, token, tryCount, tranName);
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(UserInformationBusiness item, CancellationToken token, short tryCount, string tranName)
        {
            int line = 0;
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            line = 1;
            try
            {
                line = 2;

                // The copy and the empty-credential cache entry are updated before the repository
                // save, so both hold the new item even if the save fails.
                _UserInfo = item;
                var userCred = new Credential()
                {
                    Password = "",
                    Username = ""
                };
                line = 3;
                await TimingCache.UpdateTimeAsync(userCred, item, tranName);
                line = 4;
                ret.AddReturnedValue(await dbRepository.SaveAsync(_UserInfo, token, tryCount, tranName),
                    ReturnedState.Success);
                line = 6;
            }
            catch (OperationCanceledException ex)
            {
                // A cancelled save is logged, but nothing is added to ret, so the caller gets ret
                // as it stood.
                Log.Error(ex, $"Line:{line} item:{(item?.ToString(false) ?? "Null")}");
            }
            catch (Exception ex)
            {
                // The log records the step reached, the item's text and whether the context's
                // ClsCache is disposed.
                Log.Error(ex, $"Line:{line} item:{(item?.ToString(false) ?? "Null")},ClsCache is disposed:{ClsCache.GetCache(ContextGuid).IsDisposed}");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }
        #endregion
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _UserInfo = null;
                dbRepository = null;
                // lastCacheRefresh is reset to MinValue along with the other state before the base
                // disposal.
                lastCacheRefresh = DateTime.MinValue;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
