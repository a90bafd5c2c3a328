/*
 * Wraps three calls to the message service that drive a Telegram login. One asks for a session for
 * a mobile number, one submits a verification code with a password, and one reads the latest login
 * status for a reference code. Each call builds its own credentials, sends its request against
 * apiUrl, and returns a result object instead of throwing. Exceptions raised inside the try block
 * are logged and added as error text. The instance properties hold a stored session record; these
 * static methods do not use them.
 */
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    public class WebMessageSession
    {
        public long Sender { get; set; }

        public short DepID { get; set; }

        public byte[] Session { get; set; }

        public decimal Credit { get; set; }

        public DateTime Modified { get; set; }
        /// <summary>
        /// Evaluated once, when the class is first used, so a later change to HttpHelpers.ApiUrl
        /// does not reach it. Every endpoint below is appended to this value.
        /// </summary>
        private static string apiUrl = HttpHelpers.ApiUrl + "Message/";

        public static async Task<ReturnedSaveFuncInfoWithValue<string>> GenrateTelegramSession(long mobileNumber, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> response = new ();
            try
            {
                // Accepts only ten-digit numbers starting with 9, with no leading zero and no
                // country code. For example, 9123456789 passes, while 989123456789 is above the
                // upper bound and is rejected before any request is sent.
                if (mobileNumber < 9000000000 || mobileNumber > 9999999999)
                {
                    await response.AddErrorAsync("شماره موبایل نامعتبر می باشد");
                    return response;
                }

                var param = LoginInfo.CreateLoginInfo("YOUR_API_USER", "YOUR_API_PASSWORD", ENSource.None);

                var httpResult = await HttpHelpers.PostToApiAsync<string, long>(mobileNumber, $"{apiUrl}GenerateSession", param, null, 15000, 5,token);
                if (httpResult.HasError)
                {
                    await response.AddErrorAsync(httpResult.ErrorMessage);
                    return response;
                }

                // A successful transport with a null or empty body is still reported as an error,
                // so a value is returned only when the service sent text.
                if (string.IsNullOrEmpty(httpResult.value.Data))
                {
                    await response.AddErrorAsync("پاسخی از وب سرویس دریافت نشد");
                    return response;
                }

                response.value = httpResult.value.Data;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "خطا در هنگام ارسال درخواست ساخت سشن برای تلگرام");
                await response.AddErrorAsync(ex.Message);
            }

            return response;
        }

        public static async Task<ReturnedSaveFuncInfo> VarifiTelegram(string refrenceCode, string code, string password,CancellationToken token)
        {
            ReturnedSaveFuncInfo response = new ();
            try
            {
                if (string.IsNullOrEmpty(refrenceCode))
                {
                    await response.AddErrorAsync("کد پیگیری وارد نشده است");
                    return response;
                }

                // Bundles the code, the reference and the password into the body that the
                // VarifiCode endpoint expects.
                VarifiTelegramEntity request = new ();
                request.VerificationCode = code;
                request.RefrenceCode = refrenceCode;
                request.Password = password;

                var param = LoginInfo.CreateLoginInfo("YOUR_API_USER", "YOUR_API_PASSWORD", ENSource.None);
                // Transport errors and any error in the service result body reach the caller.
                var httpResult = await HttpHelpers.PostToApiAsync<ReturnedSaveFuncInfo, VarifiTelegramEntity>(request, $"{apiUrl}VarifiCode", param, null, 15000, 5, token);
                if (httpResult.HasError)
                {
                    await response.AddErrorAsync(httpResult.ErrorMessage);
                    return response;
                }

                // A null body counts as success. Only a body that itself reports an error is
                // passed on to the caller.
                if (httpResult.value.Data != null && httpResult.value.Data.HasError)
                {
                    await response.AddErrorAsync(httpResult.value.Data.ErrorMessage);
                    return response;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "خطا در هنگام ارسال درخواست  تایید سشن برای تلگرام");
                await response.AddErrorAsync(ex.Message);
            }
            return response;
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<string>> GetLastStatusOf_TelegramLogin(string refrenceCode,CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> response = new ();

            try
            {
                // Unlike the two post calls, this one first fetches an admin token. It sends that
                // token as the Authorization header, alongside the reference code header.
                var tokenManagement = new DepartmentApiModel.RestTokenManagement(ENSource.None,
                    "YOUR_API_USER",
                    "YOUR_API_PASSWORD");

                var tokenResult = await tokenManagement.GetAdminToken(token);

                Dictionary<string, string> headers = new (){ { "RefrenceCode", refrenceCode }, { "Authorization", tokenResult.value } };

                var httpResult = await HttpHelpers.GetFromApi<string>($"{apiUrl}LoginLastStatus", token, 10, headers, 15000);
                if (httpResult.HasError)
                {
                    await response.AddErrorAsync(httpResult.ErrorMessage);
                    return response;
                }

                // There is no empty check here, so a blank status comes back as a successful null
                // or empty value.
                response.value = httpResult.value.Data;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "خطا در هنگام دریافت آخرین وضعیت لاگین تلگرام");
                await response.AddErrorAsync(ex.Message);
            }

            return response;
        }
    }

    public class VarifiTelegramEntity
    {
        public string VerificationCode { get; set; }

        public string RefrenceCode { get; set; }

        public string Password { get; set; }
    }
}
