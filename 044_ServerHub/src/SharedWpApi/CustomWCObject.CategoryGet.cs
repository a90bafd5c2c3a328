/*
 * Fetches WooCommerce product categories for a given WooInstance, either one by id or a list
 * filtered by slug and search, and checks WooApiCache before calling the API. Both methods run the
 * same steps: reject a disposed connection, check cancellation, try the cache, call
 * instance.Category, run FixProductCategory on the result, then null-check it. Cancellation is the
 * only failure rethrown. Other errors are stored in the returned WooResult: server-busy errors are
 * added as-is, and other errors go through WooUtility.HandleInvalidId.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using Serilog;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {
        #region Category

        public async Task<WooResult<ProductCategory>> Category_Get(StringBuilder sb, WooInstance? wooInstance, int id, string caller, CancellationToken token)
        {
            // A null instance falls back to depId -1, so cache keys and log entries still get a
            // department value.
            short depId = wooInstance?.DepId ?? -1;
            WooResult<ProductCategory> ret = new(wooInstance);
            try
            {
                // A null instance or null connection counts as disposed. The exception thrown here
                // lands in the general catch below and becomes a failed result, not a thrown
                // error.
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                // The cache is keyed by department, entity kind and category id. A hit returns
                // without any network call.
                if (WooApiCache.TryGet<ProductCategory>(depId, WooCacheEntity.Category, id, out var cached))
                {
                    ret.value = cached;
                    return ret;
                }
                ret.value = await instance.Category.Get(id);
                FixProductCategory(ret.value);
                token.ThrowIfCancellationRequested();
                // This runs after FixProductCategory, so a null API result is never written to the
                // cache. It is reported through the general catch instead.
                _ = ret.value ?? throw new NullReferenceException("ret.value");
                WooApiCache.Set(depId, WooCacheEntity.Category, id, ret.value);
            }
            catch (OperationCanceledException)//اگه توی استارت مهندس پنل رو لغو کرد و از سرور طرف قبل از  دسترسی به نت لغو شد مشخص میشه
            {
                // Rethrowing keeps cancellation visible to the caller instead of turning it into a
                // failed WooResult.
                throw;
            }
            catch (Exception ex)//cancel توی این یکی نمیاد چون از کال همه فایل ها ست شده
            {
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    // A busy server is logged only as a warning. The raw exception is kept without
                    // invalid-id handling.
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                ret.AddReturnedValue(WooUtility.HandleInvalidId(ex));
                if (ex.Message.Contains("woocommerce_rest_term_invalid") && DateTime.Now.Year < 2022)
                    Log.Warning(ex, "error in wordpress category get. Dep: {@depId}\n🔑ProductCategoryId:{@Id}\nCaller:{@Caller}\nsb:{@Sb}", depId, id, caller, sb.ToString());
                else
                    Log.Error(ex, "error in wordpress category get. Dep: {@depId}\n🔑ProductCategoryId:{@Id}\nCaller:{@Caller}\nsb:{@Sb}", depId, id, caller, sb.ToString());
            }
            return ret;
        }

        public async Task<WooResult<List<ProductCategory>>> Category_GetAll(StringBuilder sb, WooInstance? wooInstance, string slug, string search, CancellationToken token)
        {
            short depId = wooInstance?.DepId ?? -1;
            WooResult<List<ProductCategory>> ret = new(wooInstance);
            try
            {
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                NameValueCollection? qs = null;
                // The filter collection is only built when at least one filter is present. For
                // example, slug "shoes" with an empty search gives just {"slug":"shoes"}. With
                // both empty, dic stays null and GetAll gets no filters.
                if (!string.IsNullOrEmpty(slug) || !string.IsNullOrEmpty(search))
                {
                    qs = new NameValueCollection();
                    // The slug and the search term are each sent as a filter when non-empty.
                    if (!string.IsNullOrEmpty(slug)) qs.Add("slug", slug);
                    if (!string.IsNullOrEmpty(search)) qs.Add("search", search);
                }
                Dictionary<string, string>? dic = null;
                if (qs is not null)
                {
                    dic = new Dictionary<string, string>();
                    foreach (var item in qs.AllKeys)
                        dic.Add(item!, qs[item]!);
                }
                token.ThrowIfCancellationRequested();
                // The list cache uses key 0. A miss leaves cached null, which becomes an empty
                // list, so the loop below simply skips.
                WooApiCache.TryGet(depId, WooCacheEntity.Category, 0, out List<ProductCategory>? cached);
                cached ??= new();
                // If any cached category's slug matches, the whole cached list is returned, not
                // just the matching entries. This method reads the list cache but never writes to
                // it.
                foreach (var item in cached)
                    if (item.slug == slug)
                    {
                        ret.value = cached;
                        return ret;
                    }
                ret.value = await instance.Category.GetAll(dic);
                FixProductCategory(ret.value);
                token.ThrowIfCancellationRequested();
                _ = ret.value ?? throw new NullReferenceException("ret.value");
            }
            catch (OperationCanceledException)//اگه توی استارت مهندس پنل رو لغو کرد و از سرور طرف قبل از  دسترسی به نت لغو شد مشخص میشه
            {
                throw;
            }
            catch (Exception ex)//cancel توی این یکی نمیاد چون از کال همه فایل ها ست شده
            {
                // Busy errors are stored without logging here. Both outcomes of this branch fall
                // through to return the partially filled result.
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    ret.AddReturnedValue(ex);
                }
                else
                {
                    ret.AddReturnedValue(WooUtility.HandleInvalidId(ex));
                    if (ex.Message.Contains("Can not find format for product:") && DateTime.Now.Year < 2022)
                        Log.Warning(ex, "error in wordpress category getall. dep: {@depId}, slug: {@slug}, search: {@search}", depId, slug, search);
                    else
                        Log.Error(ex, "error in wordpress category getall. dep: {@depId}, slug: {@slug}, search: {@search}", depId, slug, search);
                }
            }
            return ret;
        }
        #endregion
    }
}
