/*
 * A generic base repository that stores detail models of type T as database rows of type U through
 * Entity Framework Core, using subclass-supplied mappers to convert between the two shapes. Every
 * operation gets its database context from the shared ContextHolder, keyed by a transaction name.
 * The read methods dispose that context themselves when the name is empty. DeleteRangeAsync,
 * RemoveAsync, KeepRangeAsync and the status setters only mark rows as removed or updated on that
 * context, and nothing here calls SaveChanges. Write methods log failures and return them inside a
 * ReturnedSaveFuncInfo, while the read methods log and rethrow.
 */
using System.Linq.Expressions;

using JallaLio.Model;

using EntityCache;
using EntityCache.Core;

using Microsoft.EntityFrameworkCore;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Mapping;

using Serilog;


namespace JallaLio.Persistence;

/// <summary>
/// T is the in-memory model and U the persisted entity; U needs a parameterless constructor and the
/// Guid and status members that the queries below filter on.
/// </summary>
public abstract class PersistenceDetailRepository<T, U> : IDetailRepository<T>, IEditableDelivery, IDisposable
	where T : class, IHasGuid, IDeliverableEntity, IHasContext, IHasChangeStatus
	where U : class, IHasGuid, IDeliverableEntity, new()
{
	private bool _isDisposed;

	public ContextHolder? dbContext;

	#region Constructors

	internal PersistenceDetailRepository(ContextHolder dbcontext)
	{
		this.dbContext = dbcontext;
	}

	#endregion

	#region Public Properties

	public abstract IItemMapper<U, T> MapFromDatabase_noneAsync { get; }

	public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }

	public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }

	#endregion

	#region Public Methods

	public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
	{
		var ret = 0;
		BaseModelContext? dbcontext = null;
		Exception? exp = null;
		try
		{
			dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);

			// A null status counts every row, true counts rows whose Status is set, and false
			// counts the rest, so the true and false counts add up to the null count.
			if (!status.HasValue)
			{
				ret = dbcontext.Set<U>().Count();
			}
			else if (status.Value)
			{
				ret = dbcontext.Set<U>().Count(q => q.Status);
			}
			else
			{
				ret = dbcontext.Set<U>().Count(q => !q.Status);
			}
		}
		catch (Exception exp2)
		{
			exp = exp2;
			Log.Error(exp, "");
			throw;
		}
		finally
		{
			// With an empty transaction name the context was opened only for this call and is
			// disposed here; a named context belongs to the transaction and stays open.
			if (string.IsNullOrEmpty(tranName))
			{
				await dbcontext!.DisposeAsync("DbCountAsync");
			}
		}
		return ret;
	}


	public WebContextHolder Context => this.dbContext!.Context;

	public string ContextGuid => this.dbContext!.Context.Guid;

	public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
	{
		// Removals are only staged on the transaction's context, so a transaction name is required
		// for the caller to commit them later.
		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentNullException(nameof(tranName));

		var dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);
		using var monitor = new JaegerMonitor(nameof(DeleteRangeAsync));


		var ret = new ReturnedSaveFuncInfo();
		try
		{
			if (items != null && items.Any())
			{
				using var x = items.GetEnumerator();
				while (x.MoveNext())
				{
					var guid = x.Current;
					// Each Guid is looked up with its own query, and Guids with no matching row
					// are skipped, so unknown ids still produce a result with no error.
					var item = await dbcontext!.Set<U>().FirstOrDefaultAsync(p => p.Guid == guid, token);
					if (item != null)
						dbcontext!.Set<U>().Remove(item);
				}
			}
		}
		catch (Exception exp)
		{
			Log.Error(exp, "");
			ret.AddReturnedValue(exp);
		}
		return ret;
	}

	public virtual async Task<T> GetAsync(Guid guid, CancellationToken token, string tranName)
	{
		var ret = default(T);
		BaseModelContext? dbcontext = null;
		Exception? exp = null;
		using var monitor = new JaegerMonitor(nameof(GetAsync));

		try
		{
			dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);

			// SingleOrDefaultAsync throws if two rows share the Guid; when no row matches, null is
			// passed on to the mapper.
			var data = await dbcontext.Set<U>().SingleOrDefaultAsync(x => x.Guid == guid, token);
			ret = await MapFromDatabase.MapAsync(ContextGuid, data!, null!, tranName, token);
		}
		catch (ThreadAbortException)
		{
			throw;
		}
		catch (Exception exp2)
		{
			exp = exp2;
			Log.Error(exp, "");
			throw;
		}
		finally
		{
			if (string.IsNullOrEmpty(tranName))
			{
				await dbcontext!.DisposeAsync("GetAsync");
			}
		}
		return ret;
	}

	public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName)
	{
		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentNullException(nameof(tranName));

		using var monitor = new JaegerMonitor(nameof(RemoveAsync));

		var ret = new ReturnedSaveFuncInfo();
		try
		{
			var dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);
			var existingItem = await dbcontext!.Set<U>().FirstOrDefaultAsync(x => x.Guid == item, token);
			if (existingItem != null)
			{
				dbcontext!.Set<U>().Remove(existingItem);
			}
		}
		catch (Exception exp)
		{
			Log.Error(exp, "");
			ret.AddReturnedValue(exp);
		}

		return ret;
	}

	public async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
	{
		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentNullException(nameof(tranName));

		using var monitor = new JaegerMonitor(nameof(KeepRangeAsync));

		var ret = new ReturnedSaveFuncInfo();
		try
		{
			var dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);
			// All rows are loaded into memory, and the Guids to keep are subtracted from them; for
			// rows {A,B,C} and items {B}, rows A and C are removed. A null items list throws
			// inside Except, and that exception is caught and returned in the result.
			var deleteItemsId = dbcontext!.Set<U>()
				?.ToList()
				.Select(x => x.Guid)
				.Except(items);

			if (deleteItemsId != null && deleteItemsId.Any())
			{
				using var x = deleteItemsId.GetEnumerator();
				while (x.MoveNext())
				{
					var guid = x.Current;
					var item = await dbcontext!.Set<U>().FirstOrDefaultAsync(p => p.Guid == guid, token);
					if (item != null)
						dbcontext!.Set<U>().Remove(item);
				}
			}

		}
		catch (Exception exp)
		{
			Log.Error(exp, "");
			ret.AddReturnedValue(exp);
		}
		return ret;

	}

	public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName)
	{
		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentNullException(nameof(tranName));

		using var monitor = new JaegerMonitor(nameof(SaveAsync));

		var ret = new ReturnedSaveFuncInfo();
		try
		{
			var dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);

			// The empty Guid is replaced on the caller's own object before mapping, so the caller
			// sees the new id afterwards.
			if (item.Guid == Guid.Empty)
				item.Guid = Guid.NewGuid();

			var existingItem = await MapToDatabase.MapAsync(this.ContextGuid, item, default!, tranName, token);

			var ret2 = await dbcontext!.AddOrUpdateAsync(existingItem, existingItem.Guid);
			ret.AddReturnedValue(ret2);
		}
		catch (Exception exp)
		{
			Log.Error(exp, "");
			ret.AddReturnedValue(exp);
		}

		return ret;
	}

	public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName)
	{
		var ret = new ReturnedSaveFuncInfo();
		using var monitor = new JaegerMonitor(nameof(SaveRangeAsync));


		try
		{
			var dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);
			// Every mapped row is marked Synced and passed to Update, so all the rows are tracked
			// for update on the context.
			var existingItems = await MapToDatabase.MapListAsync(this.ContextGuid, items?.ToList()!, default!, tranName, token);
			foreach (var existingItem in existingItems)
			{
				existingItem.ServerStatus = ServerStatusForClient.Synced;
				dbcontext!.Update(existingItem);
			}
		}
		catch (Exception exp)
		{
			Log.Error(exp, "");
			ret.AddReturnedValue(exp);
		}
		return ret;
	}

	public virtual async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
	{

		if (string.IsNullOrEmpty(tranName))
			throw new ArgumentNullException(nameof(tranName));

		using var monitor = new JaegerMonitor(nameof(SetSaveResultAsync));

		var ret = new ReturnedSaveFuncInfo();
		try
		{
			token.ThrowIfCancellationRequested();
			var dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);
			var q = await dbcontext!.Set<U>().Where(x => x.Guid == item.Guid).FirstOrDefaultAsync(token);
			if (q == null)
				return ret;

			q.HostRefrenced = item.HostRefrenced;
			// A failed save becomes SaveFailed. A successful save becomes Synced when the cached
			// source for this context is Manual, and NeedSync otherwise.
			if (!item.SaveResultStatus)
				q.ServerStatus = ServerStatusForClient.SaveFailed;
			else if (ClsCache.GetCache(this.ContextGuid).Source == ENSource.Manual)
				q.ServerStatus = ServerStatusForClient.Synced;
			else
				q.ServerStatus = ServerStatusForClient.NeedSync;

			q.DeliveryMessage = item.Message;
			q.DeliveryShortMessage = item.Shortmessage;

			dbcontext!.Update(q);
		}
		catch (OperationCanceledException exp) { ret.AddReturnedValue(exp); }
		catch (Exception exp)
		{
			Log.Error(exp, "");
			ret.AddReturnedValue(exp);
		}
		return ret;

	}

	public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
	{
		using var monitor = new JaegerMonitor(nameof(SetDeliveryAsync));

		var ret = new ReturnedSaveFuncInfo();
		try
		{
			var dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);

			// A cancellation that is already requested gives back an error result rather than an
			// exception.
			if (token.IsCancellationRequested)
				return ret.AddErrorTokenIsCancelled("", "");
			token.ThrowIfCancellationRequested();

			var q = await dbcontext!.Set<U>().Where(x => x.Guid == del.Guid).FirstOrDefaultAsync();
			if (q == null)
				return ret;
			// A true DeliveryStatus marks the row Synced and a false one DelivaryFailed, and the
			// delivery time is stamped in local time.
			q.ServerStatus = (del.DeliveryStatus ? ServerStatusForClient.Synced : ServerStatusForClient.DelivaryFailed);
			q.DeliveryDate = DateTime.Now;
			q.DeliveryId = del.DeliveryId;
			q.DeliveryMessage = del.Message;
			q.DeliveryShortMessage = del.ShortMessage;

			dbcontext.Update(q);
		}
		catch (OperationCanceledException exp) { ret.AddReturnedValue(exp); }
		catch (Exception exp)
		{
			Log.Error(exp, "");
			ret.AddReturnedValue(exp);
		}
		return ret;

	}

	public virtual async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
	{
		var ret = new List<Guid>();
		BaseModelContext? dbcontext = null;
		Exception? exp = null;
		using var monitor = new JaegerMonitor(nameof(GetAllNotSentAsync));

		try
		{
			dbcontext = await ((ContextHolder)this.dbContext!).GetContextAsync(tranName);
			// A row counts as not sent unless its status is Synced, Saved or NeedSync, so
			// SaveFailed and DelivaryFailed rows are returned. The filter runs in the database,
			// and ordering by a fresh Guid in memory shuffles the list, so its order changes from
			// call to call.
			ret = dbcontext
				!.Set<U>()
					.Where(x => x.ServerStatus != ServerStatusForClient.Synced && x.ServerStatus != ServerStatusForClient.Saved && x.ServerStatus != ServerStatusForClient.NeedSync)
					.Select(p => p.Guid)
					.ToList()
					.OrderBy(x => Guid.NewGuid())
					.ToList()
					;

		}
		catch (Exception exp2)
		{
			exp = exp2;
			Log.Error(exp, "");
			throw;
		}
		finally
		{
			if (string.IsNullOrEmpty(tranName))
			{
				await dbcontext!.DisposeAsync("GetAllNotSentAsync");
			}
		}
		return ret;
	}

	public virtual void Dispose()
	{
		try
		{
			// A second call returns early, and exceptions from disposing the holder are logged and
			// swallowed rather than thrown.
			if (this._isDisposed)
				return;

			this._isDisposed = true;

			dbContext?.Dispose();
			this.dbContext = null;
		}
		catch (Exception exp)
		{
			Log.Error(exp, "");
		}
	}
	#endregion

}
