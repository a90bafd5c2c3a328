/*
 * Stores WebOrder rows, with a temporary order alongside the final one. SaveTempAsync stores an
 * order against a customer Guid, and GetTempAsync reads a temporary order by its order Guid.
 * SaveAsync writes the final order with a WebContextHolder and ConnectionData, and passes a
 * DeleteTempOrder flag to the implementation. Reads go by int Id, by Guid, by Document type with a
 * WpRefrencedId string, by read status, by an OrderRequestModelcs filter, or by tafsilGuid.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel.RequestModel;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalOrder
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebContextHolder context, ConnectionData connection, WebOrder Item, bool DeleteTempOrder);

        Task<ReturnedSaveFuncInfo> SaveTempAsync(ConnectionData connection, Guid CusGuid, WebOrder Item);

        Task<WebOrder> LoadDataAsync(short depId, int Id);

        /// <summary>
        /// hId and HType default to 0, so a call may pass only depId and item.
        /// </summary>
        Task FixAsync(short depId, WebOrder item, int hId = 0, short HType = 0);

        /// <summary>
        /// top is a short here, while the other listing overload takes an int top.
        /// </summary>
        Task<List<WebOrder>> GetNotDeliveredAsync(short depId, ReadStatus status, bool changeReadST, short top, CancellationToken token);

        Task<WebOrder> GetTempAsync(short depId, Guid orderGuid);

        Task<WebOrder> LoadDataAsync(short depId, Guid guid);

        Task<WebOrder> LoadDataAsync(short depId, Document orderType, string WpRefrencedId);

		Task<WebOrder> GetAsync(short DepID, Guid OrderGuid);

        Task<List<WebOrder>> GetAllAsync(short depId, List<ReadStatus> status, bool changeReadST, DateTime modified, CancellationToken token, int top);

        Task<List<WebOrder>> GetAllAsync(short depId, OrderRequestModelcs filter, CancellationToken token);

        Task<List<WebOrder>> GetAllByTafsilGuidAsync(short depId, Guid tafsilGuid);
    }
}
