/*
 * Saves an order (invoice) and the documents tied to it in one pass. A database transaction is
 * either opened here or supplied by the caller, and the save runs under a semaphore. Inside that
 * guard it validates the order, then builds or removes its voucher (sanad) and the linked
 * reception, pardakht and installment records, and updates product stock. It then saves or removes
 * the tolid record and persists the order. Last it saves one voucher holding the cover lines of
 * all these documents. The finally block closes self-opened transactions and, on success, clears
 * the cache, logs, refreshes _oldOrder, raises the saved event and starts background sends.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Core;
using EntityCache.Business.Report;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Records;
using PacketParser.Records.Aghsat;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5, IHasContext, IHasSanadStatusReport
    {
        #region Saving Functions

        /// <summary>
        /// tranName decides who owns the transaction: when empty, the method opens and closes its
        /// own; otherwise it joins the caller's and leaves closing to the caller. isTemp is both
        /// passed to SetIsTempAsync and checked directly to skip the stock update and the server
        /// send. Errors come back in the returned ReturnedSaveFuncInfo, including exceptions the
        /// catch block traps, instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool awaitOnSemaphore = true, bool sendToServer = true, bool isTemp = false, short tryCount = 10, string tranName = "", string CustomerUserName = "", string CustomerPassword = "", int timeout = 60000, bool await4sent = false, CancellationToken token = default(CancellationToken), IMessageSender messageSender = null)
        {
            // The monitor is disposed when the method exits, so the span it measures covers the
            // whole save, including the finally block.
            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            var ret = new ReturnedSaveFuncInfo();
            // autoCommit is true only when the caller passed no transaction name. It later decides
            // whether the finally block closes transactions and whether cache clearing and
            // re-reading use tranName or an empty name.
            var autoCommit = string.IsNullOrEmpty(tranName);

            var transactionHasBeenCreated = false;

            if (autoCommit)
                tranName = Guid.NewGuid().ToString();

            // Breadcrumb value updated as the save advances. The catch block writes it into the
            // error log to show how far execution got before an exception.
            var line = 0;
            var action = ENAction.NotDetermined;
            var fromDatabase = false;
            var sw = Stopwatch.StartNew();
            // ChangeStatus is captured before the save, because a successful save sets it to
            // Edited. SendMessageAsync receives this original value, so the message still reflects
            // whether the order was new.
            var _originalChangeSt = ChangeStatus;
            // The cache source selects behaviour throughout: API prunes empty lines, API and
            // Setting reset the date, and Scales reads from the database and closes the
            // transaction early.
            var source = ClsCache.GetCache(ContextGuid).Source;

            var sb = new StringBuilder(100000);
            var tempSw = Stopwatch.StartNew();

            List<ProductsChanges> changeListForSms = null;

            try
            {
                // For API sources, every detail line with a zero or negative quantity is disposed
                // before saving. The loop walks a ToList snapshot, so whatever Dispose does to
                // _listOrderDetails does not disturb the iteration.
                if (source == ENSource.API)
                {
                    if (_listOrderDetails != null)
                    {
                        foreach (var item in _listOrderDetails.ToList())
                        {
                            if (item.Quantity <= 0)
                            {
                                item.Dispose();
                            }
                        }
                    }
                }

                // Transactions are begun on both the accounting and the global database under the
                // same generated name. The flag is set only after both calls, and the finally
                // block uses it to decide whether to close them.
                if (autoCommit)
                {
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid)
                        .AccDatabaseManager
                        .BeginTransactionAsync(tranName)
                    );
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid)
                        .GlobalDatabaseManager
                        .BeginTransactionAsync(tranName)
                    );
                    transactionHasBeenCreated = true;
                }

                #region Preconditions

                // Conversion documents never affect stock, whatever KardexAffective was set to
                // before saving.
                if (FactorType == Document.OrderConversion ||
                    FactorType == Document.AmaniOrderConversion)
                {
                    if (KardexAffective)
                        KardexAffective = false;
                }

                // An order with Status false affects neither stock nor the voucher. For an edited
                // non-conversion order this sends control into the branch below that removes its
                // existing voucher.
                if (!Status)
                {
                    KardexAffective = SanadAffective = false;
                }

                decimal receptionSum = 0, pardakhtSum = 0;

                ReceptionBusiness reception = null;

                PardakhtBusiness pardakht = null;
                AghsatM_GroupBusiness installment = null;

                if (MetaData == null)
                    MetaData = new OrderMetaData();

                // Bindar skips loading the linked payment documents, so reception, pardakht and
                // installment stay null for it. Because of the else-if, an order that has both a
                // ReceptionGuid and a PardakhtGuid loads only the reception.
                if (system != EnSystem.Bindar)
                {
                    if (ReceptionGuid != Guid.Empty && ReceptionGuid != null)
                    {
                        reception = await GetReceptionAsync(system, tranName, false, token);
                        receptionSum = await ReceptionSumAsync(system, token, tranName);
                    }
                    else if (PardakhtGuid != Guid.Empty && PardakhtGuid != null)
                    {
                        pardakht = await GetPardakhtAsync(system, token, tranName);
                        pardakhtSum = await PardakhtSumAsync(system, token, tranName);
                    }

                    if (AghsatGuid != Guid.Empty && AghsatGuid != null)
                    {
                        installment = await GetInstallmentAsync(token, tranName);
                    }
                }

                sb.AppendLine($"GetReceptionAsync Finished {tempSw.ElapsedMilliseconds} ms");
                tempSw.Restart();

                // Sending to the server needs both the caller's flag and the cache's BufferEnable.
                // With BufferEnable off, no server send is started anywhere in this method.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;

                #endregion

                #region Factor Save Task

                line = 1;
                // Semaphore ile قفل گذاری برای جلوگیری از چند بار کلیک کردن برای ذخیره
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "OrderBusiness/SaveAsync", 60000, token))
                {
                    line = 2;
                    sb.AppendLine($"Semaphore Has Been Taken {tempSw.ElapsedMilliseconds} ms");
                    tempSw.Restart();
                    // For the Scale system, each loaded reception or pardakht gets a description
                    // from SetKhazanehDescriptionAsync before any other step can use it.
                    if (system == EnSystem.Scale)
                    {
                        if (reception != null)
                        {
                            reception.Description = await SetKhazanehDescriptionAsync(system, token, tranName);
                        }

                        if (pardakht != null)
                        {
                            pardakht.Description = await SetKhazanehDescriptionAsync(system, token, tranName);
                        }
                    }

                    // Cancellation is checked only once, after the semaphore is taken; a request
                    // made later does not stop the save through this check.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    line = 3;

                    line = 4;
                    // Orders from API or Setting sources that the server still sees as New have
                    // their date reset to the current time. This happens before the voucher and
                    // linked documents copy the order date.
                    if (source == ENSource.API
                    || source == ENSource.Setting) // تنظیم موجودی ها
                    {
                        // اگر فاکتور ارائه جدید باشد
                        if (ServerStatus == ServerStatusForClient.New)
                        {
                            line = 5;
                            await SetDateAsync(DateTime.Now, system, token, tranName);
                        }
                    }

                    line = 1001;
                    // _isTemp is read right after SetIsTempAsync. A non-temp order is marked New
                    // for the server and its HostRefrenced is cleared.
                    await SetIsTempAsync(system, isTemp, token, tranName);
                    sb.AppendLine($"SetIsTemp Finished {tempSw.ElapsedMilliseconds} ms");
                    tempSw.Restart();
                    if (!_isTemp)
                    {
                        line = 1002;
                        ServerStatus = ServerStatusForClient.New;
                        HostRefrenced = null;
                    }
                    sb.AppendLine($"GetIsTemp Finished {tempSw.ElapsedMilliseconds} ms");
                    tempSw.Restart();
                    line = 1003;

                    // A voucher number is taken for reception or pardakht only when its sum is
                    // positive. An installment gets one whenever it was loaded.
                    if (reception != null && receptionSum > 0)
                    {
                        reception.SanadNo = await GetSanadNumberAsync(token, tranName);
                    }

                    if (pardakht != null && pardakhtSum > 0)
                    {
                        pardakht.SanadNo = await GetSanadNumberAsync(token, tranName);
                    }

                    if (installment != null)
                    {
                        installment.SanadNo = await GetSanadNumberAsync(token, tranName);
                    }

                    sb.AppendLine($"GetReceptionSanadNo Finished {tempSw.ElapsedMilliseconds} ms");
                    tempSw.Restart();
                    //اعتبار سنجی فاکتور
                    ret.AddReturnedValue(await CheckValidationAsync(system, false, tranName, token));

                    // throwExceptionIfError is called for every system except Emergency. The
                    // HasError check that follows returns the errors directly when no exception
                    // was thrown.
                    if (system != EnSystem.Emergency)
                        ret.throwExceptionIfError();

                    if (ret.HasError)
                        return ret;

                    sb.AppendLine($"CheckValidation Finished {tempSw.ElapsedMilliseconds} ms");
                    tempSw.Restart();
                    line = 101;
                    // The action is Add when no earlier copy of the order is held and Edit
                    // otherwise. It is used only by the cashier log in the finally block.
                    action = _oldOrder == null ? ENAction.Add : ENAction.Edit;
                    line = 102;
                    // An earlier non-temp copy whose server status is Updated or UpdatedWithReRead
                    // ends the save here with an information message, before anything is written.
                    if (!(_oldOrder?.GetIsTemp() ?? false) && _oldOrder != null)
                    {
                        if (_oldOrder.ServerStatus == ServerStatusForClient.Updated || _oldOrder.ServerStatus == ServerStatusForClient.UpdatedWithReRead)
                            return ret.AddInformation("فاکتور ثبت شده است");

                    }

                    line = 15;
                    // When customer credentials are supplied, the order is switched to non-temp.
                    // ServerStatus and HostRefrenced were already handled by the earlier temp
                    // check, so they are not reset again here.
                    if (!string.IsNullOrEmpty(CustomerUserName) && !string.IsNullOrEmpty(CustomerPassword))
                    {
                        await SetIsTempAsync(system, false, token, tranName);
                    }
                    line = 20;
                    // For Scales sources, fromDatabase is set so the pardakht reload below reads
                    // it from the database.
                    if (source == ENSource.Scales)
                    {
                        fromDatabase = true;
                    }

                    SanadBusiness sanad = null;

                    // Two paths: a voucher is generated only for non-temp orders that affect it.
                    // Otherwise an edited order that is not one of the four conversion types loses
                    // its stored voucher and its linked pardakht, reception or installment. For
                    // example, an edited BuySell order with Status false takes the second path and
                    // its old voucher is removed.
                    if (SanadAffective && !GetIsTemp())
                    {
                        sanad = await GenerateSanadAsync(EnSystem.ClientServer, token, tranName);
                        sb.AppendLine($"GenerateSanad Finished {tempSw.ElapsedMilliseconds} ms");
                        tempSw.Restart();
                    }
                    else if (ChangeStatus == EntityChangeSt.Edited
                        && FactorType != Document.OrderConversion &&
                        FactorType != Document.AmaniOrderConversion &&
                        FactorType != Document.AshkhasOrderConversion &&
                        FactorType != Document.AshkhasReturnedBuyConversion)
                    {
                        // The existing voucher is found by this order's SanadNo and removed with
                        // the factor type and order Guid. It is removed only when it is found.
                        var tSanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                        if (tSanad != null)
                            ret.AddReturnedValue(await tSanad.RemoveAsync(system,
                                tryCount, tranName, token, Tuple.Create(FactorType, Guid)));

                        #region Remove Reception Or Pardakht

                        // A pardakht is removed only if its report still exists. _pardakht is
                        // cleared so the cached link is not reused.
                        if (FactorType == Document.BuySell || FactorType == Document.AmaniRequestBuy)
                        {
                            if (pardakht != null && pardakhtSum != 0)
                            {
                                if (await PardakhtBusiness.GetReportAsync(ContextGuid, PardakhtGuid.Value, token, tranName) != null)
                                    ret.AddReturnedValue(await pardakht.RemoveAsync(system,
                                        tryCount, token, tranName));
                                if (ret.HasError) return ret;
                                _pardakht = null;
                            }
                        }
                        else if (FactorType == Document.ReturnedBuy ||
                        FactorType == Document.AmaniReturnedBuyConversion)
                        {
                            if (reception != null && receptionSum != 0)
                            {
                                if (await ReceptionBusiness.GetReportAsync(ContextGuid, ReceptionGuid.Value, token, tranName) != null)
                                    ret.AddReturnedValue(await reception.RemoveAsync(system, false,
                                        tryCount, token, tranName));
                                if (ret.HasError) return ret;
                                _reception = null;
                            }
                        }

                        // Clearing installment stops the later steps from re-saving it or adding
                        // its cover lines to the voucher.
                        if (FactorType == Document.ReturnedBuy && installment != null)
                        {
                            ret.AddReturnedValue(await installment.RemoveAsync(system,
                                true, token, tranName));
                            if (ret.HasError) return ret;
                            installment = null;
                        }

                        if (ret.HasError)
                            return ret;

                        #endregion
                    }

                    #region Remove or Add Reception and Pardakht Linked to Sanad

                    // Runs only when the order affects the voucher. A zero or negative sum removes
                    // the payment document and unlinks it from the voucher; a positive sum
                    // re-saves it linked to the new voucher and records its Guid and amount.
                    if (system != EnSystem.Bindar && SanadAffective)
                    {
                        if (FactorType == Document.BuySell || FactorType == Document.AmaniRequestBuy)
                        {
                            if (pardakhtSum <= 0)
                            {
                                // PardakhtGuid may be null here; Guid.Empty is passed instead. The
                                // field, cached value and local variable are then all cleared so
                                // no later step sees the removed pardakht.
                                pardakht = await PardakhtBusiness.GetAsync(ContextGuid, PardakhtGuid ?? Guid.Empty, fromDatabase,
                                    token, tranName);
                                if (pardakht != null)
                                    ret.AddReturnedValue(await pardakht.RemoveAsync(system, tryCount, token, tranName));
                                RemoveFromLinkedSanad(PardakhtGuid ?? Guid.Empty, Document.Pardakht, token);
                                PardakhtGuid = null;
                                _pardakht = null;
                                pardakht = null;
                            }
                            else
                            {
                                // استفاده از دریافت و پرداخت انجام می شود و یک سند مستقل ندارد این سند در سند صدور تجمیع می شود
                                pardakht.RemoveFromLinkedSanad(Guid, FactorType);
                                // The pardakht is unlinked from this order and marked
                                // UpdatedWithoutLink before its date is set one second after the
                                // order date. For an order at 10:00:00 it is dated 10:00:01.
                                // SetId2(0) is called before it is saved with the new voucher.
                                pardakht.ServerStatus = ServerStatusForClient.UpdatedWithoutLink;
                                if (string.IsNullOrEmpty(pardakht.Description))
                                {
                                    pardakht.Description = await SetKhazanehDescriptionAsync(system, token, tranName);
                                }
                                pardakht.IsTemp = GetIsTemp();
                                pardakht.Date = GetDate().AddSeconds(1);
                                pardakht.SetId2(0, token);
                                ret.AddReturnedValue(await pardakht.SaveAsync(system, token, awaitOnSemaphore, tryCount,
                                    sendToServer, false, Priority.Low, messageSender, sanad, tranName));
                                line = 25;
                                // When the save fails, the pardakht is removed, but the method
                                // returns only if ret has an error at that point.
                                if (ret.HasError)
                                {
                                    await pardakht.RemoveAsync(system, tryCount, token, tranName);
                                    if (ret.HasError) return ret;
                                }
                                line = 30;
                                PardakhtGuid = pardakht.Guid;
                                // The re-saved pardakht's Guid becomes the order's PardakhtGuid
                                // and is added to the voucher's linked documents with pardakhtSum
                                // as its amount.
                                await AddToLinkedSanadsAsync(PardakhtGuid.Value, Document.Pardakht, pardakhtSum);
                            }
                        }
                        else if (FactorType == Document.ReturnedBuy ||
                            FactorType == Document.AmaniReturnedBuyConversion)
                        {
                            // Mirrors the pardakht branch for returned-buy orders. A non-positive
                            // receptionSum removes the stored reception and clears all three
                            // references to it.
                            if ((system != EnSystem.Bindar && receptionSum <= 0))
                            {
                                var tReception = await ReceptionBusiness.GetFromDbAsync(ContextGuid, ReceptionGuid ?? Guid.Empty, system,
                                    this, token, tranName);
                                if (tReception != null)
                                    ret.AddReturnedValue(await tReception.RemoveAsync(system, false, tryCount, token, tranName));
                                RemoveFromLinkedSanad(ReceptionGuid ?? Guid.Empty, Document.Reception, token);
                                ReceptionGuid = null;
                                _reception = null;
                                reception = null;
                                sb.AppendLine($"RemoveReception Finished {tempSw.ElapsedMilliseconds} ms");
                                tempSw.Restart();
                            }
                            else
                            {
                                // استفاده از دریافت و پرداخت انجام می شود و یک سند مستقل ندارد این سند در سند صدور تجمیع می شود
                                reception.RemoveFromLinkedSanad(Guid, FactorType);
                                line = 35;
                                // Like the pardakht path, the reception is unlinked, marked
                                // UpdatedWithoutLink and dated one second after the order. It is
                                // then saved against the new voucher with the customer
                                // credentials, timeout and await4sent passed through.
                                reception.ServerStatus = ServerStatusForClient.UpdatedWithoutLink;
                                if (string.IsNullOrEmpty(reception.Description))
                                {
                                    reception.Description = await SetKhazanehDescriptionAsync(system, token, tranName);
                                }
                                reception.IsTemp = GetIsTemp();
                                reception.Date = GetDate().AddSeconds(1);
                                reception.SetId2(0, token);
                                ret.AddReturnedValue(
                                    await reception.SaveAsync(
                                        system, sendToServer, Priority.Low, true, CustomerUserName, CustomerPassword,
                                        timeout, await4sent, tryCount, tranName, token, sanad));
                                sb.AppendLine($"ReceptionSave Finished {tempSw.ElapsedMilliseconds} ms");
                                tempSw.Restart();
                                if (ret.HasError)
                                {
                                    line = 40;

                                    ret.AddReturnedValue(await reception.RemoveAsync(system, false,
                                       tryCount, token, tranName));
                                    if (ret.HasError)
                                        return ret;
                                }

                                ReceptionGuid = reception.Guid;
                                await AddToLinkedSanadsAsync(ReceptionGuid.Value, Document.Reception, receptionSum);
                            }
                        }

                        // The installment is saved with updateSum false and its sum is then
                        // updated by a separate call. The server send runs in the background and
                        // is not awaited, so its result never reaches ret.
                        if (FactorType == Document.ReturnedBuy && installment != null)
                        {
                            installment.ServerStatus = ServerStatusForClient.UpdatedWithoutLink;
                            var sanadRecord = new AghsatMSanadRecord { DateM = GetDate().AddSeconds(1) };
                            ret.AddReturnedValue(await installment.SaveAsync(system, token, tranName, updateSum: false, awaitOnSemaphore: awaitOnSemaphore));
                            ret.AddReturnedValue(await installment.UpdateSumAsync(token, tranName));
                            if (sendToServer && !ret.HasError) _ = Task.Run(() => installment.Send2ServerAsync(token, system, Priority.Urgent));
                            if (ret.HasError)
                            {
                                ret.AddReturnedValue(await installment.RemoveAsync(system,
                                    true, token, tranName));
                                if (ret.HasError) return ret;
                            }

                            AghsatGuid = installment.Guid;
                        }
                        // Voucher validation runs with the tuple parameters, for non-conversion
                        // orders that are not temp.
                        if (system != EnSystem.Bindar && FactorType != Document.OrderConversion &&
                            FactorType != Document.AmaniOrderConversion && !GetIsTemp())
                        {
                            await sanad.CheckValidationAsync(system, true, tranName, false, token,
                            GetTupleParams(system));
                            sb.AppendLine($"SanadCheckValidation Finished {tempSw.ElapsedMilliseconds} ms");
                            tempSw.Restart();
                        }
                    }

                    #endregion

                    #region Update UnitProducts

                    line = 48;
                    // Stock is updated only for non-temp, non-Bindar, non-conversion orders that
                    // affect stock. This check uses the isTemp argument, not the value set by
                    // SetIsTempAsync.
                    if (!isTemp && system != EnSystem.Bindar && FactorType != Document.OrderConversion &&
                        FactorType != Document.AmaniOrderConversion && KardexAffective)
                    {
                        // تغییرات کالا های در گردش برای ارسال پیامک
                        if (FactorType == Document.ReturnedBuy)
                        {
                            var tmp = await GetLstProductsAnbarChangesAsync(system, token, tranName, false);
                            changeListForSms = tmp;
                        }

                        ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, false, this,
                            tryCount, token, tranName));

                        sb.AppendLine($"UpdateProductAmount Finished {tempSw.ElapsedMilliseconds} ms");
                        tempSw.Restart();
                    }

                    #endregion

                    #region Remove EmptyTolid

                    line = 450;
                    var set = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, "");
                    // A loaded tolid whose HazineSum, mavad sum and export sum are all zero or
                    // less is removed. Otherwise it takes the order's SanadNo and is dated one
                    // second before the order, so 10:00:00 gives 09:59:59. Its errors are added to
                    // ret and checked after this block.
                    if (_tolid != null && system != EnSystem.Bindar)
                    {
                        var sumMavad = await _tolid.GetMavadSumAsync(system, token, tranName);
                        var sumExpense = await _tolid.GetExportSumAsync(system, token, tranName);

                        if (_tolid.HazineSum <= 0 && sumMavad <= 0 && sumExpense <= 0)
                        {
                            var res = await _tolid.RemoveAsync(system, tryCount, token, tranName);
                            if (res.HasError)
                                ret.AddError(system, res.GetErrorMessage(), nameof(TolidBusiness), nameof(SaveAsync));
                            _tolid = null;
                        }
                        else
                        {
                            _tolid.SanadNo = SanadNo;
                            _tolid.DateM = GetDate().AddSeconds(-1);
                            var res = await _tolid.SaveAsync(system, token, true, 10, tranName, sanad: sanad);
                            if (res.HasError)
                                ret.AddError(system,
                                    res.GetErrorMessage(), nameof(TolidBusiness), nameof(SaveAsync));
                        }
                    }
                    else if (source == ENSource.Scales && system != EnSystem.Bindar && set.Sells.AddTolidAfterNegativeOrder)
                    {
                        _tolid = await TolidBusiness.GetAsync(ContextGuid, Guid, token, tranName);
                        if (_tolid != null)
                        {
                            var res = await _tolid.RemoveAsync(system, tryCount, token, tranName);
                            if (res.HasError)
                                ret.AddError(system,
                                    res.GetErrorMessage(), nameof(TolidBusiness), nameof(SaveAsync));
                        }
                    }

                    if (ret.HasError)
                        return ret;

                    #endregion

                    #region Set Factor No

                    //Khazaneh Does Not Have DailyFactorNo
                    if (system != EnSystem.Bindar && FactorType == Document.ReturnedBuy && ChangeStatus == EntityChangeSt.New)
                    {
                        await SetDailyFactorNoAsync(token, tranName);
                        sb.AppendLine($"SetDailyFactorNo Finished {tempSw.ElapsedMilliseconds} ms");
                        tempSw.Restart();
                    }

                    #endregion

                    //  لازم است در این قسمت مقادیر سندیت و کاردکس اضافه شود. تا گزارش در بک اند قابل رویت باشد مبنی بر اثر سند و یا فاکتور

                    await SanadStatusReportBusiness.ApplySanadStatusIdAsync(ContextGuid, this, system, token, tranName);

                    #region Save Order

                    // The order is persisted through the cache repository cast to its
                    // entity-repository interface. A failure returns before the open invoice, the
                    // voucher or the kardex are touched.
                    ret.AddReturnedValue(await ((IEntityRepository<OrderBusiness, OrderReportBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.IOrder)
                        .SaveAsync(this, tryCount, token, tranName));

                    if (ret.HasError)
                        return ret;

                    // The open invoice is saved with this order's Guid.
                    if (OpenInvoice != null)
                    {
                        ret.AddReturnedValue(await OpenInvoice.SaveAsync(system, Guid, token: token, tranName: tranName));
                    }

                    sb.AppendLine($"OrderSave Finished {tempSw.ElapsedMilliseconds} ms");
                    tempSw.Restart();

                    #endregion
                    

                    #region Remove Order If Has Error

                    line = 451;
                    // Reaching this check with an error means the open-invoice save failed after
                    // the order was stored. The order is then removed together with its
                    // installment, pardakht and reception.
                    if (ret.HasError)
                    {

                        line = 53;
                        await RemoveAsync(system, new OrderRemoveFilter(false)
                        {
                            IsDeleteAghsat = true,
                            IsDeletePardakht = true,
                            IsDeleteReception = true
                        }, tryCount, tranName, token);
                        line = 54;
                        return ret;
                    }

                    #endregion

                    #region Generate And Save Sanads

                    line = 61;
                    // Missing voucher on a non-temp, voucher-affecting order is only logged here.
                    // The non-conversion branch below throws for the same case.
                    if (sanad == null && SanadAffective && !GetIsTemp())
                        Log.Error("Sanad Is Null !!!!");

                    line = 62;
                    sb.AppendLine($"Before GetIsTemp {tempSw.ElapsedMilliseconds} ms");
                    tempSw.Restart();
                    if (!GetIsTemp() && SanadAffective)
                    {
                        // Conversion orders have no voucher of their own. Their cover articles are
                        // removed and saved again, but only when the cover repository exists and
                        // the source is not API.
                        if (FactorType == Document.OrderConversion ||
                            FactorType == Document.AmaniOrderConversion)
                        {
                            if (ClsCache.GetCache(ContextGuid)?.CacheRepository?.ViewSanadDetailCover != null && ClsCache.GetCache(ContextGuid).Source != ENSource.API)
                            {
                                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository
                                    .ViewSanadDetailCover.RemoveArticlesAsync(Guid, FactorType, token, tranName));
                                if (ret.HasError)
                                    return ret;
                                var lstSanadCover = await GetSanadCoverListAsync(system, token, tranName);
                                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository
                                    .ViewSanadDetailCover.SaveArticlesAsync(lstSanadCover, token, tranName));
                                if (ret.HasError)
                                    return ret;
                            }
                        }
                        else
                        {
                            line = 630;
                            // The exception is caught by the catch block, which records it in ret
                            // together with the breadcrumb value.
                            if (sanad == null)
                            {
                                throw new NullReferenceException("sanad is null!!");
                            }

                            line = 633;

                            if (ret.HasError)
                                return ret;

                            // Scales orders without a voucher number get the next voucher id. It
                            // is written to the order and to any tolid so all of them share the
                            // number.
                            if (SanadNo <= 0 && source == ENSource.Scales)
                            {
                                var tId = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
                                SanadNo = tId;

                                ret.AddReturnedValue(await ((IEntityRepository<OrderBusiness, OrderReportBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.IOrder)
                                    .SetSanadNoAsync(Guid, SanadNo, token, tranName));

                                #region OldTolids
                                if (Tolid != null)
                                {
                                    ret.AddReturnedValue(await ((IEntityRepository<TolidBusiness, TolidReportBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.Tolid)
                                        .SetSanadNoAsync(Tolid.Guid, SanadNo, token, tranName));
                                }
                                #endregion

                            }

                            sanad.SanadNo = SanadNo;

                            sb.AppendLine($"Get sanad Cover {tempSw.ElapsedMilliseconds} ms");

                            // The voucher's lines are gathered from the order and then from any
                            // reception, pardakht and installment still loaded. Each list is
                            // appended only when it is non-null and non-empty, so everything is
                            // saved as one voucher.
                            var lstSanadCover = await GetSanadCoverListAsync(system, token, tranName);

                            sb.AppendLine($"Get sanad Cover {tempSw.ElapsedMilliseconds} ms");

                            sb.AppendLine($"before check reception {tempSw.ElapsedMilliseconds} ms");

                            if (reception != null)
                            {
                                var receptionCoverList =
                                    await reception.GetSanadCoverListAsync(system, tranName);
                                if (receptionCoverList != null &&
                                    receptionCoverList.Any())
                                    lstSanadCover.AddRange(receptionCoverList);
                            }
                            sb.AppendLine($"after check reception {tempSw.ElapsedMilliseconds} ms");

                            sb.AppendLine($"before check pardakht {tempSw.ElapsedMilliseconds} ms");

                            if(pardakht != null)
                            {
                                var pardakhtCoverList =
                                    await pardakht.GetSanadCoverListAsync(system, token, tranName);
                                if (pardakhtCoverList != null &&
                                    pardakhtCoverList.Any())
                                    lstSanadCover.AddRange(pardakhtCoverList);
                            }

                            sb.AppendLine($"after check pardakht {tempSw.ElapsedMilliseconds} ms");

                            if (installment != null)
                            {
                                // The installment's cover lines use a date one second after the
                                // order, matching the date given to re-saved reception and
                                // pardakht records.
                                var installmentCoverList = await installment.GetSanadCoverListAsync(system,
                                     new AghsatMSanadRecord { DateM = GetDate().AddSeconds(1) }, token, tranName);
                                if (installmentCoverList != null &&
                                    installmentCoverList.Any())
                                    lstSanadCover.AddRange(installmentCoverList);
                            }


                            sb.AppendLine($"before save sanad {tempSw.ElapsedMilliseconds} ms");

                            // The voucher is saved as an automatic one, with the invoice and its linked documents.
                            var res = await sanad.SaveAsync(system, token, true, tranName,
                                lst: lstSanadCover, autoSanadItemsForSave: GetTupleParams(system));

                            ret.AddReturnedValue(res);

                            sb.AppendLine($"after save sanad {tempSw.ElapsedMilliseconds} ms");

                        }


                    }

                    sb.AppendLine($"After GetIsTemp {tempSw.ElapsedMilliseconds} ms");
                    tempSw.Restart();

                    #endregion

                    #region Close Transaction
                    //وقتی که ترازو فاکتور جدید باز می کند نباید آن را در کارتابل کاربر وب قرار داد
                    line = 634;
                    // For Scales sources on non-temp orders outside Bindar and ClientServer,
                    // TransactionDestiny is called on tranName with the current error flag and
                    // false as its last argument. It is called before KardexBusiness.FillAsync
                    // runs.
                    if (!ret.HasError && !_isTemp
                        && system != EnSystem.Bindar && system != EnSystem.ClientServer
                        && source == ENSource.Scales)
                    {
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, false));
                        sb.AppendLine($"Transaction Closed {tempSw.ElapsedMilliseconds} ms");
                        tempSw.Restart();
                        ret.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system, Guid, FactorType, GetDate(), 10, tranName, token));
                        sb.AppendLine($"Kardex Fill {tempSw.ElapsedMilliseconds} ms");
                        tempSw.Restart();
                        if (ret.HasError)
                            return ret;
                    }
                    #endregion
                    #region Update UserName Moaser

                    // UpdateDateMoaserAsync runs even when ret already holds errors, as long as
                    // the system is not Bindar.
                    if (system != EnSystem.Bindar)
                        ret.AddReturnedValue(await UpdateDateMoaserAsync(ContextGuid, Guid, token: token, tranName: tranName));

                    #endregion
                    
                    #region Update Logic Sells For Client Servers

                    // For Emergency saves without errors, each product's first non-empty VGuid is
                    // recorded as the cashier's last unit for this factor type. TryGetValue leaves
                    // vguid empty for unseen products, so lines P→U1 then P→U2 give P→U1.
                    // Temporary saves of the order are removed afterwards.
                    if (system == EnSystem.Emergency && !ret.HasError)
                    {
                        var lst = ListKala.Where(q => q.VGuid != null && q.VGuid != Guid.Empty);
                        if (lst != null && lst.Any())
                        {
                            var dic = new Dictionary<Guid, Guid>();

                            foreach (var item in lst)
                            {
                                dic.TryGetValue(item.ProductGuid, out Guid vguid);
                                if (vguid == Guid.Empty)
                                    dic.Add(item.ProductGuid, item.VGuid.Value);
                            }
                            ret.AddReturnedValue(await LocalSettingBusiness.SetLastUnitGuidAsync(ContextGuid, CashierBusiness.GetCurrentCashierGuid(ContextGuid), FactorType, dic, token: token));
                        }

                        await EntityCache.Business.Global.SaveTempBusiness.RemoveRangeAsync(ContextGuid, Guid, FactorType);
                    }
                    #endregion
                }

                #endregion
            }
            catch (Exception e)
            {
                // The log includes the breadcrumb, the system, whether the order repository is
                // missing and the order as JSON. The exception is then added to ret, so the method
                // returns an error instead of throwing.
                Log.Error(e, $"Line:{line}\r\n" +
                    $"#System_{system}\r\n" +
                    $"ClsCache.GetCache(ContextGuid).CacheRepository.IOrder is null:{ClsCache.GetCache(ContextGuid)?.CacheRepository?.IOrder == null}\r\n" +
                    $"orderJson:{ToString(true)}");
                ret.AddReturnedValue(e, "");
            }
            finally
            {
                #region Close Db Transactions

                // The finally block runs on every early return inside the try as well, so
                // self-opened transactions are always closed with ret.HasError as their outcome.
                if (autoCommit && transactionHasBeenCreated)
                {
                    // Both calls close the transactions begun at the start under tranName with the
                    // same error flag. Both are skipped when the caller supplied tranName or the
                    // transactions were never begun.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }

                #endregion

                // The following steps run only on success. The order's cached item is cleared,
                // using tranName only when the caller owns the transaction.
                if (!ret.HasError)
                {
                    #region Send Logs To Server And Clear Cache

                    ((IEntityRepository<OrderBusiness, OrderReportBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.IOrder)
                        .ClearCachedItemAsync(Guid, token, autoCommit ? "" : tranName);

                    // The cashier log gets the current order, the action found earlier and, for
                    // edits, a copy mapped from _oldOrder so old and new values are both present.
                    if (system != EnSystem.Bindar)
                    {
                        OrderBusiness entity = null;

                        if (_oldOrder != null)
                            entity = await OrderMapper.Instance.MapAsync(ContextGuid, _oldOrder, new OrderBusiness(ContextGuid));

                        CashiersLogBusiness.Logger(ContextGuid, system, sendToServer, this.GetLogType(), action, this, entity, "", null, token);

                    }

                    ClsCache.GetCache(ContextGuid)?.WebService?.Order?.ForceToSendDataToServer();

                    // With await4sent the server send is awaited and its result added to ret.
                    // Otherwise it runs in the background with an empty transaction name and its
                    // result is discarded.
                    if (sendToServer && !isTemp && system != EnSystem.Bindar)
                    {
                        if (await4sent)
                            ret.AddReturnedValue(await Sed2ServerAsync(sendToServer, isTemp, await4sent, CustomerUserName, CustomerPassword, timeout, autoCommit ? "" : tranName, token));
                        else
                            Task.Run(() => Sed2ServerAsync(sendToServer, isTemp, await4sent, CustomerUserName, CustomerPassword, timeout, "", token));
                    }

                    // After a successful save the order counts as Edited, so calling SaveAsync
                    // again takes the edit paths.
                    ChangeStatus = EntityChangeSt.Edited;


                    // The message is sent in the background with the original change status and
                    // the product changes captured for returned-buy orders.
                    if (messageSender != null && system != EnSystem.Bindar)
                    {
                        Task.Run(() => SendMessageAsync(system,_originalChangeSt, messageSender, changeListForSms, token));
                    }

                    if (system != EnSystem.Bindar)
                    {
                        // _oldOrder is re-read from the database, so the next save chooses Edit
                        // and applies the already-registered check against this stored copy.
                        var old = await ClsCache.GetCache(ContextGuid).CacheRepository.IOrder.GetFromDbAsync(Guid, FactorType, token, autoCommit ? "" : tranName);
                        _oldOrder = old;
                    }

                    if (system != EnSystem.Bindar)
                    {
                        ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.Order.RaiseOrderSaved(this, EventArgs.Empty);
                    }

                    // Scales sources with buffering on also push related entities in the
                    // background.
                    if (ClsCache.GetCache(ContextGuid).BufferEnable &&
                        source == ENSource.Scales &&
                        system != EnSystem.Bindar)
                        Task.Run(() => SendEntitiesToServerAsync(token));

                    #endregion
                }


                // When a Scales save fails, duplicate voucher numbers are cleaned in the
                // background, including any number taken by NextIdAsync during this save.
                if (ret.HasError && source == ENSource.Scales)
                    Task.Run(() => SanadBusiness.RemoveDuplicateSanadNoAsync(ContextGuid, token));

                if (sw.ElapsedMilliseconds > 1000)
                    Log.Error(string.Empty);
            }

            // ret carries every error, information and cancellation result gathered above; callers
            // inspect HasError rather than catching exceptions.
            return ret;
        }

        #endregion
    }
}
