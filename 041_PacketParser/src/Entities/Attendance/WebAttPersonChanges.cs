/*
 * Describes one recorded change to a person: the person's Guid, a property name and a value. It
 * also wraps two calls to the Attendance/PersonChanges API. RemoveAsync posts a RemoveChanges
 * request for one person using the given login. GetAllAsync first checks a department login
 * through DepClient.CheckLoginAsync, then fetches the full change list with that department's
 * RestToken. Both methods log exceptions with Serilog and return them inside the result instead of
 * throwing.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace PacketParser.Entities.Attendance
{
    public class WebAttPersonChanges
    {
        public Guid PersonGuid { get; set; }
        public string PropertyName { get; set; }
        /// <summary>
        /// Held as a string whatever the type of the property it names.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Computed once when the type is first used; each method appends its endpoint name to it.
        /// </summary>
        private static string apiUrl = $"{HttpHelpers.ApiUrl}api/Attendance/PersonChanges/";

        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string userName, string password, Guid personGuid, System.Threading.CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var loginInfo = new LoginInfo
                {
                    UserName = userName,
                    Password = password,
                    Source = ENSource.TimeAttendance
                };
                var parameters = new Dictionary<string, string>
                {
                    { "PersonGuid", personGuid.ToString() }
                };
                // The body is a plain true and the person is chosen by PersonGuid. The Guid uses
                // its default format, 32 hex digits in 8-4-4-4-12 groups.
                res.AddReturnedValue(await HttpHelpers.PostToApiAsync<bool, bool>(true, apiUrl + "RemoveChanges", loginInfo, parameters, token: token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }

            return res;
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebAttPersonChanges>>> GetAllAsync(string userName, System.Threading.CancellationToken token = default)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<WebAttPersonChanges>>();
            try
            {
                // userName here names a department, not a person; it is what gets checked as a
                // login.
                var depUser = await DepClient.CheckLoginAsync(userName, ENSource.TimeAttendance, token);
                result.AddReturnedValue(depUser, changeValue: false);
                if (result.HasError)
                {
                    return result;
                }

                // A login check with no error but no value is reported as an invalid department.
                if (depUser.value == null)
                {
                    result.AddError("دپارتمان مورد نظر معتبر نمی باشد");
                    return result;
                }

                // The department RestToken is the only parameter, with null sent as an empty
                // string.
                var parameters = new Dictionary<string, string>
                {
                    { "Authorization", depUser.value.RestToken ?? "" }
                };

                var res = await HttpHelpers.GetFromApi<List<WebAttPersonChanges>>(apiUrl + "GetAll", token, parameters: parameters);
                result.AddReturnedValue(res, changeValue: false);
                if (result.HasError)
                {
                    return result;
                }

                // res.value or its Data can be null, which leaves result.value null with no error
                // added.
                result.value = res.value?.Data;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                result.AddReturnedValue(ex, "");
            }

            return result;
        }
    }
}
