using System;

namespace PacketParser.Filters.GoldAndCurrency
{
    /// <summary>
    /// Selects the price rows of gold and currencies (IDalGoldAndCurrencyDetail.GetDataByFilterAsync).
    /// </summary>
    public class GoldAndCurrencyDetailFilter
    {
        public string Namad { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }
}
