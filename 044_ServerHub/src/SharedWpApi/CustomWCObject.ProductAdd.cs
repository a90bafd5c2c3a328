/*
 * Creates a WooCommerce product for one store instance and returns it wrapped in a WooResult. It
 * first tags the product's metadata with a GUID, then waits up to 180000 ms for the instance's
 * semaphore, normalizes the name and slug, posts the product, and caches the result by department
 * id. Errors other than cancellation are stored in the result instead of being thrown. A busy
 * server returns early, and an image upload error retries the call without images.
 */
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
        public async Task<WooResult<Product>> Product_Add(StringBuilder sb, WooInstance wooInstance, Guid webPrdGuid, Product item,
            CancellationToken token = default, Dictionary<string, string> dic = null)
        {
            var sw = Stopwatch.StartNew();
            var semaphoreTime = Stopwatch.StartNew();
            // -1 stands in for the department when there is no instance; it is used in the cache
            // key and the error message.
            var depId = wooInstance?.DepId ?? -1;
            var ret = new WooResult<Product>(wooInstance);
            // This check sits outside the try block, so a missing sku reaches the caller as an
            // exception and no timing line is written.
            if (string.IsNullOrEmpty(item.sku)) throw new ArgumentException($"value:sku for sku is not valid!!\r\nrequested product for save is:\r\n{Json.ToStringJson(item, false)}");
            try
            {
                sb.AppendLine("Product_Add ....");
                item.meta_data = WooUtility.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.ProductMeta>(sb, item.meta_data, webPrdGuid);
                _productAddCounter.Inc();
                var clonedDic = dic?.CloneDictionary();
                // A null instance or connection is treated the same as a disposed one.
                if (wooInstance?.connection?.IsDisposed ?? true) throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();

                using var gaurdProductAdd = await PacketParser.Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true,
                    $"Product_Add_depId({wooInstance.DepId})_Guid({webPrdGuid})_Id({item.id})_Name({item.name})", 180000, token);
                // Stopping here makes semaphoreTime measure only the wait before the semaphore was
                // acquired.
                token.ThrowIfCancellationRequested(); semaphoreTime.Stop();
                item.name = PacketParser.Text.WordPressFixName(item.name);
                item.slug = PacketParser.Text.WordPressFixSlugOrSku(item.slug);
                ret.value = await instance.Product.Add(item, clonedDic);
                if (ret.value == null) throw new Exception($"Returned data is null!!");
                // A null or zero id counts as a failed create, even when a product was returned.
                if (ret.value.id.GetValueOrDefault() == 0) throw new Exception($"Returned data.id({ret.value.id.GetValueOrDefault()}) is not valid!!");
                ret.value = FixProduct(ret.value);
                token.ThrowIfCancellationRequested();
                sb.AppendLine($"💜⭐️productAdd Successfully Finishe.");
                if (ret.value == null) throw new NullReferenceException("ret.value");
                WooApiCache.Set(depId, WooCacheEntity.Product, ret.value.id.Value, ret.value);
            }

            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // If the server is busy, the error is only recorded and logged as a warning, with
                // no error-log entry.
                var isBusy = await IsServerBusyAsync(ex, wooInstance, token);
                if (isBusy)
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                if (ex.Message.Contains("woocommerce_product_image_upload_error") && item.images != null)
                {

                    item.images = null;
                    // The using guard was disposed when control left the try block, so the retry
                    // acquires the semaphore again. With images set to null, this branch cannot
                    // run a second time.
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
                // For example, total 500 ms with a 120 ms wait gives wpTime 380 ms. If the call
                // failed before the semaphore was acquired, semaphoreTime is still running here,
                // so wpTime is close to 0.
                sb.AppendLine($"⏱ #Product_add_totalTime :{sw.ElapsedMilliseconds}(ms). wpTime:{sw.ElapsedMilliseconds - semaphoreTime.ElapsedMilliseconds}(ms). SemaphoreTime:{semaphoreTime.ElapsedMilliseconds}(ms)");

            }
            return ret;
        }
    }
}
