namespace PacketParser.Payamak.Models
{
    /// <summary>
    /// Result of one sent message: the reference id under which its status is asked later.
    /// </summary>
    public class PayamakClientSendResponse
    {
        public string ReceiverNumber { get; set; }
        public long RefrenceId { get; set; }
    }
}
