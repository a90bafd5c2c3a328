using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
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
    }
}
