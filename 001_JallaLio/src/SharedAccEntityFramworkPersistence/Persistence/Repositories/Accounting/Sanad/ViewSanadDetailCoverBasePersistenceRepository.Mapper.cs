/*
 * Maps ViewSanadDetailCover rows between the view entity and its business object, as a nested
 * helper of an abstract repository base. Both directions copy the same column set field by field.
 * The columns include debit and credit amounts with their moein and tafsil guids, quantity and
 * price with their decimal counterparts, and three extra tafsil guids. The copy runs
 * synchronously, and the result is wrapped in a completed Task after the try block. A null source
 * maps to null, and unexpected exceptions are logged and rethrown.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Sanad;

using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;

using JallaLio.Persistence;

using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using EntityCache.Core.Repository;

using System.Linq;
using System.Threading;
using Microsoft.EntityFrameworkCore;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Shared.Operation;
using EntityCache.Business.Shared.Operation;

using EntityCache.Business.Accounting.Sanad;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad
{
	/// <summary>
	/// Base repository definations and process for table ViewSanadDetailCover
	///</summary>		
	internal abstract class ViewSanadDetailCoverBasePersistenceRepository : PersistenceRepository<ViewSanadDetailCoverBusiness, ViewSanadDetailCover>, IViewSanadDetailCoverRepository
	{
		/// <summary>
		/// One nested type covers both directions, and the source parameter type chooses which
		/// MapAsync runs.
		/// </summary>
		class mapper : IItemAsyncMapper<ViewSanadDetailCoverBusiness, ViewSanadDetailCover>, IItemAsyncMapper<ViewSanadDetailCover, ViewSanadDetailCoverBusiness>
		{
			/// <summary>
			/// View business object to view entity. The contextGuid, tranName and token parameters
			/// are not read.
			/// </summary>
			public Task<ViewSanadDetailCover> MapAsync(string contextGuid, ViewSanadDetailCoverBusiness source, ViewSanadDetailCover destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					// A null source ends early with a completed task holding null.
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					// A destination passed in is filled in place, and the same instance is
					// returned at the end.
					if (destination == null)
						destination = new ViewSanadDetailCover();


					destination.Guid = source.Guid	;
					destination.Modified = source.Modified	;
					// Debit and credit are copied as given, with no balancing, sign or rounding
					// applied in this method.
					destination.Debit = source.Debit	;
					destination.Credit = source.Credit	;
					destination.DecimalGuid = source.DecimalGuid	;
					destination.Qt = source.Qt	;
					destination.Serial = source.Serial	;
					destination.AsType = source.AsType	;
					destination.AsGuid = source.AsGuid	;
					destination.DebitMoeinGuid = source.DebitMoeinGuid	;
					destination.DebitTafsilGuid = source.DebitTafsilGuid	;
					destination.Date = source.Date	;
					destination.CashierGuid = source.CashierGuid	;
					destination.SanadNo = source.SanadNo	;
					destination.SanadSt = source.SanadSt	;
					destination.Id2 = source.Id2	;
					destination.CreditMoeinGuid = source.CreditMoeinGuid	;
					destination.CreditTafsilGuid = source.CreditTafsilGuid	;
					destination.Price = source.Price	;
					destination.Qt2 = source.Qt2	;
					destination.RDiscount = source.RDiscount	;
					destination.RBazaryab = source.RBazaryab	;
					destination.SanadDesc = source.SanadDesc	;
					destination.RDesc = source.RDesc	;
					destination.ProductGuid = source.ProductGuid	;
					destination.DepotGuid = source.DepotGuid	;
					destination.VahedGuid = source.VahedGuid	;
					destination.DateMoaser = source.DateMoaser	;
					// The decimal quantity and price values travel alongside Qt and Price
					// unchanged, so any precision handling happens elsewhere.
					destination.DecimalQt = source.DecimalQt	;
					destination.DecimalPrice = source.DecimalPrice	;
					destination.DetailGuid = source.DetailGuid	;
					destination.Modified = source.Modified	;
					destination.Status = source.Status	;
					destination.AsTypeDocument = source.AsTypeDocument;					
					destination.TafsilGuid2 = source.TafsilGuid2	;
					destination.TafsilGuid3 = source.TafsilGuid3	;
					destination.TafsilGuid4 = source.TafsilGuid4	;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// A wrapped exception whose message has this user-cancel text becomes an
					// OperationCanceledException and is not logged.
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						// Other errors are logged first and then rethrown with a bare throw, which
						// keeps the original stack trace.
						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw ;
					}
				}
				// This is reached only when the copy succeeded, because every catch path throws.
				return Task.FromResult(destination);
			}

			/// <summary>
			/// View entity to business object. This copies the same columns as the reverse
			/// direction.
			/// </summary>
			public Task<ViewSanadDetailCoverBusiness> MapAsync(string contextGuid, ViewSanadDetailCover source, ViewSanadDetailCoverBusiness destination = null , string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					// Here the context guid reaches the business object only through this
					// constructor. No ContextGuid assignment follows, so a caller-supplied
					// destination keeps whatever context it already had.
					if (destination == null)
						destination = new ViewSanadDetailCoverBusiness(contextGuid);

					
					destination.Guid = source.Guid	;
					destination.Modified = source.Modified	;
					destination.Debit = source.Debit	;
					destination.Credit = source.Credit	;
					destination.DecimalGuid = source.DecimalGuid	;
					destination.Qt = source.Qt	;
					destination.Serial = source.Serial	;
					destination.AsType = source.AsType	;
					destination.AsGuid = source.AsGuid	;
					destination.DebitMoeinGuid = source.DebitMoeinGuid	;
					destination.DebitTafsilGuid = source.DebitTafsilGuid	;
					destination.Date = source.Date	;
					destination.CashierGuid = source.CashierGuid	;
					destination.SanadNo = source.SanadNo	;
					destination.SanadSt = source.SanadSt	;
					destination.Id2 = source.Id2	;
					destination.CreditMoeinGuid = source.CreditMoeinGuid	;
					destination.CreditTafsilGuid = source.CreditTafsilGuid	;
					destination.Price = source.Price	;
					destination.Qt2 = source.Qt2	;
					destination.RDiscount = source.RDiscount	;
					destination.RBazaryab = source.RBazaryab	;
					destination.SanadDesc = source.SanadDesc	;
					destination.RDesc = source.RDesc	;
					destination.ProductGuid = source.ProductGuid	;
					destination.DepotGuid = source.DepotGuid	;
					destination.VahedGuid = source.VahedGuid	;
					destination.DateMoaser = source.DateMoaser	;
					destination.DecimalQt = source.DecimalQt	;
					destination.DecimalPrice = source.DecimalPrice	;
					destination.DetailGuid = source.DetailGuid	;
					destination.Modified = source.Modified	;
					destination.Status = source.Status	;
					destination.AsTypeDocument = source.AsTypeDocument	;
					destination.TafsilGuid2 = source.TafsilGuid2	;
					destination.TafsilGuid3 = source.TafsilGuid3	;
					destination.TafsilGuid4 = source.TafsilGuid4	;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// This uses the same cancellation translation and logging path as the entity
					// direction above.
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw ;
					}
				}

				// The result is returned outside the try, after all the field copies have
				// completed without an exception.
				return Task.FromResult(destination);
			}

			
		}
	}
}
