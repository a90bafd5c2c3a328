/*
 * Carries one row of a version-usage report and fetches a list of such rows from the web API.
 * GetListFromApiAsync sends the version and the numeric source code as query arguments to the
 * VersionUsageUsers endpoint under BaseUrl. When the call reports no error, it returns the
 * server's data list.
 */
using System;
using System.Collections.Generic;
using Serilog;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace PacketParser.Entities.Department
{
    /// <summary>
    /// کاربرانی که این نسخه را استفاده میکنند ونفراتشان را در برمیگرداند
    /// </summary>
    public class WebVersionUsageUsers
    {
        /// <summary>
        /// The static URL is built once from HttpHelpers.ApiUrl when the class is first used.
        /// </summary>
        private static string BaseUrl = HttpHelpers.ApiUrl + "VersionUsage/";
        public short Source { get; set; }
        public long LKSerial { get; set; }
        public Guid TafsilGuid { get; set; }
        public string Version { get; set; }
        public short Rank { get; set; }
        public string Name { get; set; }

        public static async Task<List<WebVersionUsageUsers>> GetListFromApiAsync(string version, ENSource source, CancellationToken token = default, int timeOutMilliSeconds = 15000)
        {
            List<WebVersionUsageUsers> result = new();
            try
            {
                Dictionary<string, string> args = new()
                {
                    { "version", version },
                    { "source", $"{(short)source}" },
                };
                // The ENSource value is sent as the text of its short number, not as its enum
                // name.
                ReturnedSaveFuncInfoWithValue<WebResponse<List<WebVersionUsageUsers>>> response = await HttpHelpers.GetFromApi<List<WebVersionUsageUsers>>(BaseUrl + "VersionUsageUsers", token, (short)HttpRequestActions.ReadRequest, args, timeOutMilliSeconds);
                if (!response.HasError)
                {
                    // The response's Data is returned unchanged, so a null from the server is not
                    // replaced with the empty list.
                    return response.value.Data;
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            // An error response or a caught exception gives the caller an empty list, not null.
            return result;
        }
    }
}
