/*
 * Groups seven bool switches, each with a PersianName label and starting true. No property depends
 * on another, so any combination of values can be held.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace AccountingUi.TransferMali.Classes.Configs
{
    public class clsTransferCustomerConfig
    {
        /// <summary>
        /// Both the initializer and DefaultValue say true. A serializer or property grid that
        /// compares against DefaultValue relies on the two agreeing, so change them together.
        /// </summary>
        [PersianName("اشخاص")]
        [DefaultValue(true)]
        public bool Customer { get; set; } = true;

        [PersianName("مسیر اشخاص")]
        [DefaultValue(true)]
        public bool CustomerArea { get; set; } = true;

        [PersianName("نقش اشخاص")]
        [DefaultValue(true)]
        public bool CustomerRole { get; set; } = true;

        [PersianName("اشخاص انتخابی")]
        [DefaultValue(true)]
        public bool SelectedCustomers { get; set; } = true;

        [PersianName("عناوین اشخاص")]
        [DefaultValue(true)]
        public bool CustomerTitle { get; set; } = true;

        [PersianName("کارت های اشخاص")]
        [DefaultValue(true)]
        public bool CustomerCard { get; set; } = true;

        [PersianName("گروه اشخاص")]
        [DefaultValue(true)]
        public bool CustomerGroup { get; set; } = true;
    }
}
