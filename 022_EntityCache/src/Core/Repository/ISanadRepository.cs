/*
 * Declares the synced contract for SanadBusiness. It covers lookups by int sanadNo or by Guid with
 * a Document type, conversions between those keys, saves and removals that return
 * ReturnedSaveFuncInfo, and many date-ranged report reads. Most members end with a
 * CancellationToken and an optional tranName. Several report reads instead put tranName before the
 * token or give it no default, so their argument order differs from the rest.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface ISanadRepository : ISyncRepository<SanadBusiness>, IEditableDelivery
    {
        /// <summary>
        /// A sanad is addressed in two ways: by its int number, as in this overload, or by a Guid
        /// plus a Document type, as in the GetAsync overload that also takes LoadDets.
        /// </summary>
        Task<SanadBusiness> GetAsync(int sanadNo, CancellationToken token, string tranName = "");
        Task<SanadSt> GetSanadStBySanadNoAsync(int SanadNO, CancellationToken token, string tranName = "");
        /// <summary>
        /// Takes both the new sanadNo and an oldSanadNo, an old date as a string, a cashier Guid
        /// and a short mode. It returns an int rather than a ReturnedSaveFuncInfo.
        /// </summary>
        Task<int> UpdateVSanadDetailAsync(short mode, System.Guid asGuid, int sanadNo, int oldSanadNo, string oldDateSh, System.Guid cashierGuid, short tryCount, CancellationToken token, string tranName = "");
        /// <summary>
        /// GetSanadNoByGuidAsync and GetGuidBySanadNoAsync convert between the two keys in opposite
        /// directions. AsId_To_AsGuidAsync converts an int id plus a Document type to a Guid.
        /// </summary>
        Task<int> GetSanadNoByGuidAsync(Guid Guid, CancellationToken token, string tranName = "");
        Task<Guid> GetGuidBySanadNoAsync(int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> SanadSortAsync(CancellationToken token, string tranName = "");
        Task<int> NextIdAsync(CancellationToken token, string tranName = "");
        Task<bool> IsVSanadDetailAsync(int SanadNo, CancellationToken token, string tranName = "");
        Task<SanadSt> GetSanadStByGuidTypeAsync(Guid SanadGuid, Document SanadType, CancellationToken token, string tranName = "");
        Task<SanadBusiness> GetAsync(Guid SanadGuid, Document SanadType, bool LoadDets, CancellationToken token, string tranName = "");
        Task<IEnumerable<SanadReportBusiness>> GetAllAsync(SanadFilter filter, CancellationToken token, string tranName = "");
        /// <summary>
        /// Both GetAllRoznameSanadDetAsync overloads take tranName before the token and give it no
        /// default, so callers pass both, as in GetAllRoznameSanadDetAsync(d1, d2, "", token).
        /// </summary>
        Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token);
        Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(RoznameFilter filter, string tranName, CancellationToken token);
        Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(DateTime date1, DateTime date2, string tranName = "", CancellationToken token = default);
        Task<List<MoeinTafsilReportModel>> GetMoein2TafsilsRptAsync(DateTime date1, DateTime date2, System.Guid moeinGuid, string tranName = "", CancellationToken token = default);
        Task<List<MoeinTafsilReportModel>> GetTafsil2MoeinsRptAsync(DateTime date1, DateTime date2, System.Guid tafsilGuid, string tranName = "", CancellationToken token = default);
        Task<List<SanadDetRoznameKolBusiness>> GetTestTarazNameAsync(DateTime date, string tranName = "", CancellationToken token = default);
        Task<SanadBusiness> GetFromDbAsync(System.Guid sanadGuid, Document sanadType, CancellationToken token, string tranName = "");
        /// <summary>
        /// Every filter except level is nullable. tranName, maxCount and maxParalelThreads have no
        /// defaults, so each call passes all eleven arguments, as in GetAllGardeshSanadAsync(level,
        /// null, null, null, null, null, null, "", null, 4, token).
        /// </summary>
        Task<List<SanadDetReportBusiness>> GetAllGardeshSanadAsync(ENHesabLevel level, DateTime? date1, DateTime? date2, long? code1, long? code2, long? codeMoein, Guid? kolGuid, string tranName, int? maxCount, short maxParalelThreads, CancellationToken token);        
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, short tryCount, CancellationToken token, string tranName = "");
        Task<List<MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(DateTime date1, DateTime date2, string moeinCode1, string moeinCode2, string tafsilCode1, string tafsilCode2, CancellationToken token, string tranName = "");
        Task<List<SanadDetReportBusiness>> GetMoeinTafsilGardeshAsync(DateTime d1, DateTime d2, Guid tafsilGuid, string moeinCode1, string moeinCode2, string tranName, CancellationToken token);
        Task<Guid> AsId_To_AsGuidAsync(int asId, Document asType, CancellationToken token, string tranName = "");
        /// <summary>
        /// ChangeSanadNoAsync takes several old numbers as a List&lt;int&gt; and one new number.
        /// ChangeSanadStatusAsync takes its numbers as a single string, sansdNos.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ChangeSanadNoAsync(List<int> oldSanadNo, int newSanadNo, string description, DateTime date, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, SanadSt st, short tryCount, CancellationToken token, string tranName = "");        
        /// <summary>
        /// Here the two document types are passed as short values, not as Document like the other
        /// asGuid members.
        /// </summary>
        Task<int> CountOfAutoSanadWithDiffrentDateAsync(int sanadNo, DateTime dateM, Guid asGuid1, short asType1, Guid asGuid2, short asType2, CancellationToken token, string tranName="");
        Task<bool> CheckGhestAsync(System.Guid sanadGuid, CancellationToken token, string tranName = "");
        /// <summary>
        /// The trailing params array lets callers pass zero or more Document and Guid pairs after
        /// lst. A call that ends at lst passes an empty array, and neither tranName nor lst has a
        /// default.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(SanadBusiness item, EnSystem system, int oldSanadNo, CancellationToken token, string tranName, IEnumerable<ViewSanadDetailCoverBusiness> lst, params Tuple<Document, Guid>[] autoSanadItemsForSave);
        Task<decimal> GetBeforeAccountAsync(System.Guid tafsilGuid, System.Guid asGuid, Document asType, CancellationToken token, string tranName = "");
        Task<SanadBusiness> GetEkhtetamieSanadAsync(CancellationToken token, string tranName = "");
        Task<List<Sanad_DetBusiness>> GetSanadTempAsync(CancellationToken token, string tranName = "");
        Task<DateTime?> GetSanadBargashtDateAsync(decimal price, Guid debitTafsilGuid, Guid creditTafsilGuid, int sanadNo, CancellationToken token, string tranName = "");        
        Task<List<Sanad_DetBusiness>> GetSanadTemporaryAsync(CancellationToken token, string tranName = "");
        Task<IEnumerable<SanadGhestViewModel>> GetAllSanadGhestAsync(Guid sanadGuid, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> RemoveDuplicateSanadNoAsync(CancellationToken token, string tranName = "");
    }
}
