/*
 * Int-backed result codes of a charge request, each labelled with a Persian message: Success is 1
 * and every other member is negative.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum ENInax
    {
        [PersianName("شارژ با موفقیت انجام شد")]
        Success = 1,
        /// <summary>
        /// Faild is -1, labelled as a wrong order number; incomplete data, a bad phone number and
        /// failed authentication follow as -11, -12 and -22.
        /// </summary>
        [PersianName("شماره سفارش صحیح نیست")]
        Faild = -1,
        [PersianName("اطلاعات ارسال شده ناقص است")]
        InvalidContent = -11,
        [PersianName("شماره تلفن وارد شده در شارژ مستقیم صحیح نمی باشد یا با نوع اپراتور همخوانی ندارد")]
        InvalidNumber = -12,
        [PersianName("اطلاعات احراز هویت صحیح نیست.")]
        Unathorize = -22,
        [PersianName("موجودی نماینده کمتر از مبلغ درخواستی است.")]
        NotEnoughCoin = -33,
        [PersianName("مبلغ درخواست خارج از محدوده است یا محصول مورد نظر موجود نمی باشد")]
        ChargeRequestISOutOFRange = -44,
        [PersianName("اپراتور شارژ مستقیم ایرانسل در دسترس نمی باشد.")]
        IrancellOpratorNotAvailable = -66,
        [PersianName("اپراتور شارژ مستقیم همراه اول در دسترس نمی باشد.")]
        HamrahAvalOpratorNotAvailable = -67,
        /// <summary>
        /// DuplicateOrderRequest, -77, is labelled as a repeated order_id.
        /// </summary>
        [PersianName("شماره درخواست (order_id) تکراری است.")]
        DuplicateOrderRequest = -77,
        [PersianName("سیستم موقتاً با مشکل مواجه شده است.")]
        WebServiceNotAviable = -91,
        /// <summary>
        /// TransActionIsFail, -200, is labelled as a pending transaction whose status is to be
        /// followed up with the finance side before any refund to the buyer.
        /// </summary>
        [PersianName("وضعیت تراکنش معلق است، در این حالت پیش از عودت وجه تراکنش به خریدار، وضعیت آن را توسط تیکت از بخش مالی پیگیری نمائید.")]
        TransActionIsFail = -200
    }
}
