/*
 * Runs a rotating ticker of push notifications in a strip with a text button and an icon button.
 * SetContextGuidAsync stores the context and source and awaits LoadData, which swaps in a fresh
 * 60-second cancellation source and awaits RefreshNotificationAsync. That method waits for the
 * window handle and, when NotificationView is set, fetches new notifications from the web API and
 * saves them locally. It then reloads the active list from the local store and shows one item
 * every ten seconds until the control is disposed or the token is cancelled. The icon button opens
 * the http or https link of the item shown last, and clicking the text restarts the whole load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Properties;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Global.PushNotification;
using PacketParser.Mapping;
using EntityCache.Business.Global;
using EntityCache.Mapping.Global;
using Log = Serilog.Log;

namespace FormCustom.Forms
{
    public partial class UcNotificationViewer : UserControl, IHasContext, INpDisposable
    {
        /// <summary>
        /// Starts as a live source so that the first Cancel in LoadData has something to act on;
        /// each load replaces it.
        /// </summary>
        private CancellationTokenSource _tokenLoadData = new CancellationTokenSource();
        /// <summary>
        /// MouseLeave restores this colour, which undoes the grey set by LblDescription_Click.
        /// </summary>
        private Color _lockBackColor = Color.Transparent;
        /// <summary>
        /// The item most recently handed to the UI thread; BtnDisplay_Click opens its link.
        /// </summary>
        private PushNotificationBusiness _selectedNotification;

        /// <summary>
        /// Active notifications for this context and source, replaced on each load; it is not null
        /// after UpdatePushNotificationFromApi finishes without an exception.
        /// </summary>
        private List<PushNotificationBusiness> NotificationList { get; set; }

        public UcNotificationViewer()
        {
            InitializeComponent();
        }
        #region INotificationsContext

        public string ContextGuid { get; private set; }
        /// <summary>
        /// NotificationView gates both the API fetch and the ticker; NewsView and MonasebatView
        /// only decide whether News and Monasbat items replace the text.
        /// </summary>
        public bool NewsView { get; set; }
        public bool MonasebatView { get; set; }
        public bool NotificationView { get; set; }
        public ENSource NotificationSource { get; set; }

        /// <summary>
        /// An empty contextGuid throws and is logged. Otherwise the call awaits the ticker loop, so
        /// it finishes only when the 60-second token expires, the control is disposed or a newer
        /// load cancels it.
        /// </summary>
        public async Task SetContextGuidAsync(string contextGuid, ENSource source)
        {
            try
            {
                if (string.IsNullOrEmpty(contextGuid))
                    throw new Exception("contextGuid in ucExpireLKDisplay is null");
                ContextGuid = contextGuid;
                NotificationSource = source;

                await LoadData();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task LoadData()
        {
            try
            {
                if (IsDisposed)
                    return;
                // Cancelling the previous source stops an older ticker loop at its next check, so
                // only one loop writes the text at a time.
                _tokenLoadData?.Cancel();
                _tokenLoadData = new CancellationTokenSource(60 * 1000);
                var token = _tokenLoadData.Token;

                await RefreshNotificationAsync(token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Fetches only the items changed after the newest locally stored date for this context,
        /// maps them to business objects tagged with ContextGuid and saves each one. It does
        /// nothing when NotificationView is off. Errors are logged and swallowed, so the local list
        /// still loads.
        /// </summary>
        private async Task SaveNewNotificationToLocal(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                if (!NotificationView)
                    return;
                var latestDateTime = await PushNotificationBusiness.GetLastModifiedDateAsync(ContextGuid);
                var itemApi = await WebPushNotificationClient.GetFromApi(latestDateTime,
                    NotificationSource);

                var retValItem = await MapperUtilities.MapListAsync<PacketParser.Entities.Global.WebPushNotification, PushNotificationBusiness>(itemApi.value, ContextGuid,
                    PushNotificationMapper.Instance);

                // Checked again after the API call, so a cancelled or closed control saves nothing
                // to the local store.
                if (IsDisposed || token.IsCancellationRequested) return;
                foreach (var item in retValItem)
                {
                    await item.SaveAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task UpdatePushNotificationFromApi(CancellationToken token)
        {
            try
            {
                await SaveNewNotificationToLocal(token);
                // A null result becomes an empty list, which makes RefreshNotificationAsync return
                // without starting the ticker.
                NotificationList =
                    (await PushNotificationBusiness.GetActiveNotificationAsync(ContextGuid, NotificationSource))
                        ?.ToList() ?? new List<PushNotificationBusiness>();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        private void BtnDisplay_MouseHover(object sender, EventArgs e)
        {
            BtnDisplay.BackColor = Color.Aqua;
        }

        private void BtnDisplay_MouseLeave(object sender, EventArgs e)
        {
            BtnDisplay.BackColor = _lockBackColor;
        }

        private async Task RefreshNotificationAsync(CancellationToken token)
        {
            try
            {
                // The ticker posts its updates with BeginInvoke, which needs the window handle, so
                // this waits for it first, checking every 100 ms.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                await UpdatePushNotificationFromApi(token);

                if (IsDisposed || token.IsCancellationRequested) return;
                // With nothing to show, this returns and the text keeps its previous value.
                if (NotificationView == false || NotificationList == null || NotificationList.Any() == false)
                    return;

                // Cycles through the list until disposal or cancellation, which the token's
                // 60-second timeout triggers at the latest. Each item takes 10 s, so six items
                // make a one-minute round.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    foreach (var notifaction in NotificationList)
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // The delegate checks disposal and the token again because it runs later
                        // on the UI thread. Types without a case, and News or Monasbat items whose
                        // view flag is off, leave the previous text on screen.
                        BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (IsDisposed || token.IsCancellationRequested) return;
                                switch (notifaction.Type)
                                {
                                    case PacketParser.Entities.EnPushNotificationType.News:
                                        if (NewsView)
                                        {
                                            LblDescription.Text = "(" + notifaction.Title + "):  " + notifaction.Message;
                                            LblDescription.ForeColor = Color.Black;
                                        }

                                        break;
                                    case PacketParser.Entities.EnPushNotificationType.Error:
                                        LblDescription.Text = notifaction.Message;
                                        LblDescription.ForeColor = Color.Red;
                                        break;
                                    case PacketParser.Entities.EnPushNotificationType.Warning:
                                        LblDescription.Text = notifaction.Message;
                                        LblDescription.ForeColor = Color.OrangeRed;
                                        break;

                                    case PacketParser.Entities.EnPushNotificationType.Notification:
                                        LblDescription.Text = "(" + notifaction.Title + "):  " + notifaction.Message;
                                        LblDescription.ForeColor = Color.Blue;
                                        break;

                                    case PacketParser.Entities.EnPushNotificationType.Monasbat:
                                        if (MonasebatView)
                                        {
                                            LblDescription.Text = "(" + notifaction.Title + "):  " + notifaction.Message;
                                            LblDescription.ForeColor = Color.Green;
                                        }

                                        break;
                                }
                            }
                            catch (OperationCanceledException)
                            {
                                // نادیده گرفتن کنسل شدن
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, "");
                            }
                        }));

                        // This is set for each item in turn, whether or not the delegate changed
                        // the text, and possibly before the delegate has run.
                        _selectedNotification = notifaction;

                        // The delay does not take the token, so a cancelled loop reaches its next
                        // check up to ten seconds later.
                        await Task.Delay(10000);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // نادیده گرفتن کنسل شدن
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        bool INpDisposable.IsDisposed => IsDisposed;

        /// <summary>
        /// Greys the icon button and restarts the load. LoadData is not awaited, so the finally
        /// block re-enables the buttons once the call reaches its first await.
        /// </summary>
        private async void LblDescription_Click(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;
            LblDescription.Enabled = false;
            BtnDisplay.Enabled = false;
            BtnDisplay.BackColor = System.Drawing.Color.DarkGray;
            try
            {
                _tokenLoadData?.Cancel();
                LoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                LblDescription.Enabled = true;
                BtnDisplay.Enabled = true;
            }
        }

        /// <summary>
        /// Nothing happens before the first item has been shown. Leading and trailing spaces are
        /// trimmed, and only an absolute http or https address is opened. A file path or mailto
        /// address, for example, is logged as a warning and ignored.
        /// </summary>
        private void BtnDisplay_Click(object sender, EventArgs e)
        {
            try
            {
                if (_selectedNotification == null) return;
                if (!string.IsNullOrEmpty(_selectedNotification.HelperUri))
                {
                    if (!Uri.TryCreate(_selectedNotification.HelperUri.Trim(), UriKind.Absolute, out var helperUri) ||
                        (helperUri.Scheme != Uri.UriSchemeHttp && helperUri.Scheme != Uri.UriSchemeHttps))
                    {
                        Log.Warning("Notification link is not a web address: {HelperUri}",
                            _selectedNotification.HelperUri);
                        return;
                    }

                    // UseShellExecute passes the address to the system's default handler for web
                    // links instead of starting it as a program.
                    var model = new ProcessStartInfo
                    {
                        FileName = helperUri.AbsoluteUri,
                        UseShellExecute = true
                    };
                    Process.Start(model);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
