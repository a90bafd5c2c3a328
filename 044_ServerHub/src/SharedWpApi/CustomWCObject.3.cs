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
        /// <summary>
        /// Adds one product attribute on the department's site under the instance lock. A
        /// server-busy error returns the error without retrying. Other errors retry up to tryCount
        /// more times, then dispose the connection.
        /// </summary>
        public async Task<WooResult<ProductAttribute>> Attribute_Add(WooInstance wooInstance, WooEntityType variation, ProductAttribute wooAttribute, Guid unitGuid, CancellationToken token, short tryCount = 2)
        {
            // -1 marks a missing instance, so the cache keys and log lines still get a department
            // id.
            short depId = (short)(wooInstance?.DepId ?? -1);
            string hostAddress = wooInstance?.HostName ?? "";
            WooResult<ProductAttribute> wooResult = new WooResult<ProductAttribute>(wooInstance);
            try
            {
                try
                {
                    // A missing or disposed connection returns an empty result with no error, so
                    // HasError stays false in the log.
                    if (wooInstance?.connection?.IsDisposed ?? true) { return wooResult; }
                    token.ThrowIfCancellationRequested();
                    if (string.IsNullOrEmpty(wooAttribute.name)) { wooResult.AddError("wooAttribute name is null or empty"); return wooResult; }
                    // The lock serializes calls against the same instance. The 180000 ms wait is
                    // three minutes.
                    using (var ss = await wooInstance.SemaphoreSlime.GaurdAsync(true, "Attribute_Add", 180000, token))
                    {
                        token.ThrowIfCancellationRequested();
                        // Name and slug are cleaned in place on the caller's object, so a retry
                        // sends the already cleaned values.
                        wooAttribute.name = Text.WordPressFixName(wooAttribute.name);
                        wooAttribute.slug = Text.WordPressFixSlugOrSku(wooAttribute.slug);
                        var returned = await this.instance.Attribute.Add(wooAttribute);
                        // The local dictionary is keyed by host name, and the attribute cache by
                        // department id.
                        if (returned != null) UpdateProductAttributeDic(wooInstance.HostName, (int)returned.id.Value, returned);
                        token.ThrowIfCancellationRequested();
                        Debug.WriteLine($"Success!! wordPress Attribute_Add//depId:{wooInstance.DepId}//{Json.ToStringJson(wooAttribute)}");
                        wooResult.value = returned;
                        if (wooResult.value != null && wooResult.value.id != null) WooApiCache.Set(depId, WooCacheEntity.Attribute, wooResult.value.id.Value, wooResult.value);
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exc)
                {
                    // A busy server returns the error at once rather than retrying, which would
                    // add load.
                    if (await IsServerBusyAsync(exc, wooInstance, token))
                    {
                        wooResult.AddReturnedValue(exc); Log.Warning(exc, "");
                        return wooResult;
                    }
                    // With the default tryCount of 2 there are at most three attempts. Each retry
                    // sends its own log from its own finally block.
                    if (tryCount > 0) return await Attribute_Add(wooInstance, variation, wooAttribute, unitGuid, token, (short)(tryCount - 1));
                    // Disposing the connection makes every later call on this instance return
                    // early.
                    wooInstance.connection.Dispose("Server Busy on AttributeAdd\r\n" + exc.Message);
                    return new WooResult<ProductAttribute>(wooInstance, null, exc);
                }
            }
            finally
            {
                // The finally block runs on every exit, including cancellation, so every attempt
                // is logged.
                await SendLog($"👨\u200D🦯 #hostAddress:{hostAddress}//Attribute_add_to_wordpress_depid:{depId}.\r\n siteName:{wooInstance?.HostName} \r\n Server:{wooInstance?.connection?.ContextGuid} \r\n Name:{wooResult?.value?.name}.\r\n \r\n.Error:{wooResult?.ErrorMessage}", wooResult.HasError);
            }
            return wooResult;
        }

        /// <summary>
        /// Deletes one attribute by id. Errors are logged and returned rather than thrown.
        /// Cancellation is the only exception that propagates.
        /// </summary>
        public async Task<WooResult<ProductAttribute>> Attribute_Delete(WooInstance wooInstance, int id, bool force, Dictionary<string, string> dic, CancellationToken token, short tryCount = 2)
        {
            short depId = (short)(wooInstance?.DepId ?? -1);
            WooResult<ProductAttribute> wooResult = new WooResult<ProductAttribute>(wooInstance);
            try
            {
                try
                {
                    // The query string is copied so the delete call works on its own dictionary
                    // rather than the caller's.
                    Dictionary<string, string> localDictionaryQueryString = dic?.CloneDictionary();
                    if (wooInstance?.connection?.IsDisposed ?? true)
                        throw new System.ObjectDisposedException("connection is disposed");

                    token.ThrowIfCancellationRequested();
                    using (var ss = await wooInstance.SemaphoreSlime.GaurdAsync(true, "Attribute_Delete", 180000, token))
                    {
                        token.ThrowIfCancellationRequested();

                        var returned = await this.instance.Attribute.Delete(id, force, localDictionaryQueryString);
                        if (returned != null) UpdateProductAttributeDic(wooInstance.HostName, (int)returned.id.Value, null);
                        // The cache entry is removed by the requested id even when the server
                        // returns null.
                        WooApiCache.Remove(depId, WooCacheEntity.Attribute, id);
                        token.ThrowIfCancellationRequested();

                        wooResult.value = returned;
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exc)
                {
                    if (await IsServerBusyAsync(exc, wooInstance, token))
                    {
                        wooResult.AddReturnedValue(exc);
                        Log.Warning(exc, "");
                        return wooResult;
                    }
                    Debug.WriteLine($"wordPress Attribute_Delete//depId:{wooInstance.DepId}");
                    // Only while tryCount is above zero, an invalid-id or invalid-taxonomy error
                    // counts as already deleted and returns an empty attribute with no error. The
                    // check ignores case.
                    if (tryCount > 0) if (exc.Message.ToLower().Contains("woocommerce_rest_invalid_id".ToLower()) || exc.Message.ToLower().Contains("woocommerce_rest_taxonomy_invalid".ToLower())) { return new WooResult<ProductAttribute>(wooInstance, new ProductAttribute()); }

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
