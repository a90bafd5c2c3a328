/*
 * Fetches one WooCommerce product attribute by id for a store instance. It returns the attribute
 * from a per-department cache when present; otherwise it calls the API while holding the
 * instance's semaphore and caches any non-null result. Cancellation is rethrown, and other
 * failures are recorded on the returned result instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedWpApi
{

    public partial class CustomWCObject
    {

        public async Task<WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute>> Attribute_Get(WooInstance wooInstance, int id, CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 0)
        {
            // A null instance maps to department -1, which is used for cache keys and logging.
            short depId = wooInstance?.DepId ?? -1;
            WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute> res = new WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute>(wooInstance, null);
            try
            {
                var clonedDic = dic == null ? null : PacketParser.Utilities.CloneDictionary(dic);
                // A missing instance or connection is treated as disposed, so the call fails
                // before touching the cache.
                if (wooInstance?.connection?.IsDisposed ?? true) throw new System.ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                if (WooApiCache.TryGet<WooCommerceNET.WooCommerce.v3.ProductAttribute>(depId, WooCacheEntity.Attribute, id, out var cached))
                {
                    res.value = cached;
                    return res;
                }
                // Passes a 300000 ms timeout for the instance semaphore; the using declaration
                // releases it when the method exits.
                using var semaSlim = await PacketParser.Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, functionName: "Attribute_GetAll",
                    timeOut: 300000, token: token);
                token.ThrowIfCancellationRequested();
                WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute> returnedValue = res;
                {
                    // returnedValue is the same object as res, so this assignment fills the
                    // res.value that is checked below.
                    returnedValue.value = await this.instance.Attribute.Get(id);
                }
                token.ThrowIfCancellationRequested();
                // Null results are not cached, so a later call retries the API.
                if (res.value != null)
                    WooApiCache.Set(depId, WooCacheEntity.Attribute, id, res.value);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // When the server is judged busy, the raw exception is attached and only a warning
                // is logged, skipping invalid-id handling.
                bool serverBusy = await IsServerBusyAsync(ex, wooInstance, token);
                if (serverBusy)
                {
                    res.AddReturnedValue(ex);
                    Serilog.Log.Warning(ex, "");
                    return res;
                }
                res.AddReturnedValue(WooUtility.HandleInvalidId(ex));
                // HasError, set after HandleInvalidId converts the exception, decides whether this
                // is logged as an error or a warning.
                if (res.HasError)
                    Serilog.Log.Error(ex, "error in wordpress get_attribute. Dep: {@depId}", depId);
                else
                    Serilog.Log.Warning(ex, "error in wordpress get_attribute. Dep: {@depId}", depId);
            }
            return res;
        }
    }
}
