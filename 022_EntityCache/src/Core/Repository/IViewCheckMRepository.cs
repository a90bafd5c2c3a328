/*
 * Declares the synced store for ViewCheckMBusiness. It has a filtered read, an A2re check plus a
 * read and save, and batch state changes that each take a List<ViewCheckMBusiness>. Most state
 * changes also take a dateM and an int sanadNo; EbtalAsync, Batel2MojoodAsync and ElamTahvilAsync
 * take neither. Several changes return ReturnedSaveFuncInfoWithValue<int>, so their callers get an
 * int back along with the result.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Configs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IViewCheckMRepository : ISyncRepository<ViewCheckMBusiness>, IEditableDelivery
    {
        Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(ENUMCheck? status, Guid? pardazandeGuid, DateTime? dateSarresid1, DateTime? dateSarresid2, CancellationToken token, string tranName = "");
        Task<bool> CheckMA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName = "");
        /// <summary>
        /// GetByGuidChequeAsync and SaveA2reAsync take no CancellationToken, and their tranName has
        /// no default, so callers pass it. SaveA2reAsync takes a short tryCount instead.
        /// </summary>
        Task<EntityCache.Business.Accounting.Cheque.Receptioncheque.ReceptionChequeMA2reBusiness> GetByGuidChequeAsync(Guid guidCheque, string tranName);
        Task<ReturnedSaveFuncInfo> SaveA2reAsync(EntityCache.Business.Accounting.Cheque.Receptioncheque.ReceptionChequeMA2reBusiness item, short tryCount, string tranName);
        /// <summary>
        /// VagozarKardanAsync and NaghdKardanAsync are the only state changes that take an extra
        /// Guid before dateM. Of the two, only VagozarKardanAsync returns an int value.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<int>> VagozarKardanAsync(List<ViewCheckMBusiness> checkList, System.Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfoWithValue<int>> BargashtZadanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> NaghdKardanAsync(List<ViewCheckMBusiness> checkList, System.Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfoWithValue<int>> VosolKardanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        /// <summary>
        /// Takes a date and sanadNo like its neighbours but returns a plain ReturnedSaveFuncInfo
        /// with no int.
        /// </summary>
        Task<ReturnedSaveFuncInfo> OdatBargashtiAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfoWithValue<int>> Bargashty2GhablAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfoWithValue<int>> Vagozar2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfoWithValue<int>> Naghd2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> Batel2MojoodAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfoWithValue<int>> Vosol2VagozarAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> ElamTahvilAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName = "");
        Task<Guid> GetBankVagozarGuidAsync(Guid chequeGuid, CancellationToken token, string tranName = "");
        /// <summary>
        /// Takes its whole input as one ViewChequeMForceUpdateConfig, whereas the ViewCheckSh store
        /// takes a Guid and a status directly.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(ViewChequeMForceUpdateConfig config, CancellationToken token, string tranName = "");
        Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName = "");
    }
}
