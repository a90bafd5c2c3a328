/*
 * Builds the cash-payment business object from its SQL Server entity for the enclosing master
 * repository. Most fields are copied directly, Description lands in RowDesc, and Price and Ordinal
 * go through setter methods keyed by EnSystem.AccountingNo4. A null source gives null, and errors
 * follow the shared rule: log and rethrow, with cancellation passed through.
 */
namespace JallaLio.Persistence.Repositories
{
	using System;
	using EntityCache.Business;
	using PacketParser.Entities;
	using PacketParser.Mapping;
	using System.Threading;
	using System.Threading.Tasks;
	using EntityCache.Core.Repository.Accounting.Details;
	using PersistenceMasterRepository = JallaLio.Persistence.SqlServers.PersistenceMasterRepository<EntityCache.Business.PardakhtNaghdBusiness, JallaLio.Entities.Details.PardakhtNaghd>;


	internal partial class PardakhtNaghdPersistenceRepository : PersistenceMasterRepository, IPardakhtNaghdRepository
	{
		/// <summary>
		/// Declares both mapping directions. The method here maps entity to business.
		/// </summary>
		private class mapper : IItemAsyncMapper<PardakhtNaghdBusiness, Entities.Details.PardakhtNaghd>
			, IItemAsyncMapper<Entities.Details.PardakhtNaghd, PardakhtNaghdBusiness>
		{
			public Task<PardakhtNaghdBusiness> MapAsync(string contextGuid, Entities.Details.PardakhtNaghd source
				, PardakhtNaghdBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				using (new JaegerMonitor(nameof(MapAsync)))
				{
					try
					{
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}
						// A supplied business object is updated in place. Otherwise a new one is
						// created for the given context.
						if (destination is null)
							destination = new PardakhtNaghdBusiness(contextGuid);

						// Overwritten even on a reused object, so the result always carries the
						// caller's context.
						destination.ContextGuid = contextGuid;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						// The property names differ here: the entity's Description is stored as
						// the row description.
						destination.RowDesc = source.Description;
						// Price and Ordinal are set through methods that take
						// EnSystem.AccountingNo4 and a default third argument, not through plain
						// assignment.
						destination.SetPrice(EnSystem.AccountingNo4, source.Price, default);
						destination.TafsilGuid = source.TafsilGuid;
						destination.MoeinGuid = source.MoeinGuid;
						destination.MasterGuid = source.MasterGuid;
						destination.SetOrdinal(EnSystem.AccountingNo4, source.Ordinal, default);
						destination.DateM = source.DateM;
						destination.DateUtc = source.DateUtc;
					}
					catch (OperationCanceledException)
					{
						throw;
					}
					catch (System.Exception ex)
					{
						if (ex.Message.Contains("Operation cancelled by user."))
							throw new OperationCanceledException();
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
					return Task.FromResult(destination);
				}
			}
		}
	}
}
