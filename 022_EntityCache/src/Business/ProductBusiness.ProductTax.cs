/*
 * Two static helpers on the partial product business class. The first waits until the context's
 * cache has product and user-information repositories and the user has a sync token. It then reads
 * the accounting settings and fetches from the web service the products named in the Android
 * custom product lists. The second finds a product's tax percent through its compact record and
 * its tax entity.
 */
using EntityCache.Interfaces;
using EntityCache.Interfaces.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Ninject;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tax;
using EntityCache.Business.Core;
using SignalRCoreConnectionCore;
using System.Xml.Serialization;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, IProduct, IProductCompact, IHasGuid, IHasModified,
        IHasStatus, IHasJustGuid, ISyncFromClient2Server<ProductBusiness>, IDeliverableEntity, IEditableDelivery,
        IFileAttachment, IProductMicro
    {
        public static async Task<ReturnedSaveFuncInfo> GetFromWebService(string contextGuid, CancellationToken token, bool autoFixValidationErrors, EnSystem system)
        {
            using (JaegerMonitor Monitoring = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo returnedProperties = new ReturnedSaveFuncInfo();
                try
                {
                    UserInformationBusiness userInformation = await UserInformationBusiness.GetAsync(contextGuid, "");
                    // Polls every 500 ms and re-reads the user information on each pass until both
                    // repositories exist and the sync token is non-empty; the cancellation token
                    // is not checked here.
                    while (ClsCache.GetCache(contextGuid).CacheRepository.IProduct == null ||
                           ClsCache.GetCache(contextGuid).CacheRepository.IUserInformation == null ||
                           (userInformation?.SyncInfo?.Token ?? Guid.Empty) == Guid.Empty)
                    {
                        userInformation = await UserInformationBusiness.GetAsync(contextGuid, "");
                        await Task.Delay(500);
                    }
                    await Task.Delay(500);

                    AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);
                    // Lists whose ProductsGuids is null are skipped, and the rest are flattened
                    // with duplicates kept; a missing settings, Products or list collection gives
                    // null, so no fetch happens, while an empty list is still passed on.
                    var prdGuids = settings?.Products?.CustomListPrdForAndroid?.Where(p => p.ProductsGuids != null).SelectMany(p => p.ProductsGuids)?.ToList();
                    if (prdGuids != null)
                    {
                        ReturnedSaveFuncInfo returnedProducts = await GetFromWebService(false, contextGuid, autoFixValidationErrors, prdGuids, token, system, true);
                        returnedProperties.AddReturnedValue(returnedProducts);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are recorded in the returned info rather than thrown, so callers
                    // must inspect the result.
                    returnedProperties.AddReturnedValue(ex);
                    Log.Error(ex, "");
                }

                return returnedProperties;
            }
        }

        public static async Task<decimal> GetProductTax(string contextGuid, Guid prdGuid, string tranName = null, CancellationToken token = default(CancellationToken), [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
         [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
         [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            // Cancellation is rethrown without logging; any other exception is logged and then
            // rethrown.
            try
            {
                var prdCompact = await ProductCompactBusiness.GetAsync(contextGuid, prdGuid, EnSystem.Accounting,
                    null, tranName: tranName, cancellationToken: token, counter: true);
                // An unknown product or one without a tax guid yields 0.
                if ((prdCompact?.TaxGuid ?? Guid.Empty) == Guid.Empty) { return 0; }
                var tax = await TaxBusiness.GetAsync(contextGuid, prdCompact.TaxGuid.Value, token, tranName);
                if (tax?.DetailList?.Any() != true) { return 0; }
                // Single throws if the tax has more than one detail; with one detail whose
                // ProductTaxPercent is 9, the result is 9.
                return tax.DetailList.Single().ProductTaxPercent;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
    }
}
