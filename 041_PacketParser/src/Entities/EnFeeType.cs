/*
 * Short-backed fee rule: none, a percent of the total, a fixed amount, or an amount per gram,
 * numbered 0 to 3.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnFeeType : short
    {
        [PersianName("انتخاب نشده")] None,
        [PersianName("درصدی از کل")] Percent,
        [PersianName("مبلغ ثابت")] FixedPrice,
        [PersianName("مبلغ به ازای هر گرم")] VariablePrice
    }
}
