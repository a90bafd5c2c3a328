/*
 * Holds send results: the message ids, a count and the total price.
 */
namespace PacketParser.Entities.Sms
{
    public class SepahanSend_ResultModel
    {
        public long[] ids { get; set; }
        public long smsCount { get; set; }
        public long totalPrice { get; set; }
    }
}
