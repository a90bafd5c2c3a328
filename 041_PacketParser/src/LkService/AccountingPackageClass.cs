using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.LkService
{
    /// <summary>
    /// کلاسی که اطلاعات بسته های حسابداری را در بر میگیرد
    /// </summary>
    public class AccountingPackageClass
    {
        /// <summary>
        /// امکاناتویژه
        /// </summary>
        public EnLK_SpecialFacilities? SpecialFacilities { get; set; }

        /// <summary>
        /// سطح بسته حسابداری 
        /// </summary>
        public Level_Accounting Level { get; set; }
        /// <summary>
        /// سریال مجوز
        /// </summary>
        public long LkSerial { get; set; }
        /// <summary>
        /// شماره سریال نرم افزاری
        /// </summary>
        public string SoftwareSerial { get; set; }

        #region برسی فرایغ از حسابداری مالیاتی و تولید
        /// <summary>
        /// فعال بودن بسته مالیاتی حسابداری 
        /// </summary>
        public PackageContainer Tax { get; set; }
        /// <summary>
        /// فعال بودن بسته تولید حسابداری 
        /// </summary>
        public PackageContainer Tolid { get; set; }
        /// <summary>
        /// فعال بودن  بسته پیشرفته مالی حسابداری 
        /// </summary>
        public PackageContainer AdvanceFinance { get; set; }
        /// <summary>
        /// بسته بایکانی مدارک
        /// </summary>
        public PackageContainer FileInfoArchive { get; set; }
        #endregion

        #region شامل فعال بودن بسته های مربوط به حسابداری ادون های حسابداری می باشد
        /// <summary>
        /// فعال بودن بسته ادون باسکول حسابداری
        /// </summary>
        public PackageContainer Scale { get; set; }
        /// <summary>
        /// فعال بودن بسته ادون شماره گیر حسابداری
        /// </summary>
        public PackageContainer CallerId { get; set; }
        /// <summary>
        /// فعال بودن بسته ادون بارکد حسابداری
        /// </summary>
        public PackageContainer Barcode { get; set; }
        /// <summary>
        /// فعال بودن بسته ادون چک حسابداری
        /// </summary>
        public PackageContainer Cheque { get; set; }
        /// <summary>
        /// فعال بودن بسته ادون اقساط حسابداری
        /// </summary>
        public PackageContainer Installment { get; set; }
        /// <summary>
        /// فعال بودن بسته ادون اموال حسابداری
        /// </summary>
        public PackageContainer Depot { get; set; }
        /// <summary>
        /// فعال بودن بسته سرویس حسابداری
        /// </summary>
        public PackageContainer Service { get; set; }
        /// <summary>
        /// فعال بودن بسته باشگاه مشتریان حسابداری
        /// </summary>
        public PackageContainer CustomerClub { get; set; }
        /// <summary>
        /// فعال بودن بسته شماره سریالی حسابداری
        /// </summary>
        public PackageContainer Serial { get; set; }
        /// <summary>
        /// فعال بودن بسته چندنرخی ارزی حسابداری
        /// </summary>
        public PackageContainer MultiCurrency { get; set; }
        /// <summary>
        /// فعال بودن بسته تلفن گویا حسابداری
        /// </summary>
        public PackageContainer VoiceCall { get; set; }
        #endregion

        #region نتیجه بررسی فعال بودن هر بسته (پیش فرض: فعال نیست)
        public bool TolidResult { get; set; }
        public bool BarcodeResult { get; set; }
        public bool SpecialResult { get; set; }
        public bool TaxResult { get; set; }
        public bool AghsatResult { get; set; }
        public bool Cheque_KhazaneResult { get; set; }
        public bool CustomerClubResult { get; set; }
        public bool ProductDepot_PishraftehResult { get; set; }
        public bool ServiceResult { get; set; }
        public bool VoiceCallResult { get; set; }
        public bool ProductSerialResult { get; set; }
        public bool MultiCurrencyResult { get; set; }
        /// <summary>
        /// شماره باسکول
        /// </summary>
        public string ScaleNumber { get; set; }
        #endregion

        /// <summary>
        /// Builds one entry for each of the fifteen facility packages, whether it is set or not. A
        /// null package becomes an inactive entry with a null activation code, not with the
        /// constructor's empty-string default.
        /// </summary>
        public List<PackageContainer> GetAllPackages()
        {
            try
            {
                // The order here is fixed and differs from the order of the property declarations;
                // callers that index the result depend on it.
                var result = new List<PackageContainer>()
                {
                    new PackageContainer(EnLK_SpecialFacilities.مالیاتی,Tax?.IsActive??false,Tax?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.پیشرفته_مالی,AdvanceFinance?.IsActive??false,AdvanceFinance?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.باسکول,Scale?.IsActive??false,Scale?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.شماره_گیر,CallerId?.IsActive??false,CallerId?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.بارکد,Barcode?.IsActive??false,Barcode?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.چک_و_سفته,Cheque?.IsActive??false,Cheque?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.اقساط,Installment?.IsActive??false,Installment?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.پيشرفته_موجودي_کالا,Depot?.IsActive??false,Depot?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.سرويس,Service?.IsActive??false,Service?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.باشگاه_مشتريان,CustomerClub?.IsActive??false,CustomerClub?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.شماره_سريالي,Serial?.IsActive??false,Serial?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.چند_نرخی_ارزی,MultiCurrency?.IsActive??false,MultiCurrency?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.تلفن_گويا,VoiceCall?.IsActive??false,VoiceCall?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.توليد,Tolid?.IsActive??false,Tolid?.ActivationCode),
                    new PackageContainer(EnLK_SpecialFacilities.بایگانی_مدارک,FileInfoArchive?.IsActive??false,FileInfoArchive?.ActivationCode)
                };
                return result;  
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
