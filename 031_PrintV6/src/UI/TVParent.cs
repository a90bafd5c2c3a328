/*
 * Defines named short constants, each with an explicit value, so a member's number stays fixed
 * whatever order the members are listed in.
 */
namespace PrintV6.UI
{
    public enum TVParent : short
    {
        OrderSell = 200,
        OrderBuy = 201,
        OrderBackBuy = 202,
        OrderBackSell = 203,

        Reception = 204,
        Pardakht = 205,
        PishFactor = 206,

        ProductPointOrder = 207,

        CustomerList = 208,

        Tolid = 209,
        Tolid_List = 210,
        Resid = 211,
        ProductCardex = 212,
        ProductSell = 213,
        /// <summary>
        /// Numbering drops here from the 200–213 block to 24–39, with no member at 29, so the two
        /// ranges never collide.
        /// </summary>
        ProductSellPIC = 24,
        GardeshAmalkard = 25,
        GardeshBank = 26,
        GardeshSandogh = 27,
        GardeshCustTafsil = 28,
        DaftareCheck = 30,
        ProductCustomer = 31,
        ProductCatalog3 = 32,
        ProductCardexNew = 33,
        NameEdari = 34,
        GardeshMoein = 35,
        Sanad = 36,
        PRDSelect = 37,
        CustSelect = 38,
        DPTEnteghal = 39,
    }
}
