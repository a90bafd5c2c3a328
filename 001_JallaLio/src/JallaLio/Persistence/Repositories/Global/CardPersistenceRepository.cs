/*
 * Saves and loads card records through an Entity Framework context, converting them to and from
 * their business form and keeping each card's target relations and detail rows aligned. SaveAsync
 * maps the business item to a Card row and upserts it. It then marks stored target relations for
 * removal when their target is no longer listed, and hands the detail list to the nested relation
 * repository. GetAsync and GetAllAsync load rows, map them back, and let that same relation
 * repository fill each result's details. Contexts come from the holder by transaction name, and
 * the reads dispose the context only when no name is given.
 */
using JallaLio.Entities.Global;
using JallaLio.Model;
using JallaLio.Persistence.Repositories;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Global;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Global
{
	internal class CardPersistenceRepository : PersistenceRepository<CardBusiness, Card>, IRepository<CardBusiness>, ICardRepository
	{
		/// <summary>
		/// Built on the same ContextHolder passed to this constructor, so detail saves and loads
		/// ask the same holder for their context under the caller's transaction name.
		/// </summary>
		private CardTargetRelationPersistenceRepository _detRepo;

		/// <summary>
		/// One mapper instance serves both directions. Dispose sets it to null, so mapping calls
		/// are only valid before disposal.
		/// </summary>
		private mapper Mapper { get; set; } = new();

		public override IItemAsyncMapper<Card, CardBusiness> MapFromDatabase => Mapper;

		public override IItemAsyncMapper<CardBusiness, Card> MapToDatabase => Mapper;

		/// <summary>
		/// Both flags report that Card rows carry Status and Modified, which the mapper copies in
		/// each direction.
		/// </summary>
		public override bool HasStatus => true;

		public override bool HasModified => true;

		public bool IsDisposed { get; private set; }

		public CardPersistenceRepository(ContextHolder db) : base(db)
		{
			_detRepo = new CardTargetRelationPersistenceRepository(db);
		}

		public override void Dispose()
		{
			try
			{
				// Repeated Dispose calls do nothing. The flag is set before base disposal, so a
				// throw from the base still leaves the instance marked disposed.
				if (IsDisposed)
				{
					return;
				}
				IsDisposed = true;
				Mapper = null;
				base.Dispose();
			}
			catch (Exception e)
			{
				// Errors during disposal are logged and swallowed, not rethrown.
				WebErrorLog.Instance.StartLog(e);
			}
		}

		public override async Task<ReturnedSaveFuncInfo> SaveAsync(CardBusiness item, CancellationToken token = default(CancellationToken), string tranName = "")
		{
			using (JaegerMonitor monitor = new JaegerMonitor("SaveAsync"))
			{
				ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
				try
				{
					// This method does not dispose the context it obtains, whatever tranName is.
					BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
					Global_ModelContext dbcontext = (Global_ModelContext)context;
					// The mapped Card is upserted keyed on item.Guid, and the outcome is merged
					// into res. An error there returns before relations or details are touched.
					res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(await Mapper.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false), item.Guid).ConfigureAwait(false));
					if (res.HasError)
					{
						return res;
					}
					// The query stays deferred. It runs when Any is called, and again when the
					// narrowed query is evaluated.
					IQueryable<CardTargetRelation> cardTarGets = dbcontext.CardTargetRelation.Where((q) => q.CardGuid == item.Guid);
					if (cardTarGets != null && cardTarGets.Any())
					{
						IQueryable<CardTargetRelation> toRemove = null;
						if (item.TargetGuidList != null && item.TargetGuidList.Any())
						{
							// Example: stored targets A, B and C with TargetGuidList {A, C} leave
							// only B to remove. A null or empty list removes all three.
							toRemove = cardTarGets.Where((q) => !item.TargetGuidList.Contains(q.TargetGuid));
						}
						else
						{
							toRemove = cardTarGets;
						}
						if (toRemove != null && toRemove.Any())
						{
							dbcontext.CardTargetRelation.RemoveRange(toRemove);
						}
					}
					// Details are saved only when the list has entries. An empty or null list
					// leaves stored details untouched by this method.
					if (!res.HasError && item.DetailList != null && item.DetailList.Any())
					{
						res.AddReturnedValue(await _detRepo.SaveRangeAsync(item.DetailList?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
					}
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception e)
				{
					WebErrorLog.Instance.StartLog(e);
					res.AddReturnedValue(e);
					// The error is recorded in res, but the rethrow means callers receive the
					// exception instead of res.
					throw;
				}
				return res;
			}
		}

		public override async Task<CardBusiness> GetAsync(Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
		{
			BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
			Global_ModelContext dbcontext = (Global_ModelContext)context;
			try
			{
				// Looks the card up by key. When it is missing, null is returned and the finally
				// block still runs.
				Card item = await dbcontext.Card.FindAsync(guid).ConfigureAwait(false);
				if (item == null)
				{
					return null;
				}
				CardBusiness res = await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
				// Fills the mapped card's details in place, under the same transaction name.
				await _detRepo.GetAllAsync(res, token, tranName).ConfigureAwait(false);
				return res;
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception e)
			{
				// Two connection or cancel message texts are turned into
				// OperationCanceledException without logging. Every other error is logged and
				// rethrown.
				if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
				{
					throw new OperationCanceledException();
				}
				WebErrorLog.Instance.StartLog(e);
				throw;
			}
			finally
			{
				// A context tied to a named transaction is left open for its owner. Otherwise it
				// is disposed here, after the result has been built.
				if (string.IsNullOrEmpty(tranName))
				{
					await dbcontext.DisposeAsync("GetAsync").ConfigureAwait(false);
				}
			}
		}

		public override async Task<IEnumerable<CardBusiness>> GetAllAsync(bool? status = null, CancellationToken token = default(CancellationToken), string tranName = "")
		{
			BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
			Global_ModelContext dbcontext = (Global_ModelContext)context;
			try
			{
				List<Card> items = await dbcontext.Card.ToListAsync(token).ConfigureAwait(false);
				// An empty table yields null rather than an empty sequence, so callers must check
				// for null.
				if (items == null || !items.Any())
				{
					return null;
				}
				List<CardBusiness> mappedList = await MapFromDatabase.MapListAsync(ContextGuid, items, null, tranName, token).ConfigureAwait(false);
				foreach (CardBusiness item in mappedList)
				{
					// Details are loaded one card at a time, each call awaited before the next
					// starts.
					await _detRepo.GetAllAsync(item, token, tranName).ConfigureAwait(false);
				}
				return mappedList;
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception e)
			{
				if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
				{
					throw new OperationCanceledException();
				}
				WebErrorLog.Instance.StartLog(e);
				throw;
			}
			finally
			{
				if (string.IsNullOrEmpty(tranName))
				{
					await dbcontext.DisposeAsync("GetAllAsync").ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Converts in both directions between Card rows and CardBusiness objects. The four text
		/// attributes are stored as JSON strings in the row.
		/// </summary>
		private class mapper : IItemAsyncMapper<CardBusiness, Card>, IItemAsyncMapper<Card, CardBusiness>
		{
			public async Task<Card> MapAsync(string contextGuid, CardBusiness source, Card destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						// A null source maps to null even when a destination was supplied; the
						// passed destination is discarded.
						destination = null;
						return destination;
					}
					if (destination == null)
					{
						destination = new Card();
					}
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Status = source.Status;
					// Each CardAttribute is serialized to a string column, and the reverse map
					// parses it back with FromJson.
					destination.TextString1 = PacketParser.Json.ToStringJson(source.Text1);
					destination.TextString2 = PacketParser.Json.ToStringJson(source.Text2);
					destination.TextString3 = PacketParser.Json.ToStringJson(source.Text3);
					destination.TextString4 = PacketParser.Json.ToStringJson(source.Text4);
					destination.Theme = source.Theme;
					destination.ToolTipMessage = source.ToolTipMessage;
					// The image is the only awaited step, which is why this direction is truly
					// async.
					destination.Image = await source.GetImageAsync();
					destination.BackColor = source.BackColor;
					destination.Type = source.Type;
					return destination;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception e)
				{
					if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
					{
						throw new OperationCanceledException();
					}
					WebErrorLog.Instance.StartLog(e);
					throw;
				}
			}

			/// <summary>
			/// Does all its work synchronously and wraps the result in Task.FromResult.
			/// </summary>
			public Task<CardBusiness> MapAsync(string contextGuid, Card source, CardBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						// A new business object is created with the caller's contextGuid; a
						// supplied destination keeps its own.
						destination = new CardBusiness(contextGuid);
					}
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Status = source.Status;
					destination.Text1 = PacketParser.Json.FromJson<CardAttribute>(source.TextString1);
					destination.Text2 = PacketParser.Json.FromJson<CardAttribute>(source.TextString2);
					destination.Text3 = PacketParser.Json.FromJson<CardAttribute>(source.TextString3);
					destination.Text4 = PacketParser.Json.FromJson<CardAttribute>(source.TextString4);
					destination.Theme = source.Theme;
					destination.ToolTipMessage = source.ToolTipMessage;
					destination.Image = source.Image;
					destination.BackColor = source.BackColor;
					destination.Type = source.Type;
					return Task.FromResult(destination);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception e)
				{
					// Same cancellation translation as in the repository methods, so read failures
					// surface the same way whichever layer raises them.
					if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
					{
						throw new OperationCanceledException();
					}
					WebErrorLog.Instance.StartLog(e);
					throw;
				}
			}

			public Task<List<Card>> MapListAsync(string contextGuid, IEnumerable<CardBusiness> source, List<Card> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				// Passes this instance cast to the matching interface, so the shared extension
				// calls the MapAsync overload for this direction.
				return source.MapListAsync(contextGuid, (IItemAsyncMapper<CardBusiness, Card>)this, destination, tranName, 20);
			}

			public Task<List<CardBusiness>> MapListAsync(string contextGuid, IEnumerable<Card> source, List<CardBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				// The reverse list mapping works the same way, resolving to the row-to-business
				// overload.
				return source.MapListAsync(contextGuid, (IItemAsyncMapper<Card, CardBusiness>)this, destination, tranName, 20);
			}
		}
	}
}
