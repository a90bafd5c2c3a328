/*
 * Declares the data-access contract for TafsilBusiness records on top of the sync and
 * IEditableDelivery contracts. It offers lookups by code, by HesabType plus code, and by EnSystem
 * with a filter. It also covers code suggestion within a group, bulk and single saves, updates by
 * a decimal change, account totals, a Guid-to-decimal account map and an existence check over
 * Guids. Every member takes a CancellationToken and a tranName string, named tanName in
 * NextCodeInGroupAsync.
 */
using System;
using System.Collections.Concurrent;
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
    public interface ITafsilRepository:ISyncRepository<TafsilBusiness>,IEditableDelivery
    {
        Task<TafsilBusiness> GetAsync(long tafsilCode,CancellationToken token,string tranName);
        Task<string> NextTafsilSayerAsync(Guid ParentGuid,CancellationToken token,string tranName);
        /// <summary>
        /// accountChange is a decimal and a short tryCount is passed, the same shape as
        /// UpdateSumAghsatAsync.
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid,decimal accountChange,short tryCount,CancellationToken token,string tranName);
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilBusiness> list,CancellationToken token,string tranName);
        Task<TafsilBusiness> GetByTypeAndCodeAsync(HesabType hesabType,long code,CancellationToken token,string tranName);
        Task<ReturnedSaveFuncInfo> UpdateSumAghsatAsync(Guid guid,decimal accountChange,short tryCount,CancellationToken token,string tranName);
        Task<ReturnedSaveFuncInfoWithValue<long>> NextCodeInGroupAsync(Guid tfGuid,EnSuggestionType suggestionMode,CancellationToken token,string tanName);
        Task<decimal> TotalAccountAsync(HesabType type,CancellationToken token,string tranName);
        Task<IEnumerable<TafsilBusiness>> GetAllAsync(EnSystem system,TafsilFilter filter,CancellationToken token,string tranName);
        /// <summary>
        /// The result is a ConcurrentDictionary from Guid to decimal, so callers may read and
        /// update it from several threads.
        /// </summary>
        Task<ConcurrentDictionary<Guid,decimal>> GetAccountsAsync(CancellationToken token,string tranName);
        /// <summary>
        /// Unlike SaveRangeAsync, this takes a bool updateAccount and a short tryCount.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil,bool updateAccount,short tryCount,CancellationToken token,string tranName);
        /// <summary>
        /// Takes a List of Guids and returns a List of Guids.
        /// </summary>
        Task<List<Guid>> CheckExistAsync(List<Guid> lst,CancellationToken token,string tranName);
        Task<IEnumerable<Business.Accounting.Coding.TafsilMicroBusiness>> GetAllMicroAsync(bool? status, string tranName, CancellationToken token);


    }
}
