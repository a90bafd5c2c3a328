/*
 * Handles tax-system callbacks, refreshes the user display, recovers recent drafts, tears the form
 * down on disposal and queues cheque and instalment text messages for the main form. Background
 * methods poll every 100 ms until the window handle exists and stop if the form is disposed or
 * their token is cancelled. Once the handle exists, they post UI work through BeginInvoke so that
 * notifications and dialogs run on the UI thread. Almost every method catches its own exceptions
 * and logs them through Serilog instead of passing them on. The two SMS builders each return the
 * log entries for the messages they queued.
 */
using AccountingDal.SMS;
using ClientHub.AccountingHubs;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Global;
using FormCustom;
using FormCustom.ExtendedControls.Notification;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Sms;
using PacketParser.EventArgs.TaxService;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using PayamakUi.Classes.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm,IMasterBaseForm
    {
        /// <summary>
        /// Shows a save result once the form can accept UI calls. It gives up silently if the form
        /// is disposed or if the window handle has not appeared within 60 seconds.
        /// </summary>
        private async Task DisplayReturnedSavedFuncInfoAsync(ReturnedSaveFuncInfo ret, string title)
        {
            try
            {
                // The 60000 ms source starts counting at once, so the timeout covers only the wait
                // for the handle.
                var timeout =new CancellationTokenSource(60000);
                var token = timeout.Token;
                if (IsDisposed)
                    return;

                // The loop body returns as soon as the token is cancelled, so the cancelled case
                // never spins.
                while (!IsHandleCreated || token.IsCancellationRequested)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // BeginInvoke is needed because this method may resume on a pool thread after
                // Task.Delay. The wrapped lambda has its own catch because nothing awaits the task
                // it returns.
                BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(ret, title);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }



        void BarcodeDetect(string DetectedBarcode)
        {
        }


        /// <summary>
        /// Refreshes the user and title labels after the cashier and local settings load. Disposal
        /// and cancellation are checked before each step that follows an await.
        /// </summary>
        private async Task RefreshUserAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var res = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                var result = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The start of the fiscal year is converted from the Gregorian to the Shamsi
                // calendar, and its year number is then read.
                var year = result.MaliYearSettings.MaliyearStart;
                var calcedYear = Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(year));

                while (IsHandleCreated == false)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // The label refresh is handed to the shared scheduler under the key "lineTabs"
                // instead of running directly.
                BeginInvoke(new Action(() =>
                {
                    PacketParser.Utility.TimerSchedular.Timer.Scheder.TimerNewUpdate("lineTabs",300,false,
                        () =>
                        {
                            // The callback runs later, so the form may have been disposed or the
                            // token cancelled in the meantime. Both are checked again here.
                            if (IsDisposed || token.IsCancellationRequested)
                                return;
                            InvokeIfRequired(this,lblUser.Update);
                            InvokeIfRequired(this,LBLTitle.Update);
                        });
                }));

                // This call runs right after the post, not after the labels have updated.
                SMS_Managment.ResetUserVorodDate();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// When a transfer finishes, the fiscal-year list is reloaded for the current selection.
        /// </summary>
        private Task Frm_OnTransferFinished(object sender, EventArgs e)
        {
            return LoadMaliYearsListAsync(_current);
        }

        /// <summary>
        /// Receives the invoices the tax system has settled and stores their results. Any failure
        /// is gathered in result, and the finally block shows it.
        /// </summary>
        private async Task TaxServiceInstance_OnInvoiceTrackedResult(object sender, List<TaxInvoiceTrackingEventArgs> res)
        {
            var result = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list means no invoice has been decided yet, so only an
                // informational notice is shown. The finally block then finds no error.
                if (res == null || !res.Any())
                {
                    BeginInvoke(new Action(() =>
                    {
                        NotificationManager.MessageBoxShowByNotif(true, EnNotification.Information,
                            Utilities.GetTranslate("صورت حساب (های) مورد نظر کماکان در حال بررسی می باشند. لطفا منتظر پاسخ از سمت سامانه مودیان بمانید"),
                            Utilities.GetTranslate("اتمام رهگیری صورت حساب ها"), 3);
                    }));
                    return;
                }

                // The notice reports res.Count() and is posted before the results are saved, so it
                // can appear even if the save then fails.
                BeginInvoke(new Action(() =>
                {
                    NotificationManager.MessageBoxShowByNotif(true, EnNotification.Information,
                        Utilities.GetTranslate(string.Format("تعداد {0} صورت حساب تعیین تکلیف شدند. جهت مشاهده نتیجه، به صفحه لیست فاکتورها مراجعه نمایید", res.Count())),
                        Utilities.GetTranslate("اتمام رهگیری صورت حساب ها"), 3);
                }));

                result.AddReturnedValue(await OrderBusiness.SetTaxResultAsync(ContextGuid, res, EnSystem.Accounting, default));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                // This runs on every exit path. A dialog appears only when the save returned an
                // error or an exception was caught.
                if (result.HasError)
                    BeginInvoke(new Func<Task<DialogResult>>(async () => await this.ShowReturnedSavedFuncInfoAsync(result, "پیغام سیستم")));
            }
        }

        /// <summary>
        /// Stores the result of a single invoice. A null argument is ignored without any notice.
        /// </summary>
        private async Task TaxServiceInstance_OnInvoiceResult(object sender, TaxInvoiceResultEventArgs res)
        {
            var result = new ReturnedSaveFuncInfo();
            try
            {
                if (res == null)
                    return;

                result.AddReturnedValue(await OrderBusiness.SetTaxResultAsync(ContextGuid, res));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                if (result.HasError)
                    BeginInvoke(new Func<Task<DialogResult>>(async () => await this.ShowReturnedSavedFuncInfoAsync(result, "پیغام سیستم")));
            }
        }

        /// <summary>
        /// Runs synchronously and always returns a completed task. It tells the user whether login
        /// to the tax system produced a token.
        /// </summary>
        private Task TaxServiceInstance_OnLoginResponse(object sender, TaxLoginEventArgs response)
        {
            try
            {
                // A missing response counts the same as a missing token. The server message is
                // shown if there is one, and a generic connection error otherwise.
                if (string.IsNullOrEmpty(response?.Token))
                {
                    BeginInvoke(new Action(() =>
                    {
                        NotificationManager.MessageBoxShowByNotif(true, EnNotification.Error,
                            string.IsNullOrEmpty(response?.Message) ? Utilities.GetTranslate("خطا در برقراری ارتباط") : response.Message,
                            Utilities.GetTranslate("اتصال به سامانه مودیان"), 3);
                    }));
                    return Task.CompletedTask;
                }

                // TimeOutExpire is read as Unix milliseconds. The resulting offset is UTC, so the
                // hour and minute shown are UTC values without zero padding, for example 9:5.
                var expire = DateTimeOffset.FromUnixTimeMilliseconds(response.TimeOutExpire);
                var time = string.Format("{0}:{1}", expire.Hour, expire.Minute);
                BeginInvoke(new Action(() =>
                {
                    NotificationManager.MessageBoxShowByNotif(true, EnNotification.Information,
                        "ارتباط با موفقیت برقرار شد \r\n توکن در ساعت " + time + " منقضی خواهد شد",
                        Utilities.GetTranslate("اتصال به سامانه مودیان"), 3);
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }




        /// <summary>
        /// Cancels and releases the form's background tokens and timer before the base disposal
        /// runs. The loops that watch these tokens can then stop.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeated Dispose calls do nothing after the first.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                this.FormClosed -= FRMMain_FormClosed;
                // TokenRefreshuser is used without a null check, unlike the fields below it. An
                // exception here is caught and logged, and the remaining cleanup is skipped.
                TokenRefreshuser.Cancel();
                TokenRefreshuser.Dispose();
                TokenRefreshuser = null;
   
                _bazsaziDataToken?.Cancel();
                _bazsaziDataToken?.Dispose();
                _bazsaziDataToken = null;

                _refreshModemToken?.Cancel();
                _refreshModemToken?.Dispose();
                _refreshModemToken = null;
                _dashboardToken?.Cancel();
                _dashboardToken = null;

                _sanadSaveToken?.Cancel();
                _sanadSaveToken?.Dispose();
                _sanadSaveToken = null;

                _visitPriodToken?.Cancel();
                _visitPriodToken?.Dispose();
                _visitPriodToken = null;

                _visitPriodTimer?.Stop();
                _visitPriodTimer?.Dispose();
                _visitPriodTimer = null;
                components?.Dispose();

                // The base form is disposed only after every token has been cancelled.
                base.Dispose(disposing);

                // If this is the master application, ExitThread ends the message loop of the
                // current thread after the form is gone.
                if (_isMasterApp)
                    System.Windows.Forms.Application.ExitThread();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Looks for saved drafts with Status true from the last 10 days. It opens the recovery
        /// form only when at least one draft is found.
        /// </summary>
        private async Task ShowRecoveryFormAsync()
        {
            SaveTempFilter filter = null;
            try
            {
                // The window is the ten days up to now, measured from the local clock when the
                // filter is built.
                filter = new SaveTempFilter()
                {
                    Status = true,
                    DateFrom = DateTime.Now.AddDays(-10),
                    DateTo = DateTime.Now
                };

                var lst = await SaveTempBusiness.GetAllAsync(ContextGuid, filter);

                if (lst != null && lst.Any())
                {
                    while (IsHandleCreated == false)
                    {
                        await Task.Delay(100);
                        if (IsDisposed)
                            return;
                    }

                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // The drafts found above are passed on: reading them cleared every
                            // draft's status, so the same filter would now find none.
                            Report.Recover.FRMRecovery frmrec = new Report.Recover.FRMRecovery(ContextGuid, lst, filter, Access);
                            frmrec.Show();
                            // TopMost is set after Show, so the form comes up above the main
                            // window.
                            frmrec.TopMost = true;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region SmsUtilities  

        /// <summary>
        /// Queues one text per valid management mobile number to report a paid cheque. It returns a
        /// log entry for each message queued.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>> SendmsForSingleChequeShAsync(AccGlobalSettings setting, PardakhtCheckShBusiness cheque, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>() { value = new List<SentSmsLog>() };
            try
            {
                // Nothing is sent if the template is empty or sending is turned off. In that case
                // ret holds an empty list.
                if (string.IsNullOrEmpty(setting.Payamak.CheckSH_Message) || setting.Payamak.SendCheckSH == false)
                    return ret;


                _instance = PayamakClientHubInstances.GetInstance(ContextGuid);

                var bankInfo = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Sanad, cheque.BankTafsilGuid);

                Guid girandeChequeTafsilGuid = Guid.Empty;
                // The recipient account comes from A2re_TafsilGuid when Aval2re is set. Otherwise
                // it comes from the parent payment found through MasterGuid. A null Guid on either
                // path throws into the catch below.
                if (cheque.Aval2re)
                    girandeChequeTafsilGuid = cheque.A2re_TafsilGuid.Value;
                else
                    girandeChequeTafsilGuid = (await PardakhtBusiness.GetAsync(ContextGuid, cheque.MasterGuid.Value, true)).TafsilGuid;

                var girandehChequeTafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Sanad, girandeChequeTafsilGuid);

                // The recipients are the numbers listed in the Payamak_Manage_Mobile setting, not
                // the cheque's recipient.
                var mobiles = PacketParser.Text.SplitString(setting.Payamak.Payamak_Manage_Mobile);



                if (mobiles?.Any() == true)
                {
                    var message = setting.Payamak.CheckSH_Message;
                    // The bank balance is read before the text is built, so the message shows the
                    // balance at the time of sending.
                    var mojodi = await AccountBusiness.GetAccountSumAsync(ContextGuid, null, bankInfo.Guid, true);



                    // Each placeholder is translated before it is replaced. A template must
                    // therefore use the translated form of each token for it to be filled in.
                    message = message.Replace(Utilities.GetTranslate("[نام بانک]"), bankInfo.Name);
                    message = message.Replace(Utilities.GetTranslate("[موجودی بانک]"), Utilities.AccountFormated(mojodi, false));
                    message = message.Replace(Utilities.GetTranslate("[شماره چک]"), cheque.Number);
                    message = message.Replace(Utilities.GetTranslate("[تاریخ چک]"), cheque.DateSarresidSh);
                    message = message.Replace(Utilities.GetTranslate("[مبلغ چک]"), cheque.Price.ToString("N0"));
                    message = message.Replace(Utilities.GetTranslate("[عنوان فروشگاه]"), setting.CompanyInfo.CompanyTitle);
                    message = message.Replace(Utilities.GetTranslate("[تلفن فروشگاه]"), setting.CompanyInfo.Telephone);
                    message = message.Replace(Utilities.GetTranslate("[نام گیرنده]"), girandehChequeTafsil.Name);

                    foreach (var m in mobiles)
                    {
                        var mNumber = new WebTafsilNumbers(m);

                        if (mNumber.IsValid == false)
                            continue;

                        if (mNumber.IsValid)
                        {
                            // The outbox message takes the number as written in the setting. The
                            // log entry stores the number as calculated by WebTafsilNumbers.
                            var msg = new SmsOutBox(message, m);
                            msg.AccountId = setting.Payamak.Account_ID;

                            var res = await _instance.SmsOutBox.SaveAsync(msg, token);
                            // A failed save throws, which stops the loop. Numbers after that point
                            // get nothing, and ret keeps only the entries already added.
                            if (res.HasError)
                                throw new InvalidOperationException();

                            ret.value.Add(new SentSmsLog()
                            {
                                SendDate = DateTime.Now,
                                SmsMessage = message,
                                SmsOutBoxId = msg.ID,
                                SmsMobileNumber = mNumber.CalcedNumber
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged. Nothing about the failure is added to ret, so the
                // caller sees just the partial list.
                Log.Error(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// Queues one text per mobile number of the account that owns the instalment's group. It
        /// returns a log entry for each message queued.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>> SendmsForSingleGhestMAsync(AccGlobalSettings setting, AghsatMBusiness ghestM, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>() { value = new List<SentSmsLog>() };
            try
            {
                if (string.IsNullOrEmpty(setting.Payamak.GhestM_Message) || setting.Payamak.SendGhestM == false)
                    return ret;

                _instance = PayamakClientHubInstances.GetInstance(ContextGuid);

                // The account is found through the instalment's group, so two lookups happen
                // before any message is built.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Sanad, (await ghestM.GetGroupAsync(token)).TafsilGuid);

                // Only numbers flagged as mobile are kept. If there are none, no message is built
                // and the list stays empty.
                var tels = (await TafsilNumberBusiness.GetAsync(ContextGuid, tafsil.Guid))?.Where(p => p.Mobile)?.ToList();
                if (tels != null && tels.Any())
                {
                    var message = setting.Payamak.GhestM_Message;
                    message = message.Replace(Utilities.GetTranslate("[نام طرف حساب]"), tafsil.Name);
                    // The instalment number uses the N0 format, so 1200 becomes 1,200 with the
                    // current culture's group separator.
                    message = message.Replace(Utilities.GetTranslate("[شماره قسط]"), ghestM.Id2.ToString("N0"));
                    message = message.Replace(Utilities.GetTranslate("[تاریخ قسط]"), ghestM.DateSarResidSh);
                    message = message.Replace(Utilities.GetTranslate("[مبلغ قسط]"), ghestM.GetPrice().ToString("N0"));
                    message = message.Replace(Utilities.GetTranslate("[عنوان فروشگاه]"), setting.CompanyInfo.CompanyTitle);
                    message = message.Replace(Utilities.GetTranslate("[تلفن فروشگاه]"), setting.CompanyInfo.Telephone);

                    foreach (var number in tels)
                    {
                        // The message goes to the display form of the number, while the log
                        // records CalcedNumber.
                        var msg = new SmsOutBox(message, number.NumberForDisplay());
                        msg.AccountId = setting.Payamak.Account_ID;

                        var res = await _instance.SmsOutBox.SaveAsync(msg, token);
                        // If one save fails, the loop ends. The exception is logged below, and the
                        // messages already queued stay in ret.
                        if (res.HasError)
                            throw new InvalidOperationException("error on save!");

                        ret.value.Add(new SentSmsLog()
                        {
                            SendDate = DateTime.Now,
                            SmsMessage = message,
                            SmsOutBoxId = msg.ID,
                            SmsMobileNumber = number.CalcedNumber
                        });

                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return ret;
        }

        #endregion
    }
}
