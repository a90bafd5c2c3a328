namespace PacketParser.Entities
{
    /// <summary>
    /// کلاسی که برای محاسبات قیمت محصولات میباشد
    /// </summary>
    public class PriceManager
    {
        public PriceManager()
        { }

        /// <summary>
        /// Pairs one price type with its amount; a product with several price types needs one
        /// instance per type.
        /// </summary>
        public PriceManager(EnPriceType priceType, decimal price)
        {
            this.Price = price;
            this.PriceType = priceType;
        }

        /// <summary>
        /// نوع مبلغ - چون گاهی یک کالا بیش از یک نوع قیمت مصرف
        /// و قیمت خرید دارد که بر همین اساس قیمت هر کالا باید طبق انتخاب کاربر در نوع غذا ثبت گردد
        /// </summary>
        public EnPriceType PriceType { get; set; }

        public decimal Price { get; set; }
    }
}
