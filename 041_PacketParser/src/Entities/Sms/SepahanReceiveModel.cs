/*
 * Describes one received message: the private and sender numbers, a date kept as text, and the
 * body.
 */
namespace PacketParser.Entities.Sms
{
    public class SepahanReceiveModel
    {
        public string privateNumber { get; set; }
        public string date { get; set; }
        public string sendNumber { get; set; }
        public string messageText { get; set; }
    }
}
