/*
 * Fetches depot records from the API at HttpHelpers.ApiUrl, either the whole list or one depot by
 * GUID, passing the caller's credentials and source to HttpHelpers.GetFromApi. Failures are logged
 * and returned inside the result rather than thrown.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.DepartmentApiModel
{
    public class DepotClient
    {        
        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebDepot>>> GetAllDepotAsync(string pUserDep,string pUserDepPassword, ENSource source,CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetAllDepotAsync));
            var result = new ReturnedSaveFuncInfoWithValue<List<WebDepot>>();
            try
            {                
                // Asks for page 1 with a page size of 10000, so the list arrives in one paged
                // response whose Results list becomes the value.
                var res = await HttpHelpers.GetFromApi<PagedResponseModel<WebDepot>>(HttpHelpers.ApiUrl + "api/Depot/list?PageSize=10000&Page=1",pUserDep,pUserDepPassword,source, token);
                result.AddReturnedValue(res);
                if (!result.HasError)
                {
                    result.value = res.value.Data.Results;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                // Unlike GetDepotAsync, the exception is added as a front-end error that carries
                // only its message, tagged with this method's name.
                result.AddError(EnSystem.FrontEnd, ex.Message, nameof(GetAllDepotAsync));
            }
            return result;
        }
                
        public static async Task<ReturnedSaveFuncInfoWithValue<WebDepot>> GetDepotAsync(string depUsername, string depPass, ENSource source, Guid guidOrder , CancellationToken token)
        {
            var result = new ReturnedSaveFuncInfoWithValue<WebDepot>();
            using var monitor = new JaegerMonitor(nameof(GetDepotAsync));
            try
            {
                // The GUID is appended in its default hyphenated form, so the path is api/Depot/
                // followed by 36 characters.
                var res = await HttpHelpers.GetFromApi<WebDepot>(HttpHelpers.ApiUrl + "api/Depot/"+guidOrder , depUsername, depPass, source, token);
                result.AddReturnedValue(res);
                if (!result.HasError)
                {
                    // Data is copied only when the merged result has no error, so value stays null
                    // on failure.
                    result.value = res.value.Data;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                result.AddReturnedValue(ex, "");
            }
            return result;
        }
    }
}
