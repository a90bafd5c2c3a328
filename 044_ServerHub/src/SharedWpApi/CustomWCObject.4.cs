using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedWpApi
{

    public partial class CustomWCObject
    {

        /// <summary>
        /// Serves from the per-department cache first, then reads one attribute under the instance
        /// guard. Cancellation is rethrown, and any other failure is returned inside the result
        /// rather than thrown.
        /// </summary>
        public async Task<WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute>> Attribute_Get(WooInstance wooInstance, int id, CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 0)
        {
            // Without an instance, -1 becomes the department key for the cache and for logging.
            short depId = wooInstance?.DepId ?? -1;
            WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute> res = new WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute>(wooInstance, null);
            try
            {
                var clonedDic = dic == null ? null : PacketParser.Utilities.CloneDictionary(dic);
                // A null instance or connection counts as disposed, so the catch below records it
                // like any other failure.
                if (wooInstance?.connection?.IsDisposed ?? true) throw new System.ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                if (WooApiCache.TryGet<WooCommerceNET.WooCommerce.v3.ProductAttribute>(depId, WooCacheEntity.Attribute, id, out var cached))
                {
                    res.value = cached;
                    return res;
                }
                // The guard wait is capped at 300000 ms, which is five minutes. The using releases
                // it when the method returns.
                using var semaSlim = await PacketParser.Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, descReadOnly: "Attribute_GetAll",
                    guardTimeOut: 300000, token);
                token.ThrowIfCancellationRequested();
                WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute> returnedValue = res;
                {
                    returnedValue.value = await this.instance.Attribute.Get(id);
                }
                token.ThrowIfCancellationRequested();
                // Only non-null results are cached, so an attribute that was not found is
                // requested again on the next call.
                if (res.value != null)
                    WooApiCache.Set(depId, WooCacheEntity.Attribute, id, res.value);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // A busy server gets its own path: the raw exception goes into the result, it is
                // logged only as a warning, and invalid-id handling is skipped.
                bool serverBusy = await IsServerBusyAsync(ex, wooInstance, token);
                if (serverBusy)
                {
                    res.AddReturnedValue(ex);
                    Serilog.Log.Warning(ex, "");
                    return res;
                }
                // Whether HandleInvalidId leaves the result in error decides whether this is
                // logged as an error or as a warning.
                res.AddReturnedValue(WooUtility.HandleInvalidId(ex));
                if (res.HasError)
                    Serilog.Log.Error(ex, "error in wordpress get_attribute. Dep: {@depId}", depId);
                else
                    Serilog.Log.Warning(ex, "error in wordpress get_attribute. Dep: {@depId}", depId);
            }
            return res;
        }

        /// <summary>
        /// Reads all attributes, optionally keeping only those whose name matches. Failures other
        /// than cancellation, timeout and a busy server are retried tryCount more times. For
        /// example, tryCount 2 allows up to three attempts.
        /// </summary>
        public async Task<WooResult<List<WooCommerceNET.WooCommerce.v3.ProductAttribute>>> Attribute_GetAll(WooInstance wooInstance, string name, CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 0)
        {
            short depId = wooInstance?.DepId ?? -1;
            int line = 0;
            WooResult<List<WooCommerceNET.WooCommerce.v3.ProductAttribute>> res = new WooResult<List<WooCommerceNET.WooCommerce.v3.ProductAttribute>>(wooInstance, null);
            try
            {
                var clonedDic = dic == null ? null : PacketParser.Utilities.CloneDictionary(dic);
                if (wooInstance?.connection?.IsDisposed ?? true)
                {
                    return new WooResult<List<WooCommerceNET.WooCommerce.v3.ProductAttribute>>(wooInstance, null, new System.Exception("wooInstance?.connection?isDisposed is true!"));
                }
                line = 1;
                if (wooInstance == null || (wooInstance?.connection?.IsDisposed ?? true))
                {
                    return new WooResult<List<WooCommerceNET.WooCommerce.v3.ProductAttribute>>(wooInstance, null, new System.ObjectDisposedException("wooInstance"));
                }
                line = 2;
                token.ThrowIfCancellationRequested();
                line = 3;
                var cached = GetFromCache(wooInstance, name: name);
                line = 4;
                if (cached != null)
                {
                    return cached;
                }
                line = 5;
                using (var semaSlim = await PacketParser.Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, descReadOnly: "Attribute_GetAll", guardTimeOut: 300000, token))
                {
                    token.ThrowIfCancellationRequested();
                    line = 6;
                    var data = await this.instance.Attribute.GetAll();
                    line = 7;
                    if (data != null && data.Any())
                        dic_attributes.AddOrUpdate(wooInstance.connection.HashId, data, (key, val) => data);

                    line = 8;
                    line = 9;
                    List<WooCommerceNET.WooCommerce.v3.ProductAttribute> catsToReturn = new List<WooCommerceNET.WooCommerce.v3.ProductAttribute>();
                    line = 10;
                    // The name match uses == and is exact and case-sensitive. An empty or null
                    // name returns the whole reply unchanged, which may be null.
                    if (!string.IsNullOrEmpty(name))
                    {
                        line = 11;
                        if (data != null && data.Any())
                            foreach (var item in data)
                                if (item.name == name)
                                    catsToReturn.Add(item);
                    }
                    else
                        catsToReturn = data;
                    line = 20;
                    token.ThrowIfCancellationRequested();
                    line = 21;
                    res.value = catsToReturn;
                }
                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException) { throw; }
            catch (TimeoutException) { throw; }
            catch (Exception ex)
            {
                bool serverBusy = await IsServerBusyAsync(ex, wooInstance, token);
                if (serverBusy)
                {
                    res.AddReturnedValue(ex);
                    Serilog.Log.Warning(ex, "");
                    return res;
                }

                if (tryCount > 0)
                {
                    // The retry repeats the whole call, including the disposed check and the cache
                    // lookup.
                    return await Attribute_GetAll(wooInstance, name, token, dic, --tryCount);
                }
                else
                {
                    // Once retries run out, the connection is disposed, so later calls on this
                    // instance stop at the disposed check.
                    wooInstance.connection.Dispose("Server Busy on Attribute_GetAll\r\n" + ex.Message);
                    return new WooResult<List<WooCommerceNET.WooCommerce.v3.ProductAttribute>>(wooInstance, null, ex);
                }
            }
            return res;
        }

        /// <summary>
        /// Normalises the attribute's name and slug, sends the update for the id in value, then
        /// refreshes the host dictionary and the cache. The passed-in wooAttribute is modified in
        /// place.
        /// </summary>
        public async Task<WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute>> Attribute_Update(WooInstance wooInstance, PacketParser.Entities.WooEntityType variation, int value, Guid unitGuid,
            WooCommerceNET.WooCommerce.v3.ProductAttribute wooAttribute, CancellationToken token)
        {
            short depId = wooInstance?.DepId ?? -1;
            WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute> res = new WooResult<WooCommerceNET.WooCommerce.v3.ProductAttribute>(wooInstance, null);
            int line = 0;
            try
            {
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new System.ObjectDisposedException("connection is disposed");
                line = 1;
                token.ThrowIfCancellationRequested();
                line = 2;
                line = 3;
                using (var semaSlim = await PacketParser.Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, descReadOnly: "Attribute_Update",
                    guardTimeOut: 180000, token))
                {
                    token.ThrowIfCancellationRequested();
                    line = 4;
                    // Name and slug are rewritten before sending, so the caller's object holds the
                    // normalised values afterwards.
                    wooAttribute.name = PacketParser.Text.WordPressFixName(wooAttribute.name);
                    line = 5;
                    wooAttribute.slug = PacketParser.Text.WordPressFixSlugOrSku(wooAttribute.slug);
                    line = 6;
                    token.ThrowIfCancellationRequested();
                    var returnedValue = await this.instance.Attribute.Update(value, wooAttribute);
                    token.ThrowIfCancellationRequested();
                    line = 7;
                    if (returnedValue != null)
                    {
                        // The dictionary is keyed by host name, unlike the cache, which is keyed
                        // by department.
                        UpdateProductAttributeDic(wooInstance.HostName, (int)returnedValue.id, returnedValue);
                    }
                    line = 10;
                    token.ThrowIfCancellationRequested();
                    line = 11;
                    res.value = returnedValue;
                    if (res.value != null)
                    {
                        // The cache key is the id the server returned, falling back to the
                        // requested value when that id is null.
                        WooApiCache.Set(depId, WooCacheEntity.Attribute, (uint)((int?)res.value.id ?? value), res.value);
                    }
                }
                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                bool serverBusy = await IsServerBusyAsync(ex, wooInstance, token);
                if (serverBusy)
                {
                    res.AddReturnedValue(ex);
                    Serilog.Log.Warning(ex, "");
                    return res;
                }
                res.AddReturnedValue(ex);
                // line holds the last step reached before the failure, which helps locate it in
                // the error log.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{line}\r\n" +
                    $"DepId:{wooInstance.DepId}\r\n " +
                    $"HumanMessage:" + ConvertToHumanMessage(ex.Message));
            }
            return res;
        }
    }
}
