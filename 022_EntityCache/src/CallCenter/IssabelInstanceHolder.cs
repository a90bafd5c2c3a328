using ClientHub;
using System.Collections.Concurrent;

namespace EntityCache.CallCenter
{
    /// <summary>
    /// The call-centre (Issabel) SignalR client of each context: the main window registers the
    /// client it opens, and the call-centre views of the same context take it from here. A context
    /// without a registered client gives null.
    /// </summary>
    public static class IssabelInstanceHolder
    {
        private static readonly ConcurrentDictionary<string, IssabelClient> _instances = new ConcurrentDictionary<string, IssabelClient>();

        public static IssabelClient GetInstance(string contextGuid)
            => contextGuid != null && _instances.TryGetValue(contextGuid, out var client) ? client : null;

        /// <summary>
        /// Registers the client of the context in place of any earlier one; the earlier client is
        /// left to its owner to dispose. A null client removes the registration.
        /// </summary>
        public static void SetInstance(string contextGuid, IssabelClient client)
        {
            if (contextGuid == null)
                return;
            if (client == null)
                _instances.TryRemove(contextGuid, out _);
            else
                _instances[contextGuid] = client;
        }
    }
}
