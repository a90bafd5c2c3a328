/*
 * Reads and writes Tafsil rows through a database context fetched by transaction name. Lookups
 * project rows into business objects and log errors as null results. Saves add a new row or copy
 * values onto the stored one, keeping its Account unless asked to change it. Account changes go
 * through a stored procedure. Deletes are refused by throwing. Reads dispose the context only when
 * no transaction name is given; saves and account updates require one and never dispose it.
 */
using System;
using System.Collections.Generic;
using JallaLio.Entities.Accounting;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities.WebErrorLog;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo{
	internal partial class TafsilPersistenceRepository : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository{
		public override bool HasStatus => true;
		public override bool HasModified => true;

		/// <summary>
		/// Used by GetAllBetweenCodesAsync to map the filtered entities into business objects.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();

		public TafsilPersistenceRepository(string connection, ContextHolder db) : base(connection, db){ }

		public Task<TafsilBusiness> GetAsync(Guid hesabGuid, HesabType hesabtype, string tranName)
		{
			// The lookup is by guid alone, so the hesabtype argument does not narrow the result.
			return GetAsync(hesabGuid, tranName);
		}

		public override TafsilBusiness Get(Guid hesabGuid, string tranName)
		{
			// An empty tranName means this call owns the context, which the finally block then
			// disposes.
			var entity = (Acc_ModelContext) eot.GetContext(tranName);
			using (new JaegerMonitor())
				try
				{
					// Returns null when no row matches; the result is marked unchanged and stamped
					// with this repository's ContextGuid.
					return entity.Tafsil
						.Where(p => p.Guid == hesabGuid)
						.Select(u => new TafsilBusinessWithEmptyConstructor
						{
							ChangeStatus = EntityChangeSt.None,
							ContextGuid = ContextGuid,
							Status = u.Status,
							Guid = u.Guid,
							DeliveryMessage = u.DeliveryMessage,
							DeliveryShortMessage = u.DeliveryShortMessage,
							Account = u.Account,
							Code = u.Code,
							DateM = u.DateM,
							DeliveryDate = u.DeliveryDate,
							DeliveryId = u.DeliveryId,
							Description = u.Description,
							HType = u.HType,
							HostRefrenced = u.HostRefrenced,
							Modified = u.Modified,
							Name = u.Name,
							SerializedData = u.SerializedData,
							ServerStatus = u.ServerStatus,
							System = u.System,
							TafsilGroupGuid = u.TafsilGroupGuid
						}).FirstOrDefault();
				}
				catch (Exception exc)
				{
					exc.StartLog();
					// A query failure also returns null, so callers see the same result as for a
					// missing row.
					return null;
				}
				finally
				{
					// A named transaction's context is shared, so it is left open for later calls
					// in that transaction.
					if (string.IsNullOrEmpty(tranName)) entity.Dispose();
				}
		}

		public override Task<TafsilBusiness> GetAsync(Guid hesabGuid, string tranName)
		{
			// Runs the synchronous Get on a task.
			return Task.Factory.StartNew(() => Get(hesabGuid, tranName));
		}

		public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, string tranName)
		{
			// Tafsil rows cannot be removed through this repository; callers get an exception
			// instead.
			throw new ArgumentException("Should Not Remove Data!!!");
		}

		public override Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, string tranName)
		{
			throw new ArgumentException("Should Not Delete Range Data!!!");
		}

		public Task<TafsilBusiness> GetAsync(long tafsilCode, string tranName)
		{
			return Task.Factory.StartNew(() => Get(tafsilCode, tranName));
		}

		public async Task<byte[]> GetGardeshHesabAsync(Guid guid, string tranName)
		{
			using (new JaegerMonitor())
			{
				var entity = (Acc_ModelContext) await eot.GetContextAsync(tranName);
				try
				{
					var res = entity.Tafsil
						.FirstOrDefault(x => x.Guid == guid);
					// Returns only the stored GardeshHesab bytes, or null when no row has this
					// guid.
					return res?.GardeshHesab;
				}
				catch (System.Threading.ThreadAbortException)
				{
					// A thread abort is rethrown rather than logged and turned into null.
					throw;
				}
				catch (Exception ex)
				{
					ex.StartLog();
					return null;
				}
				finally
				{
					if (string.IsNullOrEmpty(tranName)) await entity.DisposeAsync();
				}
			}
		}
		public async Task<string> NextTafsilSayerAsync(Guid ParentGuid, string tranName)
		{
			return null;
		}
		public override async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil, short tryCount, string tranName)
		{
			return null;
		}

		public async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil, bool updateAccount, short tryCount, string tranName)
		{
			using (var monitor = new JaegerMonitor())
			{
				var ret = new ReturnedSaveFuncInfo();
				// The context is never disposed here, so saves must run inside a named
				// transaction.
				if (string.IsNullOrEmpty(tranName))
					throw new ArgumentNullException(nameof(tranName));
				try
				{
					Tafsil entity;
					var db = (Acc_ModelContext) await eot.GetContextAsync(tranName);
					entity = await MapToDatabase.MapAsync(ContextGuid, tafsil);
					// Find checks entities already tracked by the context before querying the
					// database by key.
					var findResult = db.Find<Tafsil>(tafsil.Guid);

					if (findResult == null)
					{
						findResult = entity;
						// A new row saved with updateAccount false starts with Account 0.
						if (!updateAccount) findResult.Account = 0;
						entity.Modified = DateTime.Now;
						db.Add(entity);
						// There is no SaveChanges call here, so the add stays pending on the
						// transaction's context.
						return ret;
					}
					// For an existing row, Account is copied back so SetValues below leaves the
					// stored balance untouched.
					if (!updateAccount)	entity.Account = findResult.Account; // Do not change tafsil account
					if (entity.GardeshHesab == null)
						entity.GardeshHesab = findResult.GardeshHesab?.ToList()?.ToArray();

					db.Entry(findResult).CurrentValues.SetValues(entity);
					// Set after SetValues, so the copied Modified value is replaced by the current
					// time.
					findResult.Modified = DateTime.Now;
					db.Update(findResult);
				}
				catch (Exception ex)
				{
					ex.StartLog();
					ret.AddReturnedValue(ex);
				}
				return ret;
			}
		}

		public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilBusiness> lstHesabsListTafsil,
			bool updateAccount, short tryCount, string tranName)
		{
			using (var monitor = new JaegerMonitor())
			{
				var ret = new ReturnedSaveFuncInfo();
				if (string.IsNullOrEmpty(tranName))
					throw new ArgumentNullException(nameof(tranName));
				try
				{
					// A null or empty list yields an empty result without touching the context.
					if (lstHesabsListTafsil == null || !lstHesabsListTafsil.Any())
						return ret;

					foreach (var tafsil in lstHesabsListTafsil)
						ret.AddReturnedValue(await SaveAsync(tafsil, updateAccount, tryCount, tranName));
				}
				catch (Exception ex)
				{
					ex.StartLog();
					ret.AddReturnedValue(ex);
				}

				return ret;
			}
		}

		public Task<IEnumerable<TafsilBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, string tranName)
		{
			// A null bound leaves that side of the range open, so code1 = 100 with code2 = null
			// returns every code from 100 upwards.
			return  Task.Factory.StartNew(() => Mapper.Map(GetAll(tranName).Where(x => (code1 == null || x.Code >= code1) && (code2 == null || x.Code <= code2))));
		}

		public async Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal accountChange, short tryCount, string tranName)
		{
			var ret = new ReturnedSaveFuncInfo();
			using (var monitor = new JaegerMonitor())
			{
				if (string.IsNullOrEmpty(tranName)) 
					throw new ArgumentNullException(nameof(tranName));
				try
				{
					var db = (Acc_ModelContext) await eot.GetContextAsync(tranName);
					var pars = new List<SqlParameter>
					{
						new SqlParameter("@newAccount", accountChange),
						new SqlParameter("@Guid", guid),
					};

					// The stored procedure receives accountChange as @newAccount together with the
					// row's guid, running on the transaction's context.
					ret.AddReturnedValue(await db.ExecuteNoneQueryAsync(
						"sp_Acc_Tafsil_UpdateAccount", pars, tranName, default, ""));
				}
				catch (Exception ex)
				{
					ex.StartLog();
					ret.AddReturnedValue(ex);
				}
				return ret;
			}
		}
	}
}
