/*
 * Startup hook that initializes the shared server messaging instance when called.
 */
namespace BridaDor
{
    public static class Initializer
    {
        public static void Initialize()
        {
            Server.Core.Connection.ServerMessaging.Instance.Initialize();
        }
    }
}
