using EntityCache.Business;
using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace EntityCache.Filters
{
    /// <summary>
    /// Most criteria are nullable and start null; SearchText starts empty, while Status and
    /// LoadJustParents start true.
    /// </summary>
    public class ProductCompactFilter
    {
        private ProductSearchOption? productSearchOption;

        public EntityCache.Business.OrderBusiness Order { get; set; }
        /// <summary>
        /// لیست گروه های کالا
        /// </summary>
        public List<Guid> GroupGuids { get; set; }
        /// <summary>
        /// لیست گروهای کالا دسترسی کاربر در فروشگاه
        /// </summary>
        public List<Guid> CashierAccessGroupGuids { get; set; }
        public SearchLocation? SearchLocation { get; set; }
        public string SearchText { get; set; } = "";
        /// <summary>
        /// Plain pass-through to the backing field with no checks on set.
        /// </summary>
        public ProductSearchOption? ProductSearchOption { get => productSearchOption; set => productSearchOption = value; }
        public ProductSort? Sort { get; set; }
        /// <summary>
        /// دارای موجودی باشد اگر به صفر بگذاریم موجودی هذا را نمیاورد و در دستر داشته باشد نیز چنین درخواستی می شود
        /// </summary>
        public bool? HasAmount { get; set; }
        /// <summary>
        /// اگر داشت موجودی پایین نطقه سفارش را نمایش بده
        /// </summary>
        public bool? UnderOrderPoint { get; set; }
        public bool? Status { get; set; } = true;
        public bool? IsTax { get; set; }
        public Guid? MasterGuid { get; set; }
        /// <summary>
        /// حداکثر تعداد رکوردی که قرار است در نتیجه نمایش داده شود
        /// </summary>
        public int? MaxCount { get; set; }
        public List<EnProductKind> KindList { get; set; }
        /// <summary>
        /// تاریخ شروع ایجاد واحد
        /// به تاریخ شمسی تبدیل شود
        /// بهتر است و در متد های مربوط به واحد هم تبدیل شود
        /// </summary>
        public DateTime? CreationDate { get; set; }
        /// <summary>
        /// دارای بیش از یک واحد باشد
        /// </summary>
        public bool? HasMultiVahed { get; set; }
        /// <summary>
        /// دارای تخفیف در فروش باشد
        /// </summary>
        public bool? HasDiscount { get; set; }
        /// <summary>
        /// کد گروه مالیاتی کالا
        /// </summary>
        public Guid? TaxClassGuid { get; set; }
        /// <summary>
        /// دارای موجودی در سفارشهای باز
        /// </summary>
        public bool? HasOrderQuantity { get; set; }

        /// <summary>
        /// DefaultValue is metadata only and sets nothing; the false comes from the bool default.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool LoadBarcodeInsteadOfCode { get; set; }
        public bool LoadJustParents { get; set; } = true;
        /// <summary>کالاهای خاص (true)، عادی (false) یا همه (null)</summary>
        public bool? IsSpecial { get; set; }
        /// <summary>فقط کالاهایی با یکی از این وضعیت های ارسال به سرور؛ خالی یعنی همه</summary>
        public List<ServerStatusForClient> ServerStatusList { get; set; }
    }
}
