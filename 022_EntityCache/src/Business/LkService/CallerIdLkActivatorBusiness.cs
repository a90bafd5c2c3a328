/*
 * Decides whether the caller-ID package is active. It does this by comparing the caller-ID
 * activation code from the base class with a code computed from digit-only forms of that value and
 * of the lock serial, and it also requires CheckDaysAsync to pass for Package.CallerId. Every
 * intermediate result is merged into the returned object, and an exception yields false after
 * logging.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading.Tasks;

namespace EntityCache.Business.LkService
{
    public class CallerIdLkActivatorBusiness : LkActivatorBaseBusiness
    {
        public CallerIdLkActivatorBusiness(string contextGuid, ENSource source, Interfaces.ILkClientManager instance)
            : base(contextGuid, source, instance)
        {
        }

        public async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckActivationAsync(
             ILkUiFactory owner, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            ret.value = false;
            try
            {

                var info = await GetCallerIDActivationCodeAsync(token);
                ret.AddReturnedValue(info, ReturnedState.Normal);
                // The digit-only form of the activation code read above becomes the first input to
                // the computed code.
                string softwareSerialAccounting = PacketParser.Text.RemoveNoNumbers(info.value, "").Trim();
                string LKSerial = PacketParser.Text.RemoveNoNumbers((await GetLkSerialAsync(token)).ToString(), "").Trim();

                // The two zeros and DateTime.Now are passed as given; the result is the expected
                // code compared below.
                var callerIdActivation = await GetCallerIdActivationCodeAsync(softwareSerialAccounting, LKSerial, 0, 0, DateTime.Now, token);

                var checkDay = await CheckDaysAsync(Package.CallerId, token);
                ret.AddReturnedValue(checkDay, ReturnedState.Normal);
                // The stored code is read again and merged into ret, so its messages travel with
                // the result.
                var checkCode = await GetCallerIDActivationCodeAsync(token);
                ret.AddReturnedValue(checkCode, ReturnedState.Normal);
                // Both conditions are required; a matching code with a failed day check still
                // leaves value false.
                if (checkCode.value == callerIdActivation.value && checkDay.value)
                {
                    ret.value = true;
                }
            }
            catch (Exception ex)
            {
                ret.value = false;
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }
    }
}
