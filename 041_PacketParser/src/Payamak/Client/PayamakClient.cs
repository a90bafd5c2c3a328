/*
 * Static wrappers for the Payamak endpoints under HttpHelpers.ApiUrl: getting a token, sending
 * messages, reading credit and querying delivery status. GetTokenAsync is the only call that sends
 * no header. Send, GetCredit and GetStatus each put a caller-supplied token into an
 * "Authorization" header. Each method reports a response with HasError set by returning null
 * rather than throwing. Argument checks and transport exceptions are logged through WebErrorLog
 * and rethrown, so callers must handle both null and exceptions.
 */
using PacketParser.Entities;
using PacketParser.Payamak.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Payamak.Client
{
    public class PayamakClient
    {
        public static string Url
        {
            get
            {
                // Each endpoint name is appended to this base, e.g. Url + "GetToken".
                return HttpHelpers.ApiUrl + "api/Payamak/";
            }
        }

        public static async Task<PayamakResponse<PayamakAuthorizationResponse>> GetTokenAsync(PayamakAuthorizationModel model)
        {
            try
            {
                if (model == null)
                {
                    // This throw is inside the try, so it is logged before it is rethrown.
                    throw new ArgumentNullException();
                }

                var response = await HttpHelpers.PostToApi<PayamakResponse<PayamakAuthorizationResponse>, PayamakAuthorizationModel>(model, Url + "GetToken");

                // An API-level error yields null, not an exception.
                if (response.HasError)
                {
                    return null;
                }

                // Returns the Data of the response value, or null when the value is missing.
                return response.value?.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static async Task<List<PayamakClientSendResponse>> SendAsync(string sendToken, List<PayamakClientSendDataModel> model)
        {
            try
            {
                if (model == null)
                {
                    throw new ArgumentNullException();
                }

                var authorizeKV = new Dictionary<string, string>
                {
                    { "Authorization", sendToken }
                };

                // Unlike the other calls, Send passes explicit HttpHelpers options after the
                // headers.
                var response = await HttpHelpers.PostToApi<List<PayamakClientSendResponse>, List<PayamakClientSendDataModel>>(model, Url + "Send", authorizeKV, false, 60000, 3, false, false);

                if (response.HasError)
                {
                    return null;
                }

                return response.value?.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static async Task<PayamakResponse<decimal>> GetCreditAsync(string token)
        {
            try
            {
                // The token is not validated here; a null or empty token is still sent as the
                // header value.
                var authorizeKV = new Dictionary<string, string>
                {
                    { "Authorization", token }
                };
                var response = await HttpHelpers.GetFromApi<PayamakResponse<decimal>>(Url + "GetCredit", headers: authorizeKV);

                if (response.HasError)
                {
                    return null;
                }

                return response.value?.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static async Task<PayamakResponse<List<PayamakStatusResponse>>> GetStatusAsync(string token, List<long> refrenceIds)
        {
            try
            {
                // A null or empty id list, or an empty token, raises ArgumentNullException, which
                // is logged and rethrown.
                if (refrenceIds == null || !refrenceIds.Any() || string.IsNullOrEmpty(token))
                {
                    throw new ArgumentNullException();
                }

                var authorizeKV = new Dictionary<string, string>
                {
                    { "Authorization", token }
                };

                var response = await HttpHelpers.PostToApi<PayamakResponse<List<PayamakStatusResponse>>, List<long>>(refrenceIds, Url + "GetStatus", authorizeKV);

                if (response.HasError)
                {
                    return null;
                }

                return response.value?.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
