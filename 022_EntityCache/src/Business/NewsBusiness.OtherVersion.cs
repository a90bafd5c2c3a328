/*
 * Holds one news record whose text properties are normalized by PacketParser.Text.FixString on
 * every write, and hands persistence to the repository of the cache that ClsCache.GetCache returns
 * for the record's ContextGuid. SaveAsync and SaveRangeAsync share one static semaphore across all
 * instances; SaveRangeAsync takes it once and then calls SaveAsync with awaitOnSemaphore set to
 * false. A method given an empty tranName names its own transaction with a new GUID, begins it,
 * and finishes it in finally through ClsCache.TransactionDestiny, passing ret.HasError. A
 * non-empty name joins the caller's transaction, which is neither begun nor finished here. The
 * static getters pass straight through to the same repository.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business;

public class NewsBusiness : PacketParser.Entities.Serializable<NewsBusiness>, PacketParser.Entities.INews
{
    #region Properties

    /// <summary>
    /// Backing fields for the normalized string properties; the setters only ever store the
    /// FixString result, never the raw value.
    /// </summary>
    private string _category;
    private string _fullContent;
    private string _keyWords;
    private string _metaDescription;
    private string _picUrl;
    private string _quickText;
    private string _title;

    #endregion
    public Guid Guid { get; set; }
    public DateTime Modified { get; set; }
    public string Category { get { return _category; } set { _category = PacketParser.Text.FixString(value); } }
    public DateTime DateM { get; set; }
    /// <summary>
    /// Computed on every read from DateM, so it always follows the current DateM and is never
    /// stored or set directly.
    /// </summary>
    public string DateSh { get { return PacketParser.Calendar.MiladiToShamsi(DateM); } }
    public string FullContent { get { return _fullContent; } set { _fullContent = PacketParser.Text.FixString(value); } }
    public string KeyWords { get { return _keyWords; } set { _keyWords = PacketParser.Text.FixString(value); } }
    public string MetaDescription { get { return _metaDescription; } set { _metaDescription = PacketParser.Text.FixString(value); } }
    public string PicUrl { get { return _picUrl; } set { _picUrl = PacketParser.Text.FixString(value); } }
    public string QuickText { get { return _quickText; } set { _quickText = PacketParser.Text.FixString(value); } }

    public string Title { get { return _title; } set { _title = PacketParser.Text.FixString(value); } }
    public NewsType Type { get; set; }
    public string ContextGuid { get; set; }

    /// <summary>
    /// DefaultValueAttribute only supplies metadata; it is the initializer below that makes a new
    /// instance start with Status true.
    /// </summary>
    [DefaultValue(true)]
    public bool Status { get; set; } = true;

    #region RPC Related
    /// <summary>
    /// ContextGuid decides which cache, database manager and repository every instance method on
    /// this object works against.
    /// </summary>
    public NewsBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    /// <summary>
    /// Static with a count of one, so it is shared by every NewsBusiness in every context and lets
    /// one guarded save run at a time.
    /// </summary>
    private static readonly SemaphoreSlim _databaseSemaphore = new(1, 1);
    public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")

    {
        // An empty name means this call owns the transaction; a name from a caller means the work
        // joins that transaction and the caller finishes it.
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = System.Guid.NewGuid().ToString();
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
        bool transactionHasBeenCreated = false;
        try
        {
            using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "NewsBusiness/SaveAsync", timeOut: 60000, cancellationTokens: token))
            {
                // Checks the token carried by the guard rather than the parameter, and returns
                // before any transaction is begun.
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                // Set only after BeginTransactionAsync returns, so if beginning throws, finally
                // skips TransactionDestiny for a transaction that never started.
                transactionHasBeenCreated = true;

                ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.INews.SaveAsync(this, tryCount, token, tranName));
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // &&. ret.HasError collects errors from the begin step, the repository save and any
            // caught exception, and that value is what TransactionDestiny receives.
            if (autoTran & transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true));
        }
        return ret;
    }
    /// <summary>
    /// Follows the same transaction pattern as SaveAsync but takes no semaphore and keeps no
    /// created flag, so finally calls TransactionDestiny whenever this call named the transaction.
    /// </summary>
    public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
    {
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = System.Guid.NewGuid().ToString();
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
        try
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
            ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.INews.RemoveAsync(this.Guid, tryCount, token, tranName));

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true));
        }
        return ret;
    }


    /// <summary>
    /// Holds the shared semaphore for the whole loop. Because its count is one, a nested wait by
    /// SaveAsync could not proceed while this call holds it, so the items are saved with
    /// awaitOnSemaphore set to false.
    /// </summary>
    public static async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<NewsBusiness> items, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
    {
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
        try
        {
            using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "NewsBusiness/SaveRangeAsync", timeOut: 60000, cancellationTokens: token))
            {
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // tranName is passed through unchanged. If it is empty, each item begins and
                // finishes its own transaction, so items are committed one by one. An empty
                // sequence returns an empty result.
                foreach (var item in items)
                    ret.AddReturnedValue(await item.SaveAsync(token, false, tryCount, tranName));


            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }


    #endregion
    #region getters
    /// <summary>
    /// status defaults to true here and in the other list getters, while DbCountAsync defaults it
    /// to null.
    /// </summary>
    public static Task<IEnumerable<NewsBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default) =>
        ClsCache.GetCache(contextGuid).CacheRepository.INews.GetAllAsync(status, token);

    public static Task<NewsBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") =>
        ClsCache.GetCache(contextGuid).CacheRepository.INews.GetAsync(guid, token, tranName);

    public static Task<IEnumerable<NewsBusiness>> GetAllByTypeCategoryAsync(string contextGuid, NewsType type, string category, bool? status = true, CancellationToken token = default) =>
        ClsCache.GetCache(contextGuid).CacheRepository.INews.GetAllByTypeCategoryAsync(type, category, status, token);

    public static Task<int> DbCountAsync(string contextGuid, bool? status = default, CancellationToken token = default, string tranName = "") =>
        ClsCache.GetCache(contextGuid).CacheRepository.INews.DbCountAsync(status, token, tranName);
    /// <summary>
    /// The null-conditional on INews means this returns a null Task instead of throwing when the
    /// repository's INews is null; callers awaiting it would then fail.
    /// </summary>
    public static Task<IEnumerable<NewsBusiness>> GetAllByTypeAsync(string contextGuid, NewsType type, bool? status = true, CancellationToken token = default) =>
        ClsCache.GetCache(contextGuid).CacheRepository.INews?.GetAllByTypeAsync(type, status, token);

    /// <summary>
    /// Calls the same repository method with the same arguments as GetAllByTypeAsync, so the two
    /// give the same result.
    /// </summary>
    public static Task<IEnumerable<NewsBusiness>> GetByTypeAsync(string contextGuid, NewsType type, bool? status = true, CancellationToken token = default) =>
       ClsCache.GetCache(contextGuid).CacheRepository.INews?.GetAllByTypeAsync(type, status, token);

    public static Task<IEnumerable<NewsBusiness>> GetByCategoryAsync(string contextGuid, string catetory, bool? status = true, CancellationToken token = default) =>
        ClsCache.GetCache(contextGuid).CacheRepository.INews.GetByCategoryAsync(catetory, status, token);



    #endregion


    #region NotUsed

    /// <summary>
    /// Obsolete with error set to true turns any call into a compile error. The body keeps
    /// RemoveAsync's transaction pattern around the repository's KeepRangeAsync.
    /// </summary>
    [Obsolete("Apply access implemented on client side", true)]
    public async static Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid, IEnumerable<Guid> items, short tryCount = 10, CancellationToken token = default, string tranName = "")
    {
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = System.Guid.NewGuid().ToString();
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
        try
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.INews.KeepRangeAsync(items, tryCount, token, tranName));

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
        }
        return ret;
    }






    #endregion




}
