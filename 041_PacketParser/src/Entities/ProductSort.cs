/*
 * Lists the orders a product list can be sorted in, each field (name, code, price, stock)
 * ascending or descending, with PersianName giving each order its label.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Order of a product list. Default keeps the order the store returns.
    /// </summary>
    public enum ProductSort : short
    {
        [PersianName("پیش فرض")]
        Default = 0,

        [PersianName("نام - صعودی")]
        NameAsc = 1,

        [PersianName("نام - نزولی")]
        NameDesc = 2,

        [PersianName("کد - صعودی")]
        CodeAsc = 3,

        [PersianName("کد - نزولی")]
        CodeDesc = 4,

        [PersianName("قیمت - صعودی")]
        PriceAsc = 5,

        [PersianName("قیمت - نزولی")]
        PriceDesc = 6,

        /// <summary>
        /// Amount is the stock on hand, as the Persian label says, not a price or a sale amount.
        /// </summary>
        [PersianName("موجودی - صعودی")]
        AmountAsc = 7,

        [PersianName("موجودی - نزولی")]
        AmountDesc = 8,
    }
}
