/*
 * Keeps a process-wide, lock-guarded map from context guid to a bundle of five SMS SignalR
 * clients. It also funnels the connection-state Changed events of every registered bundle into one
 * static OnHubChanged event. SetInstance stores the bundle and then subscribes each client's
 * Changed event to a shared static forwarder. DisposeAsync unsubscribes each client before
 * disposing it. Subscribers to OnHubChanged hear from every context at once and tell the clients
 * apart by the sender.
 */
using ClientHub.PayamakHubs;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Payamak.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs
{
    #region Declations

    public class PayamakClientHubInstances : INpAsyncDisposable
    {
        public bool IsDisposed => _isDisposed;

        #region Fields


        private bool _isDisposed = false;

        static Dictionary<string, PayamakClientHubInstances> _dic = new Dictionary<string, PayamakClientHubInstances> { };
        static readonly object _dicLock = new object();

        #endregion

        #region Properties
        /// <summary>
        /// Static, so a handler attached here receives state changes from the clients of every
        /// registered bundle. The sender is the client hub that raised Changed.
        /// </summary>
        public static event Func<object, ConnectionEventArgs<HubConnectionState>, Task> OnHubChanged;


        public ISmsNetAccountSignalRClient SmsNetAccount { get; set; }
        public ISmsOutBoxSignalRClient SmsOutBox { get; set; }
        public ISmsSentSignalRClient SmsSent { get; set; }
        public ISmsTemplateSignalRClient SmsTemplate { get; set; }
        public ISmsNotificationSignalRClient SmsNotification { get; set; }

        #endregion



        #region Methodes
        public static PayamakClientHubInstances GetInstance(string contextGuid)
        {
            PayamakClientHubInstances instance;
            lock (_dicLock)
            {
                _dic.TryGetValue(contextGuid, out instance);
            }
            return instance;
        }

        public static void SetInstance(string contextGuid, PayamakClientHubInstances instance)
        {
            try
            {
                PayamakClientHubInstances curentInstance;
                lock (_dicLock)
                {
                    _dic.TryGetValue(contextGuid, out curentInstance);

                    // A live bundle already under the guid makes this throw
                    // DuplicateNameException. The catch at the end of this method only logs it, so
                    // the caller sees a normal return, the new bundle is not stored, and none of
                    // its events are subscribed.
                    if (curentInstance != null && !curentInstance.IsDisposed)
                        throw new DuplicateNameException($"Context with Guid:{contextGuid} is already Exist");

                    // A disposed bundle is removed so that the Add below can reuse its key.
                    if (curentInstance != null && curentInstance.IsDisposed)
                        _dic.Remove(contextGuid);

                    _dic.Add(contextGuid, instance);
                }

                // Subscription runs outside the lock, after the bundle is already in the map. Each
                // client must be the concrete ClientHub type: any other implementation throws
                // InvalidCastException before any event is subscribed. A null client passes the
                // cast but throws when its event is subscribed. In both cases the catch logs the
                // exception, the bundle stays registered, and events not yet subscribed at that
                // point stay unsubscribed.
                SmsNetAccountClientHub smsNetAccountClientHub = (SmsNetAccountClientHub)instance.SmsNetAccount;
                SmsOutBoxClientHub smsOutBoxClientHub = (SmsOutBoxClientHub)instance.SmsOutBox;
                SmsSentClientHub smsSentClientHub = (SmsSentClientHub)instance.SmsSent;
                SmsTemplateClientHub smsTemplateClientHub = (SmsTemplateClientHub)instance.SmsTemplate;
                SmsNotificationClientHub smsNotificationClientHub = (SmsNotificationClientHub)instance.SmsNotification;

                smsNetAccountClientHub.Changed += new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed);
                smsOutBoxClientHub.Changed += new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed);
                smsSentClientHub.Changed += new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed);
                smsTemplateClientHub.Changed += new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed); ;
                smsNotificationClientHub.Changed += new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed); ;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Passes a client's Changed event on unchanged to OnHubChanged. With no subscriber, the
        /// null-conditional makes it return a null Task instead of a completed one. With several
        /// subscribers, invoking the multicast Func runs all of them but returns only the last
        /// one's Task.
        /// </summary>
        private static Task PayamakClientHubInstances_Changed(object sender, ConnectionEventArgs<HubConnectionState> e)
        {
            return OnHubChanged?.Invoke(sender, e);
        }


        public async ValueTask DisposeAsync()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;

                if (SmsNetAccount != null)
                {
                    SmsNetAccountClientHub smsNetAccountClientHub = (SmsNetAccountClientHub)SmsNetAccount;
                    // Removing a newly created delegate works because delegates to the same static
                    // method compare equal. The handler is detached before the client is disposed,
                    // so any Changed raised from then on no longer reaches OnHubChanged.
                    smsNetAccountClientHub.Changed -= new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed);

                    await SmsNetAccount.DisposeAsync();
                    SmsNetAccount = null;
                }
                if (SmsOutBox != null)
                {
                    SmsOutBoxClientHub smsOutBoxClientHub = (SmsOutBoxClientHub)SmsOutBox;
                    smsOutBoxClientHub.Changed -= new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed);

                    await SmsOutBox.DisposeAsync();
                    SmsOutBox = null;
                }
                if (SmsSent != null)
                {
                    SmsSentClientHub smsSentClientHub = (SmsSentClientHub)SmsSent;
                    smsSentClientHub.Changed -= new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed);

                    await SmsSent.DisposeAsync();
                    SmsSent = null;
                }
                if (SmsTemplate != null)
                {
                    SmsTemplateClientHub smsTemplateClientHub = (SmsTemplateClientHub)SmsTemplate;
                    smsTemplateClientHub.Changed -= new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed);

                    await SmsTemplate.DisposeAsync();
                    SmsTemplate = null;
                }
                if (SmsNotification != null)
                {
                    SmsNotificationClientHub smsNotificationClientHub = (SmsNotificationClientHub)SmsNotification;
                    smsNotificationClientHub.Changed -= new Func<object, ConnectionEventArgs<HubConnectionState>, Task>(PayamakClientHubInstances_Changed);

                    await SmsNotification.DisposeAsync();
                    SmsNotification = null;
                }
            }
            catch (Exception e)
            {
                // When one client's DisposeAsync throws, the exception is logged and the clients
                // after it are neither unsubscribed nor disposed. Because the flag is already set,
                // a second call does not retry them.
                Log.Error(e, "");
            }
        }
        #endregion

        #region Constructors

        public PayamakClientHubInstances()
        {
        }
        #endregion
    }
    #endregion
}
