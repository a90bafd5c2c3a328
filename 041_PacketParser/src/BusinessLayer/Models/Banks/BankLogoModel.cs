/*
 * Pairs a bank logo's raw image bytes with its EnBank value.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Banks
{
    public class BankLogoModel
    {
        public byte[] Image { get; set; }
        public EnBank BankType { get; set; }
    }
}
