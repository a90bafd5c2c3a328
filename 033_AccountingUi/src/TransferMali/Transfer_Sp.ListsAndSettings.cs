/*
 * Copies a set of lists and settings from the old context into the new one: ready descriptions,
 * selected product and tafsil lists, cheque books, payable and receivable installments, local
 * settings and user groups. Every method follows the same pipeline: return early if its config
 * flag is off, wait for the aggregator slots it depends on, read all rows from the old context,
 * map them into the new context, save them and record the outcome. The shared state is the
 * TransferAggregator, whose completion sources act as signals between transfers. Each method here
 * completes its own slot in finally, whether it was skipped, failed or succeeded. The result is a
 * tuple of the display name and its ReturnedSaveFuncInfo. Ordering comes from awaiting other
 * slots, not from call order, so the waits must never form a cycle.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Filters.Khazane;
using PacketParser.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace AccountingUi.TransferMali
{
    public partial class Transfer_Sp
    {
        /// <summary>
        /// Awaits no other slot, so ready descriptions can finish before any other transfer has
        /// reported.
        /// </summary>
        private static async Task TransferReadyDescAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            // Collects errors, information messages and save results; the same object is handed to
            // the aggregator in finally.
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "شرح های آماده";
            var result = transferAggregtor.ReadyDesc;
            try
            {
                // The early return still runs finally, where ret has no error. A disabled option
                // therefore reports success with a count of 0 and still completes the slot, so
                // dependents are not left waiting.
                if (!config.Desc)
                    return;

                var oldEntities = await DescBusiness.GetAllAsync(oldContextGuid, true);
                var newEntities = await DescMapper.Instance.MapListAsync(newContextGuid, oldEntities, new List<DescBusiness>());
                // The count comes from the mapped list rather than the rows read, and a null
                // mapping result counts as 0.
                count = newEntities?.Count ?? 0;
                ret.AddReturnedValue(await DescBusiness.SaveRangeAsync(EnSystem.Acc, newEntities, false));
            }
            catch (Exception ex)
            {
                // Logs the full exception with an empty message template. The user-facing text and
                // the exception itself are added to ret separately.
                Serilog.Log.Error(ex, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Only error-free runs get the success message; a caught exception leaves just the
                // error text.
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                // TrySetResult returns false instead of throwing if the slot was already
                // completed. Completing it here releases every transfer awaiting this slot.
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        private static async Task TransferSelectionListProductAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "لیست انتخابی کالاها";
            var result = transferAggregtor.SelectionListProduct;
            try
            {
                if (!config.ProductSelected)
                    return;

                // Product selections are read and mapped only after the products, user and cashier
                // transfers have all completed their slots.
                await Task.WhenAll(transferAggregtor.Products.Task, transferAggregtor.User.Task, transferAggregtor.Cashier.Task);
                var oldEntities = await PrdSelectedBusiness.GetAllAsync(oldContextGuid);
                var newEntities = await PrdSelectedMapper.Instance.MapListAsync(newContextGuid, oldEntities, new List<PrdSelectedBusiness>());
                count = newEntities?.Count ?? 0;
                ret.AddReturnedValue(await PrdSelectedBusiness.SaveRangeAsync(EnSystem.Acc, newEntities, false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        private static async Task TransferSelectionListTafsilAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "لیست انتخابی حسابهای تفصیلی";
            var result = transferAggregtor.SelectionListTafsil;
            try
            {
                if (!config.TafsilSelected)
                    return;

                // Waits on four slots: customers, user, tafsil and cashier. If any of them is
                // never completed, this transfer never proceeds.
                await Task.WhenAll(transferAggregtor.Customers.Task, transferAggregtor.User.Task, transferAggregtor.Tafsil.Task, transferAggregtor.Cashier.Task);
                var oldEntities = await TafsilSelectedBusiness.GetAllAsync(oldContextGuid);
                var newEntities = await TafsilSelectedMapper.Instance.MapListAsync(newContextGuid, oldEntities, new List<TafsilSelectedBusiness>());
                count = newEntities?.Count ?? 0;
                // Unlike most saves here, this call takes only the list, with no system or flag
                // arguments.
                ret.AddReturnedValue(await TafsilSelectedBusiness.SaveRangeAsync(newEntities));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        private static async Task TransferDasteCheckAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "دسته چک";
            var result = transferAggregtor.ChequeBook;
            try
            {
                if (!config.ChequeBook)
                    return;

                // WhenAll over a single task behaves like awaiting the tafsil slot directly.
                await Task.WhenAll(transferAggregtor.Tafsil.Task);
                var oldEntities = await ChequeBookBusiness.GetAllAsync(oldContextGuid);
                // Keeps only books whose IsSaderShode is false. If the read returns null, the
                // null-conditional chain passes null to the mapper instead of throwing here.
                var newEntities = await ChequeBookMapper.Instance.MapListAsync(newContextGuid, oldEntities?.Where(p => !p.IsSaderShode)?.ToList(), new List<ChequeBookBusiness>());
                count = newEntities?.Count ?? 0;
                // Passes default as the first argument, where the other saves pass EnSystem.Acc.
                ret.AddReturnedValue(await ChequeBookBusiness.SaveRangeAsync(default, newEntities, false));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// The optional token reaches only the read; mapping and saving are not given it.
        /// </summary>
        private static async Task TransferAghsatShakhsiAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "اقساط پرداختنی(شخصی)";
            var result = transferAggregtor.AghsatShakhsi;
            try
            {
                if (!config.AghsatSh)
                    return;

                // Installments depend on tafsil, user, moein and cashier having already reported.
                await Task.WhenAll(transferAggregtor.Tafsil.Task, transferAggregtor.User.Task, transferAggregtor.Moein.Task, transferAggregtor.Cashier.Task);

                var oldEntities = await AghsatShBusiness.GetAllAsync(oldContextGuid, new AghsatShFilter(), token);
                // Keeps only installments with no PardakhtGuid. For example, a null value becomes
                // Guid.Empty and is kept, while any non-empty Guid is dropped before mapping.
                oldEntities = oldEntities?.Where(p => (p.PardakhtGuid ?? Guid.Empty) == Guid.Empty)?.ToList();
                var newEntities = await AghsatShMapper.Instance.MapListAsync(newContextGuid, oldEntities, new List<AghsatShBusiness>());
                count = newEntities?.Count ?? 0;
                ret.AddReturnedValue(await AghsatShBusiness.SaveRangeAsync(EnSystem.Acc, default, Priority.Normal, newEntities, false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        private static async Task TransferAghsatAshkhasAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "اقساط دریافتنی(مشتریان)";
            var result = transferAggregtor.AghsatAshkhas;
            try
            {
                if (!config.AghsatM)
                    return;

                await Task.WhenAll(transferAggregtor.Tafsil.Task, transferAggregtor.User.Task, transferAggregtor.Moein.Task, transferAggregtor.Cashier.Task);

                var oldEntities = await AghsatMBusiness.GetAllAsync(oldContextGuid, new AghsatMFilter());
                // Same filter on ReceptionGuid: null or Guid.Empty rows are carried over, and rows
                // with a non-empty Guid are left behind.
                oldEntities = oldEntities?.Where(p => (p.ReceptionGuid ?? Guid.Empty) == Guid.Empty)?.ToList();
                var newEntities = await AghsatMMapper.Instance.MapListAsync(newContextGuid, oldEntities, new List<AghsatMBusiness>());
                count = newEntities?.Count ?? 0;
                // Arguments are the system, a default, Priority.Normal, the list and false, in the
                // same order as the payable installment save.
                ret.AddReturnedValue(await AghsatMBusiness.SaveRangeAsync(EnSystem.Acc, default, Priority.Normal, newEntities, false));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Settings wait on no other slot, so they can be transferred at any point.
        /// </summary>
        private static async Task TransferLocalSettingsAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new ReturnedSaveFuncInfo();
            var entityName = "تنظیمات نرم افزار";
            var count = 0;
            var result = transferAggregtor.LocalSettings;
            try
            {
                if (!config.Setting)
                    return;

                var oldEntities = await LocalSettingBusiness.GetAllAsync(oldContextGuid);
                var newEntities = await LocalSettingMapper.Instance.MapListAsync(newContextGuid, oldEntities, new List<LocalSettingBusiness>());
                count = newEntities?.Count ?? 0;
                // Uses a named argument, so only newEntities is supplied and the remaining
                // parameters keep their defaults.
                ret.AddReturnedValue(await LocalSettingBusiness.SaveRangeAsync(newEntities: newEntities));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// The user slot is awaited by the product and tafsil selection lists and both installment
        /// transfers. It must be completed before any of them can proceed.
        /// </summary>
        private static async Task TransferUserAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "گروه های کاربری";
            var result = transferAggregtor.User;
            try
            {
                if (!config.User)
                    return;

                // Users wait on tafsil and customer-group. Neither of those may wait on the user
                // slot, or the transfers would stall each other.
                await Task.WhenAll(transferAggregtor.Tafsil.Task, transferAggregtor.CustomerGroup.Task);
                var oldEntities = await UserAccBusiness.GetAllAsync(oldContextGuid);
                var newEntities = await UserAccMapper.Instance.MapListAsync(newContextGuid, oldEntities, new List<UserAccBusiness>());
                count = newEntities?.Count ?? 0;
                // Saves with only the mapped list; the success count is the mapped count computed
                // above.
                ret.AddReturnedValue(await UserAccBusiness.SaveRangeAsync(newEntities));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }
    }
}
