/*
 * Copies three kinds of records from the source context (ContextGuid) into the transfer-year
 * context (ContextGuidTransferMaliYear): cheques with status ChequeSHPardakht, Kol records and
 * Moein records. Each method runs only when its EntitiesConfig flag is true. Each first awaits the
 * TransferWaiter tasks it depends on, then reads, maps and saves. Whatever happens, its finally
 * block records the result on its own TransferWaiter entry and on ReturnedResult, then completes
 * that entry's TaskStatus, so any transfer awaiting it is released.
 */
using AccountingUi.Class;
using AccountingUi.TransferMali.Classes.Configs;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tanzim;
using EntityCache.Business.HRMS;
using EntityCache.Comparer;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting.Tanzim;
using EntityCache.Mapping.BusinessMappers.HRMS;
using EntityCache.Mapping.Mappers;
using EntityCache.Mapping.Mappers.Accounting;
using EntityCache.Mapping.Mappers.Accounting.Tanzim;
using EntityCache.Mapping.Mappers.HRMS;
using MainAccounting.Channel.Tasks;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Filters.Accounting;
using PacketParser.Filters.Accounting.Moien;
using PacketParser.Filters.Accounting.Tanzim;
using PacketParser.Filters.Accounting.Tanzim.Search;
using PacketParser.Filters.SearchFilters;
using PayamakDAL;
using Serilog;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommandType = System.Data.CommandType;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        /// <summary>
        /// Copies the cheques one at a time so progress can be reported per cheque, and returns the
        /// combined save results.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferCheckShakhsiPardakhtaniAsync()
        {
            var result = new ReturnedSaveFuncInfo();
            var cancellationTokenSource = new CancellationTokenSource();

            try
            {
                CashierBusiness.GetCurrentCashierGuid(ContextGuid);

                // The early return still runs the finally block, so ChequeShPardakhtani completes
                // with an empty result and waiters are not left blocked.
                if (EntitiesConfig?.Cheque?.ChequeSh != true)
                    return result;

                // Only completion is awaited and the bool results are not checked, so this runs
                // whether the Tafsil and Cashier transfers succeeded or failed.
                await Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task, TransferWaiter.Cashier.TaskStatus.Task);

                var pardakhtChequePardakhtAni = await PardakhtCheckShBusiness
                    .GetAllAsync(ContextGuid, new PardakhtChequeFilter()
                    {
                        Status = ENCheckSHStatus.ChequeSHPardakht
                    }, default, "");

                var counter = 0;

                // A null list is treated as empty, giving zero iterations and a final 0-of-0
                // progress event.
                foreach (var item in pardakhtChequePardakhtAni ?? [])
                {
                    counter++;

                    // Each cheque is reloaded by its Guid, and that record, not the list item, is
                    // what gets mapped.
                    var dbView = await PardakhtCheckShBusiness.GetAsync(ContextGuid, item.Guid, default, "");
                    PardakhtReportBusiness codingView = null;

                    // The master report is loaded only when MasterGuid is non-null and non-empty;
                    // otherwise codingView stays null.
                    if ((dbView?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                        codingView = await PardakhtReportBusiness.GetAsync(ContextGuid, dbView.MasterGuid.Value, default, "");

                    // The mapper gets a fresh business object bound to the transfer-year context,
                    // so the copy is saved there.
                    var toView = await BusinessMappers.PardakhtCheckShMapper.Instance.MapAsync(ContextGuidTransferMaliYear, dbView, new PardakhtCheckShBusiness(ContextGuidTransferMaliYear));
                    toView.Aval2re = true;
                    toView.IsEnteghali = true;
                    // The master report's values take precedence. A cheque whose master report has
                    // a TafsilGuid gets that value; a cheque without a master keeps its own
                    // A2re_TafsilGuid.
                    toView.A2re_TafsilGuid = codingView?.TafsilGuid ?? dbView.A2re_TafsilGuid;
                    toView.A2re_MoeinGuid = codingView?.MoeinGuid ?? dbView.A2re_MoeinGuid;

                    // Cleared so the saved copy holds no reference to the source-year master
                    // report.
                    toView.MasterGuid = null;

                    // Save results accumulate in result; the loop continues to the next cheque
                    // unless an exception is thrown.
                    result.AddReturnedValue(await toView.SaveAsync(EnSystem.LocalSystem, 10));

                    // The previous token source is cancelled before it is replaced, so each
                    // progress event carries a fresh token that expires after 60000 ms.
                    cancellationTokenSource?.Cancel();
                    cancellationTokenSource = new CancellationTokenSource(60000);
                    // Reports total, position and cheque number. With 25 cheques, the third
                    // iteration sends (25, 3, its Number).
                    TransferWaiter.ChequeShPardakhtani.PercentageAction.Invoke(new PercenteCompletedEventArgs(
                        pardakhtChequePardakhtAni?.Count() ?? 0,
                        counter,
                        item.Number,
                        cancellationTokenSource.Token));
                }

                // A closing event with total equal to position and an empty number marks the end,
                // even when there were no cheques.
                cancellationTokenSource?.Cancel();
                cancellationTokenSource = new CancellationTokenSource(60000);
                TransferWaiter.ChequeShPardakhtani.PercentageAction.Invoke(new PercenteCompletedEventArgs(
                    pardakhtChequePardakhtAni?.Count() ?? 0,
                    pardakhtChequePardakhtAni?.Count() ?? 0,
                    "",
                    cancellationTokenSource.Token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {

                // The result is stored before TaskStatus is completed, so code resuming on that
                // task finds it already populated.
                TransferWaiter.ChequeShPardakhtani.Result.AddReturnedValue(result);
                TransferWaiter.ChequeShPardakhtani.TaskStatus.TrySetResult(!result.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(result);
            }

            return result;
        }

        /// <summary>
        /// Waits for HesabGroup, maps every Kol from the source context and saves them in one
        /// batch, with progress reported through Kol.PercentageAction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferKolAsync()
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                if (EntitiesConfig?.Coding?.Kol == true)
                {
                    await TransferWaiter.HesabGroup.TaskStatus.Task;

                    var kolZamaniView = await KolBusiness.GetAllAsync(ContextGuid, "");

                    var toKols = await KolMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, kolZamaniView, []);

                    result.AddReturnedValue(await KolBusiness.SaveRangeAsync(
                        EnSystem.LocalSystem,
                        toKols,
                        saveWithHistory: false,
                        Priority.First,
                        sendAndForget: false,
                        resultLanguageId: 10,
                        progressPercentage: TransferWaiter.Kol.PercentageAction));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {

                // Runs even when the Kol flag is off or an exception occurred, so tasks awaiting
                // Kol.TaskStatus are always released.
                TransferWaiter.Kol.Result.AddReturnedValue(result);
                TransferWaiter.Kol.TaskStatus.TrySetResult(!result.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(result);
            }

            return result;
        }

        /// <summary>
        /// Follows the same steps as TransferKolAsync for Moein. It waits only on HesabGroup, not
        /// on Kol.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferMoeinAsync()
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                if (EntitiesConfig?.Coding?.Moein == true)
                {
                    await TransferWaiter.HesabGroup.TaskStatus.Task;

                    var moeinView = await MoeinBusiness.GetAllAsync(ContextGuid, "");
                    var toMoeins = await MoeinMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, moeinView, []);

                    result.AddReturnedValue(await MoeinBusiness.SaveRangeAsync(
                        EnSystem.LocalSystem,
                        toMoeins,
                        saveWithHistory: false,
                        Priority.First,
                        sendAndForget: false,
                        resultLanguageId: 10,
                        progressPercentage: TransferWaiter.Moein.PercentageAction));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {

                // Completes Moein.TaskStatus on every path, including when the flag is off, so
                // dependent transfers are not left waiting.
                TransferWaiter.Moein.Result.AddReturnedValue(result);
                TransferWaiter.Moein.TaskStatus.TrySetResult(!result.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(result);
            }

            return result;
        }
    }
}
