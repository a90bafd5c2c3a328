/*
 * Records delivery outcomes on stored entities. Each write method gets the context that the holder
 * returns for a transaction name, finds the entity by Guid, sets status and message fields and
 * marks it updated. Apart from argument checks, failures are reported through a
 * ReturnedSaveFuncInfo rather than thrown. GetAllNotSentAsync lists the Guids of entities still
 * NotSent and rethrows failures. Dispose releases the shared holder once.
 */
using JallaLio.Model;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;


namespace JallaLio.Persistence;

public abstract class PersistenceSyncRepository<T, U> : PersistenceRepository<T, U>,
													ISyncRepository<T> 
													where T : class, IHasJustGuid, IDeliverableEntity, IHasContext
													where U : class, IHasJustGuid, IDeliverableEntity, new()
{
	internal PersistenceSyncRepository(ContextHolder db) : base(db)
	{
	}
	private bool _isDisposed ;
	public virtual void Dispose()
	{
		try
		{
			// The flag makes repeated Dispose calls no-ops, and any exception during disposal is
			// logged and swallowed.
			if (_isDisposed)
				return ;
			_isDisposed = true;
			dbContext?.Dispose();
			dbContext = null;
		}
		catch(Exception ex)
		{
			Log.Error(ex,"");
		}
	}
	

	public virtual async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token,
		short tryCount,string tranName )
	{
		if (string.IsNullOrEmpty( tranName))
		{
			throw new ArgumentNullException(nameof(tranName));
			
		}
		var dbContext = await this.dbContext.GetContextAsync(tranName);
		using var del = new JaegerMonitor();
		var ret = new ReturnedSaveFuncInfo();
		try
		{
			token.ThrowIfCancellationRequested();
			var find = dbContext.Set<U>().Find(item.Guid);
			// A missing Guid is not treated as an error, and the empty result comes back as
			// success.
			if (find == null)
				return ret;
			find.HostRefrenced = item.HostRefrenced;
			// True maps to Sent and false to Error; the change is tracked on the transaction's
			// context and is not saved in this method.
			find.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Sent : ServerStatusForClient.Error;
			find.DeliveryMessage = item.Message;
			find.DeliveryShortMessage = item.Shortmessage;
			dbContext.Update(find);
		}
		catch (OperationCanceledException opException)
		{
			ret.AddReturnedValue(opException);
		}
		catch (Exception ex)
		{
			Log.Error(ex,"");
			ret.AddReturnedValue(ex);
		}
		
		return ret;
	}

	public virtual async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync( Guid guid, ServerStatusForClient status,
			CancellationToken token , string tranName)
	{
		using var mon = new JaegerMonitor();
		var ret = new ReturnedSaveFuncInfo();
		try
		{
			var dbContext = (Acc_ModelContext?) await this.dbContext.GetContextAsync(tranName);
			
			var find =   dbContext.Find<T>(guid);
			// Unlike the other setters, a missing entity here becomes an error, which the catch
			// below logs and records in the result.
			if(find == null)
				throw new Exception($"Object not found \r\n ObjectGuid:{guid}");
			find.ServerStatus = status;
			dbContext.Update(find);
		}
		catch (Exception ex)
		{
			Log.Error(ex,"");
			ret.AddReturnedValue(ex);

		}
		return ret;

	}

	public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync( WebDelivery del, CancellationToken token,short tryCount ,string tranName)
	{
		if (string.IsNullOrEmpty( tranName))
		{
			throw new ArgumentNullException("tranName is null!! tranName");
		}
		
		if (del == null)
		{
			throw new ArgumentNullException("Delivery is null!! del");
		}
		using var mon = new JaegerMonitor();
		var ret = new ReturnedSaveFuncInfo();

		try
		{
			var dbCont = await dbContext.GetContextAsync(tranName);
			// Cancellation is checked only after the context is obtained, so a cancelled call
			// still fetches the context but returns a cancelled error without querying.
			if (token.IsCancellationRequested)
			{
				return ret.AddErrorTokenIsCancelled();			
			}

			var find = await dbCont.Set<U>().Where(x => x.Guid == del.Guid).FirstOrDefaultAsync(token);
			if (find == null)
				return ret;
			find.ServerStatus = del.DeliveryStatus ? ServerStatusForClient.Delivered : ServerStatusForClient.DeliveryError;
			find.DeliveryDate = DateTime.Now;
			find.DeliveryId = del.DeliveryId;
			find.DeliveryMessage = del.Message;
			find.DeliveryShortMessage = del.ShortMessage;
			dbCont.Update(find);
		}
		catch (OperationCanceledException opException)
		{
			// Cancellation raised by the query's token is recorded in the result but not logged.
			ret.AddReturnedValue(opException);
		}
		catch (Exception ex)
		{
			Log.Error(ex,"");
			ret.AddReturnedValue(ex);

		}
		return ret;
	}

	public virtual async Task<List<Guid>?> GetAllNotSentAsync( CancellationToken token ,string tranName)
	{
		using var mon = new JaegerMonitor();
		
			var dbContext = await this.dbContext.GetContextAsync(tranName);
		try
		{
			var find = dbContext.Set<U>()?.Where(x => x.ServerStatus == ServerStatusForClient.NotSent);
			var cnt = find?.ToList();
			// An empty match list yields null rather than an empty list.
			if (cnt?.Count <= 0)
				return null;
			return cnt?.Select(q => q.Guid).ToList();
		}
		catch(Exception ex)
		{
			Log.Error(ex,"");
			throw;
		}
		finally
		{
			// Without a transaction name, the context is disposed after the query; with a name, it
			// is left open.
			if (string.IsNullOrEmpty(tranName))
				await dbContext.DisposeAsync();

		}
	}
}
