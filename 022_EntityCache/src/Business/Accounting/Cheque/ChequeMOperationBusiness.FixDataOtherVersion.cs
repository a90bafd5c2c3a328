/*
 * Repairs the stored operation history of one cheque. It loads the cheque's operations, renumbers
 * their ordinals into a gap-free 1..n sequence and writes that back. It then runs a chain of
 * passes that correct the tafsil and moein references of particular state transitions, reloading
 * from storage after each pass that matches anything so the next pass sees persisted values. It
 * then examines the last operation to tidy linked reception or payment records. Every sub-result
 * is merged into one ReturnedSaveFuncInfo, and exceptions are logged and folded into it instead of
 * propagating.
 */
using EntityCache;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Sanad;
using PacketParser;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Filters;
using static PacketParser.Utilities;
using PacketParser.Utilities.ErrorHandle;
using PacketParser.Utilities.MainConfig;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    partial class ChequeMOperationBusiness
    {
        /// <summary>
        /// Callers must inspect the returned info for errors or warnings, since failures are
        /// accumulated rather than thrown; tranName is passed unchanged to every load and save.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> FixDataAsync(EnSystem system, Guid chequeGuid, CancellationToken token, string tranName = "")
        {
            var retVal = new ReturnedSaveFuncInfo();

            try
            {
                // Cancellation is checked only here; after this point the token is just handed to
                // each awaited call.
                if (token.IsCancellationRequested)
                    return retVal.AddErrorTokenIsCancelled();

                // Loaded up front for the bargashti handling at the end, but the bank passes below
                // overwrite this variable, so at the end it holds whichever reception was loaded
                // last.
                var checkReception = await ReceptionCheckBusiness.GetAsync(contextGuid, chequeGuid, token, tranName);

                List<ChequeMOperationBusiness> listOperations =
                    (await GetAllAsync(contextGuid, new ChequeMOperationFilter()
                    {
                        ChequeGuid = chequeGuid
                    }, token, tranName))?.ToList();

                // The `?.Any() != true` test treats a null result and an empty list the same way.
                if (listOperations?.Any() != true)
                {
                    // For these statuses of the current instance, a cheque with no operations is
                    // acceptable and an empty result is returned.
                    if (status == ENUMCheck.Moshtari || status == ENUMCheck.bargashti || status == ENUMCheck.ReplaceWithPoolSaz)
                        return retVal;

                    listOperations =
                    (await GetAllAsync(contextGuid, new ChequeMOperationFilter()
                    {
                        ChequeGuid = chequeGuid
                    }, token, tranName))?.ToList();

                    // A non-fatal warning naming the cheque number and its status is returned when
                    // the second load also finds nothing.
                    if (listOperations?.Any() != true)
                        return retVal.AddWarning($"چک با شماره {number} در وضعیت {status.GetDisplay()}  می باشد اما Operation ندارد");
                }

                // A zero or negative ordinal marks an operation that was never numbered, so
                // ordinals are computed before any sorting.
                if (listOperations.Any(p => p.Ordinal <= 0))
                {
                    retVal.AddReturnedValue(ComputeOrdinal(contextGuid, listOperations));
                }

                // Sorted so that the following call receives the operations in sequence order.
                listOperations = listOperations.OrderBy(p => p.Ordinal).ToList();

                retVal.AddReturnedValue(ComputeOrdinalMoghayeratInStatus(contextGuid, listOperations));

                // Sorted again because the previous call works on this same list.
                listOperations = listOperations.OrderBy(p => p.Ordinal).ToList();

                // Renumbers from 1 with no gaps: stored ordinals 2, 5 and 9 become 1, 2 and 3. The
                // later Pos pass depends on this when it looks up the predecessor at ordinal minus
                // one.
                for (var i = 0; i < listOperations.Count; i++)
                {
                    listOperations[i].Ordinal = (short)(i + 1);
                }

                // A fresh copy of the stored rows, so UpdateDataBaseOperationsAsync can compare
                // the database state with the renumbered in-memory list.
                var operationForProceseList =
                    (await GetAllAsync(contextGuid, new ChequeMOperationFilter() { ChequeGuid = chequeGuid }, token, tranName))?.ToList();

                var dataProcess = await UpdateDataBaseOperationsAsync(contextGuid, operationForProceseList, listOperations, token, tranName);
                retVal.AddReturnedValue(dataProcess);
                // Reloaded so that the correction passes below work on what was actually
                // persisted.
                listOperations = (await GetAllAsync(contextGuid, new ChequeMOperationFilter() { ChequeGuid = chequeGuid }, token, tranName))?.ToList();

                if (listOperations != null && listOperations.Any())
                {
                    // Loaded with the default system value; only the first entry is used later, in
                    // the Moshtari-to-ReceivedForCollection pass.
                    var sandoghGuidList = await SandoghBusiness.GetAllAsync(contextGuid, default(EnSystem), "", true, tranName, token);
                    // Only bank guids are kept, for Contains checks against tafsil guids in the
                    // last two passes.
                    var bankGuidList = (await BankBusiness.GetAllAsync(contextGuid, default(EnSystem), "", token, true, tranName))?.Select(q => q.Guid);

                    // Pass 1 selects operations into ChequeHayeVosoliDarJaryan whose credit tafsil
                    // equals the fixed coding constant.
                    IEnumerable<ChequeMOperationBusiness> query = listOperations.Where(q => q.NewState == ENUMCheck.ChequeHayeVosoliDarJaryan && q.CreditTafsilGuid.GetValueOrDefault() == TafsilCoding.CLSTafsil29766);
                    if (query != null && query.Any())
                    {
                        foreach (var item in query)
                        {
                            // The lookup uses the cheque guid, not the loop item, so every
                            // iteration receives the same latest ReceivedForCollection operation.
                            var passChq = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid,
                                    chequeGuid, null, ENUMCheck.ReceivedForCollection, token, tranName);

                            if (passChq != null)
                            {
                                // The debit tafsil is filled only when it is missing, while the
                                // credit tafsil is always replaced with that operation's debit
                                // tafsil.
                                if ((item?.DebitTafsilGuid ?? Guid.Empty) == Guid.Empty)
                                    item.DebitTafsilGuid = passChq.DebitTafsilGuid;

                                item.CreditTafsilGuid = passChq.DebitTafsilGuid;
                                retVal.AddReturnedValue(await item.SaveAsync(system, true, token, true, 10, tranName));
                            }
                        }

                        // Reloaded so the next query filters saved values rather than the objects
                        // edited in this pass.
                        listOperations =
                         (await GetAllAsync(contextGuid, new ChequeMOperationFilter() { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                    }

                    // Pass 2 selects ReceivedForCollection operations coming from
                    // ChequeHayeVosoliDarJaryan whose debit and credit tafsils differ.
                    query = listOperations.Where(q => q.NewState == ENUMCheck.ReceivedForCollection && q.OldState.GetValueOrDefault()
                        == ENUMCheck.ChequeHayeVosoliDarJaryan && q.DebitTafsilGuid.GetValueOrDefault() != q.CreditTafsilGuid.GetValueOrDefault());
                    if (query != null && query.Any())
                    {
                        foreach (var ivfo in query)
                        {
                            // Makes both sides equal by copying the credit tafsil into the debit
                            // tafsil.
                            ivfo.DebitTafsilGuid = ivfo.CreditTafsilGuid;
                            retVal.AddReturnedValue(await ivfo.SaveAsync(system, true, token, true, 10, tranName));

                            // Takes the operation with the highest ordinal below this one, the
                            // one directly before.
                            var pol = listOperations.Where(p => p.Ordinal < ivfo.Ordinal).OrderByDescending(p => p.Ordinal).FirstOrDefault();
                            // Both tafsils of the preceding operation are aligned to this
                            // operation's credit tafsil, and it is saved only if one of them
                            // actually changed.
                            if (pol != null)
                            {
                                var def = false;
                                if (pol.CreditTafsilGuid != ivfo.CreditTafsilGuid)
                                {
                                    pol.CreditTafsilGuid = ivfo.CreditTafsilGuid;
                                    def = true;
                                }

                                if (pol.DebitTafsilGuid != ivfo.CreditTafsilGuid)
                                {
                                    pol.DebitTafsilGuid = ivfo.CreditTafsilGuid;
                                    def = true;
                                }

                                if (def)
                                    retVal.AddReturnedValue(await pol.SaveAsync(system, true, token, true, 10, tranName));
                            }
                        }

                        listOperations =
                        (await GetAllAsync(contextGuid, new ChequeMOperationFilter() { ChequeGuid = chequeGuid }, token, tranName))?.ToList();
                    }

                    // Pass 3 selects Pos operations that came from ReceivedForCollection.
                    query = listOperations?.Where(q => q.NewState == ENUMCheck.Pos && q.OldState.GetValueOrDefault() == ENUMCheck.ReceivedForCollection);
                    if (query != null && query.Any())
                    {
                        foreach (var item in query)
                        {
                            // The predecessor is found by exact ordinal minus one; an operation
                            // without one is skipped entirely, including the sanad fix below.
                            var prev = listOperations?.FirstOrDefault(p => p.Ordinal == item.Ordinal - 1);
                            if (prev == null)
                                continue;

                            var changed = false;
                            // Flags the credit tafsil as affective if it is not already set to
                            // true.
                            if (item.IsCreditTafsilAffective != true)
                            {
                                item.IsCreditTafsilAffective = true;
                                changed = true;
                            }

                            // The credit tafsil is taken from the predecessor's debit tafsil; the
                            // comparison and the assignment both use that same pair.
                            if (prev.DebitTafsilGuid != item.CreditTafsilGuid)
                            {
                                item.CreditTafsilGuid = prev.DebitTafsilGuid;
                                changed = true;
                            }

                            if (changed)
                                retVal.AddReturnedValue(await item.SaveAsync(system, true, token, true, 10, tranName));

                            // Loads the accounting document linked to this operation from the
                            // cache repository.
                            var sanad = await ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetAsync(item.Guid, Document.ChequeMOperation, true, token, tranName);
                            if (sanad?.ListSanad_Det?.Any() == true)
                            {
                                // Only the first credit line with no tafsil is patched. The sanad
                                // is then saved with the operation's cover list and a tuple tying
                                // it to this ChequeMOperation.
                                var det = sanad.ListSanad_Det.FirstOrDefault(q => q.Credit > 0 && (q.TafsilGuid ?? Guid.Empty) == Guid.Empty);
                                if (det != null)
                                {
                                    await det.SetTafsilGuidAsync(item.CreditTafsilGuid, tranName, token);
                                    var coverList = await item.GetSanadCoverListAsync(system, token, tranName);
                                    retVal.AddReturnedValue(await sanad.SaveAsync(system, token, true, true, tranName, coverList,
                                        new Tuple<Document, Guid>(Document.ChequeMOperation, item.Guid)));
                                }
                            }
                        }

                        listOperations =
                        (await GetAllAsync(contextGuid, new ChequeMOperationFilter() { ChequeGuid = chequeGuid }, token, tranName))
                        ?.ToList();
                    }

                    // Pass 4 selects ReceivedForCollection operations from Moshtari whose debit
                    // and credit tafsils are equal. Two missing values also count as equal,
                    // because both default to Guid.Empty.
                    query = listOperations.Where(q => q.NewState == ENUMCheck.ReceivedForCollection && q.OldState.GetValueOrDefault() == ENUMCheck.Moshtari &&
                                          q.DebitTafsilGuid.GetValueOrDefault() == q.CreditTafsilGuid.GetValueOrDefault());
                    // This pass is skipped when no sandogh entry exists, because its replacement
                    // value comes from that list.
                    if (query != null && query.Any() && sandoghGuidList != null && sandoghGuidList.Any())
                    {
                        foreach (var ivfo in query)
                        {
                            // Every matching operation receives the guid of the first sandogh
                            // entry as its credit tafsil.
                            ivfo.CreditTafsilGuid = sandoghGuidList.FirstOrDefault().Guid;
                            retVal.AddReturnedValue(await ivfo.SaveAsync(system, true, token, true, 10, tranName));
                        }

                        listOperations =
                        (await GetAllAsync(contextGuid, new ChequeMOperationFilter() { ChequeGuid = chequeGuid }, token, tranName))
                        ?.ToList();
                    }

                    // Pass 5 swaps one fixed debit moein constant for another on
                    // ReceivedForCollection operations that came from Moshtari.
                    query = listOperations.Where(q => q.NewState == ENUMCheck.ReceivedForCollection && q.OldState.GetValueOrDefault() == ENUMCheck.Moshtari &&
                                          q.DebitMoeinGuid == MoeinCoding.CLSMoein29976);
                    if (query != null && query.Any())
                    {
                        foreach (var ivfo in query)
                        {
                            ivfo.DebitMoeinGuid = MoeinCoding.CLSMoein29978;
                            retVal.AddReturnedValue(await ivfo.SaveAsync(system, true, token, true, 10, tranName));
                        }

                        listOperations =
                        (await GetAllAsync(contextGuid, new ChequeMOperationFilter() { ChequeGuid = chequeGuid }, token, tranName))
                        ?.ToList();
                    }

                    // Pass 6 selects operations leaving Moshtari whose credit tafsil is a bank. A
                    // null bank list yields no matches, because the null-conditional Contains
                    // result is not true.
                    query = listOperations.Where(q => q.OldState.GetValueOrDefault() == ENUMCheck.Moshtari &&
                                                      bankGuidList?.Contains(q.CreditTafsilGuid.GetValueOrDefault()) == true);
                    if (query != null && query.Any())
                    {
                        foreach (var ivfo in query)
                        {
                            // Reloads the reception for each operation's own cheque and replaces
                            // the shared checkReception variable with it.
                            checkReception = await ReceptionCheckBusiness.GetAsync(contextGuid, ivfo.GuidCheque, token, tranName);

                            if (checkReception != null)
                            {
                                // The credit side is repointed to the reception's debit tafsil; an
                                // operation with no reception keeps its bank tafsil.
                                ivfo.CreditTafsilGuid = checkReception.DebitTafsilGuid;

                                retVal.AddReturnedValue(await ivfo.SaveAsync(system, true, token, true, 10, tranName));
                            }
                        }

                        listOperations =
                         (await GetAllAsync(contextGuid, new ChequeMOperationFilter() { ChequeGuid = chequeGuid }, token, tranName))
                         ?.ToList();
                    }

                    // Pass 7 is the mirror of pass 6: for operations into Moshtari whose debit
                    // tafsil is a bank, the debit tafsil is replaced with the reception's debit
                    // tafsil.
                    query = listOperations.Where(q => q.NewState == ENUMCheck.Moshtari &&
                                                      bankGuidList?.Contains(q.DebitTafsilGuid.GetValueOrDefault()) == true);
                    if (query != null && query.Any())
                    {
                        foreach (var ivfo in query)
                        {
                            checkReception = await ReceptionCheckBusiness.GetAsync(contextGuid, ivfo.GuidCheque, token, tranName);

                            if (checkReception != null)
                            {
                                ivfo.DebitTafsilGuid = checkReception.DebitTafsilGuid;

                                retVal.AddReturnedValue(await ivfo.SaveAsync(system, true, token, true, 10, tranName));
                            }
                        }

                        listOperations =
                         (await GetAllAsync(contextGuid, new ChequeMOperationFilter() { ChequeGuid = chequeGuid }, token, tranName))
                         ?.ToList();
                    }
                }

                // Taken from the most recent load as returned, with no sort applied here.
                var lastOperation = listOperations?.LastOrDefault();
                if (lastOperation == null)
                    return retVal;

                // A bargashti final state cleans up the master reception that held this cheque.
                if (lastOperation.NewState == ENUMCheck.bargashti)
                {
                    // Without a master guid on the reception there is nothing to clean up.
                    if (checkReception?.MasterGuid == null)
                        return retVal;

                    var masterReception = await ReceptionBusiness.GetAsync(contextGuid, checkReception.MasterGuid.Value, system, null,
                        true, token, tranName);

                    if (masterReception == null)
                        return retVal;

                    // A sum of 0, or a sum equal to this cheque's price (for example 500 and 500),
                    // means the reception covers nothing else. It is removed only if every cheque
                    // it lists is Moshtari or bargashti, or if it lists none.
                    if (masterReception.Sum == 0 || masterReception.Sum == checkReception.Price)
                    {
                        var def = true;
                        if (masterReception?.ListCheck?.Any() == true)
                        {
                            def = !masterReception.ListCheck.Any(q => q.Status != ENUMCheck.Moshtari && q.Status != ENUMCheck.bargashti);
                        }

                        if (def)
                        {
                            retVal.AddReturnedValue(
                                await masterReception.RemoveAsync(system, true, 10, token, tranName));
                        }
                    }
                    else
                    {
                        // Otherwise only this cheque is dropped from the detail list and the
                        // master reception is saved with the remaining details.
                        masterReception.RemoveFromDetList(checkReception);

                        retVal.AddReturnedValue(
                            await masterReception.SaveAsync(system, false, Priority.Normal, true, "", "", 60000, false, 10, tranName, token));
                    }
                }
                else if (lastOperation.OldState != null && lastOperation.NewState == ENUMCheck.Pos &&
                         lastOperation.CreditTafsilGuid.GetValueOrDefault() == TafsilCoding.CLSTafsil29766)
                {
                    // The first payment detail linked to the cheque supplies the master payment.
                    // When that master payment is missing, the thrown exception is caught below
                    // and recorded in the result.
                    var def = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, chequeGuid, token, tranName);
                    var detail = def?.FirstOrDefault();
                    if (detail?.MasterGuid != null && detail.MasterGuid != Guid.Empty)
                    {
                        var masterPardakht = await PardakhtBusiness.GetAsync(contextGuid, detail.MasterGuid, true, token, tranName) ??
                                             throw new Exception($"Pardakht with Guid({detail.MasterGuid}) Not Found");

                        lastOperation.CreditMoeinGuid = masterPardakht.MoeinGuid;
                        lastOperation.CreditTafsilGuid = masterPardakht.TafsilGuid;
                        // Because OldState becomes ReplacedWithAccount while NewState stays Pos,
                        // this operation also satisfies the separate check further down and is
                        // aligned again there.
                        lastOperation.OldState = ENUMCheck.ReplacedWithAccount;

                        retVal.AddReturnedValue(await lastOperation.SaveAsync(system, false, token, true, 10, tranName));
                    }
                }
                else if (lastOperation.NewState == ENUMCheck.ReplacedWithAccount)
                {
                    // An operation not marked as transferred is removed when no payment detail
                    // references the cheque.
                    if (lastOperation?.Avale2re_Transfer != true)
                    {
                        var pardakhtList = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, chequeGuid, token, tranName);
                        if (pardakhtList?.FirstOrDefault() == null)
                            retVal.AddReturnedValue(await lastOperation.RemoveAsync(system, false, ENUMCheck.None, 10, token, tranName));
                    }
                }

                // This is a separate if rather than part of the else-if chain, so it also runs
                // after the Pos branch above has changed OldState.
                if (lastOperation.OldState == ENUMCheck.ReplacedWithAccount && lastOperation.NewState == ENUMCheck.Pos)
                {
                    // GetLastOperationAsync is given the last operation's own guid, and only the
                    // Avale2re_Transfer flag of the result is used.
                    var masterGuid = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid,
                        lastOperation.GuidCheque,
                        lastOperation.Guid, null, token, tranName);

                    if (masterGuid?.Avale2re_Transfer != true)
                    {
                        var pardakhtList = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, lastOperation.GuidCheque, token, tranName);
                        // Continues only when exactly one payment detail exists, so Single cannot
                        // throw here.
                        if ((pardakhtList?.Count()).GetValueOrDefault() == 1)
                        {
                            var single = pardakhtList.Single();

                            var refer = await PardakhtBusiness.GetAsync(contextGuid, single.MasterGuid, true, token, tranName);
                            if (refer != null)
                            {
                                var modified = false;
                                // The credit moein and credit tafsil are copied from the payment
                                // when they differ, and a single save is done only if one of them
                                // changed.
                                if (lastOperation.CreditMoeinGuid != refer.MoeinGuid)
                                {
                                    lastOperation.CreditMoeinGuid = refer.MoeinGuid;
                                    modified = true;
                                }

                                if (lastOperation.CreditTafsilGuid.GetValueOrDefault() != refer.TafsilGuid)
                                {
                                    lastOperation.CreditTafsilGuid = refer.TafsilGuid;
                                    modified = true;
                                }

                                if (modified)
                                    retVal.AddReturnedValue(await lastOperation.SaveAsync(system, false, token, true, 10, tranName));
                            }
                        }
                    }
                }

                // The final server-side recomputation is skipped once any error has been recorded.
                if (retVal.HasError)
                    return retVal;

                // Both ordinal computations run again on the server with extra arguments, and
                // their results are not merged into retVal.
                if (system == EnSystem.Server)
                {
                    ComputeOrdinal(contextGuid, listOperations, null, false);
                    ComputeOrdinalMoghayeratInStatus(contextGuid, listOperations, 10, false);
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty message template; the exception is then added to retVal, so
                // the caller still receives it in the returned info.
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
            }

            return retVal;
        }
    }
}
