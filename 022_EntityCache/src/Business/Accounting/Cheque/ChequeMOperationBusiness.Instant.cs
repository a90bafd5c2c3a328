using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    partial class ChequeMOperationBusiness
    {
        /// <summary>Each received cheque in its state as of dateM, with the operation that set it.</summary>
        public static Task<List<ChequeMInstantModel>> GetChequeIntstantAsync(string contextGuid, DateTime dateM,
            CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.GetAllChequeMInstantAsync(dateM, token, tranName);

        /// <summary>
        /// Saves an operation that arrives whole from elsewhere (the web, another fiscal year) the
        /// way the web-service repository does: validated first, saved only when it passes and
        /// when it names the state it leaves.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveFromWebAsync(EnSystem system, CancellationToken token = default)
        {
            var res = await CheckValidationAsync(system, false, "");
            if (res.HasError || OldState == null) return res;
            res.AddReturnedValue(await SaveAsync(system, false), ReturnedState.None, nameof(SaveFromWebAsync));
            return res;
        }
    }
}
