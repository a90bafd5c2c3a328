using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using PacketParser.Entities;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    // The members of PardakhtBusiness.ExistChecks.cs that the built pieces use (PardakhtBusiness.Save.cs,
    // .Integrity.cs, IBaseKhazane). PardakhtBusiness.ExistChecks.cs itself belongs to another version
    // ([JaegerMonitor] attribute, GetSemaphore, Documents, EnHubProcessName) and stays out of the build.
    public partial class PardakhtBusiness
    {
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public async Task<bool> CanDeleteAsync(CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Outside HesabdarApp no cashier rights are consulted; only a temporary payment
                // may be deleted.
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.HesabdarApp)
                    return IsTemp;

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token) ?? throw new NullReferenceException("cashier is Null!!");
                var user = await cashier.GetUserAsync(token) ?? throw new NullReferenceException("user is Null");

                // A missing access record or flag counts as allowed; deleting one's own payment
                // needs the self flag and that UserGuid equals the current cashier's Guid.
                return user.UserAccess?.Pardakht?.Pardakht_Delete != false || user.UserAccess?.Pardakht?.Pardakht_Delete_Self != false && UserGuid == cashier.Guid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public async Task<bool> CanPrintAsync(CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token) ?? throw new NullReferenceException("cashier is Null!!");
                var user = await cashier.GetUserAsync(token, tranName) ?? throw new NullReferenceException("user is Null");

                // The same rule as deletion, with the print flags.
                return user.UserAccess?.Pardakht?.Pardakht_Print != false || user.UserAccess?.Pardakht?.Pardakht_Print_Self != false && UserGuid == cashier.Guid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
