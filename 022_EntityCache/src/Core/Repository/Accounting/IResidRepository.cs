/*
 * Contract for ResidBusiness receipts keyed by a long Id2 as well as the Guid. It offers compact
 * filtered lists, next-Id2 allocation, lookups by order or reception Guid, and a list of
 * suggestion strings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Accounting
{
	public interface IResidRepository : IRepository<ResidBusiness>, INoGuidRepository<ResidBusiness>
	{
		Task<ResidBusiness> GetAsync(long Id2, CancellationToken token, string tranName);
		/// <summary>
		/// Every receipt that shares the Id2.
		/// </summary>
		Task<List<ResidBusiness>> GetResidsById2Async(long Id2, string tranName);
		/// <summary>
		/// Returns ResidCompactBusiness rows, not full records.
		/// </summary>
		Task<IEnumerable<ResidCompactBusiness>> GetAllCompactAsync(ResidFilter filter, CancellationToken token, string tranName);
		Task<long> GetNextId2Async(CancellationToken token, string tranName);
		/// <summary>
		/// Lookups by order Guid and by reception Guid each return a single record.
		/// </summary>
		Task<ResidBusiness> GetByOrderGuidAsync(Guid guid, CancellationToken token, string tranName);
		Task<ResidBusiness> GetByReceptionGuidAsync(Guid guid, CancellationToken token, string tranName);
		Task<List<string>> GetSuggestionListAsync(CancellationToken token, string tranName);
	}
}
