using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;

namespace PacketParser.Entities
{
    /// <summary>
    /// The delivery members ISyncFromClient2Server asks for; the bookkeeping is DeliveryBookkeeping's.
    /// </summary>
    public partial class WebPrdVahed
    {
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            token.ThrowIfCancellationRequested();
            DeliveryBookkeeping.SetDelivery(this, Guid, del);
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            token.ThrowIfCancellationRequested();
            DeliveryBookkeeping.SetSaveResult(this, Guid, item);
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        /// <summary>
        /// A packet entity keeps no store of unsent records and no channel to the server; as on
        /// WebCus, sending is done by the business layer, not here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
        {
            throw new NotImplementedException();
        }
    }
}
