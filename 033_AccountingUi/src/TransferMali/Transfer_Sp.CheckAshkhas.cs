/*
 * Copies the customers' received cheques from an old accounting context into a new one as
 * opening-balance records, and reports the outcome through the transfer aggregator. Cheques still
 * on hand, collected, and held in custody are copied when ChequeM is set, and spent cheques when
 * ChequeKharjShode is set. Each group reads cheques from the old context, maps them into the new
 * context, rewrites them as transferred opening items, and saves them. Collected and spent cheques
 * also get their last collect or spend operation recreated. Any exception stops the rest of the
 * transfer, but cheques already saved stay saved.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting.Khazane.Reception;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.TransferMali
{
    public partial class Transfer_Sp
    {
        /// <summary>
        /// Runs as one step of the year transfer. Its CheckAshkhas completion source is set in
        /// every case, success or failure, so code awaiting it never hangs. countReturned holds the
        /// size of the group assigned last, not a running total across groups.
        /// </summary>
        private static async Task TransferCheckAshkhasAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {

            var returnedValue = new ReturnedSaveFuncInfo();
            var countReturned = 0;
            var transferType = "اسناد دریافتنی(چکهای مشتریان)";
            try
            {
                // Read once from the old context; it is the fallback user for cheques that carry
                // none. A cheque whose last operation names a cashier takes that one, and the next
                // cheque starts again from this fallback.
                var cashierGuid = EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(oldContextGuid);
                var defaultCashierGuid = cashierGuid;
                if (config.ChequeM)
                {
                    // Blocks until the aggregator's Tafsil and Cashier transfers finish, because
                    // the cheques saved below carry tafsil and cashier guids.
                    await Task.WhenAll(transferAggregtor.Tafsil.Task, transferAggregtor.Cashier.Task);

                    // On-hand cheques are the first group; a null mapped list counts as zero and
                    // is skipped.
                    var m = await EntityCache.Business.ReceptionCheckBusiness
                        .GetAllAsync(oldContextGuid, new ReceptionChequeFilter { Status = ENUMCheck.Mojod });
                    var t = await EntityCache.Mapping.BusinessMappers.ReceptionCheckMapper.Instance
                        .MapListAsync(newContextGuid, m, new List<ReceptionCheckBusiness>());
                    countReturned = t?.Count ?? 0;
                    foreach (var item in t ?? new List<ReceptionCheckBusiness>())
                    {
                        EntityCache.Business.ReceptionBusiness reception = null;
                        if (item.MasterGuid != null)
                        {
                            // The receipt master is read from the old context. Its moein, tafsil
                            // and date become the payer fields, and a cheque with no master or no
                            // receipt keeps the mapped values.
                            reception = await EntityCache.Business.ReceptionBusiness.GetAsync(
                                oldContextGuid, item.MasterGuid.Value, EnSystem.SherkatBime);
                        }

                        item.IsEnteghali = true;
                        item.Aval2re = true;
                        item.A2re_PardazandeMoeinGuid = reception?.MoeinGuid ?? item.A2re_PardazandeMoeinGuid;
                        item.A2re_PardazandeTafsilGuid = reception?.TafsilGuid ?? item.A2re_PardazandeTafsilGuid;
                        item.A2re_ReceptionDate = reception?.Date ?? item.A2re_ReceptionDate;
                        // The cheque's own debit accounts become the credit side of the opening
                        // entry.
                        item.CreditA2reMoeinGuid = item.DebitMoeinGuid;
                        item.CreditA2reTafsilGuid = item.DebitTafsilGuid;
                        // Clearing the master and document number detaches the copy from the old
                        // receipt and its voucher.
                        item.MasterGuid = null;
                        item.SanadNo = null;
                        // The fallback cashier fills the user only when the cheque has none, so an
                        // existing user is never overwritten.
                        if ((item?.UserGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            item.UserGuid = cashierGuid;
                        }
                        returnedValue.AddReturnedValue(await item.SaveAsync(EnSystem.Accounting, 10));
                    }


                    m = await EntityCache.Business.ReceptionCheckBusiness
                        .GetAllAsync(oldContextGuid, new ReceptionChequeFilter { Status = ENUMCheck.vosolshode });

                    t = await EntityCache.Mapping.BusinessMappers.ReceptionCheckMapper.Instance
                        .MapListAsync(newContextGuid, m, new List<ReceptionCheckBusiness>());
                    countReturned = t?.Count ?? 0;
                    foreach (var item in t ?? new List<ReceptionCheckBusiness>())
                    {
                        var tafsilGuid = Guid.Empty;
                        cashierGuid = defaultCashierGuid;

                        // Each collected cheque's operation history is read from the old context
                        // to find who collected it and into which tafsil.
                        var md = await EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness
                            .GetAllAsync(oldContextGuid, new ChequeMOperationFilter { ChequeGuid = item.Guid });
                        if (md != null && md.Any())
                        {
                            // Takes the collect operation with the highest Ordinal. For example,
                            // with ordinals 1 (collected), 2 (other) and 3 (collected), operation
                            // 3 is chosen. A history with no collect operation leaves the defaults
                            // in place.
                            var mdItem = md.OrderByDescending(q => q.Ordinal).FirstOrDefault(q => q.NewState == ENUMCheck.vosolshode);
                            if (mdItem != null)
                            {
                                // A matching operation without a debit tafsil leaves tafsilGuid
                                // empty, so no collection operation is recreated for it.
                                tafsilGuid = mdItem.DebitTafsilGuid ?? Guid.Empty;
                                cashierGuid = mdItem.CashierGuid;
                            }
                        }
                        
                        EntityCache.Business.ReceptionBusiness reception = null;
                        if (item.MasterGuid != null)
                        {
                            reception = await EntityCache.Business.ReceptionBusiness.GetAsync(
                                oldContextGuid, item.MasterGuid.Value, EnSystem.SherkatBime);
                        }

                        item.IsEnteghali = true;
                        item.Aval2re = true;
                        item.A2re_PardazandeMoeinGuid = reception?.MoeinGuid ?? item.A2re_PardazandeMoeinGuid;
                        item.A2re_PardazandeTafsilGuid = reception?.TafsilGuid ?? item.A2re_PardazandeTafsilGuid;
                        item.A2re_ReceptionDate = reception?.Date ?? item.A2re_ReceptionDate;
                        item.CreditA2reMoeinGuid = item.DebitMoeinGuid;
                        item.CreditA2reTafsilGuid = item.DebitTafsilGuid;
                        item.MasterGuid = null;
                        item.SanadNo = null;
                        // The status is set explicitly so the saved copy stays collected.
                        item.Status = ENUMCheck.vosolshode;
                        if ((item?.UserGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            item.UserGuid = cashierGuid;
                        }

                        returnedValue.AddReturnedValue(await item.SaveAsync(EnSystem.Accounting, 10));


                        // Only when a debit tafsil was found is the collect operation recreated in
                        // the new context. It is flagged as an opening transfer that does not
                        // affect vouchers.
                        if (tafsilGuid != Guid.Empty)
                        {
                            var filter = new ChequeMOperationConfig
                            {
                                CashierGuid = cashierGuid,
                                ChequeGuid = item.Guid,
                                DateM = item.Date,
                                System = EnSystem.Accounting,
                                IsSanadAffective = false,
                                IsAvalDoreTransfered = true,
                                DebitTafsilGuid = tafsilGuid
                            };
                            returnedValue.AddReturnedValue(await EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness
                                .VagozarKardanAsync(newContextGuid, filter));
                        }
                        tafsilGuid = Guid.Empty;
                    }

                    // Custody cheques come from the same report query, so each one is reloaded in
                    // full below.
                    m = await EntityCache.Business.ReceptionCheckBusiness
                        .GetAllAsync(oldContextGuid, new ReceptionChequeFilter { Status = ENUMCheck.ReceiptedEntezami });

                    // This assignment reuses t, which at this point still holds the
                    // collected-cheque list.
                    countReturned = t?.Count ?? 0;

                    foreach (var item in m ?? new List<ReceptionCheckReportBusiness>())
                    {
                        // A cheque missing from the old context, or one with no custody record
                        // under the same guid, is skipped silently without adding an error.
                        var iItem = await ReceptionCheckBusiness.GetAsync(oldContextGuid, item.Guid);
                        if (iItem == null) continue;

                        var ce = await ReceptionChequeEntezamiBusiness.GetAsync(oldContextGuid, item.Guid);
                        if (ce == null) continue;

                        var info = await ReceptionChequeEntezamiMapper.Instance.MapAsync(newContextGuid, ce);

                        var checkItem = await ReceptionCheckMapper.Instance
                            .MapAsync(newContextGuid, iItem, new ReceptionCheckBusiness(newContextGuid));
                        checkItem.IsEnteghali = true;
                        checkItem.Aval2re = true;
                        // For custody cheques, all payer, credit, date and user values come from
                        // the custody record, not from a receipt master.
                        checkItem.A2re_PardazandeMoeinGuid = ce.DebitMoeinGuid;
                        checkItem.A2re_PardazandeTafsilGuid = ce.DebitTafsilGuid;
                        checkItem.A2re_ReceptionDate = ce.ReceptionDateM;
                        checkItem.CreditA2reMoeinGuid = ce.CreditMoeinGuid;
                        checkItem.CreditA2reTafsilGuid = ce.CreditTafsilGuid;
                        checkItem.MasterGuid = null;
                        checkItem.Status = ENUMCheck.ReceiptedEntezami;
                        // The custody record's cashier always replaces the user here, unlike the
                        // other groups, which fill it only when empty.
                        checkItem.UserGuid = ce.CashierGuid;
                        // The mapped cheque is attached to the custody record, and saving that
                        // record under SherkatBime persists both.
                        info.SetReception(checkItem);

                        returnedValue.AddReturnedValue(await info.SaveAsync(EnSystem.SherkatBime));
                    }
                }

                if (config.ChequeKharjShode)
                {
                    await Task.WhenAll(transferAggregtor.Tafsil.Task, transferAggregtor.Cashier.Task);

                    var m = await EntityCache.Business.ReceptionCheckBusiness
                        .GetAllAsync(oldContextGuid, new ReceptionChequeFilter { Status = ENUMCheck.kharjshode });
                    var t = await EntityCache.Mapping.BusinessMappers.ReceptionCheckMapper.Instance
                    .MapListAsync(newContextGuid, m, new List<ReceptionCheckBusiness>());
                    countReturned = t?.Count ?? 0;
                    foreach (var item in t ?? new List<ReceptionCheckBusiness>())
                    {
                        // The tafsil starts as null and the moein as Guid.Empty; these stay if no
                        // source below supplies them.
                        var tafsilGuid = (Guid?)null;
                        var debitMoeinGuid = Guid.Empty;
                        cashierGuid = defaultCashierGuid;
                        var md = await EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness
                            .GetAllAsync(oldContextGuid, new ChequeMOperationFilter { ChequeGuid = item.Guid });
                        if (md != null && md.Any())
                        {
                            // As with collected cheques, the latest spend operation by Ordinal
                            // supplies the cashier, debit moein and tafsil.
                            var mdItem = md.OrderByDescending(q => q.Ordinal).FirstOrDefault(q => q.NewState == ENUMCheck.kharjshode);
                            if (mdItem != null)
                            {
                                cashierGuid = mdItem.CashierGuid;
                                debitMoeinGuid = mdItem.DebitMoeinGuid;
                                tafsilGuid = mdItem.DebitTafsilGuid;
                            }

                        }
                        else
                        {
                            var p = await EntityCache.Business.PardakhtCheckMBusiness
                                .GetAllAsync(oldContextGuid, item.Guid);

                            if (p != null && p.Any())
                            {
                                // The first payment link with a non-empty master is used, and that
                                // payment's user, moein and tafsil replace the defaults.
                                var pItem = p.FirstOrDefault(q => q.MasterGuid != Guid.Empty);

                                if (pItem != null)
                                {
                                    var pardakht = await EntityCache.Business.PardakhtBusiness
                                        .GetAsync(oldContextGuid, pItem.MasterGuid);
                                    if (pardakht != null)
                                    {
                                        cashierGuid = pardakht.UserGuid;
                                        debitMoeinGuid = pardakht.MoeinGuid;
                                        tafsilGuid = pardakht.TafsilGuid;
                                    }
                                }
                            }
                        }

                        ReceptionBusiness reception = null;
                        if (item.MasterGuid != null)
                        {
                            reception = await EntityCache.Business.ReceptionBusiness.GetAsync(
                                oldContextGuid, item.MasterGuid.Value, EnSystem.SherkatBime);
                        }

                        item.IsEnteghali = true;
                        item.Aval2re = true;
                        item.A2re_PardazandeMoeinGuid = reception?.MoeinGuid ?? item.A2re_PardazandeMoeinGuid;
                        item.A2re_PardazandeTafsilGuid = reception?.TafsilGuid ?? item.A2re_PardazandeTafsilGuid;
                        item.A2re_ReceptionDate = reception?.Date ?? item.A2re_ReceptionDate;
                        // Spent cheques always credit the fixed CLSMoein15 account with no tafsil,
                        // whatever the mapped debit accounts were.
                        item.CreditA2reMoeinGuid = MoeinCoding.CLSMoein15;
                        item.CreditA2reTafsilGuid = null;
                        item.MasterGuid = null;
                        item.Status = ENUMCheck.kharjshode;

                        returnedValue.AddReturnedValue(await item.SaveAsync(EnSystem.Accounting, 10));


                        // The config has no debit tafsil; the moein and tafsil go to
                        // KharjKardanAsync as separate arguments.
                        var filter = new ChequeMOperationConfig
                        {
                            CashierGuid = cashierGuid,
                            ChequeGuid = item.Guid,
                            DateM = item.Date,
                            System = EnSystem.Accounting,
                            IsSanadAffective = false,
                            IsAvalDoreTransfered = true,
                        };
                        // Unlike collected cheques, the spend operation is recreated for every
                        // spent cheque, even when no source supplied a moein and it is still
                        // Guid.Empty.
                        returnedValue.AddReturnedValue(await EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness.KharjKardanAsync(
                            newContextGuid, filter, null, debitMoeinGuid, tafsilGuid));

                        tafsilGuid = null;
                        debitMoeinGuid = Guid.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and a transfer error naming this cheque type is added
                // together with the exception itself.
                Serilog.Log.Error(ex, "");
                returnedValue.AddError($"خطا در انتقال {transferType}");
                returnedValue.AddReturnedValue(ex);
            }
            finally
            {
                // The success message, with the last group's count, is added only when the result
                // holds no error.
                if (!returnedValue.HasError)
                {
                    returnedValue.AddInformation($"انتقال {transferType}({countReturned}) با موفقیت انجام شد.");
                }

                // TrySetResult does not throw if the source was already completed, so this finally
                // block cannot raise a second exception at this point.
                transferAggregtor.CheckAshkhas.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(transferType, returnedValue));
            }
        }
    }
}
