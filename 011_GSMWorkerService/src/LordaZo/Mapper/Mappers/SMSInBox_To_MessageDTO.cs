/*
 * Turns an inbox record into a Message, taking the account from NetAccountId and copying the text
 * and date. The inbox number is used both as the sender and, through ParseToLong, as the mobile
 * value. Lists reuse this mapper through the MapListAsync extension, and errors are logged and
 * rethrown.
 */
using PacketParser;
using PacketParser.Mapping;
using PayamakDalCore.Business;
using PayamakService;
using PacketParser.Payamak.Entities;

namespace LordaZo.Mapper.Mappers
{
    public class SMSInBox_To_MessageDTO : IItemAsyncMapper<BaseSmsInBox, Message>
    {
        public Task<Message> MapAsync(string contextGuid, BaseSmsInBox source, Message? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Any destination passed in is replaced rather than filled, so every call returns
                // a fresh Message, and its reference ID is always 0.
                destination = new PayamakService.Message
                {
                    AccountId = source.NetAccountId,
                    Text = source.Message,
                    Mobile = source.Number.ParseToLong(0),
                    ID = source.ID,
                    RefrenceID = 0,
                    SenderNumber = source.Number,
                    Date = source.DateM
                };
                // Every mapped Message has its send result set to false before it is returned.
                destination.SendResult.SetResult(false);

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public Task<List<Message>> MapListAsync(string contextGuid, IEnumerable<BaseSmsInBox> source, List<Message>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
