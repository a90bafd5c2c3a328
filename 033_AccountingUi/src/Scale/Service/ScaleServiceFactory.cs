/*
 * Keeps one ScaleServiceContainer per context identifier in a concurrent dictionary shared by the
 * whole process; containers are registered after being built and looked up later.
 */
using System.Collections.Concurrent;
using EntityCache.Business;
using PacketParser.Settings.Accounting;
using PacketParser.SignalR;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Services;

namespace AccountingUi.Scale.Service
{
    public class ScaleServiceFactory
    {
        private static ConcurrentDictionary<string, ScaleServiceContainer> _items = new ConcurrentDictionary<string, ScaleServiceContainer>();

        public static ScaleServiceContainer GetService(string contextGuid)
        {
            _items.TryGetValue(contextGuid, out var ret);
            return ret;
        }

        /// <summary>
        /// Removing first lets a new registration replace an existing one, while GetService returns
        /// null for an identifier that was never registered.
        /// </summary>
        public static void RegisterService(string contextGuid, ScaleServiceContainer service)
        {
            _items.TryRemove(contextGuid, out _);
            _items.TryAdd(contextGuid, service);
        }

    }

}
