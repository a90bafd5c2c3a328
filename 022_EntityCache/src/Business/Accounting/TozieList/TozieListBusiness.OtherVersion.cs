/*
 * Builds a distribution list of detail rows, where each row points at another document by AsGuid
 * and AsType, and stores it through the TozieList repository of the context's cache. _detList is
 * created lazily by the list methods, so it and DetailList stay null until one of those methods
 * runs. Every row added gets the list's Guid as MasterGuid. SaveAsync and RemoveAsync open and end
 * their own transaction when no name is given. The Get...Async report methods fetch one report per
 * matching row, one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.TozieList
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using Core;
	using global::PacketParser.Entities;
	using global::PacketParser.Entities.Interfaces;
	using global::PacketParser.Entities.Interfaces.Accounting.TozieList;
	using Serilog;
	using global::PacketParser;
	using global::PacketParser.BusinessLayer;

	public class TozieListBusiness : ITozieList
	{
		/// <summary>
		/// Backing list of detail rows; null until AddToListAsync, RemoveFromListAsync,
		/// ClearListSanad or AddRangeToListSanadAsync first runs.
		/// </summary>
		private List<TozieListDetailBusiness> _detList;
		/// <summary>
		/// Model Guid
		/// </summary>
		private Guid guid = Guid.NewGuid();

		/// <summary>
		/// Changing the master Guid rewrites MasterGuid on every detail row already in the list. Rows
		/// added later get it when added.
		/// </summary>
		public Guid Guid
		{
			get => guid;
			set
			{
				guid = value;
				if (_detList?.Any() == true)
					foreach (var tick in _detList)
						tick.MasterGuid = guid;
			}
		}

		/// <summary>
		///  Ticket Number
		/// </summary>
		public int Number
		{ get; set; }
		/// <summary>
		/// Creation Date
		/// </summary>
		public DateTime DateM { get; set; }

		/// <summary>
		/// Creation Date ShamsiDate YYYY/MM/DD
		/// </summary>
		public string DateSh { get { return Calendar.MiladiToShamsi((DateM)); } }

		/// <summary>
		/// Creation Time 
		/// </summary>
		public string Time { get { return DateM.ToShortTimeString(); } }
		public string DriverName { get; set; }
		public string DriverMobile1 { get; set; }
		public string DriverMobile2 { get; set; }
		public string CarNumber { get; set; }
		public string Description { get; set; }
		public Guid CashierGuid { get; set; }


		/// <summary>
		/// Defaults are set at construction: Modified is the creation time, Status starts active
		/// and ChangeStatus starts as Edited.
		/// </summary>
		public DateTime Modified { get; set; } = DateTime.Now;
		public bool Status { get; set; } = true;
		public EntityChangeSt ChangeStatus { get; set; } = EntityChangeSt.Edited;

		public string ContextGuid { get; set; }

		/// <summary>
		/// Exposes the live backing list without copying it; it is null before the list is first
		/// created.
		/// </summary>
		public IReadOnlyList<TozieListDetailBusiness> DetailList => _detList;

		#region Constructors
		public TozieListBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds to the detail.
		/// </summary>
		/// <param name="det">The detMod.</param>
		/// <returns></returns>
		public Task<TozieListDetailBusiness> AddToListAsync(TozieListDetailBusiness det)
		{
			try
			{
				// There is no duplicate check, so adding the same row object twice lists it twice.
				// Any exception, such as one from a null det, is logged and swallowed, and det is
				// still returned.
				if (_detList == null)
					_detList = new List<TozieListDetailBusiness>();
				det.MasterGuid = Guid;
				_detList.Add(det);
			}
			catch (Exception E)
			{
				Log.Error(E, "");
			}

			// Runs synchronously and wraps the row in a completed task.
			return Task.FromResult(det);
		}
		public async Task<TozieListDetailBusiness> AddToListAsync(Guid asGuid, Document asType)
		{
			try
			{
				// Guid.Empty is refused with a null result instead of creating a row.
				if (asGuid == Guid.Empty)
					return null;
				// A row counts as a duplicate only when both AsGuid and AsType match, so one
				// AsGuid may appear once per document type; a matching row is returned unchanged.
				var mod = _detList?.FirstOrDefault(w =>
					w.AsGuid == asGuid && w.AsType == asType);

				if (mod != null)
					return mod;

				mod = new TozieListDetailBusiness(ContextGuid) { AsGuid = asGuid, AsType = asType, Guid = Guid.NewGuid(), Status = true, MasterGuid = Guid, Modified = DateTime.Now };

				return await AddToListAsync(mod);

			}
			catch (Exception e)
			{
				Log.Error(e, "");
				throw;
			}
		}

		/// <summary>
		/// Removes from detail.
		/// </summary>
		/// <param name="asGuid">The detModGuid.</param>
		/// <returns></returns>
		public Task RemoveFromListAsync(Guid asGuid)
		{
			try
			{
				if (_detList == null)
					_detList = new List<TozieListDetailBusiness>();

				// Matches on AsGuid alone, whatever the AsType, and removes only the first such
				// row. When none matches, Remove(null) leaves the list as it is. Errors are logged
				// and not rethrown.
				var current = _detList.FirstOrDefault(f => f.AsGuid == asGuid);

				_detList.Remove(current);
			}
			catch (Exception E)
			{
				Log.Error(E, "");
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Clears the detail.
		/// </summary>
		public void ClearListSanad()
		{
			if (_detList?.Any() == true)
				foreach (var det in _detList.ToList())
					det?.Dispose();
			_detList = new List<TozieListDetailBusiness>();
		}

		/// <summary>
		/// Adds the range to detail.
		/// </summary>
		/// <param name="dets">The detMods.</param>
		/// <param name="appendCurrentItems">if set to <c>true</c> [append current items].</param>
		/// <returns></returns>
		public async Task AddRangeToListSanadAsync(List<TozieListDetailBusiness> dets, bool appendCurrentItems = false)
		{
			try
			{
				if (_detList == null)
					_detList = new List<TozieListDetailBusiness>();
				// Without appendCurrentItems, the existing rows are disposed and dropped first.
				// Each incoming row goes through AddToListAsync, so it gets this list's MasterGuid
				// and is not checked for duplicates. A null dets throws after logging.
				if (!appendCurrentItems)
					ClearListSanad();

				foreach (var n in dets)
					await AddToListAsync(n);
			}
			catch (Exception E)
			{
				Log.Error(E, "");
				throw;
			}
		}
		#endregion

		#region AccDatabaseOperations


		public static Task<IEnumerable<TozieListRepostBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
		=> ClsCache.GetCache(contextGuid).CacheRepository.TozieList.GetAllReportAsync(token, tranName);


		public static Task<TozieListBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
		   => ClsCache.GetCache(contextGuid).CacheRepository.TozieList.GetAsync(guid, token, tranName);

		/// <summary>
		/// Uses no semaphore, so concurrent saves are not made to wait for each other here; the
		/// transaction is opened and ended only when tranName is null or empty.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> SaveAsync(
			short tryCount = 10, CancellationToken token = default, string tranName = "")
		{
			var autoTran = String.IsNullOrEmpty(tranName);
			if (autoTran)
				tranName = Guid.NewGuid().ToString();
			var ret = new ReturnedSaveFuncInfo();
			var transactionHasBeenCreated = false;
			try
			{
				if (autoTran)
					ret.AddReturnedValue(
						await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
				// Set once Begin returns, so if Begin throws, an auto-created transaction is
				// never ended here.
				transactionHasBeenCreated = true;
				ret.AddReturnedValue(
					await ClsCache.GetCache(ContextGuid).CacheRepository.TozieList.SaveAsync(
						this, tryCount, token, tranName));
			}
			catch (Exception E)
			{
				Log.Error(E, "");
				ret.AddReturnedValue(E);
			}
			finally
			{
				if (autoTran && transactionHasBeenCreated)
					ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
			}
			return ret;
		}


		/// <summary>
		/// Deletes by this instance's Guid inside a JaegerMonitor scope. An empty tranName creates
		/// a transaction that the finally block passes to TransactionDestiny, with ret.HasError
		/// deciding the outcome.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> RemoveAsync(
			short tryCount = 10, CancellationToken token = default, string tranName = "")
		{
			var ret = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				var autoCommit = String.IsNullOrEmpty(tranName);
				if (autoCommit)
					tranName = Guid.NewGuid().ToString();
				try
				{
					if (autoCommit)
						ret.AddReturnedValue(
						await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
					ret.AddReturnedValue(
					await ClsCache.GetCache(ContextGuid).CacheRepository.TozieList.RemoveAsync(
									Guid, tryCount, token, tranName));
				}
				catch (Exception E)
				{
					Log.Error(E, "");
					ret.AddReturnedValue(E);
				}
				finally
				{
					if (autoCommit)
						ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
				}
				return ret;
			}
		}

		public static Task<int> GetNextNumberAsync(string contextGuid, CancellationToken token = default, string tranName = "")
		   => ClsCache.GetCache(contextGuid).CacheRepository.TozieList.GetNextNumberAsync(token, tranName);

		/// <summary>
		/// Builds a list without saving it: a null date falls back to DateManagment.DateM, Number
		/// comes from GetNextNumberAsync and CashierGuid from the current cashier.
		/// </summary>
		public static async Task<TozieListBusiness> GenerateWithDefualtsAsync(string contextGuid, DateTime? date = null, CancellationToken token = default, string tranName = "")
		{
			try
			{
				var item = new TozieListBusiness(contextGuid);
				if (date == null)
					date = DateManagment.DateM;
				item.DateM = date.Value;
				item.Number = await GetNextNumberAsync(contextGuid, token, tranName);
				item.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

				return item;
			}
			catch (Exception e)
			{
				Log.Error(e, "");
				throw;
			}
		}

		public async Task<IEnumerable<OrderReportBusiness>> GetOrderSellsAsync(CancellationToken token = default, string tranName = "")
		{
			try
			{
				// Returns null, not an empty sequence, when there are no rows or no SellBill rows,
				// so callers must check for null.
				if (_detList?.Any() != true)
					return null;
				var lst = _detList.Where(q => q.AsType == Document.SellBill);
				if (lst == null || !lst.Any())
					return null;
				var lstOrder = new List<OrderReportBusiness>();
				// Reports are fetched one at a time in list order. Rows with an empty AsGuid and
				// reports that come back null are skipped, so the result can be shorter than the
				// matching rows. Example: three SellBill rows, one of them with Guid.Empty, give
				// at most two reports.
				foreach (var order in lst)
				{
					if (order == null || order.AsGuid == Guid.Empty)
						continue;
					var fetchData = await OrderBusiness.GetReportAsync(ContextGuid, order.AsGuid, token, tranName);
					if (fetchData != null)
						lstOrder.Add(fetchData);
				}
				return lstOrder;
			}
			catch (Exception E)
			{
				Log.Error(E, "");
				throw;
			}
		}
		/// <summary>
		/// Same flow as GetOrderSellsAsync, but selects SellBackBill rows and likewise returns null
		/// when there are none.
		/// </summary>
		public async Task<IEnumerable<OrderReportBusiness>> GetOrderBackSellsAsync(CancellationToken token = default, string tranName = "")
		{
			try
			{
				if (_detList?.Any() != true)
					return null;
				var lst = _detList.Where(q => q.AsType == Document.SellBackBill);
				if (lst == null || !lst.Any())
					return null;
				var lstOrder = new List<OrderReportBusiness>();
				foreach (var order in lst)
				{
					if (order == null || order.AsGuid == Guid.Empty)
						continue;
					var fetchData = await OrderBusiness.GetReportAsync(ContextGuid, order.AsGuid, token, tranName);
					if (fetchData != null)
						lstOrder.Add(fetchData);
				}
				return lstOrder;
			}
			catch (Exception E)
			{
				Log.Error(E, "");
				throw;
			}
		}
		/// <summary>
		/// Same flow for Reception rows, with reports from ReceptionBusiness instead of
		/// OrderBusiness.
		/// </summary>
		public async Task<IEnumerable<ReceptionReportBusiness>> GetReceptionsAsync(CancellationToken token = default, string tranName = "")
		{
			try
			{
				if (_detList?.Any() != true)
					return null;
				var lst = _detList.Where(q => q.AsType == Document.Reception);
				if (lst == null || !lst.Any())
					return null;
				var lstReception = new List<ReceptionReportBusiness>();
				foreach (var reception in lst)
				{
					if (reception == null || reception.AsGuid == Guid.Empty)
						continue;
					var fetchData = await ReceptionBusiness.GetReportAsync(ContextGuid, reception.AsGuid, token, tranName);
					if (fetchData != null)
						lstReception.Add(fetchData);
				}
				return lstReception;
			}
			catch (Exception E)
			{
				Log.Error(E, "");
				throw;
			}
		}
		#endregion

	}
}
