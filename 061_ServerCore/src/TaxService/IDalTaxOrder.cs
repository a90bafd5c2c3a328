/*
 * Declares asynchronous tax order storage: reading orders not yet delivered for one tax client,
 * and inserting or updating one order under a department id and a user id.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Accounting.TaxService;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.TaxService
{
    public interface IDalTaxOrder
    {
        Task<List<TaxOrder>> GetNotDeliveredAsync(string taxClientId);
        /// <summary>
        /// Insert returns an int along with the save result, while update returns only the save
        /// result.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<int>> InsertAsync(short depId, int userId,TaxOrder item, CancellationToken token);
        Task<ReturnedSaveFuncInfo> UpdateAsync(short depId, int userId, TaxOrder item, CancellationToken token);
    }
}
