namespace PacketParser.Payamak.Models
{
    /// <summary>
    /// Token the messaging API gives for an account; it is stored on the account and sent with
    /// later calls.
    /// </summary>
    public class PayamakAuthorizationResponse
    {
        public string Token { get; set; }
    }
}
