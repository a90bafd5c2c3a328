namespace WebHesabDAL
{
    public class ClsConnection
    {
        public static string HostPrefix { get; set; } = "S1_";
        public static string ConnectionString 
        { 
            get 
            {
                // A new string is returned on every read, and pooling keys the pool on this exact
                // text, so all callers share one pool.
                return "Data Source=203.0.113.10;Initial Catalog=faranovin;User ID=<db-user>;Password=<db-password>;Pooling=true;Connection Timeout=60000";
            }  
        }
        public static string TelegramConnection { get; set; } = "Data Source=mail.example;Initial Catalog=Telegram;User ID=<db-user>;Password=<db-password>;Pooling=true;Connection Timeout=60000";
    }
}
