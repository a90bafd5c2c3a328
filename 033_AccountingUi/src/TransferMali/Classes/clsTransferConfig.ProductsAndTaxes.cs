using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        #region ProductAttribute

        /// <summary>
        /// Copies every product attribute from the current year's context into the new year's
        /// context one at a time, reporting progress after each save.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferProductAttributesAsync()
        {
            var returnedResult = new ReturnedSaveFuncInfo();

            try
            {
                // A missing config or flag counts as disabled. The early return still passes
                // through finally, so the waiter gets a result.
                if (!(EntitiesConfig?.Product?.ProductAttribute ?? false))
                    return returnedResult;
                var list = await EntityCache.Business.Accounting.ProductAttributeBusiness.GetAllAsync(ContextGuid);

                var productAttributeTimer = new CancellationTokenSource();
                int count = 0;
               
                // Items are read from the current year's context. A null list transfers nothing
                // and only the closing report is sent.
                foreach (var item in list ?? new List<EntityCache.Business.Accounting.ProductAttrebutes.ProductAttributeReportBusiness>())
                {
                    count++;

                    // Each list entry is reloaded in full by its Guid, mapped onto a new object
                    // bound to the new year's context, and saved there.
                    var attributes = await EntityCache.Business.Accounting.ProductAttributeBusiness.GetAsync(ContextGuid, item.Guid);
                    var taval = await EntityCache.Mapping.BusinessMappers.Accounting.ProductAttributeMapper.Instance.MapAsync(ContextGuidTransferMaliYear, attributes, new EntityCache.Business.Accounting.ProductAttributeBusiness(ContextGuidTransferMaliYear));
                    var save = await taval.SaveAsync(PacketParser.Entities.EnSystem.Accounting, default, false);
                    returnedResult.AddReturnedValue(save, ReturnedState.Ok, "TransferProductAttributesAsync");

                    if (TransferWaiter?.ProductAttribute?.PercentageAction != null)
                    {
                        // Cancels the token given with the previous progress report before
                        // creating the next one. A report's token is cancelled by the following
                        // report or after 60 seconds, whichever comes first.
                        productAttributeTimer?.Cancel();
                        productAttributeTimer = new CancellationTokenSource(60000);
                        var cahceInvokeToken = productAttributeTimer.Token;
                        // With 3 attributes the reports carry total/count 3/1, 3/2 and 3/3, each
                        // with that item's name.
                        TransferWaiter.ProductAttribute.PercentageAction(new PercenteCompletedEventArgs(list.Count(), count, item.Name, cahceInvokeToken));
 
                    }

                }
                // The closing report has count equal to total and an empty name, which marks the
                // step as finished. With an empty list it carries 0/0.
                if (TransferWaiter?.ProductAttribute?.PercentageAction != null)
                {
                    productAttributeTimer?.Cancel();
                    productAttributeTimer = new CancellationTokenSource(60000);
                    var cahceInvokeToken = productAttributeTimer.Token;

                    Task.Run(() => TransferWaiter.ProductAttribute.PercentageAction(new PercenteCompletedEventArgs(list?.Count() ?? 0, list?.Count() ?? 0, "", cahceInvokeToken)));
                }
                productAttributeTimer = null;
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining items. The error is recorded in the result
                // instead of being rethrown, so callers must check HasError.
                Log.Error(ex, "");
                returnedResult.AddReturnedValue(ex, "", "TransferProductAttributesAsync");
            }
            finally
            {
                // Runs on every exit path, including the disabled-step return, so waiters on this
                // step are always released.
                TransferWaiter.ProductAttribute.Result.AddReturnedValue(returnedResult, ReturnedState.Ok, "TransferProductAttributesAsync");
                // The status is true only when no save result or caught exception added an error.
                TransferWaiter.ProductAttribute.TaskStatus.TrySetResult(!returnedResult.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(returnedResult, ReturnedState.Ok, "TransferProductAttributesAsync");

            }
            return returnedResult;
        }
        #endregion
        #region PrdGroup
        /// <summary>
        /// Copies all product groups into the new year's context in one batch instead of item by
        /// item.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferProductGroupAsync()
        {
            var returnedResult = new ReturnedSaveFuncInfo();

            try
            {
                if (!(EntitiesConfig?.Product?.ProductGroup ?? false))
                    return returnedResult;
                // Loads children as well as parents, so the whole group tree is copied.
                var prdGroupList = await EntityCache.Business.PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter
                {
                    System = PacketParser.Entities.EnSystem.Accounting,
                    LoadJustParents = false,
                    Status = null,
                    LoadParentWithGuidEmpty = false
                });

                // Maps the whole list at once. SaveRangeAsync then reports progress through the
                // waiter's action itself, so this method has no loop or timer.
                var listsave = await EntityCache.Mapping.BusinessMappers.PrdGroupMapper.Instance.MapListAsync(ContextGuidTransferMaliYear
                    , prdGroupList?.List, new List<EntityCache.Business.PrdGroupBusiness>());

                var save = await EntityCache.Business.PrdGroupBusiness.SaveRangeAsync(
                    contextGuid: ContextGuidTransferMaliYear,
                    system: PacketParser.Entities.EnSystem.Accounting,
                    list: listsave,
                    tryCount: 10);

                returnedResult.AddReturnedValue(save, ReturnedState.Ok, "TransferProductGroupAsync");

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedResult.AddReturnedValue(ex, "", "TransferProductGroupAsync");
            }
            finally
            {
                TransferWaiter.PrdGroup.Result.AddReturnedValue(returnedResult, ReturnedState.Ok, "TransferProductGroupAsync");
                TransferWaiter.PrdGroup.TaskStatus.TrySetResult(!returnedResult.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(returnedResult, ReturnedState.Ok, "TransferProductGroupAsync");

            }
            return returnedResult;
        }
        #endregion
        #region PriceLevel
        /// <summary>
        /// Copies each price level into the new year's context, with per-item progress like the
        /// attribute transfer.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferProductPriceLevelAsync()
        {
            var returnedResult = new ReturnedSaveFuncInfo();
            var productPriceLevelTimer = new CancellationTokenSource();

            try
            {
                if (!(EntitiesConfig?.Product?.PriceLevel ?? false))
                    return returnedResult;
                var pruductPriceLevelList = await EntityCache.Business.Products.ProductPriceLevelBusiness.GetAllAsync(ContextGuid, EnSystem.Transfer
                    , new PacketParser.Filters.ProductPriceLevelFilter()
                    {
                        IsLoadSystem = true,
                        Status = null,
                        Type = null,
                    }
                    );
                int count = 0;
                foreach (var item in pruductPriceLevelList ?? new List<EntityCache.Business.Products.ProductPriceLevelBusiness>())
                {
                    count++;
                    var priceLevel = await EntityCache.Business.Products.ProductPriceLevelBusiness.GetAsync(ContextGuid, item.Guid, EnSystem.Transfer);
                    var priceLevelMapper = await EntityCache.Mapping.BusinessMappers.Accounting.Product.ProductPriceLevelMapper.Instance
                        .MapAsync(ContextGuidTransferMaliYear, priceLevel, new EntityCache.Business.Products.ProductPriceLevelBusiness(ContextGuidTransferMaliYear));

                    var save = await priceLevelMapper.SaveAsync(PacketParser.Entities.EnSystem.Accounting, false);
                    returnedResult.AddReturnedValue(save, ReturnedState.Ok, "TransferProductPriceLevelAsync");
                    if (TransferWaiter?.ProductPriceLevel?.PercentageAction != null)
                    {
                        productPriceLevelTimer?.Cancel();
                        productPriceLevelTimer = new CancellationTokenSource(60000);
                        var cahceInvokeToken = productPriceLevelTimer.Token;

                        // The total is recounted from the list on each report and is 0 when the
                        // list is null.
                        TransferWaiter.ProductPriceLevel.PercentageAction(new PercenteCompletedEventArgs(pruductPriceLevelList?.Count() ?? 0, count, item.Name, cahceInvokeToken));
                    }
                }


                if (TransferWaiter?.ProductPriceLevel?.PercentageAction != null)
                {
                    productPriceLevelTimer?.Cancel();
                    productPriceLevelTimer = new CancellationTokenSource(60000);
                    var cahceInvokeToken = productPriceLevelTimer.Token;

                    TransferWaiter.ProductPriceLevel.PercentageAction(new PercenteCompletedEventArgs(pruductPriceLevelList?.Count() ?? 0, pruductPriceLevelList?.Count() ?? 0, "", cahceInvokeToken));
                }
                pruductPriceLevelList = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedResult.AddReturnedValue(ex, "", "TransferProductPriceLevelAsync");
            }
            finally
            {
                TransferWaiter.ProductPriceLevel.Result.AddReturnedValue(returnedResult, ReturnedState.Ok, "TransferProductPriceLevelAsync");
                TransferWaiter.ProductPriceLevel.TaskStatus.TrySetResult(!returnedResult.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(returnedResult, ReturnedState.Ok, "TransferProductPriceLevelAsync");

            }
            return returnedResult;

        }
        #endregion
        #region Taxes
#if false // another version: loads each tax by TaxReportBusiness.DataGuid and saves with options (isNewLock, returnObjectAfterSave) that this version's TaxBusiness does not have
        /// <summary>
        /// Copies each tax into the new year's context, with per-item progress like the attribute
        /// transfer.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferTaxesAsync()
        {
            var returnedResult = new ReturnedSaveFuncInfo();
            var totalTaxTimer = new CancellationTokenSource();

            try
            {
                if (!EntitiesConfig?.Product?.Tax ?? false)
                    return returnedResult;
                var taxes = await EntityCache.Business.Accounting.Tax.TaxBusiness.GetAllAsync(ContextGuid);
                int count = 0;

                // Iterates over a materialized copy of the report list. Each full tax is then
                // loaded by the entry's DataGuid, not by its Guid.
                foreach (var item in taxes?.ToList() ?? new List<EntityCache.Business.Accounting.Tax.TaxReportBusiness>())
                {
                    count++;
                    var tax = await EntityCache.Business.Accounting.Tax.TaxBusiness.GetAsync(ContextGuid, item.DataGuid, source: "");
                    var mapper = await EntityCache.Mapping.BusinessMappers.Accounting.Tax.TaxMapper.Instance.MapAsync(ContextGuidTransferMaliYear, tax, new EntityCache.Business.Accounting.Tax.TaxBusiness(ContextGuidTransferMaliYear), source: "");

                    // Each tax is saved one at a time and its saved object is returned, before the
                    // next tax is loaded.
                    var save = await mapper.SaveAsync(EnSystem.Accounting, cancellationToken: default, isNewLock: true, priorityObject: default, returnObjectAfterSave: true, isAsync: false, source: "");
                    returnedResult.AddReturnedValue(save, ReturnedState.Ok, "TransferProductAttributesAsync");

                    if (TransferWaiter?.Tax?.PercentageAction != null)
                    {
                        totalTaxTimer?.Cancel();
                        totalTaxTimer = new CancellationTokenSource(60000);
                        var cahceInvokeToken = totalTaxTimer.Token;

                        TransferWaiter.Tax.PercentageAction(new PercenteCompletedEventArgs(taxes.Count(), count, item.Name, cahceInvokeToken));

                    }

                }
                if (TransferWaiter?.Tax?.PercentageAction != null)
                {
                    totalTaxTimer?.Cancel();
                    totalTaxTimer = new CancellationTokenSource(60000);
                    var cahceInvokeToken = totalTaxTimer.Token;

                    TransferWaiter.Tax.PercentageAction(new PercenteCompletedEventArgs(taxes?.Count() ?? 0, taxes?.Count() ?? 0, "", cahceInvokeToken));
                }
                totalTaxTimer = null;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedResult.AddReturnedValue(ex, "", "TransferTaxesAsync");
            }
            finally
            {
                TransferWaiter.Tax.Result.AddReturnedValue(returnedResult, ReturnedState.Ok, "TransferTaxesAsync");
                TransferWaiter.Tax.TaskStatus.TrySetResult(!returnedResult.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(returnedResult, ReturnedState.Ok, "TransferTaxesAsync");

            }
            return returnedResult;
        }
#endif
        #endregion
    }
}
