/*
 * Copies a Message into an SmsOutBox record field by field: account, delivery status, text, mobile
 * number, ID, reference ID and sender number. Lists are mapped by handing this same mapper to the
 * shared MapListAsync extension. Any failure is logged and then rethrown.
 */
using PacketParser;
using PacketParser.Mapping;
using PayamakDalCore.Business;
using PayamakService;

namespace LordaZo.Mapper.Mappers
{
    public class MessageDto_To_SmsOutBox : IItemAsyncMapper<Message, SmsOutBox>
    {
        public Task<SmsOutBox> MapAsync(string contextGuid, Message source, SmsOutBox? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A destination supplied by the caller is filled in place, and a new SmsOutBox is
                // created only when none is passed.
                destination ??= new SmsOutBox();
                destination.AccountId = source.AccountId;
                destination.Delivery = source.DeliveryStatus;
                destination.Message = source.Text;
                destination.Number = source.Mobile.ToString();
                destination.ID = source.ID;
                destination.RefrencedId = source.RefrenceID;
                // A null or empty sender is stored as "-1", so an input of "" becomes "-1".
                destination.SenderNumber = string.IsNullOrEmpty(source.SenderNumber) ? "-1" : source.SenderNumber;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // Rethrowing after the log entry still lets the caller see the failure.
                throw;
            }
        }
  
        public Task<List<SmsOutBox>> MapListAsync(string contextGuid, IEnumerable<Message> source, List<SmsOutBox>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this,  destination, tranName);
        }
    }
}
