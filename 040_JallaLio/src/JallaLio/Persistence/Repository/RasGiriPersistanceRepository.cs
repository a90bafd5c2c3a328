/*
 * Saves a master record and its detail rows through a shared context holder. SaveAsync maps the
 * business object to its database entity and upserts it by Guid. It then deletes every stored
 * detail row for that Guid and saves the incoming details, each pointed at the master. A nested
 * mapper converts in both directions and backs both async mapping properties. The detail
 * repository shares the same ContextHolder and is disposed with this one.
 */
using JallaLio.Entities;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repository;

internal class RasGiriPersistanceRepository : PersistenceRepository<RasGiriBusiness, RasGiri>, IRasGiriRepository
{
	#region Overrides of PersistenceRepository<RasGiriBusiness,RasGiri>

	public override bool HasStatus { get; } = true;

	public override bool HasModified { get; } = true;

	#endregion

	/// <summary>
	/// Built on the same ContextHolder as this repository, and given the same tranName on every
	/// call from SaveAsync.
	/// </summary>
	private RasGiriDetPersistanceRepository _detRepo;

	public bool IsDisposed
	{
		get ;
		private set ;
	}

	#region Overrides of PersistenceRepository<RasGiriBusiness,RasGiri>
	public override IItemAsyncMapper<RasGiri, RasGiriBusiness> MapFromDatabase => Mapper;
	public override IItemAsyncMapper<RasGiriBusiness, RasGiri> MapToDatabase => Mapper;

	/// <summary>
	/// Only async mapping is supported, so any caller that reaches the synchronous mapper gets
	/// NotSupportedException.
	/// </summary>
	public override IItemMapper<RasGiri, RasGiriBusiness> MapFromDatabaseNoneAsync =>
		throw new NotSupportedException();
	#endregion

	/// <summary>
	/// One instance serves both mapping directions. Dispose sets it to null, so both mapping
	/// properties return null after disposal.
	/// </summary>
	private mapper Mapper { get; set; } = new mapper();

	public RasGiriPersistanceRepository(ContextHolder db) : base(db)
	{
		_detRepo = new RasGiriDetPersistanceRepository(db);
	}

	public override void Dispose()
	{
		try
		{
			// The flag is set before anything is released, so a repeated call returns early. Any
			// exception here is logged and swallowed.
			if(IsDisposed) return;
			IsDisposed = true;
			_detRepo?.Dispose();
			_detRepo = null;
			Mapper = null;
			base.Dispose();
		}
		catch(Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public override async Task<ReturnedSaveFuncInfo> SaveAsync(RasGiriBusiness item,
		short tryCount, CancellationToken token, string tranName)
	{
		// An empty string is rejected too, with ArgumentNullException.
		if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
		using JaegerMonitor monitor = new JaegerMonitor("SaveAsync");
		ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
		try
		{
			// The cast goes through object to reach the concrete context type. A context of
			// another type throws InvalidCastException, which the catch below turns into a
			// returned error.
			var dbcontext = (Model.Acc_ModelContext)(object)await dbContext.GetContextAsync(tranName);

			// The Guid is assigned on the business item itself before mapping, so the entity key
			// and every detail's MasterGuid share one value.
			if (item.Guid == Guid.Empty)
			{
				item.Guid = Guid.NewGuid();
			}
			var entity = await MapToDatabase.MapAsync(ContextGuid, item,
				null, tranName, token);
			// The key array holds only Guid, so an existing row is matched by Guid alone.
			ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, new object[] {
				entity.Guid,
			}));
			if(ret.HasError) return ret;
			// Details are replaced wholesale: a row missing from Items is deleted. If removal
			// fails, no details are saved, but the master upsert has already run.
			ret.AddReturnedValue(await _detRepo.RemoveAllByMasterGuidAsync(item.Guid, tryCount,
				token, tranName));
			if(ret.HasError) return ret;
			// When Items is null or empty, the master is left with no detail rows after the
			// removal above.
			if(item.Items is not null && item.Items.Any())
			{
				foreach(var r in item.Items)
				{
					r.MasterGuid = item.Guid;
				}
				ret.AddReturnedValue(await _detRepo.SaveRangeAsync(item.Items.ToList(),
					tryCount, token, tranName));
			}
			return ret;
		}
		catch(Exception ex)
		{
			// Failures come back inside ret instead of being thrown, so callers must check
			// HasError.
			Log.Error(ex, "");
			ret.AddReturnedValue(ex, "");
			return ret;
		}
	}

	private class mapper : IItemAsyncMapper<RasGiriBusiness, RasGiri>,
		IItemAsyncMapper<RasGiri, RasGiriBusiness>
	{
		#region Overrides of ItemMapperAsync<RasGiriBusiness, RasGiri>
		public Task<RasGiri> MapAsync(string contextGuid,RasGiriBusiness source,RasGiri destination = null,
			string tranName = "", CancellationToken token = default)
		{
			using JaegerMonitor monitor = new JaegerMonitor("MapAsync");
			try
			{
				if (source is null)
				{
					// A null source yields a completed task holding null.
					destination = null;
					return Task.FromResult(destination);
				}
				
				// A supplied destination is overwritten in place; otherwise a new entity is
				// created.
				if (destination is null)
				{
					destination = new RasGiri();
				}

				destination.Guid = source.Guid;
				destination.Title = source.Title;
				destination.Description = source.Description;
				destination.DateM = source.DateM;
				destination.BaseDateM = source.BaseDateM;
				destination.DayCount = source.DayCount;
				destination.RecordCount = source.RecordCount;
				destination.Sood_Mounthly = source.Sood_Mounthly;
				destination.Sood_Total = source.Sood_Total;
				destination.Sood_Percent = source.Sood_Percent;
				destination.Total_Sum = source.Total_Sum;
				destination.TafsilGuid = source.TafsilGuid;
				destination.SanadGuid = source.SanadGuid;
				destination.SanadType = source.SanadType;
				destination.Modified = source.Modified;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}

		public Task<RasGiriBusiness> MapAsync(string contextGuid,RasGiri source,RasGiriBusiness destination = null,
			string tranName = "", CancellationToken token = default)
		{
			using JaegerMonitor monitor = new JaegerMonitor("MapAsync");
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				if (destination == null)
				{
					destination = new RasGiriBusiness(contextGuid);
				}
				// Set even when the caller passes in an existing destination.
				destination.ContextGuid = contextGuid;
				
				destination.BaseDateM = source.BaseDateM;
				destination.Guid = source.Guid;
				destination.Title = source.Title;
				destination.Description = source.Description;
				destination.DateM = source.DateM;
				destination.DayCount = source.DayCount;
				destination.RecordCount = source.RecordCount;
				destination.Sood_Mounthly = source.Sood_Mounthly;
				destination.Sood_Total = source.Sood_Total;
				destination.Total_Sum = source.Total_Sum;
				destination.Sood_Percent = source.Sood_Percent;
				destination.TafsilGuid = source.TafsilGuid;
				destination.SanadGuid = source.SanadGuid;
				destination.SanadType = source.SanadType;
				destination.Modified = source.Modified;
				
				// Marks the freshly loaded object as unchanged, so it does not count as edited
				// right after mapping.
				destination.ChangeStatus = EntityChangeSt.None;
			}
			catch(Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}

		public Task<List<RasGiri>> MapListAsync(string contextGuid,IEnumerable<RasGiriBusiness> source,List<RasGiri> destination = null,
			string tranName = "", CancellationToken token = default)
		{
			// Delegates to the list extension, which maps each item with this mapper; the token is
			// not forwarded.
			return source.MapListAsync(contextGuid, this as IItemAsyncMapper<RasGiriBusiness, RasGiri>,
				destination, tranName);
		}

		public Task<List<RasGiriBusiness>> MapListAsync(string contextGuid,IEnumerable<RasGiri> source,
			List<RasGiriBusiness> destination = null, string tranName = "", CancellationToken token = default)
		{
			return source.MapListAsync(contextGuid, this as IItemAsyncMapper<RasGiri, RasGiriBusiness>,
				destination, tranName);
		}
		#endregion
	}
}
