// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    /// <summary>
    /// The product reports the main menu opens through the product report filter (FRMFilterRPTProductsGlobal):
    /// kardex reports of one document kind (_QT: quantities, _Dec: amounts), the stock movement, profit, discount
    /// and marketer reports, and the general product reports.
    /// </summary>
    public enum RPTProductsReportType : short
    {
        Basic_Products_Profit = 1,
        Basic_Products_Packets = 2,
        Trial_Balance_Products = 3,
        Counting_Inventory_Products = 4,
        Counting_Inventory_Value_Products = 5,
        Counting_Inventory_Value_Products_Derivation = 6,
        Movement_Duration_Products = 7,
        Restricting_Asset_Levels_Products = 8,
        Show_Previous_Year_Statistics_Products = 9,
        Pom_Test_Recommendation_Products = 10,
        Products_Daily_Report = 11,
        Movement_Order_Products = 12,
        Residual_Value_Production_Products = 13,
        Surplus_Products = 14,
        Discard_Products = 15,
        Accounting_Subject_To_Product = 16,
        raporSoodZiancala = 17,
        Kardex_Sell_QT = 18,
        Kardex_Sell_Dec = 19,
        Kardex_Buy_QT = 20,
        Kardex_Buy_Dec = 21,
        Kardex_Bsell_QT = 22,
        Kardex_Bsell_Dec = 23,
        Kardex_Bbuy_QT = 24,
        Kardex_Bbuy_Dec = 25,
        Rpt_Zayeat_QT = 26,
        Rpt_Zayeat_Dec = 27,
        Rpt_Havale_QT = 28,
        Rpt_Havale_Dec = 29,
        Rpt_Tolid_DaryaftazAnbar_Faghat_QT = 30,
        Rpt_Tolid_DaryaftazAnbar_Faghat_Dec = 31,
        Rpt_Tolid_ErsalbeMostaghiy_Faghat_QT = 32,
        Rpt_Tolid_ErsalbeMostaghiy_Faghat_Dec = 33,
        Kardex_Sood = 34,
        Kardex_Discount = 35,
        KardexBazaryabi_QAddedSubed = 36,
        KardexGardeshMoojodi_QAddedSubed = 37,
        KardexGardeshMoojodi_Decs = 38,
    }
}
