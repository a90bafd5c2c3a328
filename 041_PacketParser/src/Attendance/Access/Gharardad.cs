/*
 * Flags for the Gharardad feature group, all starting true. SetAccessLevels clears them in two
 * groups. GharardadEstekhdami and GharardadCURDMazayaKosorat are cleared only for Level1 and Free.
 * GharardadHaghs and TasviyeHesab are cleared for Level4 and every level with a smaller value. The
 * main, insert, delete, update and two print flags are never touched by the level.
 */
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class Gharardad
    {
       

        [PersianName("قرارداد کاری")]
        [AttHelpURL("New_Item42.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool GharardadMain { get; set; } = true;
        [PersianName("افزدون قرارداد جدید")]
        [System.ComponentModel.DefaultValue(true)]
        public bool GharardadInsert { get; set; } = true;
        [PersianName("حذف یک قرارداد")]
        [System.ComponentModel.DefaultValue(true)]
        public bool GharardadDelete { get; set; } = true;
        [PersianName("ویرایش یک قرارداد")]
        [System.ComponentModel.DefaultValue(true)]
        public bool GharardadUpdate { get; set; } = true;
        [PersianName("چاپ لیست قراردادها")]
        [System.ComponentModel.DefaultValue(true)]
        public bool GharardadPrintKol { get; set; } = true;
        [PersianName("چاپ قرارداد")]
        [System.ComponentModel.DefaultValue(true)]
        public bool GharardadPrint { get; set; } = true;
        /// <summary>
        /// Cleared together with GharardadCURDMazayaKosorat only when LevelHozor is exactly Level1
        /// or Free, because that block tests equality rather than &lt;=.
        /// </summary>
        [PersianName("ثبت اطلاعات استخدامی کارکنان ")]
        [System.ComponentModel.DefaultValue(true)]
        public bool GharardadEstekhdami { get; set; } = true;

        [PersianName("ثبت انواع مزایا و کسورات در قرارداد کاری ")]
        [System.ComponentModel.DefaultValue(true)]
        public bool GharardadCURDMazayaKosorat { get; set; } = true;
        [PersianName("امکان ثبت پایه سنوات، حق مسکن، حق اولاد و حق خواروبار ")]
        [System.ComponentModel.DefaultValue(true)]
        public bool GharardadHaghs { get; set; } = true;
        [PersianName("تسویه حساب ")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TasviyeHesab { get; set; } = true;

    }
}
