/*
 * Declares the template calls of an SMS hub client, namely listing, fetching by id, saving and
 * deleting; reads wrap their result in ReturnedSaveFuncInfoWithValue, writes return only
 * ReturnedSaveFuncInfo, and each call takes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Payamak.Entities;

namespace PacketParser.Payamak.Interfaces
{
    /// <summary>
    /// The SMS service's template hub client.
    /// </summary>
    public interface ISmsTemplateSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsTemplate>>> GetAllAsync(CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<BaseSmsTemplate>> GetAsync(int id, CancellationToken token);
        Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsTemplate item, CancellationToken token);
        Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token);
    }
}
