/*
 * Holds a department's summary record and fetches department data from a remote API. GetAllAsync
 * lists departments through the department client with the caller's credentials. GetDeparmentAsync
 * checks that credentials are present, then calls the private GetDeparmentApiAsync, which requests
 * apiUrl + "/Get/{id}". GetDeparmentByTafsilGuidAsync queries apiUrl + "/GetTafsil". Each method
 * runs inside a JaegerMonitor scope, merges the inner call's result into a
 * ReturnedSaveFuncInfoWithValue and logs exceptions instead of throwing them.
 */
using PacketParser.BusinessLayer;
using System;
using System.Net;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Interfaces.Department;

namespace PacketParser.Entities.Department
{
    public class WebDepartmentCompact : Serializable<WebDepartmentCompact>, IDepartmentCompact
    {
        #region Property
        public short Id { get; set; }
        public string Name { get; set; }
        public Guid TafsilGuid { get; set; }
        public string User { get; set; }
        /// <summary>
        /// تاریخ انقضا
        /// </summary>
        public DateTime DateExpire { get; set; }
        /// <summary>
        /// سایت دپارتمان
        /// </summary>
        public string URL { get; set; }
        public string StrType { get; set; }
        /// <summary>
        /// تعداد اندروید
        /// </summary>
        public short AndroidCount { get; set; }
        /// <summary>
        /// تعداد باجه
        /// </summary>
        public short BajeCount { get; set; }
        /// <summary>
        /// تعداد چاپ
        /// </summary>
        public short PrintCount { get; set; }
        public bool HaveBKWebService { get; set; }
        public string SefareshgirLevel { get; set; }
        public string Description { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// آیا کاربر دارای دسترسی به ژی پی اس هست یا خیر
        /// </summary>
        public bool GPS { get; set; }
        public Guid Guid { get; set; }
        public DateTime Date { get; set; }
        public string Mail { get; set; }
        public string Tel { get; set; }
        public bool RestApi { get; set; }
        public bool WebSiteWordPress { get; set; }
        public bool CloudeAttendance { get; set; }
        /// <summary>
        /// در صورتی که دمو هست باید یکی شود
        /// </summary>
        public bool SyncsKolMoeinTafsil { get; set; }
        #endregion
        /// <summary>
        /// Built once when the type is initialized, so a later change to HttpHelpers.ApiUrl does
        /// not reach it; every request URL below is appended to this base.
        /// </summary>
        static string apiUrl = HttpHelpers.ApiUrl + "Department/WebDepartmentCompact";
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<List<WebDepartmentCompact>>>>
            GetAllAsync(string userName, string password, ENSource source, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<WebResponse<List<WebDepartmentCompact>>> ret;
            ret = new ReturnedSaveFuncInfoWithValue<WebResponse<List<WebDepartmentCompact>>>();
            try
            {
                // An already cancelled token returns an error before any network call. The token
                // is also passed on, so the client can stop during the request.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled($"token is Cancelled!", "CancellationToken");

                var retApi = await DepartmentApiModel.DepClient.WebDepartmentCompactApi(userName, password, source, token);

                // AddReturnedValue copies the call's status and messages into ret; the payload is
                // copied separately on the next line.
                ret.AddReturnedValue(retApi);
                ret.value = retApi.value;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // The exception is both logged and recorded on the result, so callers receive an
                // error result rather than an exception.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<WebDepartment>> GetDeparmentAsync(
            string userName, string password
            , short id)
        {
            // Records how far the method got, and the catch block logs it. For example, 2 means
            // the API call returned without error but reading its status or data threw, as when
            // retApi.value is null.
            int line = 0;
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<WebDepartment> ret;
            ret = new ReturnedSaveFuncInfoWithValue<WebDepartment>();
            try
            {
                // A null or empty user name or password stops the method before any request. Only
                // the id is passed on to GetDeparmentApiAsync.
                if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                    return ret.AddError("User Name Or Password Is Empty");

                var retApi = await GetDeparmentApiAsync(id);
                line = 1;
                ret.AddReturnedValue(retApi);
                // Errors from the API layer, including a failed request, end the method here with
                // ret carrying them.
                if (ret.HasError)
                    return ret;

                line = 2;
                // The request can complete while the service reports a non-OK status. In that case
                // the service's Description becomes the error message and value stays unset.
                if (retApi.value.HttpClietnStatusCode == HttpStatusCode.OK)
                    ret.value = retApi.value.Data;
                else
                    ret.AddError(EnSystem.PacketParser_CS, retApi.value.Description);
                line = 3;
                return ret;
            }
            catch (Exception ex)
            {
                ret.AddError(EnSystem.PacketParser_CS, ex.Message);
                WebErrorLog.Instance.StartLog(ex, $"The Error Line Is : {line}");
            }
            return ret;
        }

        /// <summary>
        /// Looks a department up by its TafsilGuid without credentials, sending the guid as the
        /// TafsilGuid query parameter.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebDepartment>>
            GetDeparmentByTafsilGuidAsync(Guid pTafsilGuid)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<WebDepartment> ret;
            ret = new ReturnedSaveFuncInfoWithValue<WebDepartment>();
            try
            {
                string url = $"{apiUrl.ToString()}/GetTafsil";
                Dictionary<string, string> p = new Dictionary<string, string>();
                p.Add("TafsilGuid", pTafsilGuid.ToString());
                // default(CancellationToken) means the caller cannot cancel this request.
                var retApi = await HttpHelpers.GetFromApi<WebDepartment>(url, default(CancellationToken), 2, p, 15000);

                ret.AddReturnedValue(retApi);
                // Null-conditional access leaves value null instead of throwing when the response
                // or its Data is missing.
                ret.value = retApi?.value?.Data;
            }
            catch (Exception ex)
            {
                ret.AddError(EnSystem.PacketParser_CS, ex.Message);
                WebErrorLog.Instance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Returns the whole WebResponse, not only Data, so GetDeparmentAsync can inspect the HTTP
        /// status code and description.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<WebDepartment>>> GetDeparmentApiAsync(short id)
        {
            ReturnedSaveFuncInfoWithValue<WebResponse<WebDepartment>> ret = new ReturnedSaveFuncInfoWithValue<WebResponse<WebDepartment>>();
            using var monitor = new JaegerMonitor();
            try
            {
                // The id is appended to the path; for example, id 7 gives apiUrl + "/Get/7".
                var retApi = await HttpHelpers.GetFromApi<WebDepartment>(apiUrl + "/Get/" + id.ToString(), default(CancellationToken), 3);
                ret.AddReturnedValue(retApi);
                ret.value = retApi.value;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;

        }
    }
}
