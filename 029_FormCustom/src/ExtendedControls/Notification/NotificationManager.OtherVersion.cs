/*
 * Shows notification popups built from a message, a title and an icon kind, with optional queuing.
 * MessageBoxShowByNotif picks a bitmap for the icon kind and hands off to
 * MessageBoxShowByNotifNew. That method translates bracketed text, drops an immediate repeat of
 * the last message and adds the item to a static queue. When showPopup is true, it drains the
 * whole queue, showing one popup at a time. Both methods log errors instead of throwing them.
 */
using PacketParser;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.ExtendedControls.Notification
{
    public class NotificationManager
    {
        /// <summary>
        /// Holds the most recently accepted message text, so a repeat can be dropped; it is reset
        /// to empty once the queue has been fully shown.
        /// </summary>
        static string _lastMessage = "";
        /// <summary>
        /// This queue is shared by all calls: items added while showPopup is false wait here until
        /// a later call passes true.
        /// </summary>
        private static readonly Queue<NotificationModel> QueueNotifs = new Queue<NotificationModel>();

        /// <summary>
        ///     نمایش نوتیف پیغام 
        ///     به دلیل خطای  بروز شدن پنجره و همچنین به مشکل خوردن و اجرا نشدن کار کردن ژنوتیف با تردهای اجرایی فرم ما 
        ///     از تابع تسک به صورت شبه متواالی استفاده شده است و نشان می دهد
        /// </summary>
        /// <param name="showPopUp">نمایش پیغام های صف شده</param>
        /// <param name="notificationEnum">نوع آیکون پیغام</param>
        /// <param name="msg">متن پیغام</param>
        /// <param name="title">عنوان پیغام</param>
        /// <param name="secondTimeForDisplay">ثانیه پنجره برای نمایش</param>
        public static void MessageBoxShowByNotif(bool showPopUp, EnNotification notificationEnum, string msg,string title="",Int16 secondTimeForDisplay=3)
        {

            try
            {
                // Any icon kind not listed falls back to the StartSync image.
                var image = notificationEnum switch
                {
                    EnNotification.Information => Properties.Resources.information.ToBitmap(),
                    EnNotification.Error => Properties.Resources.error1.ToBitmap(),
                    EnNotification.Exclamtion => Properties.Resources.exclamtion.ToBitmap(),
                    EnNotification.Cancel => Properties.Resources.cancel.ToBitmap(),
                    EnNotification.question => Properties.Resources.question.ToBitmap(),
                    EnNotification.Ok => Properties.Resources.ok.ToBitmap(),
                    EnNotification.EndSync => Properties.Resources.EndSync.ToBitmap(),
                    EnNotification.Syncing => Properties.Resources.Syncing.ToBitmap(),
                    EnNotification.StartSync => Properties.Resources.StartSync.ToBitmap(),
                    EnNotification.Buffer => Properties.Resources.Buffer.ToBitmap(),
                    _ => Properties.Resources.StartSync.ToBitmap(),
                };
                if (string.IsNullOrEmpty(title))
                    title = " ";
                // The returned task is not awaited, so this call returns at the first delay while
                // the remaining popups keep appearing later.
                MessageBoxShowByNotifNew(showPopUp, msg,title,secondTimeForDisplay, image);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        private static async Task MessageBoxShowByNotifNew(bool showPopup, string msg, string title,
        short secondTimeForDisplay = 5, Image image = null)
        {
            image ??= FormCustom.Properties.Resources.information.ToBitmap();
            var message = msg.Trim();
            // Translation runs only when the untrimmed text contains both '[' and ']'.
            if (msg.Contains("[") && msg.Contains("]"))
                message = Utilities.GetTranslate(msg).Trim();

            // If "Saved" is sent twice before the queue is drained, the second call returns
            // without queuing anything. An empty message skips this check.
            if (message != "" && _lastMessage == message)
                return;
            _lastMessage = message;

            try
            {
                // An empty message is not queued, but with showPopup true it still shows whatever
                // is already waiting.
                if (message != "")
                    QueueNotifs.Enqueue(new NotificationModel
                    {
                        Message = message,
                        Title = Utilities.GetTranslate(title).Trim(),
                        Image = image,
                        DurationTime = secondTimeForDisplay
                    });
                // In queue-only mode _lastMessage stays set, so the same text is ignored until
                // some call drains the queue.
                if (!showPopup)
                    return;
                while (QueueNotifs.Count > 0)
                {
                    var item = QueueNotifs.Dequeue();
                    // Height grows by 12 px for every 22 characters: a 50-character message gives
                    // 50/22=2, plus 1, times 12 = 36, so the popup is 300×111. Delay converts the
                    // seconds into milliseconds.
                    ClsNotif popup = new ClsNotif
                    {
                        Image = item.Image,
                        TitleText = item.Title,
                        ContentText = item.Message,
                        IsRightToLeft = true,
                        ImageSize = new Size(50, 50),
                        TitleFont = new Font(new FontFamily("PeydaWeb"), 8),
                        AnimationDuration = 1000,
                        BodyColor = Color.FromArgb(187, 226, 243),
                        BorderColor = Color.FromArgb(187, 226, 243),
                        ContentFont = new Font(new FontFamily("PeydaWeb ExtBd"), 10),
                        ContentPadding = new Padding(5, 5, 5, 5),
                        HeaderColor = Color.FromArgb(187, 226, 243),
                        HeaderHeight = 15,
                        ImagePadding = new Padding(10, 0, 0, 5),
                        ShowCloseButton = true,
                        ShowGrip = true,
                        Size = new Size(300, 75 + (item.Message.Length / 22 + 1) * 12),
                        TitleColor = Color.Black,
                        ContentColor = Color.Black,
                        Delay = item.DurationTime * 1000,
                        AnimationInterval = 10,
                    };
                    // A title shorter than two characters, such as the single space set for an
                    // empty title, is replaced by a caption built from the brand company name.
                    if (popup.TitleText.Length < 2 && ResourceManagement.TextBrandResourceManagement != null)
                        popup.TitleText = "شرکت نرم افزاری " + ResourceManagement.TextBrandResourceManagement.CompanyName;
                    popup.Popup();
                    // Waiting for the display time before dequeuing the next item shows popups one
                    // after another instead of stacking them.
                    await Task.Delay(item.DurationTime * 1000);
                }

                _lastMessage = "";
            }
            catch (Exception e)
            {
                // Exceptions with this semaphore text are dropped silently, and all others are
                // logged.
                if (e.Message.Contains("Adding the specified count to the semaphore would cause it to exceed"))
                    return;
                Serilog.Log.Error(e, "");
            }
        }
    }
}
