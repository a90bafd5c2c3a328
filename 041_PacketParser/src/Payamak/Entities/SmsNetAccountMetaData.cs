/*
 * Holds a minimum credit amount, defaulting to 500,000.
 */
namespace PacketParser.Payamak.Entities
{
    public class SmsNetAccountMetaData
    {
        public decimal MinimumCredit { get; set; } = 500_000;
    }
}
