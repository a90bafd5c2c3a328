/*
 * Extension methods for customer entities: two resolve a customer's face or signature picture to a
 * local file path, and one builds a list of readable change messages between an edited WebCus and
 * its stored CusBusiness. The picture lookups wrap their work in a JaegerMonitor `using` and log,
 * then rethrow, any exception. The comparison never throws. It records an exception in its
 * ReturnedSaveFuncInfo result. Related area, group, title and tafsil group records are fetched
 * only when their guids differ, and each fetch passes the caller's transaction name.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser.Entities;
using PacketParser;
using PacketParser.BusinessLayer;
using System.Linq;

namespace EntityCache.Business.Extensions
{
	public static class Customer
	{
		/// <summary>
		/// Returns "" when there is no face picture or no file record for it. Otherwise it returns
		/// the local path of the single CustomerPicFace file stored under the customer's Guid.
		/// </summary>
		public static async Task<string> WebFaceAsync(this ICusCompact entity, string contextGuid, CancellationToken token = default(CancellationToken))
		{
			using var jm = new PacketParser.Entities.JaegerMonitor();
			try
			{
				// The face lookup is gated on PicFace, so a customer without a PicFace gets an
				// empty path.
				if (string.IsNullOrEmpty(entity.PicFace))
					return "";
				// The result may be null, so both `?.` steps and the `?? ""` fallback are needed.
				// SingleOrDefault throws if more than one record comes back, and that exception is
				// logged and rethrown below.
				var pic = (await FileInfoBusiness.GetAsync(contextGuid, entity.Guid, FileManagement_Parts.CustomerPicFace, token));
				return pic?.SingleOrDefault()?.GetLocalFilePath() ?? "";
			}
			catch (System.Exception ex)
			{
				Log.Error(ex, "");
				// A bare `throw` keeps the original stack trace for the caller.
				throw;
			}
		}
		/// <summary>
		/// Same flow as WebFaceAsync, but gated on PicSign and reading the CustomerPicSign file
		/// part.
		/// </summary>
		public static async Task<string> WebSignatureAsync(this ICusCompact entity, string contextGuid, CancellationToken token = default(CancellationToken))
		{
			using var jm = new PacketParser.Entities.JaegerMonitor();
			try
			{
				if (string.IsNullOrEmpty(entity.PicSign))
					return "";
				var pic = (await FileInfoBusiness.GetAsync(contextGuid, entity.Guid, FileManagement_Parts.CustomerPicSign, token));
				return pic?.SingleOrDefault()?.GetLocalFilePath() ?? "";
			}
			catch (System.Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}
		/// <summary>
		/// Produces one message per changed field through AddError, in the fixed order below. A
		/// null old record yields an empty result.
		/// </summary>
		public static async Task<ReturnedSaveFuncInfo> ComapreAsync(this WebCus current, string contextGuid, CusBusiness old, CancellationToken token, string tranName)
		{
			var res = new ReturnedSaveFuncInfo();
			try
			{
				if (old is null)
					return res;
				// Text fields treat null as "" and ignore surrounding spaces. For example, null
				// against "" or " Ali" against "Ali" adds no message. The message itself still
				// shows the untrimmed raw values.
				if ((current.Name ?? "").Trim() != (old.Name ?? "").Trim())
					res.AddError("تغییر نام شخص از " + old.Name + " به " + current.Name);
				if ((current.Family ?? "").Trim() != (old.Family ?? "").Trim())
					res.AddError("تغییر نام خانوادگی شخص از " + old.Family + " به " + current.Family);
				if (current.AreaGuid != old.AreaGuid)
				{
					// A null area guid is looked up as Guid.Empty. The area names are compared
					// rather than the guids, so moving to a different area with the same name adds
					// no message.
					var oldObject = await VisitorAreaBusiness.GetAsync(contextGuid, old.AreaGuid ?? System.Guid.Empty, token, tranName);
					var obj = await VisitorAreaBusiness.GetAsync(contextGuid, current.AreaGuid ?? System.Guid.Empty, token, tranName);
					if ((oldObject?.Name ?? "").Trim() != (obj?.Name ?? "").Trim())
						res.AddError("تغییر مسیر شخص از " + oldObject?.Name + " به " + obj?.Name);
				}
				if ((current.Address1 ?? "").Trim() != (old.Address1 ?? "").Trim())
					res.AddError("تغییر آدرس اول از " + old.Address1 + " به " + current.Address1);
				if ((current.Address2 ?? "").Trim() != (old.Address2 ?? "").Trim())
					res.AddError("تغییر آدرس دوم از " + old.Address2 + " به " + current.Address2);
				if ((current.CodeMeli ?? "").Trim() != (old.CodeMeli ?? "").Trim())
					res.AddError("تغییر کدملی شخص از " + old.CodeMeli + " به " + current.CodeMeli);
				if ((current.Company ?? "").Trim() != (old.Company ?? "").Trim())
					res.AddError("تغییر نام شرکت از " + old.Company + " به " + current.Company);
				if ((current.Description ?? "").Trim() != (old.Description ?? "").Trim())
					res.AddError("تغییر توضیحات از " + old.Description + " به " + current.Description);
				if ((current.EghtesadiNo ?? "").Trim() != (old.EghtesadiNo ?? "").Trim())
					res.AddError("تغییر کد اقتصادی از " + old.EghtesadiNo + " به " + current.EghtesadiNo);
				if (current.Etebar != old.Etebar)
					res.AddError($"تغییر حداعتبار شخص از {old.Etebar:N0} به {current.Etebar:N0}");
				if (current.EtebarCheck != old.EtebarCheck)
					res.AddError($"تغییر حداعتبار چک از {old.EtebarCheck:N0} به {current.EtebarCheck:N0}");
				if ((current.Job ?? "").Trim() != (old.Job ?? "").Trim())
					res.AddError("تغییر شغل شخص از " + old.Job + " به " + current.Job);
				if ((current.Location ?? "").Trim() != (old.Location ?? "").Trim())
					res.AddError("تغییر موقعیت جغرافیایی از " + old.Location + " به " + current.Location);
				// Unlike the other fields, a password change is reported without its old or new
				// value.
				if ((current.Password ?? "").Trim() != (old.Password ?? "").Trim())
					res.AddError("تغییر رمز عبور");
				if ((current.PicFace ?? "").Trim() != (old.PicFace ?? "").Trim())
					res.AddError("تغییر تصویر چهره از " + old.PicFace + " به " + current.PicFace);
				if ((current.PicSign ?? "").Trim() != (old.PicSign ?? "").Trim())
					res.AddError("تغییر تصویر امضا از " + old.PicSign + " به " + current.PicSign);
				if ((current.User ?? "").Trim() != (old.User ?? "").Trim())
					res.AddError("تغییر نام کاربری از " + old.User + " به " + current.User);
				if ((current.Zip ?? "").Trim() != (old.Zip ?? "").Trim())
					res.AddError("تغییر کدپستی از " + old.Zip + " به " + current.Zip);
				if (current.CustType != old.CustType)
					res.AddError("تغییر نوع شخص از " + PacketParser.Utilities.GetDisplay(old.CustType) + " به " + PacketParser.Utilities.GetDisplay(current.CustType));
				if (current.GroupGuid != old.GroupGuid)
				{
					var oldObject = await CusGroupBusiness.GetAsync(contextGuid, old.GroupGuid, token, tranName);
					var obj = await CusGroupBusiness.GetAsync(contextGuid, current.GroupGuid, token, tranName);
					if ((oldObject?.Name ?? "").Trim() != (obj?.Name ?? "").Trim())
						res.AddError("تغییر گروه شخص از " + oldObject?.Name + " به " + obj?.Name);
				}
				if (current.TitleGuid != old.TitleGuid)
				{
					var oldObject = await CusTitleBusiness.GetAsync(contextGuid, old.TitleGuid, token, tranName);
					var obj = await CusTitleBusiness.GetAsync(contextGuid, current.TitleGuid, token, tranName);
					if ((oldObject?.Name ?? "").Trim() != (obj?.Name ?? "").Trim())
						res.AddError("تغییر عنوان شخص از " + oldObject?.Name + " به " + obj?.Name);
				}
				if (current.TafsilGroupGuid != old.TafsilGroupGuid)
				{
					var oldObject = await Accounting.TafsilGroupBusiness.GetAsync(contextGuid, old.TafsilGroupGuid, token, tranName);
					var obj = await Accounting.TafsilGroupBusiness.GetAsync(contextGuid, current.TafsilGroupGuid, token, tranName);
					// Only here are the names passed through Text.FixString before trimming and
					// comparing.
					if (Text.FixString(oldObject?.Name ?? "").Trim() != Text.FixString(obj?.Name ?? "").Trim())
						res.AddError("تغییر گروه تفصیلی از " + oldObject?.Name + " به " + obj?.Name);
				}
				if ((current.Email ?? "").Trim() != (old.Email ?? "").Trim())
					res.AddError("تغییر پست الکترونیک از " + old.Email + " به " + current.Email);
				// Only the calendar day is compared, so a change in time of day alone is ignored.
				// Both dates are shown through Calendar.MiladiToShamsi.
				if (current.Date.Date != old.Date.Date)
					res.AddError("تغییر تاریخ افتتاح حساب از " + Calendar.MiladiToShamsi(old.Date) + " به " + Calendar.MiladiToShamsi(current.Date));
				if (current.TaxType != old.TaxType)
					res.AddError($"تغییر وضعیت پرداخت مالیات از {old.TaxType} به {current.TaxType}");
			}
			catch (System.Exception ex)
			{
				// Any failure, including a failed lookup, is logged and stored on the result
				// instead of rethrown. Messages added before the failure are kept.
				Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			return res;
		}
	}
}
