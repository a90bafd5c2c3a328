/*
 * Copies one kind of record at a time from the context named by oldContextGuid into the one named
 * by newContextGuid: cashiers, product groups, depots, product units, products, customer titles,
 * customer groups and customers. Each method has the same shape: check its flag in the config,
 * wait for the entities it depends on, read everything from the old context, map it onto the new
 * context, save it, and collect the outcome in a ReturnedSaveFuncInfo. In its finally block each
 * method completes its own completion source on the shared TransferAggregator with an (entity
 * name, result) tuple. This runs whether the method succeeded, failed or was switched off, so
 * methods that depend on it are never left waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Customer;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.Entities;
using EntityCache.Mapping.BusinessMappers.Accounting;

namespace AccountingUi.TransferMali
{
    public partial class Transfer_Sp
    {
        /// <summary>
        /// Transfers cashiers, but only after the Tafsil and User transfers have completed. The
        /// dependent rows are expected to exist in the new context before cashiers are mapped.
        /// </summary>
        private static async Task TransferCashierAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            var count = 0;

            var entityName = "کاربران";

            var result = transferAggregtor.Cashier;

            try
            {
                // Returning here still runs the finally block. A disabled transfer therefore
                // completes its completion source with a success message and a count of 0, which
                // releases any method waiting on it.
                if (!config.Cashier)
                    return;

                // This only waits for the dependencies to complete. Their result tuples are not
                // inspected, so the cashier transfer goes ahead even if a dependency reported an
                // error.
                await Task.WhenAll(
                    transferAggregtor.Tafsil.Task,
                    transferAggregtor.User.Task);

                var temps = await CashierBusiness.GetAllAsync(oldContextGuid);

                var items = await CashierMapper.Instance.MapListAsync(newContextGuid, temps, new List<CashierBusiness>());

                // The count is the number of mapped items, not the number actually saved, and it
                // falls back to 0 if the mapper returns null.
                count = items?.Count ?? 0;

                ret.AddReturnedValue(await CashierBusiness.SaveRangeAsync(items, false, EnSystem.Acc));
            }
            catch (Exception ex)
            {
                // Any exception from reading, mapping or saving is logged and recorded in ret
                // together with an entity-named error, so the finally block does not add the
                // success message.
                Serilog.Log.Error(ex, "");
                ret.AddError("خطا در انتقال " + entityName, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");

                // TrySetResult does not throw if the source is already completed, so this final
                // step cannot mask the outcome recorded above.
                result.TrySetResult(new Tuple<string, PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Product groups have no awaited dependencies and can start at once. TransferProductsAsync
        /// waits on this one.
        /// </summary>
        private static async Task TransferProductGroupAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            var count = 0;

            var entityName = "گروه کالاها";

            var result = transferAggregtor.ProductGroup;

            try
            {
                if (!config.ProductGroup)
                    return;

                // The read from the old context is filtered with System = EnSystem.Acc.
                var productGroupFilter = new PacketParser.Filters.ProductGroupFilter
                {
                    System = EnSystem.Acc
                };

                var temps = await PrdGroupBusiness.GetAllAsync(oldContextGuid, productGroupFilter);

                var items = await PrdGroupMapper.Instance.MapListAsync(newContextGuid, temps, new List<PrdGroupBusiness>());

                count = items?.Count ?? 0;

                ret.AddReturnedValue(await PrdGroupBusiness.SaveRangeAsync(newContextGuid, EnSystem.Acc, items));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError("خطا در انتقال " + entityName, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");

                result.TrySetResult(new Tuple<string, PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Depots have no awaited dependencies. Products wait on this transfer.
        /// </summary>
        private static async Task TransferDepotAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            var count = 0;

            var entityName = "انبارها";

            var result = transferAggregtor.Depot;

            try
            {
                if (!config.Depot)
                    return;

                var temps = await DepotBusiness.GetAllAsync(oldContextGuid, EnSystem.Acc);

                var items = await DepotMapper.Instance.MapListAsync(newContextGuid, temps, new List<DepotBusiness>());

                count = items?.Count ?? 0;

                ret.AddReturnedValue(await DepotBusiness.SaveRangeAsync(EnSystem.Acc, items, false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError("خطا در انتقال " + entityName, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");

                result.TrySetResult(new Tuple<string, PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Transfers products after depots, product groups and product units have completed. It
        /// loads each product in full, one call per product, with no more than 50 calls running at
        /// once.
        /// </summary>
        private static async Task TransferProductsAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            var count = 0;

            var entityName = "کالاها";

            var result = transferAggregtor.Products;

            try
            {
                if (!config.Product)
                    return;

                await Task.WhenAll(
                    transferAggregtor.Depot.Task,
                    transferAggregtor.ProductGroup.Task,
                    transferAggregtor.ProductVahed.Task);

                var prdFilter = new EntityCache.Filters.ProductCompactFilter
                {
                    Status = null,
                };

                // This compact list supplies only the Guids. The full ProductBusiness for each one
                // is fetched separately below.
                var tasks = await ProductCompactBusiness.GetAllAsync(oldContextGuid, EnSystem.Acc, prdFilter);

                List<ProductBusiness> temps = new List<ProductBusiness>();
                List<Task<ProductBusiness>> taskList = new List<Task<ProductBusiness>>();

                foreach (var cus in tasks)
                {
                    taskList.Add(ProductBusiness.GetAsync(oldContextGuid, cus.Guid));
                    // This caps the calls in flight at 50. Example with 120 products: the first 49
                    // are queued freely. The 50th brings the list to 50, so one finished call is
                    // awaited and removed, leaving 49. Every later product adds one and removes
                    // one, so 49 are still pending when the loop ends.
                    if (taskList.Count >= 50)
                    {
                        var finished = await Task.WhenAny(taskList);
                        taskList.Remove(finished);
                        // Results are added in the order they finish, not the source order. If any
                        // fetch throws, awaiting it jumps to the catch, and the remaining fetches
                        // are no longer awaited.
                        temps.Add(await finished);
                    }
                }

                // Drains the calls still pending after the loop, which is at most 49 in the
                // example above.
                while (taskList?.Any() == true)
                {
                    var finished = await Task.WhenAny(taskList);
                    taskList.Remove(finished);
                    temps.Add(await finished);
                }

                // Maps the full products into WebProduct objects for the new context, and it is
                // these that are saved.
                var items = await ProductMapper.Instance.MapListAsync(newContextGuid, temps, new List<WebProduct>());

                count = items?.Count ?? 0;

                ret.AddReturnedValue(await ProductBusiness.SaveRangeAsync(newContextGuid, 10, items, default, false, 0, EnSystem.Acc));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError("خطا در انتقال " + entityName);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");

                result.TrySetResult(new Tuple<string, PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Transfers customers one at a time after their groups, titles, Tafsil, visitor areas and
        /// roles have completed. Each customer is loaded in full, mapped, and saved with the Tafsil
        /// numbers it had in the old context.
        /// </summary>
        private static async Task TransferCustomersAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            var count = 0;

            var entityName = "اشخاص";

            var result = transferAggregtor.Customers;

            try
            {
                if (!config.Customer)
                    return;

                await Task.WhenAll(
                    transferAggregtor.CustomerGroup.Task,
                    transferAggregtor.CustomerTitle.Task,
                    transferAggregtor.Tafsil.Task,
                    transferAggregtor.VisitorArea.Task,
                    transferAggregtor.CustomerRole.Task);

                var temps = await CusCompactBusiness.GetAllAsync(oldContextGuid, EnSystem.Acc);

                var oldIds = temps?.Select(p => p.Guid);

                // The count comes from the compact list of Guids. Customers skipped below because
                // their full record is missing are still included in the count shown in the
                // success message.
                count = oldIds?.Count() ?? 0;

                // Load and Convert All Customer
                foreach (var id in oldIds)
                {
                    // The full customer is fetched per Guid in sequence rather than in parallel as
                    // the products are, so the time taken grows with the number of customers.
                    var cusBus = await CusBusiness.GetAsync(oldContextGuid, EnSystem.Acc, id);

                    if (cusBus is null) continue;

                    // The Tafsil numbers are read from the old-context object before mapping, so
                    // they can be passed on to the new record's SaveAsync.
                    var tafsilNumberList = await cusBus.GetTafsilNumbersAsync();

                    var cus = await CustomerMapper.Instance.MapAsync(
                        newContextGuid, cusBus, new CusBusiness(newContextGuid));

                    // Each customer's save result is added to ret separately. An exception stops
                    // the loop, leaving earlier customers already saved.
                    ret.AddReturnedValue(
                        await cus.SaveAsync(EnSystem.Acc, tafsilNumberList));
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError("خطا در انتقال " + entityName);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");

                result.TrySetResult(new Tuple<string, PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Product units have no awaited dependencies. Products wait on this transfer.
        /// </summary>
        private static async Task TransferProductVahedAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            var count = 0;

            var entityName = "واحد کالا";

            var result = transferAggregtor.ProductVahed;

            try
            {
                if (!config.ProductVahed)
                    return;

                var temps = await PrdVahedBusiness.GetAllAsync(oldContextGuid);
                var items = await PrdVahedMapper.Instance.MapListAsync(newContextGuid, temps, new List<PrdVahedBusiness>());

                count = items?.Count ?? 0;

                ret.AddReturnedValue(await PrdVahedBusiness.SaveRangeAsync(EnSystem.Acc, items));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError("خطا در انتقال " + entityName);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");

                result.TrySetResult(new Tuple<string, PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Customer titles have no awaited dependencies. Customers wait on this transfer.
        /// </summary>
        private static async Task TransferCustomerTitleAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            var count = 0;

            var entityName = "عناوین اشخاص";

            var result = transferAggregtor.CustomerTitle;

            try
            {
                if (!config.CustomerTitle)
                    return;

                var cuss = await CusTitleBusiness.GetAllAsync(oldContextGuid);

                var items = await CusTitleMapper.Instance.MapListAsync(newContextGuid, cuss, new List<CusTitleBusiness>());

                count = items?.Count ?? 0;

                ret.AddReturnedValue(await CusTitleBusiness.SaveRangeAsync(EnSystem.Acc, items, 0, false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError("خطا در انتقال " + entityName);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");

                result.TrySetResult(new Tuple<string, PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Transfers customer groups, but only after the TafsilGroup transfer has completed.
        /// Customers in turn wait on this transfer.
        /// </summary>
        private static async Task TransferCustomerGroupAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            var count = 0;

            var entityName = "گروه اشخاص";

            var result = transferAggregtor.CustomerGroup;

            try
            {
                if (!config.CustomerGroup)
                    return;

                // Only completion is awaited here. The TafsilGroup outcome is not checked before
                // the groups are read and saved.
                await transferAggregtor.TafsilGroup.Task;

                //Save and Convert All customer Group
                var cusgs = await CusGroupBusiness.GetAllAsync(oldContextGuid, EnSystem.Acc);
                var items = await CusGroupMapper.Instance.MapListAsync(newContextGuid, cusgs, new List<CusGroupBusiness>());

                count = items?.Count ?? 0;

                ret.AddReturnedValue(await CusGroupBusiness.SaveRangeAsync(EnSystem.Acc, items, 0, false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError("خطا در انتقال " + entityName);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");

                result.TrySetResult(new Tuple<string, PacketParser.BusinessLayer.ReturnedSaveFuncInfo>(entityName, ret));
            }
        }
    }
}
