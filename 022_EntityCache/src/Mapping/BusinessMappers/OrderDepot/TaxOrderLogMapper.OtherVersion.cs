/*
 * Copies a tax order log record onto another business instance of the same type, and maps
 * sequences through MapperUtilities.MapListAsync with this mapper. A null source gives a completed
 * task holding null. Otherwise the supplied or new destination is filled and that same instance is
 * returned.
 */
namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
	using EntityCache.Business.OrderDepot;
	using PacketParser.Mapping;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	public class TaxOrderLogMapper : IItemAsyncMapper<TaxOrderLogBusiness, TaxOrderLogBusiness>
	{

				public Task<TaxOrderLogBusiness> MapAsync(string contextGuid,TaxOrderLogBusiness source, TaxOrderLogBusiness destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							destination = new TaxOrderLogBusiness(contextGuid);
						}
						// Context is assigned from the argument before any field is copied; the
						// source's own ContextGuid is never read.
						destination.ContextGuid = contextGuid;
						destination.Guid = source.Guid;
						destination.OrderGuid = source.OrderGuid;
						destination.Action = source.Action;
						destination.TaxResult = source.TaxResult;
						destination.TaxSendDate = source.TaxSendDate;
						destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
						destination.DeliveryDate = source.DeliveryDate;
						destination.TaxResultErrorCode = source.TaxResultErrorCode;
						destination.TaxResultMessage = source.TaxResultMessage;
						destination.TaxUid = source.TaxUid;
						destination.TaxOrderId = source.TaxOrderId;
						destination.InsertDate = source.InsertDate;
						destination.IsSystem = source.IsSystem;
						// The result is returned inside the try block, so Task.FromResult also
						// falls under the logging handler. A caller sees the same outcome as when
						// the return comes after the block.
						return Task.FromResult(destination);
					} catch(Exception ex) {
					// Errors are logged with an empty message and rethrown synchronously, because
					// the method is not async.
					Serilog.Log.Error(ex,"");
					throw;
					}
				}


		/// <summary>
		/// Hands the sequence, context and this mapper to MapperUtilities together with the fixed
		/// value 20.
		/// </summary>
		public Task<List<TaxOrderLogBusiness>> MapListAsync(string contextGuid,IEnumerable<TaxOrderLogBusiness> source, List<TaxOrderLogBusiness> destination = null, string tranName = "", CancellationToken token = default) {
			return MapperUtilities.MapListAsync<TaxOrderLogBusiness, TaxOrderLogBusiness>(source, contextGuid, this, destination, tranName, 20);
		}

		public static TaxOrderLogMapper Instance { get; private set; } = new TaxOrderLogMapper();
	}
}
