/*
 * Prints resid reports, either for one resid Guid or for all resids found by an id2 value, by
 * saving the Guids through StimulQueryBusiness, passing the returned int to a Resid report
 * generator as RefrenceId, then printing, with any exception logged instead of rethrown.
 */
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PrintV6;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
namespace AccountingUi.Resid
{
    public class clsResid
    {
        public static async Task PrintResidAsync(string contextGuid, Guid residGuid, CacheBaseForm owner)
        {
            try
            {
                await LocalSettingBusiness.GetSettingAsync(contextGuid);
                ReportGenerator cls = await ReportGenerator.GetFactoryAsync(contextGuid, StiType.Resid);
                cls.SanadGuid = residGuid;
                ReturnedSaveFuncInfoWithValue<int> r =
                    await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(contextGuid, new List<Guid> { residGuid });
                // A failed save becomes an exception here, so the catch logs it and printing is
                // skipped.
                r.throwExceptionIfError();
                cls.RefrenceId = r.value;
                await cls.PrintAsync(owner);
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so the returned task completes normally even when
                // printing fails.
                WebErrorLog.Instance.StartLog(ex);
            }
           
        }

        public static async Task PrintResidAsync(string contextGuid, long id2, CacheBaseForm owner)
        {
            try
            {
                var lst =await EntityCache.Business.Accounting.ResidBusiness.GetResidsById2Async(contextGuid, id2);
                // With a null or empty lookup result, nothing is loaded, saved or printed.
                if (lst == null || lst.Count <= 0)
                    return;
                await LocalSettingBusiness.GetSettingAsync(contextGuid);
                ReportGenerator cls = await ReportGenerator.GetFactoryAsync(contextGuid, StiType.Resid);
                ReturnedSaveFuncInfoWithValue<int> r =
                    await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(contextGuid, lst.Select(p => p.Guid));
                r.throwExceptionIfError();
                cls.RefrenceId = r.value;
                await cls.PrintAsync(owner);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }
    }
}
