using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A product serial in stock (the main server's CLSSerial_Mojood reads and saves them): the serial and its
    /// guarantee code, the guarantee's start and end, whether it is in stock, the product, and the SMS notice.
    /// </summary>
    public class WebSerialMojood
    {
        public string Serial { get; set; }
        public string GNCode { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool SMS { get; set; }
        public string SMSMob { get; set; }
        public string Description { get; set; }
        public bool IsMojod { get; set; }
        public int PrdId { get; set; }
    }
}
