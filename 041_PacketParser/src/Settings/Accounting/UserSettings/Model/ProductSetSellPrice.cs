/*
 * Two plain data classes with no logic. ProductSetSellPrices holds one percentage per sell level,
 * one to eight, plus a decimal KasreRial. ProductSetSellPricesIncrease mirrors it field for field
 * under an _Increase suffix. UserProductSettings stores both in dictionaries keyed by Guid.
 */
namespace PacketParser.Settings.Accounting.UserSettings.Model
{
    /// <summary>
    /// The percentages are short, so each lies between -32768 and 32767. Nothing here checks their
    /// range or sign.
    /// </summary>
    public class ProductSetSellPricesIncrease
    {
        public short Sell1Percent_Increase { set; get; }
        public short Sell2Percent_Increase { set; get; }
        public short Sell3Percent_Increase { set; get; }
        public short Sell4Percent_Increase { set; get; }
        public short Sell5Percent_Increase { set; get; }
        public short Sell6Percent_Increase { set; get; }
        public short Sell7Percent_Increase { set; get; }
        public short Sell8Percent_Increase { set; get; }
        /// <summary>
        /// تا چه ریالی کسر شود
        /// </summary>
        public decimal KasreRial_Increase { set; get; }
    }
    /// <summary>
    /// A new instance holds zero for every percentage and for KasreRial.
    /// </summary>
    public class ProductSetSellPrices
    {
        public short Sell1Percent { set; get; }
        public short Sell2Percent { set; get; }
        public short Sell3Percent { set; get; }
        public short Sell4Percent { set; get; }
        public short Sell5Percent { set; get; }
        public short Sell6Percent { set; get; }
        public short Sell7Percent { set; get; }
        public short Sell8Percent { set; get; }
        /// <summary>
        /// تا چه ریالی کسر شود
        /// </summary>
        public decimal KasreRial { set; get; }
    }
}
