/*
 * Runs the deletion as a chain of steps. Each step adds its result to one ReturnedSaveFuncInfo and
 * the chain stops at the first error, so later documents are never touched after an earlier
 * failure. Validation runs before any transaction is begun. The finally block settles the
 * transaction only when this method opened it, passing ret.HasError to
 * ClsCache.TransactionDestiny. ChangeStatus becomes Deleted only when the whole chain succeeded.
 */
using EntityCache.Business.Core;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Deleting an order: after the delete check it undoes the order's stock and account effects,
    /// removes its voucher and, as the filter asks, its production sheet, receipt, payment and
    /// instalments, then the order itself, all in one transaction (the caller's when tranName is
    /// given). The receipt, payment and voucher are removed through their own RemoveAsync in the
    /// form the save path (OrderBusiness.Save.cs) calls them.
    /// </summary>
    public partial class OrderBusiness
    {
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system = default, OrderRemoveFilter orderFilter = null,
            short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null filter becomes a default-constructed one, so that filter's own defaults
            // decide which linked documents are removed.
            orderFilter ??= new OrderRemoveFilter();
            // An empty tranName means this method owns the transaction and names it with a new
            // Guid; a given name means the caller begins and settles it.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            // Set only after BeginTransactionAsync succeeds, so the finally block never settles a
            // transaction that was not opened, including after a failed validation.
            var tranCreated = false;
            try
            {
                ret.AddReturnedValue(await CheckValidationAsync(system, true, tranName, token));
                if (ret.HasError)
                    return ret;

                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    if (ret.HasError)
                        return ret;
                    tranCreated = true;
                }

                // Stock and account effects are reverted first, inside the transaction, before any
                // linked document is removed.
                ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, true, this, tryCount, token, tranName));
                if (ret.HasError)
                    return ret;

                // Both the flag and a positive SanadNo are needed. A voucher that cannot be found
                // is skipped without an error, and the tuple passes this order's type and Guid to
                // the voucher's removal.
                if (orderFilter.RemoveSanad && SanadNo > 0)
                {
                    var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                    if (sanad != null)
                        ret.AddReturnedValue(await sanad.RemoveAsync(system, tryCount, tranName, token, Tuple.Create(FactorType, Guid)));
                    if (ret.HasError)
                        return ret;
                }

                if (orderFilter.IsDeleteTolid)
                {
                    // A production sheet already held in _tolid is used before the stored one is
                    // loaded.
                    var tolid = _tolid ?? await GetOldTolidAsync(token, tranName);
                    if (tolid != null)
                        ret.AddReturnedValue(await tolid.RemoveAsync(system, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                    // The link is cleared only after a successful removal, so an early return
                    // keeps it; the same holds for ReceptionGuid, PardakhtGuid and AghsatGuid
                    // below.
                    _tolid = null;
                }

                // A null or empty ReceptionGuid skips this step even when the filter asks for
                // deletion.
                if (orderFilter.IsDeleteReception && (ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var reception = await GetReceptionAsync(system, tranName, true, token);
                    if (reception != null)
                        ret.AddReturnedValue(await reception.RemoveAsync(system, true, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                    ReceptionGuid = null;
                }

                if (orderFilter.IsDeletePardakht && (PardakhtGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var pardakht = await GetPardakhtAsync(system, token, tranName);
                    if (pardakht != null)
                        ret.AddReturnedValue(await pardakht.RemoveAsync(system, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                    PardakhtGuid = null;
                }

                if (orderFilter.IsDeleteAghsat && (AghsatGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var installment = await GetInstallmentAsync(token, tranName);
                    if (installment != null)
                        ret.AddReturnedValue(await installment.RemoveAsync(system, true, token, tranName));
                    if (ret.HasError)
                        return ret;
                    AghsatGuid = null;
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IOrder.RemoveAsync(this, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every path once the transaction was begun, including after an exception,
                // with the error flag deciding the outcome.
                if (tranCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            if (!ret.HasError)
                ChangeStatus = EntityChangeSt.Deleted;
            return ret;
        }
    }
}
