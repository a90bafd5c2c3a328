using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces.Global.Tasks;
using PacketParser.Entities.MetaData;
using PacketParser.Assistance;
using PacketParser.Entities;

namespace EntityCache.Business.Global.Tasks
{
	/// <summary>
	/// وظایف
	/// </summary>
	public class TaskBusiness : Serializable<TaskBusiness>, ITask, PacketParser.Entities.Interfaces.IHasContext
	{
		/// <summary>
		/// Static, so saves from every TaskBusiness instance are serialized against each other.
		/// </summary>
		private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

		private List<TaskCashierRelationBusiness> _cashierlst;

		#region Properties

		/// <summary>
		/// شناسه وظیفه
		/// </summary>
		public Guid Guid { get; set; }

		/// <summary>
		/// شناسه کاربر
		/// </summary>
		public Guid CashierGuid { get; set; }

		/// <summary>
		/// تاریخ
		/// </summary>
		public DateTime DateM { get; set; }

		/// <summary>
		/// تاریخ آغاز
		/// </summary>
		public DateTime? StartDate { get; set; }

		/// <summary>
		/// تاریخ پایان
		/// </summary>
		public DateTime? EndDate { get; set; }

		/// <summary>
		/// عنوان
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// وضعیت
		/// </summary>
		public int StatusId { get; set; }

		/// <summary>
		/// شرح
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// شناسه اصلی
		/// </summary>
		public Guid? MasterGuid { get; set; }

		/// <summary>
		/// شمار دوم
		/// </summary>
		public int Id2 { get; set; }

		/// <summary>
		/// زمان ویرایش
		/// </summary>
		public DateTime Modified { get; set; }

		/// <summary>
		/// فعال
		/// </summary>
		public bool Status { get; set; }

		/// <summary>
		/// اطلاعات متا
		/// </summary>
		public TaskMetaData MetaData { get; set; }

		/// <summary>
		/// Gets or sets the ContextGuid value.
		/// </summary>
		public string ContextGuid { get; set; }

		#endregion Properties

		/// <summary>

		/// List of Detail Items of TaskCashierRelationBusiness
		/// </summary>
		public IReadOnlyCollection<TaskCashierRelationBusiness> CashierList
		{
			get
            {
                if (_cashierlst == null)
                {
                    _cashierlst = new List<TaskCashierRelationBusiness>();
                }
                // Links disposed elsewhere are pruned on each read, so the returned list only
                // holds live entries.
                _cashierlst.RemoveAll(q => q is null | q!.IsDisposed);
                return _cashierlst;
			}
		}

		private bool _isDisposed;


		/// <summary>
		/// Gets a value indicating whether the business logic is disposed
		/// </summary>
		public new bool IsDisposed => _isDisposed || base.IsDisposed;

		/// <summary>
		/// The EntityChangeSt value
		/// </summary>
		public EntityChangeSt ChangeStatus { get; set; }

		/// <summary>
		/// Initializes a new instance of the class.
		/// Initilizes a new instance of the <see cref="TaskBusiness" /> class.
		/// </summary>
		/// <param name="contextGuid">The context unique id.</param>
		public TaskBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
			// Each new object gets a fresh key and is marked as an add until ChangeStatus is
			// changed.
			Guid = Guid.NewGuid();
			//---
			ChangeStatus = EntityChangeSt.New;
		}


		/// <summary>
		/// Adds a new item.
		/// </summary>
		/// <param name="cashier">The business logic.</param>
		/// <returns>The task that adds the new item.</returns>
		public Task AddDetailCashierRelationListAsync(TaskCashierRelationBusiness cashier)
		{
			using (new JaegerMonitor())
			{

				if (cashier == null)
				{
					return Task.CompletedTask;
				}

				try
				{
					if (_cashierlst == null)
						_cashierlst = new List<TaskCashierRelationBusiness>();
					// Linking stamps this task's Guid on the relation, overwriting any earlier
					// TaskGuid.
					cashier.TaskGuid = Guid;
					_cashierlst.Add(cashier);
				}
				catch (Exception ex)
				{
					ex.StartLog();
				}
				return Task.CompletedTask;
			}
		} // End of AddDetailCashierRelationListAsync

		/// <summary>
		/// Removes a new item.
		/// </summary>
		/// <param name="taskCashier">The business logic.</param>
		/// <returns>The task that removes the new item.</returns>
		public Task RemoveCashierRelationDetailListAsync(TaskCashierRelationBusiness taskCashier)
		{
			using (new JaegerMonitor())
			{
				if (taskCashier == null)
				{
					return Task.CompletedTask;
				}

				try
				{
					// Matches by the key pair, not by reference, so a different object with the
					// same keys removes the stored entry; only the first match is removed.
					var cashier = _cashierlst?.FirstOrDefault(q => q.CashierGuid == taskCashier.CashierGuid && q.TaskGuid == taskCashier.TaskGuid);
					if (cashier == null)
						return Task.CompletedTask;

					_cashierlst.Remove(cashier);
				}
				catch (Exception exception)
				{
					exception.StartLog();
				}

				return Task.CompletedTask;
			}
		}

		/// <summary>
		/// Releases the resources used by this instance.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				// IsDisposed also reflects the base class state, so a base-disposed object skips
				// disposing its links.
				if (IsDisposed) //Do Not Change
				{
					return;
				}

				//Set this object deisposed, so any other call to this function will be ignored:
				_isDisposed = true;

				if (_cashierlst != null)
				{
					// Links are owned by the task and disposed with it.
					foreach (var entry in _cashierlst)
					{
						entry?.Dispose();
					}
				}

				base.Dispose();
			}
			catch (Exception ex)
			{
				ex.StartLog();
			}
		}


		/// <summary>
		/// This function saves current item into database.
		/// </summary>
		/// <returns>The result of save.</returns>
		public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool awaitOnSemaphore = true, string CustomerUserName = "", CancellationToken token = default, string tranName = "")
		{
			var ret = new ReturnedSaveFuncInfo();
			// An empty tranName means this call owns the transaction: it creates one under a new
			// Guid name and settles it in finally.
			var autotran = string.IsNullOrEmpty(tranName);

			if (autotran)
				tranName = Guid.NewGuid().ToString();

			try
			{
				// With awaitOnSemaphore the wait is bounded by 6000 ms and the token.
				using (var semaphore = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, $"{nameof(TaskBusiness)}/{nameof(SaveAsync)}", 6000, token).ConfigureAwait(false))
				{
					if (semaphore.Token.IsCancellationRequested)
					{
						// Returns before any transaction was begun; finally still settles tranName
						// when this call owns it.
						return ret.AddErrorTokenIsCancelled();
					}

					if (autotran)
						ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));

					ret.AddReturnedValue(await CheckValidationAsync(token, tranName).ConfigureAwait(false));

					// Validation errors return before the repository save, and finally settles the
					// transaction with HasError set.
					if (ret.HasError) { return ret; }

					ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ITasks.SaveAsync(this, token, tranName).ConfigureAwait(false));
				}
			}
			catch (Exception ex)
			{
				ex.StartLog();
				ret.AddReturnedValue(ex);
			}
			finally
			{
				// The error flag decides how TransactionDestiny settles the transaction.
				if (autotran)
					ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true).ConfigureAwait(false));

			}
			return ret;
		}

		/// <summary>
		/// Collects every failure instead of stopping at the first; an empty Title passes, only
		/// null is rejected.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
		{
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				if (Title == null)
				{
					ret.AddError("عنوان وظیفه را پر کنید.".GetTranslate());
				}
				// Zero means no status was chosen.
				if (StatusId == 0)
				{
					ret.AddError("وضعیت وظیفه را مشخص کنید.".GetTranslate());
				}
			}
			catch (Exception ex)
			{
				ex.StartLog();
				ret.AddReturnedValue(ex);
			}

			return Task.FromResult(ret);
		}

		public async Task<int> GetNextId2Async(CancellationToken token = default, string tranName = "")
		{
			try
			{
				return await ClsCache.GetCache(ContextGuid).CacheRepository.ITasks.GetNextId2Async(token, tranName).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				ex.StartLog();
				// Logged and rethrown, unlike SaveAsync which reports failures in its result.
				throw;
			}
		}

	} //End of class TaskBusiness

} //End of namespace EntityCache.Business.Global.Tasks
