/*
 * Contract for stored SMS templates: list all, fetch one by integer id, save one and delete one by
 * id, each call async with a cancellation token and a ReturnedSaveFuncInfo result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Payamak.Entities;

namespace PacketParser.Connection.LowLevel.Payamak
{
    public interface ISmsTemplateService
    {
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsTemplate>>> GetAllAsync(
            CancellationToken token);

        Task<ReturnedSaveFuncInfoWithValue<BaseSmsTemplate>> GetAsync(
            int id,
            CancellationToken token);

        Task<ReturnedSaveFuncInfo> SaveAsync(
            BaseSmsTemplate item, CancellationToken token);

        Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token);
    }
}
