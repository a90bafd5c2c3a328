using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// How an online order or its receipt is paid. A prepayment made for a pending order is
    /// attached to that order instead of standing alone.
    /// </summary>
    public enum PaymentMethod : short
    {
        [PersianName("نامشخص")]
        None = 0,

        [PersianName("پرداخت آنلاین")]
        Online = 1,

        [PersianName("پیش پرداخت")]
        Prepayment = 2,

        /// <summary>
        /// Another name used by callers for a cash or cheque prepayment.
        /// </summary>
        [PersianName("پیش پرداخت")]
        CheckOrNakd = Prepayment,
    }
}
