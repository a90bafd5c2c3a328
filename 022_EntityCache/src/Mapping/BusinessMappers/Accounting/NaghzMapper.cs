/*
 * Copies NaghzBusiness records onto other NaghzBusiness instances for a given context, one at a
 * time or as a list. This mapper has only the business-to-business direction, with no web entity
 * conversion.
 */
using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
	public class NaghzMapper : IItemAsyncMapper<NaghzBusiness, NaghzBusiness>
	{
		public static NaghzMapper Instance { get; private set; } = new NaghzMapper();

		/// <summary>
		/// A null source yields a completed task holding null. Otherwise Guid, Modified, Message,
		/// Count and Status are copied, and the destination, new or reused, is bound to
		/// contextGuid. Errors are logged and rethrown directly to the caller.
		/// </summary>
		public Task<NaghzBusiness> MapAsync(string contextGuid, NaghzBusiness source, NaghzBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
					destination = new NaghzBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Message = source.Message;
				destination.Count = source.Count;
				destination.Status = source.Status;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}

		/// <summary>
		/// Forwards the sequence, destination list, context and transaction name with the fixed
		/// value 20 to MapperUtilities.
		/// </summary>
		public Task<List<NaghzBusiness>> MapListAsync(string contextGuid, IEnumerable<NaghzBusiness> source, List<NaghzBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
