/*
 * Gives a web product a SKU that no other product in its department holds, both in the local store
 * and in the remote WooCommerce shop. If the current SKU is free locally or already belongs to
 * this product, it returns at once. Otherwise it loops over candidate SKUs built from the product
 * name and a counter, checking each one locally with GetBySkuAsync and remotely with
 * Product_GetAll. When another product holds a candidate remotely, that product gets the SKU
 * locally and the next counter is tried. Progress goes into the caller's StringBuilder, and errors
 * into the returned ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using SharedWpApi;
using WooCommerceNET.WooCommerce.v3;
using static System.Globalization.CultureInfo;


namespace SharedWpApi
{
    public partial class WooProduct
    {
        #region Function

        public static async Task<ReturnedSaveFuncInfo> FixPrdSkuAsync(
            StringBuilder sb, WebProduct prd, WooInstance wooInstance,
            CancellationToken token)
        {
            // A null product or empty Guid throws before the try block, so the caller gets an
            // exception here rather than an error result.
            if ((prd?.Guid ?? Guid.Empty) == Guid.Empty)
                throw new ArgumentException("product is null or product Guid is not valid!");
            if (string.IsNullOrEmpty(prd.Name))
                throw new ArgumentException("name of product is null or empty!");

            var prdSku = prd?.Sku;

            var depId = wooInstance.DepId;
            var retFunc = new ReturnedSaveFuncInfo();
            var cnt = 0;
            // Records the last step reached, so a caught exception is logged as #Line_n and can be
            // traced to the step that failed.
            var line = 0;
            try
            {
                line = 1;
                if (!string.IsNullOrEmpty(prdSku))
                {
                    line = 2;
                    var prdBySku = await wooInstance.Dal.Product.GetBySkuAsync(wooInstance.DepId, prd.Sku);
                    line = 3;
                    // No local product has this SKU, or this product already holds it, so nothing
                    // is changed and an empty result is returned. An empty SKU skips this check
                    // and always goes on to generation.
                    if (prdBySku == null || prdBySku.Guid == prd.Guid) return retFunc;// no-worries
                    line = 4;
                    prdBySku = null;
                }

                line = 5;
                // Starts at -1 so the first pass builds its candidate with index 0, then 1, 2 and
                // so on.
                cnt = -1;
                line = 6;
                while (true)
                {
                    line = 7;
                    cnt = cnt + 1;
                    prdSku = Text.WordPressFixSlugOrSku(prd.Name, cnt);
                    if (string.IsNullOrEmpty(prdSku))
                        throw new ArgumentException("prdSku is null o empty!" + "\r\n" +
                                                    $"#DepId_{depId}" + "\r\n" +
                                                    "Prd:" + Json.ToStringJson(prd));

                    line = 8;
                    sb.AppendLine($"FixPrdSkuAsync({cnt})=>{prdSku}");
                    line = 9000;
                    // The body runs only while the department id is positive, the instance exists,
                    // the connection is not disposed and the token is not cancelled. If any of
                    // these fails, control falls through to the cancellation error below.
                    if (wooInstance?.DepId > 0 && wooInstance?.Instance() != null && !(wooInstance?.connection?.IsDisposed ?? true) && !token.IsCancellationRequested)
                    {
                        line = 9001;
                        var prdByNewSku = await wooInstance.Dal.Product.GetBySkuAsync(wooInstance.DepId, prdSku);
                        line = 10;
                        if (prdByNewSku == null || prdByNewSku.Guid == prd.Guid)
                        {
                            //must search by sku
                            line = 11;
                            var resultPrdGet =await wooInstance.Instance().Product_GetAll(wooInstance, prdSku, null, null, null, sb, token);
                            line = 12;
                            retFunc.AddReturnedValue(resultPrdGet);
                            line = 13;
                            // Any error added by the remote search stops the method, and the
                            // accumulated result is returned.
                            if (retFunc.HasError)
                            {
                                return retFunc;
                            }

                            line = 140;
                            // A SKU matching more than one remote product is thrown as an
                            // exception listing their ids. The general catch then logs it and
                            // records it as an error.
                            if ((resultPrdGet?.value?.Count ?? 0) > 1)
                            {
                                line = 141;
                                throw new Exception(
                                    $"Search by sku results count:{resultPrdGet.value.Count}" + "\r\n" +
                                    $"sku:{prdSku}" + "\r\n" +
                                    $"depId:{depId}" + "\r\n" +
                                    "ids:" + string.Join(",",resultPrdGet.value.Select(p=>p.id)));
                            }
                            line = 149;

                            var wooPrd = resultPrdGet?.value?.SingleOrDefault();

                            line = 15;
                            if (token.IsCancellationRequested)
                            {
                                return retFunc.AddErrorTokenIsCancelled();
                            }

                            if (wooInstance?.Instance() == null)
                            {
                                return retFunc.AddError("wooinstance.Instance() is null!!");
                            }
                            
                            token.ThrowIfCancellationRequested();
                            // An empty Guid, or one equal to prd.Guid, lets the candidate be taken
                            // in the else branch.
                            var resultG =await GetProductGuidAsync(wooPrd, wooInstance, token);

                            line = 16;
                            // Another product owns this code remotely, so the code is moved to
                            // that product locally and the loop tries the next index.
                            if (wooPrd != null && resultG != Guid.Empty && resultG != prd.Guid)
                            {
                                line = 17;
                                sb.AppendLine($"‼️Another product({resultG}) Sku has been changed to:" + "\r\n" + (prdSku ?? ""));
                                line = 18;
                                await wooInstance.Dal.Product.UpdateSkuAsync(depId, resultG, prdSku, true);
                                line = 19;
                                continue;
                            }
                            else
                            {
                                line = 20;
                                sb.AppendLine("Sku(" + prd?.Sku + ")=>(" + prdSku + ")");
                                line = 21;
                                // The product is then saved with the new code and the method
                                // returns.
                                prd.Sku = prdSku;
                                line = 22;
                                // The product is saved alone, with the connection's HashId and the
                                // PacketParserFixErrorFunc source.
                                await wooInstance.Dal.Product.SaveAsync(wooInstance.DepId, wooInstance.connection.HashId,
                                    new List<WebProduct>()
                                        {prd}, ENSource.PacketParserFixErrorFunc, token);
                                line = 23;
                                return retFunc;
                            }
                        }
                        else
                        {
                            line = 24;
                            // The counter cap is checked only on local collisions. Past index 100,
                            // an InvalidOperationException ends the search through the general
                            // catch.
                            if (cnt > 100) throw new InvalidOperationException();
                            prdByNewSku = null;
                            continue;
                        }
                    }

                    // Reached when the preconditions above fail. It reports cancellation even if
                    // the cause was a missing instance or a disposed connection.
                    return retFunc.AddErrorTokenIsCancelled();
                }
            }
            catch (OperationCanceledException e)
            {
                // Cancellation thrown by ThrowIfCancellationRequested or an awaited call ends
                // here, and no error message is added.
                retFunc.AddReturnedValue(retFunc);
            }
            catch (Exception e)
            {
                // Any other failure is logged with the step marker, and its message becomes an
                // error on the result, which is returned rather than rethrown.
                Log.Error(e, $"#Line_{line}");
                retFunc.AddError(e.Message);
                retFunc.AddReturnedValue(retFunc);
            }

            return retFunc;
        }
        #endregion
    }
}
