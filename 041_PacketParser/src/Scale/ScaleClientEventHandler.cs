/*
 * A process-wide singleton that raises OnMarkedAsRead with an order id by passing it to
 * Utilities.RaiseEventOnNewThread.
 */
using System;
using System.Threading.Tasks;

namespace PacketParser.Scale
{
    public class ScaleClientEventHandler
    {
        public static ScaleClientEventHandler Instance { get; } = new ScaleClientEventHandler();
        public Task OnMarkedAsReadAsync(int orderId)
        {
            return Utilities.RaiseEventOnNewThread(OnMarkedAsRead,
                                                  this,
                                                  orderId);
        }
        public event Func<object, int, Task> OnMarkedAsRead;
    }
}
