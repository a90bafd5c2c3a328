/*
 * Converts scale weight readings between the stored entity and the business object, in both
 * directions. Each MapAsync copies ScaleGuid, Date, the unit price, the weight and the total price
 * together with their text forms, and Guid, onto the given destination or a new one. It returns a
 * task that is already complete, and null in gives null out. Copy failures are logged and
 * rethrown, while cancellations pass through unlogged.
 */
using JallaLio.Persistence;
using EntityCache.Business.Scale;
using EntityCache.Core;
using EntityCache.Core.Repository.Scale;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Extentions.Exceptions;
using PacketParser.Extentions.Lists;
using PacketParser.RepositoryUtils;
using SharedAccEntityFramworkPersistence.Entities;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
	internal class Scale_ScaleWeightPersistenceRepository : PersistenceRepository<Scale_ScaleWeightBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ScaleWeight>, IScale_ScaleWeightRepository
	{
		private class mapper : PacketParser.Mapping.IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ScaleWeight, Scale_ScaleWeightBusiness>, PacketParser.Mapping.IItemAsyncMapper<Scale_ScaleWeightBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ScaleWeight>
		{
			public Task<Scale_ScaleWeightBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ScaleWeight source, Scale_ScaleWeightBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						destination = null;
						// A supplied destination is ignored and left untouched when the source is
						// null.
						return Task.FromResult(destination);
					}
					if (destination is null)
					{
						// Only a business object created here takes contextGuid.
						destination = new Scale_ScaleWeightBusiness(contextGuid);
					}
					destination.ScaleGuid = source.ScaleGuid;
					destination.Date = source.Date;
					destination.UnitPrice = source.UnitPrice;
					// Each number and its text form are separate fields copied independently;
					// nothing here formats one from the other, so a mismatch in the source is
					// carried over.
					destination.UnitPriceText = source.UnitPriceText;
					destination.Weight = source.Weight;
					destination.WeightText = source.WeightText;
					// Totalprice is copied rather than computed: UnitPrice 10 and Weight 2 do not
					// produce 20 here, and the source's stored value is kept.
					destination.Totalprice = source.Totalprice;
					destination.TotalPriceText = source.TotalPriceText;
					destination.Guid = source.Guid;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						// A cancellation recognised by its message is rethrown as
						// OperationCanceledException and is not logged.
						throw new OperationCanceledException();
					}
					PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
					throw;
				}
				return Task.FromResult(destination);
			}

			public Task<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ScaleWeight> MapAsync(string contextGuid, Scale_ScaleWeightBusiness source, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ScaleWeight destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source is null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination == null)
					{
						// The entity side is created without context.
						destination = new SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ScaleWeight();
					}
					destination.ScaleGuid = source.ScaleGuid;
					destination.Date = source.Date;
					destination.UnitPrice = source.UnitPrice;
					destination.UnitPriceText = source.UnitPriceText;
					destination.Weight = source.Weight;
					destination.WeightText = source.WeightText;
					destination.Totalprice = source.Totalprice;
					destination.TotalPriceText = source.TotalPriceText;
					destination.Guid = source.Guid;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
					// After logging, a bare throw rethrows the failure with its original stack
					// trace.
					throw;
				}
				// When a destination was passed, the same instance comes back, filled in place.
				return Task.FromResult(destination);
			}
		}
	}
}
