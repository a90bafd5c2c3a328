/*
 * Synchronises WooCommerce products with the data sent in incoming packets. SendPacketAsync parses
 * a packet's JSON list of WebProduct items and picks a path from its action. ReadResponse saves
 * the items that pass access filtering and deletes the rest, while DeleteRequest only deletes.
 * Either path then reports a SyncDone packet back over the instance's connection if no error was
 * recorded. SetPriceAsync fills a WooCommerce product's regular, sale and current price from a
 * WebProduct, using the connection's product settings. It can apply an extra tier discount,
 * rounded to a step, and it clears the sale when no real discount remains. Both methods keep a
 * stepLine counter so that logs show how far the code got.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.WordPress;
using PacketParser.Exceptions;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WC = WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class WooProduct
    {
        /// <summary>
        /// Nothing is returned; the outcome is reported through logs, a Telegram message and the
        /// completion of tsk. Cancellation is the only failure that reaches the caller, because
        /// every other exception is caught and logged.
        /// </summary>
        public static async Task SendPacketAsync(Packet packet, WooInstance wooInstance, CancellationToken cancelationToken)
        {
            StringBuilder sb = new StringBuilder();
            // Collects the errors, warnings and information from every step, and the finally block
            // reads it to build the final report.
            var returnedSaveFuncInfo = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            // Holds the last step reached, so the error log can name the point where an exception
            // was thrown.
            int stepLine = 0;
            // Passed to CreateLinkedToken and completed in finally with true only when no error
            // was recorded.
            TaskCompletionSource<bool> tsk = new TaskCompletionSource<bool>();
            StringBuilder detailsForException = new StringBuilder();
            CancellationToken cancelToken = new CancellationToken();
            // Taken before the try so that finally can still report a department id. If
            // wooInstance is null, the value is -1.
            short depId = wooInstance?.DepId ?? -1;
            var stpwatch = Stopwatch.StartNew();
            try
            {
                // Starts the text report that finally appends to and sends as a single message.
                detailsForException.AppendLine(
                    $"🍔 #کالا\r\n" +
                    $"#PacketAction : {packet.GetPacketActionName()}({packet.PacketActions})({packet.GetPacketActionEnumName()})\r\n" +
                    $"#DepId_{depId}\r\n" +
                    $"#StartTime: {DateTime.Now}\r\n" +
                    $"#WpHost: {wooInstance.HostName}");
                // From here on, all work uses this linked token in place of the caller's token.
                // The last argument is 1000*60*30 = 1,800,000.
                cancelToken = wooInstance.connection.CreateLinkedToken(cancelationToken, tsk, 1000 * 60 * 30).Token;
                var prdAction = (ProductActions)packet.PacketActions;


                switch (prdAction)
                {
                    #region ReadResponse

                    case ProductActions.ReadResponse:

                        /// اینجا در صورت خالی باشیم هم باید برگرید
                        stepLine = 1;
                        // The items are parsed from the packet's JSON. The parse may yield null,
                        // which the Count expression below handles.
                        var itemsReadResponse = packet.PacketContents.FromJson<List<WebProduct>>();
                        detailsForException.AppendLine($"تعداد:{itemsReadResponse?.Count ?? 0}");

                        //در صورت خالی بودن لیست که هیچ درج ویرایش هم صورت نگیرد
                        stepLine = 2;
                        // An empty or null list skips both saving and deleting. No SyncDone packet
                        // is sent in this case.
                        if (itemsReadResponse == null || !itemsReadResponse.Any()) 
                        {
                            detailsForException.AppendLine("#SkipReason:ReadResponse_items_null_or_empty");
                            break;
                        }

                        stepLine = 3;
                        // Null entries are dropped so that the Guid lookups below cannot fail on
                        // them.
                        var validReadItems = itemsReadResponse.Where(w => w != null).ToList();

                        /// B
                        /// دسترسی بین پکت ها رو مدیریت میکنه
                        /// خروجی آن به صورت جدا میباشد

                        var readResp_syncItems = (await ApplyAccessAsync(validReadItems, wooInstance))?.ToList() ?? validReadItems;

                        // If ApplyAccessAsync returns null, the list above falls back to
                        // validReadItems. Every item is then allowed and none is deleted. This set
                        // of allowed Guids drives the split between saving and deleting.
                        var allowedGuids = new HashSet<Guid>(readResp_syncItems.Select(a => a.Guid));

                        // Each valid item whose Guid was filtered out by access becomes a delete.
                        // For example, with 10 items read and 7 allowed, 7 are saved and 3 are
                        // deleted.
                        var deleteItems = validReadItems
                            .Where(predicate: (a) => (!allowedGuids.Contains(a.Guid)))
                            .ToList();

                        detailsForException.AppendLine($"ApplyAccess → Save:{readResp_syncItems.Count}" + $"_Delete:{deleteItems.Count}");

                        /// C
                        /// سیو یا ادیت آیتم های خروجی
                        /// سپس بازگشت تمام آیتم هایی که قبلن در سرور بودن و سرور ارسال نکرده برای حذف
                        stepLine = 4;
                        var returnedSaveFunc = returnedSaveFuncInfo;

                        // The save and the delete run at the same time, and the code waits for
                        // both. Their results are merged into the shared result below.
                        var results = await Task.WhenAll(
                            SaveAsync(readResp_syncItems, wooInstance, packet.PartitionId, cancelToken, true, 1),
                            DeleteAsync(deleteItems, wooInstance, packet.PartitionId, cancelToken));
                        returnedSaveFunc.AddReturnedValue(results, memberName: $"{nameof(SendPacketAsync)}");
                        returnedSaveFunc = default(ReturnedSaveFuncInfo);

                        /// D
                        /// تاییده فرآیند
                        stepLine = 5;
                        // A cancellation during save or delete stops the method here, before any
                        // SyncDone is sent.
                        cancelToken.ThrowIfCancellationRequested();

                        /// E
                        stepLine = 6;
                        // The connection must have a positive DepId. Otherwise the SyncDone step
                        // is skipped and the reason is logged.
                        if (wooInstance?.connection?.DepId > 0)
                        {
                            if (!returnedSaveFuncInfo.HasError)
                            {
                                stepLine = 7;
                                // The SyncDone packet for this partition is parsed on the
                                // connection itself, as if it had been received. Only a save and
                                // delete pass with no errors reaches this point.
                                var packetToSend = Sync.GenerateSyncDone(EntityPart.Product, packet.PartitionId);
                                stepLine = 8;
                                await wooInstance.connection.RecievePacketAndParse(
                                    packetToSend,
                                    wooInstance.connection.Context, 
                                    wooInstance.connection.Guid, 
                                    wooInstance.connection.Ip, 
                                    sb);
                                detailsForException.AppendLine($"SyncDone sent for Partition:{packet.PartitionId}");
                                packetToSend = default(Packet);
                            }
                            else
                            {
                                detailsForException.AppendLine($"#FailReason:SaveAsync_HasError → SyncDone NOT sent. Error:{returnedSaveFuncInfo.ErrorMessage}");
                            }
                        }
                        else
                        {
                            detailsForException.AppendLine("#SkipReason:DepId_invalid_after_SaveAsync");
                            break;
                        }
                        stepLine = 9;
                        break;

                    #endregion

                    #region WO_KALA_DELETE

                    // Unlike ReadResponse, this path does not check DepId before sending SyncDone.
                    case ProductActions.DeleteRequest:
                        stepLine = 10;
                        var itemsDelete = packet.PacketContents.FromJson<List<WebProduct>>();
                        detailsForException.AppendLine($"تعداد:{itemsDelete?.Count ?? 0}");

                        stepLine = 11;
                        // An empty or null list ends the case quietly, with no delete and no
                        // SyncDone.
                        if (itemsDelete == null || (!itemsDelete.Any())) break;

                        stepLine = 12;
                        cancelToken.ThrowIfCancellationRequested();

                        stepLine = 13;
                        var returnedDeleteFunc = returnedSaveFuncInfo;
                        var deleteResult = await DeleteAsync(itemsDelete, wooInstance, packet.PartitionId, cancelToken);
                        returnedDeleteFunc.AddReturnedValue(deleteResult, memberName: $"{nameof(SendPacketAsync)}");
                        returnedDeleteFunc = default(ReturnedSaveFuncInfo);

                        stepLine = 14;
                        cancelToken.ThrowIfCancellationRequested();

                        stepLine = 15;
                        // SyncDone is sent only when the shared result holds no error, including
                        // any error added from the delete.
                        if (!returnedSaveFuncInfo.HasError)
                        {
                            stepLine = 16;
                            var packetToSend = Sync.GenerateSyncDone(EntityPart.Product, packet.PartitionId);
                            stepLine = 17;
                            await wooInstance.connection.RecievePacketAndParse(
                            packetToSend,
                            wooInstance.connection.Context,
                            wooInstance.connection.Guid,
                            wooInstance.connection.Ip,
                            sb);
                            packetToSend = default(Packet);
                        }
                        stepLine = 18;
                        break;

                    #endregion

                    default:

                        stepLine = 19;
                        // This exception is caught by the general catch below, logged with
                        // stepLine 19, and not rethrown.
                        throw new NotImplementedException($"PacketAction:{packet.PacketActions}=>{(ProductActions)packet.PacketActions}");
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded and then rethrown, so the caller sees it, and finally
                // still runs first.
                detailsForException.AppendLine("❌OperationCanceledException");
                returnedSaveFuncInfo.AddErrorTokenIsCancelled("", "", $"{nameof(SendPacketAsync)}");
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is recorded in the result and logged, then swallowed, so the
                // method completes normally.
                detailsForException.AppendLine($"❌Exception:{ex.Message}");
                returnedSaveFuncInfo.AddReturnedValue(ex, "",
                    memberName: $"{nameof(SendPacketAsync)}");

                WebErrorLog.ErrorLogInstance.StartLog(ex, $"#depId_{wooInstance?.DepId ?? 0}\r\n#Line_{stepLine}", $"{nameof(SendPacketAsync)}");
            }
            finally
            {
                // finally always runs, so every call produces one report with the elapsed time and
                // the outcome, whether it succeeded, failed or was cancelled.
                detailsForException.AppendLine(
                    $"⏰elapsedTime:{stpwatch.ElapsedMilliseconds:N0}(ms)\r\n" +
                    $"FinishedTime:{DateTime.Now}");
                if (cancelToken.IsCancellationRequested) detailsForException.AppendLine("❌❌#Token_Has_Been_Canceled");
                if (returnedSaveFuncInfo.HasError) detailsForException.AppendLine($"❤️❤️RetHasError:{returnedSaveFuncInfo.ErrorMessage}");
                else detailsForException.AppendLine("💚💚Success!!");
                if (returnedSaveFuncInfo.HasWarning) detailsForException.AppendLine($"⚠️RetHasWarning:{returnedSaveFuncInfo.WarningMessage}");
                if (returnedSaveFuncInfo.HasInformation) detailsForException.AppendLine($"🔵RetInfo:{returnedSaveFuncInfo.InformationMessage}");
                // TrySetResult is used because tsk may already be completed. True means no error
                // was recorded.
                tsk.TrySetResult(!returnedSaveFuncInfo.HasError);

                WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                    $"#depIdInstance_{wooInstance?.DepId ?? -1}\r\n" +
                    $"#DepId_{depId}\r\n" +
                    $"#Caller:SendPacketAsync\r\n" +
                    $"#PacketAction:{packet?.GetPacketActionName()}({packet?.PacketActions})\r\n" +
                    $"⏰ElapsedTime:{stpwatch.ElapsedMilliseconds:N0}(ms)\r\n" +
                    $"🔍sb:{detailsForException}",
                    null);
            }
        }

        #region SetPriceAsync

        /// <summary>
        /// Changes wooPrd's price fields in place and returns a result that carries any error.
        /// Exceptions are caught, so they do not reach the caller.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetPriceAsync(
            WebProduct prd, WooInstance wooInstance,
            WC.Product wooPrd, WooSyncProductSettings sett, CancellationToken token)
        {
            var retFunc = new ReturnedSaveFuncInfo();
            // Set to 6000 before settings are loaded, so that stage can be told apart from the
            // numbered steps that follow.
            var stepLine = 0;

            try
            {
                token.ThrowIfCancellationRequested();
                stepLine = 6000;
                var setting = await wooInstance?.connection?.GetSettingsAsync();

                // This check returns an error result instead of throwing. It covers a missing
                // instance, a cancelled token and a DepId of zero or less.
                if (wooInstance?.Instance() is null || token.IsCancellationRequested || wooInstance.DepId <= 0)
                {
                    return retFunc.AddError(@"wooInstance is null or disposed!!");
                }

                stepLine = 1;
                if (setting == null) throw new NullReferenceException("setting");

                stepLine = 2;
                if (setting.Products == null) throw new NullReferenceException("setting.product");

                stepLine = 3;
                // The regular price comes from the default site price type, and the sale price
                // from the discounted price type. The two can differ.
                wooPrd.regular_price = prd.GetPrice(setting.Products.PRDSite_DefPrice);

                stepLine = 4;
                wooPrd.sale_price = prd.GetPrice(setting.Products.WebsitePriceDiscounted.Type);

                WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                    $"#Caller:SetPriceAsync\r\n" +
                    $"#DepId_{wooInstance?.DepId ?? -1}\r\n" +
                    $"PrdGuid:{prd.Guid}\r\n" +
                    $"PrdName:{prd.Name}\r\n" +
                    $"PRDSite_DefPrice:{setting.Products.PRDSite_DefPrice}\r\n" +
                    $"WebsitePriceDiscounted.Type:{setting.Products.WebsitePriceDiscounted.Type}\r\n" +
                    $"regular_price:{wooPrd.regular_price}\r\n" +
                    $"sale_price:{wooPrd.sale_price}\r\n" +
                    $"Sell1:{prd.Sell1} Sell2:{prd.Sell2} Sell3:{prd.Sell3} Sell4:{prd.Sell4}\r\n" +
                    $"Sell5:{prd.Sell5} Sell6:{prd.Sell6} Sell7:{prd.Sell7} Sell8:{prd.Sell8}");

                stepLine = 5;
                // The current price starts as the sale price. The sections below may change it.
                wooPrd.price = wooPrd.sale_price;

                stepLine = 6;

                stepLine = 7;
                token.ThrowIfCancellationRequested();

                stepLine = 8;
                // Each discounted price type sell2 to sell8 picks the matching Sell_Discount
                // value. Any other type, including sell1, uses Sell_Discount_1.
                var priceType = setting.Products.WebsitePriceDiscounted.Type;
                var sell_Discount_percent = setting.Products.Sell_Discount_1;
                switch (priceType)
                {
                    case EnPriceType.sell2:
                        stepLine = 9;
                        sell_Discount_percent = setting.Products.Sell_Discount_2;
                        break;
                    case EnPriceType.sell3:
                        stepLine = 10;
                        sell_Discount_percent = setting.Products.Sell_Discount_3;
                        break;
                    case EnPriceType.sell4:
                        stepLine = 11;
                        sell_Discount_percent = setting.Products.Sell_Discount_4;
                        break;
                    case EnPriceType.sell5:
                        stepLine = 12;
                        sell_Discount_percent = setting.Products.Sell_Discount_5;
                        break;
                    case EnPriceType.sell6:
                        stepLine = 13;
                        sell_Discount_percent = setting.Products.Sell_Discount_6;
                        break;
                    case EnPriceType.sell7:
                        stepLine = 14;
                        sell_Discount_percent = setting.Products.Sell_Discount_7;
                        break;
                    case EnPriceType.sell8:
                        stepLine = 15;
                        sell_Discount_percent = setting.Products.Sell_Discount_8;
                        break;
                    default:
                        stepLine = 16;
                        sell_Discount_percent = setting.Products.Sell_Discount_1;
                        break;
                }


                #region ChangeDiscount
                // The extra discount applies only when three things hold. ChangeDiscount must be
                // on and IsDiscounted set. Either the product discount times the tier percent must
                // be positive, or the sale price must already differ from the regular price.
                stepLine = 17;
                //DiscountPercent مقدار تخفیف داده شده و کاربر خواسته تغییر جوری درصد بشه مد نظر باشه
                if (sett.ChangeDiscount &&
                    ((sell_Discount_percent * (float)prd.DiscountPercent > 0f) || (wooPrd.sale_price != wooPrd.regular_price)) &&
                    setting.Products.WebsitePriceDiscounted.IsDiscounted)
                {
                    stepLine = 19;
                    // The sale price is scaled by (100 - DiscountPercent * tier percent) / 100.
                    // For example, 1,000,000 with DiscountPercent 10 and tier percent 1 gives
                    // 1,000,000 * 0.9 = 900,000.
                    wooPrd.sale_price = wooPrd.sale_price * (decimal)(((100 - ((float)prd.DiscountPercent * sell_Discount_percent)) / 100f));

                    stepLine = 20;
                    decimal PriceDecimals = setting.Products.WebsitePriceDiscounted.RoundedPrice;

                    stepLine = 21;
                    // xx is the distance from the nearest multiple of RoundedPrice. For example,
                    // 1,234,567 with a step of 1000 gives 1234.567, which rounds to 1235, so xx =
                    // -433. A RoundedPrice of zero makes this division throw, and the catch
                    // records that.
                    var xx = wooPrd.sale_price - (Math.Round(wooPrd.sale_price.Value / PriceDecimals, 0) * PriceDecimals);

                    stepLine = 22;
                    // Subtracting xx snaps the sale price to that multiple, for example 1,234,567
                    // - (-433) = 1,235,000.
                    wooPrd.sale_price -= xx;

                    stepLine = 23;
                    wooPrd.price = wooPrd.sale_price;

                    stepLine = 24;
                    // The sale window runs from a day ago to a year ahead, so the discounted price
                    // takes effect at once.
                    wooPrd.date_on_sale_from = DateTime.Now.AddDays(-1);

                    stepLine = 25;
                    wooPrd.date_on_sale_to = DateTime.Now.AddYears(1);

                    stepLine = 26;
                }
                #endregion

                #region ClearSale

                // This condition is true when the sale price is null, zero or equal to the regular
                // price. In each of those cases the sale is cleared.
                if (
                   (wooPrd.sale_price is not null && wooPrd.sale_price != 0 &&
                   wooPrd.sale_price == wooPrd.regular_price) ||
                   (wooPrd.sale_price is null || wooPrd.sale_price == 0))
                {
                    // ✅ حالت عادی سایت — قیمت خاص حذف می‌شود و fallback به fixed regular_price
                    stepLine = 27;
                    wooPrd.date_on_sale_from = null;
                    stepLine = 28;
                    wooPrd.date_on_sale_to = null;
                    stepLine = 29;
                    // With no real discount left, the sale price and the current price both fall
                    // back to the regular price, and the sale dates are removed.
                    wooPrd.sale_price = wooPrd.regular_price;
                    stepLine = 30;
                    wooPrd.price = wooPrd.regular_price;
                    stepLine = 31;
                    WebTelegramMessage.Get_UnseenErrors_bot().Sent2web(
                        $"#Caller:SetPriceAsync.ClearSale\r\n" +
                        $"#DepId_{wooInstance?.DepId ?? -1}\r\n" +
                        $"PrdGuid:{prd.Guid}\r\n" +
                        $"PrdName:{prd.Name}\r\n" +
                        $"Sell2:{prd.Sell2}\r\n" +
                        $"sale cleared → sale_price=regular_price:{wooPrd.regular_price}");
                }

                #endregion

                setting = default;
            }
            catch (Exception ex)
            {
                // The exception is stored in the returned result, and the step reached is logged
                // together with both products serialised to JSON.
                retFunc.AddReturnedValue(ex, "",
                    memberName: $"{nameof(SetPriceAsync)}");

                Log.Error(ex, $"#Line_{stepLine}\r\n" +
                    $"PrdGuid:{prd.Guid}\r\n" +
                    $"prdName:{prd.Name}\r\n" +
                    $"#depId_{wooInstance.DepId}\r\n" +
                    $"wooPrd:{wooPrd.ToStringJson()}\r\n" +
                    $"--------------------------------------------------------------------------------" +
                    $"prd:{prd.ToStringJson()}");
            }
            // Returns the result on every path except the early guard return, which returns the
            // same object with its error added.
            return retFunc;
        }

        #endregion

    }
}
