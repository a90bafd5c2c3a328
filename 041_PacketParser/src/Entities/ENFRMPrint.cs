using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// When the print dialog is offered after an invoice is saved: for every document, only for
    /// miscellaneous-customer invoices, or never.
    /// </summary>
    public enum ENFRMPrint : short
    {
        [PersianName("نمایش برای همه")]
        DisplayForAll = 0,

        [PersianName("نمایش برای مشتری متفرقه")]
        DisplayForMotefareghe = 1,

        [PersianName("بدون سوال")]
        NoQuestion = 2,

        /// <summary>
        /// Another name used by callers for never showing the dialog.
        /// </summary>
        [PersianName("بدون سوال")]
        NotShow = NoQuestion,

        /// <summary>
        /// No choice stored (the cheque printer's settings, 035 PrintCls).
        /// </summary>
        [PersianName("هیچکدام")]
        None = -1,
    }
}
