/*
 * Contract for a SignalR client over the BaseSmsOutBox queue. It fetches the next message for a
 * sender number and sender type, saves, counts, deletes a list of int ids, updates delivery status
 * by referenced id, lists by date range and selects an account id.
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
    public interface ISmsOutBoxSignalRClient : IGenericSignalRClient
    {
        /// <summary>
        /// Takes no CancellationToken, so a caller cannot cancel this request through a token.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>> NextMessageGsmAsync(string senderNumber, EnSmsSenderType _type);
        /// <summary>
        /// The token defaults to default(CancellationToken), which can never be cancelled, so
        /// callers who omit it get an uncancellable save.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsOutBox item, CancellationToken token = default);
        Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token);
        Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list, CancellationToken token);
        Task<ReturnedSaveFuncInfo> UpdateDeliveryStatusAsync(int deliverySt, long refrencedId, CancellationToken token);
        /// <summary>
        /// The range runs from date1 to date2, and st is true when omitted; the token comes first
        /// here, unlike the other calls.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>> GetAllAsync(CancellationToken token, DateTime date1, DateTime date2, bool st = true);
        Task<ReturnedSaveFuncInfoWithValue<List<string>>> GetAllScadulingDateShAsync();
        Task<ReturnedSaveFuncInfoWithValue<int>> SelectAccountIdAsync(CancellationToken token);
    }
}
