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
        public async Task<WooResult<ProductCategory>> Category_Add(StringBuilder sb, WooInstance wooInstance, ProductCategory cat, Guid categoryGuid, long crcFields, long crcImage, CancellationToken token)
        {
            // -1 marks a missing instance and is used as the branch key in cache calls and logs.
            short depId = wooInstance?.DepId ?? -1;
            WooResult<ProductCategory> ret = new(wooInstance);
            sb.AppendLine($"Category_Add...");
            try
            {
                // A null instance, a null connection or a disposed connection all stop the call
                // before any lock or request, and the resulting exception is handled by the
                // general catch below.
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                // Every add on the same site is serialised through the per-site semaphore, waiting
                // up to 300 seconds, so two parallel adds cannot create duplicate categories; the
                // handle is released when the method exits, including on the retry path.
                using var rs = await Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, "Category_Add", 300_000, token);
                token.ThrowIfCancellationRequested();
                ProductCategory? addedObj;
                var task = instance.Category.Add(cat, null);
                addedObj = await task;
                // A null reply or one without an id is returned as an error rather than thrown, so
                // it is neither logged nor retried.
                if (addedObj is null || !addedObj.id.HasValue)
                {
                    ret.AddError($"add category returned null value!!!//DepId:{depId}");
                    return ret;
                }
                token.ThrowIfCancellationRequested();
                ret.value = addedObj;
                FixProductCategory(ret.value);
                _ = ret.value ?? throw new NullReferenceException("ret.value");
                // The cache entry is keyed by the id the server assigned, which is why a reply
                // without an id is treated as a failure above.
                WooApiCache.Set(depId, WooCacheEntity.Category, ret.value.id!.Value, ret.value);
            }
            catch (OperationCanceledException ex)//manuall cancel, unlimited timeout or servershutdown
            {
                // Unlike the other category calls, add turns cancellation into a returned result
                // instead of rethrowing it.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                sb.AppendLine($"❌❌Category_AddException:{ex.Message}");
                // When the site is reported as overloaded the failure is returned with only a
                // warning, skipping the error log and the image retry.
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                if (DateTime.Now.Year > 2022)
                    Log.Error(ex, $"error in wordpress category_add.\r\n" +
                        $"Cat name: {cat.name}\r\n" +
                        $"cat slug: {cat.slug}\r\n" +
                        $"#dep_{depId}\r\n" +
                        $"sb:{sb}");
                else
                    Log.Warning(ex, "error in wordpress category_add. Cat name: {@category_name}, cat slug: {@category_slug}, dep: {@depid}", cat.name, cat.slug, depId);
                // An image the shop rejects as invalid, reported in English or Persian, is dropped
                // and the add is retried once without it; since image is then null this branch
                // cannot fire again, so the recursion stops after one extra call.
                if (cat.image is not null && (ex.Message.Contains("woocommerce_rest_invalid_image") || ex.Message.Contains("تصویر نامعتبر است")))
                {
                    cat.image = null;
                    return await Category_Add(sb, wooInstance, cat, categoryGuid, crcFields, crcImage, token);
                }
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<WooResult<ProductCategory>> Category_Delete(WooInstance? wooInstance, int id, bool force, CancellationToken token)
        {
            short depId = wooInstance?.DepId ?? -1;
            WooResult<ProductCategory> ret = new(wooInstance);
            try
            {
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                // Deletes share the same per-site lock as adds but wait at most 180 seconds.
                using var rs = await Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, "Category_Delete", 180_000, token);
                token.ThrowIfCancellationRequested();
                ret.value = await instance.Category.Delete(id, force);
                token.ThrowIfCancellationRequested();
                // The cache entry is removed before the null check on the reply, so a delete that
                // reports nothing still evicts the cached category.
                WooApiCache.Remove(depId, WooCacheEntity.Category, id);
                _ = ret.value ?? throw new NullReferenceException("ret.value");
            }
            catch (OperationCanceledException)//اگه توی استارت مهندس پنل رو لغو کرد و از سرور طرف قبل از  دسترسی به نت لغو شد مشخص میشه
            {
                throw;
            }
            catch (Exception ex)//cancel توی این یکی نمیاد چون از کال همه فایل ها ست شده
            {
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                // The error is passed through HandleInvalidId first; if that leaves no error on
                // the result, the failure is logged as a warning instead of an error.
                ret.AddReturnedValue(WooUtility.HandleInvalidId(ex));
                if (ret.HasError)
                    Log.Error(ex, "error in category delete. Dep: {@depId}, category name: {@category_name}, id: {@id}, hostname: {@host_name}", depId, ret?.value?.name, id, wooInstance?.HostName);
                else
                    Log.Warning(ex, "error in category delete. Dep: {@depId}, category name: {@category_name}, id: {@id}, hostname: {@host_name}", depId, ret?.value?.name, id, wooInstance?.HostName);
            }
            return ret;
        }

        public async Task<WooResult<ProductCategory>> Category_Get(StringBuilder sb, WooInstance? wooInstance, int id, string caller, CancellationToken token)
        {
            short depId = wooInstance?.DepId ?? -1;
            WooResult<ProductCategory> ret = new(wooInstance);
            try
            {
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                // A cache hit returns without a network call and without taking the site lock.
                if (WooApiCache.TryGet<ProductCategory>(depId, WooCacheEntity.Category, id, out var cached))
                {
                    ret.value = cached;
                    return ret;
                }
                ret.value = await instance.Category.Get(id);
                FixProductCategory(ret.value);
                token.ThrowIfCancellationRequested();
                // Caching happens only after a non-null reply; a null reply becomes an exception
                // that goes through the busy check and error logging.
                _ = ret.value ?? throw new NullReferenceException("ret.value");
                WooApiCache.Set(depId, WooCacheEntity.Category, id, ret.value);
            }
            catch (OperationCanceledException)//اگه توی استارت مهندس پنل رو لغو کرد و از سرور طرف قبل از  دسترسی به نت لغو شد مشخص میشه
            {
                throw;
            }
            catch (Exception ex)//cancel توی این یکی نمیاد چون از کال همه فایل ها ست شده
            {
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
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
                if (!string.IsNullOrEmpty(slug) || !string.IsNullOrEmpty(search))
                {
                    qs = new NameValueCollection();
                    // Only the search term is sent as a filter; a non-empty slug alone produces an
                    // empty query, which still counts as a non-null filter set.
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
                // The cache is used only if some cached category has exactly the requested slug;
                // then the whole cached list is returned, not just the matching entries. An empty
                // or missing cache always falls through to the server.
                WooApiCache.TryGet(depId, WooCacheEntity.Category, out List<ProductCategory>? cached);
                cached ??= new();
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
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    // A busy site here is returned without logging, unlike add, delete and get,
                    // which log a warning.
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
