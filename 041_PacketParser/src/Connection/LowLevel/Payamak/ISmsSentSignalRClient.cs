/*
 * Contract for a SignalR client over BaseSmsSent records. It covers single and listed reads, a
 * filtered search, saving, deletion of a list of int ids, an overall count, today's count for one
 * sender number, and long referenced ids for an account.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel.Payamak
{
    public interface ISmsSentSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<BaseSmsSent>> GetAsync(int id);
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync();
        /// <summary>
        /// Returns a bare Dictionary of short keys to long counts, not wrapped in
        /// ReturnedSaveFuncInfoWithValue like the other calls, so there is no wrapper to inspect
        /// for failure.
        /// </summary>
        Task<Dictionary<short, long>> GetAllCountDeliverStatus(CancellationToken token);
        /// <summary>
        /// Overload of the parameterless GetAllAsync that takes no token; both dates are nullable,
        /// so either end of the range may be passed as null.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync(
        string number, DeliveryStatus deliverySt, string message, string senderNumber, DateTime? date1, DateTime? date2);
        Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsSent item, CancellationToken token);
        Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<int>> CountSentTodayMessagesAsync(string senderNumber, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<List<long>>> GetRefrensedIdsAsync(int accid, int count);
    }
}
