/*
 * Numbers help topics as short values. Main is 0, and each Orders region takes four consecutive
 * values for Add, Edit, Delete and Report, so OrderBuy runs from 5 to 8.
 */
namespace AccountingDal.Settings.Help
{
    public enum HelpTopic : short
    {
        #region Main
        Main = 0,
        #endregion

        #region Orders - Sell
        OrderSellAdd = 1,
        OrderSellEdit = 2,
        OrderSellDelete = 3,
        OrderSellReport = 4,
        #endregion

        #region Orders - Buy
        OrderBuyAdd = 5,
        OrderBuyEdit = 6,
        OrderBuyDelete = 7,
        OrderBuyReport = 8,
        #endregion

        #region Orders - BackSell
        OrderBackSellAdd = 9,
        OrderBackSellEdit = 10,
        OrderBackSellDelete = 11,
        OrderBackSellReport = 12,
        #endregion

        #region Orders - BackBuy
        OrderBackBuyAdd = 13,
        OrderBackBuyEdit = 14,
        OrderBackBuyDelete = 15,
        OrderBackBuyReport = 16,
        #endregion

        #region Orders - Reception
        ReceptionAdd = 17,         
        ReceptionEdit = 18,       
        ReceptionDelete = 19,      
        ReceptionReport = 20,
        #endregion

        #region Orders - Pardakht
        PardakhtAdd = 21,          
        PardakhtEdit = 22,         
        PardakhtDelete = 23,       
        PardakhtReport = 24,
        #endregion

        #region Products
        ProductsAdd = 25,          
        ProductsEdit = 26,         
        ProductsDelete = 27,       
        ProductsReport = 28,
        /// <summary>
        /// The values 32 and 33 follow the customer values 29 to 31, so the numbers are not in
        /// declaration order. A new topic needs the next free value, currently 35.
        /// </summary>
        ProductsVahed = 32,
        ProductsGroup = 33,
        #endregion

        #region Customers
        /// <summary>
        /// Customers have no Report topic, and CustomerTitle takes 34, after the product values 32
        /// and 33.
        /// </summary>
        CustomersAdd = 29,         
        CustomersEdit = 30,       
        CustomersDelete = 31,       
        CustomerTitle = 34,
        #endregion
    }
}
