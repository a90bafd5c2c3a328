/*
 * Loads, numbers, saves and deletes summary master rows and their detail rows through an
 * Acc_ModelContext fetched from the holder on each call. Read methods obtain that context by
 * transaction name and dispose it in finally only when the name is null or empty. Save and remove
 * require a name and leave the context open. A single nested mapper converts rows in both
 * directions, and a detail repository built over the same holder reads, clears and rewrites the
 * detail rows under the same transaction name. Subclasses supply detail generation for a master
 * and date.
 */
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid.Summary;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid
{
	internal abstract class TolidSummaryPersistenceRepositoryBase : 
		PersistenceRepository<TolidSummaryBusiness, TolidSummary>, 
		EntityCache.Core.Repository.Accounting.Tolid.ITolidSummaryRepository
	{
		/// <summary>
		/// Set on the first Dispose call, so later calls return at once.
		/// </summary>
		private bool _isDisposed;
		public override IItemAsyncMapper<TolidSummary, TolidSummaryBusiness> MapFromDatabase => Mapper;
		public override IItemAsyncMapper<TolidSummaryBusiness, TolidSummary> MapToDatabase => Mapper;
		public override bool HasStatus => true;
		public override bool HasModified => true;
		/// <summary>
		/// One instance serves both MapFromDatabase and MapToDatabase. Dispose sets it to null, so
		/// mapping after disposal fails.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();

        private TolidSummaryDetailPersistenceRepository _detRepo;

		public TolidSummaryPersistenceRepositoryBase(ContextHolder db):base(db)
        {
			// Given the same holder so its detail reads and writes can join the transaction named
			// by the caller.
			_detRepo = new TolidSummaryDetailPersistenceRepository(dbContext);
        }
        
		public override void Dispose()
		{
			// Failures while disposing are logged and swallowed, so Dispose never throws to its
			// caller.
			try
			{
				if (_isDisposed) return;
				_isDisposed = true;
				_detRepo?.Dispose();
				_detRepo = null;
				Mapper = null;
				base.Dispose();
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}

		/// <summary>
		/// Returns null, not an empty list, when the table has no rows at all. A filter that
		/// matches nothing yields an empty list. The cashier name comes through the Cashier
		/// navigation inside the projection.
		/// </summary>
		public async Task<IEnumerable<TolidSummaryReportBusiness>> GetAllAsync(TolidSummaryFilter filter, CancellationToken token, string tranName)
		{
			var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
			try
			{
				var myQuery = dbcontext.TolidSummaries;
				// Any() runs as its own query against the whole table, before any filter is
				// applied.
				if (myQuery == null || myQuery.Any() == false) return null;
				var query = myQuery.Select(q => new TolidSummaryReportBusiness()
				{
					CashierGuid = q.CashierGuid,
					CashierName = q.Cashier.Name,
					DateM = q.DateM,
					Description = q.Description,
					Guid = q.Guid,
					Id2 = q.Id2
				});
				// A null date or a zero Id2 bound means that side is not checked. For example,
				// Id2From 5 with Id2To 0 returns every row with Id2 of 5 or more.
				if (filter != null)
				{
					if (filter.DateFrom != null) query = query?.Where(q => q.DateM >= filter.DateFrom);
					if (filter.DateTo != null) query = query?.Where(q => q.DateM <= filter.DateTo);
					if (filter.Id2From != 0) query = query?.Where(q => q.Id2 >= filter.Id2From);
					if (filter.Id2To != 0) query = query?.Where(q => q.Id2 <= filter.Id2To);
					// Guid.Empty is treated the same as no cashier filter.
					if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty) query = query?.Where(q => q.CashierGuid == filter.CashierGuid);
				}
				return query?.ToList();
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception e)
			{
				// Cancellation and closed-connection errors that arrive as plain exceptions are
				// matched by message text and rethrown as OperationCanceledException. These are
				// not logged; every other error is logged and rethrown.
				if (e.Message.Contains("Operation cancelled by user.") == true || e.Message.Contains("Invalid operation. The connection is closed.") == true) { throw new OperationCanceledException(); }
				WebErrorLog.Instance.StartLog(e);
				throw;
			}
			finally
			{
				// A context joined to a named transaction stays open for the later calls in that
				// transaction.
				if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
			}
		}

		public override async Task<TolidSummaryBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
		{
			var basedbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
			var dbcontext = (Acc_ModelContext)basedbcontext;
			try
			{

				var data = await dbcontext.TolidSummaries.FirstOrDefaultAsync(q => q.Guid == guid, token).ConfigureAwait(false);
				if (data == null) return null;
				// The business object is built with this repository's ContextGuid before its
				// fields are copied.
				var mappedItem = await MapFromDatabase.MapAsync(ContextGuid, data, new TolidSummaryBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
				// Details are read under the same transaction name and attached only when at least
				// one exists.
				var det = await _detRepo.GetAllAsync(guid, token, tranName).ConfigureAwait(false);
				if (det != null && det.Any()) mappedItem.AddRangeToDetList(det, true);
				return mappedItem;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception e)
			{
				if (e.Message.Contains("Operation cancelled by user.") == true || e.Message.Contains("Invalid operation. The connection is closed.") == true) { throw new OperationCanceledException(); }
				WebErrorLog.Instance.StartLog(e);
				throw;
			}
			finally { if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false); }
		}

		/// <summary>
		/// Implemented by subclasses to produce detail rows for the given master and date.
		/// </summary>
		public abstract Task<List<TolidSummaryDetailBusiness>> GetAllAsync(TolidSummaryBusiness master, DateTime dateM, CancellationToken token, string tranName);

		public async Task<int> NextNumberAsync(CancellationToken token, string tranName)
		{
			using (var log = new JaegerMonitor())
			{
				var basedbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
				var dbcontext = (Acc_ModelContext)basedbcontext;
				try
				{
					// Takes the row with the highest Id2. An empty table gives 1, and a highest
					// Id2 of 41 gives 42.
					var maxCode = await dbcontext.TolidSummaries
						.OrderByDescending(x => x.Id2)
						.Take(1)
						.FirstOrDefaultAsync(token).ConfigureAwait(false);
					return maxCode == null ? 1 : maxCode.Id2 + 1;
				}
				catch (System.Threading.ThreadAbortException) { throw; }
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception e)
				{
					if (e.Message.Contains("Operation cancelled by user.") == true || e.Message.Contains("Invalid operation. The connection is closed.") == true) { throw new OperationCanceledException(); }
					WebErrorLog.Instance.StartLog(e);
					throw;
				}
				finally
				{
					if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
				}
			}
		}

		public override async Task<ReturnedSaveFuncInfo> SaveAsync(TolidSummaryBusiness item, CancellationToken token, string tranName)
		{
			// A name is required because the context is never disposed here; whoever owns the
			// named transaction keeps that context.
			if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
			using (var log = new JaegerMonitor())
			{
				var ret = new ReturnedSaveFuncInfo();

				try
				{
					var basedbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
					var dbcontext = (Acc_ModelContext)basedbcontext;
					// The Guid is assigned before mapping so the master row and its detail rows
					// share the same key.
					if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
					var databaseitem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
					// Inserts or updates by Guid. If this reports an error, the method returns
					// before any detail row is touched.
					ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(databaseitem, databaseitem.Guid).ConfigureAwait(false));
					if (ret.HasError) return ret;
					// Details are replaced, not merged: all existing rows for the master are
					// removed, then the current list is saved. A null ListTolidDet is passed on as
					// null.
					ret.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));
					ret.AddReturnedValue(await _detRepo.SaveAsync(item.ListTolidDet?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
				}
				catch (System.Threading.ThreadAbortException) { throw; }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
				{
					// The exception is recorded in ret and then rethrown, so callers see the
					// exception and never receive this ret.
					WebErrorLog.Instance.StartLog(e);
					ret.AddReturnedValue(e);
					throw;
				}
				return ret;
			}
		}

		public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
		{
			if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
			using (var log = new JaegerMonitor())
			{
				var ret = new ReturnedSaveFuncInfo();
				try
				{
					var basedbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
					var dbcontext = (Acc_ModelContext)basedbcontext;
					// SingleOrDefault throws when more than one row has the Guid, and that error
					// ends up in ret. A Guid that is not found returns an empty ret.
					TolidSummary itemToRemove = dbcontext.TolidSummaries.SingleOrDefault(p => p.Guid == guid);
					if (itemToRemove == null) return ret;
					// The master and its details are only marked for deletion on the context;
					// nothing in this method saves the context.
					dbcontext.TolidSummaries.Remove(itemToRemove);
					var details = dbcontext.Set<TolidSummaryDetail>().Where(x => x.MasterGuid == guid);
					dbcontext.Set<TolidSummaryDetail>().RemoveRange(details);
				}
				catch (System.Threading.ThreadAbortException) { throw; }
				catch (Exception e)
				{
					WebErrorLog.Instance.StartLog(e);
					ret.AddReturnedValue(e);
				}
				return ret;
			}
		}


		private class mapper : IItemAsyncMapper<TolidSummaryBusiness, TolidSummary>, IItemAsyncMapper<TolidSummary, TolidSummaryBusiness>
		{
			public Task<TolidSummary> MapAsync(string contextGuid, TolidSummaryBusiness source, TolidSummary destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					// A null source maps to null in both directions.
					if (source == null) { destination = null; return Task.FromResult(destination); }
					if (destination == null) destination = new TolidSummary();
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.DateM = source.DateM;
					destination.CashierGuid = source.CashierGuid;
					// A null Description is stored as an empty string, while the reverse mapping
					// copies Description as it is.
					destination.Description = source.Description ?? "";
					destination.Id2 = source.Id2;

					return Task.FromResult(destination);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception e)
				{
					if (e.Message.Contains("Operation cancelled by user.") == true || e.Message.Contains("Invalid operation. The connection is closed.") == true) { throw new OperationCanceledException(); }
					WebErrorLog.Instance.StartLog(e);
					throw;
				}
			}

			public Task<TolidSummaryBusiness> MapAsync(string contextGuid, TolidSummary source, TolidSummaryBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null) { destination = null; return Task.FromResult(destination); }
					if (destination == null) destination = new TolidSummaryBusiness(contextGuid);
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.DateM = source.DateM;
					destination.CashierGuid = source.CashierGuid;
					destination.Description = source.Description;
					destination.Id2 = source.Id2;

					return Task.FromResult(destination);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception e)
				{
					if (e.Message.Contains("Operation cancelled by user.") == true || e.Message.Contains("Invalid operation. The connection is closed.") == true) { throw new OperationCanceledException(); }
					WebErrorLog.Instance.StartLog(e);
					throw;
				}
			}

			public Task<List<TolidSummary>> MapListAsync(string contextGuid, IEnumerable<TolidSummaryBusiness> source, List<TolidSummary> destination = null, string tranName = "", CancellationToken token = default)
			{
				// Each item is converted through this same mapper; the token is not passed on.
				return PacketParser.Mapping.MapperUtilities.MapListAsync<TolidSummaryBusiness, TolidSummary>(source, contextGuid, this, destination, tranName);
			}

			public Task<List<TolidSummaryBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidSummary> source, List<TolidSummaryBusiness> destination = null, string tranName = "", CancellationToken token = default)
			{
				return PacketParser.Mapping.MapperUtilities.MapListAsync<TolidSummary, TolidSummaryBusiness>(source, contextGuid, this, destination, tranName);
			}
		}

	}
}
