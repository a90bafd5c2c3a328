using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    partial class ChequeMOperationBusiness
    {
        /// <summary>
        /// Opening-balance cheque check (مغایرت چک های اول دوره): per ledger and detail account, the opening
        /// balance the cheques carry against the opening voucher. The accounts are the received-cheques
        /// ledger of the code settings (cheques on hand) and CLSMoein29978 (cheques handed to the bank),
        /// the two accounts the cheque operations post to.
        /// </summary>
        public static async Task<List<MoghayeratChequeAvalDoreModel>> GetAllAvalDoreMoghyerat(string contextGuid, CancellationToken ct = default, string tranName = "")
        {
            var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, ct, tranName);
            return await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.GetAllAvalDoreMoghyerat(
                setting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception, ParentDefaults.MoeinCoding.CLSMoein29978, ct, tranName)
                ?? new List<MoghayeratChequeAvalDoreModel>();
        }
    }
}
