/*
 * Sends SMS notices about cheques and instalments, and schedules UI refreshes and startup dialogs
 * for the main form. Each of the three SMS builders checks its template and enable flag in the
 * Payamak settings. It then fetches the hub instance into the shared _instance field, fills the
 * template's bracketed placeholders and saves one SmsOutBox per target number through that hub.
 * Each returns a list of SentSmsLog entries for the saves that succeeded. The remaining members
 * are event handlers and startup routines that queue background work and show forms on the UI
 * thread through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Analysis.OldReport;
using AccountingUi.Assistance;
using AccountingUi.Constants;
using AccountingUi.Extensions;
using AccountingUi.FrmMainPartials.Strings.Collects;
using AccountingUi.Moghayerat.Moghayerat36;
using AccountingUi.Products.Modules.Unit;
using AccountingUi.Products.Report.Kardex;
using AccountingUi.ShortCutManagement;
using ClientHub.AccountingHubs;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.LkService;
using EntityCache.Business.LkService.Interfaces;
using EntityCache.Business.Products;
using EntityCache.Business.Report;
using EntityCache.Models.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.LockService.Class;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Sms;
using PacketParser.Settings.Accounting;
using PayamakUi.Classes.Entities;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : AccountingBaseForm, IMasterBaseForm
    {
        /// <summary>
        /// Notifies the configured manager mobiles, not the cheque's recipient, that an issued
        /// cheque is due. The message includes the bank's name and current balance and the
        /// recipient's name. The result holds one log per saved outbox entry. An exception still
        /// returns whatever was logged before it.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>> SendmsForSingleChequeShAsync(
            AccGlobalSettings setting,
            PardakhtCheckShBusiness cheque, CancellationToken token)
        {
            var ret =
                new ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>() { value = new List<SentSmsLog>() };
            try
            {
                // A missing template or a disabled switch returns an empty list with no error, so
                // callers cannot tell "off" from "nothing to send".
                if (string.IsNullOrEmpty(setting.Payamak.CheckSH_Message) || !setting.Payamak.SendCheckSH)
                    return ret;
                // _instance is a form-wide field that all three senders overwrite, so it always
                // holds the hub for the current ContextGuid at the moment of use.
                this._instance = PayamakClientHubInstances.GetInstance(this.ContextGuid);
                if (this._instance == null)
                    return ret.AddError("PayamakInstance is Null", "SendmsForSingleChequeShAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1151);

                //بانک صاحب حساب چک	
                var bankInfo = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.null_Accounting, cheque.BankTafsilGuid);
                //گیرنده چک
                var girandehChequeTafsilGuid = cheque.Aval2re ? cheque.A2re_TafsilGuid!.Value :
                    (await PardakhtBusiness.GetAsync(this.ContextGuid, cheque.MasterGuid!.Value)).TafsilGuid;
                // The recipient is the second-party tafsil when Aval2re is set. Otherwise it is
                // the tafsil of the parent Pardakht record found through MasterGuid. A null in
                // either Guid throws from .Value, and the outer catch logs it.
                var girandehChequeTafsil = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.null_Accounting,
                    girandehChequeTafsilGuid);

                // The manager field may hold several numbers joined by almost any punctuation or
                // whitespace. For example, "0912xxx,0935yyy" splits into two entries.
                var mobiles = PacketParser.Text.SplitString(setting.Payamak.Payamak_Manage_Mobile,
                    " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                if (mobiles?.Any() == true)
                {
                    var message = setting.Payamak.CheckSH_Message;
                    // The balance is the running sum of the bank's own tafsil account, so the
                    // message shows the bank's current balance rather than anything tied to this
                    // cheque.
                    var balance = await AccountBusiness.GetAccountSumAsync(this.ContextGuid, null, bankInfo.Guid, true);

                    // Each Replace swaps every occurrence of one placeholder. A null replacement
                    // value removes the placeholder, while a null template is already excluded by
                    // the guard above.
                    message = message.Replace("[نام بانک]", bankInfo.Name);
                    message = message.Replace("[موجودی بانک]", Utilities.AccountFormated(balance, false));
                    message = message.Replace("[شماره چک]", cheque.Number);
                    message = message.Replace("[تاریخ چک]", cheque.DateSarresidSh);
                    message = message.Replace("[مبلغ چک]", Utilities.NpToString(cheque.Price, "N0"));
                    message = message.Replace("[عنوان فروشگاه]", setting.CompanyInfo.CompanyTitle);
                    message = message.Replace("[تلفن فروشگاه]", setting.CompanyInfo.Telephone);
                    message = message.Replace("[نام گیرنده]", girandehChequeTafsil.Name);
                    foreach (var m in mobiles)
                    {
                        // Entries that WebTafsilNumbers rejects are skipped silently. The outbox
                        // receives the raw split text m, while the log records the normalised
                        // CalcedNumber.
                        var temp = new WebTafsilNumbers(m);
                        if (temp.IsValid && temp.IsValid)
                        {
                            var smsOutBox = new SmsOutBox(message, m, (short)SmsPersonTypeEnum.Custome, null)
                            { AccountId = setting.Payamak.Account_ID };
                            var res =
                                await this._instance.SmsOutBox
                                    .SaveAsync(smsOutBox,
                                        token);
                            // The first failed save ends the loop and returns the logs gathered so
                            // far, without adding an error to ret. Later numbers are not
                            // attempted.
                            if (res.HasError)
                                return ret;
                            // ID is read after SaveAsync, so it reflects whatever the save
                            // assigned to the outbox object.
                            ret.value.Add(new SentSmsLog()
                            {
                                SendDate = DateTime.Now,
                                SmsMessage = message,
                                SmsOutBoxId = smsOutBox.ID,
                                SmsMobileNumber = temp.CalcedNumber
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller receives the partial list
                // instead of a fault.
                WebErrorLog.Instance.StartLog(ex, "", "SendmsForSingleChequeShAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1196);
            }

            return ret;
        }
        /// <summary>
        /// Notifies the account holder of an instalment. The holder is resolved through the
        /// instalment's group tafsil, and the message goes to every number of that tafsil flagged
        /// as Mobile. Its early-return and logging rules match the cheque sender above.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>> SendmsForSingleGhestMAsync(
            AccGlobalSettings setting,
            AghsatMBusiness ghestM, CancellationToken token)
        {
            var ret =
                new ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>() { value = new List<SentSmsLog>() };
            try
            {
                if (string.IsNullOrEmpty(setting.Payamak.GhestM_Message) || !setting.Payamak.SendGhestM)
                    return ret;
                this._instance = PayamakClientHubInstances.GetInstance(this.ContextGuid);
                if (this._instance == null)
                    return ret.AddError("PayamakInstance is Null", "SendmsForSingleGhestMAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1206);

                // The group supplies the tafsil, and that tafsil's number list is filtered to
                // mobile entries only. A null list or an empty filter result sends nothing.
                var g = await ghestM.GetGroupAsync(token);
                var tafsil = await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.null_Accounting, g.TafsilGuid);
                var numbers = (await TafsilNumberBusiness.GetAsync(this.ContextGuid, tafsil.Guid))?.Where(p => p.Mobile)
                    .ToList();
                if (numbers?.Any() == true)
                {
                    var message = setting.Payamak.GhestM_Message;
                    message = message.Replace("[نام طرف حساب]", tafsil.Name);
                    // Id2 is formatted with N0 under the current culture. For example, 1234
                    // becomes "1,234" where commas group digits.
                    message = message.Replace("[شماره قسط]", ghestM.Id2.ToString("N0"));
                    message = message.Replace("[تاریخ قسط]", ghestM.DateSarResidSh);
                    message = message.Replace("[مبلغ قسط]", Utilities.NpToString(ghestM.TotalPrice, "N0"));
                    message = message.Replace("[عنوان فروشگاه]", setting.CompanyInfo.CompanyTitle);
                    message = message.Replace("[تلفن فروشگاه]", setting.CompanyInfo.Telephone);
                    foreach (var number in numbers)
                    {
                        // The outbox is addressed with NumberForDisplay while the log stores
                        // CalcedNumber, so the two values may differ in format.
                        var smsOutBox = new SmsOutBox(message, number.NumberForDisplay(), (short)SmsPersonTypeEnum.Custome, null)
                        { AccountId = setting.Payamak.Account_ID };
                        var res = await this._instance.SmsOutBox
                            .SaveAsync(smsOutBox, token);
                        if (res.HasError)
                            return ret;
                        ret.value.Add(new SentSmsLog()
                        {
                            SendDate = DateTime.Now,
                            SmsMessage = message,
                            SmsOutBoxId = smsOutBox.ID,
                            SmsMobileNumber = number.CalcedNumber
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "SendmsForSingleGhestMAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1236);
            }

            return ret;
        }
        /// <summary>
        /// Notifies the counterparty of a received cheque. The counterparty is resolved by the
        /// cheque itself through GetTafsilAsync, and the message goes to each of that tafsil's
        /// mobile numbers. The result and its failure handling match the instalment sender.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>> SendmsForSingleChqueMAsync(
            AccGlobalSettings setting,
            ReceptionCheckBusiness receptionCheque, CancellationToken token)
        {
            var ret =
                new ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>() { value = new List<SentSmsLog>() };
            try
            {
                if (string.IsNullOrEmpty(setting.Payamak.CheckM_Message) || !setting.Payamak.SendCheckM)
                    return ret;
                this._instance = PayamakClientHubInstances.GetInstance(this.ContextGuid);
                if (this._instance == null)
                    return ret.AddError("PayamakInstance is Null", "SendmsForSingleChqueMAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1247);
                
                var tafsil = await receptionCheque.GetTafsilAsync(EnSystem.null_Accounting);
                var numbers = (await TafsilNumberBusiness.GetAsync(this.ContextGuid, tafsil.Guid))?.Where(p => p.Mobile)
                    .ToList();
                if (numbers?.Any() == true)
                {
                    var message = setting.Payamak.CheckM_Message;
                    message = message.Replace("[نام طرف حساب]", tafsil.Name);
                    message = message.Replace("[شماره چک]", receptionCheque.Number);
                    message = message.Replace("[تاریخ چک]", receptionCheque.DateSh);
                    // PriceString is used as supplied by the cheque, unlike the other senders,
                    // which format the price themselves with NpToString.
                    message = message.Replace("[مبلغ چک]", receptionCheque.PriceString);
                    message = message.Replace("[عنوان فروشگاه]", setting.CompanyInfo.CompanyTitle);
                    message = message.Replace("[تلفن فروشگاه]", setting.CompanyInfo.Telephone);
                    foreach (var number in numbers)
                    {
                        var smsOutBox = new SmsOutBox(message, number.NumberForDisplay(), (short)SmsPersonTypeEnum.Custome, null)
                        { AccountId = setting.Payamak.Account_ID };
                        var res = await this._instance.SmsOutBox
                            .SaveAsync(smsOutBox, token);
                        if (res.HasError)
                            return ret;
                        ret.value.Add(new SentSmsLog()
                        {
                            SendDate = DateTime.Now,
                            SmsMessage = message,
                            SmsOutBoxId = smsOutBox.ID,
                            SmsMobileNumber = number.CalcedNumber
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "SendmsForSingleChqueMAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1277);
            }

            return ret;
        }
        private Task SendSmsAghsatShAsync(AccGlobalSettings setting,
            CancellationToken token)
        {
            return Task.CompletedTask;
        }
        private Task SendSmsAghsatManagementAsync(AccGlobalSettings setting,
            CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Restarts the currency dashboard load on a background thread whenever a decimal item is
        /// saved. It returns a completed task at once and never waits for the load.
        /// </summary>
        private Task DecimalBusiness_OnItemSaved(object sender, EventArgs e)
        {
            try
            {
                // Cancelling the previous source first means that, after rapid successive saves,
                // only the newest load keeps a live token.
                this._decimalSavedToken?.Cancel();
                // The source cancels itself after 60000 ms, so a single refresh is limited to one
                // minute.
                this._decimalSavedToken = new CancellationTokenSource(60000);
                var token = this._decimalSavedToken.Token;
                Task.Run(() => this.InitCurrencyDashboardAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "DecimalBusiness_OnItemSaved", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1339);
            }

            return Task.CompletedTask;
        }

        private void AghsatM_GhetstSaved(object sender, EventArgs e)
        {
            // Fire-and-forget refresh of notifications after an instalment is saved. It uses the
            // form's _source with no token of its own, so it cannot be cancelled individually.
            Task.Run(() => this.InitNotificationAsync(this._source, CancellationToken.None));
        }
        /// <summary>
        /// Shows the kardex notice when clsMoghayerat36 reports any entries. Otherwise it returns
        /// OK without showing a form.
        /// </summary>
        private async Task<DialogResult> ShowMoghayerat36Async()
        {
            try
            {
                var res = await clsMoghayerat36.GetAllAsync(this.ContextGuid);
                if (res == null || !res.Any())
                    return DialogResult.OK;

                return await new frmKardexNotice(this.ContextGuid, res, this.Access).ShowAsync(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "ShowMoghayerat36Async", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1354);
                // Unlike the other routines here, this one rethrows after logging, so the caller
                // must handle the failure.
                throw;
            }
        }
        /// <summary>
        /// Builds report-generator menu entries when CMAReportGenerator is enabled. Whatever
        /// happens, the finally block still sets up the shortcut handler on menuStrip1.
        /// </summary>
        private async Task CreateReportGeneratorOnDesigner()
        {
            try
            {
                if (!this.CMAReportGenerator.Enabled)
                    return;
                // A new activation check cancels any check still running and gets a fresh 60000 ms
                // timeout.
                this._checkactivationtoken?.Cancel();
                this._checkactivationtoken = new CancellationTokenSource(60000);
                var token = this._checkactivationtoken.Token;
                var activation = await AccountingLkActivatorBusiness.CheckActivationAsync(this.ContextGuid, this._source, new LkClientManager(this.ContextGuid, this),
                     this, token);
                var list = await ReportGeneratorBusiness.GetAllAsync(this.ContextGuid, true);
                // Only generators without a Type value are kept. When none remain, the method
                // returns before touching the UI.
                list = list?.Where(q => !q.Type.HasValue);
                if (list?.Any() != true)
                    return;
                list = list.OrderBy(q => q.Title).ToList();
                // The menu must be built on the UI thread, so the management object is created
                // inside BeginInvoke and its processing is queued to a task.
                this.BeginInvoke(() =>
                {
                    try
                    {
                        var cls = new ReportGeneratorManagement(this.ContextGuid, menuStrip1, Name);
                        _ = Task.Run(() => cls.ProgressAsync(this));
                    }
                    catch (Exception exception)
                    {
                        WebErrorLog.Instance.StartLog(exception, "", "CreateReportGeneratorOnDesigner", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1399);
                    }
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "CreateReportGeneratorOnDesigner", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1390);
            }
            finally
            {
                // This runs after every path, including the early returns and caught exceptions,
                // so shortcuts are wired even when report generation is skipped.
                var cls = new ShortCut(this.ContextGuid, menuStrip1, Name);
                _ = Task.Run(() => cls.ProgressAsync(this));
            }

        }
        /// <summary>
        /// Opens the server status report some time after startup, and only if the cache exists and
        /// the server returns at least one status.
        /// </summary>
        private async Task LoadServerStatusReportAsync(CancellationToken token)
        {
            try
            {
                // The delays do not take the token, so cancellation and disposal are noticed only
                // after each wait ends.
                await Task.Delay(5000);
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
                // A missing cache gets one more chance after 300000 ms, which is five minutes. If
                // the cache is still absent, the report is skipped.
                if (ClsCache.GetCache(this.ContextGuid) == null)
                {
                    await Task.Delay(300000);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                    if (ClsCache.GetCache(this.ContextGuid) == null)
                        return;
                }
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
                var serverStatues = await GlobalReportBusiness.GetServerStatusAsync(this.ContextGuid, true, token);
                if ((serverStatues?.Any() != true) || this.IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
                // stopping early if the form is disposed or cancelled.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
                this.BeginInvoke(() =>
                {
                    // The form may close between queuing this delegate and its execution, so the
                    // check repeats on the UI thread before the report is shown.
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        var frm = new frmServerStatusReport(this.ContextGuid, null);
                        frm.Show();
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "", "LoadServerStatusReportAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1428);
                    }
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "LoadServerStatusReportAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\FrmMainPartials\\Accounting\\FrmMain.cs", 1431);
            }
        }
    }
}
