/*
 * Converts scale write-memory records between the stored entity and the business object, in both
 * directions. Each MapAsync copies the same listed properties one to one onto a destination the
 * caller passes in, or onto a new one, and returns a task that is already complete. A null source
 * gives null. Errors raised while copying are logged and rethrown, while cancellations pass
 * through without logging.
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
	internal class Scale_Message_WriteMemoryPersistenceRepository : PersistenceRepository<Scale_Message_WriteMemoryBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Message_WriteMemory>, IScale_Message_WriteMemoryRepository
	{
		/// <summary>
		/// One nested type implements both mapping directions, so a single instance can serve
		/// wherever either IItemAsyncMapper form is expected.
		/// </summary>
		private class mapper : PacketParser.Mapping.IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Message_WriteMemory, Scale_Message_WriteMemoryBusiness>, PacketParser.Mapping.IItemAsyncMapper<Scale_Message_WriteMemoryBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Message_WriteMemory>
		{
			/// <summary>
			/// Entity to business: no step here awaits anything, so the result is wrapped with
			/// Task.FromResult.
			/// </summary>
			public Task<Scale_Message_WriteMemoryBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Message_WriteMemory source, Scale_Message_WriteMemoryBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						// A null source yields null even when a destination was passed; that
						// object is left as it was and is not returned.
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination is null)
					{
						// Only a business object created here is built with contextGuid; a
						// supplied destination keeps the context it already had.
						destination = new Scale_Message_WriteMemoryBusiness(contextGuid);
					}
					// Guid is copied, so the result refers to the same record; destination
					// properties not listed below keep their earlier values.
					destination.Guid = source.Guid;
					destination.ScaleGuid = source.ScaleGuid;
					destination.Code = source.Code;
					destination.Barcode = source.Barcode;
					destination.Name = source.Name;
					destination.UnitPrice = source.UnitPrice;
					destination.DateM = source.DateM;
					destination.Expiredate = source.Expiredate;
					destination.ST = source.ST;
					destination.Vazni = source.Vazni;
					// Retry state is copied as stored: TryCount 2 and MaxTryCount 5 arrive as 2
					// and 5, and nothing here increments or compares them.
					destination.NextTry = source.NextTry;
					destination.TryCount = source.TryCount;
					destination.MaxTryCount = source.MaxTryCount;
					destination.Parametr1 = source.Parametr1;
					destination.Parametr2 = source.Parametr2;
					destination.Parametr3 = source.Parametr3;
					destination.Parametr4 = source.Parametr4;
					destination.MemoryNumber = source.MemoryNumber;
				}
				catch (OperationCanceledException)
				{
					// Cancellation is rethrown unchanged and is not logged.
					throw;
				}
				catch (Exception ex)
				{
					// Other exceptions whose message carries this text count as cancellation and
					// are replaced by a fresh OperationCanceledException, which skips the log
					// below.
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					// Every other failure is logged, then rethrown with its original stack trace.
					PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
					throw;
				}
				return Task.FromResult(destination);
			}

			public Task<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Message_WriteMemory> MapAsync(string contextGuid, Scale_Message_WriteMemoryBusiness source, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Message_WriteMemory destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						// Business to entity: the entity is created without contextGuid, which
						// matters only in the other direction.
						destination = new SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Message_WriteMemory();
					}
					destination.Guid = source.Guid;
					destination.ScaleGuid = source.ScaleGuid;
					destination.Code = source.Code;
					destination.Barcode = source.Barcode;
					destination.Name = source.Name;
					destination.UnitPrice = source.UnitPrice;
					destination.DateM = source.DateM;
					destination.Expiredate = source.Expiredate;
					destination.ST = source.ST;
					destination.Vazni = source.Vazni;
					destination.NextTry = source.NextTry;
					destination.TryCount = source.TryCount;
					destination.MaxTryCount = source.MaxTryCount;
					destination.Parametr1 = source.Parametr1;
					destination.Parametr2 = source.Parametr2;
					destination.Parametr3 = source.Parametr3;
					destination.Parametr4 = source.Parametr4;
					// This list matches the one above; a property added to only one of them would
					// be lost on a round trip.
					destination.MemoryNumber = source.MemoryNumber;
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
				return Task.FromResult(destination);
			}
		}
	}
}
