using System.Collections.Concurrent;
using FormCustom.Cache;

namespace FormCustom
{
    /// <summary>
    /// The main window of each context, which the main form registers when it starts
    /// (MasterFormBase) and on whose thread the notice pop-ups are made (SimpleNotificationFactory).
    /// </summary>
    public class OwnerFactory
    {
        public static OwnerFactory Instance { get; } = new OwnerFactory();

        private readonly ConcurrentDictionary<string, CacheBaseForm> _owners = new ConcurrentDictionary<string, CacheBaseForm>();

        public void SetOwner(string contextGuid, CacheBaseForm owner) => _owners[contextGuid] = owner;

        /// <summary>Null when no window was registered for the context.</summary>
        public CacheBaseForm GetOwner(string contextGuid) =>
            _owners.TryGetValue(contextGuid, out var owner) ? owner : null;
    }
}
