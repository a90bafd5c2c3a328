/*
 * Declares the synced store for ViewCheckShBusiness. It has a filtered read, an A2re check and
 * read, batch state changes over a List<ViewCheckShBusiness>, a forced status update and a summary
 * read. Every state change returns a plain ReturnedSaveFuncInfo, and each takes dateM and sanadNo
 * except Ebtal2PardakhtaniAsync.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IViewCheckShRepository : ISyncRepository<ViewCheckShBusiness>, IEditableDelivery
    {
        Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(ENCheckSHStatus? status, DateTime? date1, DateTime? date2, CancellationToken token, string tranName = "");
        Task<bool> CheckSHA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName = "");
        /// <summary>
        /// Takes no CancellationToken, but unlike the matching ViewCheckM read, its tranName
        /// defaults to an empty string.
        /// </summary>
        Task<EntityCache.Business.Accounting.Cheque.Pardakhtcheque.PardakhtChequeSHA2reBusiness> GetA2reAsync(Guid guid, string tranName = "");
        Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> BargashtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> PardakhtShode2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> Bargashty2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> Ebtal2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, CancellationToken token, string tranName = "");
        /// <summary>
        /// Takes one cheque Guid and an ENCheckSHStatus directly instead of a config object.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(Guid chequeGuid, ENCheckSHStatus status, CancellationToken token, string tranName = "");
        Task<IEnumerable<ChequeSHSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName = "");
    }
}
