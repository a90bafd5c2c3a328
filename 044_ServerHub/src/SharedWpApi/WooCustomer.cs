/*
 * Pushes customer records from accounting packets to a WooCommerce store and keeps a
 * per-department map from local Guid to remote customer id in step. SendPacketAsync decodes a
 * Customer packet and acts on its action. Active customers go to the list SaveAsync, inactive ones
 * go to the list DeleteAsync, and save responses go to CustomerSaveWaiter. The list methods fan
 * out to per-customer SaveAsync and DeleteAsync, which look up the mapping in
 * wooInstance.Dal.WooMapping, call the store through wooInstance.Instance(), and then save, update
 * or delete the mapping. A failed single save passes through CatchErrors, which adjusts state for
 * known store errors, waits, and calls SaveAsync again with one try fewer.
 */
using Force.Crc32;
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer;
using Prometheus;
using Serilog;
using Server.Core;
using SharedWpApi.ChangeProcess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SharedWpApi
{
    /// <summary>
    /// Holds only static methods and no fields, so each call works solely through its arguments and
    /// the WooInstance's connection, Dal and remote client.
    /// </summary>
    public class WooCustomer
    {
        /// <summary>
        /// Handles one packet. It builds the working token, rejects any packet whose type is not
        /// Customer, and dispatches on PacketActions. Exceptions are not passed to the caller:
        /// cancellation and other failures are recorded in ret, and other failures are also sent to
        /// the error log together with the current progress marker.
        /// </summary>
        public static async Task SendPacketAsync(Packet packet, WooInstance wooInstance,
            short maxParalelTaskCount, CancellationToken cancelationToken)
        {

            StringBuilder sb = new StringBuilder();
            // Passed to CreateLinkedToken and completed in the finally block with true only when
            // ret holds no error.
            var tsc = new TaskCompletionSource<bool>();
            var ret = new ReturnedSaveFuncInfo();
            var sbRequest = new StringBuilder();
            // A default token can never be cancelled. It keeps that state if CreateLinkedToken
            // throws, so the IsCancellationRequested check in the finally block then stays false.
            CancellationToken token = new CancellationToken();
            var depId = (short)(wooInstance?.DepId ?? -1);
            var perf = System.Diagnostics.Stopwatch.StartNew();
            // Progress marker. Its last value is written to sbRequest and to the error log, so a
            // failure can be traced to the step that raised it.
            var line = 0;
            try
            {
                // All later steps observe this token rather than the caller's cancelationToken.
                token = wooInstance.connection.CreateLinkedToken(cancelationToken, tsc, 1800000).Token;
                line = 1;
                sbRequest.AppendLine("👦 #اشخاص\r\n" +
                    $"#PacketAction : {packet.GetPacketActionName()}({packet.PacketActions})({packet.GetPacketActionEnumName()})\r\n" +
                    $"#DepId_{depId}\r\n" +
                    $"#StartTime: {DateTime.Now}\r\n" +
                    $"#WpHost: {wooInstance.HostName}");
                line = 2;
                // Only Customer packets are handled. Any other type is thrown, reaches the general
                // catch, and is recorded and logged with marker 3.
                if (packet.PacketType != PacketType.Customer)
                {
                    line = 3;
                    throw new Exception($"wrong packetType\r\n{packet.PacketType}-{packet.PacketType.GetDisplay()}({(short)packet.PacketType})");
                }
                line = 4;
                using (var serverLoadingMonitor = new JaegerMonitor()) //1 min timespan
                {
                    line = 5;
                    token.ThrowIfCancellationRequested();
                    line = 6;
                    // PacketActions is read as CustomerActions. Values other than the three cases
                    // below pass through the switch and do no work.
                    var packetAction = (CustomerActions)packet.PacketActions;
                    switch (packetAction)
                    {
                        case CustomerActions.ReadRequest:

                            {
                                line = 7;
                                // Status splits the list. A list of five with two inactive
                                // customers gives a save batch of three, followed by a delete
                                // batch of two.
                                var items = Json.FromJson<List<WebCus>>(packet.PacketContents);
                                sbRequest.AppendLine($"تعداد:{items?.Count ?? 0}");
                                ret.AddReturnedValue(await SaveAsync(
                                        items.Where(w => w.Status).ToList(),
                                        maxParalelTaskCount,
                                        wooInstance,
                                        packet.PartitionId,
                                        token,
                                        2),
                                    ReturnedState.Success);

                                // Runs only after the whole save batch has finished, and its
                                // result is merged into ret in the same way.
                                ret.AddReturnedValue(await DeleteAsync("SendPacketAsync where status=>False.", items.Where(w => !w.Status).ToList(), wooInstance, packet.PartitionId, token, sb, 2), ReturnedState.Success);
                            }

                            break;
                        case CustomerActions.DeleteRequest:

                            {
                                line = 8;
                                var items = Json.FromJson<List<WebCus>>(packet.PacketContents);
                                sbRequest.AppendLine($"تعداد:{items?.Count ?? 0}");
                                // When depId is 3, the request is also written to the error log
                                // with each item's name, family, Guid and status before processing
                                // continues.
                                if (depId == 3)
                                    Log.Error($"احتمالا این یک خطا هست که در دپارتمان شرکت خودمون داریم درخواست حذف یک مشتری رو به ورد پرس ارسال میکنیم!\r\nCustomerDeleteRequest passed to wp\r\nItems:{string.Join(",", items?.Select(p => $"{p.Name}/{p.Family}/{p.Guid}/Status=>{p.Status}"))}");
                                if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2) throw new NotImplementedException("CustomerActions.DeleteRequest");
                                // Every item in this list is deleted regardless of its Status.
                                ret.AddReturnedValue(await DeleteAsync("SendPacketAsync on delete Request!", items, wooInstance, packet.PartitionId, token, sb, 2), ReturnedState.Success);
                            }

                            break;
                        case CustomerActions.SaveResponse:
                            {
                                line = 9;
                                var items = Json.FromJson<List<SaveResponse>>(packet.PacketContents);
                                sbRequest.AppendLine($"تعداد:{items?.Count ?? 0}");
                                // A missing or empty response list is ignored. Otherwise the whole
                                // list goes to CustomerSaveWaiter in a single call.
                                if (items != null && items.Any())
                                {
                                    CustomerSaveWaiter.OnSaveRespose(items);
                                }
                            }
                            break;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded as a cancelled token and is not passed to the error
                // log.
                sbRequest.AppendLine("❌OperationCanceledException");
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception exp)
            {
                sbRequest.AppendLine($"❌Exception Line({line}):{exp.Message}");
                ret.AddReturnedValue(exp, "");
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"depId:{wooInstance?.DepId ?? -1}\r\n" + $"#_Line_{line}");
            }
            finally
            {
                // Runs on every path, including the packet type rejection. It closes the request
                // log with the elapsed time, the cancellation state and the merged messages of
                // ret.
                sbRequest.AppendLine($"⏰elapsedTime:{perf.ElapsedMilliseconds:N0}(ms)\r\n" +
                    $"FinishedTime:{DateTime.Now}");

                if (token.IsCancellationRequested)
                    sbRequest.AppendLine("❌❌#Token_Has_Been_Canceled");
                if (ret.HasError) sbRequest.AppendLine($"❤️❤️RetHasError:{ret.ErrorMessage}");
                else sbRequest.AppendLine("💚💚Success!!");
                if (ret.HasWarning) sbRequest.AppendLine($"⚠️RetHasWarning:{ret.WarningMessage}");
                if (ret.HasInformation) sbRequest.AppendLine($"🔵RetInfo:{ret.InformationMessage}");
                tsc.TrySetResult(!ret.HasError);
            }
        }

        /// <summary>
        /// Deletes customers one at a time in list order and stops at the first result that carries
        /// an error. Only when every item succeeds is a delete response for the customer part and
        /// partition built and fed back into the connection's own packet parser, with sb as its
        /// log. A null or empty list returns an empty result without touching the store or sending
        /// a response.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> DeleteAsync(string caller, List<WebCus> items, WooInstance wooInstance,
            int partitiionId,
            CancellationToken token,
            StringBuilder sb,
            short tryCount = 2)
        {

            if (items is null) return new ReturnedSaveFuncInfo();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (items is null || !items.Any()) return ret;

            // Callers may pass null here. A local builder keeps the logging lines below from
            // failing.
            if (sb == null) sb = new StringBuilder();
            try
            {
                sb.AppendLine("DeletingListOfCustomers...");
                if (items == null || !items.Any())
                    return ret.AddInformation("هیچ شخصی جهت حذف در لیست وجود ندارد.");

                sb.AppendLine($"‼️❌DeleteCustomer(s) Requested\r\nCalle:{caller}\r\n" + $"Count:{items?.Count ?? 0}");
                foreach (var item in items)
                {
                    token.ThrowIfCancellationRequested();
                    ret.AddReturnedValue(await DeleteAsync(caller + "=>DeleteAsync<List<WebCus>>", item, wooInstance, token, tryCount));
                    // ret accumulates across items, so an error from any earlier item stops the
                    // loop at this check and the remaining items are left untouched.
                    if (ret.HasError) return ret;
                }
                var pk = Sync.GenerateDeleteResponse(EntityPart.Customer, partitiionId);
                await wooInstance.connection.RecievePacketAndParse(pk, wooInstance.connection.Context, wooInstance.connection.Guid, wooInstance.connection.Ip, sb);
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is recorded without logging. Other failures are logged along with
                // the Guids of the whole list.
                ret.AddReturnedValue(e);
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"depId:{wooInstance.DepId}\r\n" +
                    "Caller:" + caller + "\r\n" +
                    "GuidList:" + string.Join(",", items?.Select(p => p.Guid.ToString())));
                ret.AddReturnedValue(exp);
            }

            return ret;
        }


        /// <summary>
        /// Removes one customer from the store and then its local mapping. The mapping for the
        /// item's Guid and department supplies the remote id. With no mapping there is nothing
        /// remote to delete, and an empty result is returned. With tryCount 2, an unexpected
        /// exception allows the first attempt plus up to two retries.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> DeleteAsync(string caller, WebCus item, WooInstance wooInstance,

            CancellationToken token,
            short tryCount, StringBuilder sb = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (DateTime.Now.Year > 2025 && DateTime.Now.Month > 2) throw new NotImplementedException();
                // A null item returns an empty result before any lookup.
                if (item == null) return ret;
                var res = wooInstance.Dal.WooMapping.Get(WooEntityType.Customer, item.Guid, (int)wooInstance.DepId);

                token.ThrowIfCancellationRequested();


                if (res is null)
                {
                    if (sb != null)
                    {
                        sb.AppendLine("Customer not found");
                        sb.AppendLine($"Guid:{item.Guid}");
                    }
                    return ret;
                }


                var deleteResult = await wooInstance.Instance().Customer_Delete(wooInstance, res.Id, sb, token);
                if (deleteResult.HasError)
                    ret.AddError($"Customer({res.Id}) Delete Error:{deleteResult.ErrorMessage}");
                // Runs even when the remote delete reported an error, so the mapping is dropped
                // either way.
                ret.AddReturnedValue(await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.Customer, wooInstance.DepId, item.Guid));
            }
            catch (OperationCanceledException exp)
            {
                ret.AddReturnedValue(exp);
            }
            catch (AuthorizationException)
            {
                // On an authorization failure only the local mapping is dropped. An empty result
                // is returned, so the caller sees success.
                await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.Customer, wooInstance.DepId, item.Guid);
                return ret;
            }
            catch (Exception exp)
            {
                // A 508 resource-limit message adds a 120 s wait on top of the standard 60 s,
                // giving 180 s in all. An invalid-id message returns an empty result at once, with
                // no wait and no mapping change.
                if (tryCount > 0)
                {
                    if (exp.Message.ToLower().Contains("508 Resource Limit Is Reached".ToLower()))
                        await Task.Delay(120000);
                    if (exp.Message.ToLower().Contains("woocommerce_rest_invalid_id".ToLower()))
                    {
                        return new ReturnedSaveFuncInfo();
                    }
                    await Task.Delay(60000);
                    // The retry call passes no sb, so later attempts write nothing to the caller's
                    // log builder.
                    return await DeleteAsync(caller + "=>DeleteAsync_WebCus\r\nItem:" + item.ToStringJson(), item, wooInstance, token, (short)(tryCount - 1));
                }
                else
                {
                    // Reached only after the retries are used up. The failure is logged with the
                    // item as JSON and recorded in ret.
                    WebErrorLog.ErrorLogInstance.StartLog(exp, $"DepId:{wooInstance.DepId}, Item:{item.ToStringJson()}");
                    ret.AddReturnedValue(exp);
                }
                // This summary is reached only on the path where retries are used up. Deletes that
                // succeed add nothing here.
                if (sb != null)
                {
                    if (ret.HasError)
                    {
                        sb.AppendLine("❌❌❌❌❌❌❌❌");
                        sb.AppendLine($"{ret}");
                    }
                    else
                        sb.AppendLine("✅✅✅✅✅✅✅✅✅");
                    sb.AppendLine("Finishe time:" + DateTime.Now.ToString("O"));
                }
            }
            return ret;
        }
        /// <summary>
        /// Saves a batch of customers with at most maxParalelTaskCount single saves running at
        /// once. Items whose user name is empty after cleaning are skipped, and inactive items are
        /// deleted inline, one after another. A sync-done packet for the customer part and
        /// partition goes to the connection's parser only when no result carries an error. A null
        /// list returns an empty result.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveAsync(List<WebCus> items,
            short maxParalelTaskCount,
            WooInstance wooInstance,
            int partitionId,
            CancellationToken token,
            short tryCount = 2)
        {


            var line = 0;
            if (items is null)
                return new ReturnedSaveFuncInfo();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            StringBuilder sb = new StringBuilder();
            try
            {
                #region queue manager
                using var monitor = new JaegerMonitor();

                line = 1;
                await Task.Delay(100);

                line = 2;

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var item in items)
                {
                    // Each item gets its own log builder, which its single save writes into. After
                    // the loop, sb refers to the last item's builder, and that builder is the one
                    // handed to the parser below.
                    sb = new StringBuilder();
                    sb.AppendLine("ذخیره سازی شخص در هاست");
                    sb.AppendLine($"DepId:{wooInstance.DepId}");
                    sb.AppendLine("DepName:" + wooInstance.connection?.DepName);
                    sb.AppendLine(item.Name + "_" + item.Family);
                    sb.AppendLine("User:" + item.User);
                    sb.AppendLine("Pass:" + (string.IsNullOrEmpty(item.Password) ? "" : "******"));
                    sb.AppendLine("EMail:" + item.Email);
                    sb.AppendLine($"Account:{item.Account}");
                    sb.AppendLine("start time:" + DateTime.Now.ToString("O"));
                    // User names are reduced to ASCII letters, digits and underscore, so
                    // "user.name-1" becomes "username1". The cleaned value is written back into
                    // the item, so the store receives the cleaned name.
                    item.User = Utilities.KeepCharacters(item.User, "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ_");
                    // A name that cleans down to nothing is skipped and adds no entry to ret.
                    if (string.IsNullOrEmpty(item.User))
                    {
                        sb.AppendLine("#کلمه_عبور_حاوی_کاراکتر_غیر_مجاز");
                        continue;
                    }

                    if (!item.Status)
                    {
                        sb.AppendLine("#شخص_مسدود_شده");
                        // The delete is awaited before the next item starts. Its result, error or
                        // not, is merged into ret.
                        ret.AddReturnedValue(await DeleteAsync("SaveAsync<List<WebCus>> where Status is false", item, wooInstance, token, tryCount, sb));
                        continue;
                    }
                    line = 3;
                    token.ThrowIfCancellationRequested();
                    line = 4;
                    // The task starts running at once. The list only tracks it for throttling and
                    // for the final collection.
                    tasks.Add(SaveAsync(item, wooInstance, token, tryCount, sb));

                    // With maxParalelTaskCount 3, adding the third task makes the count 3. The
                    // loop then waits for any task to finish and removes it, leaving 2 before the
                    // next item is added. A limit of 0 or 1 makes every save finish before the
                    // next one starts.
                    if (tasks.Count < maxParalelTaskCount) continue;
                    var t = await Task.WhenAny(tasks);

                    tasks.Remove(t);
                    // The first finished task that carries an error ends the batch. Its result is
                    // returned at once, and the tasks still running are not awaited here.
                    if (t.Result.HasError)
                    {
                        ret.AddReturnedValue(await t);
                        return ret;
                    }
                }

                // Waits for the remaining saves and merges only the results that carry errors.
                // Results without errors are dropped.
                foreach (var taskRes in await Task.WhenAll(tasks))
                    if (taskRes.HasError)
                        ret.AddReturnedValue(taskRes);
                line = 7;
                var pk = Sync.GenerateSyncDone(EntityPart.Customer, partitionId);
                line = 8;
                // The sync-done packet is sent only when no error was merged, and that includes
                // errors from the inline deletes.
                if (!ret.HasError)
                    wooInstance.connection.RecievePacketAndParse(
                        pk, wooInstance.connection.Context, wooInstance.connection.Guid, wooInstance.connection.Ip, sb);
                #endregion
            }
            catch (KeyNotFoundException)
            {

            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"SaveList/depId:{wooInstance.DepId}//Line:{line}");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// Creates or updates one customer in the store. It resolves the local mapping, skips the
        /// call when the change tracker finds nothing new, and reads or builds the remote customer.
        /// It then optionally refreshes the avatar and updates the customer when it has a positive
        /// id, or adds it otherwise. Finally it writes the mapping with the picture CRC and the
        /// field CRC. Unexpected exceptions go to CatchErrors while tryCount is above zero.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveAsync(WebCus item,
            WooInstance wooInstance,
            CancellationToken token,
            short tryCount,
            StringBuilder sb)
        {

            var ret = new ReturnedSaveFuncInfo();
            var crcPicFace = 0L;
            // crcPicSign stays 0 throughout this method and is passed unchanged to the update and
            // to CatchErrors.
            var crcPicSign = 0L;
            WooSyncCustomerProcess service = null;
            var perf = System.Diagnostics.Stopwatch.StartNew();
            // The department id check uses the connection's DepId, while the lookups below use
            // wooInstance.DepId.
            var depId = (short)(wooInstance?.connection?.DepId ?? -1);
            var line = 0;
            try
            {
                using var monitor = new JaegerMonitor();
                // A missing instance or connection gives -1, so the method stops with an error
                // before any store call.
                if (depId <= 0)
                    return ret.AddError("depId is zero or less than zero!");
                line = 1;
                // Inactive customers are not sent to the store. The attempt is logged and an empty
                // result is returned.
                if (!item.Status)
                {
                    sb.AppendLine("‼️status is false!");
                    WebErrorLog.ErrorLogInstance.StartLog($"بنده خدا مسدوده حساب اش نباید بره به ورد پرس \r\n{wooInstance?.DepId ?? 0}\r\n{item.ToString(false)}");
                    return ret;
                }

                line = 5;
                line = 10;
                token.ThrowIfCancellationRequested();
                // An empty user name returns a fresh empty result, so the caller counts it as
                // success.
                if (item is null || string.IsNullOrEmpty(item.User))
                {
                    sb.AppendLine("‼️ userName is empty! so, we cannot send customer to wp!");
                    return new ReturnedSaveFuncInfo();
                }

                line = 15;
                // The mapping ties the accounting Guid to the remote customer id for this
                // department. When it is missing, LinkExistsAccountingCustomerToWordPress is asked
                // for one, and any error it reports is thrown into the catches below.
                var saveConnection = wooInstance.Dal.WooMapping.Get(WooEntityType.Customer, item.Guid, (int)wooInstance.DepId);
                if (saveConnection is null)
                {
                    var linkResult = await WooPendingRequests.LinkExistsAccountingCustomerToWordPress(wooInstance, item, sb, token);
                    linkResult.throwExceptionIfError();
                    saveConnection = linkResult.value;
                }

                var webUser = await wooInstance.connection.GetUserAsync();
                var wordPressSettings = webUser.WordPressSyncSettings.Customer;


                // The change tracker starts from the field CRC stored with the mapping (0 when
                // there is none) and from the customer sync settings of the connection's user.
                service = new WooSyncCustomerProcess(
                    item,
                    saveConnection?.CrcProcessFields ?? 0,
                    0, 0,
                    webUser.WordPressSyncSettings.Customer);

                line = 20;
                // When the tracker reports no changes, nothing is sent and the mapping is left as
                // it is.
                if (!service.HasChanges)
                {
                    sb.AppendLine("detect no changed. so skip send customer to wp.");
                    return ret;
                }

                WooCommerceNET.WooCommerce.v3.Customer acc = null;

                // With no mapping, the store is searched by user name or email before anything is
                // created.
                if (saveConnection is null)
                {

                    sb.AppendLine("internal mapping not found!");
                    line = 250;
                    if (item is null) throw new Exception("Item is null!!!!");
                    line = 251;

                    var sss = await wooInstance.Instance().Customer_GetAllByUserName_Or_EMail(wooInstance, item.User, item.Email, sb: sb, token: token);
                    line = 252;
                    if (sss.HasError)
                    {
                        line = 30;
                        ret.AddReturnedValue(ReturnedState.Error, $"{sss.exception?.message}//{sss.ErrorMessage}");
                        sb.AppendLine("‼️Get customer by email has error!");
                        return ret;
                    }
                    line = 40;
                    // More than one match throws. The exception reaches the general catch and so
                    // takes the retry path.
                    if (sss?.value?.Count > 1)
                        throw new Exception("WooCutomer Find More Than One Customer.\r\n" +
                            $"Count Of Customer :{sss.value.Count}\r\n" +
                            $"filter Paramter userName:({item.User})\r\nEmail:({item.Email})\r\n" +
                            $"#DepId_{depId}\r\n" +
                            $"Ret.HasError:{ret.HasError}\r\n" +
                            $"sb:{sb}");
                    var singleCustomer = sss.value.SingleOrDefault();
                    // A single match under a different user name is deleted from the store and
                    // treated as not found, so a new customer is added below. An error from that
                    // delete is thrown.
                    if (singleCustomer != null && singleCustomer.username != item.User)
                    {
                        ret.AddReturnedValue(await wooInstance.Instance().Customer_Delete(wooInstance, (int)singleCustomer.id.Value, sb, token));
                        ret.throwExceptionIfError();
                        singleCustomer = null;
                    }
                    // A match with the same user name is adopted. A mapping to its id is saved
                    // now, and it becomes the customer to update.
                    if (singleCustomer != null)
                    {
                        line = 45;
                        saveConnection = new WebWooMapping()
                        {
                            DepId = (int)wooInstance.DepId,
                            Guid = item.Guid,
                            Id = (int)sss.value.Single().id.Value,
                            WooEntityType = WooEntityType.Customer
                        };
                        line = 50;
                        await wooInstance.Dal.WooMapping.SaveAsync(saveConnection);

                        acc = sss.value.SingleOrDefault();
                    }

                }
                else
                {
                    // With a mapping, the current remote customer is loaded by its id. An error
                    // from the load is thrown into the catches below.
                    var acc79 = await wooInstance.Instance().Customer_GetAsync(wooInstance, saveConnection.Id, sb, token);
                    line = 890;
                    acc79.throwExceptionIfError();
                    acc = acc79.value;
                }

                line = 60;
                token.ThrowIfCancellationRequested();

                #region Add New Customer in WrodPress
                // With no remote customer, a new one is built from the item. Billing and shipping
                // both get country IR, and Mob2 is stored as meta data only when present. Its id
                // is the mapped id when a mapping exists, which makes the code below update the
                // customer rather than add it.
                if (acc is null)
                {
                    sb.AppendLine("Customer is null=>add new wpCustomer()");
                    line = 65;
                    acc = new WooCommerceNET.WooCommerce.v3.Customer
                    {
                        id = saveConnection?.Id,
                        first_name = item.Name,
                        last_name = item.Family,
                        username = item.User,
                        role = "customer",
                        billing = new WooCommerceNET.WooCommerce.v3.CustomerBilling()
                        {
                            address_1 = item.Address1,
                            address_2 = item.Address2,
                            country = "IR",
                            first_name = item.Name,
                            last_name = item.Family,
                            phone = item.Mob1,
                            email = item.Email
                        },
                        shipping = new WooCommerceNET.WooCommerce.v3.CustomerShipping
                        {
                            address_1 = item.Address1,
                            address_2 = item.Address2,
                            country = "IR",
                            first_name = item.Name,
                            last_name = item.Family
                        },
                        meta_data = string.IsNullOrEmpty(item.Mob2) ? null : new List<WooCommerceNET.WooCommerce.v2.CustomerMeta>()
                        {
                            new WooCommerceNET.WooCommerce.v2.CustomerMeta()
                            {
                                key="Mob2",
                                value=item.Mob2
                            }
                        }
                    };

                    if (string.IsNullOrEmpty(item.Password))
                    {
                        // A missing password gets a random one from CreateRandomPassword, so a new
                        // customer is not created with an empty password.
                        acc.password = CreateRandomPassword();
                        sb.AppendLine($"🔑#Password_Is_Empty create random password for UserName:{item.User}");
                    }
                    else
                    {
                        acc.password = item.Password;
                        sb.AppendLine("🔑#Password_Is_Valid");
                    }

                    if (string.IsNullOrEmpty(item.Email))
                    {
                        // A missing email is replaced by a generated address built from a new Guid
                        // with its dashes removed, and the billing email is set to the same value.
                        acc.email = $"ValleBex_{Guid.NewGuid().ToString().Replace("-", "")}@PelvoLor.com";
                        acc.billing.email = acc.email;
                        sb.AppendLine($"✉️#Email_Is_Empty create random email:{acc.email}");
                    }
                    else
                    {
                        acc.email = item.Email;
                        acc.billing.email = item.Email;
                        sb.AppendLine($"✉️#Email_Is_Valid email:{item.Email}");
                    }
                    line = 70;
                }
                #endregion
                else
                {
                    // An existing remote customer is modified by the change tracker using the
                    // item's values. The picture CRCs passed at this point are still 0.
                    acc = service.Proccess(acc, item, sb, crcPicFace, crcPicSign);

                }

                line = 80;
                token.ThrowIfCancellationRequested();

                // The avatar is touched only when the settings allow it and PicFace names a real
                // picture. An empty value, or one starting with noimage or notfound in any letter
                // case, is skipped.
                if (wordPressSettings.ChangePicFace &&
                    !string.IsNullOrEmpty(item.PicFace) &&
                    !item.PicFace.ToLower().StartsWith("noimage") &&
                    !item.PicFace.ToLower().StartsWith("notfound"))
                {
                    line = 90;
                    string avatarPath;
                    // Picture values that already point at one fixed host are used as given. Any
                    // other value is turned into a URL by Negasht and escaped.
                    if (item.PicFace.ToLower().Contains("http://weldara.ir") || item.PicFace.ToLower().Contains("https://weldara.ir"))
                    {
                        avatarPath = item.PicFace;
                    }
                    else
                    {
                        avatarPath = Uri.EscapeUriString(await Negasht.GetUrlAsync(FileManagement_Parts.Customers, wooInstance.DepId, item.PicFace));
                    }
                    // The URL is mapped back to a local file path. If no file exists there, the
                    // avatar is left as it is and crcPicFace stays 0.
                    var ss = await Negasht.WindowsPathAsync(avatarPath);
                    string filePath = ss;

                    line = 100;
                    if (File.Exists(filePath))
                    {
                        line = 110;
                        // CRC32 of the file's bytes. The mapping's Crc field holds this value from
                        // the last save.
                        crcPicFace = Crc32Algorithm.Compute(File.ReadAllBytes(filePath));
                        // A new avatar URL is set when there is no mapping, when the stored CRC is
                        // 0, or when it differs. With a matching CRC, the remote customer's
                        // current avatar URL is fetched and kept, or an empty string is used if it
                        // has none. A fetch error is thrown.
                        if (saveConnection is null || saveConnection.Crc == 0 || saveConnection.Crc != crcPicFace)
                        {
                            acc.avatar_url = await Negasht.GetUrlAsync(FileManagement_Parts.PicCustomer, wooInstance.DepId, item.PicFace);
                        }
                        else
                        {
                            line = 120;
                            var avatarExist = await wooInstance.Instance().Customer_GetAsync(wooInstance, saveConnection.Id, sb, token);
                            if (avatarExist.HasError)
                                throw new Exception(avatarExist.ErrorMessage);
                            acc.avatar_url = avatarExist?.value?.avatar_url ?? "";
                        }
                    }
                }


                line = 130;
                token.ThrowIfCancellationRequested();

                #region update wooCustomer
                // A positive id means the customer exists in the store because it was loaded,
                // adopted, or built with the mapped id, so it is updated. Otherwise it is added.
                if (acc.id > 0)
                {
                    line = 140;
                    var res = await wooInstance.Instance().Customer_Update(wooInstance, int.Parse(acc.id.Value.ToString()),
                        item.Guid, acc, service.CrcFields, crcPicFace, crcPicSign, sb, token);
                    if (res.HasError)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, $"{res?.exception?.message}//{res.ErrorMessage}");
                        // An update error ends the save with that error. The mapping's stored CRCs
                        // are left unchanged.
                        if (ret.HasError)
                        {
                            sb.AppendLine("‼️111=>ret has error!");
                            return ret;
                        }
                    }

                    line = 150;
                    // The stored picture CRC and field CRC are refreshed only after a successful
                    // update.
                    wooInstance.Dal.WooMapping.UpdateCrc(new WebWooMapping
                    {
                        Id = int.Parse(acc.id.Value.ToString()),
                        Guid = saveConnection.Guid,
                        WooEntityType = WooEntityType.Customer,
                        DepId = (int)wooInstance.DepId,
                        Crc = crcPicFace,
                        CrcProcessFields = service.CrcFields
                    });
                }
                #endregion
                else
                {
                    line = 16000;
                    // The add call receives the item Guid and a caller tag. A null customer coming
                    // back is treated as a failure, and no mapping is written.
                    var customer = wooInstance.Instance().Customer_Add(wooInstance, acc, item.Guid, $"woocustomer.saveAsync", sb: sb, token: token);
                    line = 16001;
                    var resEntityAdd = await customer;
                    line = 1601;
                    acc = resEntityAdd.value;
                    line = 1602;
                    if (acc == null)
                    {
                        line = 1603;
                        {
                            ret.AddReturnedValue(ReturnedState.Error, $"res:{resEntityAdd?.exception?.message}\r\n" + resEntityAdd.ErrorMessage + "\r\nخطا در تعریف شخص جدید خروجی نال است // customer = await wooInstance.Instance().Customer_Add(customer);");
                            line = 1605;
                        }
                        if (ret.HasError)
                        {
                            sb.AppendLine("‼️RetHasErro222");
                            return ret;
                        }
                    }

                    line = 180;
                    // The new remote id is saved together with both CRCs, so the next run updates
                    // this customer instead of adding it again.
                    await wooInstance.Dal.WooMapping.SaveAsync(new WebWooMapping
                    {
                        Guid = item.Guid,
                        WooEntityType = WooEntityType.Customer,
                        Id = int.Parse(acc.id.Value.ToString()),
                        DepId = (int)wooInstance.DepId,
                        Crc = crcPicFace,
                        CrcProcessFields = service.CrcFields
                    });
                }

                line = 190;
                perf.Stop();
                System.Diagnostics.Debug.WriteLine($"************************************\r\nsave customer to wordPress ElapsedMilliseconds :{perf.ElapsedMilliseconds}\r\n********************************************");
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is recorded and is not retried.
                sb.AppendLine($"CancellException:{e.Message}");
                ret.AddReturnedValue(e);
            }
            catch (KeyNotFoundException e)
            {
                // A KeyNotFoundException drops the local mapping and leaves ret without an error,
                // so a later run starts from the no-mapping path.
                sb.AppendLine($"KeyNotFoundException:{e.Message}");
                await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.Customer, wooInstance.DepId, item.Guid);
            }
            catch (ArgumentException e)
            {
                // Argument errors are logged and recorded but are not retried.
                sb.AppendLine($"ArgumentException:{e.Message}");
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}//خطا در لایه بالاتر هندل شده است");
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                sb.AppendLine($"Exception:{e.Message}");
                // Retries count down across both methods. With tryCount 2, a failure calls
                // CatchErrors with 1, which retries SaveAsync with 0. A second failure then skips
                // CatchErrors and is logged and recorded. So 2 gives two attempts, and 1 gives
                // only one, because CatchErrors with 0 records the error without retrying.
                if (tryCount > 0)
                {
                    return await CatchErrors(wooInstance, item, e, (short)(tryCount - 1), token, ret, crcPicFace, crcPicSign, service?.CrcFields ?? 0, sb);
                }

                WebErrorLog.ErrorLogInstance.StartLog(e, $"SaveSingle/Line:{line}//depId:{depId}//cus:{item.ToStringJson()}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Runs after every return in the try block, including early exits. It appends the
                // timing and the outcome of ret to the item's log builder.
                sb.AppendLine($"Finishe time:{DateTime.Now}");
                sb.AppendLine($"⌛️#CustomerSave_Elasppes_time:{perf.ElapsedMilliseconds:N0}(ms)");
                if (ret.HasError)
                {
                    sb.AppendLine("❌❌❌❌");
                    sb.AppendLine("#خطا_در_ذخیره_شخص");
                    sb.AppendLine($"➡️Ret.Errors❌=>{ret.ErrorMessage}");
                }
                else
                    sb.AppendLine("✅#ثبت_موفق_شخص");
                if (ret.HasWarning) sb.AppendLine($"➡️Ret.Warnings⚠️=>{ret.WarningMessage}");
                if (ret.HasInformation) sb.AppendLine($"➡️Ret.Informations🔵=>{ret.InformationMessage}");
            }

            return ret;
        }
        /// <summary>
        /// Fills 24 bytes from the cryptographic generator and encodes them as Base64. 24 bytes
        /// form 8 groups of 3, so the result is always 32 characters with no padding.
        /// </summary>
        private static string CreateRandomPassword()
        {
            var bytes = new byte[24];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Recovery step between single-save attempts. Depending on the exception message, it
        /// clears a stale mapping, links to an existing store customer with the same email, or
        /// waits longer for overload errors. It then calls SaveAsync again with tryCount reduced by
        /// one. With tryCount 0 it only records ex in ret, and exceptions raised in here are logged
        /// and recorded without another retry.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> CatchErrors(WooInstance wooInstance,
            WebCus item,
            Exception ex,
            short tryCount,
            CancellationToken token,
            ReturnedSaveFuncInfo ret,
            long crcPicFace, long crcPicSign, long crcProcessedFields,
            StringBuilder sb)
        {
            using var asyncJaegerMonitor = new JaegerMonitor();
            var line = 0;

            try
            {
                sb.AppendLine("❌❌CatchErrors");
                line = 1;
                if (tryCount > 0)
                {
                    line = 2;
                    // An invalid remote id means the mapping is stale. Dropping it makes the next
                    // attempt search the store by user name or email.
                    if (ex.Message.ToLower().Contains("woocommerce_rest_invalid_id".ToLower()))
                    {
                        line = 3;
                        await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.Customer, wooInstance.DepId, item.Guid);
                        line = 4;
                    }
                    // When the store rejects a duplicate email, customers with that email are
                    // looked up. A lookup error ends the method here without a retry.
                    if (ex.Message.ToLower().Contains("registration-error-email-exists".ToLower()))
                    {
                        line = 5;
                        var cusGetAllResult = await wooInstance.Instance().Customer_GetAllByUserName_Or_EMail(wooInstance, eMail: item.Email, sb: sb, token: token);
                        line = 6;
                        if (cusGetAllResult.HasError)
                        {
                            line = 7;
                            ret.AddReturnedValue(ReturnedState.Error, $"{cusGetAllResult.exception?.message}//{cusGetAllResult.ErrorMessage}");
                            line = 8;
                            return ret;
                        }
                        line = 9;
                        if (cusGetAllResult.value != null && cusGetAllResult.value.Any())
                        {
                            // The first match is updated with its own remote data and the passed
                            // CRCs, then mapped to the item's Guid, so the retry below finds a
                            // mapping and takes the update path.
                            var cus = cusGetAllResult.value.FirstOrDefault();
                            await wooInstance.Instance().Customer_Update(wooInstance, (int)cus.id.Value,
                                item.Guid, cus, crcProcessedFields, crcPicFace, crcPicSign, sb, token);

                            await wooInstance.Dal.WooMapping.SaveAsync(new WebWooMapping()
                            {
                                Guid = item.Guid,
                                WooEntityType = WooEntityType.Customer,
                                Id = int.Parse(cus.id.Value.ToString()),
                                DepId = (int)wooInstance.DepId,
                                Crc = crcPicFace,
                                CrcProcessFields = crcProcessedFields
                            });
                        }
                        line = 10;
                    }
                    else if (ex.Message.ToLower().Contains("503 Service Unavailable".ToLower()) ||
                            ex.Message.ToLower().Contains("508 Resource Limit Is Reached".ToLower()))
                    {
                        line = 16;
                        await Task.Delay(120000);
                    }
                    else
                    {
                        line = 17;
                        await Task.Delay(60000);
                    }
                    line = 18;
                    // The retry gets tryCount minus one and the same log builder. Its own result
                    // is returned in place of ret.
                    return await SaveAsync(item, wooInstance, token, (short)(tryCount - 1), sb);
                }
                else
                {
                    line = 19;
                    ret.AddReturnedValue(ex, "");

                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"line:{line}//depId:{wooInstance.DepId}//Exception:{ex.Message}//data:{item.ToStringJson()}");
                ret.AddReturnedValue(exp, "");
            }
            return ret;
        }
    }
}
