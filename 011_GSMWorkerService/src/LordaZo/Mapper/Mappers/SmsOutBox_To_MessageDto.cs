/*
 * Turns an outbox row into the Message a GSM worker sends; GsmWorkersService calls it on each row
 * that NextMessageAsync returns. The list form runs each row through MapAsync.
 */
using PacketParser;
using PacketParser.Mapping;
using PacketParser.Payamak.Entities;
using PayamakService;

namespace LordaZo.Mapper.Mappers
{
    /// <summary>Maps an outbox record onto a message to send (the other way of MessageDto_To_SmsOutBox).</summary>
    public class SmsOutBox_To_MessageDto : IItemAsyncMapper<BaseSmsOutBox, Message>
    {
        public Task<Message> MapAsync(string contextGuid, BaseSmsOutBox source, Message? destination = null, string tranName = "", CancellationToken token = default)
        {
            destination ??= new Message();
            // Keeping the row's ID lets SaveSendSMSResultAsync delete the outbox row after
            // sending; it deletes only when ID is above 0 and DeliveryStatus is true.
            destination.ID = source.ID;
            destination.AccountId = source.AccountId;
            destination.Text = source.Message;
            destination.Mobile = source.Number.ParseToLong(0);
            destination.SenderNumber = source.SenderNumber;
            destination.RefrenceID = source.RefrencedId;
            destination.DeliveryStatus = source.Delivery;
            // Replaces the DateTime.Now that a new Message starts with by the row's own date.
            destination.Date = source.DateM;
            return Task.FromResult(destination);
        }

        public Task<List<Message>> MapListAsync(string contextGuid, IEnumerable<BaseSmsOutBox> source, List<Message>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
