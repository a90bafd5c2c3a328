/*
 * Wraps a single UI notification factory so it can be passed around as one object.
 */
namespace EntityCache.Interfaces.Notification
{
    public class NotificationAggregator
    {
        public NotificationAggregator(IUiNotificationFactory notif)
        {
            this.Notification = notif;
        }

        public IUiNotificationFactory Notification { get; set; }
    }
}
