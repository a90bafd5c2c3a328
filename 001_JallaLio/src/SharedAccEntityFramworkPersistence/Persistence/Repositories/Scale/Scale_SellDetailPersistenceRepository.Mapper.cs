/*
 * Converts scale sale-detail rows between the stored entity and the business object, in both
 * directions. Each MapAsync copies the row's scale, factor, memory, quantity, price, date, reserve
 * and address fields plus Guid one to one onto a caller-supplied destination or a new one. It
 * returns a task that is already complete, and a null source gives null. Errors raised while
 * copying are logged and rethrown. Cancellations, including exceptions whose message matches the
 * cancellation text, are rethrown as OperationCanceledException without logging.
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
	internal class Scale_SellDetailPersistenceRepository : PersistenceRepository<Scale_SellDetailBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_SellDetail>, IScale_SellDetailRepository
	{
		/// <summary>
		/// One nested type carries both directions, so one instance maps reads and writes.
		/// </summary>
		private class mapper : PacketParser.Mapping.IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_SellDetail, Scale_SellDetailBusiness>, PacketParser.Mapping.IItemAsyncMapper<Scale_SellDetailBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_SellDetail>
		{
			public Task<Scale_SellDetailBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_SellDetail source, Scale_SellDetailBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						// A null source returns null without touching a supplied destination.
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination is null)
					{
						// A business object created here is bound to contextGuid; a supplied one
						// keeps its own context.
						destination = new Scale_SellDetailBusiness(contextGuid);
					}
					destination.PortNumber = source.PortNumber;
					destination.ScaleGuid = source.ScaleGuid;
					destination.FactorNumber = source.FactorNumber;
					destination.MemoryNumber = source.MemoryNumber;
					// Quantity 2 and UnitPrice 50 do not yield RowSum 100 here; RowSum is copied
					// as stored, whatever it holds.
					destination.Quantity = source.Quantity;
					destination.UnitPrice = source.UnitPrice;
					destination.Type_Weight = source.Type_Weight;
					destination.DateM = source.DateM;
					destination.DateSH_H = source.DateSH_H;
					destination.DateUpdate = source.DateUpdate;
					destination.ComputerName = source.ComputerName;
					destination.IsRead = source.IsRead;
					destination.Ghorfe = source.Ghorfe;
					destination.RowSum = source.RowSum;
					// The RInt, RText and RDbl pairs are copied field by field, with no conversion
					// between them.
					destination.RInt1 = source.RInt1;
					destination.RInt2 = source.RInt2;
					destination.RText1 = source.RText1;
					destination.RText2 = source.RText2;
					destination.RDbl1 = source.RDbl1;
					destination.RDbl2 = source.RDbl2;
					destination.IP = source.IP;
					// SC_Guid and ScaleGuid are distinct fields, and each goes only to its
					// namesake.
					destination.SC_Guid = source.SC_Guid;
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
						// A wrapped cancellation is turned into a fresh OperationCanceledException
						// and skips the log.
						throw new OperationCanceledException();
					}
					// Other failures are logged and then rethrown with their stack trace intact.
					PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
					throw;
				}
				return Task.FromResult(destination);
			}

			public Task<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_SellDetail> MapAsync(string contextGuid, Scale_SellDetailBusiness source, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_SellDetail destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						// Entities are created without contextGuid, which only the business
						// direction uses.
						destination = new SharedAccEntityFramworkPersistence.Entities.Scale.Scale_SellDetail();
					}
					// This list must stay matched to the one above, or a field would survive only
					// one direction of a round trip.
					destination.PortNumber = source.PortNumber;
					destination.ScaleGuid = source.ScaleGuid;
					destination.FactorNumber = source.FactorNumber;
					destination.MemoryNumber = source.MemoryNumber;
					destination.Quantity = source.Quantity;
					destination.UnitPrice = source.UnitPrice;
					destination.Type_Weight = source.Type_Weight;
					destination.DateM = source.DateM;
					destination.DateSH_H = source.DateSH_H;
					destination.DateUpdate = source.DateUpdate;
					destination.ComputerName = source.ComputerName;
					destination.IsRead = source.IsRead;
					destination.Ghorfe = source.Ghorfe;
					destination.RowSum = source.RowSum;
					destination.RInt1 = source.RInt1;
					destination.RInt2 = source.RInt2;
					destination.RText1 = source.RText1;
					destination.RText2 = source.RText2;
					destination.RDbl1 = source.RDbl1;
					destination.RDbl2 = source.RDbl2;
					destination.IP = source.IP;
					destination.SC_Guid = source.SC_Guid;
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
					throw;
				}
				// When a destination was passed, the same instance comes back, updated in place.
				return Task.FromResult(destination);
			}
		}
	}
}
