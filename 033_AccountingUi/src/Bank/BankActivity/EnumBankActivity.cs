/*
 * Lists six bank and cash-box transaction kinds: interest and cash deposits, fee deduction, cash
 * withdrawal, and transfers between banks or between cash boxes. Each member carries a Persian
 * display name through the PersianName attribute, and the explicit values 0 to 5 fix each member's
 * number.
 */
namespace AccountingUi.Bank.BankActivity
{
    public enum EnumBankActivity
    {
        [PacketParser.PersianNameAttribute.PersianName("واریز سود به بانک")]
        VarizSood = 0,
        [PacketParser.PersianNameAttribute.PersianName("واریز وجه نقد به بانک")]
        VarizNaqdToBank = 1,
        [PacketParser.PersianNameAttribute.PersianName("کسر کارمزد از بانک")]
        KasrKarmozd = 2,
        [PacketParser.PersianNameAttribute.PersianName("برداشت وجه نقد از بانک")]
        BardashtNaqdFromBank = 3,
        [PacketParser.PersianNameAttribute.PersianName("انتقال وجه بین بانک ها")]
        EnteqalBetBanks = 4,
        [PacketParser.PersianNameAttribute.PersianName("انتقال وجه بین صندوق ها")]
        EnteqalBetSandooqs = 5
    }
}
