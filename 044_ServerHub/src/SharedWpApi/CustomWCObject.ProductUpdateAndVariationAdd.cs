/*
 * Two WooCommerce write operations that share one pattern: they check the WooInstance, clone the
 * optional query dictionary, call the API while holding the instance's guard, and handle failures
 * in a catch. A failure the server reports as busy is returned as a result and not thrown.
 * Product_Update fills the GUID metadata, normalizes the name and slug, and caches the fixed
 * response by department and id. If the server rejects an image upload, it retries once without
 * images; other errors are logged and rethrown. Product_Variations_Add retries through recursion
 * until tryCount runs out, then returns a result that carries the error.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Exceptions;
using Prometheus;
using Serilog;
using Serilog.Context;
using Serilog.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    using LogNs = Serilog.Log;
    using Product = WooCommerceNET.WooCommerce.v3.Product;
    using Variation = WooCommerceNET.WooCommerce.v3.Variation;

    public partial class CustomWCObject
    {
        public async Task<WooResult<Product>> Product_Update(StringBuilder sb, WooInstance wooInstance, int id, 
            Guid webPrdGuid, Product item, string callerName, CancellationToken token, System.Collections.Generic.Dictionary<string, string> dic = default)
        {
            // These checks run before the try block, so a bad argument throws straight to the
            // caller with no logging and no timing line.
            if (id <= 0) throw new ArgumentException("id for wpProducts is not valid!");

            if (item == null) throw new NullReferenceException("wpProduct is null!");
            if (string.IsNullOrEmpty(item.name)) throw new ArgumentException("name of wpProduct is null or empty!");

            // Step marker that is updated as the method advances; the error and warning logs print
            // it as #Line_ to show how far the method got.
            int line = 0;
            if (string.IsNullOrEmpty(item.sku)) throw new ArgumentException($"value {item.sku} for sku is wrong!");
            if (string.IsNullOrEmpty(item.status) || item.status == "trash") throw new ArgumentException("Value Status IS Null Or trash This Value Wrong!");

            WooResult<Product> ret = new WooResult<Product>(wooInstance);
            // Both watches start together, but sw1 stops once the guard is acquired. If the total
            // is 1200 ms and sw1 is 200 ms, the timing line reports wpTime 1000 and SemaphoreTime
            // 200.
            var sw2 = Stopwatch.StartNew();
            var sw1 = Stopwatch.StartNew();
            short depId = wooInstance?.DepId ?? -1;
            try
            {
                sb.AppendLine("Product_Update start...");
                item.meta_data = WooUtility.FilleGuidMetaData(sb, item.meta_data, webPrdGuid);

                #region Target For CounterMetrixs
                _productUpdateCounter.Inc();
                #endregion Target For CounterMetrixs

                // The API gets a copy of the dictionary. The image retry below passes the caller's
                // original dic, which is cloned again.
                var dic1 = dic == null ? null : PacketParser.Utilities.CloneDictionary(dic);

                line = 5000;
                // A null instance, a null connection or a disposed connection gives an error
                // result instead of an exception.
                if (wooInstance?.connection?.IsDisposed ?? true)  {
                    line = 1000;
                    ret.AddError($"wooInstance?.connection?.IsDisposed ?? true");
                    return ret;
                }

                line = 1001;
                if(wooInstance.DepId == 0 && wooInstance.connection.IsDisposed)
                {
                    ret.AddError($"depId is 0 or connection is disposed!");
                    return ret;
                }

                // A zero DepId on a live connection throws inside the try, so the catch below logs
                // it and rethrows it unless the server is busy.
                if (wooInstance.DepId == 0 && !wooInstance.connection.IsDisposed)
                    throw new Exception($"Depid in connection is zero.is connection Disposed?:{wooInstance.connection.IsDisposed}");

                line = 1;
                token.ThrowIfCancellationRequested();

                line = 5;
                item.name = Text.WordPressFixName(item.name);
                item.slug = Text.WordPressFixSlugOrSku(item.slug);

                line = 6000;
                // The guard handle is disposed at the end of the using block, which releases it
                // even when the call throws.
                using (var sm = await wooInstance.SemaphoreSlime.GaurdAsync(true, "Product_Update", 180000, token))
                {
                    token.ThrowIfCancellationRequested();
                    sw1.Stop();

                    line = 60010;
                    ret.value = await instance.Product.Update(id, item, dic1);
                    // A null response, or a response without a usable id, returns early with an
                    // error. Nothing is cached in either case.
                    if (ret.value == null)
                    {
                        ret.AddError("update product returned null!!");
                        return ret;
                    }
                    if (ret.value.id == null || ret.value.id == 0)
                    {
                        ret.AddError("update product returned product with invalid Id!");
                        return ret;
                    }

                    ret.value = FixProduct(ret.value);

                    line = 6004;
                    token.ThrowIfCancellationRequested();
                    line = 12;
                    Debug.WriteLine($"wordPress Product_Update//depId:{wooInstance.DepId}//{PacketParser.Json.ToStringJson(item, false)}");

                    line = 13;
                    // Turns any error recorded on ret into an exception, which the catch below
                    // then handles.
                    ret.throwExceptionIfError();

                    sb.AppendLine($"💚Success");
                    if(ret.value == null) throw new NullReferenceException("ret.value");
                    // The cache key is the department, the Product kind and the returned id. The
                    // requested id is used only when the returned id is null.
                    WooApiCache.Set(depId, WooCacheEntity.Product, (uint)((int?)ret.value.id ?? id), ret.value);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown as it is, so it skips the busy check and the logging.
                throw;
            }
            catch (Exception ex)
            {
                // When the server is busy, the exception is attached to the result and returned
                // instead of thrown.
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    ret.AddReturnedValue(ex);
                    LogNs.Warning(ex, "");
                    return ret;
                }
                else if (ex.Message.Contains("woocommerce_product_image_upload_error") && item.images != null)
                {
                    Serilog.Log.Warning(ex, $"2/ #depId_{depId}\r\n" +
                        $"#Id_{id}\r\n" +
                        $"Data:{PacketParser.Json.ToStringJson(item, true)}\r\n" +
                        $"⚠️⚠️this ia warning message⚠️⚠️\r\n" +
                        $"#Line_{line}\r\n" +
                        $"sb:{sb}");

                    item.images = null;
                    var ret2 = await Product_Update(sb, wooInstance, id, webPrdGuid, item, callerName, token, dic);
                    return ret2;
                }
                else
                {
                    // Any other failure is recorded, described in sb, logged as an error with the
                    // step marker and rethrown, so ret is never returned here.
                    ret.AddReturnedValue(ex);

                    sb.AppendLine($"❌ExceptionOnProduct_Update:{ex.Message}");
                    sb.AppendLine($"sku:{item.sku}");
                    sb.AppendLine($"name:{item.name}");
                    sb.AppendLine($"prdGuid:{webPrdGuid}");
                    Serilog.Log.Error(ex, $"2/ #depId_{depId}\r\n" +
                        $"#Id_{id}\r\n" +
                        $"Data:{PacketParser.Json.ToStringJson(item, true)}\r\n" +
                                    $"#Line_{line}\r\n" +
                                    $"sb:{sb}");
                    throw;
                }
            }
            finally
            {
                // Runs on return and on rethrow. If the method fails before the guard is acquired,
                // sw1 is still running and wpTime comes out near zero.
                sb.AppendLine($"⏱ #Product_Update_totalTime :{sw2.ElapsedMilliseconds}(ms). wpTime:{sw2.ElapsedMilliseconds - sw1.ElapsedMilliseconds}(ms). SemaphoreTime:{sw1.ElapsedMilliseconds}(ms)");
            }

            return ret;
        }

        public async Task<WooResult<Variation>> Product_Variations_Add(WooInstance wooInstance, Variation item, int prdId, CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 2)
        {
            WooResult<Variation> ret = new WooResult<Variation>(wooInstance);
            short depId = wooInstance?.DepId ?? -1;

            try
            {
                var dic1 = dic == null ? null : PacketParser.Utilities.CloneDictionary(dic);

                // This exception is caught by the general handler below, so a disposed connection
                // goes through the same busy check and retries as any other failure.
                if (wooInstance?.connection?.IsDisposed ?? true) throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();

                using (var sm = await wooInstance.SemaphoreSlime.GaurdAsync(true, "Product_Variations_Add", 180000, token))
                {
                    token.ThrowIfCancellationRequested();

                    Variation result = await instance.Product.Variations.Add(item, prdId, dic1);

                    token.ThrowIfCancellationRequested();

                    ret.value = result;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    ret.AddReturnedValue(ex);
                    LogNs.Warning(ex, "");
                    return ret;
                }
                Debug.WriteLine($"wordPress Product_Variation_Add//depId:{depId}//{Json.ToStringJson(item, false)}");
                // The count is decremented before each recursive call. A starting tryCount of 2
                // allows three attempts in all: 2, then 1, then 0, and the attempt at 0 stops
                // retrying.
                if (tryCount > 0)
                {
                    return await Product_Variations_Add(wooInstance, item, prdId, token, dic, --tryCount);
                }
                else
                {
                    // After the last attempt, a fresh result that carries the exception replaces
                    // ret. It is logged twice and returned, not thrown.
                    ret = new WooResult<Variation>(wooInstance, exception: ex);
                    await ret.LogExceptionAsync(wooInstance, depId, "Product_Variations_Add", item, prdId, dic);
                    LogNs.Error(ex, "error in wordpress product_variations_add. Dep: {@depId}, Item: {@item}", depId, Json.ToStringJson(item, false));
                    return ret;
                }
            }
            finally
            {
                // This runs at every recursion level, and each level reports its own ret, not the
                // result a nested retry returned. HasError decides how the message is sent.
                await SendLog($"🍔 #Product_Variation_add_to_wordpress_depid:{depId}.\r\n siteName:{wooInstance?.HostName} \r\n Server:{wooInstance?.connection?.ContextGuid} \r\n Name:{ret?.value?.attributes?.Select(s => s.name)?.FirstOrDefault()}.\r\n sku:{ret?.value?.sku} \r\n.Error:{ret?.ErrorMessage}", ret.HasError);
            }

            return ret;
        }
    }
}
