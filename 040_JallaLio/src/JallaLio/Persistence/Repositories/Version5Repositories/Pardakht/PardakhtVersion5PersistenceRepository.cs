/*
 * Stores and loads Pardakht documents through SQL stored procedures, with one repository object
 * per context Guid kept in a static registry. Each operation gets a BaseModelContext from the
 * shared ContextHolder for a transaction name. With an empty name the context belongs to that call
 * and is disposed in finally; otherwise it stays open for the caller's transaction. Loading reads
 * the header row, then fills the Bank, CheckSh, Naghd, CheckM and Enteghal lists from the sibling
 * version 5 repositories and, when the row has no TafsilGuid, finds or creates a matching Tafsil.
 * Saving maps a PardakhtBusiness to WebPardakht, writes the header to get its ID, removes old
 * detail rows and then hands the new ones to SaveDetsAsync; deleting removes details before the
 * header. Write paths return failures inside ReturnedSaveFuncInfo, while the read and lookup
 * methods log and rethrow.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Version5Repositories.Core;
using JallaLio.Persistence.Repositories.Version5Repositories.Sanad;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
	/// <summary>
	/// One instance serves one WebContextHolder, identified by its Guid, and holds the five detail
	/// repositories created from the same ContextHolder.
	/// </summary>
	public class PardakhtVersion5PersistenceRepository : IPardakhtRepository, IEditableDelivery
	{
		/// <summary>
		/// Shared by every instance and filled by the constructor. TryAdd keeps the first instance
		/// registered for a Guid, so GetInstance does not return a second object constructed for
		/// the same Guid.
		/// </summary>
		private static ConcurrentDictionary<string, PardakhtVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, PardakhtVersion5PersistenceRepository>();
		/// <summary>
		/// Every query takes its context from here. Dispose sets it to null, and after that Context
		/// and ContextGuid throw on access because they read through it.
		/// </summary>
		protected ContextHolder DbContext { get; private set; }
		public WebContextHolder Context => DbContext.Context;
		public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
		{
			throw new NotImplementedException();
		}

		public string ContextGuid => Context.Guid;
		private bool _isDisposed=false;
		/// <summary>
		/// These are built in the constructor and used by RemoveDetsAsync. DeleteAsync and
		/// LoadDataPardakhtAsync do not use these fields; they look up their counterparts through
		/// each class's static GetInstance with ContextGuid.
		/// </summary>
		private PardakhtBankVersion5PersistenceRepository pardakhtBankV5Repo = null;
		private PardakhtCheckMVersion5PersistenceRepository pardakhtCheckMV5Repo = null;
		private PardakhtCheckShVersion5PersistenceRepository pardakhtCheckShV5Repo = null;
		private SanadDetailV5PersistenceRepository pardakhtEnteghalShV5Repo = null;
		private PardakhtNaghdVersion5PersistenceRepository pardakhtNaghdV5Repo = null;

		/// <summary>
		/// The object is registered before the detail repositories are created, so the registry
		/// entry exists even if one of those constructors throws. The exception is logged and
		/// rethrown.
		/// </summary>
		internal PardakhtVersion5PersistenceRepository(ContextHolder context)
		{
			try
			{
				_instance.TryAdd(context.Context.Guid, this);
				DbContext = context;
				pardakhtBankV5Repo = new PardakhtBankVersion5PersistenceRepository(context);
				pardakhtCheckMV5Repo = new PardakhtCheckMVersion5PersistenceRepository(context);
				pardakhtCheckShV5Repo = new PardakhtCheckShVersion5PersistenceRepository(context);
				pardakhtEnteghalShV5Repo = new SanadDetailV5PersistenceRepository(context);
				pardakhtNaghdV5Repo = new PardakhtNaghdVersion5PersistenceRepository(context);
				DbContext = context;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
		}
		/// <summary>
		/// Returns null when no instance was constructed for contextGuid. A null contextGuid makes
		/// TryGetValue throw ArgumentNullException, which is logged and rethrown.
		/// </summary>
		public static PardakhtVersion5PersistenceRepository GetInstance(string contextGuid)
		{
			PardakhtVersion5PersistenceRepository res = null;
			try
			{
				_instance.TryGetValue(contextGuid, out res);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			return res;
		}
		public bool IsDisposed => _isDisposed;
		/// <summary>
		/// The flag is set before the context is disposed, so a second call returns at once even if
		/// the first call's dispose threw.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (_isDisposed)
					return;
				_isDisposed = true;

				DbContext?.Dispose();
				DbContext = null;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
		}

		public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The Guid is first resolved to the numeric ID that keys the detail table. Details are
		/// removed, then DeleteAsync removes the bank rows and the header. The second step runs
		/// even when the first reported an error. Failures, including an exception from the ID
		/// lookup, are logged and added to the result rather than thrown. An unknown Guid resolves
		/// to ID 0.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			// With an empty tranName this context is private to the call and is disposed in
			// finally. With a name it belongs to the caller's transaction and is left open. The
			// other methods follow the same rule.
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				int pardakhtId = await Guid_To_IdAsync(item, token, tranName);
				res.AddReturnedValue(await DeleteDetsAsync(pardakhtId, token, tranName));
				res.AddReturnedValue(await DeleteAsync(item, token, tranName));

			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}
		private async Task<ReturnedSaveFuncInfo> DeleteDetsAsync(int id, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				// Rows in the shared sanad detail table are identified by document ID together
				// with document type, so Document.Pardakht limits the delete to this kind of
				// document.
				List<SqlParameter> parameters = new List<SqlParameter>()
				{
					new SqlParameter("@SanadID",id),
					new SqlParameter("@SanadType",Document.Pardakht),
				};
				await context.ExecuteNoneQueryAsync("sp_SanadDet_DeleteRows", parameters, tranName, token);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}
		private async Task<ReturnedSaveFuncInfo> DeleteAsync(Guid pardakhtGuid, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
	
				// Bank rows are deleted by Pardakht Guid through the registered bank repository
				// before the header procedure runs.
				res.AddReturnedValue(await PardakhtBankVersion5PersistenceRepository.GetInstance(ContextGuid).DeleteAsync(pardakhtGuid, tranName));
				// The current cashier's Guid and DateManagment.DateM are sent along with the Guid.
				// If GetCurrentCashierAsync returns null, reading .Guid throws, and that exception
				// is logged and returned in the result.
				List<SqlParameter> parameters = new List<SqlParameter>
				{
					new SqlParameter("@PardakhtGuid",pardakhtGuid),
					new SqlParameter("@CashierGuid",(await CashierBusiness.GetCurrentCashierAsync(ContextGuid,token)).Guid),
					new SqlParameter("@Date",DateManagment.DateM)
				};
				await context.ExecuteNoneQueryAsync("sp_Pardakht_DeleteRowBySanadID", parameters, tranName, token);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}
		/// <summary>
		/// Reads the header with sp_Pardakht_SelectRowByGuid, loads it through
		/// LoadDataPardakhtAsync and maps the WebPardakht to a PardakhtBusiness. When no row is
		/// read, web stays null and is still passed to the mapper. The result is null when the
		/// mapper gives null or when all five detail lists are empty, so a header with no Naghd,
		/// Bank, CheckM, CheckSh or Enteghal row reads as missing.
		/// </summary>
		public async Task<PardakhtBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = "")
		{
			PardakhtBusiness res = null;
			WebPardakht web = null;
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				List<SqlParameter> parameters = new List<SqlParameter>()
				{
					new SqlParameter("@Guid", guid)
				};
				using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Pardakht_SelectRowByGuid", parameters, tranName, token))
				{
					// Only the first row is used. LoadDataPardakhtAsync runs while this reader is
					// still open.
					if (await dr.ReadAsync())
					{
						web = await LoadDataPardakhtAsync(dr, token, tranName);

					}
					dr.Close();
				}
				res = await EntityCache.Mapping.BusinessMappers.PardakhtMapper.Instance.MapAsync(Context.Guid, web, (PardakhtBusiness)null, "", token);
				if (res == null)
					return null;
				if (!res.CheckM.Any() && !res.CheckSh.Any() && !res.Bank.Any() && !res.Naghd.Any() && !res.Enteghal.Any())
					return null;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}

		public Task<PardakhtReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Static with one slot, so LoadDataPardakhtAsync runs one call at a time across all
		/// instances and contexts in the process.
		/// </summary>
		private static SemaphoreSlim _readDataSemaphore = new SemaphoreSlim(1, 1);
		/// <summary>
		/// Maps the business object to a WebPardakht for this context. A null mapping returns an
		/// empty result that carries no error. Otherwise the WebPardakht overload does the work,
		/// and its result, errors included, is merged into this one.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, short tryCount, CancellationToken token, string tranName)
		{
		
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
			

				WebPardakht webPardakht = await EntityCache.Mapping.BusinessMappers.PardakhtMapper.Instance.MapAsync(ContextGuid, item, new WebPardakht(), tranName, token);

				if (webPardakht == null)
					return res;
				
				
				
				res.AddReturnedValue(await SaveAsync(webPardakht, token, tranName));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			return res;
		}
		/// <summary>
		/// Header first, then details. SaveAsync_ returns the ID written by the procedure; it is
		/// stored on item and in res.value before the old detail rows are removed and the new ones
		/// go to SaveDetsAsync. Each stage stops on HasError, so a failed header save leaves the
		/// existing details in place. Example: a new item with Guid.Empty gets a fresh Guid, the
		/// procedure returns 42, and item.Id and res.value both become 42. GetAsync rethrows, so a
		/// read failure ends the save with that exception in the result.
		/// </summary>
		public async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(WebPardakht item, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
			try
			{
				PardakhtBusiness item1 = await GetAsync(item.Guid, token, tranName);
				// The Guid must be set before the header is written, because RemoveDetsAsync and
				// SaveDetsAsync key the detail rows by it.
				if (item.Guid == Guid.Empty)
					item.Guid = Guid.NewGuid();
					
				ReturnedSaveFuncInfoWithValue<int> saveRes = await SaveAsync_(item, token, tranName);
				res.AddReturnedValue(saveRes);
				if (res.HasError)
					return res;
				item.Id = saveRes.value;
				res.value = saveRes.value;
				res.AddReturnedValue(await RemoveDetsAsync(item.Guid,item.Id, token, tranName));
				if (res.HasError)
					return res;
				res.AddReturnedValue(await SaveDetsAsync(item, item.Guid, token, tranName));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			return res;
		}

		private async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync_(WebPardakht item, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfoWithValue<int> res = new ReturnedSaveFuncInfoWithValue<int>();
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				List<SqlParameter> parameters = new List<SqlParameter>
				{
					new SqlParameter("@ID2", item.Id2),
					new SqlParameter("@SanadST", item.SanadSt),
					new SqlParameter("@SanadNO", item.SanadNumber),
					new SqlParameter("@MoeinGuid", item.MoeinGuid),
					new SqlParameter("@TafsilGuid", item.TafsilGuid),
					new SqlParameter("@CashierGuid", item.CashierGuid),
					new SqlParameter("@Description", item.Description??""),
					new SqlParameter("@Statuse", (short)item.Statuse),
					new SqlParameter("@date", item.Date),
					new SqlParameter("@Sum", item.Sum),
					new SqlParameter("@GUID", item.Guid),
					new SqlParameter("@Sum_Naghd", item.SumNaghd),
					new SqlParameter("@Sum_Havale", item.SumBank),
					new SqlParameter("@Sum_CheckM", item.SumCheckM),
					new SqlParameter("@Sum_CheckSh", item.SumCheckSh),
					new SqlParameter("@Sum_Enteghal", item.SumEnteghal),
					new SqlParameter("@ServerID", item.ReferencedId),
					new SqlParameter("@DeviceID", item.DeviceId),
					new SqlParameter("@ServerSource", (short)item.ServerStatus),
					new SqlParameter("@Ip", item.Ip??"")
				};
				res.value = (int)await context.ExecuteScalarAsync<object>("sp_Pardakht_Save", parameters, tranName, token);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}
		/// <summary>
		/// Deletes detail rows by Pardakht Guid in a fixed order: Naghd, Bank, CheckM, and then
		/// sanad detail rows of type Document.Pardakht through the Enteghal repository. It returns
		/// at the first result with HasError, so the kinds after it are not touched.
		/// </summary>
		private async Task<ReturnedSaveFuncInfo> RemoveDetsAsync(Guid guid, int pardakhtId, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
			
				res.AddReturnedValue(await pardakhtNaghdV5Repo.DeleteAsync(guid, tranName));
				if (res.HasError)
					return res;
				res.AddReturnedValue(await pardakhtBankV5Repo.DeleteAsync(guid, tranName));
				if (res.HasError)
					return res;
				res.AddReturnedValue(await pardakhtCheckMV5Repo.DeleteAsync(guid, tranName));
				if (res.HasError)
					return res;
				res.AddReturnedValue(await pardakhtEnteghalShV5Repo.RemoveSanadDetsAsync(tranName, guid, Document.Pardakht));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			return res;
		}
		/// <summary>
		/// Exceptions are logged and returned in the result rather than thrown, so the calling
		/// SaveAsync sees them through HasError.
		/// </summary>
		private async Task<ReturnedSaveFuncInfo> SaveDetsAsync(WebPardakht item, Guid pardakhtGuid, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
				throw new NotImplementedException();
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			return res;
		}
		private async Task<ReturnedSaveFuncInfo> AddSanadDets(WebPardakht item, Guid pardakhtGuid, CancellationToken token, string tranName)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
				throw new NotImplementedException();
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			return res;
		}

		public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns 0 for Guid.Empty without querying, and 0 when the procedure returns no value;
		/// otherwise the scalar is cast to int. The context is obtained before the empty check, so
		/// even that case takes and releases one. Errors are logged and rethrown.
		/// </summary>
		public async Task<int> Guid_To_IdAsync(Guid guid, CancellationToken token, string tranName="")
		{

			int res = 0;
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				if (guid == Guid.Empty)
					return 0;
				
				List<SqlParameter> parameters = new List<SqlParameter>
				{
					new SqlParameter("@Guid", guid)
				};
				object res2 = await context.ExecuteScalarAsync<object>("sp_Pardakht_Guid_To_ID", parameters, tranName, token);
				if (res2 == null)
					return 0;
				res = (int)res2;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}
		public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Completes at once with a null list, not an empty one, so callers must check for null
		/// before enumerating.
		/// </summary>
		public Task<List<PardakhtBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName)
		{
			return Task.FromResult<List<PardakhtBusiness>>(null);
		}

		public Task Add2CacheAsync(PardakhtBusiness item, CancellationToken token, string tranName)
		{
			throw new NotImplementedException();
		}

		public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName)
		{
			throw new NotImplementedException();
		}

		public Task ClearCachedAsync(CancellationToken token, string tranName)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns Guid.Empty when sp_Pardakht_ID2_TO_Guid yields no value. The query runs with
		/// CancellationToken.None, so token does not cancel it.
		/// </summary>
		public async Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
		{
			Guid res = Guid.Empty;
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				List<SqlParameter> parameters = new List<SqlParameter>
				{
					new SqlParameter("@ID2", id2)
				};
				object res2 = await context.ExecuteScalarAsync<object>("sp_Pardakht_ID2_TO_Guid", parameters, tranName, CancellationToken.None);
				if (res2 != null)
					res = (Guid)res2;

			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}
		public async Task<int> NextId2Async(CancellationToken token, string tranName)
		{
			int res = 0;
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				// sp_Pardakht_NextID2 takes no parameters, so null is passed, and its scalar is
				// read directly as int.
				res = await context.ExecuteScalarAsync<int>("sp_Pardakht_NextID2", null, tranName, token);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}

		
        public Task<PardakhtBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Does the same read as the Guid overload but by numeric ID and without mapping. It
		/// returns the WebPardakht from LoadDataPardakhtAsync, or null when no row matches or
		/// LoadDataPardakhtAsync itself returns null.
		/// </summary>
		public async Task<WebPardakht> GetAsync(int id, CancellationToken token, string tranName = "")
		{
			WebPardakht res = null;
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				List<SqlParameter> parameters = new List<SqlParameter>()
				{
					new SqlParameter("@ID", id)
				};
				using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Pardakht_SelectRow", parameters, tranName, token))
				{
					if (await dr.ReadAsync())
					{
						res = await LoadDataPardakhtAsync(dr, token, tranName);
					}
					dr.Close();
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}

		/// <summary>
		/// Builds a WebPardakht from the reader's current row and loads its detail lists. It may
		/// also create a Tafsil, and possibly a Tafsil group, in the database. Exceptions are
		/// logged and rethrown.
		/// </summary>
		private async Task<WebPardakht> LoadDataPardakhtAsync(DbDataReader dr, CancellationToken token, string tranName = "")
		{
			WebPardakht item = new WebPardakht();
			
			try
			{
				// The wait is inside try and the release is in finally, so every exit frees the
				// slot, including the early null return and any exception.
				await _readDataSemaphore.WaitAsync();
				// A column is copied only when it is not DBNull, so null columns keep the defaults
				// of the new WebPardakht.
				if (dr["ID"] != DBNull.Value)
					item.Id = (int)dr["ID"];
				if (dr["ID2"] != DBNull.Value)
					item.Id2 = (int)dr["ID2"];
				if (dr["SanadSt"] != DBNull.Value)
					item.SanadSt = (SanadSt)dr["SanadSt"];
				if (dr["SanadNo"] != DBNull.Value)
					item.SanadNumber = (int)dr["SanadNo"];
				if (dr["TafsilGuid"] != DBNull.Value)
					item.TafsilGuid = (Guid)dr["TafsilGuid"];
				if(dr["TafsilName"] != DBNull.Value)
					item.FullName = dr["TafsilName"].ToString();
				if (dr["MoeinGuid"] != DBNull.Value)
					item.MoeinGuid = (Guid)dr["MoeinGuid"];
				if (dr["CashierGuid"] != DBNull.Value)
					item.CashierGuid = (Guid)dr["CashierGuid"];
				if (dr["Description"] != DBNull.Value)
					item.Description = dr["Description"].ToString();
				if (dr["Statuse"] != DBNull.Value)
				{
					// Statuse is read as a short. The values 0, 1 and 2 map to Pardakht_Bede,
					// Pardakht_Bestankar and Pardakht_PardakhtNa; any other value leaves the
					// default.
					short status = (short)dr["Statuse"];
					if (status == 0) item.Statuse = PardakhtSt.Pardakht_Bede;
					else if (status == 1) item.Statuse = PardakhtSt.Pardakht_Bestankar;
					else if (status == 2) item.Statuse = PardakhtSt.Pardakht_PardakhtNa;
				}
				if (dr["date"] != DBNull.Value)
					item.Date = (DateTime)dr["date"];
				if (dr["DateSabt"] != DBNull.Value)
					item.DateSabt = (DateTime)dr["DateSabt"];
				if (dr["GUID"] != DBNull.Value)
					item.Guid = (Guid)dr["GUID"];
				// Each list is created only if the new WebPardakht left it null, then filled from
				// the sibling repository registered for ContextGuid.
				item.Bank ??= new List<WebPardakhtBank>();
				item.CheckSh ??= new List<WebPardakhtCheckSh>();
				item.Naghd ??= new List<WebPardakhtNaghd>();
				item.CheckM ??= new List<WebPardakhtCheckM>();
				item.Enteghal ??= new List<WebSanad_Det>();
				// Bank, CheckSh, Naghd and CheckM rows are fetched by item.Id. The Bank and
				// Enteghal reads run with CancellationToken.None.
				item.Bank.AddRange(await PardakhtBankVersion5PersistenceRepository.GetInstance(ContextGuid).GetAllAsync(item.Id, CancellationToken.None, tranName));
				List<WebPardakhtCheckSh> checkSh =await PardakhtCheckShVersion5PersistenceRepository.GetInstance(ContextGuid).GetAllWithSanadIdAsync(item.Id, tranName);
				item.CheckSh.AddRange(checkSh);
				item.Naghd.AddRange(await PardakhtNaghdVersion5PersistenceRepository.GetInstance(ContextGuid).GetAllAsync(item.Id, tranName));
				item.CheckM.AddRange(await PardakhtCheckMVersion5PersistenceRepository.GetInstance(ContextGuid).GetAllAsync(item.Id, token, tranName));
				// Enteghal rows are looked up by Guid, MoeinGuid and TafsilGuid. This runs before
				// the Tafsil block below, so it uses the TafsilGuid as read from the row.
				List<WebSanad_Det> enteghals = await SanadDetailV5PersistenceRepository.GetInstance(ContextGuid).GetListAsync(item.Guid, Document.Pardakht, item.MoeinGuid, item.TafsilGuid, tranName, CancellationToken.None);
				item.Enteghal.AddRange(enteghals);
				// A header without a TafsilGuid gets one. The Moein must exist or an exception is
				// thrown. The first Tafsil whose name exactly equals the Moein name is reused;
				// otherwise a new system Tafsil with that name is built and saved. Only
				// item.TafsilGuid in memory is assigned here; the header row is not rewritten.
				if (item.TafsilGuid == Guid.Empty)
				{
					MoeinBusiness moein = await MoeinBusiness.GetAsync(ContextGuid, item.MoeinGuid, tranName, CancellationToken.None);
					if (moein == null)
						throw new Exception("حساب معین طرف حساب انتخاب شده معتبر نمی باشد");
					var existedTafsils = await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, new TafsilFilter { NameSearchString = moein.Name,NameSearchLocation=SearchLocation.Equal }, token, tranName);
					if (existedTafsils != null && existedTafsils.Any())
					{
						item.TafsilGuid = existedTafsils.FirstOrDefault().Guid;
					}
					else
					{
						TafsilBusiness tafsil = new TafsilBusiness(ContextGuid)
						{
							ChangeStatus = EntityChangeSt.New,
							ContextGuid = ContextGuid,
							DateM = DateTime.Now,
							Description = $"حساب معین با نام {moein.Name} در ورژن 5 وجود داشت که در برگه پرداخت شماره {item.Id2} استفاده شده بود \r\n" +
$"برای انتقال از ورژن 5 به ورژن 6 حساب تفصیلی با همین نام ایجاد و به برگه جاری متصل شد",
							Guid = Guid.NewGuid(),
							HType = HesabType.ReceptionGroup,
							Modified = DateTime.Now,
							Name = moein.Name,
							ServerStatus = ServerStatusForClient.None,
							Status = true,
							System = true
						};
						List<MoeinTafsilGroupRelationsBusiness> grps = (await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, moein.Guid, null, token, tranName))?.ToList();
						// Group choice: when the Moein has exactly one group relation, the new
						// Tafsil joins that group. When it has none or more than one, or the list
						// is null, a group named after the Moein is looked up, or built if
						// missing, with every Moein link set to this Moein. Its code range starts
						// at NextMinCodeAsync and spans 50, so minCode 3000 gives CodeMin 3000 and
						// CodeMax 3050.
						if (grps == null || grps.Count <= 0 || grps.Count > 1)
						{
							long minCode = await TafsilGroupBusiness.NextMinCodeAsync(ContextGuid, token, tranName);
							TafsilGroupBusiness tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, moein.Name, token, tranName);
							if(tafsilGroup==null)
							tafsilGroup = new TafsilGroupBusiness(ContextGuid)
							{
								ChangeStatus = EntityChangeSt.New,
								CodeMax = minCode + 50,
								CodeMin = minCode,
								Description = $"حساب معین با نام {moein.Name} در ورژن 5 وجود داشت که در برگه پرداخت شماره {item.Id2} استفاده شده بود \r\n" +
$"برای انتقال از ورژن 5 به ورژن 6 حساب تفصیلی و گروه تفصیلی با همین نام ایجاد و به گروه تفصیلی جاری متصل شد",
								Guid = Guid.NewGuid(),
								Modified = DateTime.Now,
								MoeinAmaniDigaranNazdMaGuid = moein.Guid,
								MoeinAmaniMaNazdDigaranGuid = moein.Guid,
								MoeinBackBuyGuid = moein.Guid,
								MoeinBackSellGuid = moein.Guid,
								MoeinBazaryabBackSell1 = moein.Guid,
								MoeinBazaryabBackSell2 = moein.Guid,
								MoeinBazaryabBackSell3 = moein.Guid,
								MoeinBazaryabBackSell4 = moein.Guid,
								MoeinBazaryabSell1 = moein.Guid,
								MoeinBazaryabSell2 = moein.Guid,
								MoeinBazaryabSell3 = moein.Guid,
								MoeinBazaryabSell4 = moein.Guid,
								MoeinBuyGuid = moein.Guid,
								MoeinPardakhtGuid = moein.Guid,
								MoeinReceptionGuid = moein.Guid,
								MoeinSellGuid = moein.Guid,
								Name = moein.Name,
								ServerStatus = ServerStatusForClient.None,
								Status = true,
								Tbl = "",
								Type = EnTafsilGroupType.Tafsil
							};
							// The if above guards only the construction, so SetMoeinGuid and
							// SaveAsync run for a found group as well as a new one. A failed save
							// throws through throwExceptionIfError.
							tafsilGroup.SetMoeinGuid(moein.Guid);
							(await tafsilGroup.SaveAsync(EnSystem.Accounting, token: token)).throwExceptionIfError();
							tafsil.TafsilGroupGuid = tafsilGroup.Guid;
						}
						else if (grps.Count == 1)
						{
							Guid tafsilGroupGuid = grps.First().TafsilGroupGuid;
							tafsil.TafsilGroupGuid=tafsilGroupGuid;
						}
						// The Tafsil takes the next code in its chosen group and is saved after
						// item.TafsilGuid is set. A save error throws and ends the load.
						ReturnedSaveFuncInfoWithValue<long> res2 = await TafsilBusiness.NextCodeInGroupAsync(ContextGuid,EnSystem.Accounting ,tafsil.TafsilGroupGuid, token, tranName);
						tafsil.Code = res2.value;
						item.TafsilGuid = tafsil.Guid;
						(await tafsil.SaveAsync(EnSystem.Accounting, token: token)).throwExceptionIfError();
					}
				}
				// This check runs after the detail loads and any Tafsil creation, so those reads
				// and saves happen even when null is returned.
				if (item.Sum == decimal.Zero && item.SumBank == 0 && item.SumNaghd == 0 && item.SumCheckM == 0 &&
					item.SumCheckSh == 0 && item.SumEnteghal == 0)
					return null;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			finally
			{
				_readDataSemaphore.Release();
			}
			return item;
		}
		/// <summary>
		/// Maps one row of sp_Pardakht_GetAllFromVPardakht to a report object and skips DBNull
		/// columns. SanadStatus arrives as int and is narrowed to short, ServerSource arrives as
		/// short and becomes ENSource, and ServerID is kept as text. No detail lists are loaded
		/// here.
		/// </summary>
		private PardakhtReportBusiness LoadPardakhtReport(DbDataReader dr)
		{
			PardakhtReportBusiness res = new PardakhtReportBusiness(ContextGuid);
			try
			{
				if (dr["GUID"] != DBNull.Value)
					res.Guid = (Guid)dr["GUID"];
				if (dr["ID2"] != DBNull.Value)
					res.Id2 = (int)dr["ID2"];
				if (dr["SanadStatus"] != DBNull.Value)
					res.SanadSt = (short)(int)dr["SanadStatus"];
				if (dr["SanadNo"] != DBNull.Value)
					res.SanadNo = (int)dr["SanadNo"];
				if (dr["Description"] != DBNull.Value)
					res.Description = dr["Description"].ToString();
				if (dr["date"] != DBNull.Value)
					res.DateM = (DateTime)dr["date"];
				if (dr["ServerID"] != DBNull.Value)
					res.HostRefrenced = dr["ServerID"].ToString();
				if (dr["ServerSource"] != DBNull.Value)
					res.Source = (ENSource)((short)dr["ServerSource"]);
				if (dr["IP"] != DBNull.Value)
					res.Ip = dr["IP"].ToString();
				if (dr["DateSabt"] != DBNull.Value)
					res.DateSabt = (DateTime)dr["DateSabt"];
				if (dr["Sum_Naghd"] != DBNull.Value)
					res.SumNaghd = (decimal)dr["Sum_Naghd"];
				if (dr["Sum_Havale"] != DBNull.Value)
					res.SumHavale = (decimal)dr["Sum_Havale"];
				if (dr["Sum_CheckM"] != DBNull.Value)
					res.SumChequeM = (decimal)dr["Sum_CheckM"];
				if (dr["Sum_CheckSH"] != DBNull.Value)
					res.SumChequeSh = (decimal)dr["Sum_CheckSH"];
				if (dr["Sum_Enteghal"] != DBNull.Value)
					res.SumEnteghal = (decimal)dr["Sum_Enteghal"];
				if (dr["MoeinGuid"] != DBNull.Value)
					res.MoeinGuid = (Guid)dr["MoeinGuid"];
				if (dr["TafsilGuid"] != DBNull.Value)
					res.TafsilGuid = (Guid)dr["TafsilGuid"];
				if (dr["CashierGuid"] != DBNull.Value)
					res.CashierGuid = (Guid)dr["CashierGuid"];
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}

			return res;
		}
		public async Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token, string tranName)
		{
			List<PardakhtReportBusiness> res = new List<PardakhtReportBusiness>();
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				int numsRefrence = 0;
				if (filter.Id2 != null && filter.Id2.Any())
				{
					numsRefrence = (await StimulQueryBusiness.SaveAsync(ContextGuid, filter.Id2, token, tranName))?.value ?? 0;
				}
				List<SqlParameter> parameters = new List<SqlParameter>
				{
					new SqlParameter("@RefrencedId",numsRefrence),
					new SqlParameter("@Num1",filter.Id2From),
					new SqlParameter("@Num2",filter.Id2To),
					new SqlParameter("@Sum1",filter.SumFrom),
					new SqlParameter("@Sum2",filter.SumTo)
				};
				if (filter.Id2 != null && filter.Id2.Any())
					parameters.Add(new SqlParameter("@Numbers", string.Join(",", filter.Id2)));
				if (filter.HesabType != null)
					parameters.Add(new SqlParameter("@hType", filter.HesabType));
				// A Description of "%%" counts as no filter, so no @desc parameter is sent.
				if (filter.Description != "%%")
					parameters.Add(new SqlParameter("@desc", filter.Description));
				// A TafsilGuid or CashierGuid that is null or Guid.Empty adds no parameter.
				if (filter.TafsilGuid != null && filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
					parameters.Add(new SqlParameter("@TafsilGuid", filter.TafsilGuid));
				if (filter.CashierGuid != null && filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
					parameters.Add(new SqlParameter("@CashierGuid", filter.CashierGuid));
				if (filter.DateFrom != null)
					parameters.Add(new SqlParameter("@Date1", filter.DateFrom));
				if (filter.DateTo != null)
					parameters.Add(new SqlParameter("@Date2", filter.DateTo));
				using (DbDataReader dataReader = await context.ExecuteReaderAsync("sp_Pardakht_GetAllFromVPardakht", parameters, tranName, token))
				{
					while (await dataReader.ReadAsync())
					{
						res.Add(LoadPardakhtReport(dataReader));
					}
					dataReader.Close();
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			// Rows are sorted by DateM ascending after reading, whatever order the procedure
			// returns.
			return res?.OrderBy(q => q.DateM).ToList();
		}

		/// <summary>
		/// Returns the scalar from sp_Pardakht_ID_To_Guid as a Guid. Errors are logged and
		/// rethrown.
		/// </summary>
		public async Task<Guid> Id_To_GuidAsync(int id, CancellationToken token, string tranName = "")
		{
			Guid guid = Guid.Empty;
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				List<SqlParameter> parameters = new List<SqlParameter>
				{
					new SqlParameter("@id",id)
				};
				guid = (Guid)await context.ExecuteScalarAsync<Guid>("sp_Pardakht_ID_To_Guid", parameters, tranName, token);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return guid;
		}
		/// <summary>
		/// Collects the Guid column from every row of sp_Pardakht_SelectNotTransfered. The column
		/// is cast directly, so a DBNull value throws and is logged and rethrown.
		/// </summary>
		public async Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
		{
			List<Guid> res = new List<Guid>();
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Pardakht_SelectNotTransfered", null, tranName, token))
				{
					while (await dr.ReadAsync())
					{
						res.Add((Guid)dr["Guid"]);
					}
					dr.Close();
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}

		/// <summary>
		/// Sets the transfer date for the Pardakht named by filter.ObjectGuid. The JaegerMonitor
		/// lives until the method returns, and errors are returned in the result rather than
		/// thrown.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
		{
			using JaegerMonitor monitor = new JaegerMonitor();
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			BaseModelContext context = await DbContext.GetContextAsync(tranName);
			try
			{
				List<SqlParameter> parameters = new List<SqlParameter>
				{
					new SqlParameter("@Guid",filter.ObjectGuid),
					new SqlParameter("@TransferDate", filter.TransferDate)
				};
				res.AddReturnedValue(await context.ExecuteNoneQueryAsync("SP_Pardakht_UpdateTransferDate", parameters, tranName, token));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
					await context.DisposeAsync();
			}
			return res;
		}

        public Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, EnSystem system, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

		public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName)
		{
			throw new NotImplementedException();
		}
    }
}
