/*
 * Holds three doubles: total price, unit price and weight.
 */
namespace PacketParser.Scale.Entities
{
    public class DisplayModel
    {
        public double TotalPrice { get; set; }

        public double UnitPrice { get; set; }

        public double Weight { get; set; }
    }
}
