/*
 * Repository for PrdTechnicalBusiness records told apart by a short technicalType. It offers
 * lookups by Guid and type, lists by type or product with optional status, and removal by product
 * Guid.
 */
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
	public interface IPrdTechnicalRepository : IRepository<PrdTechnicalBusiness>, INoGuidRepository<PrdTechnicalBusiness>
	{
		Task<PrdTechnicalBusiness> GetAsync(Guid guid,short technicalType, CancellationToken token, string tranName);
		Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(short technicalType, bool? status, CancellationToken token, string tranName);
		Task<IEnumerable<PrdTechnicalBusiness>> GetAllAsync(Guid prdGuid,bool? status, CancellationToken token, string tranName);
		/// <summary>
		/// Unlike the queries, this call returns a ReturnedSaveFuncInfo outcome.
		/// </summary>
		Task<ReturnedSaveFuncInfo> RemoveByProductGuidAsync(Guid prdGuid, CancellationToken token, string tranName);
	}
}
