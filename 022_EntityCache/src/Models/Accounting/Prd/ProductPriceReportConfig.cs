namespace EntityCache.Models.Accounting.Prd
{
    /// <summary>
    /// What a product price report is read for: the StimulQuery reference id that holds the chosen products
    /// and whether the kardex (stock-card) price is the measure of profit.
    /// </summary>
    public class ProductPriceReportConfig
    {
        public int RefrencedId { get; set; }
        public bool IsKardexMeyar { get; set; }
    }
}
