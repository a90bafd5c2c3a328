namespace PacketParser.Payamak.Models
{
    /// <summary>
    /// Credentials of one SMS web account, sent to the messaging API to get its send token.
    /// </summary>
    public class PayamakAuthorizationModel
    {
        public string Title { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DomainName { get; set; }
    }
}
