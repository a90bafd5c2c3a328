namespace PacketParser.Payamak.Models
{
    /// <summary>
    /// One message to send through the messaging API: one text from one sender number to one
    /// receiver.
    /// </summary>
    public class PayamakClientSendDataModel
    {
        public string SenderNumber { get; set; }
        public string ReceiverNumber { get; set; }
        public string SmsText { get; set; }
    }
}
