/*
 * Shows on-screen notices for scale events and passes scale weight readings on. InitializerAsync
 * must run first: it stores the context guid that every settings lookup and weight hand-off uses,
 * and it sets Instance. The display methods check the scale settings, build a Persian title and
 * text, and call ShowMessageAsync. ShowMessageAsync either creates a notification form on the
 * owner's UI thread or updates the one already open. Static semaphores put write-memory notices
 * and form showing in a single queue, and OnWeightRecived gives each scale a new cancellation
 * token for every reading.
 */
using AccountingDal;
using AccountingUi.ScaleUi.Services.WeightService;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using PacketParser.Settings.Accounting;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using FormCustom.Cache;
using EntityCache.Business;

namespace ScaleUi_CSharp.Notification
{
    internal class NotificationManager
    {
        /// <summary>
        /// Form whose UI thread creates the notification through BeginInvoke and which is passed as
        /// the owner to Show.
        /// </summary>
        CacheBaseForm _owner;
        /// <summary>
        /// Notification form currently open; when it is null or disposed a new one is built,
        /// otherwise its text is updated in place.
        /// </summary>
        FormCustom.Notification.FrmSimpleNotification notify;
        public static NotificationManager Instance { get; private set; }

        /// <summary>
        /// Settings are fetched again on every display call, so a change to ShowScaleNotification
        /// applies to the next message.
        /// </summary>
        static async Task<ScaleSettings> GetSetting(string contextGuid) => await LocalSettingBusiness.GetScaleSettingsAsync(contextGuid);

        /// <summary>
        /// Static and set by InitializerAsync; all settings lookups and the weight holder use this
        /// value.
        /// </summary>
        static string ContextGuid { get; set; }
        /// <summary>
        /// Per-instance gate that lets OnWeightRecived handle one reading at a time.
        /// </summary>
        SemaphoreSlim _weightSemaphore = new SemaphoreSlim(1, 1);

        public NotificationManager(FormCustom.BaseForm owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Failures are logged and added to the returned info instead of thrown, so callers must
        /// inspect the result. The scale notify form for the context is fetched and hidden here.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> InitializerAsync(string contextGuid, FormCustom.BaseForm owner)
        {
            ReturnedSaveFuncInfo rs = new ReturnedSaveFuncInfo();
            try
            {
                ContextGuid = contextGuid;
                var notify = FrmScaleNotify.GetInstance(contextGuid);
                Instance = new NotificationManager(owner);
                notify.Hide();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                rs.AddReturnedValue(ex);
            }
            return rs;
        }

        /// <summary>
        /// Waits up to 60 seconds for the shared write-memory gate; if the wait times out, the
        /// notice is still shown. The title counts all items, but the body shows only the first
        /// item. For example, three items give "3" in the title and the memory number, name and
        /// price of the first one.
        /// </summary>
        public async Task DisplayWriteMemorySuccessCommandAsync(IEnumerable<IScaleMessage_WriteMem> items, int duration = 15000)
        {
            var semaphoreHasBeenTaken = false;
            try
            {
                semaphoreHasBeenTaken = await _semaphore.WaitAsync(60000);
                var setting = await GetSetting(ContextGuid);
                // A missing settings object counts as notifications enabled.
                if (setting?.ShowScaleNotification ?? true)
                {
                    var title = $"ارسال {items.Count()} کالا به ترازو";
                    var messsage = $"حافظه:{items.FirstOrDefault().MemNo}\r\n" +
                                    $"نام کالا:" + items.FirstOrDefault().Name + "\r\n" +
                                    $"قیمت: {items.FirstOrDefault().UnitPrice:N0}";
                    var icon = ReturnedState.Success;
                    await ShowMessageAsync(title, messsage, icon, duration);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Releases only when the wait succeeded, so a timed-out wait does not raise the
                // semaphore count above one.
                if (semaphoreHasBeenTaken)
                    _semaphore.Release();
            }
        }

        /// <summary>
        /// Same flow as the success notice, with the exception message added to the body and a
        /// longer default display of 60 seconds.
        /// </summary>
        internal async Task DisplayWriteMemoryErrorCommandAsync(IEnumerable<IScaleMessage_WriteMem> items, Exception exception, int duration = 60000)
        {
            var semaphoreHasBeenTaken = false;
            try
            {
                semaphoreHasBeenTaken = await _semaphore.WaitAsync(60000);
                var setting = await GetSetting(ContextGuid);
                if (setting?.ShowScaleNotification ?? true)
                {
                    var title = $"خطا در ارسال {items.Count()} کالا به ترازو";
                    var messsage = $"حافطه:{items.FirstOrDefault().MemNo}\r\n" +
                                    $"نام کالا:" + items.FirstOrDefault().Name +
                                    $"\r\nError:" + exception.Message + "\r\n" +
                                    $"قیمت: {items.FirstOrDefault().UnitPrice:N0}";

                    var icon = ReturnedState.Error;
                    await ShowMessageAsync(title, messsage, icon, duration);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _semaphore.Release();
            }

        }

        /// <summary>
        /// The static show gate makes callers choose between creating and updating one at a time,
        /// so two concurrent calls cannot both see no form and each build one. The token is checked
        /// before queuing and again on the UI thread.
        /// </summary>
        async Task ShowMessageAsync(string title, string message, ReturnedState icon, int duration = 5000, CancellationToken token = default, Action clickAction = null, Action doubleClickAction = null)
        {
            await _semaphoreShowNotify.WaitAsync();
            try
            {
                if (token.IsCancellationRequested)
                    return;

                if (notify?.IsDisposed ?? true)
                {
                    // Lets this method wait until the UI thread has actually run the creation
                    // callback before the show gate is released.
                    var invoked = new TaskCompletionSource<bool>();
                    _owner.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (token.IsCancellationRequested)
                                return;
                            notify = new FormCustom.Notification.FrmSimpleNotification(ContextGuid, title, message, icon, duration, token, clickAction, doubleClickAction);
                            notify.Show(_owner);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                        finally
                        {
                            // Set in finally so the awaiting caller resumes even when the token
                            // was cancelled or the form constructor threw.
                            invoked.TrySetResult(true);
                        }
                    }));

                    await invoked.Task;
                }
                else
                {
                    // An open form gets the new text with a fixed 10000 duration rather than the
                    // requested one; the call is not awaited, so the gate is released without
                    // waiting for it.
                    notify.UpdateMessageAsync(title, message, icon, 10000);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                _semaphoreShowNotify.Release();
            }
        }

        /// <summary>
        /// Starts as a success notice shown for 50 seconds; if saveResult has an error, the icon
        /// and title switch, the error text is appended and the duration becomes 60 seconds. This
        /// path does not take the write-memory gate.
        /// </summary>
        internal async Task DisplayReadSaleAsync(FactorModel sale, MicroScaleInfo scale, ReturnedSaveFuncInfo saveResult)
        {
            try
            {
                var setting = await GetSetting(ContextGuid);
                if (setting?.ShowScaleNotification ?? true)
                {
                    var duration = 50000;
                    var title = "ثبت موفق فاکتور از ترازو";
                    var text = $"ترازو: {scale.Ip}:{scale.Port} شماره: {sale.ScaleName}\r\n" +
                                $"تاریخ: {sale.Date} {sale.Time} شماره: {sale.Number}\r\n" +
                                $"مبلغ: {sale.SumTotal}";
                    var icon = ReturnedState.Success;
                    if (saveResult.HasError)
                    {
                        icon = ReturnedState.Error;
                        title = "خطای دریافت فاکتور از ترازو";
                        text += saveResult.GetErrorMessage();
                        duration = 60000;
                    }
                    await ShowMessageAsync(title, text, icon, duration);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows only the sale number in a message box; any exception is logged.
        /// </summary>
        static async Task ShowSaleDetails(FactorModel sale, MicroScaleInfo scale, ReturnedSaveFuncInfo saveResult)
        {
            try
            {
                MessageBox.Show(sale.Number);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// One token source per scale, keyed by the sender of the weight event, so readings from
        /// different scales do not cancel each other.
        /// </summary>
        static ConcurrentDictionary<MicroScaleInfo, CancellationTokenSource> _weightTokenManager = new ConcurrentDictionary<MicroScaleInfo, CancellationTokenSource>();
        /// <summary>
        /// Static, so write-memory notices from every instance share this single gate.
        /// </summary>
        static SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        static SemaphoreSlim _semaphoreShowNotify = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Waits without a timeout; the flag is set only after the wait returns, so the finally
        /// block never releases a gate it did not take.
        /// </summary>
        internal async Task OnWeightRecived(WeightEventArgs e)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _weightSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                // A fresh token is issued for every reading. Cancelling the old token first tells
                // earlier consumers of that scale's weight to stop, so only the newest reading
                // stays active.
                if (_weightTokenManager.TryRemove(e.Sender, out var tokenSource))
                    tokenSource?.Cancel();
                tokenSource = new CancellationTokenSource();
                _weightTokenManager[e.Sender] = tokenSource;
                e.Token = tokenSource.Token;

                // Every weight is passed on with its new token, and it goes out while the weight
                // gate is held.
                ScaleWeightHolder.GetInstance(ContextGuid).OnWeightRecived(this, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _weightSemaphore?.Release();
                }
            }
        }

        /// <summary>
        /// Maps the Serilog level to an icon: Verbose, Debug and Information give Information,
        /// Warning gives Warning, and Error and Fatal give Error. For example, a Fatal message
        /// shows the error icon for 50 seconds.
        /// </summary>
        internal async Task ShowMessageForUserAsync(LogEventLevel level, string title, string message)
        {
            try
            {
                var setting = await GetSetting(ContextGuid);
                if (setting?.ShowScaleNotification ?? true)
                {
                    var duration = 50000;
                    ReturnedState icon;
                    switch (level)
                    {
                        case LogEventLevel.Verbose: icon = ReturnedState.Information; break;
                        case LogEventLevel.Debug: icon = ReturnedState.Information; break;
                        case LogEventLevel.Information: icon = ReturnedState.Information; break;
                        case LogEventLevel.Warning: icon = ReturnedState.Warning; break;
                        case LogEventLevel.Error: icon = ReturnedState.Error; break;
                        case LogEventLevel.Fatal: icon = ReturnedState.Error; break;
                        // Any level outside the listed ones falls back to the information icon.
                        default: icon = ReturnedState.Information; break;
                    }

                    await ShowMessageAsync(title, message, icon, duration);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
