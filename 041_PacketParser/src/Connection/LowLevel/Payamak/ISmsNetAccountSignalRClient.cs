/*
 * Contract for a SignalR client over BaseSmsNetAccount entries: lookup by int id or by sender
 * number, listing, saving, and deleting by id. The list, save and delete calls take a
 * CancellationToken.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Payamak.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel.Payamak
{
    public interface ISmsNetAccountSignalRClient : IGenericSignalRClient
    {
        /// <summary>
        /// This lookup and GetByNumberAsync take no CancellationToken and no tranName, so a caller
        /// has no way to cancel them through a token.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByIdAsync(int id);
        Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByNumberAsync(string senderNumber);
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>>> GetAllAsync(CancellationToken token);
        Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsNetAccount item, CancellationToken token);
        Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token);
    }
}
