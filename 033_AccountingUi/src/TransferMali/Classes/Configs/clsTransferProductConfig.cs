/*
 * Groups eight bool switches, each with a PersianName label and an initializer of true. The class
 * holds only state, with no checks between switches.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace AccountingUi.TransferMali.Classes.Configs
{
    public class clsTransferProductConfig
    {
        /// <summary>
        /// DefaultValue(true) repeats the initializer, so code that reads the attribute, such as a
        /// reset to defaults, arrives at the same value as a new instance.
        /// </summary>
        [PersianName("کالاها")]
        [DefaultValue(true)]
        public bool Product { get; set; } = true;

        [PersianName("کالاهای انتخابی")]
        [DefaultValue(true)]
        public bool SelectedProduct { get; set; } = true;

        [PersianName("گروه کالاها")]
        [DefaultValue(true)]
        public bool ProductGroup { get; set; } = true;

        [PersianName("واحد کالاها")]
        [DefaultValue(true)]
        public bool ProductVahed { get; set; } = true;

        [PersianName("تنوع و ویژگی های کالا")]
        [DefaultValue(true)]
        public bool ProductAttribute { get; set; } = true;
        
        [PersianName("سریال های کالا")]
        [DefaultValue(true)]
        public bool Serial { get; set; } = true;

        [PersianName("کلاس های مالیاتی")]
        [DefaultValue(true)]
        public bool TaxClass { get; set; } = true;

        [PersianName("سطوح قیمت")]
        [DefaultValue(true)]
        public bool PriceLevel { get; set; } = true;
    }
}
