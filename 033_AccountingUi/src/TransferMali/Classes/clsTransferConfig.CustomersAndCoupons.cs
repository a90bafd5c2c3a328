/*
 * Copies customers and discount coupons from the source context (ContextGuid) into the target
 * context (ContextGuidTransferMaliYear). Each item is loaded, mapped onto a new business object
 * bound to the target context, saved, and its save result is merged into one ReturnedSaveFuncInfo.
 * Both methods first await the TransferWaiter status tasks of the transfers they depend on, and
 * coupons wait for customers. Each method completes its own status task in a finally block, so
 * transfers waiting on it are always released, even when it is skipped or fails.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters.CouponDiscount;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        /// <summary>
        /// Waits for customer groups, titles, tafsil, visitor areas and customer roles, then
        /// re-saves every accounting customer in the target context together with its tafsil
        /// numbers.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferCustomersAsync()
        {
            ReturnedSaveFuncInfo returnedInfo = new();
            try
            {
                CancellationTokenSource cancellationForShowPercentage = new();
                // When customer transfer is switched off or the config is missing, this returns an
                // empty result, but the finally block still marks Customers as finished without
                // error.
                if (!(EntitiesConfig?.Customer?.Customer).GetValueOrDefault())
                    return returnedInfo;

                // The prerequisite transfers only need to finish; their success flags are
                // discarded, so this continues even if one of them reported an error.
                _ = await Task.WhenAll(TransferWaiter.CusGroup.TaskStatus.Task
                   , TransferWaiter.CusTitle.TaskStatus.Task,
                   TransferWaiter.Tafsil.TaskStatus.Task,
                   TransferWaiter.VisitorArea.TaskStatus.Task,
                   TransferWaiter.CustomerRole.TaskStatus.Task);

                // Only the GUIDs come from the compact list; each full customer is loaded
                // separately inside the loop.
                IEnumerable<Guid> listCusGuid = (await CusCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting))?.Select(p => p.Guid);

                int counter = 0;
                foreach (Guid ii in listCusGuid)
                {
                    counter++;
                    var oldCustomer = await CusBusiness.GetAsync(ContextGuid, EnSystem.Accounting, ii);
                    if (oldCustomer != null)
                    {
                        // The tafsil numbers are read from the source customer before mapping and
                        // are passed to SaveAsync, so the new customer is saved with the same
                        // numbers.
                        var tafsilChilds = await oldCustomer.GetTafsilNumbersAsync();
                        var newCustomer = await CustomerMapper.Instance.MapAsync(ContextGuidTransferMaliYear, oldCustomer, new CusBusiness(ContextGuidTransferMaliYear));


                        var resultSave = await newCustomer.SaveAsync(enSystem: EnSystem.Accounting, tafsilNumbers: tafsilChilds);

                        // Each save result is merged in and the loop carries on, so a failed save
                        // does not stop the remaining customers.
                        returnedInfo.AddReturnedValue(resultSave);

                        if (TransferWaiter?.Customers?.PercentageAction != null)
                        {

                            // Each progress report cancels the token given to the previous report
                            // and issues a new one that expires after 60000 ms. With 3 customers
                            // the reports carry (3,1), (3,2) and (3,3) along with the customer's
                            // name.
                            cancellationForShowPercentage?.Cancel();
                            cancellationForShowPercentage = new(60000);

                            var invokeTkn = cancellationForShowPercentage.Token;
                            TransferWaiter.Customers.PercentageAction(new PercenteCompletedEventArgs(listCusGuid.Count(), counter, oldCustomer.FullName, invokeTkn));

                        }
                    }
                }

                if (TransferWaiter?.Customers?.PercentageAction != null)
                {
                    cancellationForShowPercentage?.Cancel();
                    cancellationForShowPercentage = new(60000);
                    var invokeTkn = cancellationForShowPercentage.Token;

                    // Empty event args signal completion; the call runs on a thread-pool task and
                    // is not awaited.
                    _ = Task.Run(() => TransferWaiter.Customers.PercentageAction(new PercenteCompletedEventArgs()));
                }
                

            }
            catch (Exception ex)
            {
                // An exception ends the loop, and items not yet reached are not transferred;
                // results already collected are kept alongside the exception.
                Log.Error(ex, "");
                returnedInfo.AddReturnedValue(ex);
            }
            finally
            {
                TransferWaiter.Customers.Result.AddReturnedValue(returnedInfo);
                // HasError decides the flag, so dependent transfers such as coupons see false but
                // are still released.
                TransferWaiter.Customers.TaskStatus.TrySetResult(!returnedInfo.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(returnedInfo);
            }
            return returnedInfo;
        }
        /// <summary>
        /// Transfers discount coupons after products and customers have finished, since a mapped
        /// coupon may refer to either.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferDiscountCouponAsync()
        {
            ReturnedSaveFuncInfo returnedInfo = new();
            try
            {
                CancellationTokenSource cancellationForShowPercentage = new();
                if (!(EntitiesConfig?.Other?.DiscountCoupon).GetValueOrDefault())
                    return returnedInfo;

                _ = await Task.WhenAll(TransferWaiter.Product.TaskStatus.Task, TransferWaiter.Customers.TaskStatus.Task);

                // The report list gives GUIDs and titles; each full coupon is then fetched by GUID
                // before mapping.
                var list = await CouponDiscountBusiness.GetAllAsync(ContextGuid, new CouponFilter());

                int counter = 0;
                // A null list is treated as empty, so nothing is copied and only the completion
                // report is sent.
                foreach (CouponDiscountReportBusiness ii in list ?? new List<CouponDiscountReportBusiness>())
                {
                    counter++;
                    var run = await CouponDiscountBusiness.GetAsync(ContextGuid, ii.Guid);
                    var mappedEn = await CouponDiscountMapper.Instance.MapAsync(ContextGuidTransferMaliYear, run, new CouponDiscountBusiness(ContextGuidTransferMaliYear));
                    var result = await mappedEn.SaveAsync(EnSystem.Accounting, false);


                    returnedInfo.AddReturnedValue(result);
                    

                    if (TransferWaiter?.DiscountCoupon?.PercentageAction != null)
                    {

                        cancellationForShowPercentage?.Cancel();
                        cancellationForShowPercentage = new(60000);

                        var invokeTkn = cancellationForShowPercentage.Token;
                        // The count, position and coupon title follow the same rolling 60-second
                        // token scheme as customers.
                        TransferWaiter.DiscountCoupon.PercentageAction(new PercenteCompletedEventArgs(list.Count(), counter, ii.Title, invokeTkn));

                    }

                    
                }
                if (TransferWaiter?.DiscountCoupon?.PercentageAction != null)
                {
                    cancellationForShowPercentage?.Cancel();
                    cancellationForShowPercentage = new(60000);
                    var invokeTkn = cancellationForShowPercentage.Token;

                    _ = Task.Run(() => TransferWaiter.DiscountCoupon.PercentageAction(new PercenteCompletedEventArgs()));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedInfo.AddReturnedValue(ex);
            }
            finally
            {
                // This runs on every path, so DiscountCoupon's status task is completed even when
                // coupons are switched off.
                TransferWaiter.DiscountCoupon.Result.AddReturnedValue(returnedInfo);
                TransferWaiter.DiscountCoupon.TaskStatus.TrySetResult(!returnedInfo.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(returnedInfo);
            }

            return returnedInfo;
        }
    }
    
}
