/*
 * Updates one product variation on a WooCommerce shop through the shared API client and wraps the
 * outcome in a WooResult. Cancellation and KeyNotFoundException are rethrown to the caller. Any
 * other error is first checked for a busy server, which returns the exception with only a warning.
 * Otherwise the error is logged in detail when tryCount is zero or less, and returned without
 * logging when it is positive. Every exit from the try, rethrows included, sends a summary line
 * through SendLog.
 */
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Models;
using Prometheus;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.XPath;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;
using CategoryScheme = WooCommerceNET.WooCommerce.v2.CategoryScheme;
using Order = WooCommerceNET.WooCommerce.v3.Order;
using PaymentMethod = WooCommerceNET.WooCommerce.v2.PaymentMethod;
using Tag = WooCommerceNET.WooCommerce.v2.Tag;
using Variation = WooCommerceNET.WooCommerce.v3.Variation;
using WooCommerceNET.WooCommerce.v2;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {
        public async Task<WooResult<Variation>> Product_Variations_UpdateAsync(int id, Variation item, int parentId, CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 0)
        {
            WooResult<Variation> retResult = new WooResult<Variation>(wooInstance);


            // -1 marks a missing wooInstance and is used only in log text.
            short depId = wooInstance?.DepId ?? -1;

            Exception lastException = null;

            try
            {
                try
                {
                    // The update gets a copy of dic (null stays null), while the original dic is
                    // what LogExceptionAsync receives.
                    Dictionary<string, string> tempDic = dic?.CloneDictionary();
                    // A null instance or connection counts as disposed; the resulting
                    // ObjectDisposedException is handled by the general catch below, not rethrown.
                    if (wooInstance?.connection?.IsDisposed ?? true) throw new ObjectDisposedException("connection is disposed");
                    token.ThrowIfCancellationRequested();
                    using (var semaphore = await wooInstance.SemaphoreSlime.GaurdAsync(true, "Product_Variations_Update", 180000, token))
                    {
                        token.ThrowIfCancellationRequested();
                        Variation result = await instance.Product.Variations.Update(id, item, parentId, tempDic);
                        // Checked again after the call, so a cancellation during the update throws
                        // instead of storing the result.
                        token.ThrowIfCancellationRequested();
                        retResult.value = result;
                    }
                    tempDic = null;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (KeyNotFoundException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    lastException = e;
                    // A busy server ends here with a warning, skipping the detailed exception log
                    // and the tryCount branch.
                    if (await IsServerBusyAsync(lastException, wooInstance, token))
                    {
                        retResult.AddReturnedValue(lastException);
                        Log.Warning(lastException, "");
                        return retResult;
                    }

                    Debug.WriteLine($"wordPress Product_Variation_Update//depId:{depId}//{Json.ToStringJson(item, false)}");
                    // With zero or a negative tryCount the exception is logged in detail and the
                    // wrapped result falls through to the final return.
                    if (tryCount <= 0)
                    {

                        retResult = new WooResult<Variation>(wooInstance, value: null, exception: lastException);
                        await retResult.LogExceptionAsync(wooInstance, depId, "Product_Variations_Update", id, item, parentId, dic);
                        Log.Error(lastException, "error in wordpress product_variations_update. Dep: {@depId}", depId);

                        lastException = null;

                    }
                    else
                    {
                        // A positive tryCount returns the wrapped exception at once with no error
                        // log.
                        retResult = new WooResult<Variation>(wooInstance, value: null, exception: lastException);
                        return retResult;
                    }

                }
            }
            finally
            {
                // On failure value is null, so Name and sku are empty and only the error message
                // is filled.
                string errorlog = $"🍔 #Product_Variation_update_depid:{depId}.\r\n siteName:{wooInstance?.HostName} \r\n Server:{wooInstance?.connection?.ContextGuid} \r\n Name:{retResult?.value?.attributes?.Select(s => s.name)?.FirstOrDefault()}.\r\n sku:{retResult?.value?.sku} \r\n.Error:{retResult?.ErrorMessage}";
                // HasError is passed along so SendLog can tell failed updates from successful
                // ones.
                await SendLog(errorlog, retResult.HasError);
            }


            return retResult;


        }

    }
}
