/*
 * Turns a message a worker has tried to send into the sent-box record that SaveSendSMSResultAsync
 * stores, writing its numbers as text. The list form sends each item through MapAsync.
 */
using PacketParser.Mapping;
using PacketParser.Payamak.Entities;
using PayamakService;

namespace LordaZo.Mapper.Mappers
{
    /// <summary>Maps a message a GSM worker has sent onto the sent-box record it is kept as.</summary>
    public class MessageDto_To_SMSSent : IItemAsyncMapper<Message, BaseSmsSent>
    {
        public Task<BaseSmsSent> MapAsync(string contextGuid, Message source, BaseSmsSent? destination = null, string tranName = "", CancellationToken token = default)
        {
            // A record that is passed in is reused, and only the fields below are overwritten;
            // without one, a new record is made.
            destination ??= new BaseSmsSent();
            destination.Message = source.Text;
            // Mobile is a long, so the stored number never has a leading zero, even if the outbox
            // text had one.
            destination.Number = source.Mobile.ToString();
            destination.SenderNumber = source.SenderNumber;
            destination.RefrencedIds = source.RefrenceID.ToString();
            destination.RefrenseAccountId = source.AccountId.ToString();
            destination.SendDateM = DateTime.Now;
            destination.ST = source.DeliveryStatus;
            return Task.FromResult(destination);
        }

        public Task<List<BaseSmsSent>> MapListAsync(string contextGuid, IEnumerable<Message> source, List<BaseSmsSent>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
