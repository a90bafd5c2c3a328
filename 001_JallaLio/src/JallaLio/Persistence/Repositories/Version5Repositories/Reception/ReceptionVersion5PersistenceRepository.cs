/*
 * Reads reception records and their payment lines from SQL Server stored procedures and maps them
 * into the reception models used by the rest of the program. Each instance is tied to one
 * ContextHolder and registers itself in a static map keyed by the context's Guid, so GetInstance
 * can find it; Dispose removes it again and disposes the context. Single-record loads go through
 * LoadReceptionAsync, which runs the main row query and then asks four helper repositories for the
 * check, havale, naghd and enteghal lines. Write, cache and status operations of the interface are
 * not supported here: they throw NotSupportedException, or return it inside the result info.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Version5Repositories.Sanad;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Reception
{
    public  class ReceptionVersion5PersistenceRepository : IReceptionRepository
    {
		private Boolean _isDisposed = false;
		/// <summary>
		/// Shared by all instances and keyed by the context Guid; the constructor uses TryAdd, so
		/// if two repositories are built for the same context, only the first is registered and
		/// returned by GetInstance.
		/// </summary>
		private static ConcurrentDictionary<string, ReceptionVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, ReceptionVersion5PersistenceRepository>();
		private ReceptionCheckVersion5PersistenceRepository _receptionV5CheckRepo;
		private SanadDetailV5PersistenceRepository _receptionEnteghalV5Repo;
		private ReceptionHavaleVersion5PersistenceRepository _receptionHavaleV5Repo;
		private ReceptionNaghdVersion5PersistenceRepository _receptionNaghV5Repo;
		private TableRelatioShipPersistenceRepository _relationRepo;

		public PacketParser.Entities.WebContextHolder Context => DbContext.Context;



	

		public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		public string ContextGuid => Context.Guid;

		protected ContextHolder DbContext { get; private set; }
		/// <summary>
		/// Builds the helper repositories on the same ContextHolder, so their queries run through
		/// the same context as this repository. Any failure is logged and rethrown, but the
		/// instance has already been added to the registry by then.
		/// </summary>
		public ReceptionVersion5PersistenceRepository(ContextHolder dbContext)
		{
			using (new JaegerMonitor())
			{
				try
				{
					_instance.TryAdd(dbContext.Context.Guid, this);
					this.DbContext = dbContext;
					_receptionV5CheckRepo = new ReceptionCheckVersion5PersistenceRepository(dbContext);
					_receptionEnteghalV5Repo = new SanadDetailV5PersistenceRepository(dbContext);
					_receptionHavaleV5Repo = new ReceptionHavaleVersion5PersistenceRepository(dbContext);
					_receptionNaghV5Repo = new ReceptionNaghdVersion5PersistenceRepository(dbContext);
					_relationRepo = new TableRelatioShipPersistenceRepository(dbContext);
					DbContext = dbContext;
				}
				catch (Exception ex)
				{
					WebErrorLog.Instance.StartLog(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Returns null when no instance is registered for the Guid. A null key makes the
		/// ConcurrentDictionary lookup throw; that exception is logged and rethrown.
		/// </summary>
		public static ReceptionVersion5PersistenceRepository GetInstance(string contextGuid)
		{
			ReceptionVersion5PersistenceRepository res = null;
			try
			{
				_instance.TryGetValue(contextGuid, out var temp);
				res = temp;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			return res;
		}

		public bool IsDisposed
		{
			get
			{
				return this._isDisposed;
			}
		}

		/// <summary>
		/// Only the first call does any work, because of the _isDisposed flag. Removing through
		/// ICollection removes an entry only when both key and value match, so entries that point
		/// to another instance stay. This instance owns DbContext and disposes it here. Exceptions
		/// are logged and not rethrown.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (this._isDisposed == true)
					return;
				this._isDisposed = true;
				foreach (var entry in _instance)
					if (entry.Value == this)
						((ICollection<KeyValuePair<string, ReceptionVersion5PersistenceRepository>>)_instance).Remove(entry);
				DbContext?.Dispose();
				this.DbContext = null;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}



		public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The retry count is ignored; the call goes straight to the overload without it.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName) => RemoveAsync(item, token, tranName);
		/// <summary>
		/// Never deletes anything. The NotSupportedException is caught and returned inside the
		/// result, so callers must check the result rather than expect an exception.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, CancellationToken token, string tranName)
		{
			var res = new ReturnedSaveFuncInfo();
			try
			{

				throw new NotSupportedException();
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				res.AddReturnedValue(ex);
			}
			return res;
		}

		/// <summary>
		/// Loads the row and then maps it to a ReceptionBusiness bound to the given order. If the
		/// row is missing, or it has no payment lines of any kind, web stays null and that null is
		/// passed to the mapper.
		/// </summary>
		public async Task<ReceptionBusiness> GetAsync(Guid guid, OrderBusiness order, EnSystem system, CancellationToken token, string tranName)
		{
			ReceptionBusiness res = null;
			WebReception web = null;
			// Every method uses the same transaction rule: a named transaction belongs to the
			// caller and is left open, and an unnamed one is created here and disposed in the
			// finally block.
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				var prm = new List<SqlParameter>()
				{
					new SqlParameter("@Guid", guid),
				};
				using (DbDataReader dr = await tran.ExecuteReaderAsync("sp_Reception_SelectRowByGuid", prm, tranName, default,
					CommandType.StoredProcedure).ConfigureAwait(false))
				{
					// The result is copied into a DataTable, so LoadReceptionAsync reads from an
					// in-memory copy while it runs its own follow-up queries, not from the live
					// command reader.
					var table = new DataTable();
					table.Load(dr);
					using (DbDataReader row = table.CreateDataReader())
					{
						// Only the first row is used; any further rows with the same Guid are
						// ignored.
						if (await row.ReadAsync(token).ConfigureAwait(false))
						{
							web = await LoadReceptionAsync(row, false, token, tranName).ConfigureAwait(false);
						}
					}
					dr.Close();
					res = (await ReceptionMapper.Instance.MapAsync(Context.Guid, web, new ReceptionBusiness(this.ContextGuid, order), tranName, token)
						.ConfigureAwait(false));
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await tran.DisposeAsync().ConfigureAwait(false);
				}
			}

			return res;
		}

		public Task<ReceptionReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		public Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
		public async Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionBusiness item, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{

				throw new NotSupportedException();
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				res.AddReturnedValue(ex);
			}
			return res;
		}

		public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName) => SetSaveResultAsync(item, token, tranName);
		public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName) => SetDeliveryAsync(item, token, tranName);
		public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns a completed task whose list is null, not empty, so callers must check for null
		/// before they iterate.
		/// </summary>
		public Task<List<ReceptionBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName)
		{
			return Task.FromResult<List<ReceptionBusiness>>(null);
		}

		public Task Add2CacheAsync(ReceptionBusiness item, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		public Task ClearCachedAsync(CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}
		public Task<int> NextId2Async(CancellationToken token = default, string tranName = "") => NextId2Async(null, token, tranName);

		/// <summary>
		/// Returns the value from sp_Reception_NextID2. The initial 1 is always overwritten when
		/// the call succeeds, and errors are rethrown, so it is never returned.
		/// </summary>
		public async Task<int> NextId2Async(int? statusId, CancellationToken token, string tranName)
		{
			int res = 1;
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				res = await tran.ExecuteScalarAsync<int>("sp_Reception_NextID2", null, tranName, default(CancellationToken),
					30, "NextId2Async", ".\\Version5Repositories\\Reception\\ReceptionVersion5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await tran.DisposeAsync().ConfigureAwait(false);
				}
			}

			return res;
		}

		/// <summary>
		/// Returns Guid.Empty when the procedure yields no value. A result that is not a Guid makes
		/// the cast throw, and that exception is logged and rethrown.
		/// </summary>
		public async Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
		{
			Guid guid = Guid.Empty;
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				var prm = new List<SqlParameter>()
				{
					new SqlParameter("@ID2", id2),
				};
				var res = await tran.ExecuteScalarAsync<object>("sp_Reception_ID2_TO_Guid", prm, tranName, default(CancellationToken),
					30, "Id2ToGuidAsync", ".\\Version5Repositories\\Reception\\ReceptionVersion5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
				if (res != null)
				{
					guid = (Guid)res;
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await tran.DisposeAsync().ConfigureAwait(false);
				}
			}

			return guid;
		}

		/// <summary>
		/// Goes straight to GetAsync, so it reads the database in the same way.
		/// </summary>
		public async Task<ReceptionBusiness> GetFromDbAsync(Guid guid, OrderBusiness order, EnSystem system, CancellationToken token, string tranName)
		{
			return await GetAsync(guid, order, system, token, tranName).ConfigureAwait(false);
		}

		/// <summary>
		/// Builds the report query from a KhazaneFilter. Filters that are always sent come first,
		/// and optional ones are added only when set. The rows are then sorted by DateM in
		/// ascending order.
		/// </summary>
		public async Task<List<ReceptionReportBusiness>> GetAllAsync(KhazaneFilter filters, CancellationToken token, string tranName)
		{
			List<ReceptionReportBusiness> res = new List<ReceptionReportBusiness>();
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				// Source values are joined as numbers with a trailing comma, e.g. sources 1 and 3
				// give "1,3,"; an empty Sources list gives an empty string.
				string SourceStr = "";
				foreach (var source in filters.Sources)
				{
					SourceStr += (short)source + ",";
				}

				// Stores the filter's Id2 list through StimulQueryBusiness and passes the returned
				// id to the procedure as @ReferencedId, or 0 if nothing was returned. The changes
				// are saved on the transaction first, so the procedure runs after that write.
				var refIdTemp = await StimulQueryBusiness.SaveAsync(ContextGuid, filters.Id2, token, tranName).ConfigureAwait(false);
				var refId = refIdTemp?.value ?? 0;
				await tran.SaveChangesAsync(token).ConfigureAwait(false);

				var prm = new List<SqlParameter>()
				{
					new SqlParameter("@Sum1", filters.SumFrom),
					new SqlParameter("@Sum2", filters.SumTo),
					new SqlParameter("@Num1", filters.Id2From),
					new SqlParameter("@Num2", filters.Id2To),
					new SqlParameter("@ReferencedId", refId),
					new SqlParameter("@SourceSTR", SourceStr),
					new SqlParameter("@ErjaSTR", filters.HostRefrences),
				};
				if (filters.DateFrom != null) prm.Add(new SqlParameter("@Date1", filters.DateFrom));
				if (filters.DateTo != null) prm.Add(new SqlParameter("@Date2", filters.DateTo));
				// "%%" is the match-anything pattern, so it is treated as no description filter
				// and @Desc is not sent.
				if (filters.Description != "%%") prm.Add(new SqlParameter("@Desc", filters.Description));
				if (filters.CashierGuid != Guid.Empty)
					prm.Add(new SqlParameter("@CashierGuid", filters.CashierGuid));
				if (filters.TafsilGuid != Guid.Empty)
					prm.Add(new SqlParameter("@TafsilGuid", filters.TafsilGuid));
				if (filters.CustomerGroupGuid != Guid.Empty)
					prm.Add(new SqlParameter("@CustomerGroupGuid", filters.CustomerGroupGuid));
				if (filters.Type.HasValue)
				{
					prm.Add(new SqlParameter("@TypeBySell", (int)filters.Type.Value));
				}
				// Numbers are sent as a comma-joined list, e.g. Id2 {5, 7, 9} gives "5,7,9"; a
				// null or empty list sends nothing.
				if (filters.Id2 != null && filters.Id2.Any())
				{
					prm.Add(new SqlParameter("@Numbers", string.Join(",", filters.Id2)));
				}
				using (DbDataReader dr = await tran.ExecuteReaderAsync("sp_Reception_GetAllForReport", prm, tranName, token,
					CommandType.StoredProcedure).ConfigureAwait(false))
				{
					while (await dr.ReadAsync(token).ConfigureAwait(false))
					{
						res.Add(await LoadReceptionReportAsync(dr, token).ConfigureAwait(false));
					}
					dr.Close();
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await tran.DisposeAsync().ConfigureAwait(false);
				}
			}

			return res?.OrderBy(q => q.DateM)?.ToList();
		}

		/// <summary>
		/// An empty Guid returns 0 without a query, and the finally block still disposes the
		/// unnamed transaction taken before that return. A missing row also gives 0.
		/// </summary>
		public async Task<int> Guid_To_IdAsync(Guid guid, CancellationToken token, string tranName = "")
		{
			int res = 0;
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				if (guid == Guid.Empty) return 0;
				var prm = new List<SqlParameter>()
				{
					new SqlParameter("@Guid", guid),
				};
				var temp = await tran.ExecuteScalarAsync<object>("sp_Reception_Guid_To_ID", prm, tranName, token,
					30, "Guid_To_IdAsync", ".\\Version5Repositories\\Reception\\ReceptionVersion5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
				if (temp != null)
				{
					res = (int)temp;
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await tran.DisposeAsync().ConfigureAwait(false);
				}
			}

			return res;
		}

		/// <summary>
		/// Works like the business-level GetAsync but returns the raw WebReception, with no
		/// mapping. isLoadForReport controls whether the server id, IP and customer name columns
		/// are read.
		/// </summary>
		public async Task<WebReception> GetAsync(Guid guid, bool isLoadForReport, CancellationToken token, string tranName = "")
		{
			WebReception res = null;
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				var prm = new List<SqlParameter>()
				{
					new SqlParameter("@Guid", guid),
				};
				using (DbDataReader dr = await tran.ExecuteReaderAsync("sp_Reception_SelectRowByGuid", prm, tranName, token,
					CommandType.StoredProcedure).ConfigureAwait(false))
				{
					var table = new DataTable();
					table.Load(dr);
					using (DbDataReader row = table.CreateDataReader())
					{
						if (await row.ReadAsync(token).ConfigureAwait(false))
						{
							res = await LoadReceptionAsync(row, isLoadForReport, token, tranName).ConfigureAwait(false);
						}
					}
					dr.Close();
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await tran.DisposeAsync().ConfigureAwait(false);
				}
			}

			return res;
		}

		/// <summary>
		/// Fills one WebReception from the current row, then appends its payment lines from the
		/// helper repositories. Check, havale and naghd lines are found by the integer Id; enteghal
		/// lines are found by the Guid, together with Document.Reception and the row's Moein and
		/// Tafsil Guids. Returns null when all four lists are empty, so a reception with no payment
		/// lines looks the same as one that was not found.
		/// </summary>
		private async Task<WebReception> LoadReceptionAsync(DbDataReader dr, bool isLoadForReport, CancellationToken token, string tranName)
		{
			WebReception item = new WebReception();
			try
			{
				item.Guid = (Guid)dr["Guid"];
				item.Id = (int)dr["ID"];
				if (dr["ID2"] != DBNull.Value)
				{
					item.Id2 = (int)dr["ID2"];
				}
				if (dr["SanadSt"] != DBNull.Value)
				{
					item.SanadSt = (short)dr["SanadSt"];
				}
				if (dr["SanadNo"] != DBNull.Value)
				{
					item.SanadNumber = (int)dr["SanadNo"];
				}
				if (dr["TafsilGuid"] != DBNull.Value)
				{
					item.TafsilGuid = (Guid)dr["TafsilGuid"];
				}
				if (dr["CashierGuid"] != DBNull.Value)
				{
					item.UserGuid = (Guid)dr["CashierGuid"];
				}
				if (dr["Description"] != DBNull.Value)
				{
					item.Description = dr["Description"].ToString();
				}
				if (dr["Date"] != DBNull.Value)
				{
					item.Date = (DateTime)dr["Date"];
				}
				if (dr["Status"] != DBNull.Value)
				{
					item.Status = (Boolean)dr["Status"];
				}
				// DateSabt always copies Date, so if the Date column is null both keep their
				// default value.
				item.DateSabt = item.Date;
				if (dr["MoeinGuid"] != DBNull.Value)
				{
					item.MoeinGuid = (Guid)dr["MoeinGuid"];
				}
				if (dr["TypeBySell"] != DBNull.Value)
				{
					item.DependencyType = (DependencyType)dr["TypeBySell"];
				}
				if (isLoadForReport)
				{
					if (dr["ServerID"] != DBNull.Value)
					{
						item.ReferencedId = (int)dr["ServerID"];
					}
					if (dr["IP"] != DBNull.Value)
					{
						item.Ip = dr["IP"].ToString();
					}
					if (dr["CustomerFullName"] != DBNull.Value)
					{
						item.FullName = dr["CustomerFullName"].ToString();
					}
				}
				// A null or empty description is replaced with a fixed placeholder text; the
				// report loader does the same.
				if (string.IsNullOrEmpty(item.Description))
				{
					item.Description = "** فاقد توضیحات **";
				}
				// These guards keep any lists the model already holds, so the helper results are
				// appended to them.
				item.ListCheck = item.ListCheck ?? new List<WebReceptionCheck>();
				item.ListBank = item.ListBank ?? new List<WebReceptionHavale>();
				item.ListNaghd = item.ListNaghd ?? new List<WebReceptionNaghd>();
				item.ListEnteghal = item.ListEnteghal ?? new List<WebSanad_Det>();
				item.ListCheck.AddRange(await _receptionV5CheckRepo.GetAllChecksAsync(item.Id, token, tranName)
					.ConfigureAwait(false));
				item.ListBank.AddRange(await _receptionHavaleV5Repo.GetAllHavaleAsync(item.Id, tranName)
					.ConfigureAwait(false));
				item.ListNaghd.AddRange(await _receptionNaghV5Repo.GetAllNaghdAsync(item.Id, tranName)
					.ConfigureAwait(false));
				item.ListEnteghal.AddRange(await _receptionEnteghalV5Repo.GetListAsync(item.Guid, Document.Reception,
					item.MoeinGuid, item.TafsilGuid, tranName, token).ConfigureAwait(false));
				if ((item.ListCheck.Any() == false
				&& item.ListBank.Any() == false
				&& item.ListNaghd.Any() == false
				&& item.ListEnteghal.Any() == false))
				{
					return null;
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			return item;
		}

		/// <summary>
		/// Maps one row of the report procedure into a ReceptionReportBusiness. Unlike
		/// LoadReceptionAsync, it reads no child lines: the four payment totals come directly from
		/// the row, and a null total leaves that field at its default.
		/// </summary>
		private async Task<ReceptionReportBusiness> LoadReceptionReportAsync(DbDataReader dr, CancellationToken token, string tranName = "")
		{
			ReceptionReportBusiness item = new ReceptionReportBusiness(ContextGuid);
			try
			{
				item.Guid = (Guid)dr["Guid"];
				if (dr["ID2"] != DBNull.Value)
				{
					item.Id2 = (int)dr["ID2"];
				}
				if (dr["SanadStatus"] != DBNull.Value)
				{
					// The column is unboxed as int and then narrowed. Unboxing a boxed int
					// straight to short would throw InvalidCastException.
					item.SanadSt = (short)(int)dr["SanadStatus"];
				}
				if (dr["SanadNo"] != DBNull.Value)
				{
					item.SanadNo = (int)dr["SanadNo"];
				}
				if (dr["TafsilGuid"] != DBNull.Value)
				{
					// Tafsil is read from TafsilGuid when asked for.
					item.TafsilGuid = (Guid)dr["TafsilGuid"];
				}
				if (dr["CashierGuid"] != DBNull.Value)
				{
					item.CashierGuid = (Guid)dr["CashierGuid"];
				}
				if (dr["Description"] != DBNull.Value)
				{
					item.Description = dr["Description"].ToString();
				}
				if (dr["Date"] != DBNull.Value)
				{
					item.DateM = (DateTime)dr["Date"];
				}
				if (dr["Status"] != DBNull.Value)
				{
					item.Status = (Boolean)dr["Status"];
				}
				if (dr["TypeBySell"] != DBNull.Value)
				{
					item.DependencyType = (DependencyType)dr["TypeBySell"];
				}
				if (dr["ServerID"] != DBNull.Value)
				{
					// ServerID goes through its string form and PacketParser.Utilities.ParseToInt,
					// where LoadReceptionAsync unboxes the same column directly as int.
					item.DeliveryId = PacketParser.Utilities.ParseToInt(dr["ServerID"].ToString());
				}
				if (dr["IP"] != DBNull.Value)
				{
					item.Ip = dr["IP"].ToString();
				}
				if (dr["MoeinGuid"] != DBNull.Value)
				{
					// Moein is read from MoeinGuid when asked for.
					item.MoeinGuid = (Guid)dr["MoeinGuid"];
				}
				if (dr["Sum_Naghd"] != DBNull.Value)
				{
					item.SumNaghd = (decimal)dr["Sum_Naghd"];
				}
				if (dr["Sum_Havale"] != DBNull.Value)
				{
					item.SumHavale = (decimal)dr["Sum_Havale"];
				}
				if (dr["Sum_Check"] != DBNull.Value)
				{
					item.SumChequeSh = (decimal)dr["Sum_Check"];
				}
				if (dr["Sum_Enteghal"] != DBNull.Value)
				{
					item.SumEnteghal = (decimal)dr["Sum_Enteghal"];
				}
				if (string.IsNullOrEmpty(item.Description))
				{
					item.Description = "** فاقد توضیحات **";
				}

			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}

			return item;
		}

		/// <summary>
		/// Takes a transaction and then reports NotSupportedException in the returned info, with
		/// value left at 0; no row is inserted.
		/// </summary>
		public async Task<ReturnedSaveFuncInfoWithValue<int>> AddAsync(ReceptionBusiness item, string tranName, CancellationToken token)
		{
			ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			res.value = 0;
			try
			{
				
				throw new NotSupportedException();
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				res.AddReturnedValue(ex);
			}
			return res;
		}

		/// <summary>
		/// Like AddAsync, it saves nothing and returns the NotSupportedException inside the result
		/// info.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> EditAsync(ReceptionBusiness item, int receptionId, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				
				throw new NotSupportedException();
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				res.AddReturnedValue(ex);
			}
			return res;
		}

		/// <summary>
		/// Returns the scalar result as an int straight from ExecuteScalarAsync&lt;int&gt;, with no
		/// null check like the one in Guid_To_IdAsync.
		/// </summary>
		public async Task<int> ID2_TO_IDAsync(int id2, CancellationToken token, string tranName = "")
		{
			int res = 0;
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				var prm = new List<SqlParameter>()
				{
					new SqlParameter("@ID2", id2),
				};
				res = await tran.ExecuteScalarAsync<int>("sp_Reception_ID2_TO_ID", prm, tranName, default(CancellationToken),
					30, "ID2_TO_IDAsync", ".\\Version5Repositories\\Reception\\ReceptionVersion5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await tran.DisposeAsync().ConfigureAwait(false);
				}
			}

			return res;
		}

		/// <summary>
		/// Like ID2_TO_IDAsync, it takes the typed scalar result directly rather than testing for
		/// null first.
		/// </summary>
		public async Task<Guid> Id_To_GuidAsync(int id, CancellationToken token, string tranName = "")
		{
			Guid guid = Guid.Empty;
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				var prm = new List<SqlParameter>()
				{
					new SqlParameter("@id", id),
				};
				guid = await tran.ExecuteScalarAsync<Guid>("sp_Reception_ID_To_Guid", prm, tranName, default(CancellationToken),
					30, "Id_To_GuidAsync", ".\\Version5Repositories\\Reception\\ReceptionVersion5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await tran.DisposeAsync().ConfigureAwait(false);
				}
			}

			return guid;
		}

		public Task<ReceptionBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns only the Guid column of each row, in the order the procedure gives; with no rows
		/// the list is empty, not null.
		/// </summary>
		public async Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
		{
			List<Guid> res = new List<Guid>();
			var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{

				using (DbDataReader dr = await tran.ExecuteReaderAsync("sp_Reception_SelectNotTransfered", null, tranName, default,
					CommandType.StoredProcedure).ConfigureAwait(false))
				{
					while (await dr.ReadAsync(token).ConfigureAwait(false))
					{
						res.Add((Guid)dr["Guid"]);
					}
					dr.Close();
				}

			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await tran.DisposeAsync().ConfigureAwait(false);
				}
			}

			return res;
		}

		/// <summary>
		/// Runs inside a JaegerMonitor scope. Unlike the read methods, errors are not rethrown:
		/// they are logged and added to the returned result, together with the procedure's own
		/// outcome on success.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
		{
			using (new JaegerMonitor())
			{
				var res = new ReturnedSaveFuncInfo();
				var tran = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
				try
				{
					var prm = new List<SqlParameter>()
					{
						new SqlParameter("@Guid", filter.ObjectGuid),
						new SqlParameter("@TransferDate", filter.TransferDate)
					};
					res.AddReturnedValue(await tran.ExecuteNoneQueryAsync("SP_Reception_UpdateTransferDate", prm, tranName, token, "", CommandType.StoredProcedure).ConfigureAwait(false));
				}
				catch (Exception ex)
				{
					WebErrorLog.Instance.StartLog(ex);
					res.AddReturnedValue(ex);
				}
				finally
				{
					if (string.IsNullOrEmpty(tranName))
					{
						await tran.DisposeAsync().ConfigureAwait(false);
					}
				}
				return res;
			}
		}

		public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}



		


		public Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}



		public void ResetCache()
		{
			throw new NotSupportedException();
		}



		public Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		public Task<ReturnedSaveFuncInfo> ChangeStatusIdAsync(Guid guid, int statusId, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		public Task<ReturnedSaveFuncInfo> SetReceptionTypeBySellAsync(List<Guid> lst1, List<Guid> lst2, CancellationToken token, string tranName)
		{
			throw new NotSupportedException();
		}

		

	
	}
}
