/*
 * Deletes a WooCommerce product attribute by id while holding the instance's semaphore, then drops
 * the attribute from the host dictionary and from the per-department cache. Cancellation
 * propagates to the caller. Busy-server and already-missing-attribute errors return early. Any
 * other failure becomes an error result. A summary is sent through SendLog from the finally block.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {

        public async Task<WooResult<ProductAttribute>> Attribute_Delete(WooInstance wooInstance, int id, bool force, Dictionary<string, string> dic, CancellationToken token, short tryCount = 2)
        {
            // A null instance gives -1, which is still used for the cache key and the logs.
            short depId = (short)(wooInstance?.DepId ?? -1);
            WooResult<ProductAttribute> wooResult = new WooResult<ProductAttribute>(wooInstance);
            try
            {
                try
                {
                    Dictionary<string, string> localDictionaryQueryString = dic?.CloneDictionary();
                    if (wooInstance?.connection?.IsDisposed ?? true)
                        throw new System.ObjectDisposedException("connection is disposed");

                    token.ThrowIfCancellationRequested();
                    // The guard has a 180000 ms (three minute) timeout and covers both the delete
                    // and the cache updates.
                    using (var ss = await wooInstance.SemaphoreSlime.GaurdAsync(true, "Attribute_Delete", 180000, token))
                    {
                        token.ThrowIfCancellationRequested();

                        var returned = await this.instance.Attribute.Delete(id, force, localDictionaryQueryString);
                        if (returned != null) UpdateProductAttributeDic(wooInstance.HostName, (int)returned.id.Value, null);
                        // Uses the requested id, so the cache entry is removed even when the API
                        // returns null.
                        WooApiCache.Remove(depId, WooCacheEntity.Attribute, id);
                        token.ThrowIfCancellationRequested();

                        wooResult.value = returned;
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exc)
                {
                    // A busy server records the exception on the existing result and returns
                    // without the error logging below.
                    if (await IsServerBusyAsync(exc, wooInstance, token))
                    {
                        wooResult.AddReturnedValue(exc);
                        Log.Warning(exc, "");
                        return wooResult;
                    }
                    Debug.WriteLine($"wordPress Attribute_Delete//depId:{wooInstance.DepId}");
                    // With tryCount above zero, an invalid-id or taxonomy message (matched
                    // case-insensitively) counts as already deleted and returns an empty
                    // attribute. With tryCount 0 these errors become failures.
                    if (tryCount > 0) if (exc.Message.ToLower().Contains("woocommerce_rest_invalid_id".ToLower()) || exc.Message.ToLower().Contains("woocommerce_rest_taxonomy_invalid".ToLower())) { return new WooResult<ProductAttribute>(wooInstance, new ProductAttribute()); }

                    // Replaces the result, so its value is null and it carries the exception.
                    wooResult = new WooResult<ProductAttribute>(wooInstance, null, exc);
                    await wooResult.LogExceptionAsync(wooInstance, depId, "Attribute_Delete", id);
                    Log.Error(exc, "error in wordpress attribute_delete. Dep: {@depId}", depId);
                }
            }
            finally
            {
                await SendLog($"👨\u200D🦯 #Attribute_delete_from_wordpress_depid:{depId}.\r\n siteName:{wooInstance?.HostName} \r\n Server:{wooInstance?.connection?.ContextGuid} \r\n Name:{wooResult?.value?.name}.\r\n \r\n.Error:{wooResult?.ErrorMessage}", wooResult.HasError);
            }
            return wooResult;
        }
    }
}
