namespace WebHesabDAL
{
    public class ClsConnection
    {
        public static string HostPrefix { get; set; } = "S1_";
        /// <summary>
        /// The main database; the start sets it from the setting WebHesabDAL:ConnectionString of
        /// appsettings.json (SQL Server on this machine).
        /// </summary>
        public static string ConnectionString { get; set; }
        public static string TelegramConnection { get; set; } = "Data Source=mail.example;Initial Catalog=Telegram;User ID=<db-user>;Password=<db-password>;Pooling=true;Connection Timeout=60000";
    }
}
