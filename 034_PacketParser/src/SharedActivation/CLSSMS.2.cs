/*
 * Builds license activation codes from an ILkInfo and a software serial and sends them by SMS
 * through SmsSender, using two fixed sender lines. SendActivationCodeAsync is the entry point. For
 * a mobile on the Mobiles list it also sends the full code set, covering every package with
 * one-day validity. In every case it sends the license-specific codes, and all queued sends are
 * awaited together. Exceptions are caught, logged through WebErrorLog and folded into a
 * ReturnedSaveFuncInfo instead of being thrown, so callers read errors from the result. The first
 * SendSmsAsync overload only normalizes and validates its inputs and sends nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Department;
using PacketParser;
using PacketParser.Activation;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Entities.Interfaces.Department;
using PacketParser.Enums;
using WebSmsStandard;

namespace SharedActivation;

public class CLSSMS {
	/// <summary>
	/// Sender lines; every SMS in this class goes out from one of these two numbers.
	/// </summary>
	private const string SMSSenderLine = "30000000000001";
	private const string SMSSenderLine2 = "30000002";
	/// <summary>
	/// Trims and normalizes the sender number and panel with Text.FixString, then strips them to
	/// digits with RemoveNoNumbers. An input that is null or empty after trimming yields an error
	/// result. Otherwise the result is empty, because the normalized values stay local and nothing
	/// is sent.
	/// </summary>
	public static Task<ReturnedSaveFuncInfo> SendSmsAsync(ILkInfo lkInfo, string SenderNumber, string panel, ICusDal cusDal) {
		var ret = new ReturnedSaveFuncInfo();
		// Line marks how far the try block got, so the catch log shows the failing step: 0 during
		// trimming, 1 before the emptiness checks, 3 and 5 before each digit strip.
		var Line = 0;
		try {
			// A null input stays null, so the IsNullOrEmpty checks below reject it without passing
			// null to FixString.
			panel = panel != null ? Text.FixString(panel)?.Trim() : null;
			SenderNumber = SenderNumber != null ? Text.FixString(SenderNumber)?.Trim() : null;
			Line = 1;
			if (string.IsNullOrEmpty(SenderNumber))
				return Task.FromResult(ret.AddError(EnSystem.UnknownExcazption19650, "sender number is null or empty!", ""));
			if (string.IsNullOrEmpty(panel))
				return Task.FromResult(ret.AddError(EnSystem.UnknownExcazption19650, "panel is null or rmpty!", ""));
			Line = 3;
			// کارکتر های عدد و صفحه کلید را بر میدارد و همه را لاتین می کند
			SenderNumber = Text.RemoveNoNumbers(SenderNumber);
			Line = 5;
			// کارکتر های عدد و صفحه کلید را بر میدارد و همه را لاتین می کند
			panel = Text.RemoveNoNumbers(panel);
		}
		catch (Exception ex1) {
			// The log entry carries the step marker and the inputs in whatever partly normalized
			// form they had when the exception hit.
			WebErrorLog.Instance.StartLog(ex1, $"Line:{Line}/SenderNumber:{SenderNumber}/lkInfo:{lkInfo.ToStringJson()}/panel:{panel}");
			ret.AddReturnedValue(ex1);
		}
		return Task.FromResult(ret);
	}
	/// <summary>
	///  ارسال کد فعال سازی به کاربر 
	/// همیشه کد فعال سازی مطابق با تنظیمات لایسنس فعلی محاسبه و ارسال می گردد 
	/// </summary>
	public static async Task<ReturnedSaveFuncInfo> SendActivationCodeAsync(ILkInfo lkInf, string SoftSerial, string Mobile, ICusDal cusDal, IDalMessage message) {
		// Collects the send tasks so that the private send and the end-user send run concurrently
		// and are awaited once together.
		var ret = new ReturnedSaveFuncInfo();
		try {
			var tasks = new List<Task<ReturnedSaveFuncInfo>>();
			// Mobiles is an exact string match. Each listed number appears in three forms (no
			// prefix, a leading 0, and a 98 prefix), so any of those spellings of a listed number
			// matches.
			if (Mobiles.Contains(Mobile)) {
				if (lkInf != null && lkInf.EffectiveExpireDate > DateTime.Now)
					tasks.Add(SendPrivateMessageAsync(lkInf, SoftSerial, Mobile, cusDal));
				else
					tasks.Add(SendPrivateMessageAsync(lkInf, SoftSerial, Mobile, cusDal));
				// When the effective expiry falls on a holiday, the holiday notice is awaited
				// here, after the private send has already started and before the end-user send is
				// queued.
				if (lkInf.IsEffectiveExpireDateOnHoliday) await message.SendMessageActivationCodeOnHolidaysAsync(lkInf);
			}
			// The end-user send is queued for every mobile, listed or not, so a listed mobile
			// receives both the full code set and its license codes.
			tasks.Add(SendActivationCode2EndUserAsync(lkInf, SoftSerial, Mobile, cusDal));
			// Task.WhenAll returns the per-send results as an array, which AddReturnedValue merges
			// into this result.
			ret.AddReturnedValue(await Task.WhenAll(tasks).ConfigureAwait(false));
		}
		catch (Exception ex) {
			WebErrorLog.Instance.StartLog(ex);
			ret.AddReturnedValue(ex);
		}
		return ret;
	}
	public static async Task<ReturnedSaveFuncInfo>
		SendSmsAsync(string mob, string message, CancellationToken token) {
		var ret = new ReturnedSaveFuncInfo();
		try {
			var sender1 = SmsSender.SendSmsAsync("SMS_USERNAME", "SMS_PASSWORD", "SMS_DOMAIN", message, mob, SMSSenderLine, token);
			var senders = SmsSender.SendSmsAsync("SMS_USERNAME", "SMS_PASSWORD", "SMS_DOMAIN", message, mob, SMSSenderLine2, token);
			// Awaiting both sends before reading any result lets an exception from either one
			// reach the catch below.
			await Task.WhenAll(sender1, senders).ConfigureAwait(false);
			// Awaiting a completed task again only re-reads its result, so the repeated awaits of
			// sender1 below send nothing new.
			if (await sender1.ConfigureAwait(false) == null)
				return ret.AddError(EnSystem.UnknownExcazption19650, "sendSms result refrencedId is null!!", "");
			if ((await sender1.ConfigureAwait(false)).Any(p => p <= 0))
				ret.AddError(EnSystem.UnknownExcazption19650,
					"message has been sent by error\r\nrefremnceIds:" + string.Join<long>(",", await sender1.ConfigureAwait(false))
																													, "");
			else
				ret.AddInformation(
					"message has been sent successfully!\r\nrefrencedIds:" + string.Join<long>(",", await sender1.ConfigureAwait(false)), "");
		}
		catch (Exception ex) {
			WebErrorLog.Instance.StartLog(ex);
			ret.AddReturnedValue(ex);
		}
		return ret;
	}



	/// <summary>
	/// Gets the license messages from ActivationCode. It sends each non-blank message from the
	/// first line, then each one again from the second line. Each send is paired with an
	/// ActivationTBL row that records the text and number and has RefrencedID and ST set to 0. The
	/// row is saved only when LKSerial is positive.
	/// </summary>
	async static Task<ReturnedSaveFuncInfo> SendActivationCode2EndUserAsync(ILkInfo lkInfo, string soft, string mob, ICusDal cusDal, CancellationToken token = default) {
		var ret = new ReturnedSaveFuncInfo();
		try {
			var msg = ActivationCode(lkInfo, soft, cusDal);
			var taskList = new List<Task>();
			// This test catches both a null list and an empty list. ActivationCode returns an
			// empty list for a missing or non-positive serial, so that case ends here with an
			// error.
			if (msg?.Any() != true)
				return ret.AddError(EnSystem.UnknownExcazption19650, "message is null or empty!", "");
			foreach (var item in msg) {
				if (string.IsNullOrEmpty(item?.Trim()))
					continue;
				// The SMS task starts here and is not awaited in this loop, so the sends run while
				// the log rows are saved.
				taskList.Add(SmsSender.SendSmsAsync("SMS_USERNAME", "SMS_PASSWORD", "SMS_DOMAIN", item, mob, SMSSenderLine, token));
				var log = new ActivationTBL() {
					LKSerial = lkInfo.LKSerial, SoftSerial = soft, OutputMsg = item, Number = mob, ExpiredDateM = lkInfo?.ExpireDate ?? DateTime.Now, RefrencedID = 0, ST = 0
				};
				if (log.LKSerial > 0)
					await ClsActivationTBL.SaveAsync("SendActivationCode2EndUser", log, token).ConfigureAwait(false);
			}
			if (msg?.Any() != true)
				return ret.AddError(EnSystem.UnknownExcazption19650, "msg list is null or empty!", "");
			foreach (var item in msg) {
				if (string.IsNullOrEmpty(item?.Trim()) || item == null)
					continue;
				taskList.Add(SmsSender.SendSmsAsync("SMS_USERNAME", "SMS_PASSWORD", "SMS_DOMAIN", item, mob, SMSSenderLine2, token));
				var log = new ActivationTBL() {
					LKSerial = lkInfo.LKSerial, SoftSerial = soft, OutputMsg = item, Number = mob, ExpiredDateM = lkInfo?.ExpireDate ?? DateTime.Now, RefrencedID = 0, ST = 0
				};
				if (log.LKSerial > 0)
					await ClsActivationTBL.SaveAsync("ClsSms.SendActivationCode2EndUser", log, token).ConfigureAwait(false);
				// This WhenAll sits inside the second loop, so each pass waits for every send
				// queued so far, including all first-line sends.
				await Task.WhenAll(taskList).ConfigureAwait(false);
			}
		}
		catch (Exception ex) {
			WebErrorLog.Instance.StartLog(ex);
			ret.AddReturnedValue(ex);
		}
		return ret;
	}

	/// <summary>
	/// Sends the FullActivationCode text to mob from both lines concurrently. The SMS results are
	/// not read, so only an exception puts an error into the result.
	/// </summary>
	static async Task<ReturnedSaveFuncInfo> SendPrivateMessageAsync(ILkInfo lk, string soft, string mob, ICusDal cusDal, CancellationToken token = default) {
		var ret = new ReturnedSaveFuncInfo();
		try {
			var msg = FullActivationCode(lk, soft, cusDal);
			var t1 = SmsSender.SendSmsAsync("SMS_USERNAME", "SMS_PASSWORD", "SMS_DOMAIN", msg, mob, SMSSenderLine, token);
			var t2 = SmsSender.SendSmsAsync("SMS_USERNAME", "SMS_PASSWORD", "SMS_DOMAIN", msg, mob, SMSSenderLine2, token);
			await Task.WhenAll(t1, t2).ConfigureAwait(false);
		}
		catch (Exception ex) {
			WebErrorLog.Instance.StartLog(ex);
			ret.AddReturnedValue(ex);
		}
		return ret;
	}

	/// <summary>
	/// Builds a plain label text without codes: one line each for the accounting type, the
	/// production, scale and barcode flags, the attendance level and the description. A null inf
	/// gives an empty string. LastVersion and Hoghooghi add no attendance line here.
	/// </summary>
	static string AdminActivationCode_Information(ILkInfo inf, string soft, ICusDal cusDal) {
		var msg = "";
		if (inf != null && inf.TypeAccounting == ENCode.Simple) msg += "ساده\r\n";
		else if (inf != null && inf.TypeAccounting == ENCode.Medium) msg += "متوسط\r\n";
		else if (inf != null && inf.TypeAccounting == ENCode.Advanced) msg += "پیشرفته\r\n";
		else if (inf != null && inf.TypeAccounting == ENCode.Full) msg += "جامع\r\n";
		else if (inf != null && inf.TypeAccounting == ENCode.Training) msg += "آموزشی\r\n";
		if (inf != null && inf.Tolid) msg += "تولید\r\n";
		if (inf != null && inf.Scale) msg += "ترازو\r\n";
		if (inf != null && inf.BarCode) msg += "بارکد\r\n";
		if (inf != null && inf.LevelHozor == LevelHozor.WithRemain) msg += "حضورغیاب+حقوق دستمزد\r\n";
		else if (inf != null && inf.LevelHozor == LevelHozor.Hoghoogh) msg += "حقوق دستمزد\r\n";
		else if (inf != null && inf.LevelHozor == LevelHozor.Attendance) msg += "حضورغیاب\r\n";

		if (!string.IsNullOrEmpty(inf?.Description)) msg += inf.Description + "\r\n";

		return msg;
	}
	/// <summary>
	/// Produces the license-specific SMS bodies. A missing or non-positive serial gives an empty
	/// list. If LkInfoBusiness.Check fails, its error texts are returned as the message bodies.
	/// Otherwise the first body holds one labeled code per enabled feature plus the support expiry
	/// date, and two renewal notices follow when expiry is under 90 days away.
	/// </summary>
	static List<string> ActivationCode(ILkInfo lkInfo, string SoftSerialNumber, ICusDal cusDal) {
		var ret = new List<string>();
		if ((lkInfo?.LKSerial ?? 0) <= 0)
			return ret;
		var ret1 = LkInfoBusiness.Check(SoftSerialNumber, lkInfo);
		if (ret1.HasError) {
			ret.AddRange(ret1.ErrorList);
			return ret;
		}

		// GetInstance chooses the activation implementation from the software serial;
		// FullActivationCode instead chooses between two classes based on ActivationVersion.
		var activation = LKLogics.ActivationClass.clsActivationBase.GetInstance(SoftSerialNumber);
		// Both records take the serials, MaxActivationDays and EffectiveExpireDate from the
		// license. They differ in their network count and package fields.
		var accounting = new LKLogics.ActivationClass.AccountingActivationRecord {
			SoftwareSerial = SoftSerialNumber, HardwareSerial = lkInfo.LKSerial.ToString(), AccountingPack = lkInfo.AccountingPackage, Days = lkInfo.MaxActivationDays, ClientNetNumber = lkInfo.Net_Accounting, ExpiredDate = lkInfo.EffectiveExpireDate
		};
		var hozor = new LKLogics.ActivationClass.AttendanceActivationRecord {
			SoftwareSerial = SoftSerialNumber, HardwareSerial = lkInfo.LKSerial.ToString(), Days = lkInfo.MaxActivationDays, ClientNetNumber = lkInfo.Net_Hozor, ExpiredDate = lkInfo.EffectiveExpireDate, SoftwarePackage = lkInfo.HozorPackage
		};
		var msg = new System.Text.StringBuilder(100000);

		// Training reuses the full-version code under its own label, and UnKnown adds no line.
		// Because AppendLine follows the appended "\r\n", each code is followed by a blank line.
		switch (lkInfo.TypeAccounting) {
			case ENCode.Simple:
				msg.AppendLine("ساده:" + activation.AccountingSimpleVersion(accounting) + "\r\n");
				break;
			case ENCode.Medium:
				msg.AppendLine("متوسط:" + activation.AccountingMediumVersion(accounting) + "\r\n");
				break;
			case ENCode.Advanced:
				msg.AppendLine("پیشرفته:" + activation.AccountingAdvancedVersion(accounting) + "\r\n");
				break;
			case ENCode.Full:
				msg.AppendLine("جامع:" + activation.AccountingFullVersion(accounting) + "\r\n");
				break;
			case ENCode.Training:
				msg.AppendLine("آموزشی:" + activation.AccountingFullVersion(accounting) + "\r\n");
				break;
			case ENCode.UnKnown:
				break;
		}

		if (lkInfo.Tolid) msg.AppendLine("تولید:" + activation.Tolid(accounting) + "\r\n");
		if (lkInfo.BarCode)
			msg.AppendLine("بارکد:" + activation.BarCode(accounting) + "\r\n");
		if (lkInfo.Scale)
			msg.AppendLine("ترازو:" + activation.Scale(accounting, lkInfo.ScaleCount) + "\r\n");
		// Each attendance level maps to its own label and method, and LastVersion and Hoghooghi
		// also pass SurplusDevicesCount. A level matching no case adds no line.
		switch (lkInfo.LevelHozor) {
			case LevelHozor.Attendance:
				msg.AppendLine("حقوق1:" + activation.AttendanceLevel1(hozor) + "\r\n");
				break;
			case LevelHozor.Hoghoogh:
				msg.AppendLine("حقوق2:" + activation.AttendanceLevel2(hozor) + "\r\n");
				break;
			case LevelHozor.WithRemain:
				msg.AppendLine("حقوق3:" + activation.AttendanceLevel3(hozor) + "\r\n");
				break;
			case LevelHozor.LastVersion:
				msg.AppendLine("حقوق4:" + activation.AttendanceLevel4(hozor, lkInfo.SurplusDevicesCount) + "\r\n");
				break;
			case LevelHozor.Hoghooghi:
				msg.AppendLine("حقوق5:" + activation.AttendanceLevel5(hozor, lkInfo.SurplusDevicesCount) + "\r\n");
				break;
		}
		// For this one serial, the expiry shown is ten days from today converted to Shamsi, not
		// the license's own date.
		if (lkInfo.LKSerial == 1234567890) msg.AppendLine("تاریخ انقضاء پشتیبانی شما:" + Calendar.MiladiToShamsi(DateTime.Now.AddDays(10)));
		else msg.AppendLine("تاریخ انقضاء پشتیبانی شما:" + lkInfo.ExpireDateSh);
		ret.Add(msg.ToString());

		// TimeSpan.Days truncates, so an expiry 89 days and 23 hours away counts as 89 and
		// triggers the notices. An expiry already past gives negative days and triggers them too.
		if (lkInfo.ExpireDate.Subtract(DateTime.Now).Days < 90) {
			ret.Add("مشترک گرامی پشتیبانی نرم افزاری شما به زودی به اتمام میرسد\r\nخواهشمند است جهت جلوگیری از قطع خدمات نسبت به تمدید قرارداد هرچه سریع تر اقدام نمایید.\r\n" + "با تشکر شرکت نمونه\r\n05100000000\r\nwww.vendor.example");
			// The renewal link appends LKSerial and the software serial with no separator; for
			// example, serial 42 and soft serial "AB" end the link with "42AB".
			ret.Add("لطفا جهت تمدید به آدرس ذیل مراجعه نمایید:" +
					"\r\nhttps://crm.vendor.example/extend/code/" + lkInfo.LKSerial + SoftSerialNumber
					+ "\r\nتاریخ انقضاء پشتیبانی شما:" + lkInfo.ExpireDateSh);
		}

		return ret;
	}
	/// <summary>
	/// Builds one text holding a code for every accounting package, barcode, production, scale, all
	/// five attendance levels and renewal, regardless of the license settings. Each code is valid
	/// for one day from now, and the text ends with both serials.
	/// </summary>
	static string FullActivationCode(ILkInfo lkInfo, string SoftSerialNumber, ICusDal cusDal) {
		var msg = new System.Text.StringBuilder(100000);
		LKLogics.ActivationClass.clsActivationBase activationVersionUsing = null;
		// An empty ActivationVersion selects clsActivationWithoutVersion; any other value selects
		// clsActivationVersion1.
		var Version = new LKLogics.SoftWareSerial(SoftSerialNumber).ActivationVersion;
		if (string.IsNullOrEmpty(Version))
			activationVersionUsing = new LKLogics.ActivationClass.clsActivationWithoutVersion();
		else activationVersionUsing = new LKLogics.ActivationClass.clsActivationVersion1();
		var accounting = new LKLogics.ActivationClass.AccountingActivationRecord {
			SoftwareSerial = SoftSerialNumber, HardwareSerial = lkInfo.LKSerial.ToString(), AccountingPack = lkInfo.AccountingPackage, Days = 1, ClientNetNumber = lkInfo.Net_Accounting, ExpiredDate = DateTime.Now.AddDays(1)
		};
		var hozor = new LKLogics.ActivationClass.AttendanceActivationRecord {
			SoftwareSerial = SoftSerialNumber, HardwareSerial = lkInfo.LKSerial.ToString(), Days = 1, ClientNetNumber = lkInfo.Net_Hozor, ExpiredDate = DateTime.Now.AddDays(1), SoftwarePackage = lkInfo.HozorPackage
		};

		msg.AppendLine("پیشرفته:" + activationVersionUsing.AccountingAdvancedVersion(accounting) + "\r\n");
		msg.AppendLine("متوسط:" + activationVersionUsing.AccountingMediumVersion(accounting) + "\r\n");
		msg.AppendLine("ساده:" + activationVersionUsing.AccountingSimpleVersion(accounting) + "\r\n");
		msg.AppendLine("بارکد:" + activationVersionUsing.BarCode(accounting) + "\r\n");
		msg.AppendLine("تولید:" + activationVersionUsing.Tolid(accounting) + "\r\n");
		msg.AppendLine("ترازو:" + activationVersionUsing.Scale(accounting, lkInfo.ScaleCount) + "\r\n");
		msg.AppendLine("حقوق1:" + activationVersionUsing.AttendanceLevel1(hozor) + "\r\n");
		msg.AppendLine("حقوق2:" + activationVersionUsing.AttendanceLevel2(hozor) + "\r\n");
		msg.AppendLine("حقوق3:" + activationVersionUsing.AttendanceLevel3(hozor) + "\r\n");
		// Levels 4 and 5 get zero surplus devices here, whereas ActivationCode passes the
		// license's SurplusDevicesCount.
		msg.AppendLine("حقوق4:" + activationVersionUsing.AttendanceLevel4(hozor, 0) + "\r\n");
		msg.AppendLine("حقوق5:" + activationVersionUsing.AttendanceLevel5(hozor, 0) + "\r\n");
		msg.AppendLine("تمدید:" + activationVersionUsing.Tamdid(accounting) + "\r\n");
		msg.AppendLine("LK:" + lkInfo.LKSerial + "\r\n");
		msg.AppendLine("Soft:" + SoftSerialNumber + "\r\n");
		return msg.ToString();
	}
	/// <summary>
	/// The getter builds a new list on every read, so each Contains call allocates the full list.
	/// </summary>
	static List<string> Mobiles => new() {
		"9120000001", "9120000002", "9120000003", "9120000004", "9120000005", "9120000006", "9120000007", "9120000008", "9120000009", "09120000001", "09120000002","09120000003","09120000004","09120000005","09120000006","09120000007","09120000008","09120000009", "989120000001", "989120000002",
		"989120000003", "989120000004", "989120000005", "989120000006", "989120000007", "989120000008","989120000009"
	};
}
