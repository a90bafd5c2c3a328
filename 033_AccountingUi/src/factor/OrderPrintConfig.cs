using System;
using AccountingDal;
using EntityCache.Business;
using FormCustom.Cache;
using Stimulsoft.Report;

namespace AccountingUi.factor
{
    /// <summary>
    /// کانفیگ نمایش سفارش
    /// </summary>
    public class OrderPrintConfig
    {
        public string ContextGuid { get; set; }
        public OrderBusiness Order { get; set; }

        /// <summary>
        /// Nullable, so null is a state distinct from every export format, and readers of this
        /// value must handle it.
        /// </summary>
        public StiExportFormat? Format { get; set; }

        /// <summary>
        /// چاپ مستقیم شود
        /// </summary>
        public bool? Print { get; set; }

        public bool IsDesignMode { get; set; }

        /// <summary>
        /// Kept as a flag separate from Order, so callers set it themselves.
        /// </summary>
        public bool IsCustomerMotefareghe { get; set; }

        /// <summary>
        /// نوع چاپگر
        /// </summary>
        public PacketParser.Entities.StiType Type { get; set; }

        /// <summary>
        /// در صورت استفاده توسط نام چاپگر 
        /// </summary>
        public string Name { get; set; }

        public CacheBaseForm Owner { get; set; }

        /// <summary>
        /// تلفن جهت چاپ روی فاکتور
        /// </summary>
        public string Tell { get; set; }

        /// <summary>
        ///  موبایل جهت چاپ روی فاکتور
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// آدرس جهت چاپ روی فاکتور
        /// </summary>
        public string Address { get; set; }
    }
}
