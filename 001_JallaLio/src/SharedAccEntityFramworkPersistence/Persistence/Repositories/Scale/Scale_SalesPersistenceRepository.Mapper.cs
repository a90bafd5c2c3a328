/*
 * Converts scale sales records between the stored entity and the business object, in both
 * directions. Each MapAsync copies the sale's totals, scale, accounting and customer fields plus
 * Guid one to one onto a caller-supplied destination or a new one, and returns a task that is
 * already complete. A null source gives null. Errors raised while copying are logged and rethrown.
 * Cancellations, including exceptions whose message matches the cancellation text, come out as
 * OperationCanceledException without logging.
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
	internal class Scale_SalesPersistenceRepository : PersistenceRepository<Scale_SalesBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Sales>, IScale_SalesRepository
	{
		/// <summary>
		/// Both directions live in one nested type, so a single instance maps either way.
		/// </summary>
		private class mapper : PacketParser.Mapping.IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Sales, Scale_SalesBusiness>, PacketParser.Mapping.IItemAsyncMapper<Scale_SalesBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Sales>
		{
			public Task<Scale_SalesBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Sales source, Scale_SalesBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						// A null source returns null and leaves any supplied destination as it
						// was.
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination is null)
					{
						// A business object created here gets contextGuid; one supplied by the
						// caller keeps its existing context.
						destination = new Scale_SalesBusiness(contextGuid);
					}
					destination.TotalBarcode = source.TotalBarcode;
					destination.MemoryGuid = source.MemoryGuid;
					destination.DateM = source.DateM;
					destination.DateSH = source.DateSH;
					destination.ReadDateM = source.ReadDateM;
					destination.MyProperty = source.MyProperty;
					destination.ReadDateSH = source.ReadDateSH;
					destination.PortIP = source.PortIP;
					// Totals are copied as stored, not recomputed: Count 3, Sum 100, Discount 10,
					// Tax 9 and TotalSum 99 arrive as exactly those numbers, whether or not they
					// agree with each other.
					destination.Count = source.Count;
					destination.Sum = source.Sum;
					destination.Tax = source.Tax;
					destination.Discount = source.Discount;
					destination.TotalSum = source.TotalSum;
					destination.ScaleNumber = source.ScaleNumber;
					destination.ScaleGuid = source.ScaleGuid;
					destination.FactorNumber = source.FactorNumber;
					destination.ClerkNumber = source.ClerkNumber;
					destination.ScaleName = source.ScaleName;
					// The Accounting totals are fields separate from Sum, Tax, Discount and
					// TotalSum, and each is copied on its own; neither set is derived from the
					// other here.
					destination.AccountingSum = source.AccountingSum;
					destination.AccountingDiscount = source.AccountingDiscount;
					destination.AccountingTax = source.AccountingTax;
					destination.AccountingTotalSum = source.AccountingTotalSum;
					destination.AccountingRegisterGuid = source.AccountingRegisterGuid;
					destination.AccountingRegisterTime = source.AccountingRegisterTime;
					destination.CustomerFullName = source.CustomerFullName;
					destination.AccountingFactorNumber = source.AccountingFactorNumber;
					destination.AccountingRegisterStatus = source.AccountingRegisterStatus;
					// Every assignment reads only the source, so the order of these lines does not
					// change the result.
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
						// A wrapped cancellation is recognised by its message text and replaced
						// with a fresh OperationCanceledException, which bypasses logging.
						throw new OperationCanceledException();
					}
					// All other failures go to WebErrorLog and are then rethrown with their
					// original stack trace.
					PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
					throw;
				}
				return Task.FromResult(destination);
			}

			public Task<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Sales> MapAsync(string contextGuid, Scale_SalesBusiness source, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Sales destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						// Entities are created with no context; contextGuid is not used in this
						// direction.
						destination = new SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Sales();
					}
					// This field list mirrors the opposite direction; a property added to only one
					// list would be lost on a round trip.
					destination.TotalBarcode = source.TotalBarcode;
					destination.MemoryGuid = source.MemoryGuid;
					destination.DateM = source.DateM;
					destination.DateSH = source.DateSH;
					destination.ReadDateM = source.ReadDateM;
					destination.MyProperty = source.MyProperty;
					destination.ReadDateSH = source.ReadDateSH;
					destination.PortIP = source.PortIP;
					destination.Count = source.Count;
					destination.Sum = source.Sum;
					destination.Tax = source.Tax;
					destination.Discount = source.Discount;
					destination.TotalSum = source.TotalSum;
					destination.ScaleNumber = source.ScaleNumber;
					destination.ScaleGuid = source.ScaleGuid;
					destination.FactorNumber = source.FactorNumber;
					destination.ClerkNumber = source.ClerkNumber;
					destination.ScaleName = source.ScaleName;
					destination.AccountingSum = source.AccountingSum;
					destination.AccountingDiscount = source.AccountingDiscount;
					destination.AccountingTax = source.AccountingTax;
					destination.AccountingTotalSum = source.AccountingTotalSum;
					destination.AccountingRegisterGuid = source.AccountingRegisterGuid;
					destination.AccountingRegisterTime = source.AccountingRegisterTime;
					destination.CustomerFullName = source.CustomerFullName;
					destination.AccountingFactorNumber = source.AccountingFactorNumber;
					destination.AccountingRegisterStatus = source.AccountingRegisterStatus;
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
				// When a destination was passed, that same instance is returned, filled in place.
				return Task.FromResult(destination);
			}
		}
	}
}
