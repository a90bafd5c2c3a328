/*
 * Fetches the compact list of department users from the Webservice/User endpoint, authenticating
 * with a LoginInfo built from the given user name and password. A failure is logged and added to
 * the result as a Web-system error message rather than thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.DepartmentApiModel
{
    public class UserDepartmentClient
    {
        /// <summary>
        /// A static field initializer, so it is built once when the class is first used; later
        /// changes to ApiUrl are not seen here.
        /// </summary>
        private static string Url = HttpHelpers.ApiUrl + $"Webservice/User/";

        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<List<WebUserDepartmentCompact>>>> GetAllDepartmentUserAsync(string depUser,
            string depPass, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<List<WebUserDepartmentCompact>>>();
            try
            {
                var webResponse = await HttpHelpers.GetFromApi<List<WebUserDepartmentCompact>>(Url + $"GetAllUserDepartmentAsync",
                new LoginInfo() { UserName = depUser, Password = depPass },
                token).ConfigureAwait(false);
                ret.AddReturnedValue(webResponse);
                // Stores the whole WebResponse wrapper, not just its data list.
                ret.value = webResponse.value;
            }
            catch (System.Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddError(EnSystem.Web, e.Message);
            }
            return ret;
        }
    }
}
