using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness
    {
        /// <summary>
        /// Whether the current cashier may register a new reception: the insert right, and the status rule
        /// of the reception's status (when one names it) must allow adding.
        /// </summary>
        public async Task<bool> CanInsertAsync(CancellationToken token = default, string tranName = "")
        {
            using var _ = new JaegerMonitor("CanInsertAsync");
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, tranName);
                var cashierUser = await cashier?.GetUserAsync(token, tranName);
                var receptionAccess = cashierUser.UserAccess.Reception;
                var accessOnSanadStatus = receptionAccess.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                return receptionAccess.Reception_Insert && (accessOnSanadStatus == null || accessOnSanadStatus.Add);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
