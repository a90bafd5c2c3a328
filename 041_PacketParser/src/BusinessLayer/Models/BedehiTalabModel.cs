/*
 * Per-date row holding a Shamsi date string, a decimal sum and a decimal count.
 */
namespace PacketParser.BusinessLayer.Models
{
    public class BedehiTalabModel
    {
        public  string DateSh { get; set; }
        public decimal Sum { get; set; }
        public  decimal Count { get; set; }
    }
}
