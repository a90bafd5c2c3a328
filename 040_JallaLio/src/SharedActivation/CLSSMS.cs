/*
 * Builds activation-code texts from an ILkInfo record and sends them by SMS through SmsSender over
 * two sender lines. SendActivationCodeAsync is the entry point. It always runs
 * SendActivationCode2EndUserAsync, which sends the texts from ActivationCode and records each one
 * in the activation table. For a mobile listed in Mobiles, it also runs SendPrivateMessageAsync
 * with the all-module text from FullActivationCode. Sends run as concurrent tasks gathered with
 * Task.WhenAll. The public and sending methods catch exceptions and fold them into the
 * ReturnedSaveFuncInfo they return rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.DataAccess;
using EntityCache.DataAccess.Department;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Department;
using PacketParser.Entities.Department;
using EntityCache.Business.Department;
using System.Text;
using WebSmsStandard;
using SharedActivation.LKLogics;
using Serilog;

namespace SharedActivation;

public class CLSSMS
{

    /// <summary>
    /// Rebuilt on every read. Each number appears in three spellings (bare, with a leading 0, with
    /// a leading 98) because List.Contains matches exact strings only, so a mobile written any
    /// other way, such as with a plus sign or spaces, is not matched.
    /// </summary>
    private static List<string> Mobiles
    {
        get
        {
            return new List<string>()
            {
            "9120000001","9120000002","9120000003","9120000004","9120000005","9120000006","9120000007","9120000008","9120000009",
            "09120000001","09120000002","09120000003","09120000004","09120000005","09120000006","09120000007","09120000008","09120000009",
            "989120000001","989120000002","989120000003","989120000004","989120000005","989120000006","989120000007","989120000008","989120000009",
            };
        }
    }
    /// <summary>
    /// Trims and validates the sender number and panel, returning a warning result when either is
    /// null or empty after trimming; otherwise the result holds no errors unless a step throws.
    /// lkInfo is read only when writing the error log.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SendSmsAsync(ILkInfo lkInfo, string SenderNumber, string panel, ICusDal cusDal)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        // Step marker written into the error log, so a caught exception shows how far the method
        // got: 0 before trimming, 1 at the checks, 3 and 5 at the later steps.
        int line = 0;
        try
        {
            // Trimmed before the checks so that a whitespace-only value counts as empty.
            panel = panel?.FixString()?.Trim();
            SenderNumber = SenderNumber?.FixString()?.Trim();

            line = 1;
            if (String.IsNullOrEmpty(SenderNumber))
                return ret.AddError(EnSystem.TxtWarning, "sender number is null or empty!");
            if (String.IsNullOrEmpty(panel))
                return ret.AddError(EnSystem.TxtWarning, "panel is null or rmpty!");
            line = 3;
            SenderNumber = SenderNumber.RemoveNoNumbers();
            line = 5;
            panel = panel.RemoveNoNumbers();
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"Line:{line}/SenderNumber:{SenderNumber}/lkInfo:{lkInfo.ToStringJson()}/panel:{panel}");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }

    /// <summary>
    /// Each message in the sending methods goes out once through each of these two sender lines.
    /// </summary>
    const string SMSSenderLine = "30000000000001";
    const string SMSSenderLine2 = "30000002";
    /// <summary>
    /// A mobile that exactly matches an entry in Mobiles also gets the full all-module text. The
    /// end-user texts are queued for every mobile, and both sends run concurrently.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SendActivationCodeAsync(ILkInfo lkInf, string SoftSerial, string Mobile, ICusDal cusDal)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>();
            if (Mobiles.Contains(Mobile))
            {
                if (lkInf != null && lkInf?.ExpireDate > System.DateTime.Now)
                {
                    taskList.Add(SendPrivateMessageAsync(lkInf, SoftSerial, Mobile, cusDal));
                }
                else
                {
                    taskList.Add(SendPrivateMessageAsync(lkInf, SoftSerial, Mobile, cusDal));
                }
            }

            taskList.Add(SendActivationCode2EndUserAsync(lkInf, SoftSerial, Mobile, cusDal));

            // Waits for every queued send and passes the array of their results to
            // ret.AddReturnedValue.
            ret.AddReturnedValue(await Task.WhenAll(taskList));

        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }
        return ret;
    }

    /// <summary>
    /// Sends one free-text message to mob over both lines at once. Only the first line's reference
    /// ids decide the outcome: null returns a warning, any id of zero or less adds a warning
    /// listing the ids, and otherwise an information entry is added. For example, ids [105, 0] give
    /// the warning. The second line's ids are not examined.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SendSmsAsync(string mob, string message)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            var sender1 = SmsSender.SendSmsAsync("<SMS_USER>", "<SMS_PASSWORD>", "<SMS_DOMAIN>", message, mob, SMSSenderLine);
            var sender2 = SmsSender.SendSmsAsync("<SMS_USER>", "<SMS_PASSWORD>", "<SMS_DOMAIN>", message, mob, SMSSenderLine2);
            // Both sends must finish before the result is read; a failure in either is rethrown
            // here and handled by the catch.
            await Task.WhenAll(new Task<long[]>[] { sender1, sender2 });
            if ((await sender1) == null)
                return ret.AddError(EnSystem.TxtWarning, "sendSms result refrencedId is null!!");
            else if ((await sender1).Any(p => p <= 0))
                ret.AddError(EnSystem.TxtWarning, "message has been sent by error\r\nrefremnceIds:" + string.Join(",", await sender1));
            else
                ret.AddInformation("message has been sent successfully!\r\nrefrencedIds:" + string.Join(",", await sender1));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }
        return ret;
    }

    /// <summary>
    /// Sends each non-blank text from ActivationCode to mob, first over SMSSenderLine and then over
    /// SMSSenderLine2, storing an ActivationTBL row per text and line when LKSerial is positive.
    /// For example, three texts queue six sends and save up to six rows. A null lkInfo, or one
    /// whose LKSerial is not positive, makes ActivationCode return an empty list, so the method
    /// returns at the first check before lkInfo.LKSerial is read.
    /// </summary>
    private static async Task<ReturnedSaveFuncInfo> SendActivationCode2EndUserAsync(ILkInfo lkInfo, string soft, string mob, ICusDal cusDal)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            var msg = ActivationCode(lkInfo, soft, cusDal);
            List<Task> taskList = new List<Task>();
            if (msg == null || !msg.Any())
                return ret.AddError(EnSystem.TxtWarning, "message is null or empty!");

            foreach (var ms in msg)
            {
                if (!string.IsNullOrEmpty(ms?.Trim()))
                {
                    // Queued without awaiting; these first-line sends are awaited together with
                    // the second-line ones further down.
                    taskList.Add(SmsSender.SendSmsAsync("<SMS_USER>", "<SMS_PASSWORD>", "<SMS_DOMAIN>", ms, mob, SMSSenderLine));
                    var actTBL = new ActivationTBL
                    {
                        LKSerial = lkInfo.LKSerial,
                        SoftSerial = soft,
                        OutputMsg = ms,
                        Number = mob,
                        ExpiredDateM = lkInfo?.ExpireDate ?? DateTime.Now,
                        RefrencedID = 0,
                        ST = 0
                    };
                    // Rows are saved only for a positive LKSerial. The first SaveAsync argument
                    // labels the send path, and it differs between the two loops.
                    if (actTBL.LKSerial > 0)
                    {
                        // Each save is awaited before the next text is handled, so rows are
                        // written in message order.
                        await PacketParser.Activation.ClsActivationTBL.SaveAsync("SendActivationCode2EndUser", actTBL);
                    }
                }
            }


            if (msg == null || !msg.Any())
                return ret.AddError(EnSystem.TxtWarning, "msg list is null or empty!");
            foreach (var ms in msg)
            {
                if (!string.IsNullOrEmpty(ms?.Trim()))
                {
                    taskList.Add(SmsSender.SendSmsAsync("<SMS_USER>", "<SMS_PASSWORD>", "<SMS_DOMAIN>", ms, mob, SMSSenderLine2));

                    var actTBL = new ActivationTBL
                    {
                        LKSerial = lkInfo.LKSerial,
                        SoftSerial = soft,
                        OutputMsg = ms,
                        Number = mob,
                        ExpiredDateM = lkInfo?.ExpireDate ?? DateTime.Now,
                        RefrencedID = 0,
                        ST = 0
                    };
                    if (actTBL.LKSerial > 0)
                    {
                        await PacketParser.Activation.ClsActivationTBL.SaveAsync("ClsSms.SendActivationCode2EndUser", actTBL);
                    }

                    // Waits on every task queued so far, from both the first-line and second-line
                    // loops, so a failure in any send surfaces here and is handled by the catch.
                    await Task.WhenAll(taskList);
                }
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
    /// Sends the all-module text from FullActivationCode to mob over both lines at once. The sender
    /// results are not read, so ret only ever carries a caught exception, such as the one thrown
    /// when lk is null.
    /// </summary>
    private static async Task<ReturnedSaveFuncInfo> SendPrivateMessageAsync(ILkInfo lk, string soft, string mob, ICusDal cusDal)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            var message = FullActivationCode(lk, soft, cusDal);
            var sender1 = SmsSender.SendSmsAsync("<SMS_USER>", "<SMS_PASSWORD>", "<SMS_DOMAIN>", message, mob, SMSSenderLine);
            var sender2 = SmsSender.SendSmsAsync("<SMS_USER>", "<SMS_PASSWORD>", "<SMS_DOMAIN>", message, mob, SMSSenderLine2);
            await Task.WhenAll(new Task<long[]>[] { sender1, sender2 });
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }
        return ret;
    }

    /// <summary>
    /// Builds a multi-line Persian summary of inf. It adds one label for the accounting tier, one
    /// line each when Tolid, Scale or BarCode is true, and one Hozor_Hoghogh label for Level3,
    /// Level2 or Level1, then Description if present. Level4 and Level5 add nothing, and a null inf
    /// gives an empty string.
    /// </summary>
    private static string AdminActivationCode_Information(ILkInfo inf, string soft, ICusDal cusDal)
    {
        string msg = "";
        //نوع حسابداری
        if (inf != null && inf.TypeAccounting == ENCode.AccountingSade)
        {
            msg += "ساده\r\n";
        }
        else if (inf != null && inf.TypeAccounting == ENCode.AccountingMotavaset)
        {
            msg += "متوسط\r\n";
        }
        else if (inf != null && inf.TypeAccounting == ENCode.AccountingPishrafteh)
        {
            msg += "پیشرفته\r\n";
        }
        else if (inf != null && inf.TypeAccounting == ENCode.AccountingJame)
        {
            msg += "جامع\r\n";
        }

        //تولید
        if (inf != null && inf.Tolid == true)
        {
            msg += "تولید\r\n";
        }

        //ترازو
        if (inf != null && inf.Scale == true)
        {
            msg += "ترازو\r\n";
        }

        //بارکد
        if (inf != null && inf.BarCode == true)
        {
            msg += "بارکد\r\n";
        }

        //حضور و غیاب
        if (inf != null && inf.Hozor_Hoghogh == TypeHozor.Level3)
        {
            msg += "حضورغیاب+حقوق دستمزد\r\n";
        }
        else if (inf != null && inf.Hozor_Hoghogh == TypeHozor.Level2)
        {
            msg += "حقوق دستمزد\r\n";
        }
        else if (inf != null && inf.Hozor_Hoghogh == TypeHozor.Level1)
        {
            msg += "حضورغیاب\r\n";
        }

        //سایر
        if (!string.IsNullOrEmpty(inf?.Description))
        {
            msg += inf.Description + "\r\n";
        }
        return msg;
    }

    /// <summary>
    /// Returns an empty list when lkInfo is null or its LKSerial is not positive. When
    /// LkInfoBusiness.Check fails, it returns one entry holding the check's error text. Otherwise
    /// it returns the codes text and, when support has expired or is near expiry, two more entries:
    /// a notice and a line with the renewal address and expiry date.
    /// </summary>
    private static List<string> ActivationCode(ILkInfo lkInfo, string SoftSerialNumber, ICusDal cusDal)
    {
        List<string> ret = new List<string>();
        if ((lkInfo?.LKSerial ?? 0) <= 0)
            return ret;


        var info = LkInfoBusiness.Check(SoftSerialNumber, lkInfo);
        // The error text becomes the only entry, so callers send it to the user in place of codes.
        if (info.HasError)
        {
            ret.Add(info.ErrorMessage);
            return ret;
        }

        // Each matching module adds one code line, and AppendLine plus the extra CRLF leaves a
        // blank line after each. At most one accounting tier and one Hozor_Hoghogh level can
        // match, while Tolid, BarCode and Scale are independent flags.
        var msg = new StringBuilder();
        if (lkInfo?.TypeAccounting == ENCode.AccountingSade)
        {
            msg.AppendLine("ساده:" + ClsActivation.Accounting_Sade(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.AccountingPackage, (short)lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
        }
        else if (lkInfo?.TypeAccounting == ENCode.AccountingMotavaset)
        {
            msg.AppendLine("متوسط:" + ClsActivation.Accounting_Motavaset(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.AccountingPackage, (short)lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
        }
        else if (lkInfo?.TypeAccounting == ENCode.AccountingPishrafteh)
        {
            msg.AppendLine("پیشرفته:" + ClsActivation.Accounting_Pishrafteh(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.AccountingPackage, (short)lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
        }
        else if (lkInfo?.TypeAccounting == ENCode.AccountingJame)
        {
            msg.AppendLine("جامع:" + ClsActivation.Accounting_Jame(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.AccountingPackage, (short)lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
        }
        if (lkInfo?.Tolid == true)
        {
            msg.AppendLine("تولید:" + ClsActivation.Tolid(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.AccountingPackage, (short)lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
        }
        if (lkInfo?.BarCode == true)
        {
            msg.AppendLine("بارکد:" + ClsActivation.BarCode(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.AccountingPackage, (short)lkInfo.MaxActivationDays, lkInfo.Net_Accounting, lkInfo.ExpireDate) + "\r\n");
        }
        if (lkInfo?.Scale == true)
        {
            // Scale codes take ScaleCount and Net_Scales where the other modules pass the package
            // and their Net value.
            msg.AppendLine("ترازو:" + ClsActivation.Scale(SoftSerialNumber, lkInfo.LKSerial.ToString(), (short)lkInfo.ScaleCount, (short)lkInfo.MaxActivationDays, lkInfo.Net_Scales, lkInfo.ExpireDate) + "\r\n");
        }
        if (lkInfo?.Hozor_Hoghogh == TypeHozor.Level1)
        {
            msg.AppendLine("حقوق1:" + ClsActivation.Level1(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType, (short)lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
        }
        else if (lkInfo?.Hozor_Hoghogh == TypeHozor.Level2)
        {
            msg.AppendLine("حقوق2:" + ClsActivation.Level2(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType, (short)lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
        }
        else if (lkInfo?.Hozor_Hoghogh == TypeHozor.Level3)
        {
            msg.AppendLine("حقوق3:" + ClsActivation.Level3(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType, (short)lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
        }
        else if (lkInfo?.Hozor_Hoghogh == TypeHozor.Level4)
        {
            msg.AppendLine("حقوق4:" + ClsActivation.Level4(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType, (short)lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
        }
        else if (lkInfo?.Hozor_Hoghogh == TypeHozor.Level5)
        {
            msg.AppendLine("حقوق5:" + ClsActivation.Level5(SoftSerialNumber, lkInfo.LKSerial.ToString(), lkInfo.HozoorType, (short)lkInfo.MaxActivationDays, lkInfo.Net_Hozor, lkInfo.ExpireDate) + "\r\n");
        }

        // For the one serial compared here, the expiry line shows the Shamsi date ten days from
        // now instead of ExpireDateSh.
        if (lkInfo?.LKSerial == 1234567890)
        {
            msg.AppendLine("تاریخ انقضاء پشتیبانی شما:" + Calendar.MiladiToShamsi(DateTime.Now.AddDays(10)));
        }
        else
        {
            msg.AppendLine("تاریخ انقضاء پشتیبانی شما:" + lkInfo.ExpireDateSh);
        }
        ret.Add(msg.ToString());

        string msgKh = "";
        // Past expiry gives the expired notice; otherwise fewer than 60 whole days left gives the
        // upcoming notice. TimeSpan.Days truncates, so 59 days and 23 hours counts as 59 and
        // triggers the notice, while 60 days does not.
        if (DateTime.Now > lkInfo.ExpireDate)
        {
            msgKh = "مشترک گرامی مدت زمان قرارداد پشتیبانی شما به پایان رسیده است.\r\nخواهشمند است جهت تمدید قرارداد پشتیبانی هرچه سریع تر اقدام نمایید\r\nبا تشکر شرکت نمونه\r\n05100000000\r\nwww.vendor.example";
        }
        else if (lkInfo?.ExpireDate.Subtract(DateTime.Now).Days < 60)
        {
            msgKh = "مشترک گرامی پشتیبانی نرم افزاری شما به زودی به اتمام میرسد\r\nخواهشمند است جهت جلوگیری از قطع خدمات نسبت به تمدید قرارداد هرچه سریع تر اقدام نمایید.\r\nبا تشکر شرکت نمونه\r\n05100000000\r\nwww.vendor.example";
        }
        if (msgKh.Trim() != "")
        {
            ret.Add(msgKh);
            // The renewal path appends LKSerial and then the soft serial with no separator; for
            // example, 42 and "AB9" end the path in 42AB9.
            string msg2 = "لطفا جهت تمدید به آدرس ذیل مراجعه نمایید:\r\nhttps://crm.vendor.example/extend/code/" + lkInfo.LKSerial.ToString() + SoftSerialNumber + "\r\nتاریخ انقضاء پشتیبانی شما:" + lkInfo.ExpireDateSh;
            ret.Add(msg2);
        }
        return ret;
    }

    /// <summary>
    /// Builds one text with codes for every module, whatever lkInfo enables, then the LK and Soft
    /// values. Each code uses a one-day window that ends tomorrow. A Net value is passed only when
    /// LKSerial and that value are both positive, otherwise 0 is passed, and ScaleCount defaults to
    /// 1.
    /// </summary>
    private static string FullActivationCode(ILkInfo lkInfo, string SoftSerialNumber, ICusDal cusDal)
    {
        var msg = new StringBuilder();
        int accountingDays = 0;
        int hozoorDays = 0;
        int scaleDays = 0;

        // tolidDays is fixed at 1 and serves both as the maximum activation days and as the day
        // offset for the expiry passed to every code.
        short scaleCount = 1;
        int tolidDays = 1;

        // With a null lkInfo this guard is skipped, but the LKSerial read in the first AppendLine
        // below then throws NullReferenceException, which SendPrivateMessageAsync catches.
        if ((lkInfo?.LKSerial ?? -1) > 0)
        {
            if (lkInfo?.Net_Accounting > 0)
                accountingDays = (int)lkInfo?.Net_Accounting;
            if (lkInfo?.Net_Hozor > 0)
                hozoorDays = (int)lkInfo?.Net_Hozor;
            if (lkInfo?.Net_Scales > 0)
                scaleDays = (int)lkInfo?.Net_Scales;
            if (lkInfo?.ScaleCount > 0)
                scaleCount = (short)(lkInfo?.ScaleCount ?? 1);
        }

        msg.AppendLine("پیشرفته:" + ClsActivation.Accounting_Pishrafteh(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Normal, (short)tolidDays, (short)accountingDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("پیشرفته:" + ClsActivation.Accounting_Pishrafteh(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Normal, (short)tolidDays, (short)accountingDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("متوسط:" + ClsActivation.Accounting_Motavaset(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Normal, (short)tolidDays, (short)accountingDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("ساده:" + ClsActivation.Accounting_Sade(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Normal, (short)tolidDays, (short)accountingDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("بارکد:" + ClsActivation.BarCode(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Normal, (short)tolidDays, (short)accountingDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("تولید:" + ClsActivation.Tolid(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Normal, (short)tolidDays, (short)accountingDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("ترازو:" + ClsActivation.Scale(SoftSerialNumber, lkInfo.LKSerial.ToString(), scaleCount, (short)tolidDays, (short)scaleDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("حقوق1:" + ClsActivation.Level1(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Normal, (short)tolidDays, (short)hozoorDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("حقوق2:" + ClsActivation.Level2(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Normal, (short)tolidDays, (short)hozoorDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("حقوق3:" + ClsActivation.Level3(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Normal, (short)tolidDays, (short)hozoorDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("حقوق4:" + ClsActivation.Level4(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Normal, (short)tolidDays, (short)hozoorDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("حقوق5:" + ClsActivation.Level5(SoftSerialNumber, lkInfo.LKSerial.ToString(), HozoorPackage.Normal, (short)tolidDays, (short)hozoorDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("تمدید:" + ClsActivation.Tamdid(SoftSerialNumber, lkInfo.LKSerial.ToString(), AccountingPackage.Normal, (short)tolidDays, (short)accountingDays, DateTime.Now.AddDays(tolidDays)) + "\r\n");
        msg.AppendLine("LK:" + lkInfo.LKSerial.ToString() + "\r\n");
        msg.AppendLine("Soft:" + SoftSerialNumber + "\r\n");
        var ret = msg.ToString();
        return ret;
    }
}
