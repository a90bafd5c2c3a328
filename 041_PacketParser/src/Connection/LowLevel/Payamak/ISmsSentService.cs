/*
 * Contract over the store of SMS messages already sent: fetch by id, list everything or filter by
 * number, delivery status, text, sender and date range, save, delete in bulk, and count overall or
 * for today per sender. It also returns long referenced ids for an account and finds messages
 * sharing a reference Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;

namespace PacketParser.Connection.LowLevel.Payamak
{
    public interface ISmsSentService
    {
        Task<ReturnedSaveFuncInfoWithValue<BaseSmsSent>> GetAsync(
            int id,
            CancellationToken token);

        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync(
            CancellationToken token);

        /// <summary>
        /// The counts come back as a dictionary from a short key to a long total.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<Dictionary<short, long>>> GetAllCountDeliverStatus(
           CancellationToken token);
        /// <summary>
        /// The delivery status and both dates are nullable, so each of these filters can be passed
        /// as null.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync(
            string number,
            DeliveryStatus? deliverySt,
            string message,
            string senderNumber,
            DateTime? date1,
            DateTime? date2,
            CancellationToken token);
        Task<ReturnedSaveFuncInfo> SaveAsync(
            BaseSmsSent item,
            CancellationToken token);

        Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list, CancellationToken token);

        Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<int>> CountSentTodayMessagesAsync(string senderNumber, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<List<long>>> GetRefrensedIdsAsync( int accid,int count,CancellationToken token);

        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllByRefrenceGuidAsync(
            Guid refrenceGuid,
            CancellationToken token);
    }

}
