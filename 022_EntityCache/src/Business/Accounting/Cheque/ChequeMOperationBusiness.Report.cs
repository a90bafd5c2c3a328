using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness
    {
        /// <summary>The report rows (old/new state) of one received cheque's operations.</summary>
        public static Task<IEnumerable<ChequeMOperationReportBusiness>> GetAllReportAsync(string contextGuid, Guid chequeGuid, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.GetAllReportAsync(chequeGuid, token, tranName);

        /// <summary>Brings the stored operation chain of one cheque in line with the cheque (FixDataAsync with its status and number).</summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateAsync(string contextGuid, EnSystem system, Guid chequeGuid, CancellationToken token = default, string tranName = "")
        {
            var cheque = await ReceptionCheckBusiness.GetAsync(contextGuid, chequeGuid, token, tranName);
            if (cheque == null)
                return new ReturnedSaveFuncInfo().AddError(PacketParser.Utilities.GetTranslate("چک مورد نظر یافت نشد"));
            return await FixDataAsync(contextGuid, chequeGuid, system, cheque.Status, cheque.Number, token, tranName);
        }
    }
}
