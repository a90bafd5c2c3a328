/*
 * Holds the connection strings the activation data classes use: a fixed activation database
 * string, plus settable local and remote strings, the remote one staying null until assigned,
 * which skips remote version writes.
 */
namespace PacketParser.Activation
{
    public static class ConnectionString
    {
        public static string ConnectionStringActivation
        {
            get
            {
                return  "Data Source=203.0.113.10;Initial Catalog=Sms_Activation;User ID=app_user;Password=<password>;Pooling=true;Connection Timeout=30000";
            }
        }

        public static string LocalConnection { get; set; } = "Data Source=203.0.113.10;Initial Catalog=Sms_Activation;User ID=app_user;Password=<password>;Pooling=true;Connection Timeout=60000";

        public static string RemoteConnection { get; set; }
    }
}
