namespace PacketParser.Entities.WordPress
{
    /// <summary>
    /// How to reach a user's WordPress shop: its address, the WooCommerce API key pair (Ck, Cs)
    /// and the admin and control-panel logins.
    /// </summary>
    public class WordPressBasicSettings
    {
        public string HostUrl { get; set; } = "";

        /// <summary>
        /// WooCommerce consumer key.
        /// </summary>
        public string Ck { get; set; } = "";

        /// <summary>
        /// WooCommerce consumer secret.
        /// </summary>
        public string Cs { get; set; } = "";

        public string AdminUserName { get; set; } = "";
        public string AdminPassword { get; set; } = "";
        public string CPanelUserName { get; set; } = "";
        public string CPanelPassword { get; set; } = "";
    }
}
