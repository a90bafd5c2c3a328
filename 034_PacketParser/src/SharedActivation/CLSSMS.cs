/*
 * Builds software activation codes from a license record (ILkInfo) and a software serial, then
 * delivers them by SMS through SmsSender. SendActivationCodeAsync is the entry point. It always
 * sends the per-license messages built by ActivationCode. For mobiles in the fixed Mobiles list it
 * also sends the all-module message built by FullActivationCode. Every text sent goes out once on
 * each of the two sender lines, the sends run concurrently, and each method wraps its work in a
 * try/catch that reports failures through a ReturnedSaveFuncInfo. End-user messages are also
 * recorded in ActivationTBL when the license serial is positive.
 */
using EntityCache.Business.Department;
using PacketParser;
using PacketParser.Activation;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Entities.Interfaces.Department;
using Serilog;
using SharedActivation.LKLogics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using WebSmsStandard;

namespace SharedActivation
{
    /// <summary>
    /// Holds no instance state; all members are static and share only the constants and the Mobiles
    /// list.
    /// </summary>
    public class CLSSMS
    {
        #region Constants

        /// <summary>
        /// First of the two sender lines; each SmsSender call in this class uses one of these two
        /// constants.
        /// </summary>
        private const string SMSSenderLine = "30000000000001";
        private const string SMSSenderLine2 = "30000001";

        #endregion Constants

        #region Properties

        /// <summary>
        /// Mobiles that additionally receive the full all-module message. Matching is an exact
        /// string comparison with List.Contains, so each number appears in three spellings: bare,
        /// with a leading 0, and with a leading 98. A new list is built on every read.
        /// </summary>
        private static List<string> Mobiles
        {
            get
            {
                List<string> data = new List<string>()
                {
                    "9120000001"
                    , "9120000002"
                    , "9120000003"
                    , "9120000004"
                    , "9120000005"
                    , "9120000006"
                    , "9120000007"
                    , "9120000008"
                    , "9120000009"
                    , "09120000001"
                    , "09120000002"
                    , "09120000003"
                    , "09120000004"
                    , "09120000005"
                    , "09120000006"
                    , "09120000007"
                    , "09120000008"
                    , "09120000009"
                    , "989120000001"
                    , "989120000002"
                    , "989120000003"
                    , "989120000004"
                    , "989120000005"
                    , "989120000006"
                    , "989120000007"
                    , "989120000008"
                    , "989120000009"
                };
                return data;
            }
        }

        #endregion Properties

        #region Senders

        /// <summary>
        /// Normalizes and validates the sender number and panel: FixString, then Trim, then
        /// RemoveNoNumbers to keep digits only. An empty value after trimming returns an error
        /// result before any digit stripping. The result carries only validation errors or a caught
        /// exception.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> SendSmsAsync(ILkInfo lkInfo, string SenderNumber, string panel, ICusDal cusDal)
        {
            ReturnedSaveFuncInfo RetInfo = new ReturnedSaveFuncInfo();
            // Progress marker written into the error log, so a logged failure shows which step was
            // reached (1 after trimming, 3 after the sender is stripped, 5 during the panel
            // strip).
            int ll = 0;
            try
            {
                panel = panel?.FixString()?.Trim();
                SenderNumber = SenderNumber?.FixString()?.Trim();
                ll = 1;
                if (string.IsNullOrEmpty(SenderNumber))
                    return Task.FromResult(RetInfo.AddError("sender number is null or empty!"));
                if (string.IsNullOrEmpty(panel))
                    return Task.FromResult(RetInfo.AddError("panel is null or rmpty!"));
                ll = 3;
                SenderNumber = PacketParser.Text.RemoveNoNumbers(SenderNumber);
                ll = 5;
                panel = PacketParser.Text.RemoveNoNumbers(panel);
            }
            catch (Exception ex)
            {
                // The log line serializes lkInfo, so this path expects a non-null lkInfo.
                Log.Error(ex, $"Line:{ll}/SenderNumber:{SenderNumber}/lkInfo:{lkInfo.ToStringJson()}/panel:{panel}");
                RetInfo.AddReturnedValue(ex);
            }

            return Task.FromResult(RetInfo);
        }

        /// <summary>
        /// Starts the private full-code send (only for listed mobiles) and the end-user send as
        /// parallel tasks, awaits both, and merges their results into one ReturnedSaveFuncInfo
        /// through AddReturnedValue.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SendActivationCodeAsync(ILkInfo lkInf, string SoftSerial, string Mobile, ICusDal cusDal)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                // Membership uses the exact string passed in, so a number written in a fourth form
                // would not match the list.
                if (Mobiles.Contains(Mobile))
                {
                    if (lkInf?.ExpireDate > DateTime.Now)
                    {
                        tasks.Add(SendPrivateMessageAsync(lkInf!, SoftSerial, Mobile, cusDal));
                    }
                    else
                    {
                        tasks.Add(SendPrivateMessageAsync(lkInf!, SoftSerial, Mobile, cusDal));
                    }
                }
                // Added for every caller, listed or not, so a listed mobile receives both the full
                // message and the license-specific messages.
                tasks.Add(SendActivationCode2EndUserAsync(lkInf, SoftSerial, Mobile, cusDal));
                ret.AddReturnedValue(await Task.WhenAll(tasks));

            }
            catch (Exception ex)
            {
                // An exception from either task surfaces here through await Task.WhenAll. It is
                // logged and returned in the result, never rethrown.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sends one free-text message on both sender lines at once. Only the first line's
        /// reference-id array decides the outcome: null gives an error, any id of zero or below
        /// gives an error listing all ids, otherwise an information entry lists them. The second
        /// line's send is awaited, but its ids are not inspected.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SendSmsAsync(string mob, string message, System.Threading.CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var sender1 = SmsSender.SendSmsAsync("<sms-username>", "<sms-password>", "<sms-domain>", message, mob, SMSSenderLine, token);
                var senders = SmsSender.SendSmsAsync("<sms-username>", "<sms-password>", "<sms-domain>", message, mob, SMSSenderLine2, token);
                // Waiting on both tasks first means a fault on either line throws into the catch
                // before the result check. The later awaits of sender1 then read an already
                // completed task.
                await Task.WhenAll(new Task[] { sender1, senders });
                if (await sender1 == null)
                    return ret.AddError("sendSms result refrencedId is null!!");
                else if ((await sender1).Any(p => p <= 0))
                {
                    long[] refrencedIDs = await sender1;
                    ret.AddError($"message has been sent by error\r\nrefremnceIds:{string.Join(",", refrencedIDs)}");
                }
                else
                    ret.AddInformation($"message has been sent successfully!\r\nrefrencedIds:{string.Join(",", await sender1)}");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sends each message from ActivationCode on both sender lines and writes an ActivationTBL
        /// row for each send. lkInfo is dereferenced without a null check in the loops. That is
        /// reached only when ActivationCode returned a non-empty list, which requires a non-null
        /// lkInfo with LKSerial above zero.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SendActivationCode2EndUserAsync(ILkInfo lkInfo, string soft, string mob, ICusDal cusDal, System.Threading.CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var msg = ActivationCode(lkInfo, soft, cusDal);
                List<Task> taskList = new List<Task>();
                // An empty list means LKSerial was not positive, so nothing is sent or logged.
                if (msg == null || !msg.Any())
                    return ret.AddError("message is null or empty!");
                // First pass, on the first sender line. Its send tasks are collected but not
                // awaited here, so they run while the log rows are saved.
                foreach (string item in msg)
                {
                    // Blank entries are skipped both for sending and for logging.
                    if (string.IsNullOrEmpty(item?.Trim())) continue;
                    taskList.Add(SmsSender.SendSmsAsync("<sms-username>", "<sms-password>", "<sms-domain>", item, mob, SMSSenderLine, token));
                    ActivationTBL log = new ActivationTBL
                    {
                        LKSerial = lkInfo.LKSerial,
                        SoftSerial = soft,
                        OutputMsg = item,
                        Number = mob,
                        ExpiredDateM = lkInfo?.ExpireDate ?? DateTime.Now,
                        RefrencedID = 0,
                        ST = 0
                    };
                    // Rows are saved with RefrencedID and ST set to 0, because the send tasks have
                    // not completed when the row is written.
                    if (log.LKSerial > 0) await ClsActivationTBL.SaveAsync("SendActivationCode2EndUser", log);
                }
                if (msg == null || !msg.Any())
                    return ret.AddError("msg list is null or empty!");
                // Second pass, on the second sender line, with the same skip rule and a row per
                // send. These rows use a different source label from the first pass.
                foreach (string item in msg)
                {
                    if (string.IsNullOrEmpty(item?.Trim()) || item == null) continue;
                    taskList.Add(SmsSender.SendSmsAsync("<sms-username>", "<sms-password>", "<sms-domain>", item, mob, SMSSenderLine2, token));
                    ActivationTBL log = new ActivationTBL
                    {
                        LKSerial = lkInfo.LKSerial,
                        SoftSerial = soft,
                        OutputMsg = item,
                        Number = mob,
                        ExpiredDateM = lkInfo?.ExpireDate ?? DateTime.Now,
                        RefrencedID = 0,
                        ST = 0
                    };
                    if (log.LKSerial > 0) await ClsActivationTBL.SaveAsync("ClsSms.SendActivationCode2EndUser", log);
                    // Awaits every send queued so far, including all first-pass sends. After the
                    // last item, every send from both passes has finished, and a failed send is
                    // thrown into the catch.
                    await Task.WhenAll(taskList);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Builds the all-module message and sends that single text on both lines concurrently. The
        /// result carries an error only if building or sending throws; the returned reference ids
        /// are not checked.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SendPrivateMessageAsync(ILkInfo lk, string soft, string mob, ICusDal cusDal, System.Threading.CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                string msg = FullActivationCode(lk, soft, cusDal);
                var t1 = SmsSender.SendSmsAsync("<sms-username>", "<sms-password>", "<sms-domain>", msg, mob, SMSSenderLine, token);
                var t2 = SmsSender.SendSmsAsync("<sms-username>", "<sms-password>", "<sms-domain>", msg, mob, SMSSenderLine2, token);
                await Task.WhenAll(new Task[] { t1, t2 });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion Senders

        #region ActivationCode

        /// <summary>
        /// Builds a label listing of the license's enabled features, one CRLF-terminated line each.
        /// It covers the accounting tier, the production, scale and barcode flags, the
        /// attendance/payroll level, and the description. With a null inf, every ?. comparison is
        /// false, so the result is an empty string. Example: Motavaset with Tolid and BarCode set
        /// gives three lines.
        /// </summary>
        private static string AdminActivationCode_Information(ILkInfo? inf, string soft, ICusDal cusDal)
        {
            string ls_return = "";
            if (inf?.TypeAccounting == ENCode.Sade)
                ls_return += "ساده\r\n";
            else if (inf?.TypeAccounting == ENCode.Motavaset)
                ls_return += "متوسط\r\n";
            else if (inf?.TypeAccounting == ENCode.Pishrafteh)
                ls_return += "پیشرفته\r\n";
            else if (inf?.TypeAccounting == ENCode.Jame)
                ls_return += "جامع\r\n";
            if (inf?.Tolid == true)
                ls_return += "تولید\r\n";
            if (inf?.Scale == true)
                ls_return += "ترازو\r\n";
            if (inf?.BarCode == true)
                ls_return += "بارکد\r\n";
            // Only three of the TypeHozor values get a label here; any other value adds nothing.
            if (inf?.Hozor_Hoghogh == TypeHozor.HoghoghOverTime)
                ls_return += "حضورغیاب+حقوق دستمزد\r\n";
            else if (inf?.Hozor_Hoghogh == TypeHozor.HoghoghAndDastmozd)
                ls_return += "حقوق دستمزد\r\n";
            else if (inf?.Hozor_Hoghogh == TypeHozor.Hozor_Tardod)
                ls_return += "حضورغیاب\r\n";
            else { }
            // Reaching the append means inf?.Description was non-empty, so inf is non-null at that
            // point.
            if (!string.IsNullOrEmpty(inf?.Description))
                ls_return += inf.Description + "\r\n";
            return ls_return;
        }

        /// <summary>
        /// Returns the SMS texts for one license, one list element per SMS. The first element holds
        /// the codes for each enabled module. When support has expired, or has fewer than 60 days
        /// left, two more elements follow: a notice and a renewal text. An empty list means no
        /// license with a positive LKSerial was given.
        /// </summary>
        private static List<string> ActivationCode(ILkInfo lkInfo, string SoftSerialNumber, ICusDal cusDal)
        {
            List<string> ls_return = new List<string>();

            // For a null lkInfo, null > 0 is false, so this also returns the empty list.
            if (!(lkInfo?.LKSerial > 0))
                return ls_return;
            #region CheckSMS

            // When the license check fails, its error message becomes the only element, so the
            // caller sends that text to the user instead of codes.
            ReturnedSaveFuncInfo ret = LkInfoBusiness.Check(SoftSerialNumber, lkInfo!);

            if (ret.HasError)
            {
                ls_return.Add(ret.ErrorMessage);
                return ls_return;
            }
            #endregion CheckSMS

            // AppendLine plus the explicit "\r\n" leaves a blank line between module entries in
            // the SMS.
            StringBuilder ls = new StringBuilder(100000);
            // At most one accounting tier code is added; ENCode.No adds none.
            if (lkInfo.TypeAccounting == ENCode.Sade)
                ls.AppendLine("ساده:" + ClsActivation.Accounting_Sade(SoftSerialNumber, lkInfo.LKSerial.ToString(),
                    lkInfo.AccountingPackage, lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
            else if (lkInfo.TypeAccounting == ENCode.Motavaset)
                ls.AppendLine("متوسط:" + ClsActivation.Accounting_Motavaset(SoftSerialNumber, lkInfo.LKSerial.ToString(),
                    lkInfo.AccountingPackage, lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
            else if (lkInfo.TypeAccounting == ENCode.Pishrafteh)
                ls.AppendLine("پیشرفته:" + ClsActivation.Accounting_Pishrafteh(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.AccountingPackage,
                    lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
            else if (lkInfo.TypeAccounting == ENCode.Jame)
                ls.AppendLine("جامع:" + ClsActivation.Accounting_Jame(SoftSerialNumber, lkInfo.LKSerial.ToString(),
                    lkInfo.AccountingPackage, lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
            else if (lkInfo.TypeAccounting == ENCode.No) { }
            // Production and barcode codes use the accounting package and the accounting network
            // count, not their own values.
            if (lkInfo.Tolid)
                ls.AppendLine("تولید:" + ClsActivation.Tolid(SoftSerialNumber, lkInfo.LKSerial.ToString(),
                    lkInfo.AccountingPackage, lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
            if (lkInfo.BarCode)
                ls.AppendLine("بارکد:" + ClsActivation.BarCode(SoftSerialNumber, lkInfo.LKSerial.ToString(),
                    lkInfo.AccountingPackage, lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
            // The scale code takes ScaleCount and Net_Scales instead of the accounting package and
            // count.
            if (lkInfo.Scale)
                ls.AppendLine("ترازو:" + ClsActivation.Scale(SoftSerialNumber, lkInfo.LKSerial.ToString(),
                    lkInfo.ScaleCount, lkInfo.MaxActivationDays, lkInfo.Net_Scales, lkInfo.ExpireDate) + "\r\n");
            // One payroll level code is chosen from Hozor_Hoghogh, each built with HozoorType and
            // Net_Hozor. A value outside these five adds nothing.
            if (lkInfo.Hozor_Hoghogh == TypeHozor.Hozor_Tardod)
                ls.AppendLine("حقوق1:" + ClsActivation.Level1(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType,
                    lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
            else if (lkInfo.Hozor_Hoghogh == TypeHozor.HoghoghAndDastmozd)
                ls.AppendLine("حقوق2:" + ClsActivation.Level2(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType,
                    lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
            else if (lkInfo.Hozor_Hoghogh == TypeHozor.HoghoghOverTime)
                ls.AppendLine("حقوق3:" + ClsActivation.Level3(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType,
                    lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
            else if (lkInfo.Hozor_Hoghogh == TypeHozor.HoghoghNobatCari)
                ls.AppendLine("حقوق4:" + ClsActivation.Level4(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType,
                    lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
            else if (lkInfo.Hozor_Hoghogh == TypeHozor.HoghoghAll_New)
                ls.AppendLine("حقوق5:" + ClsActivation.Level5(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType,
                    lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
            // For this one serial, the shown expiry is ten days from now, converted with
            // MiladiToShamsi, instead of the stored ExpireDateSh.
            if (lkInfo.LKSerial == 1234567890)
                ls.AppendLine("تاریخ انقضاء پشتیبانی شما:" + (DateTime.Now.AddDays(10)).MiladiToShamsi());
            else
                ls.AppendLine("تاریخ انقضاء پشتیبانی شما:" + lkInfo.ExpireDateSh);
            ls_return.Add(ls.ToString());

            // The notice text is chosen from the remaining support time. TimeSpan.Days truncates,
            // so an expiry 59 days and 23 hours away counts as 59 and gets the near-expiry notice.
            // An expiry 90 days away gets none. The past-expiry case is tested first.
            string cn = "";
            if (DateTime.Now > lkInfo.ExpireDate)
                cn = "مشترک گرامی مدت زمان قرارداد پشتیبانی شما به پایان رسیده است.\r\nخواهشمند است جهت تمدید قرارداد پشتیبانی هرچه سریع تر اقدام نمایید\r\nبا تشکر شرکت نمونه\r\n02100000000\r\nwww.vendor.example";
            else if ((lkInfo.ExpireDate - DateTime.Now).Days < 60)
                cn = "مشترک گرامی پشتیبانی نرم افزاری شما به زودی به اتمام میرسد\r\nخواهشمند است جهت جلوگیری از قطع خدمات نسبت به تمدید قرارداد هرچه سریع تر اقدام نمایید.\r\nبا تشکر شرکت نمونه\r\n02100000000\r\nwww.vendor.example";
            // The notice and the renewal text are added together or not at all, so the list has
            // either one or three elements.
            if (cn.Trim() != "")
            {
                ls_return.Add(cn);
                // The renewal text joins LKSerial and the software serial directly, with no
                // separator, and ends with the stored expiry date.
                string lx = "لطفا جهت تمدید به آدرس ذیل مراجعه نمایید:\r\nhttps://crm.vendor.example/extend/code/" + lkInfo.LKSerial.ToString() +
                 SoftSerialNumber + "\r\nتاریخ انقضاء پشتیبانی شما:" + lkInfo.ExpireDateSh;
                ls_return.Add(lx);
            }

            return ls_return;
        }

        /// <summary>
        /// Builds one text holding codes for every module, regardless of which modules the license
        /// has. Each code uses the standard package, a one-day validity and an expiry one day from
        /// now. The text ends with the LK and Soft lines.
        /// </summary>
        private static string FullActivationCode(ILkInfo lkInfo, string SoftSerialNumber, ICusDal cusDal)
        {
            var ls = new StringBuilder(100000);
            // Network counts default to 0 and the scale count to 1. A license value replaces a
            // default only when it is positive, so zero or negative stored counts fall back to
            // these defaults.
            int Net_Accounting = 0, Net_Hozor = 0, Net_Scales = 0, ScaleCount = 1;
            int days = 1;
            // This guard covers only the count overrides. lkInfo.LKSerial is read unconditionally
            // below, so a null lkInfo throws. In SendPrivateMessageAsync that exception is caught
            // and returned as the result.
            if (lkInfo?.LKSerial > 0)
            {
                if (lkInfo.Net_Accounting > 0)
                    Net_Accounting = lkInfo.Net_Accounting;
                if (lkInfo.Net_Hozor > 0)
                    Net_Hozor = lkInfo.Net_Hozor;
                if (lkInfo.Net_Scales > 0)
                    Net_Scales = lkInfo.Net_Scales;
                if (lkInfo.ScaleCount > 0)
                    ScaleCount = lkInfo.ScaleCount;
            }
            // days is 1, so every code below is issued with one activation day and an expiry one
            // day ahead. The counts are cast to short to match the generator signatures.
            ls.AppendLine("پیشرفته:" + ClsActivation.Accounting_Pishrafteh(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Standard,
                (short)days, (short)(Net_Accounting), DateTime.Now.AddDays(days)) + "\r\n");
            ls.AppendLine("پیشرفته:" + ClsActivation.Accounting_Pishrafteh(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Standard,
                (short)days, (short)(Net_Accounting), DateTime.Now.AddDays(days)) + "\r\n");
            ls.AppendLine("متوسط:" + ClsActivation.Accounting_Motavaset(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Standard,
                (short)days, (short)(Net_Accounting), DateTime.Now.AddDays(days)) + "\r\n");
            ls.AppendLine("ساده:" + ClsActivation.Accounting_Sade(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Standard,
                (short)days, (short)(Net_Accounting), DateTime.Now.AddDays(days)) + "\r\n");
            // The barcode and production codes take the accounting network count, like the
            // accounting tiers.
            ls.AppendLine("بارکد:" + ClsActivation.BarCode(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Standard,
                (short)days, (short)(Net_Accounting), DateTime.Now.AddDays(days)) + "\r\n");
            ls.AppendLine("تولید:" + ClsActivation.Tolid(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Standard,
                (short)days, (short)(Net_Accounting), DateTime.Now.AddDays(days)) + "\r\n");
            // The scale code uses the resolved ScaleCount and Net_Scales.
            ls.AppendLine("ترازو:" + ClsActivation.Scale(SoftSerialNumber, lkInfo.LKSerial.ToString(), (short)ScaleCount,
                (short)days, (short)(Net_Scales), DateTime.Now.AddDays(days)) + "\r\n");
            // The five payroll levels are all generated with the standard attendance package and
            // the attendance network count.
            ls.AppendLine("حقوق1:" + ClsActivation.Level1(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Standard,
                (short)days, (short)(Net_Hozor), DateTime.Now.AddDays(days)) + "\r\n");
            ls.AppendLine("حقوق2:" + ClsActivation.Level2(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Standard,
                (short)days, (short)(Net_Hozor), DateTime.Now.AddDays(days)) + "\r\n");
            ls.AppendLine("حقوق3:" + ClsActivation.Level3(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Standard,
                (short)days, (short)(Net_Hozor), DateTime.Now.AddDays(days)) + "\r\n");
            ls.AppendLine("حقوق4:" + ClsActivation.Level4(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Standard,
                (short)days, (short)(Net_Hozor), DateTime.Now.AddDays(days)) + "\r\n");
            ls.AppendLine("حقوق5:" + ClsActivation.Level5(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Standard,
                (short)days, (short)(Net_Hozor), DateTime.Now.AddDays(days)) + "\r\n");
            // The renewal code uses the accounting parameters.
            ls.AppendLine("تمدید:" + ClsActivation.Tamdid(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Standard,
                (short)days, (short)(Net_Accounting), DateTime.Now.AddDays(days)) + "\r\n");
            // The plain license and software serials are appended after the codes.
            ls.AppendLine("LK:" + lkInfo.LKSerial.ToString() + "\r\n");
            ls.AppendLine("Soft:" + SoftSerialNumber + "\r\n");
            return ls.ToString();
        }


        #endregion ActivationCode
    }
}
