/*
 * Stores WebReception rows. SaveAsync records an item with depUserId, hashId and an ENSource.
 * Reads go by int Id, by Guid, by a ReadStatus list with ChangeReadST, Modified and top, or by a
 * RecptionRequestModelcs filter.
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
    public interface IDalReception
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(short depId, int depUserId, long hashId, ENSource _source, WebReception item);

        Task<WebReception> LoadDataAsync(short DepId, int Id);

        Task<List<WebReception>> GetAllAsync(short DepId, List<ReadStatus> ST, bool ChangeReadST, DateTime Modified, CancellationToken cancellationToken, int top);

        Task<List<WebReception>> GetAllAsync(short DepId, RecptionRequestModelcs filter, CancellationToken cancellationToken);

        /// <summary>
        /// Takes a ConnectionData instead of a depId, and returns a plain Task with no result.
        /// </summary>
        Task FixAsync(ConnectionData connection, WebReception item);

        Task<WebReception> GetAsync(Guid guid, short depId);
    }
}
