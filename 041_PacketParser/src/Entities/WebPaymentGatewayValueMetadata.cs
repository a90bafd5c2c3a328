/*
 * Holds three value strings, each tagged with a PersianName attribute that supplies its display
 * label.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
   public class WebPaymentGatewayValueMetadata
    {
        [PersianName("مقدار1")]
        public string Value1 { get; set; }
        [PersianName("مقدار 2")]
        public string Value2 { get; set; }
        [PersianName("مقدار3")]
        public string Value3 { get; set; }


    }
}
