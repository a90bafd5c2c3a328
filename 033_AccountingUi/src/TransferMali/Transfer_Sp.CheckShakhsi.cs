/*
 * Copies personal cheques payable from an old fiscal-year context into a new one in two passes,
 * then reports the outcome through a task source held by the aggregator. It first waits for the
 * Tafsil and Cashier transfers to finish. Cheques with status Skip are saved directly as
 * transferred opening entries. Cheques with status MojodiEntezami are re-created through their
 * Entezami cheque record, which is saved with the cheque attached. Exceptions are logged and
 * recorded, and the finally block always publishes the result, even when the config turns this
 * transfer off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Khazane.Pardakht;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting.Khazane.Pardakht;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.TransferMali;

public partial class Transfer_Sp
{
    #region TransferAsync CheckShakhsi

    /// <summary>
    /// انتقال اسناد وجوه پرداختنی(چک شخصی) از سال مالی قبل به سال جاری
    /// </summary>
    /// <param name="oldContextGuid"></param>
    /// <param name="newContextGuid"></param>
    /// <param name="config">{ChequeSh:چک شخصی}</param>
    /// <param name="transferAggregtor"></param>
    /// <returns></returns>
    public static async Task TransferCheckShakhsiAsync(string oldContextGuid, string newContextGuid,
        TransferAggregator transferAggregtor,
        TransferMaliYearConfig config)
    {
        ReturnedSaveFuncInfo returnInfo = new();
        int recordCount = 0;
        string subject = "اسناد پرداختنی(چکهای شخصی)";
        // Fetched before the try block so that finally can complete it on every path, including
        // early return and exceptions.
        var setResult = transferAggregtor.CheckShakhsi!;
        try
        {
            CashierBusiness.GetCurrentCashierGuid(oldContextGuid);
            // Returning here still runs finally, so the aggregator gets a success message with a
            // count of zero.
            if (!config.ChequeSh)
                return;
            // Both earlier transfers must finish before any cheque is mapped into the new context.
            await Task.WhenAll(transferAggregtor.Tafsil!.Task, transferAggregtor.Cashier!.Task);

            #region  اسناد پرداختنی(چک های شخصی)==
            #region Dg gird

            var res = await PardakhtCheckShBusiness.GetAllAsync(oldContextGuid, new PardakhtChequeFilter()
                { Status = ENCheckSHStatus.Skip });
            // The second pass overwrites this count, so the final message reports only the
            // MojodiEntezami records.
            recordCount = res?.Count() ?? 0;
            foreach (var sh in res ?? new List<PardakhtCheckShReportBusiness>())
            {
                var sanadCheckSh = await PardakhtCheckShBusiness.GetAsync(oldContextGuid, sh.Guid);
                PardakhtReportBusiness? reportBusiness = null;
                // The master report is loaded only for a non-empty MasterGuid; otherwise
                // reportBusiness stays null and the cheque's own A2re accounts are used below.
                if ((sanadCheckSh?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                    reportBusiness =
                        await PardakhtReportBusiness.GetAsync(oldContextGuid, sanadCheckSh!.MasterGuid!.Value);

                // Maps onto a fresh business object bound to the new context, so the save writes
                // to the new year.
                var newCheckSh = await PardakhtCheckShMapper.Instance.MapAsync(newContextGuid, sanadCheckSh,
                    new PardakhtCheckShBusiness(newContextGuid));
                // Marks the copy as an opening-balance entry carried over from the previous year.
                newCheckSh!.Aval2re = true;
                newCheckSh!.IsEnteghali = true;
                newCheckSh.A2re_TafsilGuid = reportBusiness?.TafsilGuid ??
                                             sanadCheckSh!.A2re_TafsilGuid; //اگر به دلایلی ورودی جدا گم شده،برابر با تفصیل همین چک باشد
                newCheckSh.A2re_MoeinGuid =
                    reportBusiness?.MoeinGuid ?? sanadCheckSh!.A2re_MoeinGuid; //اگر به دلایلی معین ورودی جدا گم شده،برابر با معین همین چک باشد
                newCheckSh.MasterGuid = null; //به دلیل گم شدن ورودی های جدا وصل شدن چک به سند

                // Each save result is added to returnInfo, and its HasError flag decides the final
                // message.
                returnInfo.AddReturnedValue(await newCheckSh.SaveAsync(EnSystem.Accounting),
                    memberName: nameof(TransferCheckShakhsiAsync));
                sanadCheckSh = null;
                reportBusiness = null;
            }

            #endregion

            #region Bagive

            res = await PardakhtCheckShBusiness.GetAllAsync(oldContextGuid,
                new PardakhtChequeFilter() { Status = ENCheckSHStatus.MojodiEntezami });
            recordCount = res?.Count() ?? 0;
            foreach (var sh in res ?? new List<PardakhtCheckShReportBusiness>())
            {
                var sanadCheckSh = await PardakhtCheckShBusiness.GetAsync(oldContextGuid, sh.Guid);
                // Records missing either the cheque or its Entezami part are skipped, yet they are
                // still included in recordCount.
                if (sanadCheckSh == null)
                    continue;
                var sanadCheck = await PardakhtChequeEntezamiBusiness.GetAsync(oldContextGuid, sh.Guid);
                if (sanadCheck == null)
                    continue;
                var sanadc =
                    await PardakhtChequeEntezamiMapper.Instance.MapAsync(newContextGuid, sanadCheck);

                sanadCheckSh = await PardakhtCheckShMapper.Instance.MapAsync(newContextGuid, sanadCheckSh,
                    new PardakhtCheckShBusiness(newContextGuid));
                sanadCheckSh!.Aval2re = true;
                sanadCheckSh!.IsEnteghali = true;
                // In this pass the opening accounts come from the credit side of the Entezami
                // cheque rather than from a master report.
                sanadCheckSh.A2re_TafsilGuid = sanadCheck.CreditTafsilGuid;
                sanadCheckSh.A2re_MoeinGuid = sanadCheck.CreditMoeinGuid;
                sanadCheckSh.MasterGuid = null; //به دلیل گم شدن ورودی های جدا وصل شدن چک به سند
                // The carried-over cheque takes the Skip status in the new year.
                sanadCheckSh.Status = ENCheckSHStatus.Skip;
                // The cheque is attached to the Entezami document and saved with it under the
                // Khazane system, not on its own.
                sanadc.SetPardakht(sanadCheckSh);
                returnInfo.AddReturnedValue(await sanadc.SaveAsync(EnSystem.Khazane),
                    memberName: nameof(TransferCheckShakhsiAsync));
                sanadCheckSh = null;
                sanadCheck = null;
                sanadc = null;
            }

            #endregion

            #endregion
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            // The error is recorded in returnInfo, so finally leaves out the success message.
            returnInfo.AddError($"خطا در انتقال {subject}", memberName: nameof(TransferCheckShakhsiAsync));
            returnInfo.AddReturnedValue(e, memberName: nameof(TransferCheckShakhsiAsync));
        }
        finally
        {
            if (!returnInfo.HasError)
                returnInfo.AddInformation(
                    $"انتقال {subject}({recordCount}) با موفقیت انجام شد.",
                    memberName: nameof(TransferCheckShakhsiAsync));
            // TrySetResult does not throw if the source is already completed.
            setResult.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(subject, returnInfo));
        }
    }

    #endregion

}
