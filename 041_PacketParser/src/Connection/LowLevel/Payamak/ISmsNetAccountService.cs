/*
 * Contract for looking up, listing, saving and deleting SMS sending accounts and for checking an
 * account's credit as a decimal. Accounts are found by integer id or by sender number; those two
 * lookups take no cancellation token, while the others do.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Payamak.Entities;

namespace PacketParser.Connection.LowLevel.Payamak
{
    public interface ISmsNetAccountService
    {
        Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByIdAsync(int id);
        Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByNumberAsync(string senderNumber);
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>>>
            GetAllAsync(CancellationToken token);
        Task<ReturnedSaveFuncInfo> SaveAsync(
            BaseSmsNetAccount item,
            CancellationToken token);

        Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token);
        Task<ReturnedSaveFuncInfoWithValue<decimal>> CheckAccountCreditAsync(int accountId, CancellationToken token);
    }
}
