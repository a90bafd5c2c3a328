/*
 * Groups three free-form key strings that a payment gateway carries as metadata.
 */
namespace PacketParser.Entities
{
    public class WebPaymentGatewayKeyMetadata
    {
        public string Key1 { get; set; }
        public string Key2 { get; set; }
        public string Key3 { get; set; }
    }
}
