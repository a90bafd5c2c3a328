/*
 * Reads customer card records through an Entity Framework Core context and turns them into
 * business objects or flat models. Each query method gets a context for the transaction name. When
 * that name is null or empty, the method owns the context and disposes it in its finally block,
 * after the awaited mapping or projection has finished. Conversion in both directions goes through
 * the single nested mapper instance. Cancellation is rethrown as is. Exceptions whose message
 * contains either of the two known connection texts become OperationCanceledException, and any
 * other exception is logged and rethrown.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business.Customers;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Text = PacketParser.Text;

namespace JallaLio.Persistence.Repositories
{
	internal class CusCardPersistanceRepository : PersistenceRepository<EntityCache.Business.Customers.CusCardBusiness, Entities.CusCard>, ICusCardRepository
	{
		/// <summary>
		/// Both mapping directions return the same mapper object, because it implements both
		/// interfaces. After Dispose sets Mapper to null, both properties return null.
		/// </summary>
		public override IItemAsyncMapper<Entities.CusCard, EntityCache.Business.Customers.CusCardBusiness> MapFromDatabase => Mapper;
		public override IItemAsyncMapper<EntityCache.Business.Customers.CusCardBusiness, Entities.CusCard> MapToDatabase => Mapper;
		/// <summary>
		/// Reported as true; the mapper copies Status and Modified in both directions.
		/// </summary>
		public override bool HasStatus => true;
		public override bool HasModified => true;
		public bool IsDisposed { get; private set; }

		private mapper Mapper { get; set; } = new mapper();

		public CusCardPersistanceRepository(ContextHolder db) : base(db)
		{

		}

		/// <summary>
		/// Filters by customer guid, and by status only when one is given. A null status returns
		/// the customer's cards in every status.
		/// </summary>
		public async Task<IEnumerable<CusCardBusiness>> GetAllByCusGuidAsync(Guid custGuid, bool? status, CancellationToken token, string tranName)
		{
			Model.Acc_ModelContext _dbContext = null;
			using (var j = new JaegerMonitor())
			{
				try
				{

					// With a non-empty tranName the context belongs to that transaction and is
					// left open in finally; otherwise this method disposes it.
					_dbContext = (Model.Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

					var queryable = _dbContext.CustomerCard?.Where(x => x.CusGuid == custGuid);

					if (status.HasValue)
						queryable = queryable?.Where(q => (q.Status == status));

					// The unmaterialized query is passed to the mapper, so it is enumerated while
					// the context is still open; the await finishes before finally disposes it.
					return await MapFromDatabase.MapListAsync(ContextGuid, queryable, null, tranName, token).ConfigureAwait(false);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// These two messages come from a closed or cancelled connection, so they are
					// reported to the caller as cancellation rather than logged.
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();
					else
						WebErrorLog.Instance.StartLog(ex);

					throw;
				}
				finally
				{
					if (string.IsNullOrEmpty(tranName) && _dbContext != null)
						await _dbContext.DisposeAsync().ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Each non-empty word of the search text adds its own filter, so a card matches only if
		/// every word appears in its Description or CardName. For example, "gold visa" gives two
		/// chained Where calls, and a card named "Gold" with the description "visa card" passes
		/// both. A null search adds no text filter.
		/// </summary>
		public async Task<IEnumerable<CusCardBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
		{
			Acc_ModelContext _dbContext = null;
			using (var j = new JaegerMonitor())
			{
				try
				{
					_dbContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

					var words = search?.FixString()?.SplitString();

					// The token is checked before the query is built and again before it runs,
					// because ToList below does not take it.
					token.ThrowIfCancellationRequested();

					var queryable = _dbContext.CustomerCard.AsQueryable();

					foreach (var word in words ?? Enumerable.Empty<string>())
					{
						if (!string.IsNullOrEmpty(word))
							queryable = queryable.Where(p => EF.Functions.Like(p.Description, $"%{word}%") || EF.Functions.Like(p.CardName, $"%{word}%"));
					}

					if (status.HasValue)
						queryable = queryable.Where(p => p.Status == status.Value);

					token.ThrowIfCancellationRequested();

					// ToList runs the query synchronously, so the mapper gets rows that are
					// already loaded.
					return await MapFromDatabase.MapListAsync(ContextGuid, queryable.ToList(), null, tranName, token).ConfigureAwait(false);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();
					else
						WebErrorLog.Instance.StartLog(ex);

					throw;
				}
				finally
				{
					if (string.IsNullOrEmpty(tranName) && _dbContext != null)
						await _dbContext.DisposeAsync().ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Returns the first card whose CardNo equals cardNumber, or null when none exists.
		/// </summary>
		public async Task<CusCardBusiness> GetAsync(string cardNumber, CancellationToken token, string tranName)
		{
			// The context is fetched before the try block, so a failure here is neither logged nor
			// translated. The finally block does not check _dbContext for null.
			var _dbContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

			using (var j = new JaegerMonitor())
			{
				try
				{
					var res = await _dbContext.CustomerCard.FirstOrDefaultAsync(p => p.CardNo == cardNumber, token).ConfigureAwait(false);

					if (res == null)
						return null;

					return await MapFromDatabase.MapAsync(ContextGuid, res, null, tranName, token).ConfigureAwait(false);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();
					else
						WebErrorLog.Instance.StartLog(ex);

					throw;
				}
				finally
				{
					if (string.IsNullOrEmpty(tranName))
						await _dbContext.DisposeAsync().ConfigureAwait(false);
				}
			}
		}

		#region overrides;

		/// <summary>
		/// Calling Dispose again returns at once. The flag is set before base.Dispose, so a second
		/// call still returns early even if the base throws. Exceptions here are logged and never
		/// rethrown.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (IsDisposed)
					return;

				IsDisposed = true;

				Mapper = null;

				base.Dispose();
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}

		#endregion

		/// <summary>
		/// Projects straight to CustomerCardModel in the query and bypasses the mapper. The
		/// customer's FullName and the code from its Tafsil come from navigation properties, so
		/// they are resolved in the same database query.
		/// </summary>
		public async Task<IEnumerable<CustomerCardModel>> GetAllModelAsync(CancellationToken token, string tranName)
		{
			Acc_ModelContext _dbContext = null;
			using (var j = new JaegerMonitor())
			{
				try
				{
					_dbContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

					return await _dbContext.CustomerCard.Select(q => new CustomerCardModel
					{
						CardName = q.CardName,
						CardNo = q.CardNo,
						CustomerCode = q.Customers.Tafsil.Code,
						CustomerGuid = q.CusGuid,
						CustomerName = q.Customers.FullName,
						Description = q.Description,
						Guid = q.Guid,
						Pass = q.Pass,
						Status = q.Status,
					}).ToListAsync(token).ConfigureAwait(false);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
						throw new OperationCanceledException();
					else
						WebErrorLog.Instance.StartLog(ex);

					throw;
				}
				finally
				{
					if (string.IsNullOrEmpty(tranName) && _dbContext != null)
						await _dbContext.DisposeAsync().ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Copies the same card fields both ways. A null source gives a null result, and a missing
		/// destination is created before the copy.
		/// </summary>
		private class mapper : IItemAsyncMapper<CusCardBusiness, Entities.CusCard>, IItemAsyncMapper<Entities.CusCard, EntityCache.Business.Customers.CusCardBusiness>
		{
			public Task<Entities.CusCard> MapAsync(string contextGuid, EntityCache.Business.Customers.CusCardBusiness source, Entities.CusCard destination = null, string tranName = "", CancellationToken token = default)
			{
				using (var j = new JaegerMonitor())
				{
					try
					{
						// A null source yields a completed task holding null, not an exception.
						if (source == null)
						{
							destination = null;
							return Task.FromResult(destination);
						}

						if (destination == null)
							destination = new Entities.CusCard();

						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.CusGuid = source.CusGuid;
						// Null strings become empty strings on the way to the database; the
						// reverse direction copies them unchanged.
						destination.CardName = source.CardName ?? "";
						destination.CardNo = source.CardNo ?? "";
						destination.Status = source.Status;
						destination.Pass = source.Pass ?? "";
						destination.DateStart = source.DateStart;
						destination.DateExpire = source.DateExpire;
						destination.Description = source.Description ?? "";
					}
					catch (OperationCanceledException)
					{
						throw;
					}
					catch (Exception ex)
					{
						if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
							throw new OperationCanceledException();
						else
							WebErrorLog.Instance.StartLog(ex);

						throw;
					}

					return Task.FromResult(destination);
				}
			}

			public Task<EntityCache.Business.Customers.CusCardBusiness> MapAsync(string contextGuid, Entities.CusCard source, EntityCache.Business.Customers.CusCardBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				using (var j = new JaegerMonitor())
				{
					try
					{
						if (source == null)
						{
							destination = null;
							return Task.FromResult(destination);
						}

						if (destination == null)
							destination = new EntityCache.Business.Customers.CusCardBusiness(contextGuid);

						destination.ContextGuid = contextGuid;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.CusGuid = source.CusGuid;
						destination.CardName = source.CardName;
						destination.CardNo = source.CardNo;
						destination.Status = source.Status;
						destination.Pass = source.Pass;
						destination.DateStart = source.DateStart;
						destination.DateExpire = source.DateExpire;
						destination.Description = source.Description;
					}
					catch (OperationCanceledException)
					{
						throw;
					}
					catch (Exception ex)
					{
						if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
							throw new OperationCanceledException();
						else
							WebErrorLog.Instance.StartLog(ex);

						throw;
					}

					return Task.FromResult(destination);
				}
			}

			public Task<List<Entities.CusCard>> MapListAsync(string contextGuid, IEnumerable<CusCardBusiness> source, List<Entities.CusCard> destination = null, string tranName = "", CancellationToken token = default)
			{
				// List mapping is delegated to MapperUtilities with this mapper, which is given
				// the source, destination, context guid and transaction name; the token is not
				// among the arguments.
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
			}

			public Task<List<CusCardBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.CusCard> source, List<CusCardBusiness> destination = null, string tranName = "", CancellationToken token = default)
			{
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
			}
		}
	}
}
