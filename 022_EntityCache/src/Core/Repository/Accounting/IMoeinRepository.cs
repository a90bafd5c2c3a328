/*
 * Contract for MoeinBusiness accounts on the sync and editable-delivery bases. It provides code
 * and range lookups, searches by kol or tafsil level, links to tafsil groups, account updates,
 * code allocation, and saves of single items, lists or WebMoein batches.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Core.Repository.Accounting
{
	public interface IMoeinRepository : ISyncRepository<MoeinBusiness>,IEditableDelivery
	{
		Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token, string tranName);
		/// <summary>
		/// The code is a long here, while IKolRepository looks up by int.
		/// </summary>
		Task<MoeinBusiness> GetAsync(long CodeMoein, CancellationToken token, string tranName);
		Task<IEnumerable<MoeinBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2,
			CancellationToken token, string tranName);
		/// <summary>
		/// The tafsil groups linked to one Moein Guid.
		/// </summary>
		Task<List<TafsilGroupBusiness>> GetAllMoeinRelationTafsilLevelAsync(Guid moeinGuid);
		/// <summary>
		/// Takes the whole tafsil group list for one moein Guid together with tryCount.
		/// </summary>
		Task<ReturnedSaveFuncInfo> SaveMoeinRelationTafsilLevelAsync(Guid moeinGuid,
			List<TafsilGroupBusiness> lst, short tryCount, CancellationToken token, string tranName);
		Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinBusiness> lstHesabsListMoein,
			bool updateAccount, short tryCount, CancellationToken token, string tranName);
		/// <summary>
		/// Takes a decimal p0 for one Guid along with a tryCount.
		/// </summary>
		Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal p0, short tryCount, CancellationToken token, string tranName);
		/// <summary>
		/// Yields the next long code under one kol Guid between startRange and endRange.
		/// </summary>
		Task<long> NextCodeInGroupAsync(Guid KolGuid, long startRange, long endRange,
			CancellationToken token, string tranName);
		/// <summary>
		/// The kol Guid, tafsil level Guid and status are nullable, and the token sits before
		/// status in this overload.
		/// </summary>
		Task<IEnumerable<MoeinBusiness>> GetAllAsync(string search, Guid? kolGuid, Guid? tafsilLevelGuid,
			CancellationToken token, bool? status, string tranName);
		Task<ReturnedSaveFuncInfo> SaveAsync(MoeinBusiness moein, bool updateAccount, short tryCount,
			CancellationToken token, string tranName);
		Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebMoein> items, CancellationToken token, string tranName);
	}
}
