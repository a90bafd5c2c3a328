/*
 * Builds a cache for the new financial-year database under a fresh context key and copies barcodes
 * from the current context into it. InitNewCacheAsync sets ContextGuidTransferMaliYear, which the
 * barcode transfer then writes under. TransferBarcodesAsync first waits on the product and depot
 * transfer tasks in TransferWaiter, then reports its own outcome back through TransferWaiter so
 * that other steps can await it.
 */
using System.Windows.Forms;
using AccountingUi.TransferMali.Classes.Configs;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Mapping;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using static PacketParser.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Khazane.Reception;
using JallaLio.Persistence;
using JallaLio.Persistence.Aggregator;
using AccountingDal.Interfaces;
using static AccountingDal.Settings.BazsaziData.Bazsazi;
using EntityCache;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        /// <summary>
        /// Swaps in a new context key and builds the cache for NewYearConnectionString under it.
        /// Any exception is logged and added to the returned result instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> InitNewCacheAsync(CancellationToken token)
        {
            var result = new ReturnedSaveFuncInfo();
            try
            {
                // Only one caller at a time may dispose and replace the key, so two calls cannot
                // both build caches for the same year.
                await _createCacheSemaphore.WaitAsync();

                // Disposes the cache behind the previous key, if any, before that key is
                // overwritten and lost.
                if (!string.IsNullOrEmpty(ContextGuidTransferMaliYear))
                    ClsCache.GetCache(ContextGuidTransferMaliYear)?.Dispose();

                ContextGuidTransferMaliYear = Guid.NewGuid().ToString();

                // The key is already replaced here, so a failed database check leaves a fresh key
                // with no cache and returns a result carrying an error.
                if (!await CheckNewYearDataBaseAsync())
                {
                    result.AddError(PacketParser.Utilities.GetTranslate("اتصال به پایگاه داده سال مالی انتخاب شده ممکن نیست"));
                    return result;
                }

                // Every object below is tied to the new key, so the cache they build is reached
                // through ContextGuidTransferMaliYear.
                IBazsazi bazsazi = AccountingBazsaziInstanceFactory.Get(ContextGuidTransferMaliYear, token);
                var webContextHolder = WebContextHolder.GetWebContextHolder(ContextGuidTransferMaliYear);
                var persistence = new PersistenceAggregatorAccountingVersion6(NewYearConnectionString, webContextHolder);
                var userInterfaceAggregator = new UserInterfaceAggregator(ContextGuidTransferMaliYear, ENSource.Desktop, Owner, persistence);

                var initResult = await bazsazi.InitCacheAsync(ContextGuidTransferMaliYear, NewYearConnectionString, false, Owner, userInterfaceAggregator);
                result.AddReturnedValue(initResult);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                result.AddReturnedValue(ex, "");
            }
            finally
            {
                // Runs on every path, including the early return after a failed database check.
                _createCacheSemaphore.Release();
            }
            return result;
        }

        #region Barcode

   

        /// <summary>
        /// Copies all barcodes from the ContextGuid cache into the new-year cache. It does nothing
        /// unless both product and depot transfer are enabled in EntitiesConfig.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferBarcodesAsync()
        {
            var result = new ReturnedSaveFuncInfo();
            try
            {

                //کالا ها تبدیل شده اند _ انبار ها نیز تبدیل می شوند
                if (!(EntitiesConfig?.Product?.Product == true && EntitiesConfig?.Other?.Depot == true))
                    return result;

                // Barcodes refer to products and depots, so mapping waits until both of those
                // transfers have finished.
                await Task.WhenAll(TransferWaiter.Product.TaskStatus.Task, TransferWaiter.Depot.TaskStatus.Task);


                var list = await EntityCache.Business.BarcodeBusiness.GetAllAsync(ContextGuid);
                // Converts each barcode into the new-year context. The existing-items list passed
                // here is empty.
                var listMapped = await BarcodeMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, list, new List<BarcodeBusiness>());

                // Progress is reported through TransferWaiter.Barcode.PercentageAction while the
                // range is saved.
                result.AddReturnedValue(await BarcodeBusiness.SaveRangeAsync(EnSystem.Cache, default, listMapped, percentCompleted: TransferWaiter.Barcode.PercentageAction));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                result.AddReturnedValue(ex, "");

            }
            finally
            {
                // Runs on every path, including the early return, so anything awaiting the Barcode
                // task is always released. On that early return nothing has been added to the
                // result.
                TransferWaiter.Barcode.Result.AddReturnedValue(result);
                TransferWaiter.Barcode.TaskStatus.TrySetResult(!result.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(result);

            }
            return result;
        }

        #endregion


    }
}
