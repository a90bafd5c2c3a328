/*
 * Works out whether the installation runs as a demo for a given context. The instance method hands
 * its stored DemoInformation to a static helper, which calls SetIfDemoAsync only when that
 * information is null. SetIfDemoAsync checks the lock through ObdaDexInstances and reads the
 * stored lock information and the local LK serial. When the stored and local serials agree it
 * marks the installation as not a demo. Otherwise it decides by the serials: the value 1234567890,
 * or no positive serial anywhere, means demo. Each step's result is merged into the returned
 * object with ReturnedState.Append, and exceptions are logged and recorded rather than thrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.LockService;
using Newtonsoft.Json.Linq;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.LkService;
using Serilog;

namespace EntityCache.Business.LkService;

public class LkDemoBusiness : IHasContext
{
    public string ContextGuid { get; private set; }

    public LkDemoInformation DemoInformation { get; private set; }

    public LkDemoBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    public Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> GetIsDemoAsync(string version,
        Package package, bool ignoreHttpExceptions, CancellationToken token = default)
    {
        return GetIsDemoAsync(ContextGuid, version, DemoInformation, package, ignoreHttpExceptions, token);
    }

    private async static Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> GetIsDemoAsync(string contextGuid,
        string version, LkDemoInformation demoInformation, Package package, bool ignoreHttpExceptions,
        CancellationToken token = default)
    {
        ReturnedSaveFuncInfoWithValue<LkDemoInformation> ret = new ReturnedSaveFuncInfoWithValue<LkDemoInformation>();
        ret.value ??= new LkDemoInformation();

        try
        {
            // Only missing information triggers a lookup; information that is already present is
            // returned unchanged.
            if (demoInformation == null)
            {
                var result = await SetIfDemoAsync(contextGuid, version, demoInformation, package,
                    ignoreHttpExceptions, token);
                ret.AddReturnedValue(result, ReturnedState.Append);
                demoInformation = result.value;
            }

            ret.value = demoInformation;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            ret.AddReturnedValue(e, "");
        }

        return ret;
    }

    public async static Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> SetIfDemoAsync(string contextGuid,
        string version, LkDemoInformation lkDemoInfo,
        Package package, bool ignoreHttpExceptions, CancellationToken token)
    {
        ReturnedSaveFuncInfoWithValue<LkDemoInformation> ret = new ReturnedSaveFuncInfoWithValue<LkDemoInformation>();
        ret.value ??= new LkDemoInformation();

        try
        {
            // Existing information short-circuits the whole check and returns without calling the
            // lock service.
            if (lkDemoInfo != null)
            {
                return ret;
            }

            lkDemoInfo ??= new LkDemoInformation();
            var step3 = await ObdaDexInstances.Instance.Demo.CheckLockAsync(version, package, ignoreHttpExceptions,
                token);
            ret.AddReturnedValue(step3, ReturnedState.Append);
            // The lock check's value is stored on the result, but the demo decision below does not
            // read it.
            lkDemoInfo.TinyErrorCode = step3.value;
            var regObjectResult = await LkActivatorBaseBusiness.GetLockInformationAsync(contextGuid, package, token);
            ret.AddReturnedValue(regObjectResult, ReturnedState.Append);
            LockInformation regObject = regObjectResult.value;

            var connectedRes = await GetLKConnectedAsync(contextGuid, regObject, package, token);
            ret.AddReturnedValue(connectedRes, ReturnedState.Append);
            // A matching stored and local serial ends the check with IsDemo set to false.
            if (connectedRes.value)
            {
                lkDemoInfo.IsDemo = false;
                return ret;
            }

            var lkSerialResult = await LkActivatorBaseBusiness.GetLkSerialAsync(contextGuid, token);
            ret.AddReturnedValue(lkSerialResult, ReturnedState.Append);
            // Examples: a local serial of 1234567890 means demo. A local serial of 0 with a stored
            // LkSerial of -1 or 1234567890 also means demo. A local serial of 0 with no stored
            // lock information means not a demo, and so does any other positive local serial.
            if (lkSerialResult.value == 1234567890 ||
                (lkSerialResult.value <= 0 && regObject != null &&
                 (regObject.LkSerial <= 0 || regObject.LkSerial == 1234567890)))
            {
                lkDemoInfo.IsDemo = true;
            }
            else
            {
                lkDemoInfo.IsDemo = false;
            }

            ret.value = lkDemoInfo;
        }
        catch (Exception e)
        {
            ret.AddReturnedValue(e, "");
            Log.Error(e, "");
        }

        return ret;
    }

    private async static Task<ReturnedSaveFuncInfoWithValue<bool>> GetLKConnectedAsync(string contextGuid,
        LockInformation lkInfo, Package package, CancellationToken token)
    {
        ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
        try
        {
            // SetIfDemoAsync reads the same serial again when this method reports false.
            var lkSerialResult = await LkActivatorBaseBusiness.GetLkSerialAsync(contextGuid, token);
            ret.AddReturnedValue(lkSerialResult, ReturnedState.Append);
            // Both serials must match and the stored one must be positive and not 1234567890. For
            // example, stored 42 with local 42 gives true, and stored 42 with local 0 gives false.
            if (lkInfo != null && lkInfo.LkSerial > 0 && lkInfo.LkSerial != 1234567890 &&
                lkInfo.LkSerial == lkSerialResult.value)
            {
                ret.value = true;
                return ret;
            }

            ret.value = false;
            return ret;
        }
        catch (Exception e)
        {
            // On failure the method reports not connected, so SetIfDemoAsync goes on to the
            // serial-based decision.
            ret.value = false;
            ret.AddReturnedValue(e, "");
            Log.Error(e, "");
            return ret;
        }
    }
}
