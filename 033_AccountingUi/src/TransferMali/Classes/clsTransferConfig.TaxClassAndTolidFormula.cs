/*
 * Copies tax classes and production formulas from the source context (ContextGuid) into the target
 * year context (ContextGuidTransferMaliYear), one record at a time, only when the matching
 * EntitiesConfig flag is set. Each record is read in full, mapped into the target context and
 * saved, and its save result is merged into one ReturnedSaveFuncInfo. Progress is reported through
 * the TransferWaiter callbacks. When a method finishes, its result and a completion signal go to
 * TransferWaiter, which lets the formula transfer wait for other steps to finish first.
 */
using AccountingUi.TransferMali.Classes.Configs;
using EntityCache.Business.Accounting.Tax;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Mapping.BusinessMappers.Accounting.Tax;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using Microsoft.Extensions.Configuration;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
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
        /// Walks every tax summary from the source context, loads and maps each one into a new
        /// TaxBusiness bound to the target year, and saves it. Per-record save results are
        /// collected rather than stopping the loop.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferTaxClassAsync()
        {
            var result = new ReturnedSaveFuncInfo();
            // Each progress report gets a fresh token source with a 60-second timeout, and the
            // previous one is cancelled. At most one report token is live at a time.
            CancellationTokenSource _cancle = new();

            try
            {
                if (EntitiesConfig?.Product?.TaxClass == true)
                {
                    var allOrg = await TaxBusiness.GetAllAsync(ContextGuid);

                    var index = 0;
                    // A null list from GetAllAsync is treated as empty, so nothing is saved. The
                    // reported total is then 0.
                    foreach (var orgMin in (allOrg ?? new List<TaxReportBusiness>()))
                    {
                        index++;

                        var orgGet = await TaxBusiness.GetAsync(ContextGuid, orgMin.Guid);
                        // GetAllAsync returns summaries, so the full record is fetched again by
                        // Guid before mapping into the target context.
                        var org = await TaxMapper.Instance.MapAsync(ContextGuidTransferMaliYear, orgGet, new TaxBusiness(ContextGuidTransferMaliYear));

                        var savefunc = await org.SaveAsync(EnSystem.Transfer, false);
                        result.AddReturnedValue(savefunc);

                        if (TransferWaiter?.TaxClass?.PercentageAction is not null)
                        {
                            // Cancels the token handed to the previous progress report before
                            // issuing a new one, so a callback still holding the old token sees it
                            // cancelled.
                            _cancle?.Cancel();
                            _cancle = new CancellationTokenSource(60000);
                            var cancellationToken = _cancle.Token;
                            TransferWaiter.TaxClass.PercentageAction(new PercenteCompletedEventArgs(allOrg?.Count() ?? 0, index, orgMin.Name, cancellationToken));
                        }
                    }

                    // A final report with index equal to the total and an empty name marks the
                    // end. For 5 records, the callback receives (5, 5, "").
                    if (TransferWaiter?.TaxClass?.PercentageAction is not null)
                    {
                        _cancle?.Cancel();
                        _cancle = new CancellationTokenSource(60000);
                        var cancellationToken = _cancle.Token;
                        TransferWaiter.TaxClass.PercentageAction(new PercenteCompletedEventArgs(allOrg?.Count() ?? 0, allOrg?.Count() ?? 0, "", cancellationToken));
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                result.AddReturnedValue(exp, "");
            }
            finally
            {
                // Runs even when the config flag is off or an exception occurred. The TaxClass
                // TaskStatus is therefore always completed: true when no error was recorded,
                // including the skipped case, and false otherwise. TrySetResult does not throw if
                // the status was already set.
                TransferWaiter.TaxClass.Result.AddReturnedValue(result);
                TransferWaiter.TaxClass.TaskStatus.TrySetResult(!result.HasError);

                TransferWaiter.ReturnedResult.AddReturnedValue(result);
            }

            return result;
        }

        public async Task<ReturnedSaveFuncInfo> TransferTolidFormulaAsync()
        {
            var result = new ReturnedSaveFuncInfo();
            CancellationTokenSource _cancle = new();
            try
            {
                if (EntitiesConfig?.Other?.TolidFormula == true)
                {
                    var allOrg = await TolidFormulaBusiness.GetAllAsync(ContextGuid);

                    // Starts saving only after the Tafsil and Product steps have completed their
                    // TaskStatus, whether they succeeded or not. Those records presumably have to
                    // exist in the target year before formulas are saved.
                    await Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task, TransferWaiter.Product.TaskStatus.Task);

                    var index = 0;
                    foreach (var orgMin in allOrg ?? new List<TolidFormulaBusiness>())
                    {
                        index++;

                        var orgGet = await TolidFormulaBusiness.GetAsync(ContextGuid, orgMin.Guid);
                        // Unlike the tax transfer, no target object is passed to the mapper; it
                        // receives null.
                        var org = await TolidFormulaMapper.Instance.MapAsync(ContextGuidTransferMaliYear, orgGet, null);

                        var savefunc = await org.SaveAsync(EnSystem.Transfer);
                        result.AddReturnedValue(savefunc);

                        if (TransferWaiter?.TolidFormula?.PercentageAction is not null)
                        {
                            _cancle?.Cancel();
                            _cancle = new CancellationTokenSource(60000);
                            var cancellationToken = _cancle.Token;
                            TransferWaiter.TolidFormula.PercentageAction(new PercenteCompletedEventArgs(allOrg?.Count() ?? 0, index, orgMin.Title, cancellationToken));
                        }
                    }

                    if (TransferWaiter?.TolidFormula?.PercentageAction is not null)
                    {
                        _cancle?.Cancel();
                        _cancle = new CancellationTokenSource(60000);
                        var cancellationToken = _cancle.Token;
                        TransferWaiter.TolidFormula.PercentageAction(new PercenteCompletedEventArgs(allOrg?.Count() ?? 0, allOrg?.Count() ?? 0, "", cancellationToken));
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                result.AddReturnedValue(exp, "");
            }
            finally
            {
                TransferWaiter.TolidFormula.Result.AddReturnedValue(result);
                TransferWaiter.TolidFormula.TaskStatus.TrySetResult(!result.HasError);

                TransferWaiter.ReturnedResult.AddReturnedValue(result);
            }

            return result;
        }
    }
}
