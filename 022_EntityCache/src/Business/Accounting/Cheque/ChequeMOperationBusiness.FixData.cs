/*
 * Repairs the stored operation history of one cheque. It loads the cheque's operations, renumbers
 * their Ordinal values to run 1..n, and writes them back. It then runs a chain of correction
 * passes. Each pass picks operations by OldState/NewState and account guids, rewrites tafsil or
 * moein guids, saves them, and reloads the list so the next pass sees persisted values. Finally
 * the last operation's state decides a closing action: removing or shrinking a reception,
 * realigning tafsils, filling credit accounts from a Pardakht, or removing a kharjshode operation.
 * Every result and any exception is gathered into one ReturnedSaveFuncInfo for the caller.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters;
using System;
using System.Linq;
using System.Collections.Generic;
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using System.Text.Json.Serialization;
using Serilog;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// The status and number arguments are used only for the early exit and the warning text.
        /// The system argument goes to every save or remove and decides whether the final ordinal
        /// recompute runs. The token and tranName arguments are passed through to every data call.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, Guid chequeGuid, EnSystem system, ENUMCheck? status, string number, CancellationToken token = default, string tranName = "")
        {
            // ret collects warnings, returned values and errors from every step, and it is
            // returned even when an exception is caught.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // recCk is reassigned inside the masrof passes. By the Odat branch it holds the
                // reception check of the last masrof item looked up, or this initial one if no
                // masrof pass ran.
                var recCk = await ReceptionCheckBusiness.GetAsync(contextGuid, chequeGuid, token, tranName);
                var lst = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();

                // A cheque with no operations is accepted silently when the status is Mojod, Odat
                // or batelshode. For any other status the list is read once more, and if it is
                // still empty a warning naming the cheque number and the status's display text is
                // returned.
                if (lst==null||!lst.Any())
                {
                    if (status == ENUMCheck.Mojod || status == ENUMCheck.Odat || status == ENUMCheck.batelshode)
                        return ret;

                    lst = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                    if (lst == null || !lst.Any())
                        return ret.AddWarning($"چک با شماره {number} در وضعیت {PacketParser.Utilities.GetDisplay(status)}  می باشد اما Operation ندارد");
                }


                // ComputeOrdinal is called only when at least one Ordinal is zero or negative, and
                // its result is recorded in ret.
                if (lst.Any(p => p.Ordinal <= 0))
                    ret.AddReturnedValue(ComputeOrdinal(contextGuid, lst, null, true));

                lst = lst.OrderBy(p => p.Ordinal).ToList();



                ret.AddReturnedValue(ComputeOrdinalMoghayeratInStatus(contextGuid, lst, 10, true));

                lst = lst.OrderBy(p => p.Ordinal).ToList();
                // After the stable sort, ordinals are rewritten in memory as 1..n. For example 3,
                // 7, 7, 12 becomes 1, 2, 3, 4, and the two former 7s keep their relative order.
                // Later passes depend on this numbering, because they match neighbours by Ordinal
                // - 1 or compare ordinals.
                for (int i = 0; i < lst.Count; i++)
                {
                    lst[i].Ordinal = (short)(i+1);
                }



                // olds is a fresh read of what is stored, so UpdateDataBaseOperationsAsync gets
                // the persisted rows alongside the renumbered in-memory list.
                var olds = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                ret.AddReturnedValue(await UpdateDataBaseOperationsAsync(contextGuid, olds, lst, token, tranName));

                // The list is reloaded after persisting so each pass works on stored data; if
                // nothing comes back there is nothing to repair.
                lst = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();

                if (lst == null || !lst.Any())
                    return ret;


                // sandoghList is used only by the pass that fills equal debit/credit tafsils.
                // chahe carries the bank guid list used by the isCCMasrof and isDDMasrof
                // predicates.
                var sandoghList = await SandoghBusiness.GetAllAsync(contextGuid, EnSystem.None, "", true, tranName, token);
                var chahe = new ChequeHelper
                {
                    bankGuidList = (await BankBusiness.GetAllAsync(contextGuid, EnSystem.None, "", token, true, tranName))
                        ?.Select(q => q.Guid)
                };


                //////////////// نقل و انتقال
                var gozareshKonandeCC = lst.Where(q => q.NewState == ENUMCheck.Enteghal && q?.CreditTafsilGuid == ParentDefaults.TafsilCoding.CLSTafsil29766);
                // Enteghal operations credited to CLSTafsil29766 take the debit tafsil of the
                // cheque's latest vagozarshode operation. The lookup uses the same arguments for
                // every item, and items are left unchanged when no such operation exists.
                if (gozareshKonandeCC!=null && gozareshKonandeCC.Any())
                {
                    foreach (var item in gozareshKonandeCC)
                    {
                        var lastGozareshDar = await GetLastOperationAsync(contextGuid, chequeGuid, null, ENUMCheck.vagozarshode, token, tranName);
                        if (lastGozareshDar != null)
                        {
                            item.CreditTafsilGuid = lastGozareshDar.DebitTafsilGuid;
                            ret.AddReturnedValue(await item.SaveAsync(system, true, token, true, 10, tranName));
                        }
                    }
                    // The Where query is lazy over the old lst, so the list is replaced only after
                    // the loop finishes.
                    lst= (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();

                }

                // Selects vagozarshode operations that follow Enteghal and whose debit and credit
                // tafsils differ, with null treated as Guid.Empty. Their debit tafsil is made
                // equal to the credit tafsil.
                var gozareshKonandeDD = lst.Where(q => q.NewState==ENUMCheck.vagozarshode && (q.OldState??ENUMCheck.None) == ENUMCheck.Enteghal && (q.DebitTafsilGuid ?? Guid.Empty) != (q.CreditTafsilGuid ?? Guid.Empty));
                if (gozareshKonandeDD != null && gozareshKonandeDD.Any())
                {
                    foreach (var item in gozareshKonandeDD)
                    {
                        item.DebitTafsilGuid = item.CreditTafsilGuid;
                        ret.AddReturnedValue(await item.SaveAsync(system, true, token, true, 10, tranName));
                        // داده های بعدی را نیز اصلاح کن
                        var item_Y1 = lst.FirstOrDefault(q => q.GuidCheque == item.GuidCheque && q.NewState == ENUMCheck.vosolshode &&
                            q.Ordinal > item.Ordinal &&
                            q.OldState == ENUMCheck.vagozarshode);
                        // The matching operation is the first vosolshode from vagozarshode with a
                        // higher Ordinal. Both its tafsils are set to the repaired item's credit
                        // tafsil, and it is saved only if one of them actually changed.
                        if (item_Y1 != null)
                        {
                            bool changed = false;
                            if (item_Y1.CreditTafsilGuid != item.CreditTafsilGuid)
                            {
                                item_Y1.CreditTafsilGuid = item.CreditTafsilGuid;
                                changed = true;
                            }
                            if (item_Y1.DebitTafsilGuid != item.CreditTafsilGuid)
                            {
                                item_Y1.DebitTafsilGuid = item.CreditTafsilGuid;
                                changed = true;
                            }
                            if (changed)
                                ret.AddReturnedValue(await item_Y1.SaveAsync(system, true, token, true, 10, tranName));
                        }
                    }
                    lst = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                }

                // A vosolshode from vagozarshode takes its credit tafsil from the operation
                // exactly one Ordinal earlier, provided that one went from Mojod to vagozarshode.
                // For example, item Ordinal 5 checks Ordinal 4. The item is skipped when there is
                // no such predecessor or the values already match.
                var vosoolAzGozaresh = lst?.Where(q => q.NewState == ENUMCheck.vosolshode && (q.OldState ?? ENUMCheck.None) == ENUMCheck.vagozarshode);
                if (vosoolAzGozaresh != null && vosoolAzGozaresh.Any())
                {
                    foreach (var item in vosoolAzGozaresh)
                    {
                        var prevGozaresh = lst?.FirstOrDefault(q => q.Ordinal == item.Ordinal - 1 &&
                            (q.OldState ?? ENUMCheck.None) == ENUMCheck.Mojod &&
                            q.NewState == ENUMCheck.vagozarshode);
                        if (prevGozaresh == null)
                            continue;
                        if (prevGozaresh.DebitTafsilGuid == item.CreditTafsilGuid)
                            continue;

                        item.CreditTafsilGuid = prevGozaresh.DebitTafsilGuid;
                        ret.AddReturnedValue(await item.SaveAsync(system, true, token, true, 10, tranName));
                    }
                    lst = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                }

                // Mojod to vagozarshode operations whose debit and credit tafsils are equal, with
                // null treated as Guid.Empty, get the first sandogh's guid as credit tafsil. The
                // whole pass is skipped when sandoghList is null or empty.
                var gozareshKonandeD = lst.Where(q => q.NewState == ENUMCheck.vagozarshode && (q.OldState ?? ENUMCheck.None) == ENUMCheck.Mojod && (q.DebitTafsilGuid ?? Guid.Empty) == (q.CreditTafsilGuid ?? Guid.Empty));
                if (gozareshKonandeD != null && gozareshKonandeD.Any() && (sandoghList?.Any()??false))
                {
                    foreach (var item in gozareshKonandeD)
                    {
                        item.CreditTafsilGuid = sandoghList.FirstOrDefault().Guid;
                        ret.AddReturnedValue(await item.SaveAsync(system, true, token, true, 10, tranName));
                    }
                    lst = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                }

                // Mojod to vagozarshode operations whose debit moein is CLSMoein29976 are switched
                // to CLSMoein29978.
                var gozareshKonandeM = lst.Where(q => q.NewState == ENUMCheck.vagozarshode && (q.OldState ?? ENUMCheck.None) == ENUMCheck.Mojod && q.DebitMoeinGuid==ParentDefaults.MoeinCoding.CLSMoein29976);
                if (gozareshKonandeM != null && gozareshKonandeM.Any())
                {
                    foreach (var item in gozareshKonandeM)
                    {
                        item.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29978;
                        ret.AddReturnedValue(await item.SaveAsync(system, true, token, true, 10, tranName));
                    }
                    lst = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                }


                /////////////// اصلاح تفصيل
                var masrofCC = lst.Where(chahe.isCCMasrof);
                // Operations selected by isCCMasrof take their credit tafsil from their own
                // reception check's debit tafsil. Operations with no reception check are left
                // untouched, but recCk is still overwritten with null.
                if (masrofCC != null && masrofCC.Any())
                {
                    foreach (var item in masrofCC)
                    {
                        recCk = await ReceptionCheckBusiness.GetAsync(contextGuid, item.GuidCheque, token, tranName);
                        if (recCk != null)
                        {
                            item.CreditTafsilGuid = recCk.DebitTafsilGuid;
                            ret.AddReturnedValue(await item.SaveAsync(system, true, token, true, 10, tranName));
                        }
                    }
                    lst = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                }

                // This pass mirrors the previous one on the debit side: the debit tafsil is copied
                // from the reception check's debit tafsil.
                var masrofDD = lst.Where(chahe.isDDMasrof);
                if (masrofDD != null && masrofDD.Any())
                {
                    foreach (var item in masrofDD)
                    {
                        recCk = await ReceptionCheckBusiness.GetAsync(contextGuid, item.GuidCheque, token, tranName);
                        if (recCk != null)
                        {
                            item.DebitTafsilGuid = recCk.DebitTafsilGuid;
                            ret.AddReturnedValue(await item.SaveAsync(system, true, token, true, 10, tranName));
                        }
                    }
                    lst = (await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                }

                // LastOrDefault takes the final element in the order GetAllAsync returns, because
                // the list is not re-sorted after the reloads.
                var chequeMOperationBusiness = lst?.LastOrDefault();
                if (chequeMOperationBusiness == null)
                    return ret;

                // باطل کردن ثبت اشتباه عودت
                if (chequeMOperationBusiness.NewState==ENUMCheck.Odat)
                {
                    // The Odat case needs a reception check with a MasterGuid and an existing
                    // reception. A reception whose Sum is 0 or equals the cheque Price is removed
                    // entirely; for example Sum 500 with Price 500 is removed. Otherwise only this
                    // cheque's line is dropped and the reception is saved; for example Sum 800
                    // with Price 500 keeps the reception.
                    if (recCk == null || recCk.MasterGuid == null)
                        return ret;

                    var reception = await ReceptionBusiness.GetAsync(contextGuid, recCk.MasterGuid.Value, system, null, true, token, tranName);
                    if (reception == null)
                        return ret;

                    if (reception.Sum == 0 || reception.Sum == recCk.Price)
                    {
                        ret.AddReturnedValue(await reception.RemoveAsync(system, true, 10, token, tranName));
                    }
                    else
                    {
                        reception.RemoveFromDetList(recCk);
                        ret.AddReturnedValue(await reception.SaveAsync(system, false, token: token, tranName: tranName));
                    }
                }
                else if (chequeMOperationBusiness.OldState != null && chequeMOperationBusiness.OldState==ENUMCheck.vagozarshode &&chequeMOperationBusiness.NewState==ENUMCheck.vosolshode)
                {
                    // When the last operation goes from vagozarshode to vosolshode, its credit
                    // tafsil is aligned with the latest vagozarshode's debit tafsil and
                    // IsCreditTafsilAffective is cleared. It is saved once if either value
                    // changed.
                    var last = await GetLastOperationAsync(contextGuid, chequeGuid, null, ENUMCheck.vagozarshode, token, tranName);
                    if (last == null)
                        return ret;


                    bool changed = false;
                    if (chequeMOperationBusiness.IsCreditTafsilAffective == true)
                    {
                        chequeMOperationBusiness.IsCreditTafsilAffective = false;
                        changed = true;
                    }

                    if (chequeMOperationBusiness.CreditTafsilGuid != last.DebitTafsilGuid)
                    {
                        chequeMOperationBusiness.CreditTafsilGuid = last.DebitTafsilGuid;
                        changed = true;
                    }
                    if (changed)
                        ret.AddReturnedValue(await chequeMOperationBusiness.SaveAsync(system, false, token, true, 10, tranName));
                    // On error the method returns here, so the final ordinal recompute is skipped.
                    if (ret.HasError)
                        return ret;


                }
                else
                {
                    // Any other vosolshode with an OldState and credit tafsil CLSTafsil29766 is
                    // linked to the first PardakhtCheckM of the cheque. The Pardakht's moein and
                    // tafsil become the credit side, and OldState becomes kharjshode.
                    if (chequeMOperationBusiness.OldState != null && chequeMOperationBusiness.NewState == ENUMCheck.vosolshode)
                    {
                        if(chequeMOperationBusiness.CreditTafsilGuid==ParentDefaults.TafsilCoding.CLSTafsil29766)
                        {
                            var pchm= (await PardakhtCheckMBusiness.GetAllAsync(contextGuid, chequeGuid, token, tranName) ?? new List<PardakhtCheckMBusiness>()).FirstOrDefault();
                            if (pchm?.MasterGuid != null && pchm.MasterGuid != Guid.Empty)
                            {
                                var pard = await PardakhtBusiness.GetAsync(contextGuid, pchm.MasterGuid, true, token, tranName);
                                // This exception is caught below, logged, and recorded in ret,
                                // like every other failure in the method.
                                if (pard == null)
                                    throw new Exception($"Pardakht with Guid({pchm.MasterGuid}) Not Found");

                                chequeMOperationBusiness.CreditMoeinGuid = pard.MoeinGuid;
                                chequeMOperationBusiness.CreditTafsilGuid = pard.TafsilGuid;
                                chequeMOperationBusiness.OldState = ENUMCheck.kharjshode;
                                ret.AddReturnedValue(await chequeMOperationBusiness.SaveAsync(system, false, token, true, 10, tranName));

                            }
                        }
                    }
                    else
                    {
                        // A last kharjshode operation not flagged Avale2re_Transfer is removed
                        // when the cheque has no PardakhtCheckM row.
                        if (chequeMOperationBusiness.NewState == ENUMCheck.kharjshode && chequeMOperationBusiness?.Avale2re_Transfer != true)
                        {
                            var pcheck = (await PardakhtCheckMBusiness.GetAllAsync(contextGuid, chequeGuid, token, tranName) ?? new List<PardakhtCheckMBusiness>()).FirstOrDefault();

                            if (pcheck == null)
                            {
                                ret.AddReturnedValue(await chequeMOperationBusiness.RemoveAsync(system, false, 10, token, tranName));
                            }
                            if (ret.HasError)
                                return ret;
                        }
                    }
                }

                // For the Accounting system, ordinals are recomputed on the final list with the
                // false flag, and the return values of these two calls are not added to ret.
                if (system == EnSystem.Accounting)
                {
                    ComputeOrdinal(contextGuid, lst, null, false);
                    ComputeOrdinalMoghayeratInStatus(contextGuid, lst, 10, false);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and stored in ret instead of being rethrown, so callers
                // must inspect ret for failure.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        
    }

}
