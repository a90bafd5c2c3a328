using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities
{
    /// <summary>
    /// <para>
    /// آدرس های مشتریان در حالت عادی مشتری دارای یک آدرس بید که همان آدرس ثبتی هست که همراه اطلاعات مشتری می باشد
    /// </para>
    /// <para>
    /// اما اگر مشتری اقدام به درج آدرس های دیگر نیاز داشته باشد .در اینصورت مشتری می تواند آدرس های دیگر خود را در این جدول وارد نماید
    /// </para>
    /// </summary>
    public class CustomerAddress : ICustomerAddress
    {
        #region PublicProperties
        #region Address
        /// <summary>
        /// <para>آدرس دریافت</para>
        /// </summary>
        public string Address { get; set; }
        #endregion

        #region CellPhone
        /// <summary>
        /// <para>شماره همراه</para>
        /// </summary>
        public string CellPhone { get; set; }
        #endregion

        #region City
        /// <summary>
        /// <para>ایدی شهر</para>
        /// </summary>
        public short City { get; set; }
        #endregion

        #region FullName
        /// <summary>
        /// <para>نام و نام خانوادگی ارائه شده برای محصول ارسالی  بجای نام خود مشتری</para>
        /// </summary>
        public string FullName { get; set; }
        #endregion

        #region Guid
        /// <summary>
        /// A new Guid is made at construction, so inserts need no key set by the caller.
        /// </summary>
        [PrimaryKey]
        public Guid Guid { get; set; } = Guid.NewGuid();
        #endregion

        #region Modified
        /// <summary>
        /// <para>آخرین تغییر </para>
        /// </summary>
        public DateTime Modified { get; set; }
        #endregion

        #region NationalCode
        /// <summary>
        /// <para>کد ملی</para>
        /// </summary>
        public string NationalCode { get; set; }
        #endregion

        #region PostalCode
        /// <summary>
        /// <para>کد پستی</para>
        /// </summary>
        public string PostalCode { get; set; }
        #endregion

        #region State
        /// <summary>
        /// <para>ایدی استان</para>
        /// </summary>
        public short State { get; set; }
        #endregion

        #region Status
        /// <summary>
        /// <para>وضعیت</para>
        /// </summary>
        public bool Status { get; set; } = true;
        #endregion
        #endregion

        #region تلفن ضروری برای تحویل گیرنده
        /// <summary>
        /// <para>تلفن</para>
        /// </summary>
        public string Phone { get; set; }
        #endregion
    }
}
