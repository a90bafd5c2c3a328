/*
 * Holds one description record with its server-sync state, and moves it between the local cache
 * database and the server. SaveAsync validates the record, writes it inside a transaction under a
 * static semaphore, and then may hand it to Send2ServerAsync. Send2ServerAsync maps the record to
 * a web item, queues it through the cache and waits for the server's reply. ResendNotSentsAsync
 * pushes every stored unsent record with bounded parallelism and reports progress to a sync status
 * object. SetSaveResultAsync records a server reply under the same semaphore as SaveAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.HelperClasses;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Jobber;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PacketParser.Utilities.Hashing.Faster.Checksum;

using Serilog;

namespace EntityCache.Business
{
	public class DescBusiness : Core.BaseBusiness<DescBusiness>, IDesc
	{
		#region properties
		/// <summary>
		/// Fixed at zero; nothing here counts rows.
		/// </summary>
		public static int DbCount => 0;
		/// <summary>
		/// Static, so SaveAsync and SetSaveResultAsync on every instance share one slot and write
		/// one at a time. DeleteAsync does not take it.
		/// </summary>
		private static SemaphoreSlim _databaseSemaphore = new(1, 1);
		/// <summary>
		/// Resolved from the cache for ContextGuid on every access, so it follows whatever manager
		/// the cache holds at the time.
		/// </summary>
		public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).GlobalDatabaseManager;
		public string Description { get; set; } = "";
		public override string ContextGuid { get; set; }
		public ServerStatusForClient ServerStatus { get; set; } 
		public string Source { get; set; } = "";
        public string Destination { get; set; } = "";
        public bool Status { get; set; } = true;
		public Guid Guid { get; set; }
		public DateTime? DeliveryDate { get; set; }
		public int DeliveryId { get; set; }
		public string DeliveryMessage { get; set; }
		public string DeliveryShortMessage { get; set; }
		public string HostRefrenced { get; set; }
		public bool Checked { get; set; }
		/// <summary>
		/// Recomputed on each read from ServerStatus, HostRefrenced and DeliveryId.
		/// </summary>
		public string SendToServerStatus => ServerSt();
		public DescSection Section { get; set; } 
		public TicketTargetEnum SourceType { get; set; } 
        public TicketTargetEnum DestinationType { get; set; } 
        public DateTime Modified { get; set; }
		#endregion properties

        /// <summary>
        /// Per instance, so sends of the same object run one after another while different objects
        /// can send in parallel.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new(1, 1);
        /// <summary>
        /// Replaced on every send. The previous source is cancelled first, so a send already
        /// running on this instance sees the token it passed to its guard cancelled.
        /// </summary>
        private CancellationTokenSource _sendToken = new();
		#region ctor

		public DescBusiness(string contextGuid)
		{
            ContextGuid = contextGuid;
        }
		#endregion ctor

		#region methods

		/// <summary>
		/// Sent and SentAndConfirmed append HostRefrenced in parentheses, and Delivered appends
		/// DeliveryId. Ordered and SendFailed show only the display name, NotSentYet has fixed
		/// text, and any other value falls to the default, which embeds the raw enum value.
		/// </summary>
		public string ServerSt()
		{
			switch (ServerStatus)
			{
				case ServerStatusForClient.NotSentYet: return "در حال ارسال..";

				case ServerStatusForClient.Sent:
					return PacketParser.Utilities.GetDisplay(ServerStatus) + "(" + HostRefrenced + ")";

				case ServerStatusForClient.SentAndConfirmed:
					return PacketParser.Utilities.GetDisplay(ServerStatus) + "(" + HostRefrenced + ")";

				case ServerStatusForClient.Ordered:
					return PacketParser.Utilities.GetDisplay(ServerStatus);

				case ServerStatusForClient.SendFailed:
					return PacketParser.Utilities.GetDisplay(ServerStatus);

				case ServerStatusForClient.Delivered:
					return $"{PacketParser.Utilities.GetDisplay(ServerStatus)}({DeliveryId})";
				
				default: return $"خطا در تشخیص{ServerStatus}";
			}
		}

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4send = false, short tryCount = 10
            , string tranName = "", CancellationToken token = default)
		{
			// An empty tranName means this call owns the transaction: it makes a Guid name, begins
			// it, and settles it in finally. With a supplied name the caller begins and settles
			// it.
			var autoTran = string.IsNullOrEmpty(tranName);
			if (autoTran) tranName = Guid.NewGuid().ToString();
			var ret = new ReturnedSaveFuncInfo();
			var transactionHasBeenCreated = false;
			try
			{
				// Sending is dropped when the buffer is disabled, whatever the caller asked for.
				sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
				using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "DescBusinesss/SaveAsync", 60000, token))
				{
					if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
					if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
					// Set only after the guard was acquired, so if GaurdAsync throws, finally does
					// not settle a transaction that was never begun.
					transactionHasBeenCreated = true;
					ret.AddReturnedValue(CheckValidation(system));
					// A validation error returns before the repository save. Finally still rolls
					// back the owned transaction, and the send is skipped because HasError is
					// true.
					if (ret.HasError) return ret;
					ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDesc.SaveAsync(this, tryCount, token, tranName));
				}
			}
			catch (OperationCanceledException ex)
			{ ret.AddReturnedValue(ex); }
			catch (Exception e)
			{
				Log.Error(e, "");
				ret.AddReturnedValue(e);
			}
			finally
			{
                // Non-short-circuit & on two bools gives the same result as &&.
                if (autoTran & transactionHasBeenCreated)
					ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
				// Runs only after the owned transaction is settled, and only if nothing failed and
				// the buffer is logged in.
				if (!ret.HasError && sendToServer && ClsCache.GetCache(ContextGuid).BufferLoginState.Status == EnLoginResult.LoggedIn)
				{
					// With await4send the send result joins ret. Otherwise the task is discarded
					// and its outcome is seen only through Send2ServerAsync's own logging.
					if (await4send)
						ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
					else
						_ = Task.Run(() => Send2ServerAsync(token, system, priority));
				}
			}
			return ret;
		}

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
		{
			using JaegerMonitor monitor = new (nameof(Send2ServerAsync));
            ReturnedSaveFuncInfo ret=new();
			try
			{
				// Cancels any send still pending on this instance before starting a new one.
				_sendToken?.Cancel();
				_sendToken = new CancellationTokenSource();
                var sendTkn = _sendToken.Token;
				// Waits on the per-instance semaphore with both the caller token and the fresh
				// send token, using a 60000 ms limit.
				using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "DescBusiness/Send2ServerAsync", 60000, token, sendTkn);

                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                // Sent as a one-item list so the shared GenerateSaveRequest builder can be used.
                var items = new List<WebDesc> { await ToWebItemAsync() };
				var lst = WebDesc.GenerateSaveRequest(items);
				if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

				// Built before SendData so it exists when a reply for this Guid can come back. It
				// waits at most 300000 ms on the guard's token.
				using var waiter = new DescWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000);
				ClsCache.GetCache(ContextGuid).SendData(lst, priority);
				ret.AddReturnedValue(await waiter.WaitForSaveResponse("DescBusinessWaiter"));
			}
			catch (OperationCanceledException ex)
			{ ret.AddReturnedValue(ex); }
			catch (Exception e)
			{
				Log.Error(e, "");
				ret.AddReturnedValue(e);
			}
			return ret;
		}

        /// <summary>
        /// Unlike SaveAsync it takes no semaphore, runs no validation and never sends. An owned
        /// transaction is settled even if BeginTransactionAsync itself failed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
		{
			var autoTran = string.IsNullOrEmpty(tranName);
			if (autoTran) tranName = Guid.NewGuid().ToString();
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
				ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDesc.RemoveAsync(Guid, tryCount, token, tranName));
			}
			catch (Exception e)
			{
				Log.Error(e, "");
				ret.AddReturnedValue(e);
			}
			finally
			{
				if (autoTran)
					ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
			}
			return ret;
		}

		/// <summary>
		/// An instance wrapper that ignores this object's own state. Its default limit is 20, while
		/// the static method defaults to 5.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
		{
			return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
		}

		/// <summary>
		/// An empty Guid returns a completed null result without touching the repository.
		/// </summary>
		public static Task<DescBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
		{
			if (guid == Guid.Empty) return Task.FromResult((DescBusiness)null);
			return ClsCache.GetCache(contextGuid).CacheRepository.IDesc.GetFromDatabaseAsync(guid, token, tranName);
		}

		public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 5)
		{
			using var monitor = new JaegerMonitor(nameof(ResendNotSentsAsync));
			// A progress marker written into the error log so a failure can be placed within the
			// method.
			var line = 0;
			var ret = new ReturnedSaveFuncInfo();
			// May be null when the cache or its sync holder is missing, so every progress update
			// below is guarded.
			var sync = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Desc;
			try
			{
				if (sync != null)
				{
					line = 990;
					sync.ShortMessage = "در حال ارسال شرح های آماده";
					line = 991;
					sync.Status = SyncStatus.Syncing;
					line = 992;
					// Points at the same ret object that later steps fill, so the final status
					// grows as results are added.
					sync.FinalStatus = ret;
					line = 993;
					sync.Group = SyncPart.Description;
					line = 994;
				}
				line = 998;
				if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
				line = 999;
				// A missing buffer cancellation token is treated as having no connection to the
				// server.
				if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null) return ret.AddError(EnSystem.Client, "ارتباط با سرور برقرار نیست!");
				line = 1000;
				if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
				line = 1001;
				if (ClsCache.GetCache(contextGuid).CacheRepository.IDesc == null)
				{
					_ = ClsCache.GetCache(contextGuid).CacheRepository.IDesc;
					throw new NullReferenceException("descRepo");
				}
				line = 2;
				// A null result from the repository is treated as an empty list.
				var notsentGuids = await ClsCache.GetCache(contextGuid).CacheRepository.IDesc.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
				if (sync != null)
					sync.TotalCount = notsentGuids?.Count ?? 0;
				line = 3;
				if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
				// With nothing unsent the method returns information only, and finally marks the
				// sync as succeeded.
				if (!notsentGuids.Any())
				{
					ret.AddInformation($"شرح های آماده سینک هستند تعداد شرح سینک شده:{notsentGuids?.Count ?? 0}");
					return ret;
				}
                if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
				var c = 0;
				_ = (decimal)(notsentGuids?.Count ?? 0);
				if (notsentGuids.Any())
				{
					foreach (var guid in notsentGuids)
                    {
						if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

						c++;
						var obj = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
						if (sync != null)
						{
							sync.ShortMessage = $"شرح جاری:{obj.Description}";
							sync.Count = c;
						}
						if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
						// Records already confirmed or delivered are skipped with an informational
						// note rather than sent again.
						if (obj.ServerStatus == ServerStatusForClient.SentAndConfirmed||obj.ServerStatus==ServerStatusForClient.Delivered)
						{
							ret.AddInformation("current status on database is delivered!\r\n" +
											   "EntityType: Desc \r\n" +
											   $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
											   "EntityDesc:" + obj?.Destination);
							continue;
						}
						if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
						// Bounds concurrency. With maxParalelTask 5, adding the fifth task makes
						// Count 5, so one completed task is awaited, recorded and removed, leaving
						// 4. At most 5 sends are ever in flight.
						tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Client)));
						if (tasks.Count >= maxParalelTask)
						{
							var compeletedTask = await Task.WhenAny(tasks);
							ret.AddReturnedValue(await compeletedTask);
							tasks.Remove(compeletedTask);
						}
					}
                }
                // Collects whatever sends are still running after the loop.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
                line = 7;
                if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
				line = 8;
				tasks = null;
			}
            catch (Exception ex)
            {
				// The log carries the last marker reached.
				Log.Error(ex, $"line:{line}");
				ret.AddReturnedValue(ex);
			}
			finally
			{
				if (sync != null)
				{
					// Cancellation returns add an error, so a cancelled run is reported as failed.
					if (ret.HasError)
					{
						sync.ShortMessage = "با شکست مواجه شد";
						sync.Status = SyncStatus.SyncFailed;	
					}
					else 
					{
						sync.ShortMessage = "با موفقیت انجام شد.";
                        sync.Status = SyncStatus.SyncSucceed;
                    }
				}
			}
			return ret;
		}

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IDesc;
        }

		/// <summary>
		/// Modified is stamped with local time before the lock is taken. The static semaphore is
		/// always awaited, and an owned transaction is settled in finally even when the guard
		/// failed.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
		{
			var ret = new ReturnedSaveFuncInfo();
			var autoTran = string.IsNullOrEmpty(tranName);
			if (autoTran) tranName = Guid.NewGuid().ToString();
			try
			{
				Modified = DateTime.Now;
				using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "Desc/SetSaveResultAsync", 60000, token))
				{
					if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
					ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDesc.SetSaveResult(item, token, tryCount, tranName));
				}
			}
			catch (OperationCanceledException ex)
			{ ret.AddReturnedValue(ex); }
			catch (Exception e)
			{
				Log.Error(e, "");
				ret.AddReturnedValue(e);
			}
			finally
			{
				if (autoTran)
					ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
			}
			return ret;
		}


		/// <summary>
		/// Loads all records for the status, keeps one section unless ALL is given, and splits the
		/// search on spaces and punctuation. Every remaining word must occur in Description. For
		/// example, "tax fee" keeps only descriptions that contain both "tax" and "fee".
		/// </summary>
		public static async Task<List<DescBusiness>> GetAllAsync(string contextGuid,string search, DescSection section, CancellationToken token, bool? status = true)
		{
			using var monitor = new JaegerMonitor(nameof(GetAllAsync));
			try
			{
				if (string.IsNullOrEmpty(search)) search = "";
				var res = (await GetAllAsync(contextGuid, status, token)).AsEnumerable();
				if (section != DescSection.ALL)
					res = res?.Where(p => p.Section == section);
				var tempWords = PacketParser.Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
				if (tempWords?.Count > 0)
				{
					foreach (var item in tempWords)
					{
						if (string.IsNullOrEmpty(item) || item.Trim() == string.Empty)
							continue;
						// Each foreach iteration has its own item variable, so each deferred
						// filter keeps its own word. string.Contains here is ordinal and
						// case-sensitive.
						res = res?.Where(x => x.Description.Contains(item));
					}
				}
				// Sorted by Description, then materialised. A cancelled token yields null rather
				// than a list.
				res = res?.OrderBy(o => o.Description)?.ToList();
				return token.IsCancellationRequested ? null : res?.ToList();
			}
			catch (OperationCanceledException)
			{ throw; }
			catch (Exception e)
			{
				Log.Error(e, "");
				throw;
			}
		}

		#region static methods
		/// <summary>
		/// Passes straight through to the repository; status null is handed on as given.
		/// </summary>
		public static Task<IEnumerable<DescBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.IDesc.GetAllAsync(status, token, tranName);
		}

		public static Task<DescBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.IDesc.GetAsync(guid, token, tranName);
		}

        public static Task<IEnumerable<DescBusiness>> GetAllAsync(string contextGuid, DescSection section, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IDesc.GetAllAsync(section, status, token, tranName);
        }
        #endregion static methods

        /// <summary>
        /// The mapper fills a new WebDesc from this object. Failures are logged and rethrown,
        /// unlike the save methods, which fold errors into the result.
        /// </summary>
        public async Task<WebDesc> ToWebItemAsync(CancellationToken token = default)
		{
			using var monitor = new JaegerMonitor();
			try
			{
				return await DescMapper.Instance.MapAsync(ContextGuid, this, new WebDesc(), "", token);
			}
			catch (Exception e)
			{
				Log.Error(e, "");
				throw;
			}
		}

		#region Validation
		/// <summary>
		/// The only rule is a non-empty Description. The error is tagged with the caller's system
		/// and the property name.
		/// </summary>
		private ReturnedSaveFuncInfo CheckValidation(EnSystem system)
		{
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				if (string.IsNullOrEmpty(Description))
					ret.AddError(system, "شرح تکمیل نشده است", nameof(Description));
			}
			catch (Exception e)
			{
				Log.Error(e, "");
				ret.AddReturnedValue(e);
			}

			return ret;
		}
		#endregion Validation

		public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(
			EnSystem system
			, IEnumerable<DescBusiness> list
			, bool send2Server
			, Priority priority = Priority.Normal
			, bool awaitOnSemaphore = true
			, short tryCount = 10
			, string tranName = ""
			, CancellationToken token = default
			, Action<PercenteCompletedEventArgs> percentCompleted = null)
		{
			var ret = new ReturnedSaveFuncInfo();
			var invokeToken = new CancellationTokenSource();
			CancellationToken invokeTkn;
            try
			{
				// A null or empty list returns at once, but finally still sends a 0-of-0
				// completion report if a callback was given.
				if (!(list?.Any() ?? false)) return ret;
                var current = 0;

				foreach (var item in list)
				{
					current++;
					if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
					// Items are saved one by one, always waiting on the semaphore and never
					// awaiting the send. With an empty tranName each item owns its own
					// transaction. A failing item adds errors, but the loop carries on.
					ret.AddReturnedValue(await item.SaveAsync(system, send2Server, priority, true, false, tryCount, tranName, token));
                    if (percentCompleted != null)
                    {
                        // Each report gets a fresh 60000 ms token, and the previous report's token
                        // is cancelled.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var t = invokeToken.Token;
                        // list.Count() may enumerate the sequence again on every report when list
                        // is not a collection.
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(list.Count(), current, item.Description, t));
                    } 
                }
			}
			catch (Exception e)
			{
				Log.Error(e, "");
				ret.AddReturnedValue(e);
			}
			finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    invokeTkn = invokeToken.Token;
                    // The final total-of-total report runs on the thread pool and is not awaited,
                    // so it can arrive after this method returns.
                    Task.Run(() => percentCompleted.Invoke(new PercenteCompletedEventArgs(list?.Count() ?? 0, list?.Count() ?? 0, "" ,invokeTkn)));
                }
            }

			return ret;
		}
		#endregion methods
	}

}
