/*
 * Part of the reception business class covering four jobs: reconciling the stored cheques of a
 * reception, running post-commit work after a save transaction, filling and sending an SMS, and
 * validating the reception before it is saved. CheckValidationAsync checks the header fields, then
 * merges the results of the cheque, naghd, bank, sanad and account checks into one
 * ReturnedSaveFuncInfo. SaveTransactionDistinity waits for the transaction result, then clears the
 * cache, writes a log entry, may send the reception to the server, and calls SendMessageAsync,
 * which fills its template through FillSsmsParametersAsync. The methods share instance state such
 * as ContextGuid, Guid, ListCheck, Sum and the _send2ServerToken source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Core;
using EntityCache.Business.Extensions;
using EntityCache.Core;
using EntityCache.Filters;
using EntityCache.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness : BaseSanadBusiness<ReceptionBusiness>,IReception
    {
        /// <summary>
        /// Loads the stored cheques of this reception by its master Guid. When isEbtal is true it
        /// processes every stored cheque. Otherwise it processes only those no longer present in
        /// ListCheck. A cheque already batelshode loses its latest operation, and a Payable cheque
        /// is set to batelshode and saved. Any other status throws, which ends the loop in the
        /// catch block below.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateCheckStatusAsync(EnSystem system, string tranName, bool isEbtal,
            CancellationToken token = new CancellationToken())
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Read once before the loops. On the server, a cheque changed here gets
                // ServerStatus NotSend.
                ENSource source = ClsCache.GetCache(ContextGuid).Source;
                if (isEbtal)
                {
                    var list = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, Guid, token, tranName);
                    // A null result from GetAllAsync is treated as an empty list, so nothing is
                    // processed.
                    foreach (var c in list ?? new List<ReceptionCheckBusiness>())
                    {
                        // Each cheque is fetched again by its Guid. Only the Guid of the list item
                        // is used.
                        var detail = await ReceptionCheckBusiness.GetAsync(ContextGuid, c.Guid, token, tranName);
                        if (detail.Status == ENUMCheck.batelshode)
                        {
                            var filter = new ChequeMOperationFilter() { ChequeGuid = detail.Guid };
                            var h = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                            // Only the operation with the highest Ordinal is removed. For example,
                            // with operations 1, 2 and 3, only operation 3 is removed and the
                            // others stay.
                            var o = h?.OrderByDescending(q => q.Ordinal).FirstOrDefault();
                            if (o != null)
                            {
                                ret.AddReturnedValue(
                                    await o.RemoveAsync(system, false, 10, token, tranName)
                                    , ReturnedState.Successful
                                    , nameof(UpdateCheckStatusAsync)
                                    , MasterFile);
                            }
                        }
                        else if (detail.Status == ENUMCheck.Payable)
                        {
                            detail.Status = ENUMCheck.batelshode;
                            if (source == ENSource.Server)
                            {
                                detail.ServerStatus = ServerStatusForClient.NotSend;
                            }

                            ret.AddReturnedValue(await detail.SaveAsync(system, 10, token, tranName)
                                , ReturnedState.Successful
                                , nameof(UpdateCheckStatusAsync)
                                , MasterFile);
                        }
                        else if (system != EnSystem.Server_14)
                        {
                            throw new ArgumentException($"ChequeM \r\n Status:{detail.Status.GetDisplay()} \r\n MasterGuid: {Guid}");
                        }
                    }
                }

                if (!isEbtal)
                {
                    var list = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, Guid, token, tranName);
                    // Keeps only stored cheques whose Guid is absent from ListCheck. For example,
                    // stored A, B and C with ListCheck A and C leaves only B. When ListCheck is
                    // null the Contains result is null, which is not true, so every stored cheque
                    // is kept.
                    list = list?.Where(q => ListCheck?.Select(u => u.Guid)?.Contains(q.Guid) != true).ToList();
                    foreach (var c in list ?? new List<ReceptionCheckBusiness>())
                    {
                        var detail = await ReceptionCheckBusiness.GetAsync(ContextGuid, c.Guid, token, tranName);
                        if (detail.Status == ENUMCheck.batelshode)
                        {
                            var filter = new ChequeMOperationFilter() { ChequeGuid = detail.Guid };
                            var h = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                            var o = h?.OrderByDescending(q => q.Ordinal).FirstOrDefault();
                            if (o != null)
                            {
                                ret.AddReturnedValue(
                                    await o.RemoveAsync(system, false, 10, token, tranName)
                                    , ReturnedState.Successful
                                    , nameof(UpdateCheckStatusAsync)
                                    , MasterFile);
                            }
                        }
                        else if (detail.Status == ENUMCheck.Payable)
                        {
                            detail.Status = ENUMCheck.batelshode;
                            if (source == ENSource.Server)
                            {
                                detail.ServerStatus = ServerStatusForClient.NotSend;
                            }

                            ret.AddReturnedValue(await detail.SaveAsync(system, 10, token, tranName)
                                , ReturnedState.Successful
                                , nameof(UpdateCheckStatusAsync)
                                , MasterFile);
                        }
                        else
                        {
                            // Unlike the isEbtal branch, an unexpected status throws here for
                            // every system, Server_14 included.
                            throw new ArgumentException($"ChequeM \r\n Status:{detail.Status.GetDisplay()} \r\n MasterGuid: {Guid}");
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // The exception goes into ret and the log instead of propagating. Saves and
                // removals made for earlier cheques are not reverted here.
                ret.AddReturnedValue(e, "", nameof(UpdateCheckStatusAsync), MasterFile);
                Log.Error(e, "");
            }
            return ret;
        }

        /// <summary>
        /// Waits for the transaction result and stops at once if it carries an error. On success it
        /// marks the entity EndSaveAndCommit, clears its cached item and writes a cashier log
        /// entry. On a non-server source it may then send the reception to the server. Last, it
        /// sends the SMS when a sender is given and autoCommit is true. Every exception is only
        /// logged, so the caller never sees a failure.
        /// </summary>
        private async Task SaveTransactionDistinity(TaskCompletionSource<ReturnedSaveFuncInfo> transactionResult,EnSystem  system, bool sendToServer,
            ENAction action,
            bool await4Sent, CancellationToken token, Priority priority, IMessageSender messageSender, string CustomerUserName,
            string CustomerPassword, int timeout, bool autoCommit)
        {
            using var monotor = new JaegerMonitor(nameof(SaveTransactionDistinity), MasterFile);
            try
            {
                var ret = await transactionResult.Task;
                if (ret.HasError)
                {
                    return;
                }
                if (!ret.HasError)
                {
                    ChangeStatus = EntityChangeSt.EndSaveAndCommit;
                    ClsCache.GetCache(ContextGuid).CacheRepository.IReception.ClearCachedItemAsync(Guid, token, "");
                    CashiersLogBusiness.Logger(ContextGuid, system, sendToServer, EnLog.Reception, action, this, null, "", null, CancellationToken.None);
                }
                // Client side only. Customer info must exist, otherwise the NullReferenceException
                // ends the method in the catch block, and the server send and the SMS are both
                // skipped.
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.Server)
                {
                    var cusInfo = await CusInfoAsync(system, "", token);
                    if (cusInfo == null)
                    {
                        throw new NullReferenceException("CusInfo");
                    }
                    if (ret.HasError == false && sendToServer && IsTemp == false)
                    {
                        // A send needs four things together: the customer is NotSend or Edited,
                        // the login succeeded, the reception is not Deleted, and the call asked
                        // for sendToServer on a non-temporary reception.
                        if (cusInfo.ServerStatus == ServerStatusForClient.NotSend || cusInfo.ServerStatus == ServerStatusForClient.Edited)
                            if (ClsCache.GetCache(ContextGuid).BufferLoginState.Status == EnLoginResult.Success && ServerStatus != ServerStatusForClient.Deleted)
                            {
                                // Requests cancellation of a send still pending from an earlier
                                // call before starting a new one. The new token times out after 60
                                // * 1000 ms, which is 60 seconds.
                                _send2ServerToken?.Cancel();
                                _send2ServerToken = new CancellationTokenSource(60 * 1000);
                                CancellationToken send2ServerToken = _send2ServerToken.Token;
                                // With await4Sent the caller waits for the send to finish.
                                // Otherwise the send runs on the thread pool, this method
                                // continues at once, and errors from that send are not observed
                                // here.
                                if (await4Sent)
                                {
                                    await Send2ServerAsync(CustomerUserName, CustomerPassword, timeout, send2ServerToken, Priority.High);
                                }
                                else
                                {
                                    _ = Task.Run(() => Send2ServerAsync(CustomerUserName, CustomerPassword, timeout, send2ServerToken, Priority.High));
                                }
                            }
                    }
                }
                // The SMS goes out only after a successful result, with a non-null sender and
                // autoCommit set.
                if (!ret.HasError && messageSender != null && autoCommit)
                {
                    await SendMessageAsync(system, messageSender);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Returns the placeholder tokens that FillSsmsParametersAsync recognises. Each string here
        /// must match its token in that method exactly, or it will not be replaced.
        /// </summary>
        public static List<string> GetSmsTemplateList()
        {
            return new List<string>() { "[نام مشتری]", "[تاریخ]", "[شماره]", "[حساب فعلی]", "[جمع اقلام]",
                "[مبلغ]", "[عنوان فروشگاه]", "[تلفن فروشگاه]", };
        }
        /// <summary>
        /// Replaces each known placeholder in the message with values from this reception, the
        /// local settings and the account sum. A token is replaced only when the message contains
        /// it. Settings and the account sum are loaded up front whether or not their tokens appear.
        /// Errors are logged and rethrown.
        /// </summary>
        private async Task<string> FillSsmsParametersAsync(EnSystem system, string message,
            CancellationToken token = new CancellationToken())
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                var account = await AccountBusiness.GetAccountSumAsync(ContextGuid, null, TafsilGuid, true, "", token);
                if (message.Contains("[نام مشتری]"))
                {
                    message = message.Replace("[نام مشتری]", await GetFullNameAsync(system, token));
                }
                if (message.Contains("[تاریخ]"))
                {
                    message = message.Replace("[تاریخ]", Calendar.MiladiToCalture(GetDate()));
                }
                if (message.Contains("[شماره]"))
                {
                    // N0 adds group separators and no decimals. For example, 12345 becomes
                    // "12,345" under a culture that uses commas.
                    message = message.Replace("[شماره]", _id2.ToString("N0"));
                }
                if (message.Contains("[حساب فعلی]"))
                {
                    message = message.Replace("[حساب فعلی]", PacketParser.Utilities.AccountFormated(account, false));
                }
                if (message.Contains("[جمع اقلام]"))
                {
                    // This token and the next one both resolve to Sum. For example, Sum 1500000
                    // gives "1,500,000" for either token.
                    message = message.Replace("[جمع اقلام]", Sum.ToString("N0"));
                }
                if (message.Contains("[مبلغ]"))
                {
                    message = message.Replace("[مبلغ]", Sum.ToString("N0"));
                }
                if (message.Contains("[عنوان فروشگاه]"))
                {
                    message = message.Replace("[عنوان فروشگاه]", setting.CompanyInfo.CompanyTitle);
                }
                if (message.Contains("[تلفن فروشگاه]"))
                {
                    message = message.Replace("[تلفن فروشگاه]", setting.CompanyInfo.Telephone);
                }
                return message;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Loads the reception message template, fills it, and sends it to all numbers of the
        /// counterparty tafsil. The send is not awaited. The template is filled before the enable
        /// checks, so loading and filling happen even when sending is disabled.
        /// </summary>
        private async Task SendMessageAsync(EnSystem system, IMessageSender messageSender)
        {

            try
            {
                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var message = settings.Payamak.ReceptionMessage;
                message = await FillSsmsParametersAsync(system, message);
                // Nothing is sent if the filled message is empty, if DaryaftAccountStatus is
                // Disable, or if RunAfterInitializeProgram is false.
                if (string.IsNullOrEmpty(message) || settings.Payamak.DaryaftAccountStatus == PayamakSendStatus.Disable || settings.Payamak.RunAfterInitializeProgram == false)
                {
                    return;
                }
                // Every number of the tafsil is formatted for display and joined with commas. For
                // example, two numbers become "n1,n2".
                var mobiles =
                    string.Join(",", (await TafsilNumberBusiness.GetAsync(ContextGuid, _tafsilGuid))?.Select(p => p.NumberForDisplay()));

                // The 60_000 ms token gives the background send 60 seconds. Because Task.Run is
                // not awaited, a send failure does not reach the catch below.
                var token = new CancellationTokenSource(60_000).Token;
                _ = Task.Run(() => messageSender.SendSmsAsync(settings.Payamak.DaryaftAccountStatus, settings.Payamak.Account_ID,
                      message, mobiles, token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Collects every validation error rather than stopping at the first one, so one result
        /// lists all problems. Lenient rules apply for Server_14 and Unknown. An empty Guid is
        /// replaced as a side effect. The account check runs only when no relatedOrder is given.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, string tranName = "", Tuple<Document, Guid> relatedOrder = null, CancellationToken token = new CancellationToken())
        {
            // Advanced after each step, so the error log shows the last step reached before an
            // exception.
            int line = 0;
            using var monitor = new JaegerMonitor(nameof(CheckValidationAsync), MasterFile);
            var result = new ReturnedSaveFuncInfo();
            try
            {
                // The 2010-01-01 lower bound is skipped for Server_14 and Unknown, but the
                // 2099-01-01 upper bound applies to every system. For example, Server_14 with a
                // date in 2005 passes, while any system with a date in 2100 fails.
                if ((system != EnSystem.Server_14 && system != EnSystem.Unknown && Date < new DateTime(2010, 1, 1)) || Date > new DateTime(2099, 1, 1))
                {
                    result.AddError(system, "تاریخ وارد شده جهت برگه دریافت معتبر نمی باشد", "", nameof(CheckValidationAsync), MasterFile);
                }
                line = 1;

                if (TafsilGuid == Guid.Empty)
                {
                    result.AddError(system, "ردیف طرف حساب انتخاب شده جهت طرف حساب برگه دریافت معتبر نمی باشد و یا شما دسترسی به طرف حساب انتخاب شده ندارید", "", nameof(CheckValidationAsync), MasterFile);
                }
                line = 2;
                if (MoeinGuid == Guid.Empty)
                {
                    result.AddError(system, "حساب معین انتخاب شده جهت طرف حساب برگه دریافت معتبر نمی باشد و یا شما دسترسی به حساب معین انتخاب شده ندارید" + $"\r\nMoeinGuid:{MoeinGuid}",
                        "", nameof(CheckValidationAsync), MasterFile);
                }
                line = 3;
                // Fails only when all seven amounts are zero or negative. A single positive
                // amount, such as SumNaghd 100, passes. The check is skipped on delete and for
                // Server_14 and Unknown.
                if ((system != EnSystem.Server_14 && system != EnSystem.Unknown) && isDeleteAction == false && Sum <= 0 && SumBank <= 0 && SumBankHavale <= 0 && SumBankPos <= 0 && SumCheck <= 0 && SumEnteghal <= 0 && SumNaghd <= 0)
                {
                    result.AddError(system, "برگه دریافت با مبلغ صفر یا منفی قابل ثبت نمیباشد.", "", nameof(CheckValidationAsync), MasterFile);
                }
                line = 4;
                // A description is required only for non-temporary receptions on ordinary systems.
                if ((system != EnSystem.Server_14 && system != EnSystem.Unknown) && IsTemp == false && string.IsNullOrEmpty(Description))
                {
                    result.AddError(system, "بخش بابت سند دریافت تکمیل نشده", "", nameof(CheckValidationAsync), MasterFile);
                }
                line = 5;
                // The Guid is set here, before the sub-checks below run, so they and the account
                // change list use the final value.
                if (Guid == Guid.Empty)
                {
                    Guid = Guid.NewGuid();
                    if (system != EnSystem.Server_14)
                    {
                        result.AddInformation($"ReceptionBusiness=>Change Guid.Empty To New Guid {Guid}", "", nameof(CheckValidationAsync), MasterFile);
                    }
                }
                line = 6;
                result.AddReturnedValue(await CheckValidationChequeAsync(system, token, tranName), ReturnedState.Successful, nameof(CheckValidationAsync), MasterFile);
                line = 7;
                result.AddReturnedValue(await CheckValidationNaghdAsync(system, token, tranName), ReturnedState.Successful, nameof(CheckValidationAsync), MasterFile);
                line = 8;
                result.AddReturnedValue(await CheckValidationBankAsync(system, token, tranName), ReturnedState.Successful, nameof(CheckValidationAsync), MasterFile);
                line = 9;
                // The id2 value is awaited first and passed into the sanad check.
                result.AddReturnedValue(await CheckSanadValidationAsync(system, isDeleteAction, await GetId2Async(token, tranName), tranName, token, relatedOrder), ReturnedState.Successful, nameof(CheckValidationAsync), MasterFile);
                line = 10;
                if (system != EnSystem.Server_14 && system != EnSystem.Unknown && relatedOrder == null)
                {
                    // Builds the account changes this reception causes, keyed as SanadKhazane with
                    // this Guid, and checks them. When relatedOrder is supplied this step is
                    // skipped.
                    var lst = await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, new Tuple<Document, Guid>(Document.SanadKhazane, Guid));
                    result.AddReturnedValue(await Hesab.CheckAccountAsync(lst, system, ContextGuid,
                        token, tranName, Document.SanadKhazane, isDeleteAction), ReturnedState.Successful, nameof(CheckValidationAsync), MasterFile);
                    line = 11;
                }
            }
            catch (Exception e)
            {
                // An exception stops the remaining steps. Errors already collected are kept, and
                // the exception is added alongside them.
                Log.Error(e, $"The Error Line Is :{line}");
                result.AddReturnedValue(e, "", nameof(CheckValidationAsync), MasterFile);
            }
            return result;
        }
        /// <summary>
        /// Validates each entry of ListCheck and merges its result. A null entry adds an error and
        /// the loop moves on to the next item. A null or empty list returns an empty result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationChequeAsync(EnSystem system, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (ListCheck?.Any() == true)
                {
                    foreach (var item in ListCheck)
                    {
                        if (item == null)
                        {
                            res.AddError(system, "در لیست اسناد دریافتنی(چک مشتریان) مقدار نال موجود میباشد.",
                                "", nameof(CheckValidationChequeAsync), MasterFile);
                            continue;
                        }

                        res.AddReturnedValue(await item.CheckValidationAsync(system, false, token, tranName),
                            ReturnedState.Successful, nameof(CheckValidationChequeAsync), MasterFile);
                    }

                    return res;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "", nameof(CheckValidationChequeAsync), MasterFile);
            }
            return res;
        }
        /// <summary>
        /// Same pattern as the cheque check but for ListNaghd. Null entries add an error, each
        /// other item is validated, and a null or empty list yields an empty result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationNaghdAsync(EnSystem system, CancellationToken token,
             string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (ListNaghd?.Count > 0)
                {
                    foreach (var item in ListNaghd)
                    {
                        if (item == null)
                        {
                            res.AddError(system, "در لیست در یافتی های نقدی مقدار نال موجود میباشد.",
                                "", nameof(CheckValidationNaghdAsync), MasterFile);
                            continue;
                        }

                        res.AddReturnedValue(await item.CheckValidationAsync(system, token, tranName)
                            , ReturnedState.Successful
                            , nameof(CheckValidationNaghdAsync)
                            , MasterFile);
                    }

                    return res;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "", nameof(CheckValidationNaghdAsync), MasterFile);
            }

            return res;
        }
    }
}
