/*
 * Copies accounting reference data from the database identified by oldContextGuid into the one
 * identified by newContextGuid: account types, groups, Kol, Moein, Tafsil groups and Tafsil
 * records, plus visitor areas, customer cards, Moein–Tafsil-group relations and secondary
 * barcodes. Each method checks its config flag, waits on the completion sources of the entities it
 * depends on, reads every source row, maps the rows into the new context and saves them. It then
 * completes its own completion source on the shared TransferAggregator with a label and the
 * collected ReturnedSaveFuncInfo. Because that happens in finally, dependents are released even
 * when a step is skipped or throws. The waits form chains: HesabType → HesabGroup → Kol → Moein →
 * TafsilGroup → Tafsil, with Moein and TafsilGroup both gating the relations.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.TransferMali
{
    public partial class Transfer_Sp
    {

        #region Account

        /// <summary>
        /// Start of the chain, with no wait. It reads the source rows through the synchronous
        /// GetAll, unlike its siblings. Its completion source gates TransferHesabGroupAsync.
        /// </summary>
        private static async Task TransferHesabTypeAsync(string oldContextGuid,
            string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            // ret collects every save result and exception. count stays 0 if the flag is off or
            // mapping throws, so a skipped step still reports "0 transferred".
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            try
            {
                // Returning here still runs finally, so HesabType is completed and waiting steps
                // are not blocked by a disabled entity.
                if (!config.HesabType) return;
                var sourceHesabTypes = HesabTypeBusiness.GetAll(oldContextGuid);
                // The mapper receives the target context and a fresh empty list of the target
                // type. Its output, not the source list, is what gets saved.
                var mappedHesabTypes = await HesabTypeMapper.Instance.MapListAsync(newContextGuid, sourceHesabTypes, new List<HesabTypeBusiness>());
                // The count is taken from the mapped items before saving. If the save fails, the
                // number is not shown because the success message is suppressed.
                count = mappedHesabTypes.Count;
                ret.AddReturnedValue(await HesabTypeBusiness.SaveRangeAsync(default, mappedHesabTypes));
            }
            catch (Exception exception)
            {
                // The exception is logged and also stored in ret, so the failure travels to the
                // aggregator as data instead of propagating to the caller.
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                // The success message is added only when nothing was recorded as an error or a
                // warning.
                if (!ret.HasError && !ret.HasWarning)
                    ret.AddInformation($"انتقال {count} نوع حساب با موفقیت انجام شد");
                // The awaited Task carries no exception, so any step waiting on HesabType resumes
                // even after a failure here and proceeds with its own transfer.
                transferAggregtor.HesabType.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("نوع حساب", ret));
            }
        }
        private static async Task TransferHesabGroupAsync(string oldContextGuid,
            string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            try
            {
                if (!config.HesabGroup) return;
                // Groups are saved only after account types have finished in the new context,
                // whether that step succeeded, failed or was skipped.
                await transferAggregtor.HesabType.Task;
                var sourceHesabGroups = await HesabGroupBusiness.GetAllAsync(oldContextGuid);
                var mappedHesabGroups = await HesabGroupMapper.Instance.MapListAsync(newContextGuid, sourceHesabGroups, new List<HesabGroupBusiness>());
                count = mappedHesabGroups.Count;
                ret.AddReturnedValue(await HesabGroupBusiness.SaveRangeAsync(EnSystem.Accounting, default,
                    mappedHesabGroups));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (!ret.HasError && !ret.HasWarning)
                    ret.AddInformation($"انتقال {count} گروه حساب با موفقیت انجام شد");
                transferAggregtor.HesabGroup.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("گروه حساب", ret));
            }
        }
        private static async Task TransferKolAsync(string oldContextGuid, string newContextGuid,
            TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            try
            {
                if (!config.Kol) return;
                // Waits for account groups. Kol is in turn awaited by TransferMoeinAsync.
                await transferAggregtor.HesabGroup.Task;
                var sourceKols = await KolBusiness.GetAllAsync(oldContextGuid);

                var mappedKols = await KolMapper.Instance.MapListAsync(newContextGuid, sourceKols, new List<KolBusiness>());
                count = mappedKols.Count;
                // The trailing false is passed to KolBusiness.SaveRangeAsync. Its meaning is
                // defined there.
                ret.AddReturnedValue(await KolBusiness.SaveRangeAsync(EnSystem.Accounting,
                    mappedKols, false));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (!ret.HasError && !ret.HasWarning)
                    ret.AddInformation($"انتقال {count} حساب کل با موفقیت انجام شد");
                transferAggregtor.Kol.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("حساب کل", ret));
            }
        }
        private static async Task TransferMoeinAsync(string oldContextGuid,
            string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            try
            {
                if (!config.Moein) return;
                // Task.WhenAll over a single task is equivalent to awaiting Kol directly.
                await Task.WhenAll(transferAggregtor.Kol.Task);

                var sourceMoeins = await MoeinBusiness.GetAllAsync(oldContextGuid);
                var mappedMoeins = await MoeinMapper.Instance.MapListAsync(newContextGuid, sourceMoeins, new List<MoeinBusiness>());
                count = mappedMoeins.Count;
                ret.AddReturnedValue(await MoeinBusiness.SaveRangeAsync(EnSystem.Accounting,
                    mappedMoeins));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (!ret.HasError && !ret.HasWarning)
                    ret.AddInformation($"انتقال {count} حساب معین با موفقیت انجام شد");
                transferAggregtor.Moein.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("حساب معین", ret));
            }
        }
        private static async Task TransferTafsilAsync(string oldContextGuid,
            string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            try
            {
                if (!config.Tafsil) return;
                // Tafsil waits only on TafsilGroup, and TafsilGroup waits on Moein, so Moein is
                // also finished by now.
                await transferAggregtor.TafsilGroup.Task;
                // The filter keeps Status at its default value. The result is passed to
                // GetAllAsync, which decides how that status restricts the source rows.
                var filter = new TafsilFilter { Status = default };
                var sourceTafsils = await TafsilBusiness
                    .GetAllAsync(oldContextGuid, EnSystem.Accounting, filter);
                var mappedTafsils = await TafsilMapper.Instance.MapListAsync(newContextGuid, sourceTafsils, new List<TafsilBusiness>());
                count = mappedTafsils.Count;
                // Unlike the other savers, this one receives newContextGuid explicitly along with
                // the mapped list.
                ret.AddReturnedValue(await TafsilBusiness.SaveRangeAsync(newContextGuid,
                    EnSystem.Accounting,
                    false, mappedTafsils));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (!ret.HasError && !ret.HasWarning)
                    ret.AddInformation($"انتقال {count} حساب تفصیلی با موفقیت انجام شد");
                transferAggregtor.Tafsil.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("حساب تفصیلی", ret));
            }
        }
        private static async Task TransferTafsilGroupAsync(string oldContextGuid,
            string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            try
            {
                if (!config.TafsilGroup) return;
                // Tafsil groups wait for Moein, not for Kol or HesabGroup directly. The earlier
                // links of the chain are covered transitively.
                await transferAggregtor.Moein.Task;
                var sourceTafsilGroups = await TafsilGroupBusiness.GetAllAsync(oldContextGuid);
                // Mapped groups are sorted by CodeMin ascending before saving. For example, groups
                // with CodeMin 3000 and 1000 are saved 1000 first.
                var mappedTafsilGroups = (await TafsilGroupMapper.Instance.MapListAsync(newContextGuid, sourceTafsilGroups, new List<TafsilGroupBusiness>()))
                    .OrderBy(q => q.CodeMin)
                    .ToList();
                count = mappedTafsilGroups.Count;
                ret.AddReturnedValue(await TafsilGroupBusiness.SaveRangeAsync(EnSystem.Accounting,
                    mappedTafsilGroups));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (!ret.HasError && !ret.HasWarning)
                    ret.AddInformation($"انتقال {count} گروه تفصیلی با موفقیت انجام شد");
                transferAggregtor.TafsilGroup.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("گروه تفصیلی",
                    ret));
            }
        }



        #endregion

        #region Vizitor And CustomerCard

        /// <summary>
        /// Has no dependency wait and can run as soon as it is started. Its completion source is
        /// VisitorArea.
        /// </summary>
        private static async Task TransferVisitorAreaAsync(string oldContextGuid,
            string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            try
            {
                if (!config.VisitorArea) return;
                var visitorAreas = await VisitorAreaBusiness.GetAllAsync(oldContextGuid);

                var mappedVisitorAreas = await VisitorAreaMapper.Instance.MapListAsync(newContextGuid, visitorAreas, new List<VisitorAreaBusiness>());
                count = mappedVisitorAreas.Count;
                ret.AddReturnedValue(await VisitorAreaBusiness.SaveRangeAsync(EnSystem.Accounting, default,
                    mappedVisitorAreas));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (!ret.HasError && !ret.HasWarning)
                    ret.AddInformation($"انتقال {count} مسیر بازاریابی با موفقیت انجام شد");
                transferAggregtor.VisitorArea.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("مسیر بازاریابی",
                    ret));
            }
        }
        /// <summary>
        /// Differs from the other methods in three ways: the label is kept in entityName, the
        /// completion source is captured before the try, and the final check ignores warnings.
        /// </summary>
        private static async Task TransferCustomerCardAsync(string oldContextGuid,
            string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            string entityName = "کارت های مشتریان";
            var result = transferAggregtor.CustomerCard;
            try
            {
                if (!config.CustomerCard) return;
                // Cards are transferred only after customers have completed, since the mapper runs
                // against the new context.
                await Task.WhenAll(transferAggregtor.Customers.Task);
                var cards = await CusCardBusiness.GetAllAsync(oldContextGuid);

                var mappedCards = await CusCardMapper.Instance.MapListAsync(newContextGuid, cards, new List<CusCardBusiness>());
                // A null mapped list is treated as empty, giving a count of 0 and no saves.
                count = mappedCards?.Count ?? 0;
                // Each card is saved on its own and every result is appended to ret. A result
                // carrying errors does not stop the loop, but a thrown exception skips the
                // remaining cards.
                foreach (var card in mappedCards ?? new List<CusCardBusiness>())
                {
                    ret.AddReturnedValue(await card.SaveAsync(EnSystem.Accounting));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // A readable error naming the entity is added before the raw exception, so
                // HasError is set and the success line in finally is skipped.
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                // Only errors suppress the success message here. A run that produced warnings
                // still reports success with its count.
                if (!ret.HasError)
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        #endregion

        #region Relations TafsilGroup Moein

        /// <summary>
        /// Relations link Moein accounts to Tafsil groups, so both sides must already exist in the
        /// new context before mapping.
        /// </summary>
        private static async Task TransferTafsilMoeinRelationAsync(string oldContextGuid,
            string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            try
            {
                if (!config.MoeinTafsilRelation) return;
                // Both completion sources must finish. TafsilGroup already waits on Moein, so this
                // mainly ensures Moein is finished even when the TafsilGroup step is skipped.
                await Task.WhenAll(transferAggregtor.Moein.Task, transferAggregtor.TafsilGroup.Task);
                var moeinTafsilGroupRelations =
                    await MoeinTafsilGroupRelationsBusiness.GetAllAsync(oldContextGuid, null, null);

                var mappedMoeinTafsilGroupRelations = await MoeinTafsilGroupRelationMapper.Instance
                    .MapListAsync(newContextGuid, moeinTafsilGroupRelations, new List<MoeinTafsilGroupRelationsBusiness>());
                count = mappedMoeinTafsilGroupRelations.Count;
                ret.AddReturnedValue(await MoeinTafsilGroupRelationsBusiness.SaveRangeAsync(
                    mappedMoeinTafsilGroupRelations));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (!ret.HasError && !ret.HasWarning)
                    ret.AddInformation($"انتقال {count} رابطه گروه تفصیلی و معین با موفقیت انجام شد");
                transferAggregtor.TafsilMoeinRelation.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(
                    "رابطه گروه تفصیلی و معین", ret));
            }
        }

        #endregion

        #region Barcode And Depot

        /// <summary>
        /// Barcodes are transferred only when both products and depots are enabled. Turning off
        /// either one skips this step, though Barcodes is still completed in finally.
        /// </summary>
        private static async Task TransferBarcodesAsync(string oldContextGuid,
            string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int count = 0;
            try
            {
                if (!config.Product || !config.Depot) return;
                // Waits for product and depot transfers, which are defined elsewhere in this
                // partial class, before reading barcodes.
                await Task.WhenAll(transferAggregtor.Products.Task, transferAggregtor.Depot.Task);
                var barcodes = await BarcodeBusiness.GetAllAsync(oldContextGuid);

                var mappedBarcodes = await BarcodeMapper.Instance.MapListAsync(newContextGuid, barcodes, new List<BarcodeBusiness>());
                // A null mapping result gives a count of 0. The list itself is passed to
                // SaveRangeAsync unchanged.
                count = mappedBarcodes?.Count ?? 0;
                ret.AddReturnedValue(await BarcodeBusiness.SaveRangeAsync(EnSystem.Accounting, default,
                    mappedBarcodes));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (!ret.HasError && !ret.HasWarning)
                    ret.AddInformation($"انتقال ({count}) بارکد ثانویه کالا با موفقیت انجام شد");
                transferAggregtor.Barcodes.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>("بارکد ثانویه",
                    ret));
            }
        }
        #endregion

    }
}
