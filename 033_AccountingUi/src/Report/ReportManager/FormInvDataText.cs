/*
 * Holds the names of stored check reports as string constants, each equal to its own identifier.
 * Renaming a constant therefore changes the title it looks for, and it then no longer finds a
 * report stored under the old title. RptCodingNames.BaseServiceType sorts these names by prefix:
 * Prm_Khata names go to family 3, Prm_DocFromFuture names to 9 and RdfReport names to 10. The
 * second half repeats the first with 2 appended to each name.
 */
namespace AccountingUi
{
    /// <summary>
    /// The names of the stored check reports on invoices, stock and future-dated documents that the main window backs up through GetReport.
    /// Each constant's value is its own name.
    /// </summary>
    public static class FormInvDataText
    {
        /// <summary>
        /// Prm_KhataFactorForosh and Prm_KhataFactor_Foroush differ in spelling and underscore, so
        /// they are separate keys. A title match is whole-string and ignores only case, so neither
        /// finds the other's report.
        /// </summary>
        public const string Prm_KhataFactorForosh = nameof(Prm_KhataFactorForosh);
        public const string Prm_KhataFactor_Foroush = nameof(Prm_KhataFactor_Foroush);
        public const string Prm_KhataNegativeExitInv = nameof(Prm_KhataNegativeExitInv);
        public const string Prm_KhataProcessTaskInvoices = nameof(Prm_KhataProcessTaskInvoices);
        public const string Prm_KhataElePom = nameof(Prm_KhataElePom);
        /// <summary>
        /// The underscores are part of the key, so a stored title must carry them exactly as
        /// written here.
        /// </summary>
        public const string Prm_KhataJam_StockInRec_StockOutRec = nameof(Prm_KhataJam_StockInRec_StockOutRec);
        public const string Prm_KhataTolidDataNotValid = nameof(Prm_KhataTolidDataNotValid);
        public const string Prm_KhataTolidNonImportant = nameof(Prm_KhataTolidNonImportant);
        public const string Prm_KhataStockDataNotValid = nameof(Prm_KhataStockDataNotValid);
        public const string Prm_KhataRwhID = nameof(Prm_KhataRwhID);
        public const string Prm_KhataDelInThisPerd = nameof(Prm_KhataDelInThisPerd);
        /// <summary>
        /// Prm_KhataDocFromFuture falls in family 3, not 9. Prefixes are tried in order, and
        /// Prm_Khata is tried before Prm_DocFromFuture.
        /// </summary>
        public const string Prm_KhataDocFromFuture = nameof(Prm_KhataDocFromFuture);
        public const string Prm_KhataAz_NoExistPrd = nameof(Prm_KhataAz_NoExistPrd);
        public const string Prm_KhataAzLastPrd = nameof(Prm_KhataAzLastPrd);
        public const string Prm_KhataAzLastPrdtoT = nameof(Prm_KhataAzLastPrdtoT);
        /// <summary>
        /// Prm_KhataMinus gives 3, like every Prm_Khata name in this class.
        /// </summary>
        public const string Prm_KhataMinus = nameof(Prm_KhataMinus);
        public const string Prm_KhataTahvilType = nameof(Prm_KhataTahvilType);
        public const string Prm_KhataAnbarType = nameof(Prm_KhataAnbarType);
        public const string Prm_KhataExpireDate = nameof(Prm_KhataExpireDate);
        /// <summary>
        /// Prm_DocFromFuture and every name below it that starts with it, including the WorkBook
        /// and DM variants with Kol, Moein or Tafsil, give family 9.
        /// </summary>
        public const string Prm_DocFromFuture = nameof(Prm_DocFromFuture);
        public const string Prm_DocFromFutureDescript = nameof(Prm_DocFromFutureDescript);
        public const string Prm_DocFromFutureWorkBook = nameof(Prm_DocFromFutureWorkBook);
        public const string Prm_DocFromFutureWorkBook_Kol = nameof(Prm_DocFromFutureWorkBook_Kol);
        public const string Prm_DocFromFutureWorkBook_Moein = nameof(Prm_DocFromFutureWorkBook_Moein);
        public const string Prm_DocFromFutureWorkBook_Tafsil = nameof(Prm_DocFromFutureWorkBook_Tafsil);
        /// <summary>
        /// A NoVal name is a key of its own, and nothing here ties it to the name without NoVal.
        /// </summary>
        public const string Prm_DocFromFutureWorkBookNoVal = nameof(Prm_DocFromFutureWorkBookNoVal);
        public const string Prm_DocFromFutureWorkBookNoVal_Kol = nameof(Prm_DocFromFutureWorkBookNoVal_Kol);
        public const string Prm_DocFromFutureWorkBookNoVal_Moein = nameof(Prm_DocFromFutureWorkBookNoVal_Moein);
        public const string Prm_DocFromFutureWorkBookNoVal_Tafsil = nameof(Prm_DocFromFutureWorkBookNoVal_Tafsil);
        public const string Prm_DocFromFutureDM = nameof(Prm_DocFromFutureDM);
        public const string Prm_DocFromFutureDM_Kol = nameof(Prm_DocFromFutureDM_Kol);
        public const string Prm_DocFromFutureDM_Moein = nameof(Prm_DocFromFutureDM_Moein);
        public const string Prm_DocFromFutureDM_Tafsil = nameof(Prm_DocFromFutureDM_Tafsil);
        public const string Prm_DocFromFutureDMNoVal = nameof(Prm_DocFromFutureDMNoVal);
        public const string Prm_DocFromFutureDMNoVal_Kol = nameof(Prm_DocFromFutureDMNoVal_Kol);
        public const string Prm_DocFromFutureDMNoVal_Moein = nameof(Prm_DocFromFutureDMNoVal_Moein);
        public const string Prm_DocFromFutureDMNoVal_Tafsil = nameof(Prm_DocFromFutureDMNoVal_Tafsil);
        /// <summary>
        /// The three RdfReport names give family 10.
        /// </summary>
        public const string RdfReportIllegalDocumentAccess1 = nameof(RdfReportIllegalDocumentAccess1);
        public const string RdfReportIllegalDocumentAccess2 = nameof(RdfReportIllegalDocumentAccess2);
        public const string RdfReportIllegalDocumentAccess3 = nameof(RdfReportIllegalDocumentAccess3);
        /// <summary>
        /// The copies begin here, each original name with 2 appended. The prefix is unchanged, so a
        /// copy lands in its original's family; for example, Prm_KhataFactorForosh2 still gives 3.
        /// </summary>
        public const string Prm_KhataFactorForosh2 = nameof(Prm_KhataFactorForosh2);
        public const string Prm_KhataFactor_Foroush2 = nameof(Prm_KhataFactor_Foroush2);
        public const string Prm_KhataNegativeExitInv2 = nameof(Prm_KhataNegativeExitInv2);
        public const string Prm_KhataProcessTaskInvoices2 = nameof(Prm_KhataProcessTaskInvoices2);
        public const string Prm_KhataElePom2 = nameof(Prm_KhataElePom2);
        public const string Prm_KhataJam_StockInRec_StockOutRec2 = nameof(Prm_KhataJam_StockInRec_StockOutRec2);
        public const string Prm_KhataTolidDataNotValid2 = nameof(Prm_KhataTolidDataNotValid2);
        public const string Prm_KhataTolidNonImportant2 = nameof(Prm_KhataTolidNonImportant2);
        public const string Prm_KhataStockDataNotValid2 = nameof(Prm_KhataStockDataNotValid2);
        public const string Prm_KhataRwhID2 = nameof(Prm_KhataRwhID2);
        public const string Prm_KhataDelInThisPerd2 = nameof(Prm_KhataDelInThisPerd2);
        /// <summary>
        /// Prm_KhataDocFromFuture2 gives 3 for the same reason as its original: Prm_Khata is
        /// matched first.
        /// </summary>
        public const string Prm_KhataDocFromFuture2 = nameof(Prm_KhataDocFromFuture2);
        public const string Prm_KhataAz_NoExistPrd2 = nameof(Prm_KhataAz_NoExistPrd2);
        public const string Prm_KhataAzLastPrd2 = nameof(Prm_KhataAzLastPrd2);
        public const string Prm_KhataAzLastPrdtoT2 = nameof(Prm_KhataAzLastPrdtoT2);
        public const string Prm_KhataMinus2 = nameof(Prm_KhataMinus2);
        public const string Prm_KhataTahvilType2 = nameof(Prm_KhataTahvilType2);
        public const string Prm_KhataAnbarType2 = nameof(Prm_KhataAnbarType2);
        public const string Prm_KhataExpireDate2 = nameof(Prm_KhataExpireDate2);
        /// <summary>
        /// Prm_DocFromFuture2 and the copies after it give 9.
        /// </summary>
        public const string Prm_DocFromFuture2 = nameof(Prm_DocFromFuture2);
        public const string Prm_DocFromFutureDescript2 = nameof(Prm_DocFromFutureDescript2);
        public const string Prm_DocFromFutureWorkBook2 = nameof(Prm_DocFromFutureWorkBook2);
        public const string Prm_DocFromFutureWorkBook_Kol2 = nameof(Prm_DocFromFutureWorkBook_Kol2);
        public const string Prm_DocFromFutureWorkBook_Moein2 = nameof(Prm_DocFromFutureWorkBook_Moein2);
        public const string Prm_DocFromFutureWorkBook_Tafsil2 = nameof(Prm_DocFromFutureWorkBook_Tafsil2);
        public const string Prm_DocFromFutureWorkBookNoVal2 = nameof(Prm_DocFromFutureWorkBookNoVal2);
        public const string Prm_DocFromFutureWorkBookNoVal_Kol2 = nameof(Prm_DocFromFutureWorkBookNoVal_Kol2);
        public const string Prm_DocFromFutureWorkBookNoVal_Moein2 = nameof(Prm_DocFromFutureWorkBookNoVal_Moein2);
        public const string Prm_DocFromFutureWorkBookNoVal_Tafsil2 = nameof(Prm_DocFromFutureWorkBookNoVal_Tafsil2);
        public const string Prm_DocFromFutureDM2 = nameof(Prm_DocFromFutureDM2);
        public const string Prm_DocFromFutureDM_Kol2 = nameof(Prm_DocFromFutureDM_Kol2);
        public const string Prm_DocFromFutureDM_Moein2 = nameof(Prm_DocFromFutureDM_Moein2);
        public const string Prm_DocFromFutureDM_Tafsil2 = nameof(Prm_DocFromFutureDM_Tafsil2);
        public const string Prm_DocFromFutureDMNoVal2 = nameof(Prm_DocFromFutureDMNoVal2);
        public const string Prm_DocFromFutureDMNoVal_Kol2 = nameof(Prm_DocFromFutureDMNoVal_Kol2);
        public const string Prm_DocFromFutureDMNoVal_Moein2 = nameof(Prm_DocFromFutureDMNoVal_Moein2);
        public const string Prm_DocFromFutureDMNoVal_Tafsil2 = nameof(Prm_DocFromFutureDMNoVal_Tafsil2);
        /// <summary>
        /// RdfReportIllegalDocumentAccess12 is the copy of RdfReportIllegalDocumentAccess1, not a
        /// twelfth report, and the 22 and 32 names copy 2 and 3 in the same way. All three give 10.
        /// </summary>
        public const string RdfReportIllegalDocumentAccess12 = nameof(RdfReportIllegalDocumentAccess12);
        public const string RdfReportIllegalDocumentAccess22 = nameof(RdfReportIllegalDocumentAccess22);
        public const string RdfReportIllegalDocumentAccess32 = nameof(RdfReportIllegalDocumentAccess32);
    }
}
