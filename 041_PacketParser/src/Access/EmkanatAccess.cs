/*
 * Holds the switches for the tools menu: settings, backup, restore, rebuild, system date and time,
 * sorting documents by number, running SQL queries, recovering documents and invoices, shortcut
 * keys and special management. All ten are bool auto-properties set to true by their initializers,
 * so a new object opens every tool.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class EmkanatAccess
    {

        #region Emkanat

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تنظیمات")]
        public bool Emkanat_Tanzimat { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("پشتیبان گیری از اطلاعات")]
        public bool Emkanat_Backup { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("بازگردانی اطلاعات")]
        public bool Emkanat_Restore { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("بازسازی اطلاعات")]
        public bool Emkanat_Bazsazi { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تنظیم تاریخ و ساعت سیستم")]
        public bool Emkanat_DateTime { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مرتب سازي اسناد بر اساس شماره")]
        public bool Emkanat_SanadSort { get; set; } = true;

        /// <summary>
        /// Its label speaks of running an SQL query; like the others it starts as true, so a new
        /// instance grants it unless it is set to false.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("اجرای کوئری SQL")]
        public bool Emkanat_Query { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("بازیابی اسناد و فاکتورها")]
        public bool Emkanat_Bazyabi { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تنظیم کلیدهای میانبر")]
        public bool Emkanat_KelidMianbor { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت ویژه")]
        public bool Emkanat_ModiriatVizhe { get; set; } = true;

        #endregion 
    }
}
