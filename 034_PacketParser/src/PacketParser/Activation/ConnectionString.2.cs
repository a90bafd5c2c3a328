/*
 * Holds the connection strings for the activation data; CLSVersion opens all its connections from
 * LocalConnection.
 */
namespace PacketParser.Activation
{
    public static class ConnectionString
    {
        /// <summary>
        /// Read-only; each get returns the same literal.
        /// </summary>
        public static string ConnectionStringActivation
        {
            get
            {                
                return @"Data Source=203.0.113.10;Initial Catalog=sms_Activation;User Id=<db-user>;Password=<db-password>;Pooling=true;Connection Timeout=30000;TrustServerCertificate=True;MultipleActiveResultSets=True";
            }
        }

        /// <summary>
        /// Settable at runtime, unlike ConnectionStringActivation, so every later CLSVersion call
        /// can be pointed at another database.
        /// </summary>
        public static string LocalConnection { get; set; } = @"Data Source=203.0.113.10;Initial Catalog=sms_Activation;User Id=<db-user>;Password=<db-password>;Pooling=true;Connection Timeout=60000;TrustServerCertificate=True;MultipleActiveResultSets=True";
    }
}
