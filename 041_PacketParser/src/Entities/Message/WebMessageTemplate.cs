/*
 * Holds a named message template and makes its remote list, save and delete calls. GetAllAsync
 * first gets an admin token through RestTokenManagement and sends it as the Authorization header.
 * SaveAsync posts the whole object, while DeleteAsync posts only its ID; both send login info
 * built from the user name and password. None of these methods rethrow. Server errors and
 * exceptions are logged where caught and added as an error on the returned result object.
 */
using PacketParser.DepartmentApiModel;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Message
{
    public class WebMessageTemplate
    {
        public int ID { get; set; }
        public int DepID { get; set; }
        public string TemplateName { get; set; }
        public string TemplateText { get; set; }
        /// <summary>
        /// Set to local time at construction; a value assigned later, for example from a server
        /// reply, replaces it.
        /// </summary>
        public DateTime CreationDate { get; set; } = DateTime.Now;
        public DateTime Modified { get; set; }

        private static string apiUrl = HttpHelpers.ApiUrl;

        public static WebMessageTemplate Factory(string templatename, string templatetext)
        {
            try
            {
                // Only Modified is stamped here; ID and DepID stay 0 until something sets them.
                return new WebMessageTemplate { TemplateName = templatename, TemplateText = templatetext, Modified = DateTime.Now };
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebMessageTemplate>>> GetAllAsync(string userName, string password, CancellationToken token, string apiAddress = null)
        {
            // Created before the try block so the catch block has an object to attach the error
            // to.
            var response = new ReturnedSaveFuncInfoWithValue<List<WebMessageTemplate>>();
            try
            {
                var adminToken = await new RestTokenManagement(ENSource.None, userName, password).GetAdminToken(token).ConfigureAwait(false);
                var H = new Dictionary<string, string> { { "Authorization", adminToken.value } };
                var result = await HttpHelpers.GetFromApi<ReturnedSaveFuncInfoWithValue<List<WebMessageTemplate>>>((apiAddress ?? apiUrl) + "Message/GetTemplates", token, 10, H, returnErrorAsNormal: true).ConfigureAwait(false);
                if (result.HasError)
                {
                    await response.AddErrorAsync(result.ErrorMessage).ConfigureAwait(false);
                    return response;
                }

                // The API payload is itself a ReturnedSaveFuncInfoWithValue, so it replaces the
                // local response as a whole.
                response = result.value.Data;
                // When Data is null, an empty list is returned so callers can enumerate without a
                // null check. A non-null Data whose value is null passes through unchanged.
                if (response == null)
                {
                    response = new ReturnedSaveFuncInfoWithValue<List<WebMessageTemplate>>();
                    response.value = new List<WebMessageTemplate>();
                }
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                await response.AddErrorAsync(ex.Message).ConfigureAwait(false);
            }
            return response;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(string userName, string password, CancellationToken token, string apiAddress = null)
        {
            var response = new ReturnedSaveFuncInfo();
            try
            {
                var result = await HttpHelpers.PostToApiAsync<ReturnedSaveFuncInfo, WebMessageTemplate>(this, (apiAddress ?? apiUrl) + "Message/SaveTemplates", LoginInfo.CreateLoginInfo(userName, password), new Dictionary<string, string>(), 15000, 5, token, true).ConfigureAwait(false);
                // On success the fresh, error-free response is returned; nothing from the server
                // result is copied into it.
                if (result.HasError)
                {
                    await response.AddErrorAsync(result.ErrorMessage).ConfigureAwait(false);
                    return response;
                }
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                await response.AddErrorAsync(ex.Message).ConfigureAwait(false);
            }
            return response;
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(string userName, string password, CancellationToken token, string apiAddress = null)
        {
            var response = new ReturnedSaveFuncInfo();
            try
            {
                // Only ID goes to the server, so a template built by Factory and never saved sends
                // 0.
                var result = await HttpHelpers.PostToApiAsync<ReturnedSaveFuncInfo, int>(this.ID, (apiAddress ?? apiUrl) + "Message/DeleteTemplate", LoginInfo.CreateLoginInfo(userName, password), new Dictionary<string, string>(), 15000, 5, token, true).ConfigureAwait(false);
                if (result.HasError)
                {
                    await response.AddErrorAsync(result.ErrorMessage).ConfigureAwait(false);
                    return response;
                }
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                await response.AddErrorAsync(ex.Message).ConfigureAwait(false);
            }
            return response;
        }
    }
}
