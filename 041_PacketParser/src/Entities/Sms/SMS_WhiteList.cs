/*
 * Holds one SMS whitelist entry (user name, domain, creation and expiry dates) and keeps it in
 * step with a remote SMS API. GetAllAsync reads every entry. UpdateSMS_WhiteList and
 * DoExtensionOrNot first change this instance's fields and then post the whole object through the
 * private SaveAsync. DeleteAsync posts the object to a delete endpoint. Each saving or deleting
 * call builds its own login for ENSource.Activation. The API methods catch exceptions and report
 * them through the returned error list, or for GetAllAsync by returning an empty list.
 */
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Sms
{
    public class SMS_WhiteList
    {
        /// <summary>
        /// A static initializer builds this once, so it keeps the HttpHelpers.ApiUrl value of that
        /// moment; each endpoint is appended to it, e.g. ApiUrl + "GetAllWhiteList".
        /// </summary>
        private static string ApiUrl = HttpHelpers.ApiUrl + "api/sms/";
        public string UserName { get; set; }
        public string Domain { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Both SH properties have no setter and are recomputed from their DateTime through
        /// Calendar.MiladiToShamsi on every read.
        /// </summary>
        public string CreateDateSH 
        {  
            get{
                return Calendar.MiladiToShamsi(this.CreateDate);
            }
        }
        public DateTime ExpirationDate { get; set; }
        public string ExpirationDateSH
        {
            get
            {
                return Calendar.MiladiToShamsi(this.ExpirationDate);
            }
        }
        /// <summary>
        /// The result starts as an empty list, so a thrown exception is logged and the caller still
        /// gets a list, not null.
        /// </summary>
        public async static Task<List<SMS_WhiteList>> GetAllAsync(CancellationToken token)
        {
            List<SMS_WhiteList> response = new List<SMS_WhiteList>();
            try
            {
                var whiteList_res = await HttpHelpers.GetFromApi<List<SMS_WhiteList>>(ApiUrl + "GetAllWhiteList", token, ReadKeyType.FromUrl);
                if (!whiteList_res.HasError || !whiteList_res.value.Data.Any())
                {
                    response = whiteList_res.value.Data;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return response;
        }

        /// <summary>
        /// Creates an unsaved entry with CreateDate set to the local DateTime.Now; nothing reaches
        /// the API until a save method runs.
        /// </summary>
        public static SMS_WhiteList FactoryMethod(DateTime expirtionDate, string username, string domain)
        {
            try
            {
                return new SMS_WhiteList()
                {
                    CreateDate = DateTime.Now,
                    ExpirationDate = expirtionDate,
                    UserName = username,
                    Domain = domain
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// The three fields are assigned before saving, so this instance keeps the new values even
        /// when SaveAsync reports failure.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> UpdateSMS_WhiteList(DateTime expirtionDate, string username,string domain, CancellationToken token)
        {
            var result = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                this.ExpirationDate = expirtionDate;
                this.UserName = username;
                this.Domain = domain;
                LoginInfo loginInfo = LoginInfo.CreateLoginInfo("<api-username>", "<api-password>", ENSource.Activation);
                result = await SaveAsync(loginInfo, token);
            }
            catch (Exception ex)
            {
                result.AddError(ex.Message);
                Log.Error(ex, "");
            }
            return result;
        }

        /// <summary>
        /// Extending adds one calendar year to the current ExpirationDate. Otherwise ExpirationDate
        /// becomes one day before CreateDate, earlier than the entry's own creation. In both cases
        /// the object is then saved, and the new date stays on the instance even if the save fails.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> DoExtensionOrNot(bool isExtension, CancellationToken token)
        {
            var result = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                if (isExtension)
                {
                    this.ExpirationDate = this.ExpirationDate.AddYears(1);
                }
                else
                {
                    this.ExpirationDate = this.CreateDate.AddDays(-1);
                }
                LoginInfo loginInfo = LoginInfo.CreateLoginInfo("<api-username>", "<api-password>", ENSource.Activation);
                result = await SaveAsync(loginInfo, token);
            }
            catch (Exception ex)
            {
                result.AddError(ex.Message);
                Log.Error(ex, "");
            }
            return result;
        }

        /// <summary>
        /// Posts this object to SaveAtWhiteList with no extra keys. A call error or a missing value
        /// copies every error into the response and sets value to false; otherwise value is the
        /// boolean the API returned.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<bool>> SaveAsync(LoginInfo loginInfo, CancellationToken token)
        {
            var response = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                var dic = new Dictionary<string, string>();
                var result = await HttpHelpers.PostToApiAsync<bool, SMS_WhiteList>(this, ApiUrl + "SaveAtWhiteList", loginInfo, dic);

                if (result.HasError || result.value == null)
                {
                    result.ErrorList.ToList().ForEach(error => response.AddError(error));
                    response.value = false;
                    return response;
                }

                response.value = result.value.Data;
            }
            catch (Exception ex)
            {
                await response.AddErrorAsync(ex.Message);
                Log.Error(ex, "");
            }

            return response;
        }

        /// <summary>
        /// Posts this object to DeleteFromWhiteList. Only a returned true sets value; false adds a
        /// failure message and leaves value at its default, false.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> DeleteAsync(CancellationToken token = default)
        {
            var response = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                LoginInfo loginInfo = LoginInfo.CreateLoginInfo("<api-username>", "<api-password>", ENSource.Activation);
                var dic = new Dictionary<string, string>();

                var result = await HttpHelpers.PostToApiAsync<bool, SMS_WhiteList>(this, ApiUrl + "DeleteFromWhiteList", loginInfo, dic);

                if (result.HasError || result.value == null)
                {
                    result.ErrorList.ToList().ForEach(error => response.AddError(error));
                    response.value = false;
                    return response;
                }

                if (result.value.Data == true)
                {
                    response.value = result.value.Data;
                }
                else
                {
                    await response.AddErrorAsync("علمیات حذف با شکست مواجه شد");
                }
            }
            catch (Exception ex)
            {
                await response.AddErrorAsync(ex.Message);
                Log.Error(ex, "");
            }

            return response;
        }
    }
}
