using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The voucher reports, read through the voucher repository: the vouchers a filter finds, the journal's lines
    /// between two dates, moein to its tafsils, tafsil to its moeins, one tafsil's lines on the moeins
    /// between codes, the tafsils gathered between codes, and the trial balance up to a date.
    /// </summary>
    public partial class SanadBusiness
    {
        public static Task<IEnumerable<SanadReportBusiness>> GetAllAsync(string contextGuid, SanadFilter filter, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetAllAsync(filter, token, tranName);

        public static Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(string contextGuid, DateTime date1, DateTime date2,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetAllRoznameSanadDetAsync(date1, date2, tranName, token);

        /// <summary>The journal rows of the journal filter (frmRoznameFilter): dates, account codes, one moein or tafsil.</summary>
        public static Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(string contextGuid, RoznameFilter filter,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetAllRoznameSanadDetAsync(filter, tranName, token);

        public static Task<List<MoeinTafsilReportModel>> GetMoein2TafsilsRptAsync(string contextGuid, DateTime date1, DateTime date2, Guid moeinGuid,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetMoein2TafsilsRptAsync(date1, date2, moeinGuid, tranName, token);

        public static Task<List<MoeinTafsilReportModel>> GetTafsil2MoeinsRptAsync(string contextGuid, DateTime date1, DateTime date2, Guid tafsilGuid,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetTafsil2MoeinsRptAsync(date1, date2, tafsilGuid, tranName, token);

        public static Task<List<MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(string contextGuid, DateTime date1, DateTime date2, string moeinCode1,
            string moeinCode2, string tafsilCode1, string tafsilCode2, string tranName = "", CancellationToken token = default)
            => ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetTafsilTajmeeReportAsync(date1, date2, moeinCode1, moeinCode2, tafsilCode1, tafsilCode2, token, tranName);

        public static Task<List<SanadDetReportBusiness>> GetMoeinTafsilGardeshAsync(string contextGuid, DateTime date1, DateTime date2, Guid tafsilGuid,
            string moeinCode1, string moeinCode2, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetMoeinTafsilGardeshAsync(date1, date2, tafsilGuid, moeinCode1, moeinCode2, tranName, token);

        public static Task<List<SanadDetRoznameKolBusiness>> GetTestTarazNameAsync(string contextGuid, DateTime date, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetTestTarazNameAsync(date, tranName, token);
    }
}
