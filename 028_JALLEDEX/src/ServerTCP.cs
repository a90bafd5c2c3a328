// Stand-in for the network licence server (ServerTCP): the machine that holds the dongle would serve
// its licence to the network clients (Client.ConnectAsync). No dongle is on this machine and no
// licence is served here: the stand-in only keeps which packages were asked for and opens no port,
// so every network client is refused (its connection fails, as with no server).
using System.Collections.Concurrent;
using PacketParser.Entities;
using Serilog;

namespace JALLEDEX
{
    public static class ServerTCP
    {
        private static readonly ConcurrentDictionary<Package, bool> _asked = new ConcurrentDictionary<Package, bool>();

        /// <summary>True while a StartServer for the package has not been followed by StopServer; nothing is served.</summary>
        public static bool IsAsked(Package package) => _asked.ContainsKey(package);

        public static void StartServer(Package package)
        {
            _asked[package] = true;
            Log.Information("ServerTCP {Package}: no network licence is served in this build", package);
        }

        public static void StopServer() => _asked.Clear();
    }
}
