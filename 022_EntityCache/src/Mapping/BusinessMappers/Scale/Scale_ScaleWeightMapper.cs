/*
 * Copies a scale weight reading onto another business instance of the same type, and maps
 * sequences by passing them with this mapper to MapperUtilities.MapListAsync. A null source gives
 * a completed task holding null. Otherwise the supplied or new destination is filled and returned.
 */
namespace EntityCache.Mapping.BusinessMappers.Scale
{
	using EntityCache.Business.Scale;
	using PacketParser.Mapping;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	public class Scale_ScaleWeightMapper : IItemAsyncMapper<Scale_ScaleWeightBusiness, Scale_ScaleWeightBusiness>
	{
				public Task<Scale_ScaleWeightBusiness> MapAsync(string contextGuid,Scale_ScaleWeightBusiness source, Scale_ScaleWeightBusiness destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							// A fresh record starts in the caller's context.
							destination = new Scale_ScaleWeightBusiness(contextGuid);
						}
						destination.ScaleGuid = source.ScaleGuid;
						destination.Date = source.Date;
						destination.UnitPrice = source.UnitPrice;
						// Text fields are copied separately from their numeric fields, and nothing
						// here keeps them in step with each other.
						destination.UnitPriceText = source.UnitPriceText;
						destination.Weight = source.Weight;
						destination.WeightText = source.WeightText;
						destination.Totalprice = source.Totalprice;
						destination.TotalPriceText = source.TotalPriceText;
						destination.Guid = source.Guid;
					// Context comes last and from the argument, overriding whatever a reused
					// destination held.
					destination.ContextGuid = contextGuid;
					} catch (Exception ex) {
						Serilog.Log.Error(ex, "");
						// The exception is rethrown directly from the call, since the method is
						// not async.
						throw;
					}
					return Task.FromResult(destination);
				}
			
				public Task<List<Scale_ScaleWeightBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_ScaleWeightBusiness> source, List<Scale_ScaleWeightBusiness> destination = null, string tranName = "", CancellationToken token = default) {
					return MapperUtilities.MapListAsync<Scale_ScaleWeightBusiness, Scale_ScaleWeightBusiness>(source, contextGuid, this, destination, tranName, 20);
				}

		/// <summary>
		/// Shared instance without per-instance state.
		/// </summary>
		public static Scale_ScaleWeightMapper Instance { get; private set; } = new Scale_ScaleWeightMapper();
	}
}
