/*
 * Declares the data-access contract for ChequeMOperationBusiness records on top of the sync and
 * IEditableDelivery contracts. Several members are keyed by a cheque Guid: ordinal lookup and
 * shifting, removal and reports. Others set a sanad number on one record by its Guid, batch-update
 * Guid and short pairs, or read by date. Writes return ReturnedSaveFuncInfo, and every member
 * takes a CancellationToken and a tranName string.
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
    public interface IChequeMOperationRepository:ISyncRepository<ChequeMOperationBusiness>,IEditableDelivery
    {
        /// <summary>
        /// The ordinal is a short, the same type that IncreaseOrinalAsync takes and that the tuples
        /// of UpdateDataBaseOperationsAsync carry.
        /// </summary>
        Task<short> GetNextOrdinalAsync(Guid chequeGuid,CancellationToken token,string tranName);
        Task<IEnumerable<ChequeMOperationBusiness>> GetAllAsync(ChequeMOperationFilter filter,CancellationToken token,string tranName);
        Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid,int sanadNo,CancellationToken token,string tranName);
        Task<ReturnedSaveFuncInfo> RemoveByChequeGuidAsync(Guid chequeGuid,short tryCount,CancellationToken token,string tranName);
        Task<IEnumerable<ChequeMOperationReportBusiness>> GetAllReportAsync(Guid chequeGuid,CancellationToken token,string tranName);
        Task<ReturnedSaveFuncInfo> IncreaseOrinalAsync(Guid chequeGuid,short orinal,CancellationToken token,string tranName);
        /// <summary>
        /// Each tuple pairs a Guid with a short, and the whole list goes in one call.
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateDataBaseOperationsAsync(List<Tuple<Guid,short>> tuples,CancellationToken token,string tranName);
        /// <summary>
        /// Takes two cheque Guids, chequeMojodGuid and chequeVagozarGuid, and returns a List of
        /// MoghayeratChequeAvalDoreModel.
        /// </summary>
        Task<List<MoghayeratChequeAvalDoreModel>> GetAllAvalDoreMoghyerat(Guid chequeMojodGuid,Guid chequeVagozarGuid,CancellationToken token,string tranName);
        Task<List<ChequeMInstantModel>> GetAllChequeMInstantAsync(DateTime dateM,CancellationToken token,string tranName);
        
    }
}
