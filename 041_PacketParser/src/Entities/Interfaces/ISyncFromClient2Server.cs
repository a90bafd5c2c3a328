/*
 * Combines the delivery fields and SetDeliveryAsync with three more async operations. T must be a
 * class that carries a Guid through IHasJustGuid.
 */
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// Resieved Entity on Server
    /// </summary>
    public interface ISyncFromClient2Server<T> : IDeliverableEntity, IEditableDelivery where T : class, IHasJustGuid
    {
        /// <summary>
        /// Unlike in SetDeliveryAsync, tryCount and tranName have no defaults here, so every caller
        /// must pass them.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName);
        Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask);
        Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority);
    }
}
