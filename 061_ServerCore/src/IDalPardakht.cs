/*
 * Stores WebPardakht rows. SaveAsync records the item with a userId, an ip string and an ENSource,
 * and its tryCount defaults to 10. Reads go by int Id, by Guid, by a list of ReadStatus values
 * with ChangeReadSt, Top and modified, or by a PaymentRequestModelcs filter.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.DepartmentApiModel.RequestModel;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalPardakht
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(short depId, long hashId, WebPardakht item, int userId, string ip, ENSource source, short tryCount = 10);

        Task<WebPardakht> LoadDataAsync(short DepId, int Id);

        /// <summary>
        /// The token is a nullable CancellationToken; in the filter overload it defaults to null
        /// and may be omitted.
        /// </summary>
        Task<List<WebPardakht>> GetAllAsync(short DepId, List<ReadStatus> status, bool ChangeReadSt, short Top, DateTime modified, CancellationToken? cancellationToken);

        Task<List<WebPardakht>> GetAllAsync(short DepId, PaymentRequestModelcs filter, CancellationToken? cancellationToken = null);

        Task<ReturnedSaveFuncInfo> FixAsync(ConnectionData connection, WebPardakht item);

        Task<WebPardakht> GetAsync(Guid guid, short depId);
    }
}
