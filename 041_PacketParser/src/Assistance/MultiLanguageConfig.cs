/*
 * Holds two precision settings and a currency unit string.
 */
namespace PacketParser.Assistance
{
	public class MultiLanguageConfig
	{
		public short DigitAfterPoint { get; set; }
		public short DigitForRound { get; set; }
		public string CurrencyUnit { get; set; }
	}
}
