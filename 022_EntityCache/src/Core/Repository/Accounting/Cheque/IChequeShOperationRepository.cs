/*
 * Declares the data-access contract for ChequeShOperationBusiness records on top of the sync and
 * IEditableDelivery contracts. Besides a filtered list, a group of reads returns operations of one
 * cheque by its long code, split by kind. Other members set a sanad number by Guid, remove by
 * cheque Guid, read by date, or build reports by cheque Guid. Every member takes a
 * CancellationToken and a tranName string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Accounting.Cheque
{
    public interface IChequeShOperationRepository:ISyncRepository<ChequeShOperationBusiness>,IEditableDelivery
    {
        Task<IEnumerable<ChequeShOperationBusiness>> GetAllAsync(ChequeShOperationFilter filter,CancellationToken token,string tranName);
        /// <summary>
        /// Operations of the cheque with this code: its deposits since dateChange, its collections,
        /// its returns, and its payments in the given states.
        /// </summary>
        Task<IEnumerable<ChequeShOperationBusiness>> GetDepositsAsync(long code, CancellationToken token, string tranName, DateTime dateChange);
        /// <summary>
        /// Like GetDepositsAsync and GetBargashtiesAsync, this is keyed by the long cheque code
        /// rather than by a Guid.
        /// </summary>
        Task<IEnumerable<ChequeShOperationBusiness>> GetVosooliesAsync(long code, CancellationToken token, string tranName);
        Task<IEnumerable<ChequeShOperationBusiness>> GetBargashtiesAsync(long code, CancellationToken token, string tranName);
        /// <summary>
        /// Takes one ENCheckSHStatus value alongside the code.
        /// </summary>
        Task<IEnumerable<ChequeShOperationBusiness>> GetPardakhtiByStatusAsync(long code, PacketParser.Entities.ENCheckSHStatus status, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid,int sanadNo,CancellationToken token,string tranName);
        /// <summary>
        /// Takes a short tryCount and returns ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveByChequeGuidAsync(Guid chequeGuid,short tryCount,CancellationToken token,string tranName);
        Task<List<ChequeShInstantModel>> GetAllChequeShInstantAsync(DateTime dateM,CancellationToken token,string tranName);
        Task<IEnumerable<ChequeShOperationReportBusiness>> GetAllReportAsync(Guid chequeGuid,CancellationToken token,string tranName);
    }
}
