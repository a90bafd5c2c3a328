using AccountingDal.Interfaces;
using AccountingDal.Web;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using EntityCache.Utilities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL.Entity;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.Properties;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using ExtensionMethods = PacketParser.Extensions;
using static PacketParser.Utilities;
using static PacketParser.Text;

namespace AccountingUi.WizardForms
{
    public partial class AccountingInitializer : IMaliYear
    {
        private static TaskCompletionSource<bool> _attachmentTask;
        private static TaskCompletionSource<bool> _insertRoleTask;
        private static TaskCompletionSource<bool> _updateRoleTask;
        private static TaskCompletionSource<bool> _sanadStatusReportTask;
        private static TaskCompletionSource<bool> _sanadStatusReportFinalTask;
        private static TaskCompletionSource<bool> _visitorAreaTask;
        private static TaskCompletionSource<bool> _taxOrderLogTask;
        private static TaskCompletionSource<bool> _fileInfoTask;
        private static TaskCompletionSource<bool> _noteTax;
        private static readonly SemaphoreSlim _skuSlugLock = new SemaphoreSlim(1, 1);



        public async Task<ReturnedSaveFuncInfo> InitAsync(InitializerObject filter, CancellationToken token)  
        {
#if OTHER_VERSION // AppStartUpHelper exists in no part
            await AppStartUpHelper.UpdateAppInitAsync(filter.ContextGuid);
#endif
            // The year's cache opens first (as in the other versions' InitAsync, .FileInformationInit.cs and .InitAccountingFilter.cs): every step below,
            // and the main window after the login, read through it.
            var cacheResult = await Bazsazi.BazsaziDataAccounting.GetBazsaziInstance(filter.ContextGuid)
                .InitCacheAsync(filter.ContextGuid, filter.ConnectionString, false, filter.Owner);
            if (cacheResult.HasError)
                return cacheResult;
            await CheckPrdGroupSlugAsync(filter.ContextGuid);
            await ResendTafsilGroupToServerAsync(filter.ContextGuid);
            await ResendCustomerToServerAsync(filter.ContextGuid);
            await ResendUsersToServerAsync(filter.ContextGuid);
            await FixProductSkuAndSlugAsync(filter.ContextGuid);
            await FixChequeMOperationAsync(filter.ContextGuid);
            await FixAttachmentNoAsync(filter.ContextGuid);
            _ = FixFileInfo2Async(filter.ContextGuid);
            _ = UpdateSanadAsync(filter.ContextGuid);
            _ = UpdateViewSanadDetailAsync(filter.ContextGuid);
            _ = FixFileInfoAsync(filter.ContextGuid);
            _ = UpdateTafsilGroupsAsync(filter.ContextGuid);
            _ = ResendChequeAndQestToServerAsync(filter.ContextGuid);
#if OTHER_VERSION // ReplaceAccountingTablesAsync exists in no part
            _ = ReplaceAccountingTablesAsync(filter);
#endif





            var _resultValue = new ReturnedSaveFuncInfo();
            try
            {
#if OTHER_VERSION // SettingsBusiness and AppStaticValues (and these setting keys) exist in no part
                var webServiceAddress = await SettingsBusiness.GetAsync(AppStaticValues.WebServiceAddress, filter.ContextGuid, token);
                if (webServiceAddress.HasValue)
                    AppStaticValues.WebServiceAddressForFileName = webServiceAddress.SettingValue;

                var remoteUpdateFileName =
                    await SettingsBusiness.GetAsync(AppStaticValues.RemoteUpdateFileName, filter.ContextGuid, token);
                if (remoteUpdateFileName.HasValue)
                    AppStaticValues.RemoteUpdateFileName = remoteUpdateFileName.SettingValue;
#endif

                AppDomain.CurrentDomain.TypeResolve += CurrentDomain_TypeResolve;
                AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
#if OTHER_VERSION // SettingVerify009 exists in no part
                _resultValue.AddReturnedValue(await SettingVerify009(), ReturnedState.ResultValue, "InitAsync",
                   "",
                   0);
#endif

                _ = ResendSanadsToServerAsync(filter.ContextGuid); // to allow continue

#if OTHER_VERSION // HubsNotificationProvider exists in no part
                _ = HubsNotificationProvider.Stop();
#endif

#if RELEASE && OTHER_VERSION // StartNewHubConnectionAsync and MessageReceivedHandlerAsync exist in no part
                _ = StartNewHubConnectionAsync(filter);
                _ =MessageReceivedHandlerAsync();

#endif

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }


            return _resultValue;
        }

        private  async Task<ReturnedSaveFuncInfo> CheckPrdGroupSlugAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            var key = "ProductGroupSlugUpdated";
            try
            {



                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return res;

                res.AddReturnedValue(await UpdatePrdGroupSlugAsync(contextGuid), ReturnedState.ResultValue, "CheckPrdGroupSlugAsync",
                  "",
                   243);

                if (!res.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "", "CheckPrdGroupSlugAsync",
                  "",
                   250);
            }

            return res;
        }

        private async Task<ReturnedSaveFuncInfo> UpdatePrdGroupSlugAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            var items = await PrdGroupBusiness.GetAllAsync(contextGuid, new PacketParser.Filters.ProductGroupFilter { Status = null });
            if (items == null || !items.Any())
                return res;
            var beginnCount = items.Count(p => !string.IsNullOrEmpty(p.Slug));
            foreach (var item in items.OrderBy(p => !p.Status).Where(q => q.ParentGuid.HasValue))
            {
                item.Slug = null;
                res.AddReturnedValue(await item.SaveAsync(EnSystem.Accounting));

            }
            if (res.HasError)
                return res;
            foreach (var item in items.OrderBy(p => !p.Status).Where(q => q.ParentGuid is null))
            {
                item.Slug = null;
                res.AddReturnedValue(await item.SaveAsync(EnSystem.Accounting));
            }

            return res;
        }



        private async Task ResendTafsilGroupToServerAsync(string contextGuid)
        {
            var key = "ResendTafsilGroupToServer";
            try
            {
                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return;
                await CLSRSendData.ReSendTafsilGroupAsync(ExtensionMethods.GetSqlConnectionString(contextGuid));

                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }




        private async Task ResendCustomerToServerAsync(string contextGuid)
        {
            var key = "ResendCustomersToServer";
            try
            {
                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return;
                await CLSRSendData.ReSendCustomersAsync(ExtensionMethods.GetSqlConnectionString(contextGuid));

                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task ResendUsersToServerAsync(string contextGuid)
        {
            var key = "ResendUsers";
            try
            {
                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return;
                await CLSRSendData.ReSendUsersAsync(ExtensionMethods.GetSqlConnectionString(contextGuid));

                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        private async Task FixProductSkuAndSlugAsync(string contextGuid)
        {
            try
            {
                var items = await ProductCompactBusiness.GetAllEmptySkuOrSlugAsync(contextGuid);

                if (items == null || !items.Any())
                    return;
                var taskList = new List<Task>();
                foreach (var item in items)
                {
                   
                    taskList.Add(FixProductSkuAndSlugAsync_(contextGuid, await item.GetFullProductAsync()));
                    if (taskList.Count >= 20)
                    {
                        var task = await Task.WhenAny(taskList);
                        taskList.Remove(task);
                        await task;
                    }



                }

                while (taskList?.Any() == true)
                {
                    var task = await Task.WhenAny(taskList);
                    taskList.Remove(task);
                    await task;
                }





            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private  async Task FixProductSkuAndSlugAsync_(string contextGuid, ProductBusiness item)
        {
            // Up to 20 of these are pending at once; the lock lets only one probe and save at a
            // time, so two products of the same name never take the same slug or SKU.
            await _skuSlugLock.WaitAsync();
            try
            {
                if (item is null) return;
                var index = 0;

                var slug = WordPressFixSlugOrSku(item.Name);
                var sku = WordPressFixSlugOrSku(item.Name);



                var check = await ProductBusiness.GetBySlugAsync(contextGuid, slug);
                while (check is not null)
                {
                    index++;
                    slug = $"{slug}_{index}";
                    check = await ProductBusiness.GetBySlugAsync(contextGuid, slug);
                }

                item.Slug = WordPressFixSlugOrSku(slug);

                var checkSku = await ProductBusiness.GetBySkuAsync(contextGuid, sku);
                while (checkSku is not null)
                {
                    sku = $"{sku}_{index}";
                    checkSku = await ProductBusiness.GetBySkuAsync(contextGuid, sku);
                    index++;
                }

                item.Sku = WordPressFixSlugOrSku(sku);


      

                item.ServerStatus = ServerStatusForClient.ReadyToSend;
                await item.SaveAsync(false, null, null, 0, default, EnSystem.Accounting, true);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            finally
            {
                _skuSlugLock.Release();
            }
        }

        private async Task FixChequeMOperationAsync(string contextGuid)
        {
            var key = "FixChequeMOperation";
            try
            {
                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return;
               
                    
                using  SqlConnection cn = new SqlConnection(ExtensionMethods.GetSqlConnectionString(contextGuid));
                using   SqlCommand cmd = new SqlCommand(Resources.UpdateChequeMOperation, cn);
                
                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();

                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task FixAttachmentNoAsync(string contextGuid)
        {
            var key = "FixAttachmentNo";
            try
            {
                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return;

                using SqlConnection cn = new SqlConnection(ExtensionMethods.GetSqlConnectionString(contextGuid));
                using SqlCommand cmd = new SqlCommand(Resources.UpdateAttachmentNo, cn);

                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();

                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task UpdateViewSanadDetailAsync(string contextGuid)
        {
            var key = "UpdateViewSanadDetail";
            try
            {
                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return;

                using SqlConnection cn = new SqlConnection(ExtensionMethods.GetSqlConnectionString(contextGuid));
                using SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.UpdateViewSanadDetail, cn);

                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
                


                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        



        private async Task FixFileInfoAsync(string contextGuid)
        {
            var key = "FixFileInfo";
            try
            {
                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return;

                using SqlConnection cn = new SqlConnection(ExtensionMethods.GetSqlConnectionString(contextGuid));
                using SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.FileErrorsResolve, cn);

                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();

                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task ResendChequeAndQestToServerAsync(string contextGuid)
        {
            var key = "ResendChequeAndQestToServer";
            try
            {
                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return;
                await CLSRSendData.ReSendChequeShAsync(ExtensionMethods.GetSqlConnectionString(contextGuid));
                await CLSRSendData.ReSendChequeMAsync(ExtensionMethods.GetSqlConnectionString(contextGuid));
                await CLSRSendData.ReSendAghsatMAsync(ExtensionMethods.GetSqlConnectionString(contextGuid));
                await CLSRSendData.ReSendAghsatShAsync(ExtensionMethods.GetSqlConnectionString(contextGuid));

                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
       

        #region Fix File Info 2
        private async Task<ReturnedSaveFuncInfo> FixFileInfo2Async(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var items = await FileInfoBusiness.GetWrongExtentionsAsync(contextGuid);
                if (items == null || !items.Any())
                    return res;
                foreach (var item in items)
                {
                    FileInfo fileInfo = new FileInfo(item.FileName);
                    var fileExtension = fileInfo.Extension;
                    if (fileExtension.ToLower().StartsWith(".jpg"))
                        item.FileName = item.FileName.Replace(fileExtension, "") + ".jpg";
                    else if (fileExtension.ToLower().StartsWith(".jpeg"))
                        item.FileName = item.FileName.Replace(fileExtension, "") + ".jpeg";
                    else if (fileExtension.ToLower().StartsWith(".png"))
                        item.FileName = item.FileName.Replace(fileExtension, "") + ".png";
                    else if (fileExtension.ToLower().StartsWith(".gif"))
                        item.FileName = item.FileName.Replace(fileExtension, "") + ".gif";
                    else if (fileExtension.ToLower().StartsWith(".bmp"))
                        item.FileName = item.FileName.Replace(fileExtension, "") + ".bmp";
                    else
                    {
                        try
                        {
                            var bmp = new Bitmap(new MemoryStream(item.FileContent));
                            var ms = new MemoryStream();
                            bmp.Save(ms, ImageFormat.Jpeg);
                            item.FileContent = ms.ToArray();
                            item.FileName = (string.IsNullOrEmpty(fileExtension) ? item.FileName : item.FileName.Replace(fileExtension, "")) + ".jpg";
                        }
                        catch (Exception e)
                        {
                            Log.Error(e, "");
                            await item.RemoveAsync();
                            continue;
                        }
                    }
                    
                    item.ServerStatus = ServerStatusForClient.ReadyToSend;
                    res.AddReturnedValue(await item.SaveAsync(EnSystem.Accounting, 0, false));

                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "", "FixFileInfo2Async",
                     "",
                     514);
            }

            return res;
        }

        #endregion

        #region Update Sanad
        private async Task<ReturnedSaveFuncInfo> UpdateSanadAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using SqlConnection cn = new SqlConnection(ExtensionMethods.GetSqlConnectionString(contextGuid));
                using SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.UpdateSanadHeader, cn);
                cmd.CommandTimeout = 3000000;

                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "", "UpdateSanadAsync",
                     "",
                     532);
            }

            return res;
        }
        #endregion


        #region Update Tafsil Group
        private async Task UpdateTafsilGroupsAsync(string contextGuid)
        {
            var key = "UpdateTafsilGroups";
            try
            {
                var check = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (check?.ParseToBoolean() == true)
                    return;
                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                var items = (await TafsilGroupBusiness.GetAllAsync(contextGuid, EnSystem.Accounting, true))?.Where(q => q.Status && q.Type == EnTafsilGroupType.Floating);
                if (items == null || !items.Any())
                    return;
                foreach (var item in items)
                {
                    var itemMoeins = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(contextGuid, null, item.Guid);
                    if (itemMoeins == null || !itemMoeins.Any())
                    {
                        item.Type = EnTafsilGroupType.Floating;
                        var moeins = new List<Guid>();
                        moeins.Add(await item.GetMoeinGuidAsync());
                        moeins.Add(item.MoeinBuyGuid);
                        moeins.Add(item.MoeinSellGuid);
                        moeins.Add(item.MoeinBackBuyGuid);
                        moeins.Add(item.MoeinBackSellGuid);
                        moeins.Add(item.MoeinReceptionGuid);
                        moeins.Add(item.MoeinPardakhtGuid);
                        moeins.Add(item.MoeinAmaniDigaranNazdMaGuid);
                        moeins.Add(item.MoeinAmaniMaNazdDigaranGuid);
                        moeins.Add(item.MoeinBazaryabSell1);
                        moeins.Add(item.MoeinBazaryabSell2);
                        moeins.Add(item.MoeinBazaryabSell3);
                        moeins.Add(item.MoeinBazaryabSell4);
                        moeins.Add(item.MoeinBazaryabBackSell1);
                        moeins.Add(item.MoeinBazaryabBackSell2);
                        moeins.Add(item.MoeinBazaryabBackSell3);
                        moeins.Add(item.MoeinBazaryabBackSell4);
                        moeins = moeins.Distinct().ToList();
                        if (moeins.Count > 1)
                            res.AddReturnedValue(await item.SaveAsync(EnSystem.Global, false, moeins));
                        else if (moeins.Count == 1)
                        {
                            item.Type = EnTafsilGroupType.Related;
                            item.SetMoeinGuid(moeins.First());
                            res.AddReturnedValue(await item.SaveAsync(EnSystem.Global, false, moeins));
                        }
                    }
                    else if (itemMoeins.Count() == 1)
                    {
                        item.Type = EnTafsilGroupType.Related;
                        item.SetMoeinGuid(itemMoeins.First().MoeinGuid);
                        res.AddReturnedValue(await item.SaveAsync(EnSystem.Global, false, itemMoeins.Select(q => q.MoeinGuid).ToList()));
                    }

                }

                if (!res.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

    }
}
