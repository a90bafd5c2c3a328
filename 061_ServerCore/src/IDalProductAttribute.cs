/*
 * Declares the data-access contract for product attributes: an asynchronous batch save, reads by
 * department filtered by modification time or by hash and partition, a partition listing, and a
 * single lookup by Guid.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
	public interface IDalProductAttribute
	{
		/// <summary>
		/// Saves the whole list in one call and reports the outcome as a list of SaveResponse
		/// values.
		/// </summary>
		Task<List<SaveResponse>> SaveAsync(short DepId, long hashId, ENSource source, List<WebProductAttribute> lst, CancellationToken token);
		List<WebProductAttribute> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken);
		List<WebProductAttribute> GetAll(short DepId, long HashId, int partitionId, CancellationToken cancellationToken);
		List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken);
		WebProductAttribute Get(Guid guid, short depId);
	}
}
