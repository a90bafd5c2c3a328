/*
 * Holds one set of print-layout switches for a context. Each public bool has a display label in
 * its attribute, and every switch starts as true, so a new instance shows every field until a
 * caller turns some off. The class has no logic: the switches are independent, nothing checks
 * combinations, and consumers read the values directly.
 */
using System.ComponentModel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.PersianNameAttribute;

namespace EntityCache.Business
{
    public class PrintOptionBusiness: IHasContext
    {
        #region Ctor
        /// <summary>
        /// This is the only constructor, so every instance is created with a context string. The
        /// string is stored as given; null or empty is not rejected.
        /// </summary>
        public PrintOptionBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region IHasContext
        /// <summary>
        /// The context can also be reassigned after construction, because the setter is public.
        /// </summary>
        public string ContextGuid { get ; set ; }
        #endregion

        #region Properties

        /// <summary>
        /// The PersianName attribute attaches a display label to each switch. The label is separate
        /// from the property name, so renaming a property does not change what users see.
        /// </summary>
        [PersianName("شماره سطر")]
        public bool ShowRadif { get; set; } = true;
        [PersianName("شماره فاکتور")]
        public bool ShowNo { get; set; } = true;
        [PersianName("تاریخ")]
        public bool ShowDate { get; set; } = true;
        [PersianName("زمان")]
        public bool ShowTime { get; set; } = true;
        [PersianName("کد مشتری")]
        public bool ShowCodeCus { get; set; } = true;
        [PersianName("نام مشتری")]
        public bool ShowCusName { get; set; } = true;
        [PersianName("تلفن")]
        public bool ShowTell1 { get; set; } = true;
        [PersianName("تلفن دو")]
        public bool ShowTell2 { get; set; } = true;
        [PersianName("فکس")]
        public bool ShowFax { get; set; } = true;
        [PersianName("موبایل یک")]
        public bool ShowMobile1 { get; set; } = true;
        [PersianName("موبایل دو")]
        public bool ShowMobile2 { get; set; } = true;
        [PersianName("ادرس یک")]
        public bool ShowAdd1 { get; set; } = true;
        [PersianName("ادرس دو")]
        public bool ShowAdd2 { get; set; } = true;
        /// <summary>
        /// These balance-related switches are independent of each other. Enabling one does not
        /// enable or disable another.
        /// </summary>
        [PersianName("مانده پس از")]
        public bool ShowAfterAccount { get; set; } = true;
        [PersianName("مانده فاکتور")]
        public bool ShowBeforeAccount { get; set; } = true;
        [PersianName("مانده قبلی + جمع این فاکتور")]
        public bool ShowBeforAddFactorSum { get; set; } = true;
        [PersianName("کرایه")]
        public bool ShowKeraye { get; set; } = true;
        [PersianName("جمع کل")]
        public bool ShowTotalSum { get; set; } = true;
        [PersianName("جمع چک")]
        public bool ShowSum_Check { get; set; } = true;
        [PersianName("جمع حواله")]
        public bool ShowSum_Havale { get; set; } = true;
        [PersianName("جمع تخفیفات سطری")]
        public bool ShowDiscountSum { get; set; } = true;
        [PersianName("جمع خدمات")]
        public bool ShowSumKhadamat { get; set; } = true;
        [PersianName("جمع سطر")]
        public bool ShowRowSum { get; set; } = true;
        [PersianName("جمع دریافت")]
        public bool ShowReception_Sum { get; set; } = true;
        [PersianName("جمع کالا")]
        public bool ShowSumKala { get; set; } = true;
        [PersianName("درصد تخفیفات سطری")]
        public bool ShowRowDiscountPercent { get; set; } = true;
        [PersianName("شرح سطر")]
        public bool ShowRowDesc { get; set; } = true;
        [PersianName("تخفیف")]
        public bool ShowDiscount { get; set; } = true;
        [PersianName("مبلغ تخفیف سطر")]
        public bool ShowRowDiscount { get; set; } = true;
        [PersianName("کد کالا")]
        public bool ShowPRDCode { get; set; } = true;
        [PersianName("نام کالا")]
        public bool ShowPRDName { get; set; } = true;
        [PersianName("مقدار")]
        public bool ShowQT { get; set; } = true;
        /// <summary>
        /// The second-unit switches (quantity, factor, unit name) are separate from their
        /// first-unit counterparts and default to true as well.
        /// </summary>
        [PersianName("مقدار واحد 2")]
        public bool ShowQT2 { get; set; } = true;
        [PersianName("ضریب واحد")]
        public bool ShowV2QT { get; set; } = true;
        [PersianName("فی واحد")]
        public bool ShowUnitPrice { get; set; } = true;
        [PersianName("نام واحد")]
        public bool ShowVahedName { get; set; } = true;
        [PersianName("نام واحد دو")]
        public bool ShowVahedName2 { get; set; } = true;
        /// <summary>
        /// The last four properties lack the Show prefix but work like the others: plain bools that
        /// default to true.
        /// </summary>
        [PersianName("مشخصات شزکت")]
        public bool CompanyInfo { get; set; } = true;
        [PersianName("توضیحات")]
        public bool Description { get; set; } = true;
        [PersianName("جمع واحد دوم")]
        public bool CollectItems { get; set; } = true;
        [PersianName("تعداد اقلام")]
        public bool RowCount { get; set; } = true;
        #endregion
    }
}
