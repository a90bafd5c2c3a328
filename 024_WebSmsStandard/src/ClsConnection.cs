namespace WebSmsStandard
{
    public class ClsConnection
    {
        /// <summary>
        /// Every data class opens its own connection with this string; pooling shares physical
        /// connections among them. The setting WEBSMS_CONNECTION_STRING, else SQL Server on this machine.
        /// </summary>
        public static string ConnectionString { get; set; } = System.Environment.GetEnvironmentVariable("WEBSMS_CONNECTION_STRING") ?? "Data Source=127.0.0.1;Initial Catalog=GALTEMEX;User ID=<db-user>;Password=<db-password>;Pooling=true;Connection Timeout=30000";
        public static int TimeOut => 600000;
    }
}
