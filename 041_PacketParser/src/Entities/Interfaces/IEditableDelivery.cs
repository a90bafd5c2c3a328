/*
 * Declares one cancellable async method that applies a WebDelivery.
 */
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Interfaces
{
    public interface IEditableDelivery
    {
        /// <summary>
        /// The defaults written here apply to every call made through IEditableDelivery, whatever
        /// defaults the implementing method declares.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "");
    }


}
