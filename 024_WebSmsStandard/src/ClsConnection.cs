namespace WebSmsStandard
{
    public class ClsConnection
    {
        /// <summary>
        /// Every data class opens its own connection with this string; pooling shares physical
        /// connections among them.
        /// </summary>
        public static string ConnectionString => "Data Source=203.0.113.10;Initial Catalog=GALTEMEX;User ID=<db-user>;Password=<db-password>;Pooling=true;Connection Timeout=30000";
        public static int TimeOut => 600000;
    }
}
