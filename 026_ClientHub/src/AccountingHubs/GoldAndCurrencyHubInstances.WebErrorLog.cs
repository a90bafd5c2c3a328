/*
 * Keeps one GoldAndCurrencyHubInstances per context key in a static dictionary that all threads
 * share, with one lock guarding both lookup and insert. Callers register a holder with SetInstance
 * and fetch it later with GetInstance. DisposeAsync releases the holder's GoldAndCurrency client
 * but leaves its dictionary entry in place.
 */
using ClientHub.PayamakHubs;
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
    public class GoldAndCurrencyHubInstances :  INpAsyncDisposable
    {
        private static Dictionary<string, GoldAndCurrencyHubInstances> _dic = new Dictionary<string, GoldAndCurrencyHubInstances>();
        private static readonly object _dicLock = new object();
        public IGoldAndCurrencySignalRClient GoldAndCurrency { get; set; }



        private bool _isDisposed = false;

        public bool IsDisposed => _isDisposed;
        /// <summary>
        /// Returns null when the key is not registered. A null key makes the dictionary throw, and
        /// nothing here catches it.
        /// </summary>
        public static GoldAndCurrencyHubInstances GetInstance(string contextGuid) 
        {
            lock (_dicLock)
            {
                _dic.TryGetValue(contextGuid,out var result);
                return result;
            }
        }

        public static void SetInstance(string contextGuid, GoldAndCurrencyHubInstances instance)
        {
            try
            {
                lock (_dicLock)
                {
                    _dic.TryGetValue(contextGuid, out var old);
                    // The first registration wins: any existing entry, disposed or not, is kept,
                    // and the new instance is dropped without notice.
                    if (old != null) 
                    {
                        return;
                    }
                    _dic.Add(contextGuid,instance);
                }
            }
            catch (Exception ex)
            {
                // Only exceptions from the dictionary calls reach this point, for example a null
                // key; they are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        public  async ValueTask DisposeAsync()
        {
            try
            {
                // The flag is set before the await, so a second call returns at once, and a failed
                // client dispose still leaves the holder marked disposed.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                if (GoldAndCurrency != null)
                {
                    await GoldAndCurrency.DisposeAsync().ConfigureAwait(false);
                    GoldAndCurrency = null;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

    }
}
