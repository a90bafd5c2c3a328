/*
 * Fetches WooCommerce products for a department's store, either one product by id or a filtered
 * list, through the shared `instance.Product` client. Each method checks the connection and
 * cancellation first, calls the store, and passes every returned product through `FixProduct`.
 * Results are wrapped in a `WooResult` rather than thrown. Cancellation is rethrown to the caller.
 * A busy server is recorded as a warning. Other failures go through `WooUtility.HandleInvalidId`
 * and are logged with the department id and the last `_line` step reached. Every method appends a
 * timing line to the caller's `StringBuilder` in its `finally` block.
 */
using Nito.AsyncEx;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Prometheus;
using Serilog;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using WooCommerceNET;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {
        #region Product
        /// <summary>
        /// Returns one product by id, serving it from `WooApiCache` when present and caching what
        /// the store returns otherwise.
        /// </summary>
        public async Task<WooResult<Product>> Product_Get(WooInstance wooInstance, int id, Dictionary<string, string> dic, StringBuilder sb, CancellationToken token)
        {
            // A missing instance gives `depId` -1, and that value is also used as the cache key.
            var depId = wooInstance?.DepId ?? -1;
            string _hostName = wooInstance?.HostName ?? "";
            // `_line` is raised before each step so the error log shows how far the method got
            // before failing.
            int _line = 0;
            WooResult<Product> ret = new WooResult<Product>(wooInstance);
            Stopwatch sw = Stopwatch.StartNew();
            // `swWp` runs only until the store call starts. Its elapsed time is reported as
            // `SemaphoreTime`, and total minus that as `wpTime`.
            Stopwatch swWp = Stopwatch.StartNew();
            try
            {
                sb.AppendLine("Product_Getting...");
                _productGetCounter.Inc();
                var dicClone = dic?.CloneDictionary();


                _line = 1;
                if (wooInstance?.connection == null || wooInstance.connection.IsDisposed)
                    throw new ObjectDisposedException("connection is disposed");

                _line = 2;
                token.ThrowIfCancellationRequested();

                // A cache hit returns at once, before `swWp` is stopped. The `finally` block still
                // appends the timing line, with both times taken from the same moment.
                _line = 3;
                //Try to get from Cache
                if (WooApiCache.TryGet(depId, WooCacheEntity.Product, id, out Product r))
                {
                    ret.value = r;
                    return ret;
                }

                swWp.Stop();
                _line = 6;
                //Get from WordPress

                ret.value = await instance.Product.Get(id, dicClone);
                sb.AppendLine($"✔️Id:{ret.value?.id ?? 0}/RequstedId:{id}/Name:{ret.value?.name}");



                // A null product from the store is turned into an exception here, so a null is
                // never cached and the failure is reported through the catch block.
                FixProduct(ret.value);
                //Save to Cache
                if (ret.value == null)
                    throw new NullReferenceException("ret.value");
                WooApiCache.Set(depId, WooCacheEntity.Product, id, ret.value);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown, not turned into an error result, so callers can tell
                // an abort apart from a store failure.
                throw;
            }
            catch (Exception exp)
            {
                // When the server is judged busy, the raw exception is stored and only a warning
                // is logged. The method returns before the `HandleInvalidId` path.
                if (await IsServerBusyAsync(exp, wooInstance, token))
                {
                    ret.AddReturnedValue(exp);
                    Log.Warning(exp, "");
                    return ret;
                }

                // For any other failure, `HandleInvalidId` decides what is added to the result.
                // The log entry carries the step, host and department.
                ret.AddReturnedValue(WooUtility.HandleInvalidId(exp));
                sb.AppendLine($"❌Exception:{exp.Message}");
                if (ret.HasError)
                    Log.Error(exp, $"depId:{depId}\r\n" + $"Line:{_line}\r\n" + "hostName:" + _hostName + "\r\n" + $"DepId:{depId}\r\n" + "Message:" + ConvertToHumanMessage(exp.Message));
                else
                    Log.Error(exp, $"depId:{depId}\r\n" + $"Line:{_line}\r\n" + "hostName:" + _hostName + "\r\n" + $"DepId:{depId}\r\n" + "Message:" + ConvertToHumanMessage(exp.Message));
            }
            finally
            {
                sb.AppendLine($"⏱ #Product_Get_totalTime :{sw.ElapsedMilliseconds}(ms). wpTime:{ sw.ElapsedMilliseconds - swWp.ElapsedMilliseconds}(ms). SemaphoreTime:{swWp.ElapsedMilliseconds}(ms)");
            }
            return ret;
        }

        /// <summary>
        /// Lists products, narrowed by at most one of `sku`, `name` or `search`. Precedence is sku,
        /// then name, then search, and each is URL-encoded into the query.
        /// </summary>
        public async Task<WooResult<List<Product>>> Product_GetAll(WooInstance wooInstance, string sku, string name, string search, Dictionary<string, string> dic, StringBuilder sb, CancellationToken token)
        {
            WooResult<List<Product>> ret = new WooResult<List<Product>>(wooInstance);
            Stopwatch sw = Stopwatch.StartNew();
            Stopwatch swWp = Stopwatch.StartNew();
            var depId = wooInstance?.DepId ?? -1;
            int _line = 0;
            try
            {
                _productGetAllCounter.Inc();
                _line = 1;
                var dicClone = dic?.CloneDictionary();
                _line = 2;
                if (wooInstance?.connection == null || wooInstance.connection.IsDisposed)
                    throw new ObjectDisposedException("connection is disposed");

                _line = 3;
                // A null `dic` becomes an empty query, so the parameter `Add` calls below always
                // have a dictionary.
                if (dicClone == null)
                    dicClone = new Dictionary<string, string>();

                _line = 4;
                // Passing a key both inside the dictionary and as a parameter is rejected. This
                // also means the later `Add` never meets an existing key of the same spelling.
                if (dicClone != null && dicClone.ContainsKey("sku") && !string.IsNullOrEmpty(sku))
                    throw new Exception($"ینده خدا هم تو دیکشنری اش sku داره و هم پارامتر اش پاس داده شده!!\r\nsku:{sku}\r\n" + $"DepId:{depId}\r\n");


                _line = 5;
                if (dicClone != null && dicClone.ContainsKey("name") && !string.IsNullOrEmpty(name))
                    throw new Exception($"ینده خدا هم تو دیکشنری اش name داره و هم پارامتر اش پاس داده شده!!\r\nname:{name}\r\n" + $"DepId:{depId}\r\n");


                _line = 6;
                if (dicClone != null && dicClone.ContainsKey("search") && !string.IsNullOrEmpty(search))
                    throw new Exception($"ینده خدا هم تو دیکشنری اش name داره و هم پارامتر اش پاس داده شده!!\r\nsearch:{search}\r\n" + $"DepId:{depId}\r\n");

                _line = 7;
                // Only the first non-empty argument is used. For example, with sku "A1" and name
                // "Shirt", only `sku=A1` is sent.
                if (!string.IsNullOrEmpty(sku))
                {
                    _line = 8;
                    dicClone.Add("sku", HttpUtility.UrlEncode(sku));
                }
                else if (!string.IsNullOrEmpty(name))
                {
                    _line = 9;
                    dicClone.Add("name", HttpUtility.UrlEncode(name));
                }
                else if (!string.IsNullOrEmpty(search))
                {
                    _line = 10;
                    dicClone.Add("search", HttpUtility.UrlEncode(search));
                }

                _line = 11;
                token.ThrowIfCancellationRequested();
                _line = 12;
                // Timing stops here, right before the store request.
                swWp.Stop();

                _line = 13;
                var aaa = await instance.Product.GetAll(dicClone);
                List<Product> Product_temp = aaa;

                _line = 14;

                if (Product_temp != null)
                    Product_temp.ForEach(p => this.FixProduct(p));

                _line = 15;

                // When sku or name was given, only products whose sku or name equals the raw,
                // unencoded argument are kept. If the store returns nothing, `ret.value` stays
                // null. With only `search` or no filter, the store's list is returned as is.
                if (!string.IsNullOrEmpty(sku) || !string.IsNullOrEmpty(name))
                {
                    _line = 16;
                    if (Product_temp != null && Product_temp.Any())
                    {
                        _line = 17;
                        if (ret.value == null)
                            ret.value = new List<Product>();

                        _line = 18;

                        foreach (var item in Product_temp)
                            if (item.sku == sku || item.name == name)
                                ret.value.Add(item);
                    }
                }
                else
                    ret.value = Product_temp;

                #region Sku Unique
                _line = 30;
                // The uniqueness rule applies when a sku was passed, or when the caller's original
                // dictionary has a key spelled "sku" in any case.
                if (string.IsNullOrEmpty(sku)==false || dic?.Any(p => p.Key.ToLower() == "sku") == true)
                {
                    _line = 31;
                    // More than one match throws, and the catch block reports it. A null list
                    // counts as -1 and an empty list as 0, so neither throws.
                    if ((ret.value?.Count ?? -1) > 1)
                        throw new InvalidOperationException("بر اساس اس کا یو جستجو کردم" + "\r\n" + $"ولیکن بیشتر از یک نتیجه داشتم\r\n" + $"نتایج:{ret?.value?.Count ?? -1}\r\n" + "Sku:" + sku + "\r\n" + $"DepId:{depId}\r\n" + "Results:" + ret.value.ToStringJson(true));
                }
                #endregion

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                // Uses the same busy-server check as `Product_Get`. Other failures are logged at
                // error level only when `HasError` is set, and as a warning otherwise.
                if (await IsServerBusyAsync(exp, wooInstance, token))
                {
                    ret.AddReturnedValue(exp);
                    Log.Warning(exp, "");
                    return ret;
                }
                ret.AddReturnedValue(WooUtility.HandleInvalidId(exp));
                if (ret.HasError)
                    Log.Error(exp, "error in wordpress product_getall" + "\r\n" + $"#DepId_{depId}\r\n" + $"#Line_{_line}");
                else
                    Log.Warning(exp, "error in wordpress product_getall" + "\r\n" + $"#DepId_{depId}\r\n" + $"#Line_{_line}");
            }
            finally
            {
                sb.AppendLine($"⏱ #Product_GetAll_totalTime :{sw.ElapsedMilliseconds}(ms). wpTime:{ sw.ElapsedMilliseconds - swWp.ElapsedMilliseconds}(ms). SemaphoreTime:{swWp.ElapsedMilliseconds}(ms)");
            }

            return ret;
        }


        /// <summary>
        /// Lists products using the caller's query dictionary unchanged, with no argument merging,
        /// filtering or uniqueness check.
        /// </summary>
        public async Task<WooResult<List<Product>>> Product_GetAllAsync(WooInstance wooInstance, StringBuilder sb, Dictionary<string, string> dic, CancellationToken token)
        {
            WooResult<List<Product>> ret = new WooResult<List<Product>>(wooInstance);
            Stopwatch sw = Stopwatch.StartNew();
            Stopwatch swWp = Stopwatch.StartNew();
            int _line = 0;
            var depId = wooInstance?.DepId ?? -1;
            string _hostName = wooInstance?.HostName ?? "";

            try
            {
                var dicClone = dic?.CloneDictionary();

                if (wooInstance?.connection == null || wooInstance.connection.IsDisposed)
                    throw new ObjectDisposedException("connection is disposed");

                _line = 1;
                swWp.Stop();

                token.ThrowIfCancellationRequested();

                _line = 5;
                // The query passed to the store is `dic` itself, and `dicClone` is not used after
                // the connection check.
                ret.value = await instance.Product.GetAll(dic);

                List<Product> Product_temp = ret.value;

                // Products are fixed in place inside the list that is already assigned to
                // `ret.value`, so the result reflects the changes.
                if (Product_temp != null)
                    Product_temp.ForEach(p => this.FixProduct(p));

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                if (await IsServerBusyAsync(exp, wooInstance, token))
                {
                    ret.AddReturnedValue(exp);
                    Log.Warning(exp, "");
                    return ret;
                }

                // Error or warning level follows `HasError`, and the log carries the department,
                // step and host.
                ret.AddReturnedValue(WooUtility.HandleInvalidId(exp));
                if (ret.HasError)
                    Log.Error(exp, $"#depId_{depId}\r\n" + $"#Line_{_line}\r\n" + $"{_hostName}");
                else
                    Log.Warning(exp, $"#depId_{depId}\r\n" + $"#Line_{_line}\r\n" + $"{_hostName}");
            }
            finally
            {
                // The timing line is written on success, failure and early busy return alike,
                // because it sits in `finally`.
                sb.AppendLine($"⏱ #Product_GetAllAsync_totalTime :{sw.ElapsedMilliseconds}(ms). wpTime:{ sw.ElapsedMilliseconds - swWp.ElapsedMilliseconds}(ms). SemaphoreTime:{swWp.ElapsedMilliseconds}(ms)");
            }
            return ret;
        }
        #endregion Product
    }
}
