/*
 * Receives account-tree packets for a cache context and saves them as Kol, Moein and Tafsil
 * accounts in that order, followed by bank and cash records built from the Tafsil items. The
 * constructor attaches two handlers to the context's WebHesabTree events, and Dispose detaches
 * them, so an instance reacts to packets only between those two calls. The read-response handler
 * splits the packet with HesabTreesSeparation and opens a named transaction. It passes that name
 * to the Kol, bank and cash saves, and hands the transaction to ClsCache.TransactionDestiny if any
 * step reports an error. The static SaveRangeAsync follows the same order for callers outside the
 * event path, reporting progress to an optional TransferSqquestAggregator and recording finished
 * stages in TransferSettings so a repeated call skips them.
 */
namespace EntityCache.WebService.Repository
{
    using EntityCache.Business.Accounting;
    using EntityCache.Business.Operations;
    using EntityCache.WebService.Repository;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using PacketParser.Entities;
    using PacketParser.EventArgs;
    using PacketParser.Settings.Accounting;
    using PacketParser.BusinessLayer;
    using Serilog;

    public class HesabTreeWebServiceRepository : IDisposable
    {
        #region Instace

        /// <summary>
        /// The context whose WebHesabTree events are subscribed. Dispose uses it again to
        /// unsubscribe, so it must stay the same object for the instance's lifetime.
        /// </summary>
        ClsCache Cache;
        /// <summary>
        /// If cache is null, the subscription throws inside the try and is only logged, so
        /// construction still succeeds and Cache stays null.
        /// </summary>
        public HesabTreeWebServiceRepository(ClsCache cache)
        {
            try
            {

                this.Cache = cache;
                // Both handlers are attached here and detached in Dispose. An instance that is
                // never disposed keeps receiving events and stays referenced by the context.
                Cache.Context.WebHesabTree.OnReadResponse += HesabTreeInstance_OnReadResponse;
                Cache.Context.WebHesabTree.OnSync += HesabTreeInstance_OnSync;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Every sync event is treated as unexpected: an exception is raised and caught at once so
        /// it goes to the error log. The finally block always writes a trace line, even when e is
        /// null.
        /// </summary>
        private async Task HesabTreeInstance_OnSync(object sender, ConnectionEventArgs<PacketParser.Entities.WebHesabTree> e)
        {
            using (JaegerMonitor jaegerM = new JaegerMonitor())
            {
                System.Diagnostics.Stopwatch WatchSW = System.Diagnostics.Stopwatch.StartNew();
                // Stays 0 because nothing after the throw updates it, so the logged function line
                // is always 0.
                int funcline = 0;

                ReturnedSaveFuncInfo returnedSaveFunc = new ReturnedSaveFuncInfo();

                #region times


                // None of t1 to t4 are assigned after initialization, so the trace line reports
                // them as 0 and only the elapsed time and count carry information.
                long t1 = 0;
                long t2 = 0;

                long t3 = 0;
                long t4 = 0;

                #endregion

                try
                {
                    throw new Exception("سرور نباید این نوع داده را ارسال کند.");
                }
                catch (System.Exception ex)
                {

                    PacketParser.Entities.WebErrorLog.Instance.Error(ex, string.Format("Function Line is : {0}", funcline));

                }
                finally
                {
                    // The count falls back to 0 when e or its ConnectionData is null, so the trace
                    // line itself cannot fail on a missing payload.
                    PacketParser.Entities.WebErrorLog.Instance.Trace(string.Format("**********HesabTreeSyncSaveTime:{0}//t1:{1}//t2:{2}//t3:{3}//t4:{4}//Count:{5}**********", WatchSW.ElapsedMilliseconds, t1, t2, t3, t4, e?.ConnectionData?.Count ?? 0));
                }
            }
        }
        /// <summary>
        /// Saves a mixed set of tree items in stage order Kol, then Moein, then Tafsil with bank
        /// and cash records. It stops at the first Kol, Moein or Tafsil stage whose save reports an
        /// error. Each flag already set in setting skips its stage and only signals the matching
        /// waiter with true. For example, with Kol=true and Moein=false, the Kol stage resolves its
        /// task immediately and work starts with the Moein list.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system, short autoFixValidationErrorsCount, IEnumerable<PacketParser.Entities.WebHesabTree> items, CancellationToken token, bool updateAccount, bool send2server, TransferSettings setting, TransferSqquestAggregator transferwaiter = null, short maxParalelTasks = 1)
        {
            // Progress marker written into the error log by the catch block. For example,
            // "Line:52" means the failure happened in the Moein stage.
            int line = 0;
            ReturnedSaveFuncInfo returnedSaveFunc = new ReturnedSaveFuncInfo();
            try
            {
                line = 4;
                // Splits the flat item sequence into separate Kol, Moein and Tafsil lists for the
                // given context. The null-conditional checks below allow lst or its lists to be
                // null.
                var lst = await HesabTreesSeparation.GetFactoryAsync(contextGuid, items);

                // بلاک ذخیره سازی حساب های کل
                line = 51;
                // Before saving Kol, the method waits for the aggregator's HesabGroup task to
                // complete, so Kol accounts are written only after that group stage has finished.
                if (setting.Kol)
                {
                    transferwaiter?.Kol?.TaskStatus?.TrySetResult(true);
                }
                else
                {
                    if (transferwaiter != null)
                    {
                        transferwaiter.AddAccountInformation("در حال انتظار حساب های کل برای گروه حساب ها");
                        await transferwaiter?.HesabGroup?.TaskStatus?.Task;
                    }
                    // An empty or missing Kol list still resolves the Kol task with true, so
                    // anything awaiting it is not left waiting.
                    if (lst?.ListKol != null && lst.ListKol.Any())
                    {
                        transferwaiter?.AddAccountInformation("شروع عملیات ذخیره سازی حساب های کل");
                        // Positional arguments must match KolBusiness.SaveRangeAsync's parameter
                        // order. The aggregator's PercentageAction receives progress when it is
                        // supplied.
                        ReturnedSaveFuncInfo listResult = await KolBusiness.SaveRangeAsync(system, lst.ListKol, send2server, PacketParser.Entities.Priority.Low, updateAccount, autoFixValidationErrorsCount, true, token, false, 10, "", transferwaiter?.Kol?.PercentageAction);
                        // Signals waiters with the stage outcome: true on success and false on
                        // error. This happens before the error return below, so dependents are
                        // released in both cases.
                        transferwaiter?.Kol?.TaskStatus?.TrySetResult(!listResult.HasError);

                        returnedSaveFunc.AddReturnedValue(listResult, ReturnedState.Result);
                        if (listResult.HasError)
                        {
                            transferwaiter?.AddAccountError("خطا در ذخیره سازی حساب ها کل " + listResult.GetErrorMessage());
                            // The stage flag is not set on this path, so a later call with the
                            // same setting retries the Kol stage.
                            return returnedSaveFunc;
                        }
                        else
                        {
                            transferwaiter?.AddAccountSuccess($"پایان عملیات ذخیره سازی حساب های کل با ثبت {lst.ListKol.Count} حساب کل");
                        }
                    }
                    else
                    {
                        transferwaiter?.Kol?.TaskStatus?.TrySetResult(true);
                    }
                    // Reached only after a successful save or when there were no Kol items, which
                    // marks the stage done for later calls.
                    setting.Kol = true;
                }

                // بلاک ذخیره سازی حساب های معین
                if (setting.Moein)
                {
                    transferwaiter?.Moein?.TaskStatus?.TrySetResult(true);
                }
                else
                {
                    line = 52;
                    if (lst?.ListMoein != null && lst.ListMoein.Any())
                    {

                        transferwaiter?.AddAccountInformation("شروع عملیات ذخیره سازی حساب های معین");
                        foreach (var item in lst.ListMoein)
                        {
                            // A Moein item with no parent Kol is given a default parent first. It
                            // takes the Kol found under the ClsKol8 default coding, and only if
                            // none exists is a default Kol created.
                            if (item.KolGuid == Guid.Empty)
                            {
                                var kolItem = item;
                                item.KolGuid = (await KolBusiness.GetAsync(contextGuid, PacketParser.DefaultsCoding.ParentDefaults.KolCoding.ClsKol8, token))?.Guid ?? Guid.Empty;
                                if (item.KolGuid == Guid.Empty)
                                {
                                    var aa = await KolBusiness.SaveAsnadDaryaftaniDefaultsync(contextGuid, system);
                                    item.KolGuid = aa.value.Guid;
                                    returnedSaveFunc.AddReturnedValue(aa, ReturnedState.Result);
                                    // If creating the default Kol failed, this throws into the
                                    // catch block and abandons the rest of the method, including
                                    // the Moein save.
                                    returnedSaveFunc.throwExceptionIfError();
                                }
                            }
                        }
                        // The item list was modified in place above, so every Moein item passed
                        // here has a KolGuid unless the default lookup and creation threw.
                        ReturnedSaveFuncInfo listResult = await MoeinBusiness.SaveRangeAsync(system, lst.ListMoein, updateAccount, autoFixValidationErrorsCount, send2server, PacketParser.Entities.Priority.Low, 10, "", token, transferwaiter?.Moein?.PercentageAction);
                        transferwaiter?.Moein?.TaskStatus?.TrySetResult(!listResult.HasError);
                        // Unlike the Kol stage, the flag follows the save outcome directly, so an
                        // error leaves Moein to be retried on the next call.
                        setting.Moein = !listResult.HasError;
                        returnedSaveFunc.AddReturnedValue(listResult, ReturnedState.Result);
                        if (listResult.HasError)
                        {
                            transferwaiter?.AddAccountError("خطا در ذخیره سازی حساب های معین " + listResult.GetErrorMessage());
                            return returnedSaveFunc;
                        }
                        else
                        {
                            transferwaiter?.AddAccountSuccess($"پایان عملیات ذخیره سازی حساب های معین با ثبت {lst.ListMoein.Count} حساب معین");
                        }
                    }
                }

                line = 53;
                // بلاک ذخیره سازی تفصیلی
                if (setting.Tafsil)
                {
                    transferwaiter?.Tafsil?.TaskStatus?.TrySetResult(true);
                }
                else if (lst?.ListTafsil != null && lst.ListTafsil.Any())
                {
                    // The Tafsil save waits for the aggregator's TafsilGroup task to finish, so
                    // Tafsil accounts are stored only after the Tafsil groups are saved.
                    if (transferwaiter != null)
                    {
                        transferwaiter.AddAccountInformation("درحال انتظار حساب های تفصیلی برای گروه حساب های تفصیلی");
                        await transferwaiter?.TafsilGroup?.TaskStatus?.Task;
                    }

                    transferwaiter?.AddAccountInformation("شروع عملیات ذخیره سازی حساب های تفصیلی");
                    {
                        PacketParser.BusinessLayer.ReturnedSaveFuncInfo _return = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                        // Uses 1 as the last numeric argument, where the read-response handler
                        // passes 20.
                        _return = await TafsilBusiness.SaveRangeAsync(contextGuid, system, true, lst.ListTafsil, updateAccount, autoFixValidationErrorsCount, token, 1, transferwaiter?.Tafsil?.PercentageAction);
                        {
                            transferwaiter?.Tafsil?.TaskStatus?.TrySetResult(!_return.HasError);
                            returnedSaveFunc.AddReturnedValue(_return, ReturnedState.Result);
                            if (_return.HasError)
                            {
                                transferwaiter?.AddAccountError("خطا در ذخیره سازی حساب های تفصیلی " + _return.GetErrorMessage());
                                return returnedSaveFunc;
                            }
                            else
                            {
                                transferwaiter?.AddAccountSuccess($"پایان عملیات ذخیره سازی حساب های تفصیلی با ثبت {lst.ListTafsil.Count} حساب تفصیلی");
                            }
                        }
                    }

                    {
                        // ثبت موجودی های بانکی
                        var listresultbanktafsil = await BankBusiness.SaveFromTafsil(contextGuid, system, token, lst.ListTafsil, true, updateAccount, 10);
                        // Bank and cash records are built from the same Tafsil list after it is
                        // saved. Their errors are added to the result but do not stop the method.
                        returnedSaveFunc.AddReturnedValue(listresultbanktafsil, ReturnedState.Result);
                        listresultbanktafsil = null;
                    }
                    {
                        // ثبت موجودی های صندوق
                        var listresultcashtafsil = await SandoghBusiness.SaveFromTafsil(contextGuid, system, token, lst.ListTafsil, true, updateAccount, send2server, 10);
                        returnedSaveFunc.AddReturnedValue(listresultcashtafsil, ReturnedState.Result);
                        listresultcashtafsil = null;
                    }

                    // Set once the Tafsil, bank and cash saves have all run, regardless of whether
                    // the bank and cash results carried errors.
                    setting.Tafsil = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the one raised by throwExceptionIfError, ends up here.
                // It is logged with the last progress marker and folded into the returned result
                // instead of propagating.
                WebErrorLog.ErrorLogInstance.Error(ex, $"Line:{line}");
                returnedSaveFunc.AddReturnedValue(ex);
            }
            finally
            {
                returnedSaveFunc?.AddReturnedValue(returnedSaveFunc, ReturnedState.Result);
            }

            return returnedSaveFunc;


        }
        /// <summary>
        /// Handles a received packet for this context by saving its three account lists and the
        /// derived bank and cash records. The Kol, bank and cash saves carry the transaction name,
        /// and on error the transaction is passed to TransactionDestiny.
        /// </summary>
        private async Task HesabTreeInstance_OnReadResponse(object sender, ConnectionEventArgs<PacketParser.Entities.WebHesabTree> e)
        {
            using (JaegerMonitor jaegerM = new JaegerMonitor())
            {
                int line = 0;
                // A fresh name per packet, so concurrent packets do not share a transaction.
                string tranName = Guid.NewGuid().ToString();
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // A context whose source is Mobile rejects these packets. The exception
                    // reaches the catch block, and ret then triggers the transaction handling in
                    // finally.
                    if (this.Cache.Source == ENSource.Mobile)
                    {
                        throw new Exception("سرور نباید این نوع داده را ارسال کند.");
                    }

                    // The transaction is opened on the cache looked up by the connection's context
                    // GUID, which may differ from this.Cache.
                    ret.AddReturnedValue(await ClsCache.GetCache(e.Connection.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    line = 1;
                    EntityCache.Business.LogBusiness.CreateLog(this.Cache.ContextGuid, $"HesabTreeInstance_OnReadResponse with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.HesabTree);
                    line = 2;


                    // The null case returns before the empty case so the two warnings can be told
                    // apart. Both returns happen after the transaction was opened.
                    if (e.ConnectionData == null)
                    {
                        line = 3;
                        PacketParser.Entities.WebErrorLog.Instance.Warning("Hesabtree received but data is null!");
                        line = 4;
                        return;
                    }
                    line = 5;
                    // The null-conditional form makes a null e or payload count as empty as well.
                    if (e?.ConnectionData?.Any() != true)
                    {
                        line = 6;
                        PacketParser.Entities.WebErrorLog.Instance.Warning("Hesabtree received but data is empty!");
                        return;
                    }


                    line = 10;
                    PacketParser.Entities.WebErrorLog.Instance.Debug("Hesabtree received ....");

                    line = 11;
                    // The payload is copied to a list once before splitting, so it is enumerated a
                    // single time here.
                    var lists = e.ConnectionData.ToList();
                    line = 12;
                    var lst = await HesabTreesSeparation.GetFactoryAsync(this.Cache.Context.Guid, lists);
                    line = 14;

                    // Account updates run for any source except Mobile, judged by the cache found
                    // from the connection's context GUID.
                    var updateAccount = !(ClsCache.GetCache(e.Connection.ContextGuid).Source == ENSource.Mobile);
                    // Sending to the server depends on this.Cache's source instead.
                    bool send2server = this.Cache.Source == ENSource.Mobile;
                    // بلاک ذخیره سازی حساب های کل
                    {
                        // Results are accumulated in ret without an early return, so all later
                        // saves run even when this one reports an error.
                        PacketParser.BusinessLayer.ReturnedSaveFuncInfo listResult = await KolBusiness.SaveRangeAsync(EnSystem.Tanzim_management, lst.ListKol, send2server, Priority.Low, updateAccount, 10, true, e.Connection.cancellationToken, false, 10, tranName);
                        ret.AddReturnedValue(listResult);
                    }
                    line = 15;
                    // بلاک ذخیره سازی حساب های معین
                    {
                        // Moein items are saved as they arrive. No default parent Kol is filled in
                        // here, unlike in SaveRangeAsync.
                        var listResult = await MoeinBusiness.SaveRangeAsync(EnSystem.Tanzim_management, lst.ListMoein, updateAccount, 10, false, Priority.Low, 10, "", e.Connection.cancellationToken);
                        ret.AddReturnedValue(listResult);
                    }
                    line = 16;
                    {

                        PacketParser.BusinessLayer.ReturnedSaveFuncInfo _return = await TafsilBusiness.SaveRangeAsync(e.Connection.ContextGuid, EnSystem.Tanzim_management, true, lst.ListTafsil, updateAccount, 10, e.Connection.cancellationToken, 20);
                        ret.AddReturnedValue(_return);
                    }

                    line = 17;
                    {
                        // ثبت موجودی های بانکی
                        var listresultbanktafsil = await BankBusiness.SaveFromTafsil(e.Connection.ContextGuid, EnSystem.Tanzim_management, e.Connection.cancellationToken, lst.ListTafsil, updateAccount, true, 1, tranName);

                        // The bank and cash calls both receive tranName, and the cash call names
                        // it explicitly because it follows optional parameters.
                        ret.AddReturnedValue(listresultbanktafsil);
                        line = 18;
                        // ثبت موجودی های صندوق
                        var listresultcashtafsil = await SandoghBusiness.SaveFromTafsil(e.Connection.ContextGuid, EnSystem.Tanzim_management, e.Connection.cancellationToken, lst.ListTafsil, true, updateAccount, false, 1, tranName: tranName);
                        ret.AddReturnedValue(listresultcashtafsil);

                    }
                    line = 19;

                    line = 20;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"The Line IS Error :{line}");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Only an error path hands the transaction to TransactionDestiny, passing
                    // HasError so the outcome reflects the failure.
                    if (ret.HasError)
                    {
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(e.Connection.ContextGuid, tranName, ret.HasError, true));

                    }

                }
            }
            return;
        }

        /// <summary>
        /// Detaches the same two handlers the constructor attached. If Cache is null, the exception
        /// is logged and swallowed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Cache.Context.WebHesabTree.OnReadResponse -= HesabTreeInstance_OnReadResponse;
                Cache.Context.WebHesabTree.OnSync -= HesabTreeInstance_OnSync;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        #endregion

    }
}
