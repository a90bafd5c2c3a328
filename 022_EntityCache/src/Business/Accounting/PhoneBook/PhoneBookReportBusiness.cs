using PacketParser;
using PacketParser.Entities.Interfaces.Accounting.PhoneBook;
using System;

namespace EntityCache.Business.Accounting.PhoneBook
{
    /// <summary>
    /// A phone-book report row. FullName joins Name and Family with one space, so Name "A" with
    /// Family null gives "A ". LinkImage shows Link once IsChangedToCustomer is true, and UnLink
    /// otherwise.
    /// </summary>
    public class PhoneBookReportBusiness : IPhoneBook
    {
        #region Props

        /// <summary>
        /// شماره یکتای جدول
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// تاریخ و زمان آخرین تغییر در داده
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// وضعیت استفاده از مرکز پخش - بایگانی یا غیر فعل سازی
        /// </summary>
        public bool Status { get; set; }


        /// <summary>
        /// عنوان تماس گیرنده
        /// </summary>
        public Guid? TitleGuid { get; set; }

        /// <summary>
        /// نام
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// نام خانوادگی
        /// </summary>
        public string Family { get; set; }


        /// <summary>
        /// نام کامل
        /// </summary>
        public string FullName => Name + " " + Family;


        /// <summary>
        /// شرکت
        /// </summary>
        public string Company { get; set; }


        /// <summary>
        /// تاریخ تماس پشتیبانی
        /// </summary>
        public DateTime Date { get; set; }


        /// <summary>
        /// تاریخ تماس پشتیبانی شمسی
        /// </summary>
        public string CreationDateSh => Calendar.MiladiToCalture(Date);


        /// <summary>
        /// توضیحات
        /// </summary>
        public string Description { get; set; }


        /// <summary>
        /// کد پستی
        /// </summary>
        public string Zip { get; set; }


        /// <summary>
        /// آدرس 1
        /// </summary>
        public string Address1 { get; set; }


        /// <summary>
        /// آدرس 2
        /// </summary>
        public string Address2 { get; set; }
        /// <summary>
        /// آیا به مشتری تغییر یافته یا خیر
        /// </summary>
        public bool IsChangedToCustomer { get; set; }



        #endregion

        /// <summary>
        /// تصویر وضعیت ارتباط این مخاطب با مشتری ها
        /// </summary>
        public byte[] LinkImage => IsChangedToCustomer ? Utilities.ImageResourceManager.Link : Utilities.ImageResourceManager.UnLink;

        #region Conastractors
        /// <summary>
        /// There is no context and no initialization: the strings start as null, and Date starts as
        /// DateTime.MinValue until it is set.
        /// </summary>
        public PhoneBookReportBusiness()
        {
            
        }
        #endregion
    }
}
