/*
 * Permissions for money operations, per the Persian labels: bank cash withdrawal and deposit,
 * interest deposit, fee deduction, transfers between banks and transfers between cash boxes.
 * Properties prefixed Bank_ concern banks and Sandough_Transfer concerns cash boxes. Each starts
 * true with a matching DefaultValue.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class FinancialOperationAccess
    {
        [DefaultValue(true)]
        [PersianName("برداشت وجه نقد از بانک")]
        public bool Bank_BardashtNaghd { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("واریز وجه نقد به بانک")]
        public bool Bank_VarizNaghd { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("واریز سود به بانک")]
        public bool Bank_VarizSood { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("کسر کارمزد از بانک")]
        public bool Bank_KasrKarmozd { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("انتقال وجه بین بانک ها")]
        public bool Bank_Transfer { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("انتقال وجه بین صندوق ها")]
        public bool Sandough_Transfer { get; set; } = true;
    }

}
