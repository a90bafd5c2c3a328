/*
 * Pushes product groups from incoming packets to a WooCommerce store as product categories, and
 * keeps a local mapping from each group's Guid to the remote category id. SendPacketAsync parses
 * the packet and picks a path by action. A read response is filtered by the user's access, split
 * into groups to save and groups to delete, and both sets run concurrently. Saving a group first
 * saves its parent recursively, then updates or creates the remote category and records the
 * mapping with its CRCs. Save and delete for one department and group are serialized through a
 * per-key semaphore, and a static hash of the last stored fields lets unchanged groups skip all
 * remote work.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using Server.Core.Connection;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    /// <summary>
    /// Holds only static members, so the semaphore and hash caches are shared by every store
    /// instance in the process and separated only by the department id in their keys.
    /// </summary>
    public class WooPrdGroup
    {        
        #region static and priv vars:

        /// <summary>
        /// Maps a "depId_guid" key to the CRC of the group's fields at the point SetHashe last ran,
        /// either after a successful save or after the change process found nothing to send. It
        /// lives only in process memory, so after a restart every group goes through the full check
        /// again.
        /// </summary>
        private static ConcurrentDictionary<string, long> _hashedSentData2Wp = new ConcurrentDictionary<string, long>();
        /// <summary>
        /// Holds one single-slot semaphore per "depId_guid" key, shared by the save and delete
        /// paths so that work on the same group never overlaps; entries are added here and not
        /// removed.
        /// </summary>
        private static ConcurrentDictionary<string, SemaphoreSlim> _semaphoreSingleGroup = new ConcurrentDictionary<string, SemaphoreSlim>();
        #endregion
        #region send packet to executer

        /// <summary>
        /// Entry point for a product group packet. A ReadResponse saves the allowed active groups
        /// and deletes the rest, then hands a sync-done packet to the connection. A Delete removes
        /// the listed groups and then hands back a delete response. Any other action falls through
        /// the switch untouched and is logged as a success. Failures are recorded in ret and logged
        /// rather than thrown to the caller.
        /// </summary>
        public static async Task SendPacketAsync(Packet packet, WooInstance wooInstance, CancellationToken cancelationToken)
        {
            var ret = new ReturnedSaveFuncInfo();
            var okLog = new StringBuilder();
            var errorLog = new StringBuilder();
            // Passed to CreateLinkedToken and always resolved in the finally block with true on
            // success and false on error. Whatever observes the linked token therefore learns when
            // this packet finished.
            var doneTask = new TaskCompletionSource<bool>();
            short depId = wooInstance?.DepId ?? -1;
            var sw = Stopwatch.StartNew();
            // Starts as the default token, so the finally block can read IsCancellationRequested
            // safely even if creating the linked token threw.
            CancellationToken saveToken = default;
            try
            {

                errorLog.AppendLine(
                        "#گروه_کالا\r\n" +
                        $"#PacketAction : {packet.GetPacketActionName()}({packet.PacketActions})({packet.GetPacketActionEnumName()})\r\n" +
                        $"#DepId_{depId}\r\n" +
                        $"#StartTime: {DateTime.Now}\r\n" +
                        $"#WpHost: {wooInstance.HostName}");
                saveToken = wooInstance.connection.CreateLinkedToken(cancelationToken, doneTask, 1800000).Token;
                // Items may come back null. The ReadResponse branch treats that as nothing to do,
                // and the Delete branch passes it to DeleteAsync, which returns an empty result
                // for null.
                var items = packet.PacketContents.FromJson<List<WebPrdGroup>>(true);
                errorLog.AppendLine($"تعداد:{items?.Count ?? 0}");
                // The raw action value is cast straight to the enum, so a value with no matching
                // case does nothing and ret stays free of errors.
                PrdGroupActions actions = (PrdGroupActions)packet.PacketActions;
                switch (actions)
                {
                    case PrdGroupActions.ReadResponse:
                        {
                            // An empty response ends the branch without sending a sync-done
                            // packet.
                            if (items == null || !items.Any())
                            {
                                errorLog.AppendLine("#SkipReason:ReadResponse_items_null_or_empty");
                                break;
                            }
                            var nonNullItems = items.Where(w => w != null).ToList();
                            // ApplyAccessAsync returns null when no filtering applies or it fails;
                            // the fallback then treats every non-null item as accessible. ToList
                            // also materializes the lazy filter once, so it is not evaluated again
                            // below.
                            var accessedItems = (await ApplyAccessAsync(nonNullItems, wooInstance))?.ToList() ?? nonNullItems;
                            var allowedGuids = new HashSet<Guid>(accessedItems.Select(a => a.Guid));

                            // Groups the user may not access are removed from the store rather
                            // than ignored.
                            var itemToSaveOrDelete = nonNullItems.Where(p => !allowedGuids.Contains(p.Guid)).ToList();
                            var itemsToSave = accessedItems.Where(w => w.Status).ToList();
                            // For example, with A active and allowed, B inactive and allowed, and
                            // C not allowed, the save list is [A] and the delete list is [C, B].
                            // The GroupBy keeps only the first entry for each Guid, so a
                            // duplicated group is deleted once.
                            var itemsToDelete = itemToSaveOrDelete.Concat(accessedItems.Where(w => !w.Status)).GroupBy(g => g.Guid).Select(g => g.First()).ToList();
                            errorLog.AppendLine($"ApplyAccess → Save:{itemsToSave.Count}_Delete:{itemsToDelete.Count}");
                            // Deletes and saves run at the same time. Any clash on one group is
                            // resolved by the per-group semaphore, which both paths take.
                            var returnedMultipleTasks = await Task.WhenAll(
                                        DeleteAsync(itemsToDelete, wooInstance, saveToken),
                                        SaveAsync("SendPacketAsync. type is [PrdGroupActions.ReadResponse]",
                                        itemsToSave, wooInstance, saveToken)
                                    );
                            ret.AddReturnedValue(returnedMultipleTasks);
                            // The sync-done packet goes out only when both the delete and the save
                            // results are free of errors.
                            if (!ret.HasError)
                            {
                                var done = Sync.GenerateSyncDone(EntityPart.ProductGroup, packet.PartitionId);
                                await wooInstance.connection.RecievePacketAndParse(done, wooInstance.connection.Context, wooInstance.connection.Guid, wooInstance.connection.Ip, okLog);
                            }
                            break;
                        }
                    case PrdGroupActions.Delete:
                        {
                            // Cancellation is checked before and after the delete, so a cancelled
                            // token leads to the OperationCanceledException handler instead of a
                            // delete response.
                            saveToken.ThrowIfCancellationRequested();
                            var current = await DeleteAsync(items, wooInstance, saveToken);
                            ret.AddReturnedValue(current);
                            saveToken.ThrowIfCancellationRequested();
                            ret.throwExceptionIfError();
                            if (!ret.HasError)
                            {
                                var delResponse = Sync.GenerateDeleteResponse(EntityPart.ProductGroup, packet.PartitionId);
                                await wooInstance.connection.RecievePacketAndParse(delResponse, wooInstance.connection.Context, wooInstance.connection.Guid, wooInstance.connection.Ip, okLog);
                            }
                        }
                        // Returns instead of breaking; the finally block still runs and resolves
                        // doneTask.
                        return;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is stored as an error on ret, so doneTask is completed with false.
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                errorLog.AppendLine($"❌Exception:{ex.Message}");
                ret.AddReturnedValue(ex, "");
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{wooInstance.DepId}");
            }
            finally
            {
                // Collects timing, cancellation and the final error, warning and information
                // messages into the packet log before doneTask is resolved.
                errorLog.AppendLine($"⏰elapsedTime:{sw.ElapsedMilliseconds:N0}(ms)\r\n" +
                    $"FinishedTime:{DateTime.Now}");
                if (saveToken.IsCancellationRequested)
                    errorLog.AppendLine("❌❌#Token_Has_Been_Canceled");
                if (ret.HasError)
                    errorLog.AppendLine($"❤️❤️RetHasError:{ret.ErrorMessage}");
                else
                    errorLog.AppendLine($"💚💚Success!!");
                if (ret.HasWarning)
                    errorLog.AppendLine($"⚠️RetHasWarning:{ret.WarningMessage}");
                if (ret.HasInformation)
                    errorLog.AppendLine($"🔵RetInfo:{ret.InformationMessage}");
                doneTask.TrySetResult(!ret.HasError);
            }

        }

        #endregion
        #region Apply account access

        /// <summary>
        /// Returns a lazily filtered sequence, or null when no filter applies. Null is returned
        /// when the connection is missing, the connection is not in the accounting family, the list
        /// is null or empty, or an exception occurs. Callers must treat null as "allow everything".
        /// </summary>
        private static async Task<IEnumerable<WebPrdGroup>> ApplyAccessAsync(IEnumerable<WebPrdGroup> lst, WooInstance wooInstance)
        {
            try
            {
                if (wooInstance?.connection is not { } conn || !conn.IsAccountingFamily || lst is not { } items || !items.Any())
                    return null;
                var userAccInfo = await conn.GetUserAccInfoAsync();
                // Special groups are dropped only when the permission is explicitly false; a
                // missing permission (null) leaves them in.
                if (userAccInfo?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas == false)
                {
                    lst = lst.Where(e => !e.Special);
                }
                // An allow-list by Guid takes priority. The allow-list by numeric Id is consulted
                // only when the Guid list is null or empty, and when both are empty there is no
                // list restriction.
                if (userAccInfo?.UserAccess?.PrdGroupListGuid?.Any() == true)
                {
                    lst = lst.Where(e => userAccInfo.UserAccess.PrdGroupListGuid.Any(e2 => e2.Equals(e.Guid)));
                }
                else if (userAccInfo?.UserAccess?.PrdGroupList?.Count > 0)
                {
                    lst = lst.Where(e => userAccInfo.UserAccess.PrdGroupList.Any(e2 => e2.Equals(e.Id)));
                }
                return lst;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"WooPrdGroup.ApplyAccessAsync_depId:{wooInstance?.DepId ?? -1}");
            }
            return null;
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves the groups one at a time in list order and stops at the first error, returning the
        /// results gathered so far. Cancellation is rethrown so the caller's cancel handling runs.
        /// The line variable only marks progress for the error log.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveAsync(string caller, List<WebPrdGroup> items, WooInstance wooInstance, CancellationToken token)
        {
            if (items == null)
                return new ReturnedSaveFuncInfo();
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                foreach (WebPrdGroup prdGroup in items)
                {
                    token.ThrowIfCancellationRequested();
                    line = 7;
                    var singleSaveSb = new StringBuilder();
                    // Each group gets its own log builder, which is not kept once that group's
                    // save returns.
                    singleSaveSb.AppendLine($"SaveListCategories. count:{items?.Count} caller:{caller}");
                    ret.AddReturnedValue(await SaveAsync(singleSaveSb, prdGroup, wooInstance, token));
                    line = 8;
                    if (ret.HasError)
                        return ret;
                    line = 9;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex,
                      "Save(List<WebPrdGroup>)\r\n" +
                    $"Line:{line}\r\n"
                    + $"depId:{wooInstance.DepId}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Saves one group and returns the resulting remote category in value, or null when nothing
        /// was sent. The steps run in order: validate the department, normalize name and slug, and
        /// check that group sync is enabled. Under the group's semaphore it then skips the group if
        /// its hash is unchanged, saves the parent first, and finds the remote category through the
        /// mapping, an existing store category or a new one. Finally it applies the change process,
        /// updates or adds the category, and stores the mapping and hash. stackCount limits the
        /// depth of parent recursion.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ProductCategory>> SaveAsync(StringBuilder sb, WebPrdGroup prdGroup, WooInstance wooInstance, CancellationToken token, short stackCount = 0)
        {
            var sw = Stopwatch.StartNew();
            // sw2 measures only the wait for the semaphore and is stopped once it is held. The
            // finally block subtracts it from sw to report the working time on its own. On early
            // returns before the guard, both timers run to the end.
            var sw2 = Stopwatch.StartNew();
            int line = 1;

            var ret = new ReturnedSaveFuncInfoWithValue<ProductCategory>();
            short depId;
            SemaphoreSlim? semaphoreSingleGroup;
            WebUser? user;
            SemaphoreUtil semaphoreGroup;
            ProductCategory remoteGroup;
            WooSyncProductGroupSettings? settings;
            WebWooMapping? existsOnMap;
            ChangeProcess.WooSyncProductGroupProcess? productProcess;

            depId = wooInstance?.DepId ?? -1;

            // Thrown before the try block, so an invalid department propagates to the caller
            // instead of becoming an error result.
            if (!(depId > 0))
                throw new ArgumentException($"connection is disposed or depid is not valid:{depId}");

            if (sb == null)
                sb = new StringBuilder();

            // A null group gets a key with a fresh random Guid, so it never shares a semaphore
            // with another call; the null check that returns follows just below.
            semaphoreSingleGroup = GetSemaphore(depId, prdGroup?.Guid ?? Guid.NewGuid());

            try
            {
                sb.AppendLine($"⏰ {DateTime.Now}");
                if (prdGroup == null)
                    return ret;
                prdGroup.Name = Text.WordPressFixName(prdGroup.Name);
                // If the fixed name produces an empty slug, a fixed placeholder name is used so
                // the category always has a usable name and slug.
                if (prdGroup?.Name?.Trim().WordPressFixSlugOrSku() is null or { Length: 0 })
                    prdGroup.Name = "نام گروه کالا";
                if (string.IsNullOrEmpty(prdGroup.Slug))
                    prdGroup.Slug = Text.WordPressFixSlugOrSku(prdGroup.Name);

                user = await wooInstance.connection.GetUserAsync();
                // When group sync is switched off, the result carries information only, not an
                // error. SendPacketAsync and the list save therefore carry on as if the group
                // succeeded.
                if (!user.WordPressSyncSettings.Product.ChangeGroup)
                {
                    string msg = "ارسال گروه های کالا غیر فعال است.";
                    sb.AppendLine(msg);
                    ret.AddInformation(msg);
                    return ret;
                }
                line = 500;
                using (semaphoreGroup = await Utilities.GaurdAsync(semaphoreSingleGroup, true, $"WooPrdGroup.SaveAsync({wooInstance.DepId})_Guid({prdGroup.Guid})_Name({prdGroup.Name})", 600 * 1000, token))
                {
                    sw2.Stop();
                    sb.AppendLine($"SaveCategoryAsync... stack:{stackCount} Name:{prdGroup.Name}");
                    // The hash is taken after name and slug normalization and compared with the
                    // value SetHashe stored on an earlier pass. A match skips every remote call; a
                    // missing entry reads as 0.
                    var lastHashed = CalcHashe(prdGroup);
                    var oldHasheValue = GetHashe(depId, prdGroup);
                    if (lastHashed == oldHasheValue)
                    {
                        line = 550;
                        sb.Append(@"LastData hash is as same as this.
so deletect not needed to send telegram.
✅Success!");
                        ret.AddInformation("previews hash is as same as current.");
                        return ret;
                    }
                    line = 560;
                    // Counts nesting depth through parent saves: the top call raises 0 to 1, its
                    // parent raises 1 to 2, and so on. A sixteenth nested level reaches 16 and
                    // throws, which the generic catch below turns into an error result.
                    stackCount++;
                    if (stackCount > 15)
                        throw new StackOverflowException($"StackSount:{stackCount}");
                    sb.AppendLine("SavingSingleCategory...");
                    token.ThrowIfCancellationRequested();
                    prdGroup.Name = prdGroup.Name.Replace("#", "");
                    line = 570;
                    remoteGroup = null;

                    // Parents are saved first only when parent sync is enabled and a parent Guid
                    // is set. Otherwise remoteGroup stays null and ProcessAsync receives no
                    // parent.
                    if (user?.WordPressSyncSettings.ProductGroup.ChangeParent == true && (prdGroup.ParentGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        line = 5801;
                        var parentPrd = await wooInstance.Dal.ProductGroup.LoadDataAsync(depId, prdGroup.ParentGuid.Value, token, 10);
                        line = 5802;
                        token.ThrowIfCancellationRequested();
                        line = 5803;
                        sb.AppendLine($"saving parent category... child is({prdGroup.Guid}/{prdGroup.Name}) parent is({parentPrd?.Guid ?? Guid.Empty}/{parentPrd?.Name ?? "فاقد والد"})");
                        line = 5804;
                        // Recursion passes the same log builder and the raised stackCount. The
                        // parent key differs from this group's, so it uses another semaphore.
                        var parentCategoryRet = await SaveAsync(sb, parentPrd, wooInstance, token, stackCount);
                        line = 590;
                        token.ThrowIfCancellationRequested();
                        ret.AddReturnedValue(parentCategoryRet, false);
                        if (ret.HasError)
                        {
                            line = 600;
                            sb.AppendLine($"❌Error on save parent:{parentCategoryRet.ErrorMessage}");
                            return ret;
                        }
                        line = 610;
                        // The parent's value is null when its own save sent nothing, for example
                        // an unchanged hash, no changes, or sync disabled. In that case the parent
                        // category is read from the store by its mapped id, and a parent with no
                        // mapping or no remote record is an exception.
                        remoteGroup = parentCategoryRet.value;
                        if (remoteGroup == null)
                        {
                            line = 620;
                            var existsCatOnMapping = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductCategory, prdGroup.ParentGuid.Value, (int)wooInstance.DepId);
                            if (wooInstance == null)
                                throw new NullReferenceException($"wooInstance is null!!${$"DepId:{depId}\r\n"}" + $"Group:{prdGroup.ToStringJson(false)}");
                            if (wooInstance?.Instance() == null)
                                throw new NullReferenceException($"wooInstance.instance() is null!!!!\r\n" + $"DepId:{depId}\r\n" + $"Group:{prdGroup.ToStringJson(false)}");
                            if (existsCatOnMapping == null)
                                throw new NullReferenceException($"ParentId is null!!!!\r\n" + $"DepId:{depId}\r\n" + $"Group:{prdGroup.ToStringJson(false)}\r\n" + $"sb:{sb}");
                            WooResult<ProductCategory> retByIdCategory = await wooInstance.Instance().Category_Get($"parentHasNotChanged.So get parent from wp.", sb, wooInstance, existsCatOnMapping.Id, token);
                            ret.AddReturnedValue(retByIdCategory, false);
                            if (ret.HasError)
                                return ret;
                            remoteGroup = retByIdCategory.value;
                            line = 630;
                            if (remoteGroup == null)
                                throw new Exception("Parent category is null!!!!");
                        }
                    }
                    line = 6;
                    settings = user.WordPressSyncSettings.ProductGroup;
                    token.ThrowIfCancellationRequested();
                    line = 700;
                    // The mapping links this group's Guid to a remote category id and stores the
                    // CRCs from the last send.
                    existsOnMap = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductCategory, prdGroup.Guid, (int)wooInstance.DepId);
                    line = 720;
                    // When the group is not mapped, both stored CRCs are 0, so the process
                    // compares against 0.
                    productProcess = new(wooInstance, prdGroup, existsOnMap?.CrcProcessFields??0, existsOnMap?.Crc ?? 0,  settings);
                    line = 721;
                    // No field changes since the mapped CRC: the hash is recorded so later calls
                    // stop at the cheaper hash check, and value stays null.
                    if (!productProcess.HasChanges)
                    {
                        line = 722;
                        sb.AppendLine("✅process detect not need to send prdGroup to wp." + Environment.NewLine + $"because({prdGroup.Name}) not changed_OldCrc:{existsOnMap?.CrcProcessFields??0}_NewCrc:{productProcess.CrcFields}");
                        WooPrdGroup.SetHashe(prdGroup, depId);
                        return ret;

                    }

                    line = 725;
                    token.ThrowIfCancellationRequested();
                    // A mapped group is read back from the store first, so ProcessAsync can update
                    // the existing category.
                    if (existsOnMap != null)
                    {
                        line = 702;
                        WooResult<ProductCategory> getById = await wooInstance.Instance().Category_Get($"WooPrdGroup.SaveAsync({prdGroup.Name})_stackCount:{stackCount}_existsCatOnMapping!=null", sb, wooInstance, existsOnMap.Id, token);
                        line = 703;
                        ret.AddReturnedValue(getById);
                        line = 704;
                        if (ret.HasError)
                        {
                            line = 705;
                            sb.AppendLine($"❌after existsCatOnMapping. ret has error:{ret.ErrorMessage}");
                            return ret;
                        }
                        line = 706;
                        ret.value = getById.value;
                        line = 707;
                        // The mapping points to a category the store no longer has. The mapping
                        // row is deleted, existsOnMap is cleared, and the code falls through to
                        // linking or creating a category.
                        if (ret.value == null)
                        {
                            line = 708;
                            string errMsg = $"باید بررسی شود\r\nمعنی این است که ما یک گروه کالا را در هاست مون مپ کردیم در صورتی که در ورد پرس چنین گروهی نیست\r\nباید از مپینگ مون پاک اش کنیم.\r\n{$"#DepId_{depId}\r\n" + $"#Id_{existsOnMap.Id}\r\n" + "#CatName_" + prdGroup.Name}";
                            line = 709;
                            sb.AppendLine(errMsg);
                            line = 710;
                            Log.Error(sb.ToString());
                            line = 711;
                            var delRet = ret;
                            delRet.AddReturnedValue(await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.ProductCategory, wooInstance.DepId, prdGroup.Guid));
                            existsOnMap = null;
                            sb.AppendLine("‼️category exists on mapping but not found on wp");
                        }
                        else
                            sb.AppendLine("✅ category found on mapping and exists on wp.");
                    }
                    // Only reached without a remote category. Asks WooPendingRequests to find a
                    // matching category already in the store, and any error here is rethrown into
                    // the generic catch.
                    if (ret.value == null)
                    {
                        var byCrc = await WooPendingRequests.LinkExistsAccountingProductCategory_ToWp(sb, prdGroup, wooInstance, token);
                        ret.AddReturnedValue(byCrc);
                        ret.throwExceptionIfError();
                        if (ret.value != null)
                            sb.AppendLine("👀category has been found on wp.");
                    }
                    if (ret.value == null)
                    {
                        sb.AppendLine("💥Add category.");
                        // A null id makes the id > 0 test below choose the add path.
                        ret.value = new ProductCategory() // new item
                        {
                            id = null,
                            name = prdGroup.Name,
                            slug = prdGroup.Slug
                        };
                        if (string.IsNullOrEmpty(ret.value.slug))
                            ret.value.slug = Text.WordPressFixSlugOrSku(prdGroup.Name);
                    }
                   
                    // ProcessAsync builds the final category from the group, the settings and the
                    // parent, and its value replaces ret.value for the update or add below.
                    var productConvReturn = await productProcess.ProcessAsync(sb, ret.value, remoteGroup, existsOnMap, token);
                    ret.AddReturnedValue(productConvReturn);
                    if (ret.HasError)
                        return ret;
                    else  
                        ret.value = productConvReturn.value;
                    // A positive id means the category exists remotely, either through the mapping
                    // or through linking. For a linked category with no mapping yet, a new mapping
                    // row is saved; otherwise only the stored CRCs are updated.
                    if (ret.value?.id > 0) // update
                    {
                        var updateRet = await wooInstance.Instance()
                                               .Category_Update(
                                                                sb,
                                                                $"WooPrdGroup.SaveAsync",
                                                                wooInstance,
                                                                (int)ret.value?.id,
                                                                ret.value,
                                                                token);
                        ret.AddReturnedValue(updateRet);
                        if (ret.HasError)
                        {
                            sb.AppendLine($"❌UpdateCategory returned error:{updateRet.ErrorMessage}");
                            return ret;
                        }
                        line = 31;
                        if (existsOnMap == null)
                        {
                            line = 32;
                            await wooInstance.Dal.WooMapping.SaveAsync(new WebWooMapping() { Id = (int)ret.value.id.Value, Guid = prdGroup.Guid, WooEntityType = WooEntityType.ProductCategory, DepId = (int)wooInstance.DepId, Crc = productProcess.CrcImage, CrcProcessFields = productProcess.CrcFields });
                        }
                        else
                        {
                            line = 33;
                            wooInstance.Dal.WooMapping.UpdateCrc(new WebWooMapping() { Id = existsOnMap.Id, Guid = prdGroup.Guid, WooEntityType = WooEntityType.ProductCategory, DepId = (int)wooInstance.DepId, Crc = productProcess.CrcImage, CrcProcessFields = productProcess.CrcFields });
                        }
                        line = 34;
                    }
                    else // add
                    {
                        line = 350;
                        token.ThrowIfCancellationRequested();
                        // A new category is added with the group's Guid and both CRCs. The local
                        // mapping is then saved with ret.value's id, or 0 when it has none.
                        var addRet = await wooInstance.Instance()
                                             .Category_Add(
                                                          sb, wooInstance, ret.value, prdGroup.Guid, productProcess.CrcFields,  productProcess.CrcImage, token);

                        token.ThrowIfCancellationRequested();
                        ret.AddReturnedValue(addRet);
                        if (ret.HasError)
                        {
                            sb.AppendLine($"❌AddCategory returned error:{addRet.ErrorMessage}");
                            return ret;
                        }
                        line = 351;
                        var map = new WebWooMapping() { Id = (int)(ret.value?.id ?? 0), Guid = prdGroup.Guid, WooEntityType = WooEntityType.ProductCategory, DepId = (int)wooInstance.DepId , Crc = productProcess.CrcImage, CrcProcessFields = productProcess.CrcFields};
                        line = 37;
                        token.ThrowIfCancellationRequested();
                        await wooInstance.Dal.WooMapping.SaveAsync(map);

                        token.ThrowIfCancellationRequested();
                    }
                    if (ret.HasError)
                        return ret;

                    // The hash is stored only on the success path, so any failed attempt is
                    // retried in full next time.
                    SetHashe(prdGroup, depId);
                    sb.AppendLine("🟢 #SaveCategory fineshed successfully!");
                }
            }
            catch (OperationCanceledException)
            {
                sb.AppendLine("❌OperationCanceledException");
                throw;
            }
            catch (Exception ex)
            {
                sb.AppendLine($"❌ExceptionOnSaveSingleCategory:{ex.Message}");
                WebErrorLog.ErrorLogInstance.StartLog(ex,
                        "SaveAsync(WebPrdGroup prdGroup)\r\n" +
                       $"#depId_on_start_{depId}\r\n" +
                       $"#DepId_{wooInstance.DepId}\r\n" +
                       $"#Line_{line}\r\n" +
                       $"#Item_" + prdGroup.ToStringJson(true));
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Reports working time and semaphore wait separately, as set up by sw and sw2.
                sb.AppendLine(
                    $"⏰ElapsedTime:{sw.ElapsedMilliseconds - sw2.ElapsedMilliseconds:N0}(ms){Environment.NewLine}" +
                    $"#SemaphoreTime:{sw2.ElapsedMilliseconds:N0}(ms)");
            }
            return ret;
        }

        #endregion
        #region Delete

        /// <summary>
        /// Deletes the groups one at a time and stops at the first error. The monitor is disposed
        /// when the method exits, and cancellation is rethrown.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> DeleteAsync(List<WebPrdGroup> items, WooInstance wooInstance, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            if (items == null || !items.Any())
                return new ReturnedSaveFuncInfo();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (WebPrdGroup prdGroup in items)
                {
                    token.ThrowIfCancellationRequested();
                    ret.AddReturnedValue(await DeleteAsync(prdGroup, wooInstance, token));
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,
                    "List" +
                    "//" +
                    $"depId:{wooInstance.DepId}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Removes one group's remote category and then its mapping, under the same per-group
        /// semaphore as SaveAsync. A group with no mapping counts as already deleted. Errors become
        /// part of the result instead of being thrown, except cancellation.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> DeleteAsync(WebPrdGroup prdGroup, WooInstance wooInstance, CancellationToken token)
        {
            var sb = new StringBuilder();
            var ret = new ReturnedSaveFuncInfo();
            var sw = Stopwatch.StartNew();
            var sw2 = Stopwatch.StartNew();
            short depId = -1;
            SemaphoreUtil semaphoreGroup = null;
            SemaphoreSlim semaphoreSingleGroup = null;
            try
            {
                if (prdGroup == null)
                    return ret;
                depId = wooInstance?.DepId ?? -1;
                semaphoreSingleGroup = GetSemaphore(depId, prdGroup.Guid);
                {
                    sb.AppendLine($"DeletePrdGroupAsync...\r\n" +
                        $"#DepId_{depId}\r\n" +
                        $"#Group_{prdGroup.Name} Guid({prdGroup.Guid})");
                    using (semaphoreGroup = await Utilities.GaurdAsync(semaphoreSingleGroup, true, $"PrdGroup_Add_deDeleteAsync({wooInstance.DepId})_Guid({prdGroup.Guid})_Name({prdGroup.Name})", 60 * 1000, token))
                    {
                        sw2.Stop();
                        token.ThrowIfCancellationRequested();
                        // A non-positive department raises an exception that the generic catch
                        // below records as an error result.
                        if (depId <= 0)
                            throw new OutOfMemoryException($"depId:{depId}");
                        var existGroup = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductCategory, prdGroup.Guid, (int)wooInstance.DepId);
                        token.ThrowIfCancellationRequested();
                        if (existGroup == null)
                        {
                            sb.AppendLine("✅#NotExistsOnMapping");
                            return ret;
                        }
                        token.ThrowIfCancellationRequested();
                        // The remote delete runs before the mapping row is removed. If the remote
                        // call fails, the mapping is kept, so a later delete can still find the
                        // category id.
                        ret.AddReturnedValue(await wooInstance.Instance().Category_Delete(wooInstance, existGroup.Id, true, token));
                        if (ret.HasError)
                        {
                            sb.AppendLine("❌#ErrorOnDeleteCategory!");
                            return ret;
                        }
                        token.ThrowIfCancellationRequested();
                        (ret).AddReturnedValue(await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.ProductCategory, wooInstance.DepId, prdGroup.Guid));
                        token.ThrowIfCancellationRequested();
                        sb.AppendLine("✅Delete has been successfully finished!");
                    }
                }
            }
            catch (OperationCanceledException)
            {
                sb.AppendLine($"❌DeleteGroup_OperationCanceledException");
                throw;
            }
            catch (Exception ex)
            {
                sb.AppendLine($"❌DeleteGroupHasError:{ex.Message}");
                WebErrorLog.ErrorLogInstance.StartLog(ex,
                    $"item" + "//" +
                    $"DepId:{wooInstance.DepId}, Item:{PacketParser.Json.ToStringJson(prdGroup, false)}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion
        #region Privs functions/Methods

        /// <summary>
        /// Builds the key shared by both caches, for example department 12 and a group Guid g give
        /// "12_g".
        /// </summary>
        private static string GetKey(short depId, Guid guid) => $"{depId}_{guid}";
        private static SemaphoreSlim GetSemaphore(short depId, Guid groupGuid)
        {
            var key = GetKey(depId, groupGuid);
            return GetSemaphore(key);
        }

        /// <summary>
        /// Returns the semaphore stored for the key, creating a single-slot one when none exists;
        /// ret is null only if the lookup itself throws.
        /// </summary>
        private static SemaphoreSlim GetSemaphore(string key)
        {
            SemaphoreSlim? ret = null;
            try
            {
                _semaphoreSingleGroup.TryGetValue(key, out ret);
                if (ret == null)
                {
                    ret = new SemaphoreSlim(1, 1);
                    _semaphoreSingleGroup.AddOrUpdate(key, ret, (x, y) => ret);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return ret;
        }
        private static long GetHashe(short depId, WebPrdGroup group) => GetHashe(GetKey(depId, group.Guid));
        /// <summary>
        /// Returns 0 when no hash has been stored for the key.
        /// </summary>
        private static long GetHashe(string key)
        {
            long ret = 0;
            try
            {
                _hashedSentData2Wp.TryGetValue(key, out ret);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return ret;
        }
        private static void SetHashe(WebPrdGroup group, short depId) => SetHashe(GetKey(depId, group.Guid), group);
        /// <summary>
        /// Recomputes the hash from the group's current fields and overwrites any earlier value.
        /// </summary>
        private static void SetHashe(string key, WebPrdGroup group)
        {
            try
            {
                var hash = CalcHashe(group);
                _hashedSentData2Wp.AddOrUpdate(key, hash, (x, y) => hash);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Concatenates name, parent Guid, description, status, slug and the special flag, then
        /// takes Utilities.CalcCrc of that text. For example, name "A", no parent, description "d",
        /// status true, slug "a" and special false give "AdTrueaFalse". Returns 0 if the
        /// calculation throws.
        /// </summary>
        private static long CalcHashe(WebPrdGroup group)
        {
            long ret = 0;
            try
            {
                var text = $"{group.Name}{group.ParentGuid}{group.Description}{group.Status}{group.Slug}{group.Special}";
                ret = Utilities.CalcCrc(text);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return ret;
        }

        #endregion

    }
}
