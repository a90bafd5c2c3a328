/*
 * Keeps a process-wide, lock-guarded map from context guid to a holder of one gold-and-currency
 * SignalR client, so the client set up for a context can be found again by its guid. SetInstance
 * registers a holder, and GetInstance returns it or null. DisposeAsync disposes and clears the
 * client but leaves the holder in the map.
 */
using PacketParser.Connection;
using PacketParser.Connection.LowLevel;
using PacketParser;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs
{
    public class GoldAndCurrencyHubInstances : INpAsyncDisposable
    {
        #region Fields

        private bool _isDisposed = false;
        static Dictionary<string, GoldAndCurrencyHubInstances> _dic = new Dictionary<string, GoldAndCurrencyHubInstances> { };
        static readonly object _dicLock = new object();
        #endregion

        #region Properties

        public IGoldAndCurrencySignalRClient GoldAndCurrency { get; set; }

        #endregion

        public bool IsDisposed => _isDisposed;


        public static GoldAndCurrencyHubInstances GetInstance(string contextGuid)
        {
            GoldAndCurrencyHubInstances instance;
            lock (_dicLock)
            {
                _dic.TryGetValue(contextGuid, out instance);
            }
            return instance;
        }
        public static void SetInstance(string contextGuid, GoldAndCurrencyHubInstances instance)
        {
            try
            {

                GoldAndCurrencyHubInstances item;
                lock (_dicLock)
                {
                    _dic.TryGetValue(contextGuid, out item);

                    // Any existing holder blocks registration, even a disposed one. After
                    // DisposeAsync the guid keeps pointing at the disposed holder, and a new
                    // holder for that guid is ignored without error. A null guid throws inside the
                    // lock, and the catch below logs it.
                    if (item != null)
                        return;

                    // Add runs only when the lookup found no holder. If the key is present but
                    // maps to null, Add throws on the duplicate key and the catch logs it.
                    _dic.Add(contextGuid, instance);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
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

                // If the client's DisposeAsync throws, the catch logs it and the property stays
                // set.
                if (GoldAndCurrency != null)
                {
                    await GoldAndCurrency.DisposeAsync();
                    GoldAndCurrency = null;
                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #region Constructors

        public GoldAndCurrencyHubInstances()
        {
        }
        #endregion
    }
}
