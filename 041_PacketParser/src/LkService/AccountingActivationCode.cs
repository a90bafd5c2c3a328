using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.LkService
{
    /// <summary>
    /// کلاسی که کدهای فعال سازی نرم افزار حسابداری را در بر میگیرد
    /// </summary>
    public class AccountingActivationCode
    {
        /// <summary>
        /// کد فعالسازی
        /// </summary>
        public string ActivationCode { get; set; }

        /// <summary>
        /// پیام اعتبارسنجی 
        /// نوع آخرین پیام اعتبار سنجی تولید شده در سرور بازار
        /// </summary>
        public string ValidationMessage { get; set; }
        /// <summary>
        /// Level and the package list returned together with the activation code.
        /// </summary>
        public Level_Accounting Level { get; set; }
        public List<PackageContainer> Packages { get; set; }
    }
}
