/*
 * Keeps user accounts and cashiers in the local cache in step with data pushed over the
 * connection, and fetches user information by credentials, logging in when the cache lacks it.
 * Sync and read responses for WebUserAcc are mapped to business objects and saved. Cashier
 * defaults that point to records not yet cached are cleared first, with an error recorded. A
 * sync-done message is sent only after a sync that recorded no error. GetAsync and the
 * login-response handler share a dictionary of pending waits, so a login started by GetAsync can
 * be completed by the event handler or end on a timeout.
 */
using ClientHub;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class UserInfoWebServiceRepository : IDisposable
    {
        #region Props
        /// <summary>
        /// Supplies the context, the event sources, the repositories and the outgoing send; set to
        /// default by Dispose.
        /// </summary>
        private ClsCache Cache;
        /// <summary>
        /// Client configs that GetAsync passes to ClientHub.Aux.CopyAll before connecting; set to
        /// default by Dispose.
        /// </summary>
        private List<ClientConfig> configs;
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Pending login waits keyed by username concatenated with password. GetAsync adds a waiter
        /// and Instance_OnLoginResponse completes it, so every access takes taskDictionaryLock.
        /// </summary>
        private Dictionary<string, TaskCompletionSource<UserInformationBusiness>> taskDictionary = new Dictionary<string, TaskCompletionSource<UserInformationBusiness>>();
        private readonly object taskDictionaryLock = new object();
        #endregion Props
        /// <summary>
        /// Subscribes three handlers on the cache context; Dispose must be called to detach them,
        /// or they keep firing for this instance.
        /// </summary>
        public UserInfoWebServiceRepository(ClsCache cache)
        {
            Cache = cache;
            Cache.Context.LoginExtention.OnLoginResponse += Instance_OnLoginResponse;
            Cache.Context.WebUserAcc.OnSync += WebUserAcc_OnSync;
            Cache.Context.WebUserAcc.OnReadResponse += WebUserAcc_OnReadResponse;
        }

        /// <summary>
        /// Read responses are saved like syncs, but with no cancellation token and without sending
        /// sync-done.
        /// </summary>
        private async Task WebUserAcc_OnReadResponse(object sender, ConnectionEventArgs<WebUserAcc> e)
        {
            await SaveUsersAsync(e);
        }

        /// <summary>
        /// Saves the pushed accounts, then decides in finally whether to report sync-done for the
        /// partition.
        /// </summary>
        private async Task WebUserAcc_OnSync(object sender, ConnectionEventArgs<WebUserAcc> e)
        {
            var token = e.Connection.cancellationToken;
            ReturnedSaveFuncInfo ret2 = new ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    // SaveUsersAsync catches its own exceptions into its result; this catch only
                    // covers ones raised outside that try, such as from AddReturnedValue.
                    var ret = await SaveUsersAsync(e, token);
                    ret2.AddReturnedValue(ret, memberName: nameof(WebUserAcc_OnSync));
                }
                catch (Exception ex2)
                {
                    Log.Error(ex2, "");
                    ret2.AddReturnedValue(ex2, memberName: nameof(WebUserAcc_OnSync));
                }
            }
            finally
            {
                // Sync-done is withheld when any error was collected, including the ones
                // CheckCashierPreRequestedHasBeenSavedAsync adds for missing references. For
                // example, a cashier whose default depot is not cached yet makes HasError true, so
                // no sync-done goes out. It is also withheld when the connection is null or its
                // token was cancelled.
                if (!ret2.HasError && e.Connection is not null && !e.Connection.cancellationToken.IsCancellationRequested)
                {
                    await Cache.SendData(Sync.GenerateSyncDone(EntityPart.UserAcc, partitionId: e.PartitionId), Priority.Urgent);
                }
            }
        }

        /// <summary>
        /// Returns the collected results of every save rather than throwing, so one failed account
        /// does not stop the loop from moving on to the next.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveUsersAsync(ConnectionEventArgs<WebUserAcc> e, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A cache whose source is the server refuses this data. The exception is caught
                // below and ends up in the result, which marks the sync as failed.
                if (Cache.Source.Equals(ENSource.Server))
                {
                    throw new Exception("سرور نباید سینک کاربران را برای حسابداری ارسال کند!");
                }
                // A null event, null data or an empty list returns an empty result, which the sync
                // handler treats as success.
                if (e?.ConnectionData?.Any() != true)
                    return ret;
                foreach (var item in e.ConnectionData)
                {
                    // Each account is mapped under this cache's ContextGuid and saved. The result
                    // of each save is added to ret.
                    var userAcc = await UserAccMapper.Instance.MapAsync(Cache.ContextGuid, item, token: token);
                    ret.AddReturnedValue(await userAcc.SaveAsync(token: token), memberName: nameof(SaveUsersAsync));
                    if (item.CashierList?.Any() == true)
                    {
                        foreach (var cashierInfo in item.CashierList ?? new List<WebCashier>())
                        {
                            if (item.AccountingVersion < 2)
                            {
                                cashierInfo.BankGuid1 = item.BankGuid1;
                                cashierInfo.BankGuid2 = item.BankGuid2;
                                cashierInfo.BankGuid3 = item.BankGuid3;
                                cashierInfo.BankGuid4 = item.BankGuid4;
                                cashierInfo.AllBanksAccess = item.AllBanksAccess;
                                cashierInfo.SandoghGuid = item.SandoghGuid;
                                cashierInfo.AllSandoghsAccess = item.AllSandoghsAccess;
                                cashierInfo.DepotGuid = item.DepotGuid;
                                cashierInfo.AllDepotsAccess = item.AllDepotsAccess;
                                cashierInfo.AllVisitorAccess = item.AllVisitorAccess;
                                cashierInfo.VisitorGuid = item.VisitorGuid;
                                throw new NotImplementedException("it seens this codes are wrong!");
                            }
                            // References are checked and cleared before SaveAsync, so a saved
                            // cashier never keeps a default that points to a record missing from
                            // the cache.
                            var cashier = await CashierMapper.Instance.MapAsync(Cache.ContextGuid, cashierInfo, token: token);
                            ret.AddReturnedValue(await CheckCashierPreRequestedHasBeenSavedAsync(cashier, token), memberName: nameof(SaveUsersAsync));
                            ret.AddReturnedValue(await cashier!.SaveAsync(token: token), memberName: nameof(SaveUsersAsync));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, memberName: nameof(SaveUsersAsync));
            }
            return ret;
        }

        /// <summary>
        /// Clears each default on the cashier whose target is not in the local cache yet and
        /// records an error for each one. The cashier can still be saved, while the errors stop
        /// sync-done. An exception is logged with the last progress marker and returned in the
        /// result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckCashierPreRequestedHasBeenSavedAsync(CashierBusiness cashier, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Progress marker for the log. For example, a failure while loading the depot logs
            // "#Line_24", and one in the first tafsil check logs "#Line_0".
            int line = 0;
            try
            {
                // The customer guid is read for the Sell system, checked like the other tafsil
                // references, and written back through SetCusGuid, so a missing one becomes null.
                cashier.SetCusGuid(await CehckTafsilAsync(ret, "هنوز حسابهای تفصیلی سینک نشده است به همین دلیل شخص پیش فرض کاربر رو حذف کردم و نباید سینک دان برای کاربران ارسال شود.", await cashier.GetCusGuidAsync(EnSystem.Sell), token));
                line = 1;
                cashier.BankGuid1 = await CehckTafsilAsync(ret, "هنوز حسابهای تفصیلی سینک نشده است به همین دلیل بانک1 پیش فرض کاربر رو حذف کردم و نباید سینک دان برای کاربران ارسال شود.", cashier.BankGuid1, token);
                line = 2;
                cashier.BankGuid2 = await CehckTafsilAsync(ret, "هنوز حسابهای تفصیلی سینک نشده است به همین دلیل بانک2 پیش فرض کاربر رو حذف کردم و نباید سینک دان برای کاربران ارسال شود.", cashier.BankGuid2, token);
                line = 3;
                cashier.BankGuid3 = await CehckTafsilAsync(ret, "هنوز حسابهای تفصیلی سینک نشده است به همین دلیل بانک3 پیش فرض کاربر رو حذف کردم و نباید سینک دان برای کاربران ارسال شود.", cashier.BankGuid3, token);
                line = 4;
                cashier.BankGuid4 = await CehckTafsilAsync(ret, "هنوز حسابهای تفصیلی سینک نشده است به همین دلیل بانک4 پیش فرض کاربر رو حذف کردم و نباید سینک دان برای کاربران ارسال شود.", cashier.BankGuid4, token);
                line = 5;
                cashier.VisitorGuid = await CehckTafsilAsync(ret, "هنوز حسابهای تفصیلی سینک نشده است به همین دلیل ویزیتور پیش فرض کاربر رو حذف کردم و نباید سینک دان برای کاربران ارسال شود.", cashier.VisitorGuid, token);
                line = 6;
                cashier.SandoghGuid = await CehckTafsilAsync(ret, "هنوز حسابهای تفصیلی سینک نشده است به همین دلیل صندوق پیش فرض کاربر رو حذف کردم و نباید سینک دان برای کاربران ارسال شود.", cashier.SandoghGuid, token);
                line = 7;
                // With no default group the lookup is done with Guid.Empty. The check below then
                // skips it, so only a non-empty group that was not found gets cleared.
                var cusGrp = await CusGroupBusiness.GetAsync(Cache.ContextGuid, cashier?.DefaultCusGroup ?? Guid.Empty);
                if (cashier?.DefaultCusGroup is not null && cashier?.DefaultCusGroup != Guid.Empty && cusGrp is null)
                {
                    line = 20;
                    cashier.DefaultCusGroup = null;
                    line = 21;
                    ret.AddError(EnSystem.Sell,
                   "هنوز گروه اشخاص سینک نشده است به همین دلیل گروه اشخاص پیش فرض کاربر رو حذف کردم و نباید سینک دان برای کاربران ارسال شود.");
                }
                line = 24;
                // The depot follows the same pattern: a null or empty DepotGuid is left alone, and
                // a non-empty one with no cached depot is set to null with an error.
                var depot = await DepotBusiness.GetAsync(Cache.ContextGuid, cashier.DepotGuid ?? Guid.Empty);
                line = 25;
                if ((cashier.DepotGuid ?? Guid.Empty) != Guid.Empty && depot is null)
                {
                    line = 26;
                    cashier.DepotGuid = null;
                    line = 27;
                    ret.AddError(EnSystem.Sell,
                       "هنوز انبارها سینک نشده است به همین دلیل انبار پیش فرض کاربر رو حذف کردم و نباید سینک دان برای کاربران ارسال شود.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Validates one optional tafsil reference against the Sell tafsil accounts. A null or
        /// Guid.Empty input returns null with no error. A guid that is not found returns null and
        /// adds errorMessage to returnedSaveFunc. A guid that is found is returned unchanged.
        /// </summary>
        private async Task<Guid?> CehckTafsilAsync(ReturnedSaveFuncInfo returnedSaveFunc, string errorMessage, Guid? tafsilGuid, CancellationToken token)
        {
            if ((tafsilGuid ?? Guid.Empty) == Guid.Empty)
            {
                return null;
            }
            if (await TafsilBusiness.GetAsync(Cache.ContextGuid, EnSystem.Sell, tafsilGuid!.Value, token: token) == null)
            {
                returnedSaveFunc.AddError(EnSystem.Sell, errorMessage);
                return null;
            }
            return tafsilGuid;
        }

        /// <summary>
        /// Runs only once: IsDisposed is set before unsubscribing, so a second call returns early
        /// even if the first one threw partway. Exceptions are logged and swallowed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                // Unsubscribing is skipped when the cache or its context is already null.
                if (Cache?.Context is not null)
                {
                    Cache.Context.LoginExtention.OnLoginResponse -= Instance_OnLoginResponse;
                    Cache.Context.WebUserAcc.OnSync -= WebUserAcc_OnSync;
                    Cache.Context.WebUserAcc.OnReadResponse -= WebUserAcc_OnReadResponse;
                }
                Cache = default;
                configs = default;
                taskDictionary = default;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Completes a GetAsync wait once the login for its credentials has loaded user
        /// information.
        /// </summary>
        private async Task Instance_OnLoginResponse(object sender, LoginResponseEventArgs e)
        {
            // Only responses that list the IUserInformation extension are handled; all others are
            // ignored.
            if (e.Extentions?.FirstOrDefault(x => x == EnCacheConfig.IUserInformation) != null)
            {
                // Initialization runs for any such response. The context comparison below decides
                // only whether waiters are touched or the extension is removed.
                var ret = await Cache.CacheRepository.IUserInformation.InitializeAsync(e, default, default, default, default, token: e.Connection.cancellationToken, context: Cache.Context);
                if (e.WebContextGuid == Cache.ContextGuid)
                {
                    if (ret.value is not null)
                    {
                        try
                        {
                            Log.Information("EnCacheConfig.IUserInformation Instance_OnLoginResponse => start");
                            #region handle tasks!
                            // Built from the credentials held by IUserInformation after
                            // initialization, in the same username-then-password order GetAsync
                            // uses. A matching waiter is found only when they agree.
                            var key = $"{Cache.CacheRepository.IUserInformation.CustomerUsername}{Cache.CacheRepository.IUserInformation.CustomerPassword}";
                            lock (taskDictionaryLock)
                            {
                                // An existing waiter gets the user information and is replaced by
                                // a fresh source. TrySetResult does nothing if that source was
                                // already cancelled or completed. With no entry, a new pending
                                // source is stored.
                                if (taskDictionary.ContainsKey(key))
                                {
                                    taskDictionary[key].TrySetResult(ret.value);
                                    taskDictionary[key] = new TaskCompletionSource<UserInformationBusiness>();
                                }
                                else
                                {
                                    taskDictionary.Add(key, new TaskCompletionSource<UserInformationBusiness>());
                                }
                            }
                            #endregion handle tasks!
                            Log.Information("EnCacheConfig.IUserInformation Instance_OnLoginResponse => end");
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }
                    else
                    {
                        // With no user information returned, the extension is removed from the
                        // event's own list.
                        e.Extentions.Remove(EnCacheConfig.IUserInformation);
                    }
                }
            }
        }

        /// <summary>
        /// Returns cached user information for the credentials, or logs in and waits up to
        /// expireAfter milliseconds for it. Cancellation is checked between steps and reported as
        /// an error result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<UserInformationBusiness>> GetAsync(string customerUsername, string customerPassword, CancellationToken token, WebContextHolder context, int expireAfter = 10000)
        {
            ReturnedSaveFuncInfoWithValue<UserInformationBusiness> ret = new ReturnedSaveFuncInfoWithValue<UserInformationBusiness>();
            try
            {
                string tranName = "";
                #region check cancel request
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                }
                #endregion check cancel request
                ret.value = await Cache.CacheRepository.IUserInformation.GetByCredentialAsync(customerUsername, customerPassword, token, tranName);
                #region check cancel request
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                }
                #endregion check cancel request
                // A cached record with a nonzero DepId is read again and returned without logging
                // in. A missing record or one with DepId 0 takes the login path.
                if (ret.value is not null && ret.value.DepId != 0)
                {
                    ret.value = await Cache.CacheRepository.IUserInformation.GetByCredentialAsync(customerUsername, customerPassword, token, tranName);
                }
                else
                {
                    #region check cancel request
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                    }
                    #endregion check cancel request
                    var key = customerUsername + customerPassword;
                    // A newer call with the same credentials cancels the older waiter and takes
                    // its place. The older call's await of tcs.Task then throws
                    // OperationCanceledException, which ends in the first catch.
                    var tcs = new TaskCompletionSource<UserInformationBusiness>();
                    lock (taskDictionaryLock)
                    {
                        if (taskDictionary.ContainsKey(key))
                        {
                            taskDictionary[key].TrySetCanceled();
                            taskDictionary[key] = tcs;
                        }
                        else
                        {
                            taskDictionary.Add(key, tcs);
                        }
                    }
                    #region check cancel request
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                    }
                    #endregion check cancel request
                    // The caller's credentials are written onto every entry of configList before
                    // connecting.
                    var configList = ClientHub.Aux.CopyAll(configs, true);
                    foreach (var item in configList)
                    {
                        #region check cancel request
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                        }
                        #endregion check cancel request
                        item.CustomerPassword = customerPassword;
                        item.CustomerUsername = customerUsername;
                    }
                    #region check cancel request
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                    }
                    #endregion check cancel request
                    // The buffer opens a login connection for the caller's context. The login
                    // response is expected to reach Instance_OnLoginResponse, which completes tcs.
                    ClientHub.Buffer buffer = new ClientHub.Buffer(Cache.Source, kernel: DI.Kernel, contextHolder: context);
                    #region check cancel request
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                    }
                    #endregion check cancel request
                    await buffer.ConnectAsync(configList, cancellationToken: token, dbGuid: await LocalSettingBusiness.GetDbGuidAsync(context.Guid, token));
                    #region check cancel request
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                    }
                    #endregion check cancel request
                    // The timeout shares the caller's token. With the default 10000 the wait lasts
                    // at most 10 seconds, and cancelling the token ends it early through the check
                    // that follows.
                    var cancel = Task.Delay(expireAfter, token);
                    #region check cancel request
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                    }
                    #endregion check cancel request
                    var task = await Task.WhenAny(tcs.Task, cancel);
                    #region check cancel request
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", memberName: nameof(GetAsync));
                    }
                    #endregion check cancel request
                    // On timeout the cache is read once more and that value is returned, which may
                    // still be null. Otherwise the value set by the login handler is used.
                    if (task == cancel)
                    {
                        ret.value = await Cache.CacheRepository.IUserInformation.GetByCredentialAsync(customerUsername, customerPassword, token, tranName);
                    }
                    else
                    {
                        ret.value = await tcs.Task;
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

    }
}
