/*
 * Queries a fixed version path on the user's site and returns the URL and version text in a result
 * object instead of throwing. The path is appended to the host URL and fetched with a client from
 * CacheableHttpClient. The response is checked for a quoted string and a success status, then
 * unquoted and parsed as a Version. Failures at each stage fall into one of three catch blocks,
 * and each block records the exception or errors on the result.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using PacketParser.HttpClients;

namespace PacketParser
{
    public class WpNpApiUtilities
    {
        public static string CompatibleVersion => "0.0.3";

        /// <summary>
        /// بدست آوردن ورژن اکستنشن نو کامرس نصب شده روی سایت کاربر. بدست آوردن ورژن با کمک آدرس
        /// https://{SiteDomain}/wp-json/wc/v3/telvebex/version
        /// </summary>
        /// <param name="UserInfo">useri که می خواهد</param>
        /// <param name="IsTest">تستی  است یا نه</param>
        public static async Task<ReturnedSaveFuncInfoWithValue<UrlDataResponseModel>> InqueryWpExtentitionVerionAsync(WebUser UserInfo, CancellationToken token, bool IsTest = false)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<UrlDataResponseModel>();
            ret.value = new UrlDataResponseModel();
            string body = "";
            HttpResponseMessage response = new HttpResponseMessage();

            try
            {
                // The trailing-slash check keeps exactly one slash between host and path, so hosts
                // ending in ".com/" and ".com" produce the same URL.
                if (UserInfo.WordPressBasicSettings.HostUrl.EndsWith("/"))
                    ret.value.Url = UserInfo.WordPressBasicSettings.HostUrl + "wp-json/wc/v3/telvebex/version";
                else
                    ret.value.Url = UserInfo.WordPressBasicSettings.HostUrl + "/wp-json/wc/v3/telvebex/version";

                using (HttpClient client = CacheableHttpClient.CreateClient())
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, ret.value.Url);
                    // ResponseHeadersRead returns once the headers arrive. The body is still read
                    // in full on the next line, and the status is only checked after the quote
                    // test below.
                    response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
                    ret.value.Data = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (String.IsNullOrEmpty(ret.value.Data))
                        ret.AddError("پاسخی از سرور دریافت نشد.");

                    // The endpoint is expected to return a JSON string literal such as "0.0.3".
                    // Any other body sends a notice through WebTelegramMessage when the user has a
                    // logger API key, but processing still continues.
                    if (!ret.value.Data.StartsWith("\"") || !ret.value.Data.EndsWith("\""))
                    {
                        if (!string.IsNullOrEmpty(UserInfo.WordPressTransferDataLogger?.ApiKey))
                            new WebTelegramMessage(UserInfo.WordPressTransferDataLogger).Sent2web("به علت عدم دریافت پاسخ مناسب از افزونه نوین کامرس ارتباط با سایت برقرار نشد.\r\nلطفا  از نصب بودن افزونه روی سایت ورد پرس اطمینان حاصل فرمایید\r\n\r\n__________________________" +
                                                              $"\r\nurl=> {ret.value.Url}" +
                                                              $"\r\n\r\n__________________________" +
                                                              $"\r\nresponse=> {ret.value.Data}");
                    }

                    // A non-success status throws HttpRequestException, which the first catch
                    // handles together with the response so that its details can be parsed.
                    response.EnsureSuccessStatusCode();
                    ret.value.Data = ret.value.Data.Replace("\"", "");
                    var version = new Version(ret.value.Data);
                    //MinimumVersionCompatibilityCheck
                    if (version.Build > 0 || version.Major > 0 || version.Minor > 0)
                    {
                        ret.value.Data = ret.value.Data;
                    }
                    else
                    {
                        ret.AddError(ret.value.Data);
                        // This exception only serves to reach the general catch, which records it
                        // on the result. Text that Version cannot parse ends up there as well.
                        throw new NotImplementedException($"url:{ret.value.Url}\r\nResul:{ret.value.Data}");
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                ret.AddReturnedValue(await HttpHelpers.ParseExceptionAsync(ex, response).ConfigureAwait(false));
            }
            catch (OperationCanceledException operationCanceled)
            {
                // Covers cancellation through the token and also HttpClient timeouts, which
                // surface as TaskCanceledException.
                ret.AddReturnedValue(operationCanceled);
                ret.AddError($"{operationCanceled}");
            }

            catch (Exception ex)
            {
                if (ex.Message.Contains("404"))
                {
                    WebErrorLog.Instance.StartLog(ex, "#Url=>\r\n" + ret.value.Url + $"\r\nbody=>{body}");
                }
                ret.AddReturnedValue(ex, "body=>" + body);
                ret.AddError($"{ex}");
            }
            return ret;
        }
    }
}
