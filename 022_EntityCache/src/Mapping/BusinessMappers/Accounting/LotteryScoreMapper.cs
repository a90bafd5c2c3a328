/*
 * Copies lottery score records between LotteryScoreBusiness and the web WebLotteryScore entity in
 * three directions: business to web, business to business, and web to business. Each single-item
 * MapAsync fills the destination the caller passes in, or creates one, then copies the same ten
 * data fields. It returns an already completed task because nothing in it awaits. The list
 * overloads hand the whole sequence and this mapper to MapperUtilities.MapListAsync. The shared
 * Instance lets callers use the mapper without building one.
 */
using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
	/// <summary>
	/// One class implements the mapping interface once per direction, so a single object serves
	/// every lottery score conversion. It declares no instance fields, so the shared instance
	/// carries no state between calls.
	/// </summary>
	public class LotteryScoreMapper : IItemAsyncMapper<LotteryScoreBusiness, PacketParser.Entities.WebLotteryScore>, IItemAsyncMapper<LotteryScoreBusiness, LotteryScoreBusiness>, IItemAsyncMapper<PacketParser.Entities.WebLotteryScore, LotteryScoreBusiness>
	{
		/// <summary>
		/// Business to web. A null source gives a completed task holding null, and the passed
		/// destination is not touched. Otherwise the given web entity is overwritten in place, or a
		/// new one is created. No context value is written to the web side.
		/// </summary>
		public Task<PacketParser.Entities.WebLotteryScore> MapAsync(string contextGuid, LotteryScoreBusiness source, PacketParser.Entities.WebLotteryScore destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// Reusing a caller's destination means every one of the ten copied fields is
				// replaced, while any other property on that object keeps its old value.
				if (destination == null)
				{
					destination = new PacketParser.Entities.WebLotteryScore();
				}
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.OrderGuid = source.OrderGuid;
				destination.DateM = source.DateM;
				destination.TafsilGuid = source.TafsilGuid;
				destination.CashierGuid = source.CashierGuid;
				destination.Score = source.Score;
				destination.Description = source.Description;
				destination.Status = source.Status;
				destination.ExpirationDate = source.ExpirationDate;
				return Task.FromResult(destination);
			}
			catch (Exception ex)
			{
				// Logs the exception with an empty message and rethrows it with `throw;`, which
				// keeps the original stack trace. This method is not async, so the exception
				// reaches the caller at the call itself rather than through the returned task.
				Serilog.Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Business to business copy. A new destination is built with contextGuid, and ContextGuid
		/// is also assigned afterwards, so a reused destination is re-bound too. Example: source
		/// from context A with contextGuid B gives a result reporting B, not A.
		/// </summary>
		public Task<LotteryScoreBusiness> MapAsync(string contextGuid, LotteryScoreBusiness source, LotteryScoreBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null)
				{
					destination = new LotteryScoreBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.OrderGuid = source.OrderGuid;
				destination.DateM = source.DateM;
				destination.TafsilGuid = source.TafsilGuid;
				destination.CashierGuid = source.CashierGuid;
				destination.Score = source.Score;
				destination.Description = source.Description;
				destination.Status = source.Status;
				destination.ExpirationDate = source.ExpirationDate;
				return Task.FromResult(destination);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Web to business: the same ten fields as above, with the result bound to contextGuid in
		/// the same way whether it is new or reused.
		/// </summary>
		public Task<LotteryScoreBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebLotteryScore source, LotteryScoreBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null)
				{
					destination = new LotteryScoreBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.OrderGuid = source.OrderGuid;
				destination.DateM = source.DateM;
				destination.TafsilGuid = source.TafsilGuid;
				destination.CashierGuid = source.CashierGuid;
				destination.Score = source.Score;
				destination.Description = source.Description;
				destination.Status = source.Status;
				destination.ExpirationDate = source.ExpirationDate;
				return Task.FromResult(destination);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// The setter is private, so only this class could replace the shared mapper.
		/// </summary>
		public static LotteryScoreMapper Instance { get; private set; } = new LotteryScoreMapper();

		/// <summary>
		/// The three list overloads differ only in element types. Each forwards the sequence,
		/// destination list, context and transaction name to MapperUtilities along with the fixed
		/// value 20.
		/// </summary>
		public Task<List<PacketParser.Entities.WebLotteryScore>> MapListAsync(string contextGuid, IEnumerable<LotteryScoreBusiness> source, List<PacketParser.Entities.WebLotteryScore> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<LotteryScoreBusiness>> MapListAsync(string contextGuid, IEnumerable<LotteryScoreBusiness> source, List<LotteryScoreBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<LotteryScoreBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebLotteryScore> source, List<LotteryScoreBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
