/*
 * Fetches all Shaba templates from the web API. GetAllAsync requests apiUrl plus "GetAll" with a
 * default timeout of 15000 ms. It returns null when the response reports an error or an exception
 * occurs, so callers must treat null as failure.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    public class WebShabaTemplate
    {
        /// <summary>
        /// The URL is built once, when the type is initialized, so later changes to
        /// HttpHelpers.ApiUrl are not seen here.
        /// </summary>
        private static string apiUrl = HttpHelpers.ApiUrl + "ShabaTemplate/";

        public Guid Guid { get; set; }

        public EnBank BankType { get; set; }
        /// <summary>
        /// This is derived from BankType and is not written to JSON.
        /// </summary>
        [JsonIgnore]
        public string BankTypeForDisplay
        {
            get => Utilities.GetDisplay(BankType);
        }

        public short Number { get; set; }


        public static async Task<List<WebShabaTemplate>> GetAllAsync(CancellationToken token = default, int timeOutMiliseconds = 15000)
        {
            try
            {
                var response = await HttpHelpers.GetFromApi<List<WebShabaTemplate>>(apiUrl + "GetAll", token, timeout: timeOutMiliseconds).ConfigureAwait(false);
                if (response.HasError) return null;
                return response.value.Data;
            }
            catch (Exception Ex)
            {
                // The catch also covers a cancelled token, which therefore ends in a null return
                // instead of an exception.
                WebErrorLog.Instance.StartLog(Ex);
            }
            return null;
        }
    }
}
