namespace PacketParser.Entities
{
    /// <summary>
    /// Where a Telegram bot posts: the bot's API key and the chat it writes to (ContactInfo, read as
    /// contactType says: a user name, a channel or a mobile number).
    /// </summary>
    public class WebTelegramConfig : ITelegramConfig
    {
        public string ApiKey { get; set; }
        public string ContactInfo { get; set; }
        public EnTelegramType contactType { get; set; }
    }
}
