/*
 * Copies a scale sales header record onto another business instance of the same type, and maps
 * sequences through MapperUtilities.MapListAsync using this mapper. A null source gives a
 * completed task holding null. Otherwise the supplied or new destination is overwritten field by
 * field and returned as the same instance. Any property not listed keeps its earlier value on a
 * reused destination.
 */
namespace EntityCache.Mapping.BusinessMappers.Scale
{
	using EntityCache.Business.Scale;
	using PacketParser.Mapping;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	public class Scale_SalesMapper : IItemAsyncMapper<Scale_SalesBusiness, Scale_SalesBusiness>
	{
				public Task<Scale_SalesBusiness> MapAsync(string contextGuid,Scale_SalesBusiness source, Scale_SalesBusiness destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							// A new record is created in the caller's context.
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
						destination.Count = source.Count;
						destination.Sum = source.Sum;
						destination.Tax = source.Tax;
						destination.Discount = source.Discount;
						// The totals are copied as stored: TotalSum is not recomputed here from
						// Sum, Tax and Discount.
						destination.TotalSum = source.TotalSum;
						destination.ScaleNumber = source.ScaleNumber;
						destination.ScaleGuid = source.ScaleGuid;
						destination.FactorNumber = source.FactorNumber;
						destination.ClerkNumber = source.ClerkNumber;
						destination.ScaleName = source.ScaleName;
						// The Accounting values and the register fields travel alongside the raw
						// totals, as separate copies.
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
					// Context is assigned last from the argument, never from the source, so the
					// copy always lands in the caller's context.
					destination.ContextGuid = contextGuid;
					} catch (Exception ex) {
						Serilog.Log.Error(ex, "");
						// Logged with an empty message and rethrown; because the method is
						// synchronous, the error surfaces from the call rather than from the task.
						throw;
					}
					return Task.FromResult(destination);
				}
			
				public Task<List<Scale_SalesBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_SalesBusiness> source, List<Scale_SalesBusiness> destination = null, string tranName = "", CancellationToken token = default) {
					return MapperUtilities.MapListAsync<Scale_SalesBusiness, Scale_SalesBusiness>(source, contextGuid, this, destination, tranName, 20);
				}

		/// <summary>
		/// Shared instance created on first use; there is no per-instance state.
		/// </summary>
		public static Scale_SalesMapper Instance { get; private set; } = new Scale_SalesMapper();
	}
}
