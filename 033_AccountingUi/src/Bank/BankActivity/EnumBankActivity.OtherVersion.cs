/*
 * Lists six kinds of bank and cash-box activity, each tagged with a PersianName attribute holding
 * its Persian label; members take the default values zero to five in declaration order.
 */
using PacketParser.PersianNameAttribute;

namespace AccountingUi.Bank.BankActivity;

public enum EnumBankActivity
{
    [PersianName("واریز سود به بانک")]
    VarizSood,

    [PersianName("واریز وجه نقد به بانک")]
    VarizNaqdToBank,

    [PersianName("کسر کارمزد از بانک")]
    KasrKarmozd,

    [PersianName("برداشت وجه نقد از بانک")]
    BardashtNaqdFromBank,

    [PersianName("انتقال وجه بین بانک ها")]
    EnteqalBetBanks,

    [PersianName("انتقال وجه بین صندوق ها")]
    EnteqalBetSandooqs

}
