using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// نحوه ی اعمال تخفیف
    /// </summary>
    public enum EnCouponGardesh : short
    {
        /// <summary>
        /// Values are ordinals 0 to 5, not month counts: ThreeMonth is 2, not 3.
        /// </summary>
        [PersianName("یک هفته")]
        Week = 0,
        [PersianName("یک ماه")]
        OneMonth = 1,
        [PersianName("سه ماه")]
        ThreeMonth = 2,
        [PersianName("شش ماه")]
        SixMonth = 3,
        [PersianName("نه ماه")]
        NineMonth = 4,
        [PersianName("یک سال")]
        OneYear = 5
    }
    /// <summary>
    /// Explicit values 0 to 4 are stored, so new modes must take new numbers.
    /// </summary>
    public enum EnCouponMode : short
    {
        [PersianName("عادی")]
        Coupon = 0,
        [PersianName("تولد")]
        Birthday = 1,
        [PersianName("نمونه")]
        Sample = 2,
        /// <summary>
        /// نحوه ی اعمال تخفیف برای خرید بعدی مشتری
        /// برای مثال 
        /// مشتری روز اول مبلغ 100 هزار تومان خرید دارد
        /// سپس می توان 3درصد تخفیف خرید بعدی را با مشخصات مربوطه تعریف کنید
        /// در این صورت سیستم در زمان صدور فاکتور fesخرید مربوط به روز دوم مشتری مبلغ سه هزار تومان احتساب شده و به فاکتور  اضافه می شود
        /// </summary>
        [PersianName("تخفیف در خرید بعدی")]
        CashBack = 3,
        /// <summary>
        /// اشانتیون
        /// /// </summary>
        [PersianName("اشانتیون")]
        Gift = 4
    }
    /// <summary>
    /// Coupon = 0 is a single code; Discount = 1 is a tiered discount.
    /// </summary>
    public enum EnCouponType : short
    {
        [PersianName("کوپن تخفیف")]
        Coupon = 0,
        [PersianName("پلکان تخفیف")]
        Discount = 1,
        // A coupon earned by the customer's turnover (the coupon window's turnover panel).
        [PersianName("گردش")]
        Gardesh = 2
    }
    /// <summary>
    /// نحوه منفعت برای کاربر
    /// </summary>
    public enum EnCouponUsageType : short
    {
        /// <summary>
        /// no
        /// </summary>
        [PersianName("None")]
        None = 0,

        /// <summary>
        /// از قبل استفاده شده
        /// </summary>
        [PersianName("غیرقابل استفاده")]
        Used = 1,

        /// <summary>
        /// قابل استفاده
        /// </summary>
        [PersianName("قابل استفاده")]
        NotUsed = 2,

        /// <summary>
        /// همه (the coupon filter's usage box: no restriction)
        /// </summary>
        [PersianName("همه")]
        All = 3
    }
}
