/*
 * Pops up queued notification toasts one at a time. The public method picks an icon bitmap for the
 * notification kind and hands it to a private async method. That method drops a message that
 * repeats the last one, queues the rest, and when a popup is requested shows every queued item in
 * turn, pausing for each item's display seconds. The static queue and last-message text are shared
 * by all calls, so messages queued with the popup off wait for a later call that turns it on. The
 * async call is not awaited, so the public method returns at its first delay.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using FormCustom.Properties;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace FormCustom.ExtendedControls.Notification
{
    public class NotificationManager
    {
        /// <summary>
        /// Trimmed text of the last queued message. A later call with the same non-empty text is
        /// dropped until this is reset to "" after the queue drains, so repeats queued with the
        /// popup off stay suppressed.
        /// </summary>
        private static string _lastMessage = "";


        public static void MessageBoxShowByNotif(bool showPopUp, EnNotification notificationEnum, string msg, string title = "", short secondTimeForDisplay = 3)
        {
            try
            {
                // Kinds with no listed case fall back to the StartSync icon.
                var image = notificationEnum switch
                {

                    EnNotification.Information => Resources.information.ToBitmap(),
                    EnNotification.Error => Resources.error1.ToBitmap(),
                    EnNotification.Exclamtion => Resources.exclamtion.ToBitmap(),
                    EnNotification.Cancel => Resources.cancel.ToBitmap(),
                    EnNotification.question => Resources.question.ToBitmap(),
                    EnNotification.Ok => Resources.ok.ToBitmap(),
                    EnNotification.EndSync => Resources.EndSync.ToBitmap(),
                    EnNotification.Syncing => Resources.Syncing.ToBitmap(),
                    EnNotification.StartSync => Resources.StartSync.ToBitmap(),
                    EnNotification.Buffer => Resources.Buffer.ToBitmap(),
                    _ => Resources.StartSync.ToBitmap()
                };

                if (string.IsNullOrEmpty(title))
                {
                    // A blank title becomes one space; a title under two characters is later
                    // swapped for the brand line.
                    title = " ";
                }
                MessageBoxShowByNotifNew(showPopUp, msg, title, secondTimeForDisplay, image);

            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");

            }
        }

        /// <summary>
        /// Holds messages awaiting display. It is filled on every call and emptied only by a call
        /// that shows popups.
        /// </summary>
        private static readonly Queue<NotificationModel> QueueNotifs = new Queue<NotificationModel>();

        private static async Task MessageBoxShowByNotifNew(bool showPopup, string msg, string title, short secondTimeForDisplay = 5, Image image = null)
        {

            var image2 = image ?? Resources.information.ToBitmap();
            var trimMessage = msg.Trim();
            // Only text holding both '[' and ']' goes through translation; other text is just
            // trimmed.
            if (msg.Contains("[") && msg.Contains("]"))
            {
                trimMessage = Utilities.GetTranslate(msg).Trim();
            }

            if (trimMessage != "" && _lastMessage == trimMessage)
            {
                return;
            }

            _lastMessage = trimMessage;
            try
            {
                // An empty message is not queued, but with the popup on, the loop still shows
                // earlier queued items.
                if (trimMessage != "")
                {
                    QueueNotifs.Enqueue(new NotificationModel
                    {
                        Message = trimMessage,
                        Title = Utilities.GetTranslate(title).Trim(),
                        Image = image2,
                        DurationTime = secondTimeForDisplay
                    });

                }
                if (!showPopup)
                {
                    return;
                }
                // Each popup is followed by an await of its display time. Three items of 3 seconds
                // each show at about 0, 3 and 6 seconds, and the loop ends near 9 seconds.
                while (QueueNotifs.Count > 0)
                {
                    var queueItem = QueueNotifs.Dequeue();

                    // Height grows 12 px per started 22 characters: a 50-character message gives
                    // 75 + (50/22 + 1) * 12 = 111 px. Delay converts seconds to milliseconds.
                    var clsNotif = new ClsNotif
                    {
                        Image = queueItem.Image,
                        TitleText = queueItem.Title,
                        ContentText = queueItem.Message,
                        IsRightToLeft = true,
                        ImageSize = new Size
                        {
                            Height = 50,
                            Width = 50
                        },
                        TitleFont = new Font(new FontFamily("PeydaWeb"), 8),
                        AnimationDuration = 1000,
                        BodyColor = Color.FromArgb(187, 226, 243),
                        BorderColor = Color.FromArgb(187, 226, 243),
                        ContentFont = new Font(new FontFamily("PeydaWeb ExtBd"), 10),
                        ContentPadding = new System.Windows.Forms.Padding
                        {
                            All = 5
                        },
                        HeaderColor = Color.FromArgb(187, 226, 243),
                        HeaderHeight = 15,
                        ImagePadding = new System.Windows.Forms.Padding
                        {
                            Left = 10,
                            Bottom = 5
                        },
                        ShowCloseButton = true,
                        ShowGrip = true,
                        Size = new Size
                        {
                            Height = 75 + (queueItem.Message.Length / 22 + 1) * 12,
                            Width = 300
                        },
                        TitleColor = Color.Black,
                        ContentColor = Color.Black,
                        Delay = queueItem.DurationTime * 1000,
                        AnimationInterval = 10
                    };
                    // Applies only when brand data exists.
                    if (clsNotif.TitleText.Length < 2 && ResourceManagement.TextBrandResourceManagement != null)
                    {
                        clsNotif.TitleText = "شرکت نرم افزاری " + ResourceManagement.TextBrandResourceManagement.CompanyName;
                    }
                    clsNotif.Popup();
                    await Task.Delay(queueItem.DurationTime * 1000);
                }

                // Clears the repeat guard so the same text can be shown again.
                _lastMessage = "";
            }
            catch (System.Exception exception)
            {
                // An exception carrying this semaphore message is ignored silently; all others are
                // logged.
                if (exception.Message.Contains(
                    "Adding the specified count to the semaphore would cause it to exceed"))
                {
                    return;
                }
                Log.Error(exception, "");
            }

        }
    }
}
