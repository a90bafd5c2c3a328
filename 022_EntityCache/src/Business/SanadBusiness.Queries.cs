/*
 * Reads, orders and validates accounting vouchers. The static helpers get the cache for
 * contextGuid with ClsCache.GetCache and pass the call to its ISanad repository. SanadSortAsync
 * and ChangeSanadStAsync run under the shared _databaseSemaphore. When tranName is empty they open
 * their own transaction and settle it with TransactionDestiny, passing whether errors were
 * collected. CheckValidationAsync first reloads the previously saved voucher, then gathers every
 * rule failure into one ReturnedSaveFuncInfo instead of stopping at the first, except where noted.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Extensions;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using EntityCache.Models;
using EntityCache.Models.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class SanadBusiness : ISanad, ISanadBusiness, ISyncFromClient2Server<SanadBusiness>, IHasSanadStatusReport
    {
		#region EventCallers
		/// <summary>
		/// Passes a row's sum change on to the static OnSumChanged handler, with this voucher as
		/// the sender. When the voucher is disposed or no handler is registered it returns a
		/// completed task. Exceptions are logged and then rethrown to the caller.
		/// </summary>
		private Task Det_OnSumChanged(object arg1, EventArgs arg2)
		{
			try
			{
				if (IsDisposed)
					return Task.CompletedTask;
				if (EventManager?.OnSumChanged_static != null)
					return EventManager.OnSumChanged_static.RaiseEvent(this, new EventArgs());
			}
			catch (Exception e)
			{
                Log.Error(e,"");
				throw;
			}
			return Task.CompletedTask;
		}

		#endregion
		/// <summary>
		/// A null model clears the list entirely. Otherwise the items are appended to whatever is
		/// already there, so passing the same items twice stores them twice. Errors are logged and
		/// not passed on.
		/// </summary>
		public void SetAttachmentModel(List<SanadAttchmentModel> model)
		{
			try
			{
				if(model==null)
				{
					_attachmentList=null;
				return;
				}
                if (_attachmentList==null)
				{
				_attachmentList = new List<SanadAttchmentModel>();
				}
				
				_attachmentList.AddRange(model);
			}
			catch (Exception ex)
			{
				Log.Error(ex,"");
			}
		}

		/// <summary>
		/// Both GetAsync overloads look up a single voucher in the context's cache, this one by its
		/// number and the next one by its Guid.
		/// </summary>
		public static Task<SanadBusiness> GetAsync(string contextGuid, int SanadNo, CancellationToken token = new CancellationToken(), string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetAsync(SanadNo,token,tranName);
		}
		public static Task<SanadBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetAsync(guid, token,tranName);
		}
		/// <summary>
		/// Voucher lines of the accounts between code1 and code2 (0 or null: all) at the given level,
		/// within the dates, optionally of one moein code.
		/// </summary>
		public static Task<List<SanadDetReportBusiness>> GetAllGardeshSanadAsync(string contextGuid, ENHesabLevel level, DateTime? date1, DateTime? date2, long? code1, long? code2, long? codeMoein, Guid? kolGuid = null, int? maxCount = null, short maxParalelThreads = 1, CancellationToken token = default, string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetAllGardeshSanadAsync(level, date1, date2, code1, code2, codeMoein, kolGuid, tranName, maxCount, maxParalelThreads, token);
		}
		/// <summary>
		/// A definitive or closing voucher must balance: its debit total equals its credit total.
		/// </summary>
		private Task<ReturnedSaveFuncInfo> CheckTarazAccountAsync(CancellationToken token, string tranName = "")
		{
			var ret = new ReturnedSaveFuncInfo();
			// A cancelled token returns only the cancellation error, without comparing the totals.
			if (token.IsCancellationRequested)
				return Task.FromResult(ret.AddErrorTokenIsCancelled());
			// The comparison is exact here, whereas CheckValidationAsync tolerates a difference
			// below 1.
			if (Debit != Credit)
				ret.AddError($"سند {SanadNo} تراز نیست. بدهکار: {Debit:N0} بستانکار: {Credit:N0}");
			return Task.FromResult(ret);
		}
		/// <summary>
		/// The cover lines of this voucher: one per row, on the debit side for a debit row and on the
		/// credit side for a credit row.
		/// </summary>
		public Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system = default, CancellationToken token = default, string tranName = "")
		{
			// A null row list counts as empty and null rows are skipped. Each side is filled only
			// when that side's amount is nonzero. For example, Debit 500 and Credit 0 sets
			// DebitMoeinGuid to the row's MoeinGuid and leaves CreditMoeinGuid null. A row with
			// both amounts nonzero fills both sides, and one with both zero fills neither. Every
			// call creates new Guid and Modified values, so the same row gets a different identity
			// on each call.
			var list = (ListSanad_Det ?? new List<Sanad_DetBusiness>()).Where(det => det != null).Select(det => new ViewSanadDetailCoverBusiness(ContextGuid)
			{
				DebitMoeinGuid = det.Debit != 0 ? det.MoeinGuid : (Guid?)null,
				DebitTafsilGuid = det.Debit != 0 ? det.TafsilGuid : null,
				CreditMoeinGuid = det.Credit != 0 ? det.MoeinGuid : (Guid?)null,
				CreditTafsilGuid = det.Credit != 0 ? det.TafsilGuid : null,
				Date = DateM,
				DateMoaser = DateM,
				AsGuid = Guid,
				AsTypeDocument = Document.Sanad,
				Debit = det.Debit,
				Credit = det.Credit,
				CashierGuid = CashierGuid,
				SanadNo = SanadNo,
				SanadSt = SanadSt,
				SanadDesc = Description,
				RDesc = det.RowDesc,
				Serial = det.Serial,
				DetailGuid = det.Guid,
				Guid = System.Guid.NewGuid(),
				Modified = DateTime.Now,
				Status = true
			}).ToList();
			return Task.FromResult(list);
		}
		public static Task<ReturnedSaveFuncInfo> RemoveDuplicateSanadNoAsync(string contextGuid, CancellationToken token = default, string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.RemoveDuplicateSanadNoAsync(token, tranName);
		}
		public static Task<SanadBusiness> GetEkhtetamieSanadAsync(string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetEkhtetamieSanadAsync(token,tranName);
		}
		public  static async Task<ReturnedSaveFuncInfo> SanadSortAsync(string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
		{
			var res = new ReturnedSaveFuncInfo();
			// An empty tranName means this method owns the transaction and commits or rolls it
			// back itself; otherwise it joins the caller's transaction.
			var autoCommit = string.IsNullOrEmpty(tranName);
			bool transactionHasBeenCreated = false;
			if (autoCommit)
				tranName = Guid.NewGuid().ToString();
			try
			{
				// The semaphore is held while the transaction begins and the sort runs. The
				// transaction is settled only after the semaphore is released.
				using (await _databaseSemaphore.GaurdAsync(true, token: token))
				{
					if (autoCommit)
						res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
					// The flag is set even if BeginTransactionAsync reported an error; it stays
					// false only if an exception is thrown before this point, such as while
					// waiting for the semaphore.
					transactionHasBeenCreated = true;	
					res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ISanad.SanadSortAsync(token,tranName));
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex,"");
				res.AddReturnedValue(ex);
			}
			// HasError covers the begin, the sort and any caught exception, and TransactionDestiny
			// settles the owned transaction according to it.
			if (autoCommit && transactionHasBeenCreated)
				res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
			return res;
		}

		public static Task<SanadSt> GetSanadStBySanadNoAsync(string contextGuid, EnSystem system, int SanadNo, CancellationToken token = new CancellationToken(), string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetSanadStBySanadNoAsync(SanadNo, token,tranName);
		}

		/// <summary>The status of the accounting document of the document sanadGuid of type sanadType.</summary>
		public static Task<SanadSt> GetSanadSTByGuidTypeAsync(string contextGuid, Guid sanadGuid, Document sanadType, CancellationToken token = new CancellationToken(), string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetSanadStByGuidTypeAsync(sanadGuid, sanadType, token, tranName);
		}

		/// <summary>
		/// sanadNOs and tryCount go to ChangeSanadStatusAsync unchanged, so their format and their
		/// retry meaning are defined by the repository.
		/// </summary>
		public static async Task<ReturnedSaveFuncInfo> ChangeSanadStAsync(string contextGuid, string sanadNOs, SanadSt st, CancellationToken token = default, short tryCount = 10, string tranName = "")
		{
			using var monitor = new JaegerMonitor();
			var ret = new ReturnedSaveFuncInfo();
			var autoCommit = string.IsNullOrEmpty(tranName);
			if (autoCommit)
				tranName = $"SanadBusiness_ChangeSanadSt_{Guid.NewGuid()}";
			try
			{
				using var dis = await _databaseSemaphore.GaurdAsync(true, token: token);
				if (dis.Token.IsCancellationRequested)
					return ret.AddErrorTokenIsCancelled();
				if (autoCommit)
					ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
				ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ISanad.ChangeSanadStatusAsync(sanadNOs, st, tryCount, token, tranName));
				// Returning early here still runs the finally block, so an owned transaction is
				// settled with HasError true.
				if (ret.HasError)
					return ret;
				
			}
			catch (Exception ex)
			{
				Log.Error(ex,"");
				ret.AddReturnedValue(ex);
			}
			finally
			{
				
				// Because this is in finally, the owned transaction is settled on every exit path.
				// In SanadSortAsync the same step happens only after the try block.
				if (autoCommit)
					ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName,ret.HasError));
			}

			return ret;

		}
		
		public static Task<bool> CheckGhestAsync(string contextGuid, Guid sanadGuid, CancellationToken token = new CancellationToken(), string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.ISanad.CheckGhestAsync(sanadGuid,token,tranName);
		}

		/// <summary>
		/// Counts the automatic vouchers for the given number, date and the two source document
		/// pairs; the method only forwards these to the repository.
		/// </summary>
		public static Task<int> CountOfAutoSanadWithDiffrentDateAsync(string contextGuid, int sanadNo, DateTime dateM, Guid asGuid1, short asType1, Guid asGuid2, short asType2, CancellationToken token = new CancellationToken(), string tranName = "")
												   => ClsCache.GetCache(contextGuid).CacheRepository.ISanad.CountOfAutoSanadWithDiffrentDateAsync(sanadNo, dateM, asGuid1, asType1, asGuid2, asType2, token, tranName);

		private async Task SendEntitiesToServerAsync(CancellationToken token = new CancellationToken())
		{
			try
			{
				// The half-second delay ignores the token. The four resends then run concurrently,
				// with batch arguments 5, 20 and 20 for the first three. A failure is logged and
				// not passed back to the caller.
				await Task.Delay(500);
				await Task.WhenAll(KolBusiness.ResendNotSents(ContextGuid,token,"",5),
								   MoeinBusiness.ResendNotSentsAsync(ContextGuid, token, "", 20),
								   TafsilBusiness.ResendNotSentsAsync(ContextGuid, token, "", 20),
								   AccountBusiness.ResendNotSentsAsync(ContextGuid, EnSystem.Accounting, token: token));
			}
			catch (Exception ex)
			{
				Log.Error(ex,"");
			}
		}

		public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isAutomaticSanad, string tranName, bool isDeleteAction, CancellationToken token, params Tuple<Document, Guid>[] autoSanadItemsForSave)
		{
			using var monitor = new JaegerMonitor();
			var ret = new ReturnedSaveFuncInfo();
			try
			{
                // Clears the cached previous voucher so GetOldSanadAsync reloads it for this
                // validation instead of reusing an earlier copy.
                OldSanadGet = false;
				_oldSanad = null;
				await GetOldSanadAsync(token, tranName, system, autoSanadItemsForSave);

				// Server and web service callers return here with no errors, after only loading
				// the old voucher; none of the checks below apply to them.
				if (system == EnSystem.SysServer || system == EnSystem.SysWebService)
					return ret;

				var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, tranName);
				var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
				// During a delete the issuing-user, description and zero-amount checks are
				// skipped. The user lookup on the next line still applies.
				if (UserGuid == Guid.Empty && !isDeleteAction)
					ret.AddError(system, "کاربر صادر کننده سند مشخص نشده است.");
				if (await CashierBusiness.GetAsync(ContextGuid, UserGuid, token, tranName) == null)
					ret.AddError(system, $"شناسه کاربر صادر کننده سند معتبر نمیباشد.\r\n Guid:{UserGuid}");
				if (string.IsNullOrEmpty(Description) && !isDeleteAction)
					ret.AddError(system, "شرح سند تکمیل نشده است");
				// A difference under 1 is tolerated. For example, Debit 100.4 and Credit 100
				// differ by 0.4 and pass, while Debit 100 and Credit 101.5 fail. The reported
				// difference is Credit minus Debit.
				if (Debit != Credit)
					if (Math.Abs(Debit - Credit) >= 1)
						ret.AddError(system, $"ستون بدهکار و بستانکار تراز نیست\r\n"
						+ $"جمع ستون بدهکار: {Debit:N0}\r\n"
						+ $"جمع ستون بستانکار: {Credit:N0}\r\n"
						+ $"مبلغ اختلاف: {Credit - Debit:N0}");
				// Only manual vouchers are rejected at zero. Outside SysCpc the voucher's web item
				// is also added as a second error, serialized to JSON.
				if (!isAutomaticSanad && Debit == 0 && system != EnSystem.SysServer && !isDeleteAction)
				{
					ret.AddError(system, "سند با مبلغ صفر قابل ثبت نمیباشد");
					if (system != EnSystem.SysCpc)
						ret.AddError(Json.ToStringJson(await ToWebItemAsync(token), true) ?? "");
				}

				// A voucher that was saved as another type may not be turned into a note voucher
				// (SanadNabshe); the reverse change is not checked.
				if (!isDeleteAction)
					if (_oldSanad != null)
						if (_oldSanad.SanadType != SanadType.SanadNabshe && SanadType == SanadType.SanadNabshe)
							ret.AddError("امکان تبدیل سند " + _oldSanad.SanadTypeName + " به سند یادداشت وجود ندارد.");
			
				var sett = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
				var dateMaliyearStart = sett.MaliYearSettings.MaliyearStart;
				var maliyearEnd = sett.MaliYearSettings.MaliyearEnd;
				// Both bounds of the fiscal-year range are inclusive, and deletes are exempt from
				// this check.
				if (DateM < dateMaliyearStart || DateM > maliyearEnd)
				{
					if (system != EnSystem.SysServer && !isDeleteAction)
						ret.AddError(system, $"تاریخ سند({DateM.MiladiToShamsi()})\r\n"
						+ $" در بازه مجاز({ dateMaliyearStart.MiladiToShamsi()} تا { maliyearEnd.MiladiToShamsi()}) نیست.\r\n"
						+ "کاربر گرامی میتوانید از طریق منوی امکانات/تنظیمات برنامه/تاریخ و بازه های زمانی اقدام به تعیین بازه زمانی مجاز جهت صدور سند در سال مالی جاری نمایید.\r\n"
						+ "بدیهی است که جهت جلوگیری از صدور اسناد با تاریخ های اشتباه؛\r\n"
						+ "صدور هرگونه سندی در بازه زمانی خارج از محدوده مشخص شده قابل انجام نخواهد بود.");
				}
			
				// Only the credit column is summed against the limit of 99,999,999,999,999.
				if ((ListSanad_Det?.Sum(q => q.Credit) ?? 0) > 99999999999999)
					if(!isDeleteAction)
						ret.AddError("مبلغ سند بیشتر از حد مجاز است");
			
				// Rows are numbered from 1 in list order, and that number is passed to each row's
				// own validation. A voucher with no rows is an error unless it is being deleted.
				var rowNo = 1;
				if (ListSanad_Det?.Any() == true)
					foreach (var item in ListSanad_Det)
					{
						ret.AddReturnedValue(item.CheckValidation(system, rowNo, isDeleteAction, tranName));
						rowNo++;
					}
				else if(!isDeleteAction)
					ret.AddError("عدم امکان ذخیره سازی سند فاقد اقلام.");
				// Definitive and closing vouchers skip the account-change checks; closing vouchers
				// instead get the inventory check below.
				if (system != EnSystem.SysServer && SanadType != SanadType.SanadGhati && SanadType != SanadType.Ekhtetamiye)
				{

					var changes = await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave);
					// Without automatic items, the changes are checked once as a plain voucher.
					// With them, they are checked once per item, under that item's document type,
					// and null items or items with an empty Guid are skipped.
					if (!(autoSanadItemsForSave?.Any() ?? false))
						ret.AddReturnedValue(await changes.CheckAccountAsync(system, ContextGuid, token, tranName, Document.Sanad, isDeleteAction));
					else
						foreach (var autoSanadItem in autoSanadItemsForSave)
						{
							if ((autoSanadItem?.Item2 ?? Guid.Empty) != Guid.Empty)
								ret.AddReturnedValue(await changes.CheckAccountAsync(system, ContextGuid, token, tranName, autoSanadItem.Item1, isDeleteAction));
						}
				}
				if (SanadType == SanadType.SanadGhati || SanadType == SanadType.Ekhtetamiye)
				{
					// The balance check runs only for SysCpc and not on delete. Any error
					// collected so far ends validation here.
					if (system == EnSystem.SysCpc && !isDeleteAction)
					{
						ret.AddReturnedValue(await CheckTarazAccountAsync(token, tranName));
						if (ret.HasError)
							return ret;
					}

				}
				// اطمینان از صحت مقدارسنجی موجودی کالای پایان دوره در سند اختتامیه...
				if (SanadType == SanadType.Ekhtetamiye)
				{
					// A closing voucher may have at most one row on the end-of-period inventory
					// moein account. Two such rows add an error, and any error collected so far
					// returns immediately.
					var acc = ListSanad_Det?.Where(q => q.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoeinProductEnd);
					if ((acc?.Count() ?? 0) > 1)
						await ret.AddErrorAsync($"سند اختتامیه شامل {acc.Count()} ردیف موجودی کالای پایان دوره");
					if (ret.HasError)
						return ret;
				}
				if (!isAutomaticSanad && system != EnSystem.SysServer)
				{

					// An edit needs either the general update right or the update-own right, and a
					// new voucher needs the insert right. When there is no user, the null checks
					// fall back to false, so the permission error is added.
					if (await GetIsEditAsync(token, tranName, system))
					{
						if (!(user?.UserAccess.ManualSanad.ManualSanad_Update ?? false) && !(user?.UserAccess.ManualSanad.ManualSanad_Update_Self ?? false))
						{
							ret.AddError(system, "شما دسترسی اصلاح سند را ندارید");
						}
						// A user who has only the update-own right may not edit a voucher issued
						// by another user. When there is no user this comparison is false and the
						// check is skipped.
						if (user?.UserAccess.ManualSanad.ManualSanad_Update== false && UserGuid != cashier.Guid)
						{
							ret.AddError(system, "شما دسترسی اصلاح سند ثبت شده توسط سایر کاربران را ندارید");
						}
					}
					else
						if (!(user?.UserAccess.ManualSanad.ManualSanad_Insert ?? false))
					{
						ret.AddError(system, "شما دسترسی صدور سند را ندارید");
					}
				}

				// A permanent (Daemi) voucher always fails validation, including on delete.
				if (SanadSt == SanadSt.Daemi)
				{
					ret.AddError(system, "سند دائم قابل ویرایش نمیباشد");
				}
				
			}
			catch (Exception ex)
			{
				// The exception is added to ret but then rethrown, so the caller receives the
				// exception and not ret.
				Log.Error(ex,"");
				ret.AddReturnedValue(ex);
				throw;
			}
			return ret;
		}
	}
}
