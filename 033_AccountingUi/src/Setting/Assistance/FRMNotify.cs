/*
 * Keeps an invisible form alive only to host a tray icon whose image, tooltip and balloon tips
 * show the connection and login state. The constructor stores the form in a static property, and
 * the static ConnectAsync, LoggedInAsync, Disconnect and ShowMessage reach the tray through it,
 * returning quietly when no instance or icon exists. Each of them moves its UI work onto the
 * form's thread with BeginInvoke or Invoke, and the two async ones first wait for the window
 * handle. The tray menu's reconnect item cancels the previous connection attempt and starts a new
 * one in the background. Exceptions are logged and swallowed.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Properties;
using EntityCache.Business;
using PacketParser;
using PacketParser.EventArgs;
using Serilog;

namespace AccountingUi.Setting.Assistance;

public partial class FRMNotify : FormCustom.AccountingBaseForm
{
    private static CancellationTokenSource _connectTokenSource;

    #region Constructor

    /// <summary>
    /// contextGuid goes to the base form. Any exception during setup is logged, so construction
    /// still finishes, possibly without a registered instance.
    /// </summary>
    public FRMNotify(string contextGuid) : base(contextGuid)
    {
        using (new PacketParser.Entities.JaegerMonitor())
        {
            try
            {
                InitializeComponent();

                // The static methods only ever see this reference, so the most recently
                // constructed form is the one they update.
                _Instance = this;
                // A 1x1, borderless, fully transparent form sent to the back keeps the form out of
                // sight while the NotifyIcon stays visible.
                Width = 1;
                Height = 1;
                FormBorderStyle = FormBorderStyle.None;
                Opacity = 0;
                SendToBack();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }

    /// <summary>
    /// Reapplies the same hidden size, border, opacity and z-order once the form has loaded. Both
    /// the inner and outer catch only log.
    /// </summary>
    private void FRMNotify_Load(object sender, EventArgs e)
    {
        try
        {
            using (new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    Width = 1;
                    Height = 1;
                    FormBorderStyle = FormBorderStyle.None;
                    Opacity = 0;
                    SendToBack();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    #endregion

    #region methods

    /// <summary>
    /// Set when the type is first used and reset to the current time on each successful login.
    /// </summary>
    private static System.DateTime LoginTime { get; set; } = System.DateTime.Now;

    private static FRMNotify _Instance { get; set; }

    /// <summary>
    /// BeginInvoke queues the balloon on the UI thread and returns without waiting for it. The
    /// timeout is in milliseconds, so 10 seconds becomes 10000. If the post itself fails, for
    /// example because there is no handle yet, the outer catch logs it.
    /// </summary>
    private void ShowMessage_(int seconds, string message, string title, ToolTipIcon icon)
    {
        using (new PacketParser.Entities.JaegerMonitor())
        {
            try
            {
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        NotifyIcon1.ShowBalloonTip(seconds * 1000, title, message, icon);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }

    /// <summary>
    /// Callable from any thread. It does nothing when no form has registered or its icon is null.
    /// </summary>
    public static void ShowMessage(int seconds, string message, string title, ToolTipIcon icon)
    {
        try
        {
            using (new PacketParser.Entities.JaegerMonitor())
            {
                if (_Instance?.NotifyIcon1 == null)
                {
                    return;
                }

                _Instance.ShowMessage_(seconds, message, title, icon);
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Switches the tray to the connected icon and tooltip and shows a 10-second info balloon.
    /// </summary>
    public static async Task ConnectAsync(CancellationToken token = default)
    {
        try
        {
            if (_Instance?.NotifyIcon1 == null)
            {
                return;
            }

            // BeginInvoke needs a window handle, so the method polls every 100 ms. After each wait
            // it stops if the form was disposed or the token was cancelled. Cancellation is only
            // noticed between waits, because Task.Delay is not given the token.
            while (!_Instance.IsHandleCreated)
            {
                await Task.Delay(100);
                if (_Instance.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }

            // ShowMessage, called from inside this UI callback, posts a second BeginInvoke, so the
            // balloon appears after the icon and tooltip have changed.
            _Instance.BeginInvoke(new Action(() =>
            {
                try
                {
                    _Instance.NotifyIcon1.Icon = Resources.Connect;
                    _Instance.NotifyIcon1.Text = Utilities.GetTranslate("ارتباط اینترنتی برقرار است ...");

                    ShowMessage(10, Utilities.GetTranslate("ارتباط اینترنت برقرار شد."),
                        Utilities.GetTranslate("تبادل داده ها با هاست"), ToolTipIcon.Info);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Waits for the handle like ConnectAsync, then shows either the logged-in state or the failure
    /// state based on arg.Status.
    /// </summary>
    public static async Task LoggedInAsync(LoginResponseEventArgs arg, CancellationToken token = default)
    {
        try
        {
            if (_Instance?.NotifyIcon1 == null)
            {
                return;
            }

            while (!_Instance.IsHandleCreated)
            {
                await Task.Delay(100);
                if (_Instance.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }

            _Instance.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (arg.Status == PacketParser.Entities.EnLoginResult.Success)
                    {
                        _Instance.NotifyIcon1.Text =
                            Utilities.GetTranslate("ارتباط با سرور  برقرار است؛ سیستم در حال تبادل داده میباشد.");
                        _Instance.NotifyIcon1.Icon = Resources.LoggedIn;
                        ShowMessage(10, Utilities.GetTranslate("لاگین با موفقیت انجام شد."),
                            Utilities.GetTranslate("تبادل داده ها با هاست"), ToolTipIcon.Info);
                        // Only a successful login moves LoginTime forward.
                        LoginTime = System.DateTime.Now;
                    }
                    else
                    {
                        var message = Utilities.GetTranslate("خطا در لاگین: ") + arg.LoginResultMessage;
                        // NotifyIcon limits the length of Text, so the tooltip is cut to its first
                        // 62 characters. For example, an 80-character message keeps 62. The
                        // balloon below gets the full message, stays 60 seconds and has an empty
                        // title.
                        if (message.Length > 62)
                        {
                            message = message.Substring(0, 62);
                        }

                        _Instance.NotifyIcon1.Text = message;
                        _Instance.NotifyIcon1.Icon = Resources.LogOff;
                        ShowMessage(60,
                            Utilities.GetTranslate("ارتباط با سرور بر قرار شد\r\nولیکن بعلت ") +
                            arg.LoginResultMessage +
                            Utilities.GetTranslate(" قادر به لاگین نمیباشیم."), "", ToolTipIcon.Warning);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Runs synchronously. Off the UI thread, Invoke blocks the caller until the UI thread runs
    /// this same method again, which then takes the else branch.
    /// </summary>
    public static void Disconnect()
    {
        try
        {
            if (_Instance?.NotifyIcon1 == null)
            {
                return;
            }

            if (_Instance.InvokeRequired)
            {
                _Instance.Invoke(new MethodInvoker(Disconnect));
            }
            else
            {
                _Instance.NotifyIcon1.Text =
                    Utilities.GetTranslate("عدم امکان برقراری ارتباط با سرور؛ لطفا اینترنت را بررسی کنید.");
                _Instance.NotifyIcon1.Icon = Resources.DisConnect;

                ShowMessage(10, Utilities.GetTranslate("ارتباط اینترنت قطع شد."),
                    Utilities.GetTranslate("تبادل داده ها با هاست"), ToolTipIcon.Error);
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion

    private void تجدیدارتباطToolStripMenuItem_Click(object sender, EventArgs e)
    {
        try
        {
            // The shared token source is cancelled before it is replaced, so an earlier connect
            // attempt that watches it can stop.
            EntityCachConfigBaje.ConnecToken?.Cancel();
            EntityCachConfigBaje.ConnecToken = new CancellationTokenSource();
            var token = EntityCachConfigBaje.ConnecToken.Token;

            // Fire-and-forget. The click handler returns at once, and the non-blocking connect
            // runs on the thread pool with the new token.
            _ = Task.Run(async () =>
            {
                var res = await EntityCache.ClsCache.GetCache(ContextGuid)
                    .ConnectAsync(PacketParser.Entities.EnConnectionType.NonBlocking, null, token, false);
            });
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
}
