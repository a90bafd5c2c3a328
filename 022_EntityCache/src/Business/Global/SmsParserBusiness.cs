/*
 * Turns an incoming Android SMS into an accounting document. ParseSmsAsync tries each stored
 * template until one matches a message dated within the last day. It then sends deposits to
 * SaveReception and withdrawals to SavePayment, showing a notification before and after the save.
 * Both save methods find the bank account by the parsed account number and build a document from
 * the current cashier's default party plus one bank line. After saving they append the SMS to a
 * JSON list in local settings. Failures are logged and returned as false or as an error result
 * instead of being thrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.HesabYar;
using PacketParser.BusinessLayer;
using EntityCache.Enitities;
using EntityCache.Asp;

namespace EntityCache.Business.Global
{
	public class SmsParserBusiness
	{
		/// <summary>
		/// Returns true once a template matched and the message reached a save method, even if that
		/// save then failed; the save's outcome only picks which notification is shown. Any
		/// exception is logged and yields false.
		/// </summary>
		public static async Task<bool> ParseSmsAsync(AndroidCacheFactory androidCacheFactory, AndroidSms message, EntityCache.Interfaces.IUiNotificationFactory uiNotificationFactory, System.Threading.CancellationToken token)
		{
			try{
				var templateList = androidCacheFactory.SmsTemplateHelper.GetAll() ;
				var hasFounded = false;
				foreach (var template in templateList)
				{
					var parser = new SmsParser(message, template);
					if (parser.IsMatch)
					{
						// A match dated a day or more ago is skipped and the loop tries the next
						// template, so at 10:00 a message dated 09:00 the previous day, 25 hours
						// earlier, is never saved.
						if (parser.Date > DateTime.Now.AddDays(-1))
						{
							var contextGuid = await androidCacheFactory.GetContextGuid();

							if (parser.IsReception)
							{
								await uiNotificationFactory.DisplayAsync("پردازش پیامک واریز به حساب", "پیامک واریز به حساب بانکی در حال پردازش و ذخیره سازی میباشد.", ReturnedState.Information);
								var result = await SaveReception(contextGuid, parser);
								if (result.HasError)
								{
									await uiNotificationFactory.DisplayAsync("پردازش پیامک واریز به حساب", "خطا در پردازش پیامک دریافت بانکی.\r\n" + result.ErrorMessage, ReturnedState.Information);
								}
								else
								{
									await uiNotificationFactory.DisplayAsync("پردازش پیامک واریز به حساب", "پردازش پیامک واریز به حساب بانکی با موفقیت انجام شد.", ReturnedState.Information);
								}
							}
							else if (!parser.IsReception)
							{
								await uiNotificationFactory.DisplayAsync("پردازش پیامک برداشت از حساب", "پیامک برداشت از حساب بانکی در حال پردازش و ذخیره سازی می باشد.", ReturnedState.Information);
								var result = await SavePayment(contextGuid, parser);
								if (result.HasError)
								{
									await uiNotificationFactory.DisplayAsync("پردازش پیامک برداشت از حساب", "خطا در پردازش پیامک دریافت بانکی.\r\n" + result.ErrorMessage, ReturnedState.Information);
								}
								else
								{
									await uiNotificationFactory.DisplayAsync("پردازش پیامک برداشت از حساب", "پردازش پیامک برداشت از حساب بانکی با موفقیت انجام شد.", ReturnedState.Information);
								}
							}

							// Stopping at the first processed match keeps two templates that both
							// match one SMS from saving it twice.
							hasFounded = true;
							break;
						}
					}
				}
				return hasFounded;
			}catch(Exception cat){
			Serilog.Log.Error(cat , "") ;
			return false;
			}
		}

		private static async Task<ReturnedSaveFuncInfo> SavePayment(string contextGuid, EntityCache.Asp.SmsParser parser, System.Threading.CancellationToken token = default)
		{
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

			try
			{
				var currentCashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
				var res = await EntityCache.Business.Accounting.BankBusiness.GetAllAsync(contextGuid, token: token);

				// SingleOrDefault throws if two banks share the account number, which lands in the
				// catch; a null bank list gives null and the not-found error.
				var bankInfo = res?.SingleOrDefault(p => p.HesabNo == parser.AccountNumber);
				if (bankInfo == null)
				{
					return ret.AddError("حساب بانکی یافت نشد");
				}

				if (!currentCashier.PardakhtSmsCustomerGuid.HasValue)
				{
					throw new Exception("cashier default tafsilGuid is null or empty!\r\nsmsMessage does not proccesed!\r\nParser:" + Json.ToStringJson(parser));
				}

				var pay = await PardakhtBusiness.GenerateNewWithDefaultsAsync(
					contextGuid: contextGuid,
					currentSystem: EnSystem.attend,
					moeinGuid: currentCashier.PardakhtSmsCustomerGuid,
					description: "ثبت اتومات با پردازش پیامک دریافتی از موبایل - " + parser.Type);
				pay.Date = parser.Date;
				var ded = new PardakhtBankBusiness(contextGuid)
				{
					DateM = parser.Date,
					RowDesc = pay.Description,
					Number = parser.Number,
					TafsilGuid = bankInfo.Guid,
					BankRealAccount = parser.Balance
				};
				// The absolute value is used, so an amount parsed as negative still becomes a
				// positive price on the bank line.
				ded.SetPrice(EnSystem.attend, Math.Abs(parser.Amount));
				pay.AddToDetList(ded, EnSystem.accounting, token);
				pay.MetaData.Message = parser.SmsMessage;
				var result = await pay.SaveAsync(EnSystem.accounting, token: token);
				// On failure the document is marked temporary and saved again; that second result
				// is discarded and ret keeps the first failure.
				if (result.HasError)
				{
					pay.IsTemp = true;
					await pay.SaveAsync(EnSystem.accounting, token: token);
				}
				ret.AddReturnedValue(result);
				// Reached after a failed save too, so the SMS is recorded as processed either way.
				await UpdateProcessMessageListAsync(contextGuid, parser);
			}
			catch (Exception ip)
			{
				Serilog.Log.Error(ip , "") ;
				ret.AddReturnedValue(ip);
			}
			return ret;
		}

		private static async Task<ReturnedSaveFuncInfo> SaveReception(string contextGuid, SmsParser parser, System.Threading.CancellationToken token = default)
		{
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			try
			{
				var currentCashier = await Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
				var res = await Business.Accounting.BankBusiness.GetAllAsync(contextGuid, token: token);

				var bankInfo = res?.SingleOrDefault(p => p.HesabNo == parser.AccountNumber);
				// The name fallback runs only when the account number found nothing and a bank
				// name was parsed; Contains can match several banks, which makes SingleOrDefault
				// throw.
				if (bankInfo == null && !string.IsNullOrEmpty(parser.BankName))
				{
					bankInfo = res?.SingleOrDefault(p => p.Name.Contains(parser.BankName));
				}
				if (bankInfo == null)
				{
					return ret.AddError("حساب بانکی یافت نشد");
				}

				if (!currentCashier.ReceptionSmsCustomerGuid.HasValue)
				{
					throw new Exception("cashier default tafsilGuid is null or empty!\r\nsmsMessage does not proccesed!\r\nParser:" + Json.ToStringJson(parser));
				}

				var rec = await ReceptionBusiness.GenerateNewWithDefaultsAsync(
					contextGuid: contextGuid,
					currentSystem: EnSystem.attend,
					moeinGuid: currentCashier.ReceptionSmsCustomerGuid,
					description: "ثبت اتومات با پردازش پیامک دریافتی از موبایل -" + parser.Type);
				rec.Date = parser.Date;
				var hav = new ReceptionHavaleBusiness(contextGuid)
				{
					Date = parser.Date,
					Description = "",
					Number = parser.Number,
					PAN = "",
					RRN = "",
					MerchantId = "",
					MessageId = "",
					STAN = "",
					HavaleType = ENHavaleType.InternetBank,
					TafsilGuid = bankInfo.Guid,
					BankRealAccount = -parser.Balance
				};
				hav.SetPrice(EnSystem.attend, parser.Amount);
				rec.AddToDetList(hav, token: token);
				rec.MetaData.Message = parser.SmsMessage;

				var result = await rec.SaveAsync(EnSystem.accounting, true , Priority.High ,  true, token: token);
				ret.AddReturnedValue(result);
				// Throwing here skips UpdateProcessMessageListAsync, so a deposit SMS is recorded
				// only when its save succeeded; the catch then adds the exception to ret.
				result.throwExceptionIfError();
				await UpdateProcessMessageListAsync(contextGuid, parser);
			}
			catch (Exception ip)
			{
				Serilog.Log.Error(ip , "") ;
				ret.AddReturnedValue(ip);
			}
			return ret;
		}

		/// <summary>
		/// Errors are logged and swallowed, so a failure here never changes the caller's save
		/// result.
		/// </summary>
		private static async Task UpdateProcessMessageListAsync(string contextGuid, SmsParser parser)
		{
			try
			{
				var lst = Json.FromJson<System.Collections.Generic.List<AndroidSms>>(await Business.Global.LocalSettingBusiness.GetAsync(contextGuid ,  "processSmsMessages"));
				if (lst == null)
					lst = new System.Collections.Generic.List<AndroidSms>();

				// Entries whose ProcessDate is not later than three days ago are dropped before
				// the new entry is appended.
				lst = lst.Where(p => p.ProcessDate > DateTime.Now.AddDays(-3)).ToList();
				lst.Add(new AndroidSms()
				{
					Guid = Guid.NewGuid(),
					Message = parser.SmsMessage,
					Sender = parser.SmsSender,
				});
				await Business.Global.LocalSettingBusiness.SaveAsync(contextGuid,"processSmsMessages", Json.ToStringJson(lst));
			}
			catch (Exception ip)
			{
				Serilog.Log.Error(ip , "") ;
			}
		}
	}
}
