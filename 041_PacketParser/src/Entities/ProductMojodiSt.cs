using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Stock control of a product: follow the depot's setting, never check stock, always check
    /// stock, or check it only against the stock at the moment of sale.
    /// </summary>
    public enum ProductMojodiSt : short
    {
        [PersianName("طبق تنظیمات انبار")]
        DepotDefault = 0,

        [PersianName("کنترل موجودی غیرفعال")]
        Disable = 1,

        [PersianName("کنترل موجودی فعال")]
        Enable = 2,

        [PersianName("کنترل موجودی لحظه ای")]
        EnableAtThisMoment = 3,

        // Version-5 stock modes that its data transfer reads and writes (values of their own).
        [PersianName("کنترل موجودی دوم")]
        Second = 4,

        [PersianName("مدیریت خودکار موجودی")]
        AutoManage = 5,

        [PersianName("طبق فاکتور با موجودی صفر و منفی")]
        ByFatorWithZeroMojodiAndNegative = 6,
    }
}
