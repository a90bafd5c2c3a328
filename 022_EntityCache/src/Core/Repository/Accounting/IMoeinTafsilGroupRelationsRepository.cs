using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
	/// <summary>
	/// Contract for the link table between Moein accounts and tafsil groups.
	/// </summary>
	public interface IMoeinTafsilGroupRelationsRepository : INoGuidRepository<MoeinTafsilGroupRelationsBusiness>
	{
		/// <summary>
		/// A null Guid leaves that side of the link unfiltered.
		/// </summary>
		Task<IEnumerable<MoeinTafsilGroupRelationsBusiness>> GetAllAsync(Guid? moeinGuid, Guid? tafsilLevelGuid, CancellationToken token, string tranName);
		/// <summary>
		/// Both keys are nullable, so a single call can remove by either side of the link.
		/// </summary>
		Task<ReturnedSaveFuncInfo> RemoveAsync(Guid? moeinGuid, Guid? tafsilGroupGuid, short tryCount, CancellationToken token, string tranName);
		/// <summary>
		/// The links of one moein, read with up to tryCount retries; the result is a
		/// ReturnedSaveFuncInfoWithValue of the list, with the error of the last try when every try failed.
		/// </summary>
		Task<ReturnedSaveFuncInfo> GetAsync(Guid moeinGuid, short tryCount, string tranName);
	}
}
