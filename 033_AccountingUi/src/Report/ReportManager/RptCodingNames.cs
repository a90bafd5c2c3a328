/*
 * Holds the names of stored reports as string constants equal to their identifiers, and sorts any
 * report name into a numbered family by prefix. BaseServiceType extends string, so it works on
 * these constants, on FormInvDataText's names or on any title; for example,
 * RptBalanceIn2Column.BaseServiceType() gives 7. The second half of the list repeats the names
 * with 2 appended, and since the prefix stays intact, each copy lands in its original's family.
 * Every constant here and in FormInvDataText matches some prefix, so none of them gives 0. Because
 * each value is its identifier, renaming a constant changes the title it looks for.
 */
using System;
using System.Linq;

namespace AccountingUi
{
    /// <summary>
    /// The names of the stored reports (codings, document checks, tax-office and analysis dashboards, balances) that the main window backs up through GetReport.
    /// Each constant's value is its own name.
    /// </summary>
    public static class RptCodingNames
    {
        /// <summary>
        /// The Fendador names give family 1.
        /// </summary>
        public const string FendadorKolAccCode = nameof(FendadorKolAccCode);
        public const string FendadorMoeinAccCode = nameof(FendadorMoeinAccCode);
        public const string FendadorTafsilAccCode = nameof(FendadorTafsilAccCode);
        public const string FendadorTafsilGrpAccCode = nameof(FendadorTafsilGrpAccCode);
        /// <summary>
        /// The four RptNoghA names give family 2.
        /// </summary>
        public const string RptNoghASanadxBalance = nameof(RptNoghASanadxBalance);
        public const string RptNoghABalanceSanadx = nameof(RptNoghABalanceSanadx);
        public const string RptNoghASanadInSequenceOrder = nameof(RptNoghASanadInSequenceOrder);
        public const string RptNoghANSanadAbdRastedEz = nameof(RptNoghANSanadAbdRastedEz);
        /// <summary>
        /// RptEghtesadBadReportCode gives family 4 through the pipe-joined entry that it shares
        /// with RptAsnad and RptPerson.
        /// </summary>
        public const string RptEghtesadBadReportCode = nameof(RptEghtesadBadReportCode);
        /// <summary>
        /// RptAsnadManfi gives 4. RptMoadian1_1_AsnadManfi, lower down, gives 5, because the prefix
        /// decides the family and not the rest of the name.
        /// </summary>
        public const string RptAsnadManfi = nameof(RptAsnadManfi);
        public const string RptAsnadGhatCheGhaibAzUserAccess = nameof(RptAsnadGhatCheGhaibAzUserAccess);
        /// <summary>
        /// The RptPerson name gives 4, the same as the RptAsnad names.
        /// </summary>
        public const string RptPersonGhatCheGhaibAzUserAccess = nameof(RptPersonGhatCheGhaibAzUserAccess);
        public const string RptAsnadAdamTatbigSanadAmalkardMali = nameof(RptAsnadAdamTatbigSanadAmalkardMali);
        /// <summary>
        /// RptMoadianSh names and the numbered RptMoadian1_ names both start with RptMoadian and
        /// give family 5.
        /// </summary>
        public const string RptMoadianSh_Daryaft_Pardakht_Dashboard = nameof(RptMoadianSh_Daryaft_Pardakht_Dashboard);
        public const string RptMoadianSh_Bedehkar_Bestankar_Dashboard = nameof(RptMoadianSh_Bedehkar_Bestankar_Dashboard);
        public const string RptMoadianSh_BedehkarBestankar_SatheReport = nameof(RptMoadianSh_BedehkarBestankar_SatheReport);
        public const string RptMoadianSh_KhataDarBazeTashilat_Dashboard = nameof(RptMoadianSh_KhataDarBazeTashilat_Dashboard);
        public const string RptMoadianSh_MojodiBazeTashilatFendador_Dashboard = nameof(RptMoadianSh_MojodiBazeTashilatFendador_Dashboard);
        public const string RptMoadianSh_MojodiBazeTashilatTafsil_Report = nameof(RptMoadianSh_MojodiBazeTashilatTafsil_Report);
        public const string RptMoadianSh_MojodiBazeTashilatMoein_Report = nameof(RptMoadianSh_MojodiBazeTashilatMoein_Report);
        public const string RptMoadianSh_MojodiBazeTashilatKol_Report = nameof(RptMoadianSh_MojodiBazeTashilatKol_Report);
        public const string RptMoadianSh_TarazNaghdiMoein_Report = nameof(RptMoadianSh_TarazNaghdiMoein_Report);
        public const string RptMoadianSh_TarazNaghdiTafsil_Report = nameof(RptMoadianSh_TarazNaghdiTafsil_Report);
        public const string RptMoadianSh_TarazNaghdiKol_Report = nameof(RptMoadianSh_TarazNaghdiKol_Report);
        public const string RptMoadianSh_PardakhtDaryaft_Report = nameof(RptMoadianSh_PardakhtDaryaft_Report);
        public const string RptMoadianSh_BedehkarBestankar_Report = nameof(RptMoadianSh_BedehkarBestankar_Report);
        /// <summary>
        /// The numbered names run 1_10 to 1_13 before 1_1. The order of the constants has no
        /// effect, because only each value is used.
        /// </summary>
        public const string RptMoadian1_10_SanadBedonFactor = nameof(RptMoadian1_10_SanadBedonFactor);
        public const string RptMoadian1_11_FactorBedonSanad = nameof(RptMoadian1_11_FactorBedonSanad);
        public const string RptMoadian1_12_SanadNazerTelrRetKharid = nameof(RptMoadian1_12_SanadNazerTelrRetKharid);
        public const string RptMoadian1_13_SanadTelrRetKharidbedonSanad = nameof(RptMoadian1_13_SanadTelrRetKharidbedonSanad);
        public const string RptMoadian1_1_AsnadManfi = nameof(RptMoadian1_1_AsnadManfi);
        public const string RptMoadian1_2_AsnadVared_Shode = nameof(RptMoadian1_2_AsnadVared_Shode);
        public const string RptMoadian1_3_AsnadNooeSanadNamoshakhas = nameof(RptMoadian1_3_AsnadNooeSanadNamoshakhas);
        public const string RptMoadian1_4_AsnadTarkhise = nameof(RptMoadian1_4_AsnadTarkhise);
        public const string RptMoadian1_5_AsnadBadoKhate = nameof(RptMoadian1_5_AsnadBadoKhate);
        public const string RptMoadian1_6_AsnadBedonFactor = nameof(RptMoadian1_6_AsnadBedonFactor);
        public const string RptMoadian1_7_FactorBedonSanad = nameof(RptMoadian1_7_FactorBedonSanad);
        public const string RptMoadian1_8_SanadTolid = nameof(RptMoadian1_8_SanadTolid);
        public const string RptMoadian1_9_SanadTolidbedonAnbar = nameof(RptMoadian1_9_SanadTolidbedonAnbar);
        /// <summary>
        /// The RptAnDashboard names give family 6. The prefix differs from RptAsnad at its fifth
        /// letter, so the two never mix.
        /// </summary>
        public const string RptAnDashboardRptBederBestankar = nameof(RptAnDashboardRptBederBestankar);
        public const string RptAnDashboardRptBederBestankarWithTafsil = nameof(RptAnDashboardRptBederBestankarWithTafsil);
        public const string RptAnDashboardRptBederBestankarWithSubject = nameof(RptAnDashboardRptBederBestankarWithSubject);
        public const string RptAnDashboardRptCard = nameof(RptAnDashboardRptCard);
        public const string RptAnDashboardRptCardWithSubjectDetail = nameof(RptAnDashboardRptCardWithSubjectDetail);
        public const string RptAnDashboardRptCardWithMotadawelKol = nameof(RptAnDashboardRptCardWithMotadawelKol);
        public const string RptAnDashboardRptCardWithMotadawelMoein = nameof(RptAnDashboardRptCardWithMotadawelMoein);
        public const string RptAnDashboardRptCardWithMotadawelTafsil = nameof(RptAnDashboardRptCardWithMotadawelTafsil);
        public const string RptAnDashboardRptCardWithSubjectDetailMotadawelKol = nameof(RptAnDashboardRptCardWithSubjectDetailMotadawelKol);
        public const string RptAnDashboardRptCardWithSubjectDetailMotadawel = nameof(RptAnDashboardRptCardWithSubjectDetailMotadawel);
        public const string RptAnDashboardRptCardWithSubjectDetailMotadawelTafsil = nameof(RptAnDashboardRptCardWithSubjectDetailMotadawelTafsil);
        /// <summary>
        /// The RptBalance names give family 7.
        /// </summary>
        public const string RptBalanceIn2Column3Level = nameof(RptBalanceIn2Column3Level);
        public const string RptBalanceIn2ColumnKol = nameof(RptBalanceIn2ColumnKol);
        public const string RptBalanceIn2ColumnMoein = nameof(RptBalanceIn2ColumnMoein);
        public const string RptBalanceIn2Column = nameof(RptBalanceIn2Column);
        /// <summary>
        /// The names ending in 12 have copies ending in 122, such as RptBalanceInNColumnKol122.
        /// </summary>
        public const string RptBalanceInNColumnKol12 = nameof(RptBalanceInNColumnKol12);
        public const string RptBalanceInNColumnMoein12 = nameof(RptBalanceInNColumnMoein12);
        public const string RptBalanceInNColumn12 = nameof(RptBalanceInNColumn12);
        public const string RptBalanceIn4Column3Level = nameof(RptBalanceIn4Column3Level);
        /// <summary>
        /// RptBalanceTarazAzmayeshiMoein and ...Moein1 are separate keys. Their copies are
        /// ...Moein2 and ...Moein12, and ...Moein12 copies ...Moein1, not a twelfth report.
        /// </summary>
        public const string RptBalanceTarazAzmayeshiMoein = nameof(RptBalanceTarazAzmayeshiMoein);
        public const string RptBalanceTarazAzmayeshiMoein1 = nameof(RptBalanceTarazAzmayeshiMoein1);
        public const string RptBalanceTarazAzmayeshiKol = nameof(RptBalanceTarazAzmayeshiKol);
        public const string RptBalanceTarazAzmayeshiKol1 = nameof(RptBalanceTarazAzmayeshiKol1);
        public const string RptBalanceTarazAzmayeshiTafsil = nameof(RptBalanceTarazAzmayeshiTafsil);
        public const string RptBalanceTarazAzmayeshiTafsil1 = nameof(RptBalanceTarazAzmayeshiTafsil1);
        /// <summary>
        /// BedBesNoEffect and BedBesNoEffect1 are two keys. Their copies end in 2 and 12.
        /// </summary>
        public const string RptBalanceTarazAzmayeshi_BedBesNoEffect = nameof(RptBalanceTarazAzmayeshi_BedBesNoEffect);
        public const string RptBalanceTarazAzmayeshi_BedBesNoEffect1 = nameof(RptBalanceTarazAzmayeshi_BedBesNoEffect1);
        /// <summary>
        /// The RptMod names give family 8. RptMoadian does not start with RptMod, because the sixth
        /// letters differ, so the two families stay apart.
        /// </summary>
        public const string RptModReportKolAfzayeshiKahesheiPivot = nameof(RptModReportKolAfzayeshiKahesheiPivot);
        public const string RptModReportLastMonthKol = nameof(RptModReportLastMonthKol);
        public const string RptModKartableKol = nameof(RptModKartableKol);
        public const string RptModKartableMoein = nameof(RptModKartableMoein);
        public const string RptModKartableTafsil = nameof(RptModKartableTafsil);
        public const string RptModTaadodiEntegheddatTafsil = nameof(RptModTaadodiEntegheddatTafsil);
        public const string RptModTaadodiEntegheddatKol = nameof(RptModTaadodiEntegheddatKol);
        public const string RptModTaadodiEntegheddatMoein = nameof(RptModTaadodiEntegheddatMoein);
        /// <summary>
        /// RptModeBalance names start with RptMod, so they give 8 and not 7, even though Balance
        /// appears in them.
        /// </summary>
        public const string RptModeBalanceKol4ColumnPivot = nameof(RptModeBalanceKol4ColumnPivot);
        public const string RptModeBalanceMoein4ColumnPivot = nameof(RptModeBalanceMoein4ColumnPivot);
        public const string RptModeBalanceTafsil4ColumnPivot = nameof(RptModeBalanceTafsil4ColumnPivot);
        public const string RptModeBalanceKol2ColumnPivot = nameof(RptModeBalanceKol2ColumnPivot);
        public const string RptModeBalanceMoein2ColumnPivot = nameof(RptModeBalanceMoein2ColumnPivot);
        public const string RptModeBalanceTafsil2ColumnPivot = nameof(RptModeBalanceTafsil2ColumnPivot);
        /// <summary>
        /// The copies begin here; every copy keeps its original's family.
        /// </summary>
        public const string FendadorMoeinAccCode2 = nameof(FendadorMoeinAccCode2);
        public const string FendadorTafsilAccCode2 = nameof(FendadorTafsilAccCode2);
        public const string FendadorTafsilGrpAccCode2 = nameof(FendadorTafsilGrpAccCode2);
        /// <summary>
        /// The RptNoghA copies give 2.
        /// </summary>
        public const string RptNoghASanadxBalance2 = nameof(RptNoghASanadxBalance2);
        public const string RptNoghABalanceSanadx2 = nameof(RptNoghABalanceSanadx2);
        public const string RptNoghASanadInSequenceOrder2 = nameof(RptNoghASanadInSequenceOrder2);
        public const string RptNoghANSanadAbdRastedEz2 = nameof(RptNoghANSanadAbdRastedEz2);
        public const string RptEghtesadBadReportCode2 = nameof(RptEghtesadBadReportCode2);
        public const string RptAsnadManfi2 = nameof(RptAsnadManfi2);
        public const string RptAsnadGhatCheGhaibAzUserAccess2 = nameof(RptAsnadGhatCheGhaibAzUserAccess2);
        public const string RptPersonGhatCheGhaibAzUserAccess2 = nameof(RptPersonGhatCheGhaibAzUserAccess2);
        public const string RptAsnadAdamTatbigSanadAmalkardMali2 = nameof(RptAsnadAdamTatbigSanadAmalkardMali2);
        /// <summary>
        /// The RptMoadianSh copies give 5.
        /// </summary>
        public const string RptMoadianSh_Daryaft_Pardakht_Dashboard2 = nameof(RptMoadianSh_Daryaft_Pardakht_Dashboard2);
        public const string RptMoadianSh_Bedehkar_Bestankar_Dashboard2 = nameof(RptMoadianSh_Bedehkar_Bestankar_Dashboard2);
        public const string RptMoadianSh_BedehkarBestankar_SatheReport2 = nameof(RptMoadianSh_BedehkarBestankar_SatheReport2);
        public const string RptMoadianSh_KhataDarBazeTashilat_Dashboard2 = nameof(RptMoadianSh_KhataDarBazeTashilat_Dashboard2);
        public const string RptMoadianSh_MojodiBazeTashilatFendador_Dashboard2 = nameof(RptMoadianSh_MojodiBazeTashilatFendador_Dashboard2);
        public const string RptMoadianSh_MojodiBazeTashilatTafsil_Report2 = nameof(RptMoadianSh_MojodiBazeTashilatTafsil_Report2);
        public const string RptMoadianSh_MojodiBazeTashilatMoein_Report2 = nameof(RptMoadianSh_MojodiBazeTashilatMoein_Report2);
        public const string RptMoadianSh_MojodiBazeTashilatKol_Report2 = nameof(RptMoadianSh_MojodiBazeTashilatKol_Report2);
        public const string RptMoadianSh_TarazNaghdiMoein_Report2 = nameof(RptMoadianSh_TarazNaghdiMoein_Report2);
        public const string RptMoadianSh_TarazNaghdiTafsil_Report2 = nameof(RptMoadianSh_TarazNaghdiTafsil_Report2);
        public const string RptMoadianSh_TarazNaghdiKol_Report2 = nameof(RptMoadianSh_TarazNaghdiKol_Report2);
        public const string RptMoadianSh_PardakhtDaryaft_Report2 = nameof(RptMoadianSh_PardakhtDaryaft_Report2);
        public const string RptMoadianSh_BedehkarBestankar_Report2 = nameof(RptMoadianSh_BedehkarBestankar_Report2);
        public const string RptMoadian1_10_SanadBedonFactor2 = nameof(RptMoadian1_10_SanadBedonFactor2);
        public const string RptMoadian1_11_FactorBedonSanad2 = nameof(RptMoadian1_11_FactorBedonSanad2);
        public const string RptMoadian1_12_SanadNazerTelrRetKharid2 = nameof(RptMoadian1_12_SanadNazerTelrRetKharid2);
        public const string RptMoadian1_13_SanadTelrRetKharidbedonSanad2 = nameof(RptMoadian1_13_SanadTelrRetKharidbedonSanad2);
        public const string RptMoadian1_1_AsnadManfi2 = nameof(RptMoadian1_1_AsnadManfi2);
        public const string RptMoadian1_2_AsnadVared_Shode2 = nameof(RptMoadian1_2_AsnadVared_Shode2);
        public const string RptMoadian1_3_AsnadNooeSanadNamoshakhas2 = nameof(RptMoadian1_3_AsnadNooeSanadNamoshakhas2);
        public const string RptMoadian1_4_AsnadTarkhise2 = nameof(RptMoadian1_4_AsnadTarkhise2);
        public const string RptMoadian1_5_AsnadBadoKhate2 = nameof(RptMoadian1_5_AsnadBadoKhate2);
        public const string RptMoadian1_6_AsnadBedonFactor2 = nameof(RptMoadian1_6_AsnadBedonFactor2);
        public const string RptMoadian1_7_FactorBedonSanad2 = nameof(RptMoadian1_7_FactorBedonSanad2);
        public const string RptMoadian1_8_SanadTolid2 = nameof(RptMoadian1_8_SanadTolid2);
        public const string RptMoadian1_9_SanadTolidbedonAnbar2 = nameof(RptMoadian1_9_SanadTolidbedonAnbar2);
        /// <summary>
        /// The RptAnDashboard copies give 6.
        /// </summary>
        public const string RptAnDashboardRptBederBestankar2 = nameof(RptAnDashboardRptBederBestankar2);
        public const string RptAnDashboardRptBederBestankarWithTafsil2 = nameof(RptAnDashboardRptBederBestankarWithTafsil2);
        public const string RptAnDashboardRptBederBestankarWithSubject2 = nameof(RptAnDashboardRptBederBestankarWithSubject2);
        public const string RptAnDashboardRptCard2 = nameof(RptAnDashboardRptCard2);
        public const string RptAnDashboardRptCardWithSubjectDetail2 = nameof(RptAnDashboardRptCardWithSubjectDetail2);
        public const string RptAnDashboardRptCardWithMotadawelKol2 = nameof(RptAnDashboardRptCardWithMotadawelKol2);
        public const string RptAnDashboardRptCardWithMotadawelMoein2 = nameof(RptAnDashboardRptCardWithMotadawelMoein2);
        public const string RptAnDashboardRptCardWithMotadawelTafsil2 = nameof(RptAnDashboardRptCardWithMotadawelTafsil2);
        public const string RptAnDashboardRptCardWithSubjectDetailMotadawelKol2 = nameof(RptAnDashboardRptCardWithSubjectDetailMotadawelKol2);
        public const string RptAnDashboardRptCardWithSubjectDetailMotadawel2 = nameof(RptAnDashboardRptCardWithSubjectDetailMotadawel2);
        public const string RptAnDashboardRptCardWithSubjectDetailMotadawelTafsil2 = nameof(RptAnDashboardRptCardWithSubjectDetailMotadawelTafsil2);
        public const string RptBalanceIn2Column3Level2 = nameof(RptBalanceIn2Column3Level2);
        public const string RptBalanceIn2ColumnKol2 = nameof(RptBalanceIn2ColumnKol2);
        public const string RptBalanceIn2ColumnMoein2 = nameof(RptBalanceIn2ColumnMoein2);
        /// <summary>
        /// RptBalanceIn2Column2 is the copy of RptBalanceIn2Column, and it is not related to
        /// RptBalanceIn2Column3Level2 above it.
        /// </summary>
        public const string RptBalanceIn2Column2 = nameof(RptBalanceIn2Column2);
        public const string RptBalanceInNColumnKol122 = nameof(RptBalanceInNColumnKol122);
        public const string RptBalanceInNColumnMoein122 = nameof(RptBalanceInNColumnMoein122);
        /// <summary>
        /// RptBalanceInNColumn122 copies RptBalanceInNColumn12 and gives 7.
        /// </summary>
        public const string RptBalanceInNColumn122 = nameof(RptBalanceInNColumn122);
        public const string RptBalanceIn4Column3Level2 = nameof(RptBalanceIn4Column3Level2);
        public const string RptBalanceTarazAzmayeshiMoein2 = nameof(RptBalanceTarazAzmayeshiMoein2);
        public const string RptBalanceTarazAzmayeshiMoein12 = nameof(RptBalanceTarazAzmayeshiMoein12);
        public const string RptBalanceTarazAzmayeshiKol2 = nameof(RptBalanceTarazAzmayeshiKol2);
        public const string RptBalanceTarazAzmayeshiKol12 = nameof(RptBalanceTarazAzmayeshiKol12);
        public const string RptBalanceTarazAzmayeshiTafsil2 = nameof(RptBalanceTarazAzmayeshiTafsil2);
        public const string RptBalanceTarazAzmayeshiTafsil12 = nameof(RptBalanceTarazAzmayeshiTafsil12);
        public const string RptBalanceTarazAzmayeshi_BedBesNoEffect2 = nameof(RptBalanceTarazAzmayeshi_BedBesNoEffect2);
        public const string RptBalanceTarazAzmayeshi_BedBesNoEffect12 = nameof(RptBalanceTarazAzmayeshi_BedBesNoEffect12);
        /// <summary>
        /// The RptMod and RptModeBalance copies give 8.
        /// </summary>
        public const string RptModReportKolAfzayeshiKahesheiPivot2 = nameof(RptModReportKolAfzayeshiKahesheiPivot2);
        public const string RptModReportLastMonthKol2 = nameof(RptModReportLastMonthKol2);
        public const string RptModKartableKol2 = nameof(RptModKartableKol2);
        public const string RptModKartableMoein2 = nameof(RptModKartableMoein2);
        public const string RptModKartableTafsil2 = nameof(RptModKartableTafsil2);
        public const string RptModTaadodiEntegheddatTafsil2 = nameof(RptModTaadodiEntegheddatTafsil2);
        public const string RptModTaadodiEntegheddatKol2 = nameof(RptModTaadodiEntegheddatKol2);
        public const string RptModTaadodiEntegheddatMoein2 = nameof(RptModTaadodiEntegheddatMoein2);
        public const string RptModeBalanceKol4ColumnPivot2 = nameof(RptModeBalanceKol4ColumnPivot2);
        public const string RptModeBalanceMoein4ColumnPivot2 = nameof(RptModeBalanceMoein4ColumnPivot2);
        public const string RptModeBalanceTafsil4ColumnPivot2 = nameof(RptModeBalanceTafsil4ColumnPivot2);
        public const string RptModeBalanceKol2ColumnPivot2 = nameof(RptModeBalanceKol2ColumnPivot2);
        public const string RptModeBalanceMoein2ColumnPivot2 = nameof(RptModeBalanceMoein2ColumnPivot2);
        public const string RptModeBalanceTafsil2ColumnPivot2 = nameof(RptModeBalanceTafsil2ColumnPivot2);
        /// <summary>
        /// The family of a stored report, by its name's prefix (the second copy of a name, ending in 2, falls in
        /// the same family): 1 codings, 2 document checks, 3 invoice and stock errors, 4 document and person
        /// access checks, 5 tax office, 6 analysis dashboards, 7 balances, 8 turnover and cartables,
        /// 9 future-dated documents, 10 illegal document access; 0 for any other name.
        /// </summary>
        public static short BaseServiceType(this string reportName)
        {
            // A null name would make StartsWith throw, so null and empty return 0 first.
            if (string.IsNullOrEmpty(reportName))
                return 0;
            // The family is the entry's index plus one. A pipe splits one entry into several
            // prefixes that share its number, as family 4 does. Order matters where prefixes
            // overlap: Prm_KhataDocFromFuture meets Prm_Khata at index 2 before Prm_DocFromFuture
            // at index 8. Inserting an entry renumbers every family after it.
            string[] prefixes = { "Fendador", "RptNoghA", "Prm_Khata", "RptEghtesad|RptAsnad|RptPerson", "RptMoadian",
                "RptAnDashboard", "RptBalance", "RptMod", "Prm_DocFromFuture", "RdfReport" };
            // The first matching prefix wins, and the comparison is ordinal and case-sensitive. So
            // a title such as RPTBALANCEIN2COLUMN gives 0 here, even though GetReport, which
            // ignores case, would find that report.
            for (short i = 0; i < prefixes.Length; i++)
                if (prefixes[i].Split('|').Any(p => reportName.StartsWith(p, StringComparison.Ordinal)))
                    return (short)(i + 1);
            // No prefix matched; for example, AccStockBalance gives 0.
            return 0;
        }
    }
}
