/*
 * Grants this status record to every user account for the current context by adding it to the
 * access list that matches the record's document type. All accounts are loaded once, and each one
 * is checked and changed in memory. Only accounts whose list actually gained an entry are saved,
 * one after another. Every save result and any exception are gathered into a single
 * ReturnedSaveFuncInfo rather than thrown, so the caller has to inspect the returned object to
 * learn whether anything failed.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Report
{
    public partial class SanadStatusReportBusiness : BaseBusiness<SanadStatusReportBusiness>, IHasGuid, IHasContext, ISanadStatusReport, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// sendToServer, system, await4Send, token and tranName are not used to choose anything
        /// here; they are handed unchanged to each account's SaveAsync, and token and tranName also
        /// go to the account lookup. The result combines the outcomes of every save that was
        /// issued.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateAccessAsync(bool sendToServer, EnSystem system, bool await4Send, CancellationToken token, string tranName)
        {
            // If nothing changes, this object goes back to the caller as it was created, with no
            // save results and no errors.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // Once an exception is thrown, the remaining accounts are skipped, but saves that
            // already finished stay in place.
            try
            {
                // The lookup is limited to ContextGuid and runs under the same transaction name
                // that is later passed to each save.
                var UserAccBusinessCol = await UserAccBusiness.GetAllAsync(ContextGuid, true, token, tranName);
                // A null or empty account collection is not treated as an error; the method simply
                // returns the empty result.
                if (UserAccBusinessCol == null || !UserAccBusinessCol.Any())
                    return res;

                // The flag records whether the current account was modified and decides whether
                // that account is saved.
                bool dataHasChanged = false;
                foreach (UserAccBusiness userAccBusiness in UserAccBusinessCol)
                {
                    // The flag is reset for each account so that a change to one account does not
                    // cause a save of the next. For example, if account A gains the entry and
                    // account B already has it, only A is saved.
                    dataHasChanged = false;
                    // AsType picks the single access section that is checked for every account.
                    // Each case pairs one Document value with one UserAccess section and that
                    // section's own entry type. If AsType matches no case, no account is changed
                    // and no save is made.
                    switch (AsType)
                    {
                        case Document.ReceptionSanad:
                            // An entry is added only to an existing list lacking this status Id.
                            // Running the method again for the same status leaves an account
                            // unchanged, and no save is issued for it.
                            if (userAccBusiness.UserAccess.Reception.SanadStatusAccess != null && userAccBusiness.UserAccess.Reception.SanadStatusAccess.FirstOrDefault
                                        (q => q.StatusId == Id) == null)
                            {
                                // The new entry gets only its StatusId; all other properties keep
                                // their defaults.
                                userAccBusiness.UserAccess.Reception.SanadStatusAccess.Add(new ReceptionSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        // Like every case below, this one skips the account when the section's
                        // list is null. The list is never created here, so such an account is not
                        // saved.
                        case Document.PardakhtResidSanad:
                            if (userAccBusiness.UserAccess.Pardakht.SanadStatusAccess != null && userAccBusiness.UserAccess.Pardakht.SanadStatusAccess.FirstOrDefault
                                          (q => q.StatusId == Id) == null)
                            {
                                // The entry type must match the section's list, so each case
                                // builds a different access class even though only StatusId is
                                // set.
                                userAccBusiness.UserAccess.Pardakht.SanadStatusAccess.Add(new PardakhtSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;

                        // The sections are read and changed directly, which assumes UserAccess and
                        // the chosen section are non-null. A null section throws, and that
                        // exception ends up in the catch block.
                        case Document.OrderSellOrSellReturn:
                            if (userAccBusiness.UserAccess.Sell.SanadStatusAccess != null && userAccBusiness.UserAccess.Sell.SanadStatusAccess.FirstOrDefault
                                          (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.Sell.SanadStatusAccess.Add(new OrderSellSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        case Document.OrderBuyOrBuyReturn:
                            if (userAccBusiness.UserAccess.Buy.SanadStatusAccess != null && userAccBusiness.UserAccess.Buy.SanadStatusAccess.FirstOrDefault
                                           (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.Buy.SanadStatusAccess.Add(new OrderBuySanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        // The check and the add both use the same section, so a later change to
                        // one of them in any case must also be made to the other.
                        case Document.Factor:
                            if (userAccBusiness.UserAccess.BackBuy.SanadStatusAccess != null && userAccBusiness.UserAccess.BackBuy.SanadStatusAccess.FirstOrDefault
                                          (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.BackBuy.SanadStatusAccess.Add(new OrderBackBuySanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        case Document.BackFactor:
                            if (userAccBusiness.UserAccess.BackSell.SanadStatusAccess != null && userAccBusiness.UserAccess.BackSell.SanadStatusAccess.FirstOrDefault
                                        (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.BackSell.SanadStatusAccess.Add(new OrderBackSellSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        // The section is used under its name as it stands, PishFacotr, with
                        // OrderPreSellSanadStatusAccess as its entry type.
                        case Document.PishFactor:
                            if (userAccBusiness.UserAccess.PishFacotr.SanadStatusAccess != null && userAccBusiness.UserAccess.PishFacotr.SanadStatusAccess.FirstOrDefault
                                       (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.PishFacotr.SanadStatusAccess.Add(new OrderPreSellSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        case Document.PreBuy:
                            if (userAccBusiness.UserAccess.PreBuy.SanadStatusAccess != null && userAccBusiness.UserAccess.PreBuy.SanadStatusAccess.FirstOrDefault
                                          (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.PreBuy.SanadStatusAccess.Add(new OrderPreBuySanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        case Document.OrderZayeat:
                            if (userAccBusiness.UserAccess.Zayeat.SanadStatusAccess != null && userAccBusiness.UserAccess.Zayeat.SanadStatusAccess.FirstOrDefault
                                        (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.Zayeat.SanadStatusAccess.Add(new OrderZayeatSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        // The match uses only StatusId, so an entry that is already there for this
                        // Id blocks a duplicate whatever its other values are.
                        case Document.OrderAmaniGardani:
                            if (userAccBusiness.UserAccess.AnbarGardani.SanadStatusAccess != null && userAccBusiness.UserAccess.AnbarGardani.SanadStatusAccess.FirstOrDefault
                                        (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.AnbarGardani.SanadStatusAccess.Add(new AnbarGardaniSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        case Document.OrderAmaniVarede:
                            if (userAccBusiness.UserAccess.AmaniVarede.SanadStatusAccess != null && userAccBusiness.UserAccess.AmaniVarede.SanadStatusAccess.FirstOrDefault
                                          (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.AmaniVarede.SanadStatusAccess.Add(new OrderAmaniVorodSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        case Document.OrderAmaniSadere:
                            if (userAccBusiness.UserAccess.AmaniSadere.SanadStatusAccess != null && userAccBusiness.UserAccess.AmaniSadere.SanadStatusAccess.FirstOrDefault
                                          (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.AmaniSadere.SanadStatusAccess.Add(new OrderAmaniKhorojSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        // The same test and add pattern repeats for the remaining document types,
                        // with no other changes to the account.
                        case Document.ManualSanad:
                            if (userAccBusiness.UserAccess.ManualSanad.SanadStatusAccess != null && userAccBusiness.UserAccess.ManualSanad.SanadStatusAccess.FirstOrDefault
                                     (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.ManualSanad.SanadStatusAccess.Add(new ManualSanadSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        // Here a cheque document maps to the Check section and its
                        // ChequeSanadSanadStatusAccess entries.
                        case Document.Cheque:
                            if (userAccBusiness.UserAccess.Check.SanadStatusAccess != null && userAccBusiness.UserAccess.Check.SanadStatusAccess.FirstOrDefault
                                       (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.Check.SanadStatusAccess.Add(new ChequeSanadSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        case Document.ResidSanad:
                            if (userAccBusiness.UserAccess.Resid.SanadStatusAccess != null && userAccBusiness.UserAccess.Resid.SanadStatusAccess.FirstOrDefault
                                        (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.Resid.SanadStatusAccess.Add(new ResidSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                        // The final case follows the same rule; an AsType beyond this point falls
                        // out of the switch with the flag still false.
                        case Document.OrderSarNakhRasmi:
                            if (userAccBusiness.UserAccess.SarNakh.SanadStatusAccess != null && userAccBusiness.UserAccess.SarNakh.SanadStatusAccess.FirstOrDefault
                                          (q => q.StatusId == Id) == null)
                            {
                                userAccBusiness.UserAccess.SarNakh.SanadStatusAccess.Add(new SarNakhSanadStatusAccess { StatusId = Id });
                                dataHasChanged = true;
                            }
                            break;
                    }


                    // Only modified accounts are saved. If ten accounts exist and three already
                    // hold the status, at most seven saves are issued.
                    if (dataHasChanged)
                    {
                        // Each save is awaited before the next account is processed, so saves run
                        // one at a time. Every save result is appended to res; a failure reported
                        // this way does not stop the loop.
                        res.AddReturnedValue(await userAccBusiness.SaveAsync(sendToServer, system, Priority.High, true, await4Send, 10, tranName, token));
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception is caught here, including cancellation raised through token. It is
                // logged with an empty message template.
                Log.Error(ex, "");
                // The exception is stored in the result together with the method name, so the
                // caller sees the failure next to any saves that finished earlier.
                res.AddReturnedValue(ex, "", "UpdateAccessAsync");
            }

            // The combined result is returned both when the loop completes and after a caught
            // exception.
            return res;
        }
    }
}
