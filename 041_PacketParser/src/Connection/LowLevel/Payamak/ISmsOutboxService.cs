/*
 * Contract for the queue of outgoing SMS messages: callers save one message or a batch, pull the
 * next message for a sender number and sender type, report delivery back against a referenced id,
 * and can count, list by date range, delete rows and read the scheduled dates.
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
    public interface ISmsOutboxService
    {
        Task<ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>>
            NextMessageGsmAsync(string senderNumber,
            EnSmsSenderType _type,
            CancellationToken token);
        /// <summary>
        /// Saving one message yields a list of integer ids; an omitted token becomes a default
        /// CancellationToken, which is never cancelled.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<List<int>>>
            SaveAsync(
            BaseSmsOutBox item,
            CancellationToken token = new CancellationToken());

        Task<ReturnedSaveFuncInfo>
            SaveRangeAsync(
            List<BaseSmsOutBox> items,
            CancellationToken token = new CancellationToken());

        Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token);
        Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list, CancellationToken token);
        /// <summary>
        /// The delivery status is a plain int and the message is matched by a long referenced id,
        /// not by its own int id.
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateDeliveryStatusAsync(
            int deliverySt,
            long refrencedId,
            CancellationToken token);

        // مقداری پارامتر باهاش پاس داده می شه که تابع ژنریک رو شخصی سازی کنه
        // مثلا بشه یه تاریخ آغاز و پایان برای تاریخ ایجاد پیغام مشخص کرد
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>> GetAllAsync(
           CancellationToken token,
           DateTime? date1,
           DateTime? date2,
           bool st);

        Task<ReturnedSaveFuncInfoWithValue<List<string>>> GetAllScadulingDateShAsync(CancellationToken token);

        Task<ReturnedSaveFuncInfoWithValue<int>> SelectAccountIdAsync(CancellationToken token);
    }
}
