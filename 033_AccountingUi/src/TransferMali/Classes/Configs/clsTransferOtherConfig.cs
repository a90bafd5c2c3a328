/*
 * Groups thirteen independent bool switches, each labelled by PersianName and initialised to true.
 * A new instance has all of them enabled until a caller or a deserializer sets one false.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace AccountingUi.TransferMali.Classes.Configs
{
    public class clsTransferOtherConfig
    {
        /// <summary>
        /// Each property pairs an initializer with DefaultValue(true). Keeping both equal means the
        /// state a designer shows as default is the state the constructor produces.
        /// </summary>
        [PersianName("کلیدهای میانبر")]
        [DefaultValue(true)]
        public bool ShortCut { get; set; } = true;

        [PersianName("انبارها")]
        [DefaultValue(true)]
        public bool Depot { get; set; } = true;

        [PersianName("ارزها")]
        [DefaultValue(true)]
        public bool Decimal { get; set; } = true;

        [PersianName("فرمول های تولید")]
        [DefaultValue(true)]
        public bool TolidFormula { get; set; } = true;

        [PersianName("فایل ها (تصاویر)")]
        [DefaultValue(true)]
        public bool FileInfo { get; set; } = true;

        [PersianName("گزارشات پویا")]
        [DefaultValue(true)]
        public bool ReportGenerator { get; set; } = true;

        [PersianName("شرح های آماده")]
        [DefaultValue(true)]
        public bool Description { get; set; } = true;

        [PersianName("تنظیمات")]
        [DefaultValue(true)]
        public bool Setting { get; set; } = true;

        /// <summary>
        /// Wage and the properties after it follow the same pattern. A switch added here needs both
        /// attributes and a true initializer to match its siblings.
        /// </summary>
        [PersianName("کارمزدهای بانکی")]
        [DefaultValue(true)]
        public bool Wage { get; set; } = true;
        

        [PersianName("وضعیت اسناد")]
        [DefaultValue(true)]
        public bool SanadStatusReport { get; set; } = true;

        [PersianName("کوپن های تخفیف")]
        [DefaultValue(true)]
        public bool DiscountCoupon { get; set; } = true;

        [PersianName("بانک های پیشنهادی")]
        [DefaultValue(true)]
        public bool BankSuggest { get; set; } = true;

        [PersianName("روش های آشنایی")]
        [DefaultValue(true)]
        public bool IntroductionMethod { get; set; } = true;
    }
}
