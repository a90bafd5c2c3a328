/*
 * Stores one printable footer text per print type and returns the matching one through
 * GetFooterString. Every footer starts with the same two-sentence text followed by the Sign block
 * of HTML labels, but each is a separate settable property. Types without a footer get an empty
 * string.
 */
using PacketParser.Entities;

namespace PacketParser.Settings.Accounting
{
    public class PrintSettings
    {
        /// <summary>
        /// Verbatim string: each \r\n here is four literal characters, not a line break, and the
        /// doubled quotes become single quotes in the style attributes. The two divs float right
        /// and left with 10% margins.
        /// </summary>
        private const string Sign = @"\r\n\r\n<div style=""float: right; margin-right: 10%;"">امضاء خریدار</div><div style=""float: left; margin-left: 10%;"">امضاء فروشنده</div>"+@"\r\n\r\n\r\n\r\n";

        public string GetFooterString(PrintType printType)
        {
            // GardeshTafsili, GardeshTajmi, none and any value not listed return an empty string,
            // not null. A listed type whose property was set to null returns null.
            switch (printType)
            {
                case PrintType.Sell:
                    return SellFooterString;
                case PrintType.Buy:
                    return BuyFooterString;
                case PrintType.BackSell:
                    return BackSellFooterString;
                case PrintType.BackBuy:
                    return BackBuyFooterString;
                case PrintType.Reception:
                    return ReceptionFooterString;
                case PrintType.Payement:
                    return PaymentFooterString;
                case PrintType.GardeshTafsili:
                    return "";
                case PrintType.GardeshTajmi:
                    return "";
                case PrintType.none:
                    return "";
                case PrintType.PishFactor:
                    return PishFactorFooterString;
                default:

                    return "";
            }
        }

        /// <summary>
        /// The separator between the two sentences is also verbatim, so it is literal backslash
        /// text; the second sentence is a regular literal joined directly after it.
        /// </summary>
        public string SellFooterString { get; set; } = @"اجناس فوق صحیح و سالم تحویل خریدار گردید"+@"\r\n" + "اجناس فروخته شده به هیچ عنوان پس گرفته نمیشود."+ Sign;

        public string BuyFooterString { get; set; } = @"اجناس فوق صحیح و سالم تحویل خریدار گردید" + @"\r\n" + "اجناس فروخته شده به هیچ عنوان پس گرفته نمیشود." + Sign;

        public string BackSellFooterString { get; set; } = @"اجناس فوق صحیح و سالم تحویل خریدار گردید" + @"\r\n" + "اجناس فروخته شده به هیچ عنوان پس گرفته نمیشود." + Sign;

        public string BackBuyFooterString { get; set; } = @"اجناس فوق صحیح و سالم تحویل خریدار گردید" + @"\r\n" + "اجناس فروخته شده به هیچ عنوان پس گرفته نمیشود." + Sign;

        public string ReceptionFooterString { get; set; } = @"اجناس فوق صحیح و سالم تحویل خریدار گردید" + @"\r\n" + "اجناس فروخته شده به هیچ عنوان پس گرفته نمیشود." + Sign;

        public string PaymentFooterString { get; set; } = @"اجناس فوق صحیح و سالم تحویل خریدار گردید" + @"\r\n" + "اجناس فروخته شده به هیچ عنوان پس گرفته نمیشود." + Sign;

        public string PishFactorFooterString { get; set; } = @"اجناس فوق صحیح و سالم تحویل خریدار گردید" + @"\r\n" + "اجناس فروخته شده به هیچ عنوان پس گرفته نمیشود." + Sign;
    }
}
