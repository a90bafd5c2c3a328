using System;

namespace PacketParser.Entities.DepartmentEntitySummery
{
    /// <summary>
    /// خلاصه اطلاعات مربوط به یک طرف حساب دپارتمان. در واقع در این خلاصه تعداد طرف های حساب
    /// و بزرگترین تاریخ ویرایش در محور زمان برای اپلیکیشن ما نمایش داده میشود تا با مقایسه با اطلاعات محلی در اپلیکیشن
    /// ما بتوانیم تصمیم بگیریم که کدام اطلاعات به لحاظ زمانی جدیدتر هستند و کدام قدیمی تر هستند و نمایش بدهیم تا کاربر عملیاتی انجام ندهد 
    /// و اطلاعاتی را منسوخ شده ویرایش نکند
    /// این خلاصه برای نمایش و دادن یک خروجی جدول بهینه به کاربر استفاده میشود
    /// </summary>
    public class BaseWebDepartmentEntitySummery
    {
        /// <summary>
        /// Count and MinModified are compared with local data to tell which side is newer before
        /// the user edits anything.
        /// </summary>
        public int Count { get; set; }
        public DateTime MinModified { get; set; }
    }
}
