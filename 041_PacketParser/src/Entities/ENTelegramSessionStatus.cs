/*
 * Stages of a Telegram session login, stored as short with PersianName labels; None is 0, and
 * LoginCompleted, 4, is the last member.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum ENTelegramSessionStatus : short
    {
        [PersianName("None")]
        None = 0,
        [PersianName("شکست در هنگام ارتباط با تلگرام")]
        Faild = 1,
        [PersianName("کد تایید ارسال شده است")]
        VarifidCode = 2,
        [PersianName("در انتظار وارد شدن رمز تایید دو مرحله ای")]
        GetPassword = 3,
        [PersianName("ورود به اکانت با موفقیت انجام شد")]
        LoginCompleted = 4,
    }
}
