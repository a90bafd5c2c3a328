/*
 * Passes a delivery report for this serial to the serial repository and returns each step's
 * outcome in one result instead of throwing; when tranName is empty it begins and ends a
 * transaction of its own around the call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Records the server's delivery report for this serial through its repository, in a
    /// transaction of its own unless tranName names the caller's.
    /// </summary>
    public partial class PrdSerialBusiness
    {
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            // Set only after BeginTransactionAsync reports no error, so finally never ends a
            // transaction that failed to begin.
            var tranCreated = false;
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    if (ret.HasError)
                        return ret;
                    tranCreated = true;
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdSerial.SetDeliveryAsync(del, token, tryCount, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Whether the transaction is kept or undone depends on whether any step, including
                // a caught exception, added an error.
                if (tranCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
    }
}
