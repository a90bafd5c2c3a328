using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace FormCustom.Notification
{
    /// <summary>
    /// A notice pop-up as SimpleNotificationFactory keeps it: what it shows, whether it is gone, and the
    /// refresh of an open one in place. Written from its implementer (FrmSimpleNotification).
    /// </summary>
    public interface IUiNotification
    {
        string Title { get; }
        string Message { get; }
        ReturnedState Status { get; }
        bool IsDisposed { get; }

        Task UpdateMessageAsync(string title, string message, ReturnedState icon, int duration = 10000,
            CancellationToken token = default);

        Task UpdateMessageAsync(string title, string message, ReturnedState icon, int duration,
            CancellationToken cancellationToken, Action clickAction, Action doubleClickAction);
    }
}
