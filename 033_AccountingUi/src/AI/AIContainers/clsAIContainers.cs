/*
 * Fetches the AI container list from the server and, when it has entries, saves it to local
 * settings under the given context GUID. Errors from both steps are merged into one result, and
 * exceptions are logged and then rethrown.
 */
using System;
using System.Collections.Generic;
using PacketParser.AI;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;

namespace AccountingUi.AI.AIContainers;

public class clsAIContainers
{
    public static async Task<ReturnedSaveFuncInfoWithValue<List<WebAIContainers>>> GetAllFromServerAsync(string contextGuid, CancellationToken token = default)
    {
        try
        {
            ReturnedSaveFuncInfoWithValue<List<WebAIContainers>> res = new();
            ReturnedSaveFuncInfoWithValue<List<WebAIContainers>> d = await WebAIContainers.GetAllFromServerAsync(token);
            res.AddReturnedValue(d);
            // A server error returns here, before local settings are written.
            if (res.HasError)
                return res;

            res.value = d.value;
            // A null or empty list skips the save and leaves the stored containers unchanged.
            if (res.value?.Any() == true)
            {

                var u = await EntityCache.Business.LocalSettingBusiness.GetAIContainersAsync(contextGuid, token);
                u = res.value;
                var w = await EntityCache.Business.LocalSettingBusiness.SetAIContainersAsync(contextGuid, u, token);
                res.AddReturnedValue(w);
                if (res.HasError)
                    return null;
            }

            return res;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // A bare throw keeps the original stack trace after logging.
            throw;
        }
    }
}
