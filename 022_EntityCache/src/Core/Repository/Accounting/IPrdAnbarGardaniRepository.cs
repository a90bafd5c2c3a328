/*
 * Contract for PrdAnbarGardaniBusiness masters and their report rows. It offers lookups by number,
 * sanad number or Guid, next-number allocation, detail and report lists under an
 * AnbarGardaniFilter, depot lookup from a detail Guid, type and date updates, and ekhtetam
 * records.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Accounting
{
	public interface IPrdAnbarGardaniRepository : IEntityRepository<PrdAnbarGardaniBusiness, PrdAnbarGardaniReportBusiness>,IEditableDelivery
	{
		Task<PrdAnbarGardaniBusiness> GetByNumberAsync(int number, CancellationToken token, string tranName);
        Task<PrdAnbarGardaniBusiness> GetAsync(int sanadNumber, CancellationToken token, string tranName);
        /// <summary>
        /// statusId is nullable, so the next number may be requested without a status.
        /// </summary>
        Task<int> NextNumberAsync(int? statusId, CancellationToken token, string tranName);
		/// <summary>
		/// Returns detail rows for one master, narrowed by the filter.
		/// </summary>
		Task<List<PrdAnbarGardaniDetBusiness>> GetAllAsync(PrdAnbarGardaniBusiness master, AnbarGardaniFilter filter, CancellationToken token, string tranName);
		Task<PrdAnbarGardaniBusiness> GetFromDbAsync(System.Guid guid, CancellationToken token, string tranName);
		Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(AnbarGardaniFilter filter,
			CancellationToken token, string tranName);
		/// <summary>
		/// Maps a detail Guid back to a depot Guid.
		/// </summary>
		Task<System.Guid> GetDepotGuidAsync(System.Guid detailGuid, CancellationToken token, string tranName);
		/// <summary>
		/// Only this update takes a tryCount, and the token comes before it.
		/// </summary>
		Task<ReturnedSaveFuncInfo> UpdateTypeAsync(System.Guid guid, SanadType type, CancellationToken token, short tryCount, string tranName);
		Task<ReturnedSaveFuncInfo> UpdateDateAsync(System.Guid guid, System.DateTime date, CancellationToken token, string tranName);
		/// <summary>
		/// Both token and tranName have defaults, so it can be called with no arguments.
		/// </summary>
		Task<List<PacketParser.Records.AnbarGardani.AnbarGardaniEkhtetamRecord>> GetAllEkhtetamRecordsAsync(CancellationToken token = default, string tranName = "");
	}

}
