using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;

namespace PacketParser.Entities
{
    /// <summary>
    /// Delivery and save-result bookkeeping of the record, as ISyncFromClient2Server asks for it.
    /// A report or response for another Guid leaves the record as it is.
    /// </summary>
    public partial class WebAghsatShakhsi
    {
        /// <summary>
        /// Stores the client's delivery report: a delivered record becomes ClientReceived, a
        /// failed one ReceivedInClientFailed; the delivery time is the local time of the call.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            token.ThrowIfCancellationRequested();
            var ret = new ReturnedSaveFuncInfo();
            if (del == null || del.Guid != Guid)
                return Task.FromResult(ret);
            ServerStatus = del.DeliveryStatus ? ServerStatusForClient.ClientReceived : ServerStatusForClient.ReceivedInClientFailed;
            DeliveryDate = DateTime.Now;
            DeliveryId = del.DeliveryId;
            DeliveryMessage = del.Message;
            DeliveryShortMessage = del.ShortMessage;
            return Task.FromResult(ret);
        }

        /// <summary>
        /// Stores the server's answer to a save: an accepted record becomes ServerAccepted, a
        /// rejected one goes back to ClientSending so that it is sent again.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var ret = new ReturnedSaveFuncInfo();
            if (item == null || item.Guid != Guid)
                return Task.FromResult(ret);
            HostRefrenced = item.HostRefrenced;
            ServerStatus = item.SaveResultStatus ? ServerStatusForClient.ServerAccepted : ServerStatusForClient.ClientSending;
            DeliveryMessage = item.Message;
            DeliveryShortMessage = item.Shortmessage;
            return Task.FromResult(ret);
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
