using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using Prometheus;
using Serilog;
using Serilog.Events;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {

        internal async Task<WooResult<List<Product>>> Product_GetAll(StringBuilder sb,
            WooInstance wooInstance, CancellationToken token, string sku = "",
            string name = "", string search = "", Dictionary<string, string> dic = null)
        {
            singleProduct = null;

            while (true)
            {
#if DEBUG
                Stopwatch stopwatch = Stopwatch.StartNew();
                var running = true;
                var sw_task = Task.Run(async () =>
                {
                    while (running)
                    {
                        if (stopwatch.ElapsedMilliseconds > 4000)
                        {
                            Debug.WriteLine($"elapsed more that 4 sec in CustomWCObject->GetAll in depid {wooInstance.connection.DepId}");
                        }
                        await Task.Delay(2000, token).ConfigureAwait(false);
                    }
                });
#endif
                try
                {
                    #region _productGetAllCounter
                    if (wooInstance.connection.DepId >= 0)
                    {
                        _productGetAllCounter.WithLabels(wooInstance.TypeName, wooInstance.Id.ToStr() + "_" + wooInstance.connection.DepId, WooProductFilter.All.ToStr());
                    }
                    #endregion

                    #region nonnull checks

                    List<Product> lstProducts = null;
                    if (sku == null)
                        sku = "";
                    if (name == null)
                        name = "";
                    if (search == null)
                        search = "";
                    #endregion

                    if (wooInstance.TypeName == WooInstanceType.WooCommerce)
                    {
                        int.TryParse(dic.FirstOrDefault(p => p.Key.ToLower() == "offset").Value, out int offset);
                        int.TryParse(dic.FirstOrDefault(p => p.Key.ToLower() == "per_page").Value, out int per_page);
                        offset = Math.Max(0, Math.Min(100, offset));
                        per_page = Math.Max(0, Math.Min(100, per_page));

                        int page = (int)((offset + 1) / (double)Math.Max(1, per_page)) + 1;


                        HttpResponseMessage response = await wooInstance.rest.Product.CustomGetAll<Product>(page: page, dic: dic);

                        var c = await wooInstance.rest.Product.FillResultAsync(response, token);

                        lstProducts = c.Result;

                    }
                    else
                        lstProducts = await wooInstance.rest.Product.GetAll(
                            page: 1,
                            perPage: 1,
                            sku: sku,
                            name: name,
                            dic: dic);

                    if (!(string.IsNullOrWhiteSpace(search)))
                    {
                        search = search.ToLower();

                        lstProducts = lstProducts.Where(p =>
                            ((p.name.ToLower().Contains(search)) ||
                             (p.short_description.ToLower().Contains(search)) ||
                             (p.description.ToLower().Contains(search)))).ToList();
                    }

                    #region Finish

                    sb.Append("[Product_GetAll]=Success");

                    #endregion

                    return new WooResult<List<Product>>()
                    {
                        IsSuccess = true,
                        Result = lstProducts
                    };
                }
                catch (Exception ex)
                {
                    #region Try catch

                    await Task.Delay(10000, token);

                    token.ThrowIfCancellationRequested();


                    if (await IsServerBusyAsync(ex, wooInstance, token) == false)
                    {

                        sb.Append($"msg:{ex.Message};Line:{ex.LineNumber()}");
                        if (string.Join(",", ex.Message.ToArray().Take(12)) == "The operation has timed out")
                        {
                            return new WooResult<List<Product>>()
                            {
                                IsSuccess = false,
                                Result = null
                            };
                        }
                        else
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Product_GetAll");

                            return new WooResult<List<Product>>()
                            {
                                IsSuccess = false,
                                Result = null
                            };
                        }
                    }
                    else
                    {
                        return new WooResult<List<Product>>()
                        {
                            IsSuccess = false,
                            Result = null
                        };
                    }

                    #endregion
                }
                finally
                {
#if DEBUG
                    running = false;
#endif
                }
            }
        }

        internal async Task<WooResult<Product>> Product_Update(StringBuilder sb, WooInstance wooInstance, int id,
            Guid webPrdGuid, Product item, string callerName, CancellationToken token, Dictionary<string, string> dic = null)
        {
            try
            {
                #region _productUpdateCounter

                if (wooInstance.connection.DepId >= 0)
                {
                    _productUpdateCounter.WithLabels(wooInstance.TypeName, wooInstance.Id.ToStr() + "_" + wooInstance.connection.DepId, WooProductFilter.All.ToStr());
                }
                #endregion

                #region begin


                if (wooInstance.connection.DepId < 1)
                {
                    throw new Exception("dep can't be 0 or null, wooInstance.connection.DepId=" + wooInstance.connection.DepId);
                }
                if (wooInstance.Id < 1)
                    throw new Exception("wooInstance.Id can not be less than 1");


                sb.Append(new WebErrorLog
                           {
                               depId = wooInstance.DepId,
                               customerId = 234,
                               General = Text.JsonSerializer(new
                               {
                                   Start = DateTime.Now,
                                   id,
                                   webPrdGuid,
                                   item,
                                   callerName,
                                   wooInstance.Id
                               }),
                               function = "CustomWCObject->Product_Update"
                           }.SaveLog(true)?.ToString());

                product_CacheEntity_put.Remove(
                    wooInstance.DepId.ToString() + " _ " + webPrdGuid.ToString().TryGetNonEnglishWord2());
                #endregion

                #region Update The Product


                if (workingQueue.TryGetValue("Product_update" + id.ToStr(), out Task existedTask))
                {
                    await existedTask.ConfigureAwait(false);
                }
                Task<WooResult<Product>> currentTask = Task.Run(async () =>
                {
                    if (wooInstance.TypeName == WooInstanceType.WooCommerce)
                    {
                        var json = JsonConvert.SerializeObject(item, WooProduct.JSONSerializer);
                        HttpResponseMessage response = await wooInstance.rest.Product.CustomUpdate(id, json, dic);

                        var result = await wooInstance.rest.Product.FillResultAsync(response, token);

                        var updateResult = new WooResult<Product>()
                        {
                            IsSuccess = true,
                            Result = result.Result,
                            Json = json,
                            WooSring = result.WooSring
                        };

                        return updateResult;

                    }
                    else
                    {

                        Product product = (await wooInstance.rest.Product.Update(id, item, dic)).FixProductItem();


                        #region try add if not exists


                        if (product == null)
                        {

                            {
                                product = (await this.Product_Add(sb, wooInstance, webPrdGuid, item, token, dic)).Result;


                                var addResult = new WooResult<Product>()
                                {
                                    IsSuccess = product != null,
                                    Result = product
                                };

                                return addResult;
                            }
                        }

                        #endregion

                        return new WooResult<Product>()
                        {
                            IsSuccess = true,
                            Result = product
                        };

                    }
                }, token);


                workingQueue["Product_update" + id.ToStr()] = currentTask;

                var res = await currentTask.ConfigureAwait(false);
                if (wooInstance.TypeName == WooInstanceType.WooCommerce)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(res.WooSring + "\r\nItem is:\r\n" + res.Json + "  \r\n Callername is: " +
                                                                                callerName, "", "Product_Update");
                }

                #endregion

                return res;
            }
            catch (Exception ex)
            {
                #region catch


                token.ThrowIfCancellationRequested();


                if (await IsServerBusyAsync(ex, wooInstance, token) == false)
                {
                    sb.Append($"msg:{ex.Message};Line:{ex.LineNumber()}");

                    if (ex.Message.Contains("وب سرور شما قدرت پردازش درخواست را نداشته است"))
                    {

                        return new WooResult<Product>()
                        {
                            IsSuccess = false
                        };
                    }
                    if (ex.Message.ToLower().StartsWith(("You are sending too many requests" + ".").ToLower()))
                    {
                        await Task.Delay(10000, token);

                        token.ThrowIfCancellationRequested();
                        return new WooResult<Product>()
                        {
                            IsSuccess = false
                        };
                    }
                    {
                        return new WooResult<Product>()
                        {
                            IsSuccess = false
                        };
                    }
                }
                else
                {
                    return new WooResult<Product>()
                    {
                        IsSuccess = false
                    };
                }

                #endregion
            }
            finally
            {
                #region finish


                sb.Append($"[Onwork_Product_Update]=Success");

                #endregion
            }
        }

        internal async Task<WooResult<Product>> Product_Add(StringBuilder sb, WooInstance wooInstance,
            Guid webPrdGuid, Product item, CancellationToken token, Dictionary<string, string> dic = null)
        {
            try
            {
                #region _productAddCounter

                if (wooInstance.connection.DepId >= 0)
                {
                    _productAddCounter.WithLabels(wooInstance.TypeName, wooInstance.Id.ToStr() + "_" + wooInstance.connection.DepId, WooProductFilter.All.ToStr());
                }

                #endregion

                #region begin


                if (wooInstance.connection.DepId < 1)
                {
                    throw new Exception("dep can't be 0 or null, wooInstance.connection.DepId=" + wooInstance.connection.DepId);
                }
                if (wooInstance.Id < 1)
                    throw new Exception("wooInstance.Id can not be less than 1");


                sb.Append((new WebErrorLog
                           {
                               depId = wooInstance.DepId,
                               customerId = 234,
                               General = Text.JsonSerializer(new
                               {
                                   Start = DateTime.Now,
                                   webPrdGuid,
                                   item,
                                   wooInstance.Id
                               }),
                               function = "CustomWCObject->Product_Add"
                           }.SaveLog(true)?.ToString()));

                #endregion

                #region Register new product

                if (workingQueue.TryGetValue("Product_add" + item.sku, out Task existedTask))
                {
                    await existedTask.ConfigureAwait(false);
                }

                Task<WooResult<Product>> currentTask = Task.Run(async () =>
                {
                    if (wooInstance.TypeName == WooInstanceType.WooCommerce)
                    {
                        var json = JsonConvert.SerializeObject(item, WooProduct.JSONSerializer);

                        var response = await wooInstance.rest.Product.CustomAdd(json, dic);

                        var result = await wooInstance.rest.Product.FillResultAsync(response, token);
                        return new WooResult<Product>()
                        {
                            IsSuccess = true,
                            Result = result.Result,
                            Json = json,
                            WooSring = result.WooSring
                        };
                    }
                    else
                    {
                        //no new product id=0
                        Product product = (await wooInstance.rest.Product.Add(item, dic)).FixProductItem();

                        return new WooResult<Product>()
                        {
                            IsSuccess = true,
                            Result = product
                        }.FixProduct();
                    }
                }, token);


                workingQueue["Product_add" + item.sku] = currentTask;

                var res = await currentTask.ConfigureAwait(false);
                if (wooInstance.TypeName == WooInstanceType.WooCommerce)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(res.WooSring + "\r\nItem is:\r\n" + res.Json, "", "Product_Add");
                }

                return res;
                #endregion
            }
            catch (Exception ex)
            {
                #region Try catch


                token.ThrowIfCancellationRequested();

                if (await IsServerBusyAsync(ex, wooInstance, token) == false)
                {
                    sb.Append($"msg:{ex.Message};Line:{ex.LineNumber()}");

                    if (ex.Message.Contains("وب سرور شما قدرت پردازش درخواست را نداشته است"))
                    {
                        return new WooResult<Product>()
                        {
                            IsSuccess = false
                        };
                    }

                    if (ex.Message.ToLower().StartsWith(("You are sending too many requests" + ".").ToLower()))
                    {
                        await Task.Delay(10000, token);

                        token.ThrowIfCancellationRequested();

                        return new WooResult<Product>()
                        {
                            IsSuccess = false
                        };
                    }

                    if (ex.Message.ToLower().StartsWith("The remote name could not be resolved:"))
                        throw new Exception();

                    sb.Append($"[Onwork_Product_Add]={ex.Message}");

                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Product_Add");
                    return new WooResult<Product>()
                    {
                        IsSuccess = false
                    };
                }
                else
                {
                    return new WooResult<Product>()
                    {
                        IsSuccess = false
                    };
                }

                #endregion
            }
        }

        internal async Task<WooResult<List<Variation>>> Product_Variations_GetAll(WooInstance wooInstance,
            int parentId, CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 2)
        {


            while (true)
            {
                try
                {
                    #region _productGetCounter

                    if (wooInstance.connection.DepId >= 0)
                    {
                        _productGetCounter.WithLabels(wooInstance.TypeName, wooInstance.Id.ToStr() + "_" + wooInstance.connection.DepId, WooProductFilter.All.ToStr());
                    }

                    #endregion

                    sbLogger.Value.Clear();
                    #region Get product variations

                    var lstProducts = await wooInstance.rest.Product_Variations.GetAll(
                        parentId: parentId, dic: dic);

                    #endregion


                    sbLogger.Value.Append("[GetVariation]=Success");
                    WooResult<List<Variation>> wooResult = new WooResult<List<Variation>>
                    {
                        IsSuccess = true,
                        Result = lstProducts
                    };
                    return wooResult;
                }
                catch (Exception ex)
                {
                    #region catch

                    token.ThrowIfCancellationRequested();


                    if (sbLogger.Value.ContainsIgnoreCase("Cannot access a disposed object."))
                    {
                        await Task.Delay(5000);
                        return new WooResult<List<Variation>>
                        {
                            IsSuccess = false
                        };
                    }


                    if (await IsServerBusyAsync(ex, wooInstance, token) == false)
                    {
                        sbLogger.Value.Append($"msg:{ex.Message};Line:{ex.LineNumber()}");

                        if (await SendLogger.SendLoggerAsync(ex, sbLogger, wooInstance.connection).ConfigureAwait(false) == false)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex, $"{sbLogger}", "Product_Variations_GetAll");
                            if (ex is WooException wooException)
                                await SendLogAsync(
                                        "CustomWCObject/Product_Variations_GetAll",
                                        LogEventLevel.Information, wooInstance.DepId, wooException)
                                    .ConfigureAwait(false);
                        }

                        int timeOut = 27000;

                        await Task.Delay(timeOut);
                        token.ThrowIfCancellationRequested();

                        if (tryCount > 0)
                        {
                            return await Product_Variations_GetAll(wooInstance, parentId, token, dic, --tryCount);
                        }

                        return new WooResult<List<Variation>>
                        {
                            IsSuccess = false
                        };
                    }
                    else
                    {
                        return new WooResult<List<Variation>>
                        {
                            IsSuccess = false
                        };
                    }

                    #endregion
                }
            }

        }

        internal async Task<WooResult<Variation>> Product_Variations_Update(WooInstance wooInstance, int id,
            Variation item, int parentId, CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 2)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            var running = true;
            var sw_task = Task.Run(async () =>
            {
                while (running)
                {
                    if (stopwatch.ElapsedMilliseconds > 4000)
                    {
                        Debug.WriteLine($"elapsed more that 4 sec in CustomWCObject->Update in depid {wooInstance.connection.DepId}");
                    }
                   await Task.Delay(2000);
                }
                return;
            });


            Log.Information("CustomWCObject->Product_Variations_Update Entered \r\n" +
                            string.Format("DepId:{0}", wooInstance.connection.DepId));
            try
            {
                #region _productUpdateCounter

                if (wooInstance.connection.DepId >= 0)
                {
                    _productUpdateCounter.WithLabels(wooInstance.TypeName, wooInstance.Id.ToStr() + "_" + wooInstance.connection.DepId, WooProductFilter.All.ToStr());
                }
                #endregion

                #region Update The Product
                if (workingQueue.TryGetValue("Product_Variations_update" + id.ToStr(), out Task existedTask))
                {
                    await existedTask.ConfigureAwait(false);
                }

                var string1 = JsonConvert.SerializeObject(item);

                Task<WooResult<Variation>> currentTask = Task.Run(async () =>
                {
                    var product = (await wooInstance.rest.Product_Variations.Update(id, item, dic));

                    return new WooResult<Variation>
                    {
                        IsSuccess = true,
                        Result = product,
                        Json = string1
                    };


                }, token);

                workingQueue["Product_Variations_update" + id.ToStr()] = currentTask;

                var res = await currentTask.ConfigureAwait(false);
                return res;

                #endregion
            }
            catch (Exception ex)
            {

                #region catch

                token.ThrowIfCancellationRequested();


                if (await IsServerBusyAsync(ex, wooInstance, token) == false)
                {
                    if (ex.Message.Contains("وب سرور شما قدرت پردازش درخواست را نداشته است"))
                    {
                        if (tryCount > 0)
                        {
                            return await Product_Variations_Update(wooInstance, id, item, parentId, token, dic, --tryCount);

                        }
                        return new WooResult<Variation>()
                        {
                            IsSuccess = false
                        };
                    }
                    if (ex.Message.ToLower().Contains("Account Suspended".ToLower()))
                    {
                        wooInstance.connection.Dispose(ex.Message + "\r\n"
                                                                  + $".depid:{wooInstance.connection.DepId}\r\n"
                                                                  + $"prdId:{parentId}" + "\r\n" +
                                                                  $".variationid:{id}");
                        return new WooResult<Variation>()
                        {
                            IsSuccess = false
                        };
                    }
                    {
                        Log.Information("CustomWCObject->Product_Variations_Update throwed exception->" + ex.Message + "\r\n" +
                                        string.Format("DepId:{0}", wooInstance.connection.DepId));

                        return new WooResult<Variation>()
                        {
                            IsSuccess = false
                        };
                    }
                }
                else
                {
                    return new WooResult<Variation>()
                    {
                        IsSuccess = false
                    };
                }

                #endregion
            }
            finally
            {
                #region finish

                running = false;
                #endregion
            }
        }

        internal async Task<WooResult<Variation>> Product_Variations_Add(WooInstance wooInstance,
            Variation item, int prdId, CancellationToken token,
            Dictionary<string, string> dic = null, short tryCount = 2)
        {
            try
            {
                #region _productAddCounter

                if (wooInstance.connection.DepId >= 0)
                {
                    _productAddCounter.WithLabels(wooInstance.TypeName, wooInstance.Id.ToStr() + "_" + wooInstance.connection.DepId, WooProductFilter.All.ToStr());
                }
                #endregion

                #region Register new product



                if (workingQueue.TryGetValue("Product_Variations_add" + prdId.ToStr(), out Task existedTask))
                {
                    await existedTask.ConfigureAwait(false);
                }


                var string1 = JsonConvert.SerializeObject(item, Formatting.Indented, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

                Task<WooResult<Variation>> currentTask = Task.Run(async () =>
                {
                    //no new product id=0
                    var product = (await wooInstance.rest.Product_Variations.Add(item
                                      , dic));

                    return new WooResult<Variation>
                    {
                        IsSuccess = true,
                        Result = product,
                        Json = string1
                    };

                }, token);


                workingQueue["Product_Variations_add" + prdId.ToStr()] = currentTask;

                var res = await currentTask.ConfigureAwait(false);
                return res;
                #endregion
            }
            catch (Exception ex)
            {
                #region Try catch


                token.ThrowIfCancellationRequested();

                if (await IsServerBusyAsync(ex, wooInstance, token) == false)
                {

                    if (ex.Message.Contains("وب سرور شما قدرت پردازش درخواست را نداشته است"))
                    {

                        if (tryCount > 0)
                        {
                            return await Product_Variations_Add(wooInstance, item, prdId, token, dic, --tryCount);

                        }
                        return new WooResult<Variation>()
                        {
                            IsSuccess = false
                        };
                    }

                    if (ex.Message.ToLower().StartsWith(("You are sending too many requests" + ".").ToLower()))
                    {
                        token.ThrowIfCancellationRequested();

                        return new WooResult<Variation>()
                        {
                            IsSuccess = false
                        };
                    }

                    if (ex.Message.ToLower().StartsWith("The remote name could not be resolved:"))
                        throw new Exception();

                    if (ex.Message.ToLower().Contains("Account Suspended".ToLower()))
                    {
                        return new WooResult<Variation>()
                        {
                            IsSuccess = false
                        };
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Product_Variations_Add");
                    return new WooResult<Variation>()
                    {
                        IsSuccess = false
                    };
                }
                else
                {
                    return new WooResult<Variation>()
                    {
                        IsSuccess = false
                    };
                }

                #endregion
            }
        }

        internal async Task<WooResult<string>> Product_Variations_Delete(WooInstance wooInstance,
            int Id, int prdId, CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 2)
        {
            try
            {
                #region delete


                if (workingQueue.TryGetValue("Product_Variations_Delete" + prdId.ToStr(), out Task existedTask))
                {
                    await existedTask.ConfigureAwait(false);
                }

                Task<WooResult<string>> currentTask = Task.Run(async () =>
                {
                    HttpResponseMessage response = null;

                    if (wooInstance.TypeName == WooInstanceType.WooCommerce)
                    {
                        response =
                                (await wooInstance.rest.Product_Variations.CustomRemove(id: Id,
                                     prdId: prdId, force: true));
                    }
                    else
                    {
                        //برای حذف محصولای که وجود ندارند خطا نمیدهد.
                        response =
                                (await wooInstance.rest.Product_Variations.Remove(id: Id,
                                     prdId: prdId, force: true));
                    }

                    return new WooResult<string>
                    {
                        IsSuccess = response.IsSuccessStatusCode,
                        Result = await response.Content.ReadAsStringAsync()
                    };


                }, token);


                workingQueue["Product_Variations_Delete" + prdId.ToStr()] = currentTask;

                var res = await currentTask.ConfigureAwait(false);
                return res;
                #endregion

            }
            catch (Exception ex)
            {
                #region Try catch


                token.ThrowIfCancellationRequested();

                if (await IsServerBusyAsync(ex, wooInstance, token) == false)
                {

                    if (ex.Message.ToLower().StartsWith("The underlying connection was closed".ToLower()))
                    {
                        if (tryCount > 0)
                        {
                            return await Product_Variations_Delete(wooInstance,
                                Id, prdId, token, dic, --tryCount);

                        }
                    }
                    if (ex.Message.ToLower().Contains("No connection could be made because the target machine actively refused it".ToLower()))
                    {
                        if (tryCount > 0)
                        {
                            return await Product_Variations_Delete(wooInstance,
                                Id, prdId, token, dic, --tryCount);

                        }
                        return new WooResult<string>()
                        {
                            IsSuccess = false
                        };
                    }
                    if (ex.Message.Contains("وب سرور شما قدرت پردازش درخواست را نداشته است"))
                    {
                        if (tryCount > 0)
                        {
                            return await Product_Variations_Delete(wooInstance,
                                Id, prdId, token, dic, --tryCount);

                        }
                        return new WooResult<string>()
                        {
                            IsSuccess = false
                        };
                    }

                    if (ex.Message.ToLower().StartsWith("The remote name could not be resolved:"))
                        throw new Exception();

                    if (ex.Message.ToLower().Contains("NotFound Error:".ToLower()))
                    {
                        return new WooResult<string>()
                        {
                            IsSuccess = false
                        };
                    }

                    if (ex.Message.ToLower().Contains("Account Suspended".ToLower()))
                    {
                        wooInstance.connection.Dispose(ex.Message + "\r\n"
                            + $".depid:{wooInstance.connection.DepId}\r\n"
                            + $"prdId:{prdId}" + "\r\n" +
                                                       $".variationid:{Id}");

                        return new WooResult<string>()
                        {
                            Result = "",
                            IsSuccess = false
                        };
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Product_Variations_Delete");
                    return new WooResult<string>()
                    {
                        IsSuccess = false
                    };
                }
                else
                {
                    return new WooResult<string>()
                    {
                        IsSuccess = false
                    };
                }

                #endregion
            }
        }


        #region Transform Function

        private ProductCategory zw(ProductCategory p)=>
            this.FixProductCategory(p);
        
        private Customer zx(Customer p) => FixCustomer(p);
        private Product zy(Product p) => FixProduct(p);
        private Product zz(Product p) => FixProduct(p);

        #endregion
    }
}
