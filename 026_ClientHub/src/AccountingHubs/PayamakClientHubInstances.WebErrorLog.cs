/*
 * Keeps one set of five SMS hub clients per context key in a static, lock-guarded dictionary, and
 * relays their connection state changes through the static OnHubChanged event. SetInstance
 * registers a holder, replacing an entry only when the old one is already disposed, and then
 * subscribes to each client's StateChanged. DisposeAsync removes those subscriptions and disposes
 * the clients. Because the clients are cast to their concrete hub classes, each property must hold
 * that type and be set before SetInstance is called.
 */
using ClientHub.PayamakHubs;
using ClientHub.Payment.CachingClientHub;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs
{
    public class PayamakClientHubInstances : INpAsyncDisposable
    {
        private static Dictionary<string, PayamakClientHubInstances> _dic = new Dictionary<string, PayamakClientHubInstances>();
        private static readonly object _dicLock = new object();
        /// <summary>
        /// A single static event serves every context; the sender it passes on is whatever the
        /// hub's StateChanged supplied.
        /// </summary>
        public static event Func<object, ConnectionEventArgs<EnConnectionState>, Task> OnHubChanged;
        public ISmsNetAccountSignalRClient SmsNetAccount { get; set; }
        public ISmsOutBoxSignalRClient SmsOutBox { get; set; }
        public ISmsSentSignalRClient SmsSent { get; set; }
        public ISmsTemplateSignalRClient SmsTemplate { get; set; }
        public ISmsNotificationSignalRClient SmsNotification { get; set; }

        private bool _isDisposed = false;

        public bool IsDisposed => _isDisposed;
        /// <summary>
        /// Returns null for an unknown key. A disposed holder is still returned until SetInstance
        /// replaces it.
        /// </summary>
        public static PayamakClientHubInstances GetInstance(string contextGuid)
        {
            lock (_dicLock)
            {
                _dic.TryGetValue(contextGuid, out var result);
                return result;
            }
        }

        public static void SetInstance(string contextGuid, PayamakClientHubInstances instance)
        {
            try
            {
                lock (_dicLock)
                {
                    _dic.TryGetValue(contextGuid, out var old);
                    if (old != null && old.IsDisposed == false)
                    {
                        // The catch below catches this exception and only logs it, so the caller
                        // is not told, and the new instance is neither stored nor subscribed.
                        throw new System.Data.DuplicateNameException("Context with Guid:" + contextGuid + " is already Exist");
                    }

                    // The disposed entry is removed first because Dictionary.Add throws on an
                    // existing key.
                    if (old != null && old.IsDisposed == true)
                    {
                        _dic.Remove(contextGuid);
                    }

                    // After this Add the lock is released and the five subscriptions follow. If a
                    // property is null or of another type, the cast or the += throws and the error
                    // is logged, leaving the instance registered with only the earlier hubs
                    // subscribed.
                    _dic.Add(contextGuid, instance);
                }
                ((SmsNetAccountClientHub)instance.SmsNetAccount).StateChanged += PayamakClientHubInstances_Changed;
                ((SmsOutBoxClientHub)instance.SmsOutBox).StateChanged += PayamakClientHubInstances_Changed;
                ((SmsSentClientHub)instance.SmsSent).StateChanged += PayamakClientHubInstances_Changed;
                ((SmsTemplateClientHub)instance.SmsTemplate).StateChanged += PayamakClientHubInstances_Changed;
                ((SmsNotificationClientHub)instance.SmsNotification).StateChanged += PayamakClientHubInstances_Changed;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Forwards a hub's state change to OnHubChanged. With several subscribers, the returned
        /// task is only the last handler's, as with any multicast delegate.
        /// </summary>
        private static Task PayamakClientHubInstances_Changed(object sender, ConnectionEventArgs<EnConnectionState> e)
        {
            return OnHubChanged?.Invoke(sender, e);
        }

        public async ValueTask DisposeAsync()
        {
            try
            {
                if (_isDisposed)
                    return;
                // The flag is set before any await, so repeated calls return at once, and
                // SetInstance may replace this entry even if a dispose below fails.
                _isDisposed = true;
                // Each client is unsubscribed before it is disposed, so state changes raised while
                // it shuts down are not relayed. If one dispose throws, the clients after it are
                // skipped and the error is logged.
                if (SmsNetAccount != null)
                {
                    ((SmsNetAccountClientHub)SmsNetAccount).StateChanged -= PayamakClientHubInstances_Changed;
                    await SmsNetAccount.DisposeAsync().ConfigureAwait(false);
                    SmsNetAccount = null;
                }
                if (SmsOutBox != null)
                {
                    ((SmsOutBoxClientHub)SmsOutBox).StateChanged -= PayamakClientHubInstances_Changed;
                    await SmsOutBox.DisposeAsync().ConfigureAwait(false);
                    SmsOutBox = null;
                }
                if (SmsSent != null)
                {
                    ((SmsSentClientHub)SmsSent).StateChanged -= PayamakClientHubInstances_Changed;
                    await SmsSent.DisposeAsync().ConfigureAwait(false);
                    SmsSent = null;
                }
                if (SmsTemplate != null)
                {
                    ((SmsTemplateClientHub)SmsTemplate).StateChanged -= PayamakClientHubInstances_Changed;
                    await SmsTemplate.DisposeAsync().ConfigureAwait(false);
                    SmsTemplate = null;
                }
                if (SmsNotification != null)
                {
                    ((SmsNotificationClientHub)SmsNotification).StateChanged -= PayamakClientHubInstances_Changed;
                    await SmsNotification.DisposeAsync().ConfigureAwait(false);
                    SmsNotification = null;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }


    }

}
