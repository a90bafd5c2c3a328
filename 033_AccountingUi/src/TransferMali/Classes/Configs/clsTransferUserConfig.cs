/*
 * Holds two bool switches with PersianName labels. Both start true through the initializer and
 * DefaultValue alike.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace AccountingUi.TransferMali.Classes.Configs
{
    public class clsTransferUserConfig
    {
        [PersianName("گروه های کاربری")]
        [DefaultValue(true)]
        public bool User { get; set; } = true;

        [PersianName("کاربران")]
        [DefaultValue(true)]
        public bool Cashier { get; set; } = true;
    }
}
