/*
 * Declares an awaitable UI notification with a title, a message and a ReturnedState, shown for a
 * duration that defaults to 30000.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace EntityCache.Interfaces
{
    public interface IUiNotificationFactory
    {
        Task DisplayAsync(string title, string message, ReturnedState status, CancellationToken token,
            int duration = 30000);
    }
}
