/*
 * Contract for reading and maintaining KardexBusiness rows per product and depot. It covers price
 * averages, amounts at a date, summaries, grouped reports, conflict and invalidation lists, and
 * calls that refill rows. Several queries take a nullable kardexAffective flag beside the token
 * and transaction name.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Models.Accounting.Prd;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Accounting
{
	public interface IKardexRepository : INoGuidRepository<KardexBusiness>
	{
		/// <summary>
		/// Date, depot and kardexAffective may each be passed as null; the result for one product
		/// Guid is a decimal.
		/// </summary>
		Task<decimal> LastVorodPriceAvgAsync(Guid prdGuid, DateTime? Date, Guid? depotGuid, bool? kardexAffective, CancellationToken token, string tranName);
		Task<IEnumerable<KardexBusiness>> GetAllAsync(KardexFilter filter, CancellationToken token, string tranName);
		/// <summary>
		/// Returns KardexInvalidatedModel items inside a ReturnedSaveFuncInfoWithValue, so the
		/// status and the list come back together.
		/// </summary>
		Task<ReturnedSaveFuncInfoWithValue<IEnumerable<KardexInvalidatedModel>>>
			GetAllInvalidated_PrdId_DepotId_Async(CancellationToken token, string tranName);
		Task<ReturnedSaveFuncInfo> ProgressRemAsync(Guid prdGuid, Guid dptGuid, CancellationToken token, string tranName);
		/// <summary>
		/// Sanad Guid, sanad type and new date are all nullable, so the call may be made with any
		/// of them left as null.
		/// </summary>
		Task<ReturnedSaveFuncInfo> FillAsync(Guid? sanadGuid, Document? sanadType, DateTime? newDate,
			CancellationToken token, string tranName);
		Task<KardexSumModel> GetSummaryInfoAsync(KardexSummaryFilter filter, CancellationToken token, string tranName);
		/// <summary>
		/// Two bool switches, GardeshManfi and NoghteSefaresh, sit between the optional date range
		/// and kardexAffective, with the token placed first.
		/// </summary>
		Task<List<KardexViewModel>> GetAllViewModelAsync(CancellationToken token, DateTime? date1, DateTime? date2, bool GardeshManfi, bool NoghteSefaresh, bool? kardexAffective, string tranName);
		Task<List<KardexCustomerModel>> GetAllCustomerGardeshBetweenAsync(CancellationToken token, DateTime date1,DateTime date2, bool? kardexAffective, string tranName);
		Task<List<KardexTajmieReportBusiness>> GetAllTajmieProductAsync(CancellationToken token,TajmieeProductFilter filter, string tranName);
		/// <summary>
		/// Unlike the average price query, the depot and date are required here, and the amount
		/// comes back as a double rather than a decimal.
		/// </summary>
		Task<double> GetPrdAmountAsync(Guid prdGuid, Guid depotGuid, DateTime date, bool? kardexAffective, CancellationToken token, string tranName);
		Task<List<KardexTajmieReportBusiness>> GetAllGardeshProductAsync(DateTime date1, DateTime date2, bool? kardexAffective, CancellationToken token, string tranName);
		Task<List<OrderMoghayeratModel>> GetAllOrderMoghayeratAsync(CancellationToken token, string tranName);
		/// <summary>
		/// Kardex rows whose unit price differs from the trusted unit price, for documents of sanadType.
		/// </summary>
		Task<IEnumerable<PacketParser.Records.Kardex.KardexConflictRecord>> GetAllConflictsAsync(MaliYearSanadType sanadType, CancellationToken token, string tranName);
		Task<DateTime?> GetLastRecordDateAsync(bool? kardexAffective, CancellationToken token, string tranName);
		Task<IEnumerable<KardexLinkedOrder>> GetAllLinkSellAsync(Guid tafsilGuid, Guid productGuid,
			DateTime dateM, CancellationToken token, string tranName);
	}
}
