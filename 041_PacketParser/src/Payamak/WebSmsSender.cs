/*
 * Asks a remote web service for an SMS account's credit and returns it in a result object instead
 * of throwing. FixDomain normalizes the domain before GetCreditAsync sends it with the username
 * and password as a form post. The reply's JSON is parsed, and the credit is returned only when
 * its message reports success; every other outcome becomes an error entry.
 */
#region

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.Sms;
using PacketParser.HttpClients;

#endregion

namespace PacketParser.Payamak
{
    public static class WebSmsSender
    {


        /// <summary>
        /// Lowercases, then strips every ".com" and ".ir", so "Shop.Com.IR" becomes "shop". A null
        /// Domain throws, is logged, and is rethrown.
        /// </summary>
        public static string FixDomain(string Domain)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return Domain.ToLower().Replace(".com", "").Replace(".ir", "");
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);

                throw;
            }
        }



        public static async Task<ReturnedSaveFuncInfoWithValue<decimal>> GetCreditAsync(string Username,
            string Pass, string Domain, CancellationToken inputToken)
        {
            using var monitor = new JaegerMonitor();
            // Progress marker, written to the error log so a failure can be traced to a step.
            var line = 0;
            var ret = new ReturnedSaveFuncInfoWithValue<decimal>();
            try
            {
                // The request is cancelled by whichever comes first: the caller's token or a 60000
                // ms (60 s) timeout.
                var token = CancellationTokenSource.CreateLinkedTokenSource(inputToken,
                    new CancellationTokenSource(60000).Token).Token;
                line = 1;
                Domain = FixDomain(Domain);
                line = 3;
                using var client = CacheableHttpClient.CreateClient();
                line = 4;
                var values = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("UserName", Username), new KeyValuePair<string, string>("Password", Pass),
                    new KeyValuePair<string, string>("Domain", Domain)
                });
                line = 10;
                var res = await client
                    .PostAsync("https://webservice.sms-provider.example/sms/Galtemex/GetCredit/", values, token).ConfigureAwait(false);
                line = 11;
                // A failed status, or a success whose message is not Succeeded, falls through to
                // the error added below.
                if (res.IsSuccessStatusCode)
                {
                    line = 12;
                    var json = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                    line = 13;
                    var response = Json.FromJson<GaltemexGetCreditResponse>(json);
                    if (response == null) return ret.AddError("response == null");
                    line = 14;
                    if (response.Message == ResponseResult.Succeeded)
                    {
                        // The credit arrives as a string and is converted with ParseToDecimal.
                        ret.value = response.Credit.ParseToDecimal();
                        return ret;
                    }

                    line = 15;
                }

                line = 200;
                ret.AddError(
                    $"res.IsSuccessStatusCode is false!//Wrong response status code//UserName:{Username}/Pass:***/domain:{Domain}/ResCode:{res?.StatusCode}");
            }
            catch (OperationCanceledException e)
            {
                // Cancellation, whether by the caller or the timeout, is recorded in the result
                // but not logged.
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                // Any other exception is recorded and logged with the last marker reached.
                WebErrorLog.Instance.StartLog(e, $"Line:{line}");
            }

            return ret;
        }
    }
}
