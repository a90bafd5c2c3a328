using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Paper a report is laid out for: A4, A5 or an 8 cm receipt roll. AllA4Printers is the zero
    /// value, so an unset setting prints on A4.
    /// </summary>
    public enum ENPrintType : short
    {
        [PersianName("A4")]
        AllA4Printers = 0,

        [PersianName("A5")]
        A5 = 1,

        [PersianName("فیش 8 سانتی")]
        Thermal = 2,

        /// <summary>
        /// Papers the cheque printer's settings (035 PrintCls, clsCheckM/clsCheckSh) and the note print (031 Note) name.
        /// </summary>
        [PersianName("هیچکدام")]
        None = -1,

        [PersianName("رسمی")]
        Rasmi = 3,

        [PersianName("نهایی")]
        NFinal = 4,

        [PersianName("عمودی 5.5")]
        Vertical5_5 = 5,

        /// <summary>
        /// Other names used by callers for the same papers.
        /// </summary>
        [PersianName("A4")]
        A4 = AllA4Printers,

        [PersianName("A5")]
        AllA5Printers = A5,

        [PersianName("A5")]
        RoziA5 = A5,

        [PersianName("A5")]
        A5Paper = A5,

        [PersianName("فیش 8 سانتی")]
        _8_cm = Thermal,

        [PersianName("فیش 8 سانتی")]
        _8cm = Thermal,

        [PersianName("فیش 8 سانتی")]
        ThermalPrinter = Thermal,

        [PersianName("فیش 8 سانتی")]
        Serial8 = Thermal,

        [PersianName("فیش 8 سانتی")]
        A8 = Thermal,

        [PersianName("فیش 8 سانتی")]
        RecieptPrinter8cm = Thermal,
    }
}
