/*
 * Holds the editable text templates used for automatic descriptions of accounting entries. There
 * is one template per document kind and row type: sales, purchases, sales returns, purchase
 * returns, receipts, payments and journal documents. Each template is a private field with a
 * built-in default, exposed through a public property that passes the value straight through, with
 * no validation, trimming or null check. Bracketed tokens inside the templates stay as literal
 * text, because nothing in this class fills them in. Whoever reads a property therefore gets the
 * raw pattern. The class keeps no other state, and its properties can be read or written in any
 * order.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// A new instance starts with every template at its default. Assigning null or an empty string
    /// replaces that default as is, and nothing here restores it.
    /// </summary>
    public class AccAutoDescriptionSettings
    {
        /// <summary>
        /// Sales invoice header. Like most templates here, it wraps the number token in parentheses
        /// and follows it with the invoice description token.
        /// </summary>
        string _sellDescription = "فاکتور فروش شماره : ([شماره]) [شرح فاکتور]";
        /// <summary>
        /// Sales row template for a product line.
        /// </summary>
        string _sellDetailProductDescription = "فروش شماره : ([شماره]) ([نام کالا] - [کد کالا]) [شرح فاکتور] [شرح سطر]";
        /// <summary>
        /// Service counterpart of the product row template. The layout is the same, but the name
        /// and code tokens refer to the service rather than the product.
        /// </summary>
        string _sellDetailServiceDescription = "فروش شماره : ([شماره]) ([نام سرویس] - [کد سرویس]) [شرح فاکتور] [شرح سطر]";
        /// <summary>
        /// The discount, freight, tax and Avarez rows of a sales invoice each have their own
        /// template. All of them share the number and invoice description tokens and carry no
        /// row-level token.
        /// </summary>
        string _sellDiscountDescription = "تخفیف فاکتور فروش شماره : ([شماره]) [شرح فاکتور]";
        string _sellFareDescription = "کرایه حمل فاکتور فروش شماره : ([شماره]) [شرح فاکتور]";
        string _sellTaxDescription = "ارزش افزوده فاکتور فروش شماره : ([شماره]) [شرح فاکتور]";
        string _sellAvarezDescription = "عوارض قانونی فاکتور فروش شماره : ([شماره]) [شرح فاکتور]";
        /// <summary>
        /// The four visitor templates differ only in the level number written into the text. The
        /// first template has no level number at all.
        /// </summary>
        string _sellV1Description = "هزینه ویزیتوری فاکتور فروش شماره : ([شماره]) [شرح فاکتور]";
        string _sellV2Description = "هزینه ویزیتوری سطح 2 فاکتور فروش شماره : ([شماره]) [شرح فاکتور]";
        string _sellV3Description = "هزینه ویزیتوری سطح 3 فاکتور فروش شماره : ([شماره]) [شرح فاکتور]";
        string _sellV4Description = "هزینه ویزیتوری سطح 4 فاکتور فروش شماره : ([شماره]) [شرح فاکتور]";

        /// <summary>
        /// Purchase invoice header. Unlike sales, purchases have one row template for every line,
        /// and it uses the product name and code tokens.
        /// </summary>
        string _buyDescription = "فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        /// <summary>
        /// Purchase row template, built from the number, product name, product code, invoice
        /// description and row description tokens.
        /// </summary>
        string _buyDetailDescription = "خرید شماره : ([شماره]) ([نام کالا] - [کد کالا]) [شرح فاکتور] [شرح سطر])";
        string _buyDiscountDescription = "تخفیف فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        string _buyFareDescription = "کرایه حمل فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        string _buyTaxDescription = "ارزش افزوده فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        string _buyAvarezDescription = "عوارض قانونی فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        /// <summary>
        /// The five templates Hazine1 to Hazine5 start with identical text. Rows from different
        /// slots produce the same description until someone edits one of them.
        /// </summary>
        string _buyHazine1Description = "هزینه فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        string _buyHazine2Description = "هزینه فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        string _buyHazine3Description = "هزینه فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        string _buyHazine4Description = "هزینه فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        string _buyHazine5Description = "هزینه فاکتور خرید شماره : ([شماره]) [شرح فاکتور]";
        
        /// <summary>
        /// Sales return header. Here the number token is not wrapped in parentheses, unlike the
        /// sales and purchase headers, so the same number appears in a different form.
        /// </summary>
        string _backSellDescription = "فاکتور برگشت از فروش شماره : [شماره] [شرح فاکتور]";
        string _backSellDetailDescription = "برگشت از فروش شماره : [شماره] ([نام کالا] - [کد کالا]) [شرح فاکتور] [شرح سطر])";
        /// <summary>
        /// From the discount template onward, the sales return templates wrap the number token in
        /// parentheses again.
        /// </summary>
        string _backSellDiscountDescription = "تخفیف فاکتور برگشت از فروش شماره : ([شماره]) [شرح فاکتور]";
        string _backSellTaxDescription = "ارزش افزوده فاکتور برگشت از فروش شماره : ([شماره]) [شرح فاکتور]";
        string _backSellAvarezDescription = "عوارض قانونی فاکتور برگشت از فروش شماره : ([شماره]) [شرح فاکتور]";
        string _backSellFareDescription = "کرایه حمل فاکتور برگشت از فروش شماره : ([شماره]) [شرح فاکتور]";
        string _backSellV1Description = "هزینه ویزیتوری فاکتور برگشت از فروش شماره : ([شماره]) [شرح فاکتور]";
        string _backSellV2Description = "هزینه ویزیتوری سطح 2 فاکتور برگشت از فروش شماره : ([شماره]) [شرح فاکتور]";
        string _backSellV3Description = "هزینه ویزیتوری سطح 3 فاکتور برگشت از فروش شماره : ([شماره]) [شرح فاکتور]";
        string _backSellV4Description = "هزینه ویزیتوری سطح 4 فاکتور برگشت از فروش شماره : ([شماره]) [شرح فاکتور]";
        /// <summary>
        /// Purchase returns have header, row, discount, tax, Avarez and freight templates, but no
        /// visitor or Hazine templates. Their header and row templates leave the number unwrapped,
        /// as the sales return ones do.
        /// </summary>
        string _backBuyDescription = "فاکتور برگشت از خرید شماره : [شماره] [شرح فاکتور]";
        string _backBuyDetailDescription = "برگشت از خرید شماره : [شماره] ([نام کالا] - [کد کالا]) [شرح فاکتور] [شرح سطر])";
        string _backBuyDiscountDescription = "تخفیف فاکتور برگشت از خرید شماره : ([شماره]) [شرح فاکتور]";
        string _backBuyTaxDescription = "ارزش افزوده فاکتور برگشت از خرید شماره : ([شماره]) [شرح فاکتور]";
        string _backBuyAvarezDescription = "عوارض قانونی فاکتور برگشت از خرید شماره : ([شماره]) [شرح فاکتور]";
        string _backBuyFareDescription = "کرایه حمل فاکتور برگشت از خرید شماره : ([شماره]) [شرح فاکتور]";



        /// <summary>
        /// Receipt header. Its tokens use the receipt description instead of an invoice
        /// description.
        /// </summary>
        string _receptionDescription = "سند دریافت شماره : [شماره] [شرح دریافت]";
        string _receptionNaghdDescription = "دریافت نقدی طی برگه شماره : [شماره] بابت : [شرح دریافت] [شرح سطر]";
        /// <summary>
        /// Check receipt rows carry check-specific tokens for the check number, bank name and check
        /// date, placed before the receipt and row descriptions.
        /// </summary>
        string _receptionCheckDescription = "دریافت چک شماره : [شماره چک] [نام بانک] به تاریخ : [تاریخ چک] بابت : [شرح دریافت] [شرح سطر]";
        /// <summary>
        /// Havale receipt rows use a separate Havale number token instead of the document number
        /// token.
        /// </summary>
        string _receptionHavaleDescription = "دریافت حواله شماره : [شماره حواله] بابت : [شرح دریافت] [شرح سطر]";
        /// <summary>
        /// This template begins with a literal space and has no fixed label before the number
        /// token.
        /// </summary>
        string _receptionEnteghalDescription = " دریافت : ([شماره]) [شرح دریافت] [شرح سطر]";

        /// <summary>
        /// Payment header. It mirrors the receipt header but uses the payment description token.
        /// </summary>
        string _pardakhtDescription = "سند پرداخت شماره : [شماره] [شرح پرداخت]";
        string _pardakhtNaghdDescription = "پرداخت نقدی طی برگه شماره : [شماره] بابت : [شرح پرداخت] [شرح سطر]";
        /// <summary>
        /// There are two check payment templates: CheckM carries only the check number token, while
        /// CheckSh also carries the check date token.
        /// </summary>
        string _pardakhtCheckMDescription = "پرداخت چک وارده شماره : [شماره چک] بابت: [شرح پرداخت] [شرح سطر]";
        string _pardakhtCheckShDescription = "پرداخت چک شخصی شماره: [شماره چک] به تاریخ : [تاریخ چک] بابت [شرح پرداخت] [شرح سطر]";
        string _pardakhtHavaleDescription = "پرداخت حواله شماره : [شماره حواله] بابت : [شرح پرداخت] [شرح سطر]";
        /// <summary>
        /// This template starts with a literal space and, unlike its receipt counterpart, has no
        /// row description token.
        /// </summary>
        string _pardakhtEnteghalDescription = " پرداخت : ([شماره]) [شرح پرداخت]";


        /// <summary>
        /// Journal document header and row templates. The row template puts the row description
        /// token before the document description token.
        /// </summary>
        string _sanadDescription = "سند حسابداری شماره : [شماره] [شرح سند]";
        string _sanadDetailDescription = "سند حسابداری شماره : [شماره] [شرح سطر] [شرح سند]";


        /// <summary>
        /// Every property below is a plain pass-through to its field. The setter accepts any value,
        /// null included, and the getter returns the stored reference unchanged.
        /// </summary>
        public string SellDescription
        {
            set { _sellDescription = value; }
            get { return _sellDescription; }
        }
        public string SellDetailProductDescription
        {
            set { _sellDetailProductDescription = value; }
            get { return _sellDetailProductDescription; }
        }
        public string SellDetailServiceDescription
        {
            set { _sellDetailServiceDescription = value; }
            get { return _sellDetailServiceDescription; }
        }
        public string SellDiscountDescription
        {
            set { _sellDiscountDescription = value; }
            get { return _sellDiscountDescription; }
        }
        public string SellFareDescription
        {
            set { _sellFareDescription = value; }
            get { return _sellFareDescription; }
        }
        public string SellTaxDescription
        {
            set { _sellTaxDescription = value; }
            get { return _sellTaxDescription; }
        }
        public string SellAvarezDescription
        {
            set { _sellAvarezDescription = value; }
            get { return _sellAvarezDescription; }
        }
        /// <summary>
        /// The visitor properties are named SellVisitor1 to SellVisitor4, while their backing
        /// fields are _sellV1Description to _sellV4Description.
        /// </summary>
        public string SellVisitor1Description
        {
            set { _sellV1Description = value; }
            get { return _sellV1Description; }
        }
        public string SellVisitor2Description
        {
            set { _sellV2Description = value; }
            get { return _sellV2Description; }
        }
        public string SellVisitor3Description
        {
            set { _sellV3Description = value; }
            get { return _sellV3Description; }
        }
        public string SellVisitor4Description
        {
            set { _sellV4Description = value; }
            get { return _sellV4Description; }
        }

        #region Buy Description
        public string BuyDescription
        {
            get { return _buyDescription; }
            set { _buyDescription = value; }
        }

        public string BuyDetailDescription
        {
            get { return _buyDetailDescription; }
            set { _buyDetailDescription = value; }
        }

        public string BuyDiscountDescription
        {
            get { return _buyDiscountDescription; }
            set { _buyDiscountDescription = value; }
        }

        public string BuyFareDescription
        {
            get { return _buyFareDescription; }
            set { _buyFareDescription = value; }
        }

        public string BuyTaxDescription
        {
            get { return _buyTaxDescription; }
            set { _buyTaxDescription = value; }
        }

        public string BuyAvarezDescription
        {
            get { return _buyAvarezDescription; }
            set { _buyAvarezDescription = value; }
        }

        public string BuyHazine1Description
        {
            get { return _buyHazine1Description; }
            set { _buyHazine1Description = value; }
        }
        public string BuyHazine2Description
        {
            get { return _buyHazine2Description; }
            set { _buyHazine2Description = value; }
        }

        public string BuyHazine3Description
        {
            get { return _buyHazine3Description; }
            set { _buyHazine3Description = value; }
        }

        public string BuyHazine4Description
        {
            get { return _buyHazine4Description; }
            set { _buyHazine4Description = value; }
        }

        public string BuyHazine5Description
        {
            get { return _buyHazine5Description; }
            set { _buyHazine5Description = value; }
        }
        #endregion

        #region BackSell Description
        public string BackSellDescription
        {
            get { return _backSellDescription; }
            set { _backSellDescription = value; }
        }

        /// <summary>
        /// Sales return row template, read and written without change.
        /// </summary>
        public string BackSellDetailDescription
        {
            get { return _backSellDetailDescription; }
            set { _backSellDetailDescription = value; }
        }

        public string BackSellDiscountDescription
        {
            get { return _backSellDiscountDescription; }
            set { _backSellDiscountDescription = value; }
        }

        public string BackSellTaxDescription
        {
            get { return _backSellTaxDescription; }
            set { _backSellTaxDescription = value; }
        }

        public string BackSellAvarezDescription
        {
            get { return _backSellAvarezDescription; }
            set { _backSellAvarezDescription = value; }
        }

        public string BackSellFareDescription
        {
            get { return _backSellFareDescription; }
            set { _backSellFareDescription = value; }
        }

        public string BackSellVisitor1Description
        {
            get { return _backSellV1Description; }
            set { _backSellV1Description = value; }
        }

        public string BackSellVisitor2Description
        {
            get { return _backSellV2Description; }
            set { _backSellV2Description = value; }
        }
        public string BackSellVisitor3Description
        {
            get { return _backSellV3Description; }
            set { _backSellV3Description = value; }
        }

        public string BackSellVisitor4Description
        {
            get { return _backSellV4Description; }
            set { _backSellV4Description = value; }
        }
        #endregion

        #region BackBuy Desc
        public string BackBuyDescription
        {
            get { return _backBuyDescription; }
            set { _backBuyDescription = value; }
        }

        public string BackBuyDetailDescription
        {
            get { return _backBuyDetailDescription; }
            set { _backBuyDetailDescription = value; }
        }

        public string BackBuyDiscountDescription
        {
            get { return _backBuyDiscountDescription; }
            set { _backBuyDiscountDescription = value; }
        }

        public string BackBuyFareDescription
        {
            get { return _backBuyFareDescription; }
            set { _backBuyFareDescription = value; }
        }

        public string BackBuyTaxDescription
        {
            get { return _backBuyTaxDescription; }
            set { _backBuyTaxDescription = value; }
        }

        public string BackBuyAvarezDescription
        {
            get { return _backBuyAvarezDescription; }
            set { _backBuyAvarezDescription = value; }
        }

        #endregion

        #region Reception Description
        /// <summary>
        /// The property name is spelled ReceptionDescrption, so anything that binds by property
        /// name must use that exact spelling.
        /// </summary>
        public string ReceptionDescrption
        {
            set { _receptionDescription = value; }
            get { return _receptionDescription; }
        }

        public string ReceptionNaghdDescription
        {
            set { _receptionNaghdDescription = value; }
            get { return _receptionNaghdDescription; }
        }

        public string ReceptionCheckDescription
        {
            set { _receptionCheckDescription = value; }
            get { return _receptionCheckDescription; }
        }
        public string ReceptionHavaleDescription
        {
            set { _receptionHavaleDescription = value; }
            get { return _receptionHavaleDescription; }
        }

        public string ReceptionEnteghalDescription
        {
            set { _receptionEnteghalDescription = value; }
            get { return _receptionEnteghalDescription; }
        }
        #endregion

        #region Pardakht Description
        public string PardakhtDescription
        {
            set { _pardakhtDescription = value; }
            get { return _pardakhtDescription; }
        }

        public string PardakhtNaghdDescription
        {
            set { _pardakhtNaghdDescription = value; }
            get { return _pardakhtNaghdDescription; }
        }

        public string PardakhtCheckMDescription
        {
            set { _pardakhtCheckMDescription = value; }
            get { return _pardakhtCheckMDescription; }
        }

        /// <summary>
        /// The property ends in SH while its backing field uses Sh; the two names refer to the same
        /// template.
        /// </summary>
        public string PardakhtCheckSHDescription
        {
            set { _pardakhtCheckShDescription = value; }
            get { return _pardakhtCheckShDescription; }
        }

        public string PardakhtHavaleDescription
        {
            set { _pardakhtHavaleDescription = value; }
            get { return _pardakhtHavaleDescription; }
        }

        public string PardakhtEnteghalDescription
        {
            set { _pardakhtEnteghalDescription = value; }
            get { return _pardakhtEnteghalDescription; }
        }
        #endregion

        #region Sanad
        public string SanadDescription
        {
            set { _sanadDescription = value; }
            get { return _sanadDescription; }
        }

        /// <summary>
        /// SanadAghlamDescription is the property for _sanadDetailDescription, the journal row
        /// template. The names differ, but the pair maps one to one.
        /// </summary>
        public string SanadAghlamDescription
        {
            set { _sanadDetailDescription = value; }
            get { return _sanadDetailDescription; }
        }
        #endregion
    }
}
