/*
 * Holds one depot document, either a receipt or a havale depending on Type, together with its
 * detail lines, and carries it through validation, persistence and kardex refresh within one
 * context cache. A document is created by GenerateNewDepotReceiptAsync or loaded by GetAsync, and
 * gets lines through AddNewDetailAsync or AddToDetailListAsync. It is written by SaveAsync or
 * removed by RemoveAsync; each runs CheckValidationAsync, ChangeIntegrity.UpdateProductsDatabase,
 * the repository call and KardexBusiness.FillAsync in that order under one named transaction.
 * Detail events are raised on the context-wide instance returned by EventManager, not on the
 * document itself. Disposing a line feeds back through Det_OnDisposed, which prunes the list and
 * renumbers it.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Extentions;
using EntityCache.Models.Accounting;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DepotReceipt;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.DepotReceipt
{
	public class DepotReceiptBusiness : BaseBusiness<DepotReceiptBusiness>, IDepotReceipt, IChangeIntegrity
	{
		/// <summary>
		/// Cached result of GetCashierAsync. Once it is set, later changes to CashierGuid do not
		/// reload it.
		/// </summary>
		private CashierBusiness _cashierItem;
		/// <summary>
		/// Backing list for DetailList. It is created lazily and may hold null or disposed entries
		/// until the next DetailList read prunes them.
		/// </summary>
		private List<DepotReceiptDetailBusiness> _detList;
		private bool _isDisposed;
		/// <summary>
		/// Copy of this document as stored in the database, loaded on first use by
		/// GetOldReceiptAsync and kept for the life of this instance.
		/// </summary>
		private DepotReceiptBusiness _oldItem;
		public event Func<object, Guid, Task> OnDetailChanged;
		public event Func<object, EventArgs, Task> OnItemDisposed;

		public Guid Guid { get; set; }

		public DateTime Modified { get; set; }

		public bool Status { get; set; }

		public int Id2 { get; set; }

		public DateTime DateM { get; set; }

		public string DateSh { get => Calendar.MiladiToShamsi(DateM); }

		public Guid? TafsilGuid { get; set; }

		public string Description { get; set; }

		public bool IsTemp { get; set; }

		public Guid CashierGuid { get; set; }

		public string CarNumber { get; set; }

		public string DriverName { get; set; }

		public EnDepotReceiptType Type { get; set; }

		public string DriverPhone { get; set; }

		public string BarnameNo { get; set; }

		public string RefrencedNumber { get; set; }

		/// <summary>
		/// Maps Type to the kardex document kind: Receipt gives Document.DepotReceipt, and every
		/// other type, Havale included, gives Document.DepotHavaleh.
		/// </summary>
		public Document Document => Type != EnDepotReceiptType.Receipt ? Document.DepotHavaleh : Document.DepotReceipt;

		public override string ContextGuid { get; set; }

		/// <summary>
		/// Reports disposed when either this class's own flag or the base class's state says so.
		/// </summary>
		public bool IsDisposed => _isDisposed || base.IsDisposed;

		/// <summary>
		/// True when another line with a different Guid carries the same ProductGuid. For example,
		/// lines A and B both for product P make IsDuplicate(A) true; a null list gives false.
		/// </summary>
		public bool IsDuplicate(DepotReceiptDetailBusiness str) => _detList?.Where(p => p != null && p.Guid != str.Guid && p.ProductGuid == str.ProductGuid)?.Any() ?? false;

		/// <summary>
		/// Each context guid selects its own cache, so the database manager and repositories always
		/// follow ContextGuid.
		/// </summary>
		public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

		/// <summary>
		/// The context's shared DepotReceipt instance. Subscribers attach to it once and receive
		/// events raised by every document in that context, with the raising document as sender.
		/// </summary>
		public DepotReceiptBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.DepotReceipt;

		public IReadOnlyCollection<DepotReceiptDetailBusiness> DetailList
		{
			// Reading this property changes state: it creates the list if needed and permanently
			// removes null and disposed lines before returning it.
			get
			{
				if (_detList == null)
					_detList = new List<DepotReceiptDetailBusiness>();

				_detList.RemoveAll(q => q == null || q.IsDisposed);
				return _detList;
			}
		}

		public DepotReceiptBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
			ChangeStatus = EntityChangeSt.New;
		}

		public override PacketParser.Entities.Interfaces.IEditableDelivery GetRepository()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Builds an unsaved document dated now, for the current cashier, numbered with the next
		/// Id2 for its type. When the local setting Factors.ViewPRDForm is on, one empty line with
		/// ordinal 1 is added. Errors are logged and rethrown.
		/// </summary>
		public static async Task<DepotReceiptBusiness> GenerateNewDepotReceiptAsync(string contextGuid, EnDepotReceiptType _type)
		{
			try
			{
				DepotReceiptBusiness item = new DepotReceiptBusiness(contextGuid)
				{
					Modified = DateTime.Now,
					Type = _type,
					CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
					ContextGuid = contextGuid,
					Status = true,
					DateM = DateTime.Now,
					Id2 = await GetNextNumberAsync(contextGuid, _type)
				};

				var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
				if (setting.Factors.ViewPRDForm)
				{
					var det = await DepotReceiptDetailBusiness.GetFactoryAsync(contextGuid, item);
					det.Guid = Guid.NewGuid();
					det.Ordinal = 1;
					await item.AddToDetailListAsync(det);
				}

				return item;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Delegates numbering to the context repository. Numbers are requested per type, so
		/// receipts and havales are asked for separately.
		/// </summary>
		public static async Task<int> GetNextNumberAsync(string contextGuid, EnDepotReceiptType type, CancellationToken token = default, string tranName = "")
		{
			return await ClsCache.GetCache(contextGuid).CacheRepository.DepotReceipt.GetNextNumberAsync(type, token, tranName);
		}

		/// <summary>
		/// Returns null without a lookup when TafsilGuid is null or Guid.Empty; otherwise loads it
		/// for the given system.
		/// </summary>
		public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = default, string tranName = "")
		{
			try
			{
				if ((TafsilGuid ?? Guid.Empty) == Guid.Empty)
					return null;
				return await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid ?? Guid.Empty, tranName, token);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Loads the cashier named by CashierGuid once and then serves the cached copy.
		/// </summary>
		public async Task<CashierBusiness> GetCashierAsync(CancellationToken token = default, string tranName = "")
		{
			try
			{
				if (_cashierItem != null)
					return _cashierItem;

				_cashierItem = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, token, tranName);
				return _cashierItem;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// The _isDisposed flag makes repeated calls return at once. Lines are disposed over a copy
		/// because each line's disposal can run Det_OnDisposed, which removes entries from _detList
		/// during the loop. Errors are logged and not rethrown.
		/// </summary>
		public override void Dispose(bool disposing)
		{
			using (var m = new JaegerMonitor())
			{
				try
				{
					if (_isDisposed)
						return;

					_isDisposed = true;
					foreach (var det in _detList?.ToList() ?? new List<DepotReceiptDetailBusiness>())
						det?.Dispose();

					base.Dispose();
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
			}
		}

		/// <summary>
		/// Appends a line and subscribes to its OnDisposed so that disposing the line later prunes
		/// and renumbers this list. A null line is ignored. Errors are logged and swallowed, so the
		/// returned task always completes successfully.
		/// </summary>
		public Task AddToDetailListAsync(DepotReceiptDetailBusiness _det, CancellationToken token = default)
		{
			try
			{
				if (_det == null)
					return Task.CompletedTask;

				if (_detList == null)
					_detList = new List<DepotReceiptDetailBusiness>();

				// Without this subscription, a disposed line would only vanish on the next
				// DetailList read and the remaining ordinals would keep their gap.
				_det.OnDisposed += Det_OnDisposed;
				_detList.Add(_det);
				if (EventManager.OnDetailChanged != null)
					PacketParser.Utilities.RaiseEvent(EventManager.OnDetailChanged, this, _det.Guid, token);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Creates a line numbered after the current highest ordinal, set to the current cashier's
		/// depot and to the default quantity from the Sells settings, then adds it through
		/// AddToDetailListAsync so the change event fires.
		/// </summary>
		public async Task<DepotReceiptDetailBusiness> AddNewDetailAsync(EnSystem system, CancellationToken token = default, string tranName = "")
		{
			try
			{
				var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, tranName);
				var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, tranName);
				var detail = await DepotReceiptDetailBusiness.GetFactoryAsync(ContextGuid, this, token, tranName);
				detail.Guid = Guid.NewGuid();
				detail.Ordinal = NextOrdinal();
				// With no current cashier, Guid.Empty is passed as the depot.
				await detail.SetDepotGuidAsync(cashier?.DepotGuid ?? Guid.Empty, token, tranName);
				await detail.SetQuantityAsync(system, setting.Sells.OrderSellDefaultQT, token, tranName);
				await AddToDetailListAsync(detail, token);
				return detail;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Runs when a subscribed line is disposed. It disposes and removes the sender and any null
		/// entries, then renumbers the remaining lines from 1 in their current ordinal order, and
		/// finally raises OnItemDisposed on the shared instance.
		/// </summary>
		private Task Det_OnDisposed(object sender, EventArgs e)
		{
			using (var m = new JaegerMonitor())
			{
				try
				{
					if (_detList?.ToList()?.Any() ?? false)
						foreach (var item in _detList.ToList()?.Where(p => p == null || p == sender)?.ToList() ?? new List<DepotReceiptDetailBusiness>())
							item?.Dispose();

					_detList?.RemoveAll(p => p == null || p == sender);
					var lst = DetailList.Where(p => p.Guid != Guid).OrderBy(p => p.Ordinal)?.ToList();
					for (int i = 0; i < lst.Count(); i++)
						lst[i].Ordinal = i + 1;

					if (EventManager.OnItemDisposed != null)
						PacketParser.Utilities.RaiseEvent(EventManager.OnItemDisposed, this, new EventArgs());

					return Task.CompletedTask;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
			}
		}

		/// <summary>
		/// Removes the first line with the given Guid and raises OnDetailChanged. Unlike the
		/// dispose path, the line is neither disposed nor unsubscribed, and the remaining ordinals
		/// keep any gap. An unknown Guid does nothing.
		/// </summary>
		public Task RemoveDetailAsync(Guid detGuid, CancellationToken token = default)
		{
			try
			{
				var det = _detList?.FirstOrDefault(q => q.Guid == detGuid);
				if (det == null)
					return Task.CompletedTask;

				_detList.Remove(det);
				if (EventManager.OnDetailChanged != null)
					PacketParser.Utilities.RaiseEvent(EventManager.OnDetailChanged, this, detGuid, token);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Returns one more than the highest ordinal, or 1 when the list is null or empty. For
		/// example, ordinals 1, 2, 5 give 6. Existing gaps are not filled.
		/// </summary>
		private int NextOrdinal()
		{
			try
			{
				if (_detList?.Any() ?? false)
					return (_detList?.Max(p => p.Ordinal) ?? -1) + 1;
				else
					return 1;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Looks up which stored document of the given type holds number id2. CheckValidationAsync
		/// reads a Guid.Empty result as no match.
		/// </summary>
		public async static Task<Guid> GetGuidById2Async(string contextGuid, EnDepotReceiptType type, int id2, CancellationToken token = default, string tranName = "")
		{
			return await ClsCache.GetCache(contextGuid).CacheRepository.DepotReceipt.GetGuidById2Async(type, id2, token, tranName);
		}

		/// <summary>
		/// Collects every error into one result rather than stopping at the first. An exception is
		/// logged and added to the result rather than thrown. It also normalises state before
		/// saving: an empty Guid gets a new value, and an empty TafsilGuid becomes null.
		/// </summary>
		private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, CancellationToken token, string tranName)
		{
			var res = new ReturnedSaveFuncInfo();
			try
			{
				if (Guid == Guid.Empty)
					Guid = Guid.NewGuid();

				if (TafsilGuid == Guid.Empty)
					TafsilGuid = null;

				// Dates are accepted only from 2000-01-01 up to 2099-01-01; anything outside that
				// range adds an error.
				if (DateM < new DateTime(2000, 1, 1) || DateM > new DateTime(2099, 1, 1))
					res.AddError("تاریخ وارد شده معتبر نمی باشد");

				if (!isDeleteAction)
				{
					// Number check example: this document has Id2 15 and Guid A. If the lookup
					// returns B, the number belongs to another document and an error is added. If
					// it returns A or Guid.Empty, the number is accepted.
					Guid id = await GetGuidById2Async(ContextGuid, Type, Id2, token, tranName);
					if (id != Guid.Empty && id != Guid)
						res.AddError($"شماره {Id2} تکراری می باشد");
				}

				// An empty line list is an error only when saving. When deleting, the loop simply
				// has nothing to check.
				if ((DetailList?.Any() != true) && isDeleteAction == false)
					res.AddError("هیچ کالایی انتخاب نشده است");
				else
					foreach (DepotReceiptDetailBusiness det in DetailList)
						res.AddReturnedValue(await det.CheckValidationAsync(system, isDeleteAction, token, tranName));
			}
			catch (Exception e)
			{
				Log.Error(e, "");
				res.AddReturnedValue(e);
			}

			return res;
		}

		/// <summary>
		/// Saves under the static semaphore shared with UpdateRefrenceGuidAsync, so only one of
		/// these writes runs at a time across every instance. When tranName is empty, a transaction
		/// is opened here and settled in finally. Each stage runs only if no earlier stage has
		/// recorded an error.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool awaitOnSemaphore = true, CancellationToken token = default, string tranName = "")
		{
			using (var monitor = new JaegerMonitor())
			{
				var res = new ReturnedSaveFuncInfo();
				var transactionHasBeenCreated = false;
				var autoTran = string.IsNullOrEmpty(tranName);
				if (autoTran)
					tranName = Guid.NewGuid().ToString();

				try
				{
					using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(DepotReceiptBusiness)}/{nameof(SaveAsync)}", 60000, token))
					{
						if (dis.Token.IsCancellationRequested)
							return res.AddErrorTokenIsCancelled();

						if (autoTran)
							res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

						transactionHasBeenCreated = true;
						// Lines with zero or negative quantity are disposed before validation, so
						// they drop out of DetailList and are neither validated nor saved.
						if (DetailList?.Any() == true)
							foreach (var item in DetailList.ToList())
								if (item.Quantity <= 0)
									item.Dispose();

						res.AddReturnedValue(await CheckValidationAsync(system, isDeleteAction: false, token, tranName));
						if (res.HasError) return res;
						res.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, false, this, 1, token, tranName, false));
						if (res.HasError) return res;
						res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.DepotReceipt.SaveAsync(this, 1, token, tranName));
						if (res.HasError) return res;
						// TransactionDestiny is called here with commit false. When this method
						// opened the transaction itself, it is called again in finally with commit
						// true; both calls receive the current error state.
						res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, false));
						if (res.HasError) return res;
						res.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system, Guid, Document, DateM, 1, tranName, token));
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					res.AddReturnedValue(ex);
				}
				finally
				{
					if (autoTran && transactionHasBeenCreated)
						res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, commit: true));

					// ChangeStatus becomes OnDatabase only when no stage recorded an error;
					// otherwise it keeps its previous value.
					if (!res.HasError)
						ChangeStatus = EntityChangeSt.OnDatabase;
				}

				return res;
			}
		}

		/// <summary>
		/// Follows the same stage order as SaveAsync, but takes no semaphore and passes tryCount to
		/// the repository removal.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10, CancellationToken token = default, string tranName = "")
		{
			var autoTran = string.IsNullOrEmpty(tranName);
			if (autoTran)
				tranName = Guid.NewGuid().ToString();

			var res = new ReturnedSaveFuncInfo();
			var transactionHasBeenCreated = false;
			try
			{
				if (autoTran)
					res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

				transactionHasBeenCreated = true;
				// Validation runs with isDeleteAction true, so the duplicate-number and
				// empty-list checks do not apply when removing.
				res.AddReturnedValue(await CheckValidationAsync(system, isDeleteAction: true, token, tranName));
				// Each stage runs only when every earlier stage succeeded. The transaction is
				// settled in finally only if this method opened it.
				if (res.HasError) return res;
				res.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, true, this, 1, token, tranName, false));
				if (res.HasError) return res;
				res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.DepotReceipt.RemoveAsync(Guid, tryCount, token, tranName));
				if (res.HasError) return res;
				res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, false));
				if (res.HasError) return res;
				res.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system, Guid, Document, DateM, 10, tranName, token));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				if (autoTran && transactionHasBeenCreated)
					res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, commit: true));
			}

			return res;
		}

		/// <summary>
		/// Returns report rows selected by the filter from the context repository.
		/// </summary>
		public static async Task<IEnumerable<DepotReceiptReportBusiness>> GetAllAsync(string contextGuid, DepotReceiptFilter filter, CancellationToken token = default, string tranName = "")
		{
			return await ClsCache.GetCache(contextGuid).CacheRepository.DepotReceipt.GetAllAsync(filter, token, tranName);
		}

		public static async Task<DepotReceiptBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
		{
			return await ClsCache.GetCache(contextGuid).CacheRepository.DepotReceipt.GetAsync(guid, token, tranName);
		}

		/// <summary>
		/// Always reads through GetFromDatabaseAsync, so the result reflects the stored state and
		/// not any edits made on this instance.
		/// </summary>
		private async Task<DepotReceiptBusiness> GetOldReceiptAsync(CancellationToken token = default, string tranName = "")
		{
			try
			{
				// The stored copy is loaded once and cached. A load failure is logged and
				// rethrown.
				if (_oldItem == null)
					_oldItem = await ClsCache.GetCache(ContextGuid).CacheRepository.DepotReceipt.GetFromDatabaseAsync(Guid, token, tranName);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return _oldItem;
		}

		public Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Static, so every instance in every context shares this single-slot lock.
		/// </summary>
		private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Builds the product quantity changes for this edit. Lines of the stored copy are computed
		/// with the flag false, and current lines with the flag true. A stored copy marked IsTemp
		/// contributes nothing; the current lines are skipped when this document is temp or the
		/// action is a delete.
		/// </summary>
		public async Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction)
		{
			using (var m = new JaegerMonitor())
			{
				try
				{
					var ret = new List<ProductsChanges>();
					var receiptOld = await GetOldReceiptAsync(token, tranName);
					if (receiptOld != null && !receiptOld.IsTemp)
						foreach (var item in receiptOld?.DetailList ?? new List<DepotReceiptDetailBusiness>())
							CalcChanges.ComputeDepotReceiptChange(ContextGuid, item, ret, false, isDeleteAction);

					if (!IsTemp && !isDeleteAction)
						foreach (var item in DetailList ?? new List<DepotReceiptDetailBusiness>())
							CalcChanges.ComputeDepotReceiptChange(ContextGuid, item, ret, true, false);

					// Entries whose qt ends up exactly zero are dropped from the result.
					return ret?.Where(q => q.qt != 0)?.ToList();
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
			}
		}

		public Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
		{
			throw new NotImplementedException();
		}

		public Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
		{
			throw new NotImplementedException();
		}

		public Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Grants access with the full Report right, or with ReportSelf when this document's
		/// CashierGuid is the current cashier. Any exception, including a type other than Receipt
		/// or Havale or a missing cashier, is logged and gives false.
		/// </summary>
		public async Task<bool> CanReportAsync(CancellationToken token = default)
		{
			try
			{
				CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
				AccessLevel cashierAccesses = await cashier.GetUserAccessAsync(token);
				switch (Type)
				{
					case EnDepotReceiptType.Receipt:
						return cashierAccesses.DepotReceipt.Report || (cashierAccesses.DepotReceipt.ReportSelf && CashierGuid == cashier.Guid);

					case EnDepotReceiptType.Havale:
						return cashierAccesses.DepotHavale.Report || (cashierAccesses.DepotHavale.ReportSelf && CashierGuid == cashier.Guid);

					default:
						throw new NotImplementedException();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// Insert permission depends only on Type, with no own-document rule. Failures give false.
		/// </summary>
		public async Task<bool> CanInsertAsync(CancellationToken token = default)
		{
			try
			{
				AccessLevel cashierAccesses = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).GetUserAccessAsync(token);
				switch (Type)
				{
					case EnDepotReceiptType.Receipt:
						return cashierAccesses.DepotReceipt.Insert;

					case EnDepotReceiptType.Havale:
						return cashierAccesses.DepotHavale.Insert;

					default:
						throw new NotImplementedException();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// Same pattern as CanReportAsync: the full Update right, or Update_Self for documents
		/// owned by the current cashier.
		/// </summary>
		public async Task<bool> CanUpdateAsync(CancellationToken token = default)
		{
			try
			{
				CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
				AccessLevel cashierAccesses = await cashier.GetUserAccessAsync(token);
				switch (Type)
				{
					case EnDepotReceiptType.Receipt:
						return cashierAccesses.DepotReceipt.Update || (cashierAccesses.DepotReceipt.Update_Self && CashierGuid == cashier.Guid);

					case EnDepotReceiptType.Havale:
						return cashierAccesses.DepotHavale.Update || (cashierAccesses.DepotHavale.Update_Self && CashierGuid == cashier.Guid);

					default:
						throw new NotImplementedException();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// Same pattern: the full Delete right, or Delete_Self for documents owned by the current
		/// cashier. Failures give false.
		/// </summary>
		public async Task<bool> CanDeleteAsync(CancellationToken token = default)
		{
			try
			{
				CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
				AccessLevel cashierAccesses = await cashier.GetUserAccessAsync(token);
				switch (Type)
				{
					case EnDepotReceiptType.Receipt:
						return cashierAccesses.DepotReceipt.Delete || (cashierAccesses.DepotReceipt.Delete_Self && CashierGuid == cashier.Guid);

					case EnDepotReceiptType.Havale:
						return cashierAccesses.DepotHavale.Delete || (cashierAccesses.DepotHavale.Delete_Self && CashierGuid == cashier.Guid);

					default:
						throw new NotImplementedException();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// Print permission depends only on Type. Failures give false.
		/// </summary>
		public async Task<bool> CanPrintAsync(CancellationToken token = default)
		{
			try
			{
				AccessLevel cashier = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).GetUserAccessAsync(token);
				switch (Type)
				{
					case EnDepotReceiptType.Receipt:
						return cashier.DepotReceipt.Print;

					case EnDepotReceiptType.Havale:
						return cashier.DepotHavale.Print;

					default:
						throw new NotImplementedException();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// ChangeToOrder permission depends only on Type. Failures give false.
		/// </summary>
		public async Task<bool> CanChangeToOrderAsync(CancellationToken token = default)
		{
			try
			{
				AccessLevel cashier = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).GetUserAccessAsync(token);
				switch (Type)
				{
					case EnDepotReceiptType.Receipt:
						return cashier.DepotReceipt.ChangeToOrder;

					case EnDepotReceiptType.Havale:
						return cashier.DepotHavale.ChangeToOrder;

					default:
						throw new NotImplementedException();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// A null or empty model returns an empty result at once, before the semaphore is taken and
		/// before any transaction is opened, so finally settles nothing. Otherwise the repository
		/// update runs under the shared static semaphore, in a transaction opened here when
		/// tranName is empty.
		/// </summary>
		public static async Task<ReturnedSaveFuncInfo> UpdateRefrenceGuidAsync(string contextGuid, List<SanadAttchmentModel> model, bool awaitOnSemaphore, CancellationToken token, string tranName)
		{
			using (var monitor = new JaegerMonitor())
			{
				var res = new ReturnedSaveFuncInfo();
				var transactionHasBeenCreated = false;
				var autoTran = string.IsNullOrEmpty(tranName);
				if (autoTran)
					tranName = Guid.NewGuid().ToString();

				try
				{
					if (!(model?.Any() ?? false))
						return res;

					using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(DepotReceiptDetailBusiness)}/{nameof(UpdateRefrenceGuidAsync)}", 60000, token))
					{
						if (dis.Token.IsCancellationRequested)
							return res.AddErrorTokenIsCancelled();

						if (autoTran)
							res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

						transactionHasBeenCreated = true;
						res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.DepotReceipt.UpdateRefrenceGuidAsync(model, token, tranName));
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					res.AddReturnedValue(ex);
				}
				finally
				{
					if (autoTran && transactionHasBeenCreated)
						res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, commit: true));
				}

				return res;
			}
		}
	}
}
