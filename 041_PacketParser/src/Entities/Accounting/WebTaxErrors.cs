/*
 * Describes a tax error entry with a title, a description and help links, and calls a tax portal
 * API for two things: loading the full error list and checking that a pair of PEM keys match. Both
 * calls go through HttpHelpers.GetFromApi against BaseUrl and log failures instead of throwing
 * them.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Department;
using Serilog;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Accounting
{
    public class WebTaxErrors
    {
        private static string BaseUrl => "http://tax-portal.example/api/Tax/";

        public string Code { get; set; }
        public string Title { get; set; } = "";
        public string Describtion { get; set; } = "";
        public string ArticleUrl { get; set; } = "";
        public string VideoUrl { get; set; } = "";
        public string MetaData { get; set; } = "";

        public static async Task<List<WebTaxErrors>> GetAllAsync(CancellationToken token = default, int timeOut = 30000)
        {
            // Starts empty, so both an error response and an exception return an empty list. A
            // successful response whose Data is null replaces the list with null.
            List<WebTaxErrors> ret = new List<WebTaxErrors>();

            try
            {

                var task = await HttpHelpers.GetFromApi<List<WebTaxErrors>>(BaseUrl + "ErrorList", token, 3, timeOut: timeOut);
                if (!task.HasError)
                {
                    ret = task.value.Data;
                }
            }
            catch (Exception ex)
            {
              
                Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Sends the two keys and the user to the checkpemkeysmatch endpoint and returns the inner
        /// result that the server sends back.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckPEMKeysMatch(string userAsJson, string privatPEMKey, string publicPEMKey, CancellationToken token = default, int timeOut = 30000)
        {

            var response = new ReturnedSaveFuncInfoWithValue<bool>();
                    
                Dictionary<string, string> keys = new Dictionary<string, string>();
            try
            {
                // Both keys are JSON-serialised before being added, while userAsJson is added
                // unchanged.
                keys.Add("privatPEMKey", privatPEMKey.ToStringJson(false));
                keys.Add("publicPEMKey", publicPEMKey.ToStringJson(false));
                keys.Add("TaxUser", userAsJson) ;

                // Unlike GetAllAsync, this call does not check HasError. The outer response's Data
                // becomes the result directly, so a response without data yields null.
                response = (
              await HttpHelpers.GetFromApi<ReturnedSaveFuncInfoWithValue<bool>>(
                  BaseUrl + "checkpemkeysmatch", token, 3, keys, timeOut))
                  .value
                  .Data;
            }
            catch (Exception ex)
            {
                // On any exception, including a missing value, the response created at the start
                // is returned unchanged.
                Log.Error(ex, "");
            }

            return response;

        }

    }


}
