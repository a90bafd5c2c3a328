/*
 * Copies a scale sell detail record onto another business instance of the same type. Sequences are
 * mapped by passing them with this mapper to MapperUtilities.MapListAsync. A null source gives a
 * completed task holding null. Otherwise each listed field is copied onto the supplied or new
 * destination, and the same instance is returned, so unlisted properties of a reused destination
 * survive.
 */
namespace EntityCache.Mapping.BusinessMappers.Scale
{
	using EntityCache.Business.Scale;
	using PacketParser.Mapping;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	public class Scale_SellDetailMapper : IItemAsyncMapper<Scale_SellDetailBusiness, Scale_SellDetailBusiness>
	{
				public Task<Scale_SellDetailBusiness> MapAsync(string contextGuid,Scale_SellDetailBusiness source, Scale_SellDetailBusiness destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							// A new record starts in the caller's context.
							destination = new Scale_SellDetailBusiness(contextGuid);
						}
						destination.PortNumber = source.PortNumber;
						destination.ScaleGuid = source.ScaleGuid;
						destination.FactorNumber = source.FactorNumber;
						destination.MemoryNumber = source.MemoryNumber;
						destination.Quantity = source.Quantity;
						destination.UnitPrice = source.UnitPrice;
						destination.Type_Weight = source.Type_Weight;
						destination.DateM = source.DateM;
						destination.DateSH_H = source.DateSH_H;
						destination.DateUpdate = source.DateUpdate;
						destination.ComputerName = source.ComputerName;
						destination.IsRead = source.IsRead;
						destination.Ghorfe = source.Ghorfe;
						// RowSum is copied as stored and is not derived here from Quantity and
						// UnitPrice.
						destination.RowSum = source.RowSum;
						// The numbered integer, text and double slots are passed across unchanged.
						destination.RInt1 = source.RInt1;
						destination.RInt2 = source.RInt2;
						destination.RText1 = source.RText1;
						destination.RText2 = source.RText2;
						destination.RDbl1 = source.RDbl1;
						destination.RDbl2 = source.RDbl2;
						destination.IP = source.IP;
						destination.SC_Guid = source.SC_Guid;
						destination.Guid = source.Guid;
					// Context is assigned last from the argument, so the source's own ContextGuid
					// never reaches the copy.
					destination.ContextGuid = contextGuid;
					} catch (Exception ex) {
						Serilog.Log.Error(ex, "");
						// Logged and rethrown synchronously, because the method is not async.
						throw;
					}
					return Task.FromResult(destination);
				}
			
				public Task<List<Scale_SellDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_SellDetailBusiness> source, List<Scale_SellDetailBusiness> destination = null, string tranName = "", CancellationToken token = default) {
					return MapperUtilities.MapListAsync<Scale_SellDetailBusiness, Scale_SellDetailBusiness>(source, contextGuid, this, destination, tranName, 20);
				}

		/// <summary>
		/// Shared instance; the mapper keeps no fields.
		/// </summary>
		public static Scale_SellDetailMapper Instance { get; private set; } = new Scale_SellDetailMapper();
	}
}
