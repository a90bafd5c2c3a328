/*
 * Holds Guid identifiers, rate percentages and a fixed renewal-penalty table.
 * AbonmanPackageSetting keeps one Guid per feature or tier along with decimal rates, Percentage
 * describes a single penalty band, and PosAbonman keeps Guids per provider name. No method
 * connects these classes. The only computed member is the Percentages getter, which builds the
 * same three-band table on every read. Guids start as Guid.Empty and decimals as 0 until something
 * assigns them. Members marked Obsolete with the error flag stay on the type but can no longer be
 * referenced from source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Settings.Accounting.AbonmanSettings
{
    /// <summary>
    /// A flat set of Guids and decimals with no methods; nothing checks that the Guids are distinct
    /// or that the rates lie in any range.
    /// </summary>
    public class AbonmanPackageSetting
    {
        public Guid Acc_SadeGuid { get; set; } = Guid.Empty;
        public Guid Acc_MotavasetGuid { get; set; } = Guid.Empty;
        public Guid Acc_PishraftehGuid { get; set; } = Guid.Empty;
        public Guid ExtraDevaiceGuid { get; set; } = Guid.Empty;
        public Guid Hozor1Guid { get; set; } = Guid.Empty;
        public Guid Hozor2Guid { get; set; } = Guid.Empty;
        public Guid Hozor3Guid { get; set; } = Guid.Empty;
        public Guid Hozor4Guid { get; set; } = Guid.Empty;
        public Guid Hozor5Guid { get; set; } = Guid.Empty;
        public Guid Percent_Abonman_ClientScale { get; set; } = Guid.Empty;
        /// <summary>
        /// This member is a public field rather than an auto-property like its neighbours, so
        /// reflection that looks only at properties, as many serializers and binders do, will not
        /// find it.
        /// </summary>
        public Guid Percent_Abonma_ClientAttendance = Guid.Empty;
        public Guid Percent_Abonman_ClientAccounting { get; set; } = Guid.Empty;
        public Guid TarazoEzafeGuid { get; set; } = Guid.Empty;
        public Guid Percent_Abonman_NetAccountingGuid { get; set; } = Guid.Empty;
        public Guid Percent_Abonman_NetHozorGuid { get; set; } = Guid.Empty;
        public Guid Percent_Abonman_NetTarazoGuid { get; set; } = Guid.Empty;
        public Guid Acc_ChequePishraftehGuid { get; set; } = Guid.Empty;
        public Guid Acc_AghsatPishraftehGuid { get; set; } = Guid.Empty;
        public Guid Acc_AdvancedFinancePishraftehGuid { get; set; } = Guid.Empty;
        public Guid Acc_DepotPishraftehGuid { get; set; } = Guid.Empty;
        public Guid Acc_ServicePishraftehGuid { get; set; } = Guid.Empty;
        public Guid Acc_TaxPishraftehGuid { get; set; } = Guid.Empty;
        public Guid Acc_CustomerClubPishraftehGuid { get; set; } = Guid.Empty;
        public Guid CallerIdGuid { get; set; } = Guid.Empty;
        public Guid Acc_ProductSerialPishraftehGuid { get; set; } = Guid.Empty;
        public Guid Acc_MultiCurrencyPishraftehGuid { get; set; } = Guid.Empty;
        public Guid Acc_VoiceCallPishraftehGuid { get; set; } = Guid.Empty;
        public Guid Acc_TolidGuid { get; set; } = Guid.Empty;
        public Guid Acc_BarcodeGuid { get; set; } = Guid.Empty;
        public Guid TarazoAbonmanGuid { get; set; } = Guid.Empty;
        public Guid Acc_FileInfoArchiveGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// The true argument to Obsolete turns any source reference to this property into a compile
        /// error, but the property and its initializer stay on the type, so reflection-based code
        /// can still read and write it; the same holds for every error-level Obsolete member below.
        /// </summary>
        [Obsolete("", true)]
        public Guid CloudAttendanceGuid { get; set; } = Guid.Empty;
        public Guid CloudAttendanceLevel1Guid { get; set; } = Guid.Empty;
        public Guid CloudAttendanceLevel2Guid { get; set; } = Guid.Empty;

        public Guid CloudAccountingLevel1Guid { get; set; } = Guid.Empty;
        public Guid CloudAccountingLevel2Guid { get; set; } = Guid.Empty;

        public Guid TaxLevel1Guid { get; set; } = Guid.Empty;
        public Guid TaxLevel2Guid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid BkWebServiceGuid { get; set; } = Guid.Empty;
        public Guid BkWebServiceLevel1Guid { get; set; } = Guid.Empty;
        public Guid BkWebServiceLevel2Guid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid BajehGuid { get; set; } = Guid.Empty;
        public Guid BajehSadeGuid { get; set; } = Guid.Empty;
        public Guid BajehMotavasetGuid { get; set; } = Guid.Empty;
        public Guid BajehPishraftehGuid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid WordPressGuid { get; set; } = Guid.Empty;
        public Guid WordPressLevel1Guid { get; set; } = Guid.Empty;
        public Guid WordPressLevel2Guid { get; set; } = Guid.Empty;
        public Guid WordPressLevel3Guid { get; set; } = Guid.Empty;
        public Guid WordPressLevel4Guid { get; set; } = Guid.Empty;
        public Guid WordPressLevel5Guid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid AndroidGuid { get; set; } = Guid.Empty;
        public Guid HesabyarLevel1Guid { get; set; } = Guid.Empty;
        public Guid HesabyarLevel2Guid { get; set; } = Guid.Empty;
        public Guid AndroidPrintGuid { get; set; } = Guid.Empty;
        public Guid AndroidGPSGuid { get; set; } = Guid.Empty;

        [Obsolete("", true)]
        public Guid RestApiGuid { get; set; } = Guid.Empty;
        public Guid RestApiAttendanceLevel1Guid { get; set; } = Guid.Empty;
        public Guid RestApiAttendanceLevel2Guid { get; set; } = Guid.Empty;
        public Guid RestApiAccountingLevel1Guid { get; set; } = Guid.Empty;
        public Guid RestApiAccountingLevel2Guid { get; set; } = Guid.Empty;
        public Guid AttendancePortalLevel1Guid { get; set; } = Guid.Empty;
        public Guid AttendancePortalLevel2Guid { get; set; } = Guid.Empty;
        public Guid AccountingPortalLevel1Guid { get; set; } = Guid.Empty;
        public Guid AccountingPortalLevel2Guid { get; set; } = Guid.Empty;

        /// <summary>
        /// These four rates have no initializer, so each is 0 until assigned; of this group, only
        /// Bala10 also has a Guid.
        /// </summary>
        public decimal Percent_Abonman_Bala10Net { get; set; }
        public decimal Percent_Abonman_Ta2Net { get; set; }
        public decimal Percent_Abonman_Ta5Net { get; set; }
        public decimal Percent_Abonman_Ta10Net { get; set; }
        public Guid Percent_Abonman_Bala10NetGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// These discount rates are also 0 by default, and nothing here limits them to 0..100.
        /// </summary>
        public decimal Percent_Discount_10Year { get; set; }
        public decimal Percent_Discount_5Year { get; set; }
        public decimal Percent_Discount_Online { get; set; }
        /// <summary>
        /// Each get builds a new list of three bands, so changes made to a returned list or its
        /// items are lost on the next read. Worked example: a day offset of -200 lies between -365
        /// and -180, so the second band applies, with PenaltyPercentage 50 and RenewFromCurrentDate
        /// true. An offset of -100 falls in the first band, which has 0 and false. Edges such as
        /// -180 and -365 appear in two bands, so the caller's comparison decides which band wins
        /// there.
        /// </summary>
        public List<Percentage> Percentages
        {
            get
            {
                return new List<Percentage>
                {
                    new Percentage()
                    {
                        Title = "قفل هایی که هنوز منقضی نشده اند و یا اینکه کمتر از 6 ماه هست که منقضی شدند بدون جریمه و بر اساس تاریخ مرجع قفل",
                        PenaltyPercentage = 0,
                        RenewFromCurrentDate = false,
                        FromDays = -180,
                        ToDays = 36500
                    },
                    new Percentage()
                    {
                        Title = "قفل هایی که بین 6 ماه تا 12 ماه هست منقضی شدند با 50% جریمه مازاد و از تاریخ روز جاری",
                        PenaltyPercentage = 50,
                        RenewFromCurrentDate = true,
                        FromDays = -365,
                        ToDays = -180
                    },
                    new Percentage()
                    {
                        Title = "قفل هایی که بیش از 12 ماه از تاریخ انقضا شون میگذرد بر اساس تاریخ روز جاری با 100% جریمه مازاد باید تمدید شوند",
                        PenaltyPercentage = 100,
                        RenewFromCurrentDate = true,
                        FromDays = -36500,
                        ToDays = -365
                    }
                };
            }
            // The setter throws its value away, so assigning or deserializing a list here has no
            // effect and the three built-in bands always come back.
            set { }
        }

        public Guid Site_ForoshgahGuid { get; set; } = Guid.Empty;
        public Guid Site_NamayeshgahGuid { get; set; } = Guid.Empty;
        public Guid WebserviceGuid { get; set; } = Guid.Empty;
        public Guid WebservicePriceGuid { get; set; } = Guid.Empty;
        
        /// <summary>
        /// All five of these Guids carry the error-level Obsolete flag, so none of them can be
        /// referenced from source.
        /// </summary>
        [Obsolete("", true)]
        public Guid Android_Sefareshgir5Guid { get; set; } = Guid.Empty;
        [Obsolete("", true)]
        public Guid Android_Sefareshgir4Guid { get; set; } = Guid.Empty;
        [Obsolete("", true)]
        public Guid Android_Sefareshgir3Guid { get; set; } = Guid.Empty;
        [Obsolete("", true)]
        public Guid Android_Sefareshgir2Guid { get; set; } = Guid.Empty;
        [Obsolete("", true)]
        public Guid Android_Sefareshgir1Guid { get; set; } = Guid.Empty;

        /// <summary>
        /// These are getter-only constants under error-level Obsolete: this one always yields 0 and
        /// the next always yields 100. Percentages does not read either of them.
        /// </summary>
        [Obsolete("use new setting", true)]
        public decimal Percent_Discount_Before { get { return 0; } }
        [Obsolete("use new setting", true)]
        public decimal Percent_Jarime_notTamdi1yearsOrMore { get { return 100; } }
    }

    /// <summary>
    /// One penalty band: FromDays..ToDays is a day range, PenaltyPercentage is the extra charge as
    /// a whole percent stored in a short, and RenewFromCurrentDate says whether renewal restarts
    /// from the current date.
    /// </summary>
    public class Percentage
    {
        public string Title { get; set; }
        public short PenaltyPercentage { get; set; }
        public bool RenewFromCurrentDate { get; set; }  
        /// <summary>
        /// FromDays and ToDays have internal setters, so only code in this assembly, such as the
        /// Percentages initializer, can assign them; code outside sees them as read-only.
        /// </summary>
        public int FromDays { get; internal set; }
        public int ToDays { get; internal set; }
    }

    /// <summary>
    /// Twenty-eight Guids in four parallel sets, Acc and Lk, each with a plain and an Extra member,
    /// for the same seven provider names; the Extra members are Guids too, not amounts, and every
    /// member starts as Guid.Empty.
    /// </summary>
    public class PosAbonman
    {
        public Guid AccPosParsianGuid { get; set; } = Guid.Empty;
        public Guid AccPosMelbezaTcpGuid { get; set; } = Guid.Empty;
        public Guid AccPosPardakhtTelvebexGuid { get; set; } = Guid.Empty;
        public Guid AccPosSamanKishGuid { get; set; } = Guid.Empty;
        public Guid AccPosMabnaCartGuid { get; set; } = Guid.Empty;
        public Guid AccPosAsanPardakhtGuid { get; set; } = Guid.Empty;
        public Guid AccPosBehPardakhtGuid { get; set; } = Guid.Empty;

        public Guid LkPosParsianGuid { get; set; } = Guid.Empty;
        public Guid LkPosMelbezaTcpGuid { get; set; } = Guid.Empty;
        public Guid LkPosPardakhtTelvebexGuid { get; set; } = Guid.Empty;
        public Guid LkPosSamanKishGuid { get; set; } = Guid.Empty;
        public Guid LkPosMabnaCartGuid { get; set; } = Guid.Empty;
        public Guid LkPosAsanPardakhtGuid { get; set; } = Guid.Empty;
        public Guid LkPosBehPardakhtGuid { get; set; } = Guid.Empty;
        public Guid AccPosParsianExtra { get; set; } = Guid.Empty;
        public Guid AccPosMelbezaTcpExtra { get; set; } = Guid.Empty;
        public Guid AccPosPardakhtTelvebexExtra { get; set; } = Guid.Empty;
        public Guid AccPosSamanKishExtra { get; set; } = Guid.Empty;
        public Guid AccPosMabnaCartExtra { get; set; } = Guid.Empty;
        public Guid AccPosAsanPardakhtExtra { get; set; } = Guid.Empty;
        public Guid AccPosBehPardakhtExtra { get; set; } = Guid.Empty;

        public Guid LkPosParsianExtra { get; set; } = Guid.Empty;
        public Guid LkPosMelbezaTcpExtra { get; set; } = Guid.Empty;
        public Guid LkPosPardakhtTelvebexExtra { get; set; } = Guid.Empty;
        public Guid LkPosSamanKishExtra { get; set; } = Guid.Empty;
        public Guid LkPosMabnaCartExtra { get; set; } = Guid.Empty;
        public Guid LkPosAsanPardakhtExtra { get; set; } = Guid.Empty;
        public Guid LkPosBehPardakhtExtra { get; set; } = Guid.Empty;
    }
}
