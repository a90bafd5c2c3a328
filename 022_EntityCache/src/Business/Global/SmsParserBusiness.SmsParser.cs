/*
 * Turns a bank SMS received from an Android phone into an accounting record. SmsParser tests one
 * message against one template: the sender must be in the template's number list, then the
 * template's regex pulls named groups into type, account, amount, date, balance and number.
 * ParseSmsAsync runs the message through each cached template. For the first match dated within
 * the last day, it calls SaveReception or SavePayment depending on IsReception and shows UI
 * notifications around the save. Both save paths build a document with one bank detail row for the
 * bank whose HesabNo equals the captured account number, and may then record the message through
 * UpdateProcessMessageListAsync.
 */
using System;
using System.Text.RegularExpressions;
using PacketParser;
using System.Collections.Generic;
using EntityCache.Business.Accounting;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Interfaces;
using PacketParser.Entities.HesabYar;

namespace EntityCache.Business.Global
{
    /// <summary>
    /// خواندن پیامکها و تبدیل به فرمت مورد نظر
    /// </summary>
    public class SmsParser
    {
        /// <summary>
        /// Built from the template's pattern for each parser instance; it stays null when the
        /// sender check returns early.
        /// </summary>
        private readonly Regex regex;
        #region key words
        /// <summary>
        /// Group names the template regex must define as named groups. A name the pattern lacks
        /// yields an empty string; for Amount and Balance that makes decimal.Parse throw, so the
        /// message does not count as a match.
        /// </summary>
        private const string _type = "Type";
        private const string _accountNumber = "AccountNumber";
        private const string _amount = "Amount";
        private const string _date = "Date";
        private const string _time = "Time";
        private const string _balance = "Balance";
        private const string _number = "Number";
        #endregion
        public string Type { get; private set; }
        public string AccountNumber { get; private set; }
        public decimal Amount { get; }
        public DateTime Date { get; }
        public decimal Balance { get; }
        /// <summary>
        /// Set only after every parse has succeeded, so true means all fields taken from the match
        /// are filled.
        /// </summary>
        public bool IsMatch { get; }
        public string SmsMessage { get; }
        public string SmsSender { get; }
        public string Number { get; }
        public bool IsReception { get; }

        public SmsParser(AndroidSms message, PacketParser.Entities.Accounting.SmsParserTemplate template)
        {
            try
            {
                // A sender absent from the template's RegexNumbers leaves the parser empty with
                // IsMatch false, and the regex is never built or run.
                if (!template.RegexNumbers.Contains(message.Sender)) return;
                var targetReplace = "aasdasdf";
                // Each '*' is swapped for a marker before Text.FixString and swapped back after,
                // so asterisks reach the regex unchanged whatever FixString does to that
                // character. The pattern gets the same treatment below so message and regex agree.
                SmsMessage = Text.FixString(message.Message.Replace("*", targetReplace)).Replace(targetReplace, "*");
                SmsSender = message.Sender;
                regex = new Regex(Text.FixString(template.StrRegex.Replace("*", targetReplace)).Replace(targetReplace, "*"));
                var m = regex.Match(SmsMessage);
                if (m.Success)
                {
                    Type = m.Groups[_type].Value;
                    AccountNumber = m.Groups[_accountNumber].Value;
                    // Commas are stripped before parsing, e.g. "1,250,000" becomes 1250000. A
                    // value that still fails to parse throws into the catch below, leaving IsMatch
                    // false.
                    Amount = decimal.Parse(m.Groups[_amount].Value.Replace(",", ""));
                    // When the pattern has no Time group, Groups returns an unsuccessful group
                    // with an empty Value, so the empty check below supplies the current clock
                    // time, unpadded, e.g. 9:5:3.
                    var strTime = m.Groups[_time]?.Value ?? "";
                    if (string.IsNullOrEmpty(strTime)) strTime = string.Format("{0}:{1}:{2}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    var strDate = m.Groups[_date].Value;
                    // The last argument is true for captured dates of five characters or fewer,
                    // such as "02/15", and false for "1402/02/15".
                    Date = Calendar.ShamsiToMiladi(strDate, strTime, "/", strDate.Length <= 5);
                    Balance = decimal.Parse(m.Groups[_balance].Value.Replace(",", ""));
                    IsMatch = true;
                    // Number is optional: a missing group gives an empty string and does not undo
                    // the match.
                    Number = m.Groups[_number].Value;
                    // A negative amount marks this message as a withdrawal without changing the
                    // shared template object.
                    IsReception = template.IsReception && Amount >= 0;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an invalid pattern or a parse error, is logged and
                // swallowed. The caller sees only IsMatch false, and fields set before the failure
                // keep their values.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Posts the sender, a match icon, the message and the template as JSON through a web
        /// message bot.
        /// </summary>
        private void SendLogToTelegram(AndroidSms message, PacketParser.Entities.Accounting.SmsParserTemplate template)
        {
            var icon = IsMatch ? "✅✅✅✅✅✅✅✅✅✅✅✅✅" : "❌❌❌❌❌❌❌❌❌❌❌❌❌";
            PacketParser.Entities.WebTelegramMessage.GetNp_DaldaRo_Android_sms_Parser_bot().Sent2web("#smsReceved\r\n\r\nsender:" + message.Sender + "\r\n" + icon + "\r\n"
                                                   + $"message:{message}\r\n"
                                                   + $"template:{Json.ToStringJson(template, true)}");
        }
    }
    /// <summary>
    /// پردازش پیامکهای بدست آمده از موبایل
    /// </summary>
    public class SmsParserBusiness
    {



        /// <summary>
        /// پردازش پیامک دریافت شده از موبایل
        /// </summary>
        /// <param name="androidCacheFactory"></param>
        /// <param name="message"></param>
        /// <param name="uiNotificationFactory"></param>
        /// <returns></returns>
        public static async Task<bool> ParseSmsAsync(AndroidCacheFactory androidCacheFactory, AndroidSms message,
                                                                IUiNotificationFactory uiNotificationFactory, CancellationToken token)
        {
            try
            {
                // A new SmsParser is built for each template. The loop ends at the first template
                // whose match carries a recent date.
                var templates = androidCacheFactory.SmsTemplateHelper.GetAll();
                foreach (var template in templates)
                {
                    var parser = new SmsParser(message, template);
                    if (parser.IsMatch)
                    {
                        // Only messages dated after this moment yesterday are saved. For example,
                        // at 10:00 an SMS dated 09:00 the day before is skipped and the next
                        // template is tried; dates in the future pass.
                        if (parser.Date > DateTime.Now.AddDays(-1))
                        {
                            var contextGuid = await androidCacheFactory.GetContextGuid();
                            if (parser.IsReception)
                            {
                                await uiNotificationFactory.DisplayAsync("پردازش پیامک واریز به حساب", "پیامک واریز به حساب بانکی در حال پردازش و ذخیره سازی میباشد.", PacketParser.Entities.ReturnedState.Information, default);
                                var saveInfo = await SaveReception(contextGuid, parser);
                                if (saveInfo.HasError) await uiNotificationFactory.DisplayAsync("پردازش پیامک واریز به حساب", "خطا در پردازش پیامک دریافت بانکی.\r\n" + saveInfo.ErrorMessage, PacketParser.Entities.ReturnedState.Error, default);
                                else await uiNotificationFactory.DisplayAsync("پردازش پیامک واریز به حساب", "پردازش پیامک واریز به حساب بانکی با موفقیت انجام شد.", PacketParser.Entities.ReturnedState.Success, default);
                            }
                            else if (!parser.IsReception)
                            {
                                await uiNotificationFactory.DisplayAsync("پردازش پیامک برداشت از حساب", "پیامک برداشت از حساب بانکی در حال پردازش و ذخیره سازی می باشد.", PacketParser.Entities.ReturnedState.Information, default);
                                var saveInfo = await SavePayment(contextGuid, parser);
                                if (saveInfo.HasError) await uiNotificationFactory.DisplayAsync("پردازش پیامک برداشت از حساب", "خطا در پزدازش پیامک دریافت بانکی.\r\n" + saveInfo.ErrorMessage, PacketParser.Entities.ReturnedState.Error, default);
                                else await uiNotificationFactory.DisplayAsync("پردازش پیامک برداشت از حساب", "پردازش پیامک برداشت از حساب بانکی با موفقیت انجام شد.", PacketParser.Entities.ReturnedState.Success, default);
                            }

                            // Returns true once a recent match has been handled, whether the save
                            // succeeded or not; the outcome reaches the user only through the
                            // notifications.
                            return true;
                        }
                    }
                }

                // No template matched with a date inside the last day.
                return false;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Failures in the cache, the context lookup or the notifications end processing
                // with false; the save methods catch their own errors.
                return false;
            }
        }


        /// <summary>
        /// ثبت پرداخت به صورت خودکار بعد از انجام عملیات خودپرداز
        /// </summary>
        /// <returns></returns>
        private static async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SavePayment(string contextGuid, SmsParser parser, CancellationToken token = default)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                var banks = await BankBusiness.GetAllAsync(contextGuid, token: token);
                // SingleOrDefault throws when two banks share the account number; that lands in
                // the catch and comes back as an error.
                var bankInfo = banks?.SingleOrDefault(p => p.HesabNo == parser.AccountNumber);
                // The message reports banksCounts as -1 when the bank list is null.
                if (bankInfo == null) throw new Exception("Bank info is null\r\nparser.AccountNumber:" + parser.AccountNumber + "\r\n"
                                                          + $"banksCounts:{banks?.Count() ?? -1}\r\n"
                                                          + "Parser:" + Json.ToStringJson(parser));

                // The payment is generated against the cashier's PardakhtSmsCustomerGuid, so a
                // cashier without one stops processing here.
                if (currentCashier.PardakhtSmsCustomerGuid == null)
                    throw new Exception("cashier default tafsilGuid is null or empty!\r\nsmsMessage does not proccesed!\r\nParser:" + Json.ToStringJson(parser));


                var pay = await PardakhtBusiness.GenerateNewWithDefaultsAsync(contextGuid, PacketParser.Entities.EnSystem.SadraCore, currentCashier.PardakhtSmsCustomerGuid, "ثبت اتومات با پردازش پیامک دریافتی از موبایل - " + parser.Type, null);
                pay.Date = parser.Date;
                // The detail row points at the bank found above and stores the SMS balance
                // negated, e.g. a balance of 5000 becomes -5000.
                var det = new PardakhtBankBusiness(contextGuid)
                {
                    DateM = parser.Date,
                    RowDesc = pay.Description,
                    Number = parser.Number,
                    TafsilGuid = bankInfo.Guid,
                    BankRealAccount = -parser.Balance
                };
                det.SetPrice(PacketParser.Entities.EnSystem.SadraCore, parser.Amount);
                pay.AddToDetList(det, PacketParser.Entities.EnSystem.Global, token);
                pay.MetaData.Message = parser.SmsMessage;
                var result = await pay.SaveAsync(PacketParser.Entities.EnSystem.Global, false, token: token);

                // A failed save is repeated with IsTemp set. ret still receives the first result,
                // so the caller sees the error even if the temporary save succeeds.
                if (result.HasError)
                {
                    pay.IsTemp = true;
                    await pay.SaveAsync(PacketParser.Entities.EnSystem.Global, false, token: token);
                }

                ret.AddReturnedValue(result);

                // Runs even when the save failed, since nothing above throws on that error;
                // SaveReception stops before this call instead.
                await UpdateProcessMessageListAsync(contextGuid, parser);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// ثبت دریافت به صورت خودکار بعد از انجام عملیات خودپرداز
        /// </summary>
        /// <param name="parser"></param>
        /// <returns></returns>
        private static async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveReception(string contextGuid, SmsParser parser, CancellationToken token = default)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                var banks = await BankBusiness.GetAllAsync(contextGuid, token: token);
                var bankInfo = banks?.SingleOrDefault(p => p.HesabNo == parser.AccountNumber);
                // Unlike SavePayment, a missing bank returns an error directly, without throwing
                // or logging.
                if (bankInfo == null) return ret.AddError("حساب بانکی یافت نشد");
                if (currentCashier.ReceptionSmsCustomerGuid == null)
                    throw new Exception("cashier default tafsilGuid is null or empty!\r\nsmsMessage does not proccesed!\r\nParser:" + Json.ToStringJson(parser));

                var en = await ReceptionBusiness.GenerateNewWithDefaultsAsync(contextGuid, PacketParser.Entities.EnSystem.SadraCore, currentCashier.ReceptionSmsCustomerGuid, "ثبت اتومات با پردازش پیامک دریافتی از موبایل -" + parser.Type);
                en.Date = parser.Date;
                var det = new ReceptionHavaleBusiness(contextGuid)
                {
                    Date = parser.Date,
                    Description = "",
                    Number = parser.Number,
                    PAN = "",
                    RRN = "",
                    MerchantId = "",
                    MessageId = "",
                    STAN = "",
                    HavaleType = PacketParser.Entities.ENHavaleType.None,
                    TafsilGuid = bankInfo.Guid,
                    BankRealAccount = -parser.Balance
                };

                det.SetPrice(PacketParser.Entities.EnSystem.SadraCore, parser.Amount);
                en.AddToDetList(det, PacketParser.Entities.EnSystem.SadraCore, token: token);
                en.MetaData.Message = parser.SmsMessage;
                var saveInfo = await en.SaveAsync(PacketParser.Entities.EnSystem.Global, true, token: token);
                ret.AddReturnedValue(saveInfo);
                // Throwing on a save error skips UpdateProcessMessageListAsync, so a failed
                // reception is not added to the processed list.
                saveInfo.throwExceptionIfError();
                await UpdateProcessMessageListAsync(contextGuid, parser);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        /// <summary>
        /// آپدیت پیامکهای پردازش شده
        /// </summary>
        /// <param name="parser"></param>
        /// <returns></returns>
        private static async Task UpdateProcessMessageListAsync(string contextGuid, SmsParser parser)
        {
            try
            {
                // The processed list is stored as JSON in local settings under processSmsMessages;
                // a null result is replaced by an empty list.
                var baseMessages = Json.FromJson<List<AndroidSms>>(await LocalSettingBusiness.GetAsync(contextGuid, "processSmsMessages", printToLogIfKeyNotFound: true));
                if (baseMessages == null) baseMessages = new List<AndroidSms>();
                // Entries older than three days are dropped, which keeps the stored list small.
                // Entries added here get ProcessDate at creation, so they are kept for three days.
                baseMessages = baseMessages.Where(p => p.ProcessDate > DateTime.Now.AddDays(-3)).ToList();
                // Only the message text and sender are stored, under a new Guid.
                baseMessages.Add(new AndroidSms() { Guid = Guid.NewGuid(), Message = parser.SmsMessage, Sender = parser.SmsSender });
                await LocalSettingBusiness.SaveAsync(contextGuid, "processSmsMessages", baseMessages.ToStringJson());
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }
    }
}
