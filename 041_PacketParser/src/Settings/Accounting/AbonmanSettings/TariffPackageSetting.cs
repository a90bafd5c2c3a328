/*
 * Holds Lk-prefixed Guid identifiers and decimal rates whose names parallel those of
 * AbonmanPackageSetting, with no logic of its own. Every Guid starts as Guid.Empty and every
 * decimal as 0 until assigned. Members marked with error-level Obsolete include the nine decimal
 * "b" amounts, the single-level Guids and the five numbered Android Guids. They remain on the type
 * for reflection-based loaders, but any reference to them in source fails to build.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Settings.Accounting.AbonmanSettings
{
    /// <summary>
    /// A data holder only: nothing checks that its Guids are distinct or that its decimal rates
    /// fall in any range.
    /// </summary>
    public class TariffPackageSetting
    {
        public Guid LkAcc_SadeGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_MotavasetGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_PishraftehGuid { get; set; } = Guid.Empty;
        /// <summary>
        /// LkAcc_EducationalGuid has no matching Acc_ property in AbonmanPackageSetting.
        /// </summary>
        public Guid LkAcc_EducationalGuid { get; set; } = Guid.Empty;
        public Guid LkExtraDevaiceGuid { get; set; } = Guid.Empty;
        public Guid LkHozor1Guid { get; set; } = Guid.Empty;
        public Guid LkHozor2Guid { get; set; } = Guid.Empty;
        public Guid LkHozor3Guid { get; set; } = Guid.Empty;
        public Guid LkHozor4Guid { get; set; } = Guid.Empty;
        public Guid LkHozor5Guid { get; set; } = Guid.Empty;
        public Guid LkPercent_Abonman_ClientScale { get; set; } = Guid.Empty;
        /// <summary>
        /// This one is a property here, whereas the same name without the Lk prefix in
        /// AbonmanPackageSetting is a public field.
        /// </summary>
        public Guid LkPercent_Abonma_ClientAttendance { get; set; } = Guid.Empty;
        public Guid LkPercent_Abonman_ClientAccounting { get; set; } = Guid.Empty;
        public Guid LkTarazoEzafeGuid { get; set; } = Guid.Empty;
        public Guid LkPercent_NetAccountingGuid { get; set; } = Guid.Empty;
        public Guid LkPercent_NetHozorGuid { get; set; } = Guid.Empty;
        public Guid LkPercent_NetScaleGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_ChequePishraftehGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_AghsatPishraftehGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_AdvancedFinancePishraftehGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_DepotPishraftehGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_ServicePishraftehGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_TaxPishraftehGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_CustomerClubGuid { get; set; } = Guid.Empty;
        public Guid LkCallerIdGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_ProductSerialGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_MultiCurrencyGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_VoiceCallGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_TolidGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_BarcodeGuid { get; set; } = Guid.Empty;
        public Guid LkTarazoAbonmanGuid { get; set; } = Guid.Empty;
        public Guid LkAcc_FileInfoArchiveGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// These rates have no initializer, so each is 0 until set; only Bala10 has a Guid
        /// alongside it, just below.
        /// </summary>
        public decimal LkPercent_Abonman_Ta2Net { get; set; }
        public decimal LkPercent_Abonman_Ta5Net { get; set; }
        public decimal LkPercent_Abonman_Ta10Net { get; set; }
        public decimal LkPercent_Abonman_Bala10Net { get; set; }
        public Guid LkPercent_Abonman_Bala10NetGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// The error flag makes any source reference to this Guid a compile error, while the Level1
        /// and Level2 Guids that follow stay usable.
        /// </summary>
        [Obsolete("", true)]
        public Guid LkCloudAttendanceGuid { get; set; } = Guid.Empty;
        public Guid LkCloudAttendanceLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkCloudAttendanceLevel2Guid { get; set; } = Guid.Empty;

        public Guid LkCloudAccountingLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkCloudAccountingLevel2Guid { get; set; } = Guid.Empty;

        /// <summary>
        /// LkTaxGuid is obsolete here, while AbonmanPackageSetting has only the two tax level Guids
        /// and no single one.
        /// </summary>
        [Obsolete("", true)]
        public Guid LkTaxGuid { get; set; } = Guid.Empty;
        public Guid LkTaxLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkTaxLevel2Guid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid LkBkWebServiceGuid { get; set; } = Guid.Empty;
        public Guid LkBkWebServiceLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkBkWebServiceLevel2Guid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid LkBajehGuid { get; set; } = Guid.Empty;
        public Guid LkBajehSadeGuid { get; set; } = Guid.Empty;
        public Guid LkBajehMotavasetGuid { get; set; } = Guid.Empty;
        public Guid LkBajehPishraftehGuid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid LkWordPressGuid { get; set; } = Guid.Empty;
        public Guid LkWordPressLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkWordPressLevel2Guid { get; set; } = Guid.Empty;
        public Guid LkWordPressLevel3Guid { get; set; } = Guid.Empty;
        public Guid LkWordPressLevel4Guid { get; set; } = Guid.Empty;
        public Guid LkWordPressLevel5Guid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid LkAndroidGuid { get; set; } = Guid.Empty;
        public Guid LkHesabyarLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkHesabyarLevel2Guid { get; set; } = Guid.Empty;
        public Guid LkAndroidPrintGuid { get; set; } = Guid.Empty;
        public Guid LkAndroidGPSGuid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid LkRestApiGuid { get; set; } = Guid.Empty;
        public Guid LkRestApiAccountingLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkRestApiAccountingLevel2Guid { get; set; } = Guid.Empty;
        public Guid LkRestApiAttendanceLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkRestApiAttendanceLevel2Guid { get; set; } = Guid.Empty;
        public Guid LkAttendancePortalLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkAttendancePortalLevel2Guid { get; set; } = Guid.Empty;
        public Guid LkAccountingPortalLevel1Guid { get; set; } = Guid.Empty;
        public Guid LkAccountingPortalLevel2Guid { get; set; } = Guid.Empty;

        /// <summary>
        /// These are the Guid forms of the nine "b" pairs; the decimal properties with the same
        /// stems further down are error-obsolete, so source code can only use these Guids.
        /// </summary>
        public Guid Lkacc1b2Guid { get; set; } = Guid.Empty;
        public Guid Lkacc1b3Guid { get; set; } = Guid.Empty;
        public Guid Lkacc2b3Guid { get; set; } = Guid.Empty;
        public Guid LkHozor2b3Guid { get; set; } = Guid.Empty;
        public Guid LkHozor2b4Guid { get; set; } = Guid.Empty;
        public Guid LkHozor2b5Guid { get; set; } = Guid.Empty;
        public Guid LkHozor3b4Guid { get; set; } = Guid.Empty;
        public Guid LkHozor3b5Guid { get; set; } = Guid.Empty;
        public Guid LkHozor4b5Guid { get; set; } = Guid.Empty;

        /// <summary>
        /// These discounts are 0 by default; LkPercent_Discount_Before is a plain settable value
        /// here, whereas AbonmanPackageSetting exposes Percent_Discount_Before only as an obsolete
        /// constant of 0.
        /// </summary>
        public decimal LkPercent_Discount_10Year { get; set; }
        public decimal LkPercent_Discount_5Year { get; set; }
        public decimal LkPercent_Discount_Before { get; set; }

        /// <summary>
        /// Each of these nine decimals keeps an explicit 0m initializer but cannot be referenced
        /// from source; loaders that use reflection can still fill them.
        /// </summary>
        [Obsolete("", true)]
        public decimal Lkacc1b3 { get; set; } = 0m;
        [Obsolete("", true)]
        public decimal Lkacc1b2 { get; set; } = 0m;
        [Obsolete("", true)]
        public decimal Lkacc2b3 { get; set; } = 0m;
        [Obsolete("", true)]
        public decimal LkHozor2b3 { get; set; } = 0m;
        [Obsolete("", true)]
        public decimal LkHozor2b4 { get; set; } = 0m;
        [Obsolete("", true)]
        public decimal LkHozor2b5 { get; set; } = 0m;
        [Obsolete("", true)]
        public decimal LkHozor3b4 { get; set; } = 0m;
        [Obsolete("", true)]
        public decimal LkHozor3b5 { get; set; } = 0m;
        [Obsolete("", true)]
        public decimal LkHozor4b5 { get; set; } = 0m;

        /// <summary>
        /// These five Guids are error-obsolete and keep only their Guid.Empty initializers.
        /// </summary>
        [Obsolete("", true)]
        public Guid LkAndroid_Sefareshgir5Guid { get; set; } = Guid.Empty;
        [Obsolete("", true)]
        public Guid LkAndroid_Sefareshgir4Guid { get; set; } = Guid.Empty;
        [Obsolete("", true)]
        public Guid LkAndroid_Sefareshgir3Guid { get; set; } = Guid.Empty;
        [Obsolete("", true)]
        public Guid LkAndroid_Sefareshgir2Guid { get; set; } = Guid.Empty;
        [Obsolete("", true)]
        public Guid LkAndroid_Sefareshgir1Guid { get; set; } = Guid.Empty;
    }
}
