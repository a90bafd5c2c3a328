using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core
{
    /// <summary>
    /// Queue of pending shop requests for each department.
    /// </summary>
    public interface IDalWooPendingRequest
    {
        Task<List<WebWooPendingRequest>> GetAllAsync(short depId);
        Task<ReturnedSaveFuncInfo> SaveAsync(WebWooPendingRequest request);
        /// <summary>
        /// The request to delete is identified by the passed object.
        /// </summary>
        Task<ReturnedSaveFuncInfo> DeleteAsync(WebWooPendingRequest request);
        /// <summary>
        /// Up to count pending requests of a department that concern one kind of shop record (a customer's activation,
        /// an invoice's save; no request type concerns a product). A request is deleted once handled, so the stored ones
        /// are those not done.
        /// </summary>
        async Task<List<WebWooPendingRequest>> LoadAsync(WooEntityType entityType, bool done, short count, short depId) =>
            done ? new List<WebWooPendingRequest>() : (await GetAllAsync(depId) ?? new List<WebWooPendingRequest>())
                .Where(r => r.RequestType == WooRequestType.ذخیره_فاکتور ? entityType == WooEntityType.Factor
                    : r.RequestType == WooRequestType.فعال_سازی_شخص && entityType == WooEntityType.Customer)
                .Take(count).ToList();
    }
}
