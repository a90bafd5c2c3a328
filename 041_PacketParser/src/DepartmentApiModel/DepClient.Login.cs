using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.DepartmentApiModel
{
    /// <summary>
    /// Department lookups by the department's user name, and the login check built on them.
    /// </summary>
    public partial class DepClient
    {
        /// <summary>
        /// The department whose login user (WebDepartment.User) is depUserName. A department that
        /// is not on the server gives no error and a null Data.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<WebDepartment>>> GetAsync(string depUserName, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetAsync));
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<WebDepartment>>();
            try
            {
                var headers = new Dictionary<string, string>
                {
                    { "UserName", DepClient.UserName },
                    { "Password", DepClient.Pass },
                    { "DepUserName", depUserName ?? "" }
                };
                var res = await HttpHelpers.GetFromApi<WebDepartment>(HttpHelpers.ApiUrl + "Department/GetByUserName", token, headerss: headers);
                ret.AddReturnedValue(res);
                ret.value = res.value;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepUserName:{depUserName}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// The department user (WebUser, login under Name and Pass) named depUserName; used when the
        /// name is not a department login of its own.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<WebUser>>> GetByUserAsync(string depUserName, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetByUserAsync));
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<WebUser>>();
            try
            {
                var headers = new Dictionary<string, string>
                {
                    { "UserName", DepClient.UserName },
                    { "Password", DepClient.Pass },
                    { "DepUserName", depUserName ?? "" }
                };
                var res = await HttpHelpers.GetFromApi<WebUser>(HttpHelpers.ApiUrl + "Webservice/User/GetByName", token, headerss: headers);
                ret.AddReturnedValue(res);
                ret.value = res.value;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepUserName:{depUserName}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Finds the credentials of depUserName (department first, then department user) and gets
        /// a REST token for them from source. An unknown name gives no error and a null value.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ServerCheckLogin>> CheckLoginAsync(string depUserName, ENSource source, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(CheckLoginAsync));
            var ret = new ReturnedSaveFuncInfoWithValue<ServerCheckLogin>();
            try
            {
                string user, pass;
                var dep = await GetAsync(depUserName, token);
                if (!dep.HasError && dep.value?.Data != null)
                {
                    user = dep.value.Data.User;
                    pass = dep.value.Data.Pass;
                }
                else
                {
                    var depUser = await GetByUserAsync(depUserName, token);
                    ret.AddReturnedValue(depUser);
                    if (ret.HasError || depUser.value?.Data == null)
                        return ret;
                    user = depUser.value.Data.Name;
                    pass = depUser.value.Data.Pass;
                }

                var restToken = await new RestTokenManagement(source, user, pass).GetToken(token);
                ret.AddReturnedValue(restToken);
                if (ret.HasError)
                    return ret;

                ret.value = new ServerCheckLogin
                {
                    DepartmentUserName = user,
                    DepartmentPassword = pass,
                    RestToken = restToken.value
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepUserName:{depUserName}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
