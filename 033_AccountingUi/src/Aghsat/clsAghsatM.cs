/*
 * Records payment of one or more installments against a treasury reception. PardakhtAsync first
 * checks that every installment's group names the same party. For several installments it then
 * either creates a reception and has the user confirm it in frmKhazane before marking each
 * installment paid, or spreads the sum of an existing reception over them in list order. A single
 * installment, or a group whose given reception cannot be loaded, is handled by reloading the
 * first item, opening or creating its reception, and letting CalculateReceptionAsync settle it.
 * Errors and caught exceptions are collected in the returned ReturnedSaveFuncInfo.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Khazane;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Core;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Aghsat
{
    public partial class clsAghsatM

    {
        /// <summary>
        /// When receptionGuid is null or empty, the user must confirm a treasury dialog owned by
        /// owner, and cancelling returns retVal with nothing recorded. owner.CheckVisibility is
        /// called before each dialog is shown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> PardakhtAsync(string contextGuid, List<AghsatMBusiness> list,
                                                                     Guid? receptionGuid, IMenuAccess access, CacheBaseForm owner)
        {
            ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
            try
            {
                var strid2 = "";
                // Each Id2 is prefixed with a comma, so Ids 5 and 7 give ",5,7". The string is
                // used only in the group reception's description.
                list.ForEach(ghest => strid2 += "," + ghest.Id2);
                var sum1 = list.Sum(item => item.TotalPrice);
                ReceptionBusiness reception = null;
                frmKhazane khazane = null;
                Guid? g1 = null;
                foreach (var item in list)
                {
                    var ghestGroup = await item.GetGroupAsync();
                    // g1 takes the first non-empty party Guid seen. Any later installment whose
                    // group names a different party ends the call with an error before anything is
                    // saved.
                    if ((g1 ?? Guid.Empty) == Guid.Empty || (g1 ?? Guid.Empty) == ghestGroup.TafsilGuid)
                    {
                        g1 = ghestGroup.TafsilGuid;
                    }
                    else
                    {
                        retVal.AddError("برای اعلام پرداخت کردن گروهی اقساط باید طرف حساب تمامی اقساط یک شخص باشد ");
                        return retVal;
                    }
                }
                AghsatM_GroupBusiness ghestGroup2 = null;
                // Only lists of two or more take the group path. A single installment goes
                // straight to the per-installment code further down.
                if (list.Count > 1)
                {
                    ghestGroup2 = await list.First().GetGroupAsync();

                    if ((receptionGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        // برای اعلام پرداخت گروهی یک سند خزانه ایجاد می کنیم
                        reception = await ReceptionBusiness.GenerateNewWithDefaultsAsync(contextGuid, EnSystem.Accounting, ghestGroup2.TafsilGuid,
                                                             $"اعلام پرداخت گروهی اقساط شماره ی {strid2}");


                        khazane = new frmKhazane(contextGuid, reception, access, false, sum1);
                        owner.CheckVisibility();
                        // The dialog is prefilled with the total of all installments. Only on OK
                        // is each installment marked paid for its full price.
                        if (khazane.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                        {
                            // حال باید به تک تک اقساط پرداخت گفته شود
                            foreach (var ghest in list)
                            {
                                retVal.AddReturnedValue(await AghsatMBusiness.ElamPardakhtGuidAsync(contextGuid, ghest.Guid, reception.Guid, ghest.TotalPrice));
                            }

                            return retVal;
                        }
                        return retVal;
                    }
                    else
                    {
                        reception = await ReceptionBusiness.GetAsync(contextGuid, receptionGuid.Value, EnSystem.Accounting);

                        // When the reception cannot be loaded, control skips this block and falls
                        // through to the single-installment path below, which handles only
                        // list[0].
                        if (reception != null)
                        {
                            // Installments are paid in list order from the reception's sum. For
                            // example, a sum of 1000 over prices 400, 400 and 300 pays the first
                            // two in full and leaves 200.
                            var sum = reception.Sum;
                            // حال باید به تک تک اقساط پرداخت گفته شود
                            foreach (var ghest in list)
                            {
                                if (ghest.TotalPrice <= sum)
                                {
                                    retVal.AddReturnedValue(await AghsatMBusiness.ElamPardakhtGuidAsync(contextGuid, ghest.Guid, reception.Guid, ghest.TotalPrice));
                                    sum -= ghest.TotalPrice;
                                }
                                else
                                {
                                    // The first installment that does not fit gets the remaining
                                    // amount (200 in the example) passed to
                                    // CalculateReceptionAsync. The loop then stops, so later
                                    // installments stay unpaid.
                                    retVal.AddReturnedValue(
                                        await AghsatMBusiness.CalculateReceptionAsync(contextGuid,
                                            reception.Guid,
                                            ghest.Guid,
                                                sum));
                                    // چون پول نقد ندارم این قسطها باید در حالت انتظار بمانند
                                    break;
                                }
                            }

                            return retVal;
                        }
                    }
                   
                }
                if (list?.Any() != true)
                    return retVal;

                // The first installment is reloaded by Guid so that its current ReceptionGuid and
                // price are used. If it no longer loads, nothing is done.
                var ghest2 = await AghsatMBusiness.GetAsync(contextGuid, list[0].Guid);
                if ((ghest2?.Guid ?? Guid.Empty) == Guid.Empty)
                    return retVal;
                ghestGroup2 = await ghest2.GetGroupAsync();

                var d = ghest2.TotalPrice;

                if ((receptionGuid ?? Guid.Empty) == Guid.Empty)
                {
                    // An installment without a reception gets a new one prefilled with its own
                    // price d. One that already has a reception reopens it without a prefilled
                    // amount.
                    if (ghest2.ReceptionGuid is null)
                    {
                        // برای اعلام پرداخت این قسط یک سند خزانه ایجاد می کنیم
                        reception = await ReceptionBusiness.GenerateNewWithDefaultsAsync(contextGuid, EnSystem.Accounting, ghestGroup2.TafsilGuid,
                                                                    $"قسط({ghest2.Id2}) - {ghest2.Description} - سررسید:{ghest2.DateSarResidSh}");
                        khazane = new frmKhazane(contextGuid, reception, access, false, d);
                    }
                    else
                    {
                        reception = await ReceptionBusiness.GetAsync(contextGuid, ghest2.ReceptionGuid.Value, EnSystem.Accounting);
                        if (reception != null)
                            khazane = new frmKhazane(contextGuid, reception, access, false);
                    }

                    owner.CheckVisibility();

                    // Any result other than OK, including cancel, returns before the installment
                    // is settled.
                    if (khazane.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                        return retVal;
                }
                else
                {
                    // سند خزانه از قبل ایجاد شده است
                    reception = await ReceptionBusiness.GetAsync(contextGuid, receptionGuid.Value, EnSystem.Accounting);
                }
                // No amount is passed for a single installment, so the amount settled is left to
                // CalculateReceptionAsync.
                retVal.AddReturnedValue(
                    await AghsatMBusiness.CalculateReceptionAsync(contextGuid,
                            reception.Guid,
                            ghest2.Guid));

            }
            catch (Exception ex)
            {
                // The exception is logged and added to retVal, so callers must inspect the result
                // rather than rely on catching it.
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
            }
            return retVal;
        }
    }
}
