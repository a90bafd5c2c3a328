/*
 * Keeps one notification factory per context guid in a static dictionary, and shows notifications
 * on that context's owner. DisplayAsync is serialized across all instances by one shared
 * semaphore. When no usable form exists, it creates and shows a FrmSimpleNotification on the
 * owner's thread; otherwise it updates the open form's message.
 */
using EntityCache.Interfaces;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using System.Threading;
using Serilog;
using static PacketParser.Text;

namespace FormCustom.Notification
{
    public partial class SimpleNotificationFactory : IUiNotificationFactory, IHasContext
    {
        public SimpleNotificationFactory(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Shared by all contexts; GetInstance returns the cached instance for a guid on every
        /// later call.
        /// </summary>
        static ConcurrentDictionary<string, SimpleNotificationFactory> _instances = new ConcurrentDictionary<string, SimpleNotificationFactory>();
        /// <summary>
        /// A count of 1 lets only one DisplayAsync run at a time across all instances and contexts.
        /// </summary>
        static SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
         

        /// <summary>
        /// Returns the cached instance, or creates and caches a new one. Any exception is logged
        /// and null is returned.
        /// </summary>
        public static SimpleNotificationFactory GetInstance(string contextGuid)
        {
            try
            {
                var owner = OwnerFactory.Instance.GetOwner(contextGuid);
                _instances.TryGetValue(contextGuid, out var instance);
                if (instance != null)
                {
                    return instance;
                }
                _instances.TryRemove(contextGuid, out var _);
                instance = new SimpleNotificationFactory(contextGuid);
                _instances.TryAdd(contextGuid, instance);
                return instance;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
        public async Task DisplayAsync(string title, string message, ReturnedState status, CancellationToken token,int duration=30000)
        {
            // Records the last step reached, so the error log shows where a failure happened: 1
            // after the owner lookup, 2 and 3 around creation, 10 for an update.
            int line = 0;
            // Taken before the try, so the finally releases only a semaphore this call holds.
            await _semaphore.WaitAsync();
            try
            {
                var owner = OwnerFactory.Instance.GetOwner(ContextGuid);
                line = 1;
                // A form that was never created or has been disposed is replaced; otherwise the
                // open one is reused.
                if (_frm?.IsDisposed ?? true)
                {
                    line = 2;
                    // Invoke runs the creation synchronously on the owner's UI thread, so the new
                    // form exists before the semaphore is released.
                    owner.Invoke(new Action(() =>
                    {
                        _frm = new FrmSimpleNotification(owner.ContextGuid, title, message, status, duration, token);
                        _frm.Show();
                    }));
                    line = 3;
                }
                else
                {
                    line = 10;
                    // The update is awaited inside the semaphore, so the next notification waits
                    // until this one has been applied.
                    await _frm.UpdateMessageAsync(title, message, status,duration, token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public string ContextGuid { get; private set; }
    }
}
