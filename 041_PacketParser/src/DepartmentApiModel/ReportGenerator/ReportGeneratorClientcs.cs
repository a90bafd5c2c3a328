/*
 * Calls the remote Report/ReportGenerator API to list, fetch and save report generator records.
 * Each static method appends its action to Url and makes one call through HttpHelpers. It merges
 * the reply into its result and copies the payload out only if no error was recorded. Exceptions
 * are logged and added to the result rather than thrown, so callers must check HasError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;



namespace PacketParser.DepartmentApiModel.ReportGenerator
{
    public class ReportGeneratorClient
    {
        /// <summary>
        /// Built once when the class is first initialised, so a later change to HttpHelpers.ApiUrl
        /// does not reach these calls.
        /// </summary>
        private static string Url = HttpHelpers.ApiUrl + "Report/ReportGenerator/";

        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebReportGenerator>>> GetAllAsync(ReportGeneratorFilter model, string userName, string password, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<List<WebReportGenerator>> ret = new ReturnedSaveFuncInfoWithValue<List<WebReportGenerator>>();

            using JaegerMonitor m = new JaegerMonitor();
            try
            {
                string Address = Url + "GetAll";
                // Posts the filter as the body; this reply nests the list one level deeper than
                // GetAsync's, hence Data.Data below.
                var response = await HttpHelpers.PostToApi<ApiResponseModel<List<WebReportGenerator>>, ReportGeneratorFilter>(model, Address);
                ret.AddReturnedValue(response);
                if (!ret.HasError)
                {
                    ret.value = response.value.Data.Data;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }





        public static async Task<ReturnedSaveFuncInfoWithValue<WebReportGenerator>> GetAsync(Guid pGuid)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebReportGenerator>();

            using JaegerMonitor m = new JaegerMonitor();
            try
            {
                string Address = Url + "Get";
                Dictionary<string, string> Parameters = new Dictionary<string, string>();
                Parameters.Add("Guid", pGuid.ToString());
                // Sends the Guid in its hyphenated string form as a query parameter named Guid.
                var response = await HttpHelpers.GetFromApi<WebReportGenerator>(Address, parameters: Parameters);

                ret.AddReturnedValue(response);
                if (!ret.HasError)
                {
                    ret.value = response.value.Data;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }


        public static async Task<ReturnedSaveFuncInfo> SaveAsync(WebReportGenerator item, ENSource source, string userName, string password, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();

            using JaegerMonitor m = new JaegerMonitor();
            try
            {
                // A token already cancelled stops the save before any request; later cancellation
                // is not observed, since the token is not passed on.
                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                if (!ret.HasError)
                {
                    string Address = Url + "Save";
                    // Posts with the caller's credentials and source; the SaveResponse is only
                    // merged into ret, not returned.
                    var response = await HttpHelpers.PostToApiByAdminToken<SaveResponse, WebReportGenerator>(item, Address, userName, password, source);

                    ret.AddReturnedValue(response);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

    }





    /// <summary>
    /// Request body for GetAllAsync; unset fields start at Version 1.00, LoadDetail true and Status
    /// null.
    /// </summary>
    public class ReportGeneratorFilter
    {
        [Required]
        public ENSource Source;
        [Required]
        public string Version = "1.00";
        public bool LoadDetail { get; set; } = true;
        public bool? Status { get; set; }
    }


}
