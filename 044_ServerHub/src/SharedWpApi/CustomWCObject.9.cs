using Newtonsoft.Json;
using Nito.AsyncEx;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Prometheus;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {
        /// <summary>
        /// Returns a cached order when present; otherwise fetches it and caches it per department.
        /// A missing connection is treated the same as a disposed one.
        /// </summary>
        public async Task<WooResult<Order>> Order_GetAsync(WooInstance wooInstance, int id, CancellationToken token, Dictionary<string, string> dic = null)
        {
            var depId = wooInstance?.DepId ?? -1;
            var hostName = wooInstance?.HostName ?? "";
            // line records how far execution got, so the error log shows which step failed.
            var line = 0;
            var ret = new WooResult<Order>(wooInstance);
            try
            {
                if (wooInstance?.connection?.IsDisposed ?? true) throw new ObjectDisposedException("connection is disposed");
                line = 1;
                token.ThrowIfCancellationRequested();
                line = 2;
                // A cache hit returns without any server call, so a cached order can be older than
                // the server's copy.
                if (WooApiCache.TryGet(depId, WooCacheEntity.Order, id, out Order orderResult))
                {
                    ret.value = orderResult;
                    return ret;
                }
                line = 5;
                token.ThrowIfCancellationRequested();
                ret.value = await instance.Order.Get(id, dic?.CloneDictionary());
                if (ret.value == null) throw new NullReferenceException("ret.value");
                WooApiCache.Set(depId, WooCacheEntity.Order, id, ret.value);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // When the server is busy, the exception is stored in the result and logged as a
                // warning; cancellation is always rethrown instead.
                var isBusy = await IsServerBusyAsync(ex, wooInstance, token);
                if (isBusy)
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                // Invalid-id failures are handed to WooUtility.HandleInvalidId; the log is Error
                // only if that leaves the result in error, otherwise Warning.
                ret.AddReturnedValue(WooUtility.HandleInvalidId(ex));
                if (ret.HasError) Log.Error(ex, "error in wordpress order_getasync. Hostname: {@hostName}, line: {@line}, id: {@id}, Dep: {@depId}"
                   , hostName, line, id, depId);
                else Log.Warning(ex, "error in wordpress order_getasync. Hostname: {@hostName}, line: {@line}, id: {@id}, Dep: {@depId}"
                   , hostName, line, id, depId);
            }
            return ret;
        }
        public async Task<WooResult<Order>> Order_Update(WooInstance wooInstance, long id, Guid guid, Order item, CancellationToken token = default, Dictionary<string, string> dic = null)
        {
            var depId = wooInstance?.DepId ?? -1;
            var ret = new WooResult<Order>(wooInstance);
            var sb = new StringBuilder();
            try
            {
                sb.AppendLine("updating orde...");
                // The guid meta entry is added before the connection check, so item is changed
                // even when the call later fails.
                item.meta_data = WooUtility.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.OrderMeta>(sb, item.meta_data, guid);
                if (wooInstance?.connection?.IsDisposed ?? true) throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                // Placeholder address used only when a billing block exists but has no email, so
                // the update is not sent with an empty email.
                token.ThrowIfCancellationRequested();
                if (string.IsNullOrEmpty(item?.billing?.email) && item?.billing != null)
                    item.billing.email = $"fakeEmail_{new Random().Next()}@gmail.com";
                ret.value = await instance.Order.Update((int)id, item, dic?.CloneDictionary());
                token.ThrowIfCancellationRequested();
                if (ret.value == null) throw new Exception($"Returned data is null!!");
                // A returned order with a missing or zero id is treated as a failure, so it is
                // never cached.
                if (ret.value.id.GetValueOrDefault() == 0) throw new Exception($"Returned data.id({ret.value.id.GetValueOrDefault()}) is not valid!!");
                WooApiCache.Set(depId, WooCacheEntity.Order, id, ret.value);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                var isBusy = await IsServerBusyAsync(ex, wooInstance, token);
                if (isBusy)
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                ret.AddError(ex.Message);
                Log.Error(ex, $"error in wordpress Order_update. Dep: {{@depId}}, id: {{@id}}, data: {{@data}} " + Json.ToStringJson(item), depId, id);
            }
            return ret;
        }
        public async Task<WooResult<Product>> Product_Add(StringBuilder sb, WooInstance wooInstance, Guid webPrdGuid, Product item,
            CancellationToken token = default, Dictionary<string, string> dic = null)
        {
            var sw = Stopwatch.StartNew();
            var semaphoreTime = Stopwatch.StartNew();
            var depId = wooInstance?.DepId ?? -1;
            var ret = new WooResult<Product>(wooInstance);
            // The SKU check runs before the try block, so a missing SKU is thrown to the caller
            // instead of being returned as an error result.
            if (string.IsNullOrEmpty(item.sku)) throw new ArgumentException($"value:sku for sku is not valid!!\r\nrequested product for save is:\r\n{Json.ToStringJson(item, false)}");
            try
            {
                sb.AppendLine("Product_Add ....");
                item.meta_data = WooUtility.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.ProductMeta>(sb, item.meta_data, webPrdGuid);
                _productAddCounter.Inc();
                // The query dictionary is cloned before the call so the caller's dictionary is
                // left unchanged; the recursive retry passes the original dic and clones it again.
                var clonedDic = dic?.CloneDictionary();
                if (wooInstance?.connection?.IsDisposed ?? true) throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();

                // Only one product add runs at a time per store, sharing the instance's semaphore;
                // the wait is bounded at 180000 ms (three minutes) and the label identifies the
                // waiting call in logs.
                using var gaurdProductAdd = await PacketParser.Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true,
                    $"Product_Add_depId({wooInstance.DepId})_Guid({webPrdGuid})_Id({item.id})_Name({item.name})", 180000, token);
                // The semaphore stopwatch stops once the lock is held, so wpTime in the finally
                // block is total time minus waiting time. For example, 5000 ms total with 3000 ms
                // waiting gives wpTime 2000 ms.
                token.ThrowIfCancellationRequested(); semaphoreTime.Stop();
                item.name = PacketParser.Text.WordPressFixName(item.name);
                item.slug = PacketParser.Text.WordPressFixSlugOrSku(item.slug);
                ret.value = await instance.Product.Add(item, clonedDic);
                if (ret.value == null) throw new Exception($"Returned data is null!!");
                if (ret.value.id.GetValueOrDefault() == 0) throw new Exception($"Returned data.id({ret.value.id.GetValueOrDefault()}) is not valid!!");
                // FixProduct runs before caching, so the cache holds the adjusted product.
                ret.value = FixProduct(ret.value);
                token.ThrowIfCancellationRequested();
                sb.AppendLine($"💜⭐️productAdd Successfully Finishe.");
                if (ret.value == null) throw new NullReferenceException("ret.value");
                WooApiCache.Set(depId, WooCacheEntity.Product, ret.value.id.Value, ret.value);
            }

            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                var isBusy = await IsServerBusyAsync(ex, wooInstance, token);
                if (isBusy)
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                // A product rejected for an image upload error is retried once without images;
                // clearing images first means the recursive call cannot take this branch again, so
                // recursion stops after one retry.
                if (ex.Message.Contains("woocommerce_product_image_upload_error") && item.images != null)
                {

                    item.images = null;
                    // The retry acquires the store semaphore again; by this point the using scope
                    // above has ended, so the lock held by the failed attempt is no longer held.
                    return await Product_Add(sb, wooInstance, webPrdGuid, item, token, dic);
                }

                var msg = $"#depId_{depId}\r\n"
                    + $"#SKU_{item?.sku}"
                    + $" \r\n#Name_{item?.name}"
                    + $"\r\n{$"#Id_{item?.id}"}\r\n"
                    + $"#prd_{Json.ToStringJson(item)}";
                ret.AddReturnedValue(ex);
                sb.AppendLine($"❌ExceptionOnProductAdd:{ex.Message}" + "\r\n#msg: " + msg);
                WebErrorLog.ErrorLogInstance.StartLog(ex, msg);
            }
            finally
            {
                // Runs on every path, including busy-server returns and the retry, so each attempt
                // appends its own timing line.
                sb.AppendLine($"⏱ #Product_add_totalTime :{sw.ElapsedMilliseconds}(ms). wpTime:{sw.ElapsedMilliseconds - semaphoreTime.ElapsedMilliseconds}(ms). SemaphoreTime:{semaphoreTime.ElapsedMilliseconds}(ms)");

            }
            return ret;
        }
    }
}
