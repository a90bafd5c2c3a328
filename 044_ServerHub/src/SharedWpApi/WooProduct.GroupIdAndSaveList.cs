/*
 * Syncs local products and their groups to WooCommerce through a shared WooInstance, and records
 * each step in a StringBuilder that ends up in error logs and reports. GetWpGroupIdAsync resolves
 * the WooCommerce category for one product. It reads the stored group-to-category mapping, creates
 * the remote category when none is mapped, and checks a mapped id against the remote store. It
 * then sets, clears or leaves the categories on the outgoing product. The list SaveAsync runs a
 * per-product SaveAsync on the thread pool with a cap on concurrency and merges every result into
 * one ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using PacketParser.Exceptions;
using System.Collections.Concurrent;
using System.Text;
using WooCommerceNET.WooCommerce.v3;
using PacketParser;
using WooCommerceNET;

namespace SharedWpApi
{
    public partial class WooProduct
    {
        /// <summary>
        /// Reports failures through the returned object rather than by throwing, because the catch
        /// at the end absorbs every exception after logging it. Callers must check HasError;
        /// wooPrd.categories is changed only on the success paths near the end.
        /// </summary>
        static async Task<ReturnedSaveFuncInfo> GetWpGroupIdAsync(WooInstance wooInstance, Product wooPrd, WebProduct prd, CancellationToken token, StringBuilder sb, bool wpHasAccessToThisProduct, WooSyncProductSettings setting)
        {
            var r = new ReturnedSaveFuncInfo();
            // depId falls back to -1 only for the messages. The mapping lookup below still
            // dereferences wooInstance directly.
            short depId = wooInstance?.DepId ?? -1;
            // Only the unmapped branch sets this. On the mapped branch it stays null, so the
            // checks below that test for true or false both skip, and control goes to the last
            // else or the no-access branch.
            bool? categoryStatus = null;
            // Breadcrumb of the last step reached, written into the error log by the catch so a
            // failure can be placed within this method.
            int lineNumber = 0;
            try
            {
                WebWooMapping mappingCategory = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductCategory, prd.GuidGroup, (int)wooInstance.DepId);
                lineNumber = 1;

                if (mappingCategory == null)
                {

                    sb.AppendLine($"mapping category is null!");
                    lineNumber = 18;
                    lineNumber = 190;
                    WebPrdGroup category = await wooInstance.Dal.ProductGroup.LoadDataAsync(wooInstance.DepId, prd.GuidGroup, token, 10);
                    lineNumber = 191;
                    // A missing local group is fatal. The detailed message is thrown, caught
                    // below, and returned as an error in r.
                    if (category == null)
                    {
                        lineNumber = 192;
                        var msg = $"#DepId_{depId}\r\n" +
                            $"#PrdGuid:{prd.Guid}\r\n" +
                            $"PrdName:{prd.Name}\r\n" +
                            $"CateGoryName:{prd.GroupName}\r\n" +
                            $"#CateGoryGuid:{prd.GuidGroup}\r\n" +
                            $"MappingId:{mappingCategory?.Id}\r\n" +
                            $"قبلا این دسته بندی به ووکارمرس ارسال شده بوده ولیکن کاربر بصورت دستی دسته بندی را از ورد پرس حذف کرده و به همین دلیل ما هم مجبوریم از مپینگ مون این دسته بندی رو حذف کنیم.پقپد😡البته که این کاربر بزرگوار باید این کار رو از طریق نرم افزار انجام میداده که به این خطا نمیخوریدم\r\n❌❌❌❌❌❌❌❌❌❌❌❌❌❌❌❌";
                        sb.AppendLine(msg);
                        sb.AppendLine(sb.ToString());
                        throw new Exception(sb.ToString());
                    }
                    lineNumber = 20;
                    sb.AppendLine($"category is null:{category == null} // category.Name:{category?.Name}");
                    lineNumber = 21;
                    sb.AppendLine($"prd.GuidGroup:{prd.GuidGroup}");
                    lineNumber = 220;
                    categoryStatus = category.Status;
                    lineNumber = 221;
                    sb.AppendLine($"کالا در دسته بندی(CatName:{category.Name}-CatGuid:{category.Guid}) قرار دارد که وضعیت این دسته بندی {category.Status} میباشد.");
                    lineNumber = 222;
                    // The remote category is created only for an active group the site may see.
                    // Otherwise mappingCategory stays null and the checks after this block decide
                    // what happens.
                    if (category.Status && wpHasAccessToThisProduct)
                    {
                        lineNumber = 23;
                        sb.AppendLine("mapping category is null so=>saveGroup.");
                        lineNumber = 240;
                        token.ThrowIfCancellationRequested();
                        lineNumber = 241;
                        var createCategoryResult = await WooPrdGroup.SaveAsync(sb, category, wooInstance, token);
                        r.AddReturnedValue(createCategoryResult, ReturnedState.Ok, "GetWpGroupIdAsync");
                        // Turns a failed category save into an exception so it takes the shared
                        // catch path.
                        r.throwExceptionIfError();

                        sb.AppendLine($"دستور تعریف دسته بندی را برای ورد پرس ارسال کردم.");
                        sb.AppendLine($"گروه ذخیره شده:{createCategoryResult.value?.name}\r\nId:{createCategoryResult.value?.id}");
                        lineNumber = 25;
                        // Re-reads the mapping after the save. If it is still null while the
                        // product is accessible and the group active, the check after this branch
                        // throws.
                        mappingCategory = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductCategory, prd.GuidGroup, (int)wooInstance.DepId);


                    }
                    if (r.HasError)
                        return r;
                }
                else
                {
                    lineNumber = 2;
                    sb.AppendLine($"mapping category id is:{mappingCategory.Id}");

                    lineNumber = 3000;
                    if (prd == null) throw new NullReferenceException($"prd is null");
                    lineNumber = 3001;
                    if (mappingCategory == null) throw new NullReferenceException($"mappingCategory is null");
                    lineNumber = 3002;
                    if (wooInstance.Instance() == null) throw new NullReferenceException($"wooInstance.Instance()");
                    lineNumber = 3003;

                    // Fetches the remote category by the mapped id, to confirm the mapping still
                    // points at a category that exists in WooCommerce.
                    var category = await wooInstance.Instance().Category_Get($"wooProduct.SaveAsync({prd?.Name})_mappingCategory.Id:{mappingCategory.Id}",sb,wooInstance,mappingCategory.Id, token);



                    lineNumber = 4;
                    r.AddReturnedValue(category, ReturnedState.Ok, "GetWpGroupIdAsync");

                    lineNumber = 5;
                    if (r.HasError)
                    {
                        return r;
                    }

                    lineNumber = 6;
                    if (category == null)
                        throw new NullReferenceException($"WebCategory is null!!");
                    lineNumber = 7;
                    // Cancellation here yields an error result instead of an exception, so the
                    // caller sees it as a normal failed return.
                    if (token.IsCancellationRequested)
                    {
                        r = r.AddErrorTokenIsCancelled();
                        return r;
                    }

                    lineNumber = 8;
                    token.ThrowIfCancellationRequested();

                    lineNumber = 9;
                    if (category.value == null)
                        throw new NullReferenceException($"WebCategory.value is null!!\r\n" +
                            $"#DepIs_{depId}\r\n" +
                           $"Prd:\r\n{PacketParser.Json.ToStringJson(prd)}"
                           );


                    lineNumber = 10;
                    if (category.value.id == null)
                        throw new NullReferenceException($"WebCategory.value.id is null!! category has been taken by id({mappingCategory.Id})\r\n" +
                            $"Category:{PacketParser.Json.ToStringJson(category.value)}"
                            );

                    lineNumber = 11;
                    if (mappingCategory == null)
                        throw new NullReferenceException($"mappingCategory is null!!");

                    lineNumber = 12;

                    // The remote id disagreeing with the stored one marks the mapping stale, so it
                    // is deleted and nulled. Example: mapped id 42, remote returns id 7. The
                    // mapping is deleted, categoryStatus is still null, and an accessible product
                    // reaches the last else, which throws "prdCategory.id is null" and returns
                    // that as an error.
                    if (category.value.id != mappingCategory.Id)
                    {
                        lineNumber = 13;
                        var retMappingDelete = await wooInstance.Dal.WooMapping.DeleteAsync(mappingCategory.WooEntityType, depId, mappingCategory.Id);
                        r.AddReturnedValue(retMappingDelete, ReturnedState.Ok, "GetWpGroupIdAsync");
                        lineNumber = 14;
                        if (r.HasError)
                        {
                            return r;
                        }

                        lineNumber = 15;
                        mappingCategory = null;
                    }

                }
                lineNumber = 28;
                r.throwExceptionIfError();

                lineNumber = 29;
                // Guards the unmapped path. An active group that WordPress may access must have
                // gained a mapping from the save above.
                if (wpHasAccessToThisProduct && mappingCategory == null && categoryStatus == true)
                    throw new Exception($"prdCategory is null!!\r\n" +
                        $"#DepId_{depId}\r\n" +
                        $"entityType(category):{PacketParser.Entities.WooEntityType.ProductCategory}\r\n" +
                        $"#PrdStatus:{prd.Status}" +
                        $"CategoryGuid:{prd.GuidGroup}\r\n" +
                        $"sb:{sb}"
                    );

                lineNumber = 30;
                // Inactive group: with ChangeGroup set, the product goes out with no categories.
                // Otherwise its existing WooCommerce categories are left as they are.
                if (categoryStatus == false)
                {
                    if (setting.ChangeGroup)
                    {
                        sb.AppendLine("چون دسته بندی کالا در وضعیت حذف شده است در ارسال به ورد پرس دسته بندی کالا حذف گردید.");
                        wooPrd.categories = null;
                    }
                    else
                        sb.AppendLine("دسته بندی کالا به وضعیت غیر فعال تغییر پیدا کرد به همین دلیل کالا رو از ورد پرس حذف میکنیم. به علت اینکه در تنظیمات سینک ورد پرس تنظیم شده که گروه رو عوض نکنیم.");
                }
                else if (!wpHasAccessToThisProduct)
                {
                    if (setting.ChangeGroup)
                    {
                        sb.AppendLine("چون ورد پرس به کالای مذکور دسترسی ندارد دسته بندی کالا را حذف کردم");
                        wooPrd.categories = null;
                    }
                    else
                        sb.AppendLine("کالا ار دسترسی ورد پرس خارج شد ولیکن گروه اش رو تغییر ندادم. به علت اینکه در تنظیمات سینک ورد پرس تنظیم شده که گروه رو عوض نکنیم.");

                }
                else
                {
                    lineNumber = 33;
                    if (mappingCategory?.Id == null)
                        throw new Exception($"prdCategory.id is null!!\r\n" +
                            $"categoryStatus:{categoryStatus}\r\n" +
                            $"wpHasAccessToThisProduct:{wpHasAccessToThisProduct}\r\n" +
                            $"#PrdStatus:{prd.Status}" +
                            $"#CategoryGuid:{prd.GuidGroup}\r\n" +
                            $"#sb:{sb}");
                    lineNumber = 34;
                    // The product is sent with exactly one category, the mapped id cast to uint.
                    // The null check just above ensures the ?? 0 fallback is not reached.
                    wooPrd.categories = new List<ProductCategoryLine>(1)
                    {
                        new ProductCategoryLine{ id = (uint)(mappingCategory?.Id??0) }
                    };
                }
            }
            catch (Exception ex)
            {
                // Logs the exception with the breadcrumb and the whole trace, then stores it in r.
                // This makes every failure in the method a returned error.
                Serilog.Log.Error(ex, $"#Line_{lineNumber}\r\n✍️sb:\r\n{sb}");
                r.AddReturnedValue(ex, "", "GetWpGroupIdAsync");
            }
            return r;
        }

        /// <summary>
        /// Runs the per-product save for each item while keeping at most paralelTasks tasks in
        /// flight. Example with paralelTasks 3 and 5 items: after the 3rd, 4th and 5th starts the
        /// count hits 3, so one finished task is awaited and removed each time. The last 2 are
        /// awaited together at the end. A value of 1 or less waits after every start, so the saves
        /// run one at a time.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<WebProduct> items, WooInstance wooInstance, int partitiionId, CancellationToken token, bool wpHasAccessToThisProduct, short paralelTasks)
        {

            var sb = new StringBuilder();
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            short depId = wooInstance?.DepId ?? -1;
            // Null input returns an empty result straight away, before the try, so no report is
            // sent.
            if (items == null) return new ReturnedSaveFuncInfo();
            var r = new ReturnedSaveFuncInfo();
            try
            {
                var ts = new List<Task<ReturnedSaveFuncInfo>>();
                sb.AppendLine(string.Format("SaveAsync(List) started. ItemsCount:{0}_wpHasAccess:{1}_partitionId:{2}", items.Count(), wpHasAccessToThisProduct, partitiionId));
                foreach (var prd in items)
                {
        
                    // Normalises the name in place on the caller's object before it is saved.
                    prd.Name = PacketParser.Text.WordPressFixName(prd.Name);
                    token.ThrowIfCancellationRequested();

                    // A missing or disposed connection is treated as cancellation. Scheduling
                    // stops, but tasks already started are still awaited after the loop.
                    bool isDisposed = wooInstance?.connection?.IsDisposed ?? true;
                    if (isDisposed)
                    {
                        r = r.AddErrorTokenIsCancelled();
                        break;
                    }

                    // The same wpHasAccessToThisProduct flag applies to every item in this batch.
                    ts.Add(Task.Run(() => SaveAsync(prd,wooInstance, token, nameof(SaveAsync), wpHasAccessToThisProduct)));

                    if (ts.Count >= paralelTasks)
                    {
                        var ft = await Task.WhenAny(ts);
                        ts.Remove(ft);
                        // Reading Result on a faulted task rethrows its exception wrapped in an
                        // AggregateException. That lands in the general catch, and tasks still
                        // pending are not awaited.
                        r.AddReturnedValue(ft.Result);
                    }
                }

                var res = await Task.WhenAll(ts);
                // Merges the results of every task still outstanding after the loop, in the order
                // they were started.
                r.AddReturnedValue(res);


            }
            catch (OperationCanceledException)
            {

                // Cancellation propagates to the caller unrecorded in r. The finally block still
                // sends a report, which will say success unless an earlier result carried an
                // error.
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"SaveListOfItems\r\n#depId_{wooInstance.DepId}");

                r.AddReturnedValue(ex);
                sb.AppendLine($"❌Exception:{ex}");
            }
            finally
            {
                // Runs on every path, including rethrown cancellation. It sends the item count,
                // elapsed milliseconds and full trace through WebTelegramMessage.
                if (r.HasError)
                    sb.AppendLine("❌Error:" + r.ErrorMessage);
                else
                    sb.AppendLine("💚Success!!");

                PacketParser.Entities.WebTelegramMessage.Get_UnseenErrors_bot()
                    .Sent2web($"#depIdInstance_{wooInstance?.DepId ?? -1}\r\n#DepId_{depId}\r\n#Caller:SaveAsync(List)\r\nItemsCount:{items?.Count() ?? 0}\r\n" +
                        $"⏰ElapsedTime:{stopwatch.ElapsedMilliseconds:N0}(ms)\r\n" +
                        $"🔍sb:{sb}");
            }
            return r;
        }
    }
}
