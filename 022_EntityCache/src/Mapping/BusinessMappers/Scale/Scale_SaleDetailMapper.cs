/*
 * Copies a scale sale detail record onto another business instance of the same type. Sequences are
 * mapped by handing them to MapperUtilities.MapListAsync together with this mapper. A null source
 * returns a completed task holding null. Otherwise every listed field is copied onto the supplied
 * or new destination, and that same instance is returned.
 */
namespace EntityCache.Mapping.BusinessMappers.Scale
{
	using EntityCache.Business.Scale;
	using PacketParser.Mapping;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	public class Scale_SaleDetailMapper : IItemAsyncMapper<Scale_SaleDetailBusiness, Scale_SaleDetailBusiness>
	{
				public Task<Scale_SaleDetailBusiness> MapAsync(string contextGuid,Scale_SaleDetailBusiness source, Scale_SaleDetailBusiness destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							// A new record starts in the caller's context.
							destination = new Scale_SaleDetailBusiness(contextGuid);
						}
						destination.Guid = source.Guid;
						destination.ScaleGuid = source.ScaleGuid;
						destination.ProductGuid = source.ProductGuid;
						destination.ProductCode = source.ProductCode;
						destination.ProductName = source.ProductName;
						destination.PluNumber = source.PluNumber;
						destination.UnitName = source.UnitName;
						destination.UnitPrice = source.UnitPrice;
						destination.Discount = source.Discount;
						destination.Tax = source.Tax;
						// TotalPrice is copied as stored; nothing here derives it from UnitPrice,
						// Discount, Tax or QT, and the Accounting fields are likewise copied as
						// they stand.
						destination.TotalPrice = source.TotalPrice;
						destination.QT = source.QT;
						destination.IM = source.IM;
						destination.Order = source.Order;
						destination.AccountingUnitPrice = source.AccountingUnitPrice;
						destination.AccountingDiscount = source.AccountingDiscount;
						destination.MyProperty = source.MyProperty;
						destination.AccountingTax = source.AccountingTax;
						destination.AccountingTotalPrice = source.AccountingTotalPrice;
					// Context is set last and from the argument, so even a reused destination ends
					// up in the caller's context whatever the source carried.
					destination.ContextGuid = contextGuid;
					} catch (Exception ex) {
						Serilog.Log.Error(ex, "");
						// Rethrown after logging; the method is not async, so the exception comes
						// out of the call itself.
						throw;
					}
					return Task.FromResult(destination);
				}
			
				public Task<List<Scale_SaleDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_SaleDetailBusiness> source, List<Scale_SaleDetailBusiness> destination = null, string tranName = "", CancellationToken token = default) {
					return MapperUtilities.MapListAsync<Scale_SaleDetailBusiness, Scale_SaleDetailBusiness>(source, contextGuid, this, destination, tranName, 20);
				}

		/// <summary>
		/// Shared instance, created once; the mapper holds no fields.
		/// </summary>
		public static Scale_SaleDetailMapper Instance { get; private set; } = new Scale_SaleDetailMapper();
	}
}
