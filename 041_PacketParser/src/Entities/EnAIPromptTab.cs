using System;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// تب های فعال در صفحه کار با پرامپت های هوش مصنوعی
    /// </summary>
    public enum EnAIPromptTab : short
    {
        /// <summary>
        /// مشخصات عمومی
        /// </summary>
        [PersianName("مشخصات عمومی")]
        PublicInfo = 0,

        /// <summary>
        /// تنظیمات ظاهری
        /// </summary>
        [PersianName("تنظیمات ظاهری")]
        Appearance = 1,

        /// <summary>
        /// مدیریت کوئری ها
        /// </summary>
        [PersianName("مدیریت کوئری ها")]
        Queries = 2,

        /// <summary>
        /// سازگاری نسخه ها
        /// </summary>
        [PersianName("سازگاری نسخه‌ها")]
        Version = 3,

        // Tabs of the prompt-building screen (clsAIPromptMenu).
        [PersianName("افزودن و ویرایش")]
        AddAndRvise = 4,
        [PersianName("افزودن پارامترها")]
        AddParameters = 5,
        [PersianName("ساخت پرامپت هوشمند")]
        CreateSmartPrompt = 6,
        [PersianName("ترجمه همزمان")]
        RealTimeTranslation = 7,
        
    }
}
