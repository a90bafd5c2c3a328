/*
 * Runs a hidden, borderless, zero-opacity form whose only visible part is a tray NotifyIcon that
 * shows connection and login state. The constructor stores the form in the static _Instance. The
 * static ShowMessage, ConnectAsync, LoggedInAsync and Disconnect methods all reach the form
 * through it, and return silently if there is no instance or icon. Each state change swaps the
 * tray icon and tooltip, then queues a balloon through ShowMessage_ on the form's UI thread. The
 * reconnect menu item replaces a shared cancellation source and starts a new connect on the thread
 * pool. The exit item ends the application.
 */
using Serilog;
using EntityCache;
using PacketParser.EventArgs;
using PacketParser.Entities;
using FormCustom.Cache;
using System.Windows.Forms;
using System.Threading;
using System;
using System.Threading.Tasks;
using AccountingUi.Properties;
using PacketParser.BusinessLayer;
using EntityCache.Business;
using PacketParser.Helper;

namespace AccountingUi.Setting.Assistance
{
    public partial class FRMNotify : CacheBaseForm
    {
        #region Properties

        /// <summary>
        /// Static, so it is shared by every instance. It starts at type initialization time and is
        /// reset to the current time on each successful login.
        /// </summary>
        private static DateTime LoginTime { get; set; } = DateTime.Now;

        #endregion

        #region Form Event And Method

        public FRMNotify(string contextGuid) : base(contextGuid)
        {
            using var jm = new PacketParser.Entities.JaegerMonitor();
            try
            {
                InitializeComponent();
                // The static methods reach the form only through this property, so a second
                // construction replaces the first instance for all of them.
                _Instance = this;
                // At 1x1, borderless and fully transparent, the form stays out of sight while its
                // NotifyIcon remains in the tray.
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

        private static FRMNotify _Instance { get; set; }

        #endregion

        #region Connection/Login events

        /// <summary>
        /// نمایش پیام بالونی در ناحیه اعلان
        /// </summary>
        /// <param name="seconds">طول مدت نمایش بر حسب ثانیه</param>
        /// <param name="message">متن پیام</param>
        /// <param name="title">عنوان پیام</param>
        /// <param name="icon">آیکون مورد نظر</param>
        private void ShowMessage_(
            int seconds,
            string message,
            string title,
            ToolTipIcon icon)
        {
            using var jm = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // BeginInvoke posts the balloon to the UI thread and returns without waiting, even
                // when it is already called from the UI thread. It needs the window handle to
                // exist, and failures raised while posting are logged by the outer catch.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Seconds are converted to milliseconds, so 10 gives a 10000 ms timeout.
                        NotifyIcon1.ShowBalloonTip(seconds * 1000, title, message, icon);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public static void ShowMessage(
            int seconds,
            string message,
            string title,
            ToolTipIcon icon)
        {
            try
            {
                using var jm = new PacketParser.Entities.JaegerMonitor();
                // If no form has been constructed yet, or the icon is missing, the message is
                // dropped without an error.
                if (_Instance?.NotifyIcon1 == null)
                {
                    return;
                }
                _Instance.ShowMessage_(seconds, message, title, icon);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private static CancellationTokenSource _connectTokenSource = null;

        public static async Task ConnectAsync(CancellationToken token = default)
        {
            try
            {
                if (_Instance?.NotifyIcon1 == null)
                {
                    return;
                }
                // BeginInvoke fails before the window handle exists, so this loop polls every 100
                // ms. For example, a handle created 250 ms later is seen after the third delay. A
                // disposed form or a cancelled token ends the wait without changing the icon.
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
                        _Instance.NotifyIcon1.Icon = Resources.Connect;
                        _Instance.NotifyIcon1.Text = "ارتباط اینترنتی برقرار است ...";
                        FRMNotify.ShowMessage(
                            10,
                            "ارتباط اینترنت برقرار شد.",
                            "تبادل داده ها با هاست",
                            ToolTipIcon.Info);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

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
                        // Only Succeed counts as success. Every other status sets the logoff icon
                        // and shows a 60-second warning that includes the server's message.
                        if (arg.Status == EnLoginResult.Succeed)
                        {
                            _Instance.NotifyIcon1.Text = "ارتباط با سرور  برقرار است؛ سیستم در حال تبادل داده میباشد.";
                            _Instance.NotifyIcon1.Icon = Resources.LoggedIn;
                            FRMNotify.ShowMessage(
                                10,
                                "لاگین با موفقیت انجام شد.",
                                "تبادل داده ها با هاست",
                                ToolTipIcon.Info);
                            LoginTime = DateTime.Now;
                        }
                        else
                        {
                            var t = "خطا در لاگین: " + arg.LoginResultMessage;
                            // The tooltip is cut to its first 62 characters to stay within
                            // NotifyIcon's text length limit. A 90-character message keeps
                            // characters 0 to 61, while the balloon below still carries the full
                            // text.
                            if (t.Length > 62)
                            {
                                t = t.Substring(0, 62);
                            }
                            _Instance.NotifyIcon1.Text = t;
                            _Instance.NotifyIcon1.Icon = Resources.LogOff;
                            FRMNotify.ShowMessage(
                                60,
                                "ارتباط با سرور بر قرار شد\r\nولیکن بعلت " + arg.LoginResultMessage + " قادر به لاگین نمیباشیم.",
                                "",
                                ToolTipIcon.Warning);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public static void Disconnect()
        {
            try
            {
                if (_Instance?.NotifyIcon1 == null)
                {
                    return;
                }
                // Unlike the async methods, this call blocks. Invoke runs Disconnect again on the
                // UI thread, where InvokeRequired is false and the else branch does the update.
                if (_Instance.InvokeRequired)
                {
                    _Instance.Invoke(new MethodInvoker(Disconnect));
                }
                else
                {
                    _Instance.NotifyIcon1.Text = "عدم امکان برقراری ارتباط با سرور؛ لطفا اینترنت را بررسی کنید.";
                    _Instance.NotifyIcon1.Icon = Resources.DisConnect;
                    FRMNotify.ShowMessage(
                        10,
                        "ارتباط اینترنت قطع شد.",
                        "تبادل داده ها با هاست",
                        ToolTipIcon.Error);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Events

        private void FRMNotify_Load(object sender, EventArgs e)
        {
            try
            {
                using var jm = new PacketParser.Entities.JaegerMonitor();
                try
                {
                    // Repeats the constructor's hiding steps once the form loads.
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void تجدیدارتباطToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancels any connect still running under the previous source before replacing it,
                // so only the newest attempt holds a live token.
                EntityCachConfigBaje.ConnecToken?.Cancel();
                EntityCachConfigBaje.ConnecToken = new CancellationTokenSource();
                var token = EntityCachConfigBaje.ConnecToken.Token;
                // The task is not awaited, so the click returns at once while the connect runs on
                // the thread pool using the cache for this form's context.
                Task.Run(() => ClsCache.GetCache(ContextGuid).ConnectAsync(token: token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
    }
}
