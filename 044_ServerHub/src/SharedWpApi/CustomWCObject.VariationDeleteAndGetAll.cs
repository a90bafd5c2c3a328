/*
 * Deletes one product variation and fetches all variations of a parent product through the shared
 * WooCommerce client, with each call serialized by the instance's semaphore. Both methods stop at
 * once if the instance or its connection is missing or disposed, and they rethrow cancellation. On
 * other errors they either stop on a server-busy answer or call themselves again with a lower
 * tryCount. Once retries run out, the exception is stored in the returned WooResult and logged
 * instead of thrown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PacketParser;
using PacketParser.BusinessLayer;
using Server.Core.Connection;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {
        public async Task<WooResult<string>> Product_Variations_Delete(WooInstance wooInstance, int Id, int prdId,
            CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 5)
        {
            var returnValue = new WooResult<string>(wooInstance);
            short depId = wooInstance?.DepId ?? -1;
            try
            {
                var cloneDic = dic == null ? null : Utilities.CloneDictionary(dic);
                // A null instance or connection also makes this comparison true, so those cases
                // throw as well. That exception reaches the general catch below and is retried
                // like any other.
                if (wooInstance?.connection?.IsDisposed != false)
                    throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                using (var semaphoreUtil = await Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, nameof(Product_Variations_Delete),
                    180000, token))
                {
                    token.ThrowIfCancellationRequested();
                    var res = await instance.Product.Variations.Delete(Id, prdId, true);
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // A busy server ends this attempt with the exception attached, and no retry
                // follows.
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    returnValue.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return returnValue;
                }

                Debug.WriteLine($"wordPress Product_Variation_delete//depId:{wooInstance.DepId}//Id:{Id}//PrdId:{prdId}");
                // An invalid-variation-id error from the API is not retried; a result holding a
                // single space is returned instead.
                if (ex.Message.Contains("woocommerce_rest_product_variation_invalid_id"))
                {
                    return new WooResult<string>(wooInstance, " ");
                }
                // Each retry passes the decremented count, so the default of 5 allows six
                // attempts: 5, 4, 3, 2, 1, 0. Only the attempt with 0 builds the error result.
                if (tryCount > 0)
                    return await Product_Variations_Delete(wooInstance, Id, prdId, token, dic, --tryCount);
                returnValue = new WooResult<string>(wooInstance, ex.Message, ex);
                await returnValue.LogExceptionAsync(wooInstance, depId, nameof(Product_Variations_Delete), Id, prdId, dic);
                Log.Error(ex, "error in wordpress product_variations_delete. Dep:{@depId}", depId);
            }
            finally
            {
                // This runs at every recursion level and reports that level's own returnValue,
                // passing its HasError flag along with the text.
                await SendLog(
                    $"🍔 #Product_Variation_Delete_depid:{depId}.\r\n siteName:{wooInstance?.HostName} \r\n Server:{wooInstance?.connection?.ContextGuid} \r\n Name:{returnValue?.value}.\r\n.Error:{returnValue?.ErrorMessage}",
                    returnValue.HasError);
            }

            return returnValue;
        }

        public async Task<WooResult<List<Variation>>> Product_Variations_GetAll(WooInstance wooInstance, int parentId, CancellationToken token,
            Dictionary<string, string> dic = null, short tryCount = 5)

        {
            var returnValue = new WooResult<List<Variation>>(wooInstance);
            short depId = wooInstance?.DepId ?? -1;
            try
            {
                var cloneDic = dic == null ? null : Utilities.CloneDictionary(dic);
                if (wooInstance?.connection?.IsDisposed != false)
                    throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                using (var semaphoreUtil = await Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, nameof(Product_Variations_GetAll), 900000, token))
                {
                    token.ThrowIfCancellationRequested();

                    // The cloned query dictionary goes to the request, while retries and error
                    // logging receive the caller's original.
                    returnValue.value = await instance.Product.Variations.GetAll(parentId, cloneDic);

                    // A cancellation that arrives during the request still throws here, and the
                    // fetched list is discarded.
                    token.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    returnValue.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return returnValue;
                }
                Debug.WriteLine($"wordPress Product_Variation_GetAll//depId:{depId}");
                // This uses the same recursive retry as the delete, so the default tryCount of 5
                // gives up to six attempts.
                if (tryCount > 0)
                    return await Product_Variations_GetAll(wooInstance, parentId, token, dic, --tryCount);
                returnValue.AddReturnedValue(ex);
                await returnValue.LogExceptionAsync(wooInstance, depId, nameof(Product_Variations_GetAll), parentId, dic);
                // Error logging is skipped only when the connection reports being disposed. A
                // missing instance or connection still counts as not disposed here.
                if (wooInstance?.connection?.IsDisposed != true)
                    Log.Error(ex, "error in wordpress product_variations_getall. Dep: {@depId}", depId);
            }
            // After a successful call this holds the fetched list. After retries run out it
            // carries the exception instead.
            return returnValue;
        }
    }
}
