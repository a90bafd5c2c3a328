/*
 * Sends an SMS asynchronously given a status, an account id, the message text and a mobiles
 * string; the cancellation token is optional.
 */
using PacketParser.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.BusinessLayer.Interfaces
{
    public interface IMessageSender
    {
        Task SendSmsAsync(PayamakSendStatus sellAccountStatus, int account_Id, string message, string mobiles, CancellationToken token = default);
    }
}
