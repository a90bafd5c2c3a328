/*
 * Stores a lock serial, resets it to zero unless it has twelve digits or is exactly 1234567890,
 * and otherwise saves the lock information as non-demo with that serial.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LkService;

namespace FenviRel.Business
{
    internal class LKBusiness
    {
        public static async Task<ReturnedSaveFuncInfo> SetSerialNumberAsync(LockInformation lkInfo, long value, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                // Zero and negative values fail here, before anything is stored.
                if (value <= 0) { ret.AddError("سریال قفل نا معتبر است "); return ret; }
                await EnvironmentBusiness.SetLkSerialAsync(value, token).ConfigureAwait(false);
                // The serial is already stored at this point, so a rejected value such as 12345
                // has to be overwritten with 0, while 123456789012 passes.
                if (value.ToString().Length != 12 && value != 1234567890)
                {
                    await EnvironmentBusiness.SetLkSerialAsync(0, token).ConfigureAwait(false);
                    ret.AddError("value.ToString().Length != 12 && value != 1234567890"); return ret;
                }
                lkInfo.LkSerial = value;
                lkInfo.IsDemo = false;
                await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); ret.AddReturnedValue(ex); }
            // Cancellation is rethrown, while any other exception is logged and returned inside
            // the result.
            return ret;
        }
    }
}
