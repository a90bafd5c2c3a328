/*
 * Connects the Scale_DibalSale database entity to Scale_DibalSaleBusiness on top of the generic
 * PersistenceRepository base. The nested mapper serves as both MapFromDatabase and MapToDatabase.
 * Its single-item MapAsync methods copy the same long list of sale fields one by one, with a null
 * source giving null and a supplied destination updated in place. The list overloads pass the work
 * to MapperUtilities.MapListAsync with the direction picked by a cast. Dispose clears the mapper
 * and then disposes the base, logging rather than throwing any failure.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
	/// <summary>
	/// This class adds only mapping, the status and modified flags, and disposal; everything else
	/// the repository interface needs comes from the base class.
	/// </summary>
	internal class Scale_DibalSalePersistenceRepository : PersistenceRepository<Scale_DibalSaleBusiness, Scale_DibalSale>, IScale_DibalSaleRepository
	{

		#region MapFromDatabase
		/// <summary>
		/// Map from Scale_DibalSale
		/// </summary>
		public override IItemAsyncMapper<Scale_DibalSale, Scale_DibalSaleBusiness> MapFromDatabase => Mapper;
		/// <summary>
		/// Map to Scale_DibalSale
		/// </summary>
		public override IItemAsyncMapper<Scale_DibalSaleBusiness, Scale_DibalSale> MapToDatabase => Mapper;
		#endregion

		#region HasControlColumn
		/// <summary>
		/// Both flags are true, marking the table as one with status and modified control columns
		/// for the base class.
		/// </summary>
		public override bool HasStatus => true;
		public override bool HasModified => true;
		#endregion

		#region Properties
		/// <summary>
		/// The one mapper instance is shared by both mapping properties until Dispose sets it to
		/// null.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();
		#endregion

		/// <summary>
		/// The context holder is handed to the base class unchanged.
		/// </summary>
		public Scale_DibalSalePersistenceRepository(ContextHolder db)
		: base(db)
		{
		}

		#region Dispose
		/// <summary>
		/// Unlike the sibling repositories, this flag is a private field, so callers cannot see
		/// whether the repository has been disposed.
		/// </summary>
		private bool _isDisposed;
		/// <summary>
		/// The flag is set before cleanup, so repeated calls are no-ops even after a failed first
		/// attempt. After this point MapFromDatabase and MapToDatabase return null.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (_isDisposed)
					return;

				_isDisposed = true;

				Mapper = null;

				base.Dispose();
			}
			catch (System.Exception ex)
			{
				// Failures are logged with the "Dispose" label and swallowed; a cancellation
				// raised in base.Dispose is logged the same way.
				WebErrorLog.Instance.StartLog(ex, "", "Dispose");
			}
		}
		#endregion

		#region Mapping
		/// <summary>
		/// Implements both mapping interfaces, so one object converts entity to business and
		/// business to entity.
		/// </summary>
		private class mapper : IItemAsyncMapper<Scale_DibalSale, Scale_DibalSaleBusiness>, IItemAsyncMapper<Scale_DibalSaleBusiness, Scale_DibalSale>
		{
			#region MapAsync
			/// <summary>
			/// With a null source the result is null, whatever destination was passed. With a null
			/// destination a new business object bound to contextGuid is created; otherwise the
			/// caller's instance is filled and returned.
			/// </summary>
			public Task<Scale_DibalSaleBusiness> MapAsync(
				string contextGuid,
				Scale_DibalSale source,
				Scale_DibalSaleBusiness destination = null,
				string tranName = "",
				CancellationToken token = default)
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
						destination = new Scale_DibalSaleBusiness(contextGuid);
					}

					// Every listed property is assigned directly. A property added to both classes
					// must be added here and in the reverse MapAsync, or it keeps its default
					// value in new objects and its old value in reused ones. The paired 1 and 2
					// fields are copied independently, with no check between them.
					destination.Raw = source.Raw;
					destination.Date = source.Date;
					destination.RawDate = source.RawDate;
					destination.RawTime = source.RawTime;
					destination.Amount1 = source.Amount1;
					destination.Amount2 = source.Amount2;
					destination.Price1 = source.Price1;
					destination.Price2 = source.Price2;
					destination.Discount1 = source.Discount1;
					destination.Discount2 = source.Discount2;
					destination.AmountSign1 = source.AmountSign1;
					destination.AmountSign2 = source.AmountSign2;
					destination.AnimalLink1 = source.AnimalLink1;
					destination.AnimalLink2 = source.AnimalLink2;
					destination.AnimalNumber1 = source.AnimalNumber1;
					destination.AnimalNumber2 = source.AnimalNumber2;
					destination.ClientKey = source.ClientKey;
					destination.FactorNumber = source.FactorNumber;
					destination.OperationType1 = source.OperationType1;
					destination.OperationType2 = source.OperationType2;
					destination.Parsed = source.Parsed;
					destination.Rounding = source.Rounding;
					destination.RoundingSign = source.RoundingSign;
					destination.SectionMessageNumber = source.SectionMessageNumber;
					destination.SectionNumber = source.SectionNumber;
					destination.Seller = source.Seller;
					destination.TotalDiscount = source.TotalDiscount;
					destination.TotalSum = source.TotalSum;
					destination.TotalSumSign = source.TotalSumSign;
					destination.VatType1 = source.VatType1;
					destination.VatType2 = source.VatType2;
					destination.Weight1 = source.Weight1;
					destination.Weight2 = source.Weight2;
					destination.Key = source.Key;
					destination.Key2 = source.Key2;
					destination.Group = source.Group;
					destination.Code1 = source.Code1;
					destination.Code2 = source.Code2;
					destination.Guid = source.Guid;
				}
				catch (OperationCanceledException)
				{
					// Real cancellations pass through untouched and unlogged.
					throw;
				}
				catch (System.Exception ex)
				{
					// Errors whose message mentions a user cancellation or a closed connection
					// become a new OperationCanceledException, so callers treat them as
					// cancellation. The original exception is not attached or logged.
					if (ex.Message.Contains("Operation cancelled by user.")
						|| ex.Message.Contains("Invalid operation. The connection is closed."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						// Any other error is logged and then rethrown with its original stack.
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
				}

				// No work is awaited, so the mapped object is returned in a completed task.
				return Task.FromResult(destination);
			}

			/// <summary>
			/// The business-to-entity direction creates a bare Scale_DibalSale, because the entity
			/// constructor takes no context guid.
			/// </summary>
			public Task<Scale_DibalSale> MapAsync(
				string contextGuid,
				Scale_DibalSaleBusiness source,
				Scale_DibalSale destination = null,
				string tranName = "",
				CancellationToken token = default)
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
						destination = new Scale_DibalSale();
					}

					// The assignments run in the same order as the entity-to-business method,
					// which makes the two lists easy to compare when one changes.
					destination.Raw = source.Raw;
					destination.Date = source.Date;
					destination.RawDate = source.RawDate;
					destination.RawTime = source.RawTime;
					destination.Amount1 = source.Amount1;
					destination.Amount2 = source.Amount2;
					destination.Price1 = source.Price1;
					destination.Price2 = source.Price2;
					destination.Discount1 = source.Discount1;
					destination.Discount2 = source.Discount2;
					destination.AmountSign1 = source.AmountSign1;
					destination.AmountSign2 = source.AmountSign2;
					destination.AnimalLink1 = source.AnimalLink1;
					destination.AnimalLink2 = source.AnimalLink2;
					destination.AnimalNumber1 = source.AnimalNumber1;
					destination.AnimalNumber2 = source.AnimalNumber2;
					destination.ClientKey = source.ClientKey;
					destination.FactorNumber = source.FactorNumber;
					destination.OperationType1 = source.OperationType1;
					destination.OperationType2 = source.OperationType2;
					destination.Parsed = source.Parsed;
					destination.Rounding = source.Rounding;
					destination.RoundingSign = source.RoundingSign;
					destination.SectionMessageNumber = source.SectionMessageNumber;
					destination.SectionNumber = source.SectionNumber;
					destination.Seller = source.Seller;
					destination.TotalDiscount = source.TotalDiscount;
					destination.TotalSum = source.TotalSum;
					destination.TotalSumSign = source.TotalSumSign;
					destination.VatType1 = source.VatType1;
					destination.VatType2 = source.VatType2;
					destination.Weight1 = source.Weight1;
					destination.Weight2 = source.Weight2;
					destination.Key = source.Key;
					destination.Key2 = source.Key2;
					destination.Group = source.Group;
					destination.Code1 = source.Code1;
					destination.Code2 = source.Code2;
					destination.Guid = source.Guid;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (System.Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user.")
						|| ex.Message.Contains("Invalid operation. The connection is closed."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
				}

				// The result is returned as a completed task, as in the other direction.
				return Task.FromResult(destination);
			}
			#endregion

			#region MapListAsync
			public Task<List<Scale_DibalSaleBusiness>> MapListAsync(
			string contextGuid,
			IEnumerable<Scale_DibalSale> source,
			List<Scale_DibalSaleBusiness> destination = null,
			string tranName = "",
			CancellationToken token = default)
			{
				// Casting this to the entity-to-business interface settles which MapAsync the list
				// helper calls. The short value 20 and tranName are forwarded as given.
				return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Scale_DibalSale, Scale_DibalSaleBusiness>)this, destination, tranName, (short)20);
			}

			public Task<List<Scale_DibalSale>> MapListAsync(
				string contextGuid,
				IEnumerable<Scale_DibalSaleBusiness> source,
				List<Scale_DibalSale> destination = null,
				string tranName = "",
				CancellationToken token = default)
			{
				// Same delegation, with the cast choosing the business-to-entity direction.
				return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Scale_DibalSaleBusiness, Scale_DibalSale>)this, destination, tranName, (short)20);
			}
			#endregion
		}
		#endregion

	}
}
