/*
 * Abstract base repository for detail-cover rows of accounting documents. It maps those rows
 * between business and entity forms, removes every row belonging to one document, and adds or
 * updates a batch of rows. Both write methods need a non-empty transaction name and get that
 * transaction's context from GetContextAsync, cast to Acc_ModelContext. They record errors in a
 * ReturnedSaveFuncInfo instead of throwing. RemoveRange only marks rows in the context and no save
 * call is made here, so the removal takes effect when that context is saved. Dispose is one-shot,
 * like its sibling repositories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using Serilog;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad
{
	internal abstract class ViewSanadDetailCoverBasePersistenceRepository : PersistenceRepository<ViewSanadDetailCoverBusiness, ViewSanadDetailCover>, IViewSanadDetailCoverRepository
	{
		/// <summary>
		/// Guards Dispose so its cleanup runs only once.
		/// </summary>
		private bool IsDisposed;
		public override IItemMapper<ViewSanadDetailCover, ViewSanadDetailCoverBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
		public override IItemAsyncMapper<ViewSanadDetailCover, ViewSanadDetailCoverBusiness> MapFromDatabase => Mapper;
		public override IItemAsyncMapper<ViewSanadDetailCoverBusiness, ViewSanadDetailCover> MapToDatabase => Mapper;
		public override bool HasStatus => true;
		public override bool HasModified => true;

		private mapper Mapper { get; set; } = new mapper();

		public ViewSanadDetailCoverBasePersistenceRepository(JallaLio.ContextHolder db) : base(db)
		{ }

		public override void Dispose()
		{
			try
			{
				// The flag is set before cleanup, so a repeated call returns at once even after a
				// failed base.Dispose.
				if (IsDisposed) return;
				IsDisposed = true;

				Mapper = null;
				base.Dispose();
			}
			catch (Exception ex)
			{
				// Logged and swallowed, so Dispose never throws.
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Matches rows on both AsGuid and AsTypeDocument. For example, two rows with asGuid G and
		/// type T are removed, while a row with guid G and a different type is kept. A null or
		/// empty tranName throws before any work, and that error is not captured in the returned
		/// result.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> RemoveArticlesAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
		{
			if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("TranName");
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			using var monitor = new JaegerMonitor();
			try
			{
				var ctx = await dbContext.GetContextAsync(tranName, 60000);
				// If the context is not an Acc_ModelContext, the as cast yields null and the query
				// below throws. The catch block then records that error in ret.
				var db = ctx as Acc_ModelContext;

				var NeedSeveItems =
						from articles in db.ViewSanadDetailCover
						where articles.AsGuid == asGuid && articles.AsTypeDocument == asType
						select articles;

				// Any runs the query once so RemoveRange is skipped when nothing matches.
				// RemoveRange then enumerates the query again to load the rows to mark.
				if (NeedSeveItems is not null && NeedSeveItems.Any())
					db.ViewSanadDetailCover.RemoveRange(NeedSeveItems);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				// Failures are returned rather than thrown, so callers must inspect ret to learn
				// whether the removal was staged.
				ret.AddReturnedValue(ex);
			}

			return ret;
		}

		/// <summary>
		/// Maps each item to a fresh entity and adds or updates it by its Guid, merging every
		/// per-item result into ret. Null items are skipped; for example, three items with the
		/// middle one null make two AddOrUpdateAsync calls. An exception ends the loop, leaves
		/// earlier items processed, and is recorded in ret.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> SaveArticlesAsync(IEnumerable<ViewSanadDetailCoverBusiness> items, CancellationToken token, string tranName)
		{
			if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("TranName");
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			// The tranName check comes first, so a missing name throws even when items is empty. A
			// null or empty list returns an empty result without touching the context.
			if (items == null || !items.Any()) return ret;
			try
			{
				var dbcontext = await dbContext.GetContextAsync(tranName, 1800000) as Acc_ModelContext;

				foreach (var item in items)
				{
					if (item is null) continue;

					// A null destination forces a new entity for each item, so no entity is shared
					// between iterations.
					var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
					ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbItem, dbItem.Guid));
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				ret.AddReturnedValue(ex);
			}

			return ret;
		}

		/// <summary>
		/// Always throws unless a derived repository overrides it.
		/// </summary>
		public virtual Task<IEnumerable<ViewSanadDetailCoverBusiness>> GetAllInvalidRelationsAsync(CancellationToken token, string tranName)
			=> throw new NotImplementedException();

		/// <summary>
		/// Private mapper used for both directions through MapFromDatabase and MapToDatabase.
		/// </summary>
		private class mapper : IItemAsyncMapper<ViewSanadDetailCoverBusiness, ViewSanadDetailCover>, IItemAsyncMapper<ViewSanadDetailCover, ViewSanadDetailCoverBusiness>
		{
			/// <summary>
			/// Copies every column, including AsGuid and AsTypeDocument, which RemoveArticlesAsync
			/// filters on. A passed-in destination is overwritten in place; otherwise a new entity
			/// is created. A null source yields a completed task holding null. Exceptions are
			/// logged and rethrown.
			/// </summary>
			public Task<ViewSanadDetailCover> MapAsync(string contextGuid, ViewSanadDetailCoverBusiness source, ViewSanadDetailCover destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					destination ??= new ViewSanadDetailCover();
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Debit = source.Debit;
					destination.Credit = source.Credit;
					destination.DecimalGuid = source.DecimalGuid;
					destination.Qt = source.Qt;
					destination.Serial = source.Serial;
					destination.AsType = source.AsType;
					destination.AsGuid = source.AsGuid;
					destination.DebitMoeinGuid = source.DebitMoeinGuid;
					destination.DebitTafsilGuid = source.DebitTafsilGuid;
					destination.Date = source.Date;
					destination.CashierGuid = source.CashierGuid;
					destination.SanadNo = source.SanadNo;
					destination.SanadSt = source.SanadSt;
					destination.Id2 = source.Id2;
					destination.CreditMoeinGuid = source.CreditMoeinGuid;
					destination.CreditTafsilGuid = source.CreditTafsilGuid;
					destination.Price = source.Price;
					destination.Qt2 = source.Qt2;
					destination.RDiscount = source.RDiscount;
					destination.RBazaryab = source.RBazaryab;
					destination.SanadDesc = source.SanadDesc;
					destination.RDesc = source.RDesc;
					destination.ProductGuid = source.ProductGuid;
					destination.DepotGuid = source.DepotGuid;
					destination.VahedGuid = source.VahedGuid;
					destination.DateMoaser = source.DateMoaser;
					destination.DecimalQt = source.DecimalQt;
					destination.DecimalPrice = source.DecimalPrice;
					destination.DetailGuid = source.DetailGuid;
					destination.Modified = source.Modified;
					destination.Status = source.Status;
					destination.AsTypeDocument = source.AsTypeDocument;
					destination.TafsilGuid2 = source.TafsilGuid2;
					destination.TafsilGuid3 = source.TafsilGuid3;
					destination.TafsilGuid4 = source.TafsilGuid4;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

			/// <summary>
			/// The reverse copy works the same way. contextGuid is used only when a new business
			/// object must be constructed.
			/// </summary>
			public Task<ViewSanadDetailCoverBusiness> MapAsync(string contextGuid, ViewSanadDetailCover source, ViewSanadDetailCoverBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					destination ??= new ViewSanadDetailCoverBusiness(contextGuid);
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Debit = source.Debit;
					destination.Credit = source.Credit;
					destination.DecimalGuid = source.DecimalGuid;
					destination.Qt = source.Qt;
					destination.Serial = source.Serial;
					destination.AsType = source.AsType;
					destination.AsGuid = source.AsGuid;
					destination.DebitMoeinGuid = source.DebitMoeinGuid;
					destination.DebitTafsilGuid = source.DebitTafsilGuid;
					destination.Date = source.Date;
					destination.CashierGuid = source.CashierGuid;
					destination.SanadNo = source.SanadNo;
					destination.SanadSt = source.SanadSt;
					destination.Id2 = source.Id2;
					destination.CreditMoeinGuid = source.CreditMoeinGuid;
					destination.CreditTafsilGuid = source.CreditTafsilGuid;
					destination.Price = source.Price;
					destination.Qt2 = source.Qt2;
					destination.RDiscount = source.RDiscount;
					destination.RBazaryab = source.RBazaryab;
					destination.SanadDesc = source.SanadDesc;
					destination.RDesc = source.RDesc;
					destination.ProductGuid = source.ProductGuid;
					destination.DepotGuid = source.DepotGuid;
					destination.VahedGuid = source.VahedGuid;
					destination.DateMoaser = source.DateMoaser;
					destination.DecimalQt = source.DecimalQt;
					destination.DecimalPrice = source.DecimalPrice;
					destination.DetailGuid = source.DetailGuid;
					destination.Modified = source.Modified;
					destination.Status = source.Status;
					destination.AsTypeDocument = source.AsTypeDocument;
					destination.TafsilGuid2 = source.TafsilGuid2;
					destination.TafsilGuid3 = source.TafsilGuid3;
					destination.TafsilGuid4 = source.TafsilGuid4;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

			/// <summary>
			/// List mapping is delegated to MapperUtilities with this mapper, so each element uses
			/// the matching single-item MapAsync.
			/// </summary>
			public Task<List<ViewSanadDetailCover>> MapListAsync(string contextGuid, IEnumerable<ViewSanadDetailCoverBusiness> source, List<ViewSanadDetailCover> destination = null, string tranName = "", CancellationToken token = default)
				=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

			public Task<List<ViewSanadDetailCoverBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewSanadDetailCover> source, List<ViewSanadDetailCoverBusiness> destination = null, string tranName = "", CancellationToken token = default)
				=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
