using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business.Accounting.RasGiri
{
    /// <summary>
    /// Flat report row for an installment formula: header values only, with no detail lines.
    /// </summary>
    public class RasGiriReportBusiness : IRasGiri
    {

        #region Definitions - properties
        /// <summary>
        /// شماره عملیات
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// عنوان فرمول قسط بندی
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// توضیحات فرمول
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// تاریخ فرمول
        /// </summary>
        public DateTime DateM { get; set; }
        /// <summary>
        /// تاریخ فرمول شمسی
        /// </summary>
        public string DateSh
        {
            // Derived on each read from DateM, so it is never stored separately.
            get { return Calendar.MiladiToCalture(DateM); }
        }
        /// <summary>
        /// تاریخ پیش فرض برای محاسبه تاریخ اقساط - زمان عقدقرارداد - نصب طرح
        /// </summary>
        public DateTime BaseDateM { get; set; }

        /// <summary>
        /// تاریخ پیش فرض برای محاسبه تاریخ اقساط به شمسی 
        /// </summary>
        public string BaseDateSh
        {
            // Derived on each read from BaseDateM, the date from which installment due dates are
            // counted.
            get { return Calendar.MiladiToCalture(BaseDateM); }
        }

        /// <summary>
        /// تعداد روز مد برای محاسبه سود و تاریخ سر رسید  
        /// </summary>
        public int DayCount { get; set; }
        /// <summary>
        /// تعدادركورد هاي جزئيات
        /// </summary>
        public int RecordCount { get; set; }

        /// <summary>
        /// سود قسطی
        /// </summary>
        public decimal Sood_Mounthly { get; set; }
        /// <summary>
        /// سود کل
        /// </summary>
        public decimal Sood_Total { get; set; }
        /// <summary>
        /// درصد سود
        /// PercentSood
        /// </summary>
        public decimal Sood_Percent { get; set; }

        /// <summary>
        /// برای چک کردن مقدار درخواست وام یا فروش قسطی استفاده می شود
        /// TotalSum
        /// </summary>
        public decimal Total_Sum { get; set; }

        /// <summary>
        /// طرف قرارداد
        /// </summary>
        public Guid TafsilGuid { get; set; }
        /// <summary>
        /// سند حسابداری داخلی
        /// SanadMoinGuid
        /// </summary>
        public Guid SanadGuid { get; set; }
        /// <summary>
        /// نوع سند حسابداری داخلی 
        /// </summary>
        public SanadSt SanadType { get; set; }
        /// <summary>
        /// آخرین تاریخ ثبت تغییرات الزامی - زمان ذخیره سازی در بانک
        /// </summary>
        public DateTime Modified { get; set; }
        /// <summary>
        /// Active flag for the formula record.
        /// </summary>
        public bool Status { get; set; }
        #endregion

    }
}
