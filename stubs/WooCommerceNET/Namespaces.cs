// Stand-in for the WooCommerceNET client library (not served here; see README, "Stand-ins"). The built files of
// 044's SharedWpApi (WooApiCache, Semaphores) name only its v3 namespace so far; the members the rest call are
// listed in 061_ServerCore/ServerCore.csproj beside the files that wait. Calls to the shop, when added, fail as an
// unreachable shop does.
namespace WooCommerceNET.WooCommerce.v3
{
    internal static class NamespaceMarker { }
}
