/*
 * Groups three on/off switches as bool properties. Each carries a PersianName label and starts
 * true, so a freshly constructed instance has every switch enabled.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace AccountingUi.TransferMali.Classes.Configs
{
    public class clsTransferAghsatConfig
    {
        [PersianName("اقساط اشخاص")]
        [DefaultValue(true)]
        public bool AghsatM { get; set; } = true;

        [PersianName("اقساط شخصی")]
        [DefaultValue(true)]
        public bool AghsatSh { get; set; } = true;

        [PersianName("گروه اقساط اشخاص")]
        [DefaultValue(true)]
        public bool AghsatMGroup { get; set; } = true;
    }
}
