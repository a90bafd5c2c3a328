/*
 * Sends a user name and password to the AdminGps login endpoint and returns the account the server
 * sends back, or null. PostToApiAsync builds the request with CreateWebGPSLogin, posts it through
 * HttpHelpers, and hands the caller only the response's Data object. DeserializaData turns a JSON
 * string back into the same type.
 */
using Newtonsoft.Json;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.GPS
{
    public class WebGPSLogin
    {
        /// <summary>
        /// Built once from HttpHelpers.ApiUrl when the type is first used, so later changes to
        /// ApiUrl do not reach this prefix.
        /// </summary>
        private static string apiUrl = HttpHelpers.ApiUrl + "api/AdminGps/";

        public string UserName { get; set; }

        public string Password { get; set; }

        public short Dep_ID { get; set; }

        public static async Task<WebGPSLogin> PostToApiAsync(string username, string password, CancellationToken token = default)
        {
            try
            {
                var model = CreateWebGPSLogin(username, password);
                var loginInfo = LoginInfo.CreateLoginInfo(username, password, ENSource.GpsPortal);
                var response = await HttpHelpers.PostToApi<WebGPSLogin, WebGPSLogin>(model, apiUrl + "Login");
                // An error response and a reply whose Dep_ID is 0 both count as a failed login and
                // give null, so callers only have to test for null.
                if (response.HasError || response.value.Data.Dep_ID == 0)
                {
                    return null;
                }

                return response.value.Data;
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed; the method then falls through to return
                // null instead of throwing.
                Log.Error(ex, "");
            }
            return null;
        }

        /// <summary>
        /// Dep_ID defaults to 0, which is the same value PostToApiAsync treats as a rejected login.
        /// </summary>
        public static WebGPSLogin CreateWebGPSLogin(string username, string password, short depid = 0)
        {
            return new WebGPSLogin
            {
                Dep_ID = depid,
                UserName = username,
                Password = password,
            };
        }

        public static WebGPSLogin DeserializaData(string serializedData)
        {
            return Json.FromJson<WebGPSLogin>(serializedData);
        }
    }
}
