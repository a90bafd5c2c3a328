/*
 * Runs a fixed series of data repairs and server resends for one accounting context, identified by
 * a context GUID that supplies both the SQL connection string and the local-settings scope.
 * InitAsync calls the steps one after another in a set order. Most steps are guarded by a boolean
 * local setting and skip when it is already true. They write "True" only after their work
 * finishes, so a step that throws runs again on the next start. The product SKU/slug repair, the
 * file-extension repair and the UpdateSanadHeader script have no flag and run on every call. Only
 * three steps' results are merged into the returned value; the others only log errors.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Accounting6.Publics;
using AccountingDal.Dal;
using AccountingDal.Enums;
using AccountingDal.Interfaces;
using AccountingDal.Web;
using AccountingUi.Properties;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.SqlServer.Setting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.WizardForms;

/// <summary>
/// Holds no per-instance state; the lock field below is static, so it is shared by every instance.
/// </summary>
public class AccountingInitializer : IMaliYear
{
    /// <summary>
    /// Each step is awaited before the next starts, so no two run concurrently. Every step catches
    /// its own exceptions, so one failing step never stops the ones after it.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> InitAsync(InitializerObject filter,
        CancellationToken token)
    {
        var res = new ReturnedSaveFuncInfo();
        // res gathers errors from each merged result through AddReturnedValue, so a caller can
        // check HasError once on the combined object.
        var result = await CheckPrdGroupSlugAsync(filter.ContextGuid);
        res.AddReturnedValue(result);
        await FixProductSkuAndSlugAsync(filter.ContextGuid);
        await FixChequeMOperationAsync(filter.ContextGuid);
        await FixAttachmentNoAsync(filter.ContextGuid);
        await UpdateViewSanadDetailAsync(filter.ContextGuid);
        await FixFileInfoAsync(filter.ContextGuid);
        await ResendChequeAndQestToServerAsync(filter.ContextGuid);
        result = await FixFileInfo2Async(filter.ContextGuid);
        res.AddReturnedValue(result);
        await ResendCustomerToServerAsync(filter.ContextGuid);
        await ResendTafsilGroupToServerAsync(filter.ContextGuid);
        await ResendUsersToServerAsync(filter.ContextGuid);
        await UpdateTafsilGroupsAsync(filter.ContextGuid);
        result = await UpdateSanadAsync(filter.ContextGuid);
        res.AddReturnedValue(result);
        return res;
    }

    private static TaskCompletionSource<bool> _attachmentTask;
    /// <summary>
    /// One permit only: at most one product slug/SKU probe-and-save runs at a time across all
    /// instances.
    /// </summary>
    private static readonly SemaphoreSlim _skuSlugLock = new(1, 1);


    /// <summary>
    /// Runs UpdatePrdGroupSlugAsync once per context, guarded by the ProductGroupSlugUpdated flag.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> CheckPrdGroupSlugAsync(string contextGuid)
    {
        var res = new ReturnedSaveFuncInfo();
        // The key is the schema member's name rather than its value, so renaming that member would
        // orphan an already stored flag.
        var key = nameof(LocalSettingSchema.ProductGroupSlugUpdated);
        try
        {
            var slugUpdated = await LocalSettingBusiness.GetAsync(contextGuid, key);
            // A missing setting counts as not done; any stored value that parses to true skips the
            // step.
            if (slugUpdated != null && PacketParser.Utilities.ParseToBoolean(slugUpdated)) return res;
            var result = await UpdatePrdGroupSlugAsync(contextGuid);
            res.AddReturnedValue(result);
            // The flag is written only when every group saved without error; a single failure
            // leaves it unset, and all groups are re-slugged on the next run.
            if (!res.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    private async Task<ReturnedSaveFuncInfo> UpdatePrdGroupSlugAsync(string contextGuid)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            // LoadJustParents is false and Status is left null, so the query is not limited to
            // parent groups.
            ProductGroupFilter filterProductGroup = new()
            {
                System = EnSystem.AccProjConnection,
                LoadJustParents = false,
                Status = null,
                LoadParentWithGuidEmpty = false
            };
            var groups = await PrdGroupBusiness
                .GetAllAsync(contextGuid, filterProductGroup);
            if (groups == null || !groups.Any()) return res;

            foreach (var prdGroup in groups)
            {
                // The slug is rebuilt from the name on every returned group, replacing whatever
                // slug it had.
                prdGroup.Slug = prdGroup.Name.WordPressFixSlugOrSku();
                // Each save result is merged, and a failed save doesn't stop the remaining groups.
                var result = await prdGroup.SaveAsync();
                res.AddReturnedValue(result);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    /// <summary>
    /// Resends tafsil groups once per context; the flag is saved only after the resend returns
    /// without throwing.
    /// </summary>
    private async Task ResendTafsilGroupToServerAsync(string contextGuid)
    {
        var key = nameof(LocalSettingSchema.ResendTafsilGroupToServer);
        try
        {
            var res = await LocalSettingBusiness.GetAsync(contextGuid, key);
            if (res != null && PacketParser.Utilities.ParseToBoolean(res))
                return;

            // If the resend throws, the flag stays unset, so the whole resend is repeated on the
            // next start.
            await CLSRSendData.ReSendTafsilGroupAsync(contextGuid.GetSqlConnectionString());
            await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Resends customers once per context using the same flag-then-save pattern as the tafsil group
    /// resend.
    /// </summary>
    private async Task ResendCustomerToServerAsync(string contextGuid)
    {
        var key = nameof(LocalSettingSchema.ResendCustomersToServer);
        try
        {
            var res = await LocalSettingBusiness.GetAsync(contextGuid, key);
            if (res != null && PacketParser.Utilities.ParseToBoolean(res))
                return;

            await CLSRSendData.ReSendCustomersAsync(contextGuid.GetSqlConnectionString());
            await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Resends users once per context, guarded by the ResendUsers flag.
    /// </summary>
    private async Task ResendUsersToServerAsync(string contextGuid)
    {
        var key = nameof(LocalSettingSchema.ResendUsers);
        try
        {
            var res = await LocalSettingBusiness.GetAsync(contextGuid, key);
            if (res != null && PacketParser.Utilities.ParseToBoolean(res))
                return;

            await CLSRSendData.ReSendUsersAsync(contextGuid.GetSqlConnectionString());
            await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Has no flag: which products it touches depends only on what GetAllEmptySkuOrSlugAsync
    /// returns, so it runs on every start.
    /// </summary>
    private async Task FixProductSkuAndSlugAsync(string contextGuid)
    {
        try
        {
            var ls = await ProductCompactBusiness.GetAllEmptySkuOrSlugAsync(contextGuid);
            if (ls == null || !ls.Any()) return;
            var taskList = new List<Task>();
            foreach (var item in ls)
            {
                // Full products are loaded one at a time, and up to 20 save tasks are pending at
                // once; the lock lets only one probe and save at a time, so two products of the
                // same name never take the same slug or SKU. When the list reaches 20, one
                // finished task is awaited and removed before another is added.
                taskList.Add(FixProductSkuAndSlugAsync_(contextGuid, await item.GetFullProductAsync()));
                if (taskList.Count < 20) continue;
                // The worker logs and swallows its own exceptions, so awaiting a finished task
                // normally completes, and one bad product doesn't end the loop.
                var task = await Task.WhenAny(taskList);
                taskList.Remove(task);
                await task;
            }

            // Drains the tasks still pending after the last product is queued, one finished task
            // at a time.
            while (taskList?.Any() == true)
            {
                var task = await Task.WhenAny(taskList);
                taskList.Remove(task);
                await task;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Waits on the shared lock before probing, so the search for a free slug and the save act as
    /// one step. The release in finally also runs on the null-item early return.
    /// </summary>
    private async Task FixProductSkuAndSlugAsync_(string contextGuid, ProductBusiness item)
    {
        await _skuSlugLock.WaitAsync();
        try
        {
            if (item == null) return;
            var index = 0;
            var slug = item.Name.WordPressFixSlugOrSku();
            var sku = item.Name.WordPressFixSlugOrSku();
            // Appends a growing suffix until no product has the slug. If the fixed name is "tea"
            // and "tea" exists, it tries "tea_1"; if that exists too, it tries "tea_1_2", since
            // each suffix is added to the previous candidate.
            var find = await ProductBusiness.GetBySlugAsync(contextGuid, slug);
            while (find != null)
            {
                slug = $"{slug}_{++index}";
                find = await ProductBusiness.GetBySlugAsync(contextGuid, slug);
            }

            // The slug, which may now carry suffixes, is passed through WordPressFixSlugOrSku
            // again before it is assigned.
            item.Slug = slug.WordPressFixSlugOrSku();
            // The SKU loop reuses index from the slug loop. With no slug clash, index is 0, so a
            // taken "tea" becomes "tea_0", then "tea_0_1".
            find = await ProductBusiness.GetBySkuAsync(contextGuid, sku);
            while (find != null)
            {
                sku = $"{sku}_{index}";
                find = await ProductBusiness.GetBySkuAsync(contextGuid, sku);
                index++;
            }

            item.Sku = sku.WordPressFixSlugOrSku();
            item.ServerStatus = ServerStatusForClient.None;
            // The product is saved with ServerStatus set to None, the same status the
            // file-extension repair sets before its saves.
            await item.SaveAsync(false);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
        finally
        {
            _skuSlugLock.Release();
        }
    }

    /// <summary>
    /// Runs the UpdateChequeMOperation SQL script once per context, guarded by its flag.
    /// </summary>
    private async Task FixChequeMOperationAsync(string contextGuid)
    {
        var key = nameof(LocalSettingSchema.FixChequeMOperation);
        try
        {
            var res = await LocalSettingBusiness.GetAsync(contextGuid, key);
            if (res != null && PacketParser.Utilities.ParseToBoolean(res))
                return;

            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            using (var cmd = new SqlCommand(Resources.UpdateChequeMOperation, cn))
            {
                await cn.OpenAsync();
                // Success means only that the script ran without throwing; the affected-row count
                // plays no part in saving the flag.
                var result = await cmd.ExecuteNonQueryAsync();
                // The connection is closed before the flag is saved, so it is not held open during
                // the settings write.
                cn.Close();
                await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Runs the UpdateAttachmentNo script once per context, with the same guard and flag handling
    /// as the cheque script.
    /// </summary>
    private async Task FixAttachmentNoAsync(string contextGuid)
    {
        var key = nameof(LocalSettingSchema.FixAttachmentNo);
        try
        {
            var res = await LocalSettingBusiness.GetAsync(contextGuid, key);
            if (res != null && PacketParser.Utilities.ParseToBoolean(res))
                return;

            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            using (var cmd = new SqlCommand(Resources.UpdateAttachmentNo, cn))
            {
                await cn.OpenAsync();
                var result = await cmd.ExecuteNonQueryAsync();
                cn.Close();
                await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Runs a script from AccountingDal's own resources, not the UI project's, once per context.
    /// </summary>
    private async Task UpdateViewSanadDetailAsync(string contextGuid)
    {
        var key = nameof(LocalSettingSchema.UpdateViewSanadDetail);
        try
        {
            var res = await LocalSettingBusiness.GetAsync(contextGuid, key);
            if (res != null && PacketParser.Utilities.ParseToBoolean(res))
                return;

            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            using (var cmd = new SqlCommand(AccountingDal.Properties.Resources.UpdateViewSanadDetail, cn))
            {
                await cn.OpenAsync();
                var result = await cmd.ExecuteNonQueryAsync();
                cn.Close();
                await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Runs the FileErrorsResolve script once; FixFileInfo2Async, which runs later in InitAsync,
    /// repairs file names record by record.
    /// </summary>
    private async Task FixFileInfoAsync(string contextGuid)
    {
        var key = nameof(LocalSettingSchema.FixFileInfo);
        try
        {
            var res = await LocalSettingBusiness.GetAsync(contextGuid, key);
            if (res != null && PacketParser.Utilities.ParseToBoolean(res))
                return;

            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            using (var cmd = new SqlCommand(AccountingDal.Properties.Resources.FileErrorsResolve, cn))
            {
                await cn.OpenAsync();
                var result = await cmd.ExecuteNonQueryAsync();
                cn.Close();
                await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// All four resends share one flag. If any of them throws, none is marked done, and all four
    /// are repeated next time, including those that already succeeded.
    /// </summary>
    private async Task ResendChequeAndQestToServerAsync(string contextGuid)
    {
        var key = nameof(LocalSettingSchema.ResendChequeAndQestToServer);
        try
        {
            var res = await LocalSettingBusiness.GetAsync(contextGuid, key);
            if (res != null && PacketParser.Utilities.ParseToBoolean(res))
                return;

            await CLSRSendData.ReSendChequeShAsync(contextGuid.GetSqlConnectionString());
            await CLSRSendData.ReSendChequeMAsync(contextGuid.GetSqlConnectionString());
            await CLSRSendData.ReSendAghsatMAsync(contextGuid.GetSqlConnectionString());
            await CLSRSendData.ReSendAghsatShAsync(contextGuid.GetSqlConnectionString());
            await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Has no flag and works on every record GetWrongExtentionsAsync returns. It normalises each
    /// file name's extension and saves the record, or deletes it when its content can't be read as
    /// an image.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> FixFileInfo2Async(string contextGuid)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var ls = await FileInfoBusiness.GetWrongExtentionsAsync(contextGuid);
            if (ls == null || !ls.Any()) return res;

            foreach (var item in ls)
            {
                // FileInfo is used only to split off the extension, which includes the leading
                // dot. For "scan.PNG_old" the extension is ".PNG_old".
                var fileInfo = new System.IO.FileInfo(item.FileName);
                var extention = fileInfo.Extension;
                // The match is case-insensitive and uses a prefix. ".PNG_old" starts with ".png",
                // so "scan.PNG_old" becomes "scan.png". ".jpeg" doesn't start with ".jpg", so the
                // two checks never overlap.
                if (extention.ToLower().StartsWith(".jpg"))
                {
                    item.FileName = item.FileName.Replace(extention, "") + ".jpg";
                }
                else if (extention.ToLower().StartsWith(".jpeg"))
                {
                    item.FileName = item.FileName.Replace(extention, "") + ".jpeg";
                }
                else if (extention.ToLower().StartsWith(".png"))
                {
                    item.FileName = item.FileName.Replace(extention, "") + ".png";
                }
                else if (extention.ToLower().StartsWith(".gif"))
                {
                    item.FileName = item.FileName.Replace(extention, "") + ".gif";
                }
                else if (extention.ToLower().StartsWith(".bmp"))
                {
                    item.FileName = item.FileName.Replace(extention, "") + ".bmp";
                }
                else
                {
                    try
                    {
                        // For any other extension, the bytes are decoded as a bitmap and
                        // re-encoded as JPEG, and the name is given ".jpg" to match the new
                        // content.
                        var image = new System.Drawing.Bitmap(new System.IO.MemoryStream(item.FileContent));
                        var memoryStream = new System.IO.MemoryStream();
                        image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                        item.FileContent = memoryStream.ToArray();
                        item.FileName = item.FileName.Replace(extention, "") + ".jpg";
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                        // Content that can't be decoded is deleted instead of saved, and the loop
                        // moves on without merging a result for it.
                        await item.RemoveAsync();
                        continue;
                    }
                }

                item.ServerStatus = ServerStatusForClient.None;
                // The record is saved with forceAdd false, and its result is merged, so one failed
                // save doesn't stop the rest.
                var result = await item.SaveAsync(EnSystem.AccProjConnection, forceAdd: false);
                res.AddReturnedValue(result);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    /// <summary>
    /// Runs the UpdateSanadHeader script on every start with no flag, and its exception, if any, is
    /// merged into InitAsync's result.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> UpdateSanadAsync(string contextGuid)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            using (var cmd = new SqlCommand(AccountingDal.Properties.Resources.UpdateSanadHeader, cn)
                   {
                       CommandTimeout = 3000000
                   })
            {
                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    /// <summary>
    /// Runs once per context. It sets the type and moein relations of active Normal tafsil groups
    /// according to how many moein relations each one already has.
    /// </summary>
    private async Task UpdateTafsilGroupsAsync(string contextGuid)
    {
        var key = nameof(LocalSettingSchema.UpdateTafsilGroups);
        try
        {
            var res = await LocalSettingBusiness.GetAsync(contextGuid, key);
            if (res != null && PacketParser.Utilities.ParseToBoolean(res))
                return;

            var returnValue = new ReturnedSaveFuncInfo();
            var groups = await TafsilGroupBusiness.GetAllAsync(contextGuid, true);
            // Only groups with Status true and type Normal are processed; other groups are left as
            // they are.
            groups = groups?.Where(q => q.Status && q.Type == EnTafsilGroupType.Normal);
            if (groups == null || !groups.Any())
                return;
            foreach (var item in groups)
            {
                var moeinTafsilGroups = await MoeinTafsilGroupRelationsBusiness
                    .GetAllAsync(contextGuid, tafsilGroupGuid: item.Guid);
                // A group with no relation rows gets its candidate moein GUIDs from its own
                // fields: GetMoeinGuidAsync plus the sixteen Moein properties, seventeen entries
                // in all.
                if (moeinTafsilGroups == null || !moeinTafsilGroups.Any())
                {
                    item.Type = EnTafsilGroupType.Normal;
                    var allMoeinGuid = new List<Guid>()
                    {
                        await item.GetMoeinGuidAsync(),
                        item.MoeinBuyGuid
                    };
                    allMoeinGuid.Add(item.MoeinSellGuid);
                    allMoeinGuid.Add(item.MoeinBackBuyGuid);
                    allMoeinGuid.Add(item.MoeinBackSellGuid);
                    allMoeinGuid.Add(item.MoeinReceptionGuid);
                    allMoeinGuid.Add(item.MoeinPardakhtGuid);
                    allMoeinGuid.Add(item.MoeinAmaniDigaranNazdMaGuid);
                    allMoeinGuid.Add(item.MoeinAmaniMaNazdDigaranGuid);
                    allMoeinGuid.Add(item.MoeinBazaryabSell1);
                    allMoeinGuid.Add(item.MoeinBazaryabSell2);
                    allMoeinGuid.Add(item.MoeinBazaryabSell3);
                    allMoeinGuid.Add(item.MoeinBazaryabSell4);
                    allMoeinGuid.Add(item.MoeinBazaryabBackSell1);
                    allMoeinGuid.Add(item.MoeinBazaryabBackSell2);
                    allMoeinGuid.Add(item.MoeinBazaryabBackSell3);
                    allMoeinGuid.Add(item.MoeinBazaryabBackSell4);
                    // Duplicates are removed before the count decides the type. If all seventeen
                    // entries are the same GUID, the count is 1 and the group becomes
                    // DistinctMoeinGuids. With two or more distinct GUIDs, it stays Normal and is
                    // saved with all of them.
                    allMoeinGuid = allMoeinGuid.Distinct().ToList();
                    if(allMoeinGuid.Count > 1)
                    {
                        var result = await item.SaveAsync(moeinGuids: allMoeinGuid, forceAdd: true);
                        returnValue.AddReturnedValue(result);
                    }
                    else if(allMoeinGuid.Count == 1)
                    {
                        item.Type = EnTafsilGroupType.DistinctMoeinGuids;
                        item.SetRelatedMoeinGuid(allMoeinGuid.First());
                        var result = await item.SaveAsync(moeinGuids: allMoeinGuid, forceAdd: true);
                        returnValue.AddReturnedValue(result);
                    }
                }
                else if (moeinTafsilGroups.Count() == 1)
                {
                    item.Type = EnTafsilGroupType.DistinctMoeinGuids;
                    item.SetRelatedMoeinGuid(moeinTafsilGroups.First().MoeinGuid);
                    var result = await item.SaveAsync(moeinGuids: moeinTafsilGroups.Select(q => q.MoeinGuid)
                        .ToList(), forceAdd: true);
                    returnValue.AddReturnedValue(result);
                }
            }

            // returnValue only decides whether the flag is saved and is not passed back to
            // InitAsync. Any failed group save leaves the flag unset, so every group is processed
            // again on the next start.
            if (!returnValue.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, bool.TrueString);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
}
