/*
 * Wraps push-notification records for one cache context. Instances hold the notification's fields
 * and their ContextGuid, and every read or save goes to the PushNotification repository of the
 * cache that ClsCache.GetCache returns for that context. Saves run inside a database transaction.
 * SaveAsync opens that transaction itself when the caller passes no transaction name, then settles
 * it from whether any error was recorded. SaveRangeAsync saves items one by one through SaveAsync,
 * and GetActiveNotificationAsync lets only one caller at a time query the repository.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using Serilog;

namespace EntityCache.Business.Global;

public class PushNotificationBusiness : Serializable<PushNotificationBusiness>, IPushNotification, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
{
    #region Properties

    public Guid Guid { get; set; }

    public string Message { get; set; }

    public string Title { get; set; }

    /// <summary>
    /// The initializer makes new instances active, and the attribute records the same default for
    /// code that reads DefaultValueAttribute.
    /// </summary>
    [DefaultValue(true)]
    public bool Status { get; set; } = true;

    public EnPushNotificationType Type { get; set; }

    public short DisplayCount { get; set; }

    public ENSource Source { get; set; }

    public DateTime Date { get; set; }

    public DateTime ExpireDate { get; set; }

    public DateTime ModifiedDate { get; set; }

    public string ContextGuid { get; set; }

    public string HelperUri { get; set; }
    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// The context GUID picks the cache and database that every later call uses, so it must be set
    /// before SaveAsync runs.
    /// </summary>
    public PushNotificationBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Get All
    /// </summary>
    /// <param name="contextGuid"></param>
    /// <param name="token"></param>
    /// <param name="tranName"></param>
    /// <returns></returns>
    public static Task<IEnumerable<PushNotificationBusiness>> GetAllAsync(string contextGuid,
        CancellationToken token = default,
        string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.PushNotification.GetAllAsync(token, tranName);
    }

    /// <summary>
    /// Save Range and Remove From ChangeList
    /// </summary>
    /// <param name="lstBussiness"></param>
    /// <returns></returns>
    public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<PushNotificationBusiness> lstBussiness)
    {
        var ret = new ReturnedSaveFuncInfo();

        try
        {
            //-------------
            var lst = lstBussiness.ToList();
            // An empty input returns a result with nothing recorded and saves nothing.
            if (!lst.Any())
            {
                return ret;
            }

            // Each item is saved with 10 tries and no transaction name, so each one gets its own
            // transaction. Items saved before a cancellation or an exception stay saved, and the
            // loop stops at the first of either.
            foreach (var item in lst)
            {
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                ret.AddReturnedValue(await item.SaveAsync(10, token));
            }
            //-------------
        }
        catch (Exception ex)
        {
            // Exceptions are logged and stored in the returned result rather than rethrown.
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Starts with one free slot, and every Release follows a successful WaitAsync. So at most one
    /// GetActiveNotificationAsync call queries the repository at a time, even though the maximum
    /// count is 10.
    /// </summary>
    private static SemaphoreSlim _connectionPoolSemaphore = new (1, 10);

    public static async Task<IEnumerable<PushNotificationBusiness>> GetActiveNotificationAsync(string contextGuid, ENSource source, CancellationToken token = default, string tranName = "")
    {
        // The flag makes the finally block release only a slot this call acquired. The wait itself
        // does not observe the token.
        var semaphoreHasBeenTaken = false;
        try
        {
            //-------------------
            await _connectionPoolSemaphore.WaitAsync();
            semaphoreHasBeenTaken = true;
            //-------------------
            return await ClsCache.GetCache(contextGuid).CacheRepository.PushNotification.GetActiveNotifcation(source, token, tranName);
        }
        finally
        {
            if (semaphoreHasBeenTaken)
            {
                _connectionPoolSemaphore.Release();
            }
        }
    }

    public static async Task<DateTime> GetLastModifiedDateAsync(string contextGuid, CancellationToken token = default, string tranName = "")
    {
        return await ClsCache.GetCache(contextGuid).CacheRepository.PushNotification.GetLastModifiedDate(token, tranName);
    }

    public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10,
        CancellationToken token = default, string tranName = "")
    {
        var ret = new ReturnedSaveFuncInfo();

        // A null or empty tranName means this call owns the transaction: it names it with a new
        // GUID, begins it and settles it in the finally block. Otherwise it joins the caller's
        // transaction and leaves it open.
        var autoTran = string.IsNullOrEmpty(tranName);

        try
        {
            //-------------------------
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            //-------------------------
            if (autoTran)
            {
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
            }
            //-------------------------
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.PushNotification.SaveAsync(this, tryCount, token, tranName));
            //-------------------------
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            if (autoTran)
            {
                // Runs after both success and exceptions, passing ret.HasError so the outcome
                // follows whether any step, including the begin step, recorded an error.
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
        }

        return ret;
    }
    #endregion
}
