/*
 * Decides whether a context runs in demo mode. The instance method passes its DemoInformation to a
 * static check, which queries only when no information is given. SetIfDemoAsync combines a remote
 * lock check with stored lock information and the stored serial to reach the decision. Results and
 * errors travel in ReturnedSaveFuncInfoWithValue objects, and exceptions are logged and added to
 * the result instead of being thrown.
 */
using EntityCache.Services;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LkService;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.LkService
{
    public class LkDemoBusiness : PacketParser.Entities.Interfaces.IHasContext
    {
        public string ContextGuid { get; private set; }
        public LkDemoInformation DemoInformation { get; private set; }
        public LkDemoBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> GetIsDemoAsync(string version, Package package, bool ignoreHttpExceptions, CancellationToken token = default)
        {
            return GetIsDemoAsync(
                ContextGuid,
                version,
                DemoInformation,
                package,
                ignoreHttpExceptions,
                token
            );
        }

        private static async Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> GetIsDemoAsync(string contextGuid, string version, LkDemoInformation demoInformation, Package package, bool ignoreHttpExceptions, CancellationToken token = default)
        {
            // ret starts with an empty LkDemoInformation, so callers get a non-null value even
            // when an error ends the call early.
            ReturnedSaveFuncInfoWithValue<LkDemoInformation> ret = new ReturnedSaveFuncInfoWithValue<LkDemoInformation>
            {
                value = new LkDemoInformation()
            };

            try
            {
                if (demoInformation == null)
                {
                    var initLk = await SetIfDemoAsync(
                        contextGuid,
                        version,
                        demoInformation,
                        package,
                        ignoreHttpExceptions,
                        token).ConfigureAwait(false);
                    ret.AddReturnedValue(initLk);
                    // On error, ret.value stays the empty default and demoInformation is not
                    // replaced.
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    demoInformation = initLk.value;
                }

                ret.value = demoInformation;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> SetIfDemoAsync(
            string contextGuid,
            string version,
            LkDemoInformation lkDemoInfo,
            Package package,
            bool ignoreHttpExceptions,
            CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<LkDemoInformation> ret = new ReturnedSaveFuncInfoWithValue<LkDemoInformation>
            {
                value = new LkDemoInformation()
            };
            // The using declaration disposes the monitor on every return path, including the early
            // ones.
            using var jm = new JaegerMonitor(nameof(SetIfDemoAsync));
            try
            {
                // When info is passed in, ret goes back with its fresh empty LkDemoInformation,
                // not with the passed object.
                if (lkDemoInfo != null)
                {
                    return ret;
                }

                if (LockApiCollectionWithHealth.Instance == null)
                {
                    ret.AddError("\"LockApiCollectionWithHealth.Instance is null\"");
                    return ret;
                }
                // The lock check runs first, but its result is merged only on some later paths, so
                // its error alone does not end the call here.
                ReturnedSaveFuncInfoWithValue<string> checkLock = await LockApiCollectionWithHealth.Instance.DemoService.CheckLockAsync(version, package, ignoreHttpExceptions, token).ConfigureAwait(false);
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                
                ReturnedSaveFuncInfoWithValue<LockInformation> lkInfo = await LkActivatorBaseBusiness.GetLockInformationAsync(contextGuid, package, token).ConfigureAwait(false);

                // Cancellation is checked after each awaited call and ends the method through
                // AddErrorTokenIsCancelled.
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                ret.AddReturnedValue(lkInfo);
                if (ret.HasError)
                {
                    return ret;
                }

                // When the stored lock information says the context is not a demo, the lock
                // check's messages are merged into ret.
                if (lkInfo.value.IsDemo == false)
                {
                    ret.AddReturnedValue(checkLock);
                }
                if (lkDemoInfo == null)
                {
                    lkDemoInfo = new LkDemoInformation();
                }

                lkDemoInfo.TinyErrorCode = checkLock.value;
                // A successful remote lock check means the context is not a demo, and the method
                // returns before the serial lookup.
                if (checkLock.HasError == false)
                {
                    ret.value.IsDemo = false;
                    return ret;
                }

                var hasSerialOut = await LkActivatorBaseBusiness.GetLkSerialAsync(contextGuid, token).ConfigureAwait(false);
                ret.AddReturnedValue(hasSerialOut);
                // Demo mode needs both sides: the serial is 1234567890, or is non-positive with
                // lkInfo.value present, and the stored LkSerial is non-positive or 1234567890. For
                // example, serial 0 with LkSerial 0 gives demo; serial 5 gives not demo and merges
                // the lock check.
                if ((hasSerialOut.value == 1234567890 || (hasSerialOut.value <= 0 && lkInfo.value != null)) && ((lkInfo.value.LkSerial <= 0) || (lkInfo.value.LkSerial == 1234567890)))
                {
                    lkDemoInfo.IsDemo = true;
                }
                else
                {
                    lkDemoInfo.IsDemo = false;
                    ret.AddReturnedValue(checkLock);
                }

                ret.value = lkDemoInfo;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns true only when the lock check reports no error. An error result gives false
        /// without copying its messages, while an exception gives false and is recorded and logged.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<bool>> GetLKConnectedAsync(
            string contextGuid,
            string version,
            bool ignoreHttpExceptions,
            Package package,
            CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                var val = await LockApiCollectionWithHealth.Instance.DemoService.CheckLockAsync(version, package, ignoreHttpExceptions, token).ConfigureAwait(false);
                if (val.HasError)
                {
                    ret.value = false;
                    return ret;
                }

                ret.value = true;
            }
            catch (Exception ex)
            {
                ret.value = false;
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }
    }
}
