using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    partial class ChequeMOperationBusiness
    {
        /// <summary>
        /// Repair pass over every received cheque (the counterpart of ChequeShOperationBusiness.FixDataAsync for
        /// paid cheques): each cheque's step history is repaired once by the one-cheque FixDataAsync, and every
        /// result is merged into the returned one.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cheques = await ReceptionCheckBusiness.GetAllAsync(contextGuid, new ReceptionChequeFilter(), token);
                foreach (var cheque in (cheques ?? Enumerable.Empty<ReceptionCheckReportBusiness>()).GroupBy(q => q.Guid).Select(g => g.First()))
                {
                    token.ThrowIfCancellationRequested();
                    res.AddReturnedValue(await FixDataAsync(contextGuid, cheque.Guid, system, cheque.Status, cheque.Number, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
