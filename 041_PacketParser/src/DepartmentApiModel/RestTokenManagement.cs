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
    /// Asks the main server for a REST token for one login (user name, password and the program it
    /// comes from). The token is sent as is in the Authorization header of later calls.
    /// </summary>
    public class RestTokenManagement
    {
        private readonly ENSource _source;
        private readonly string _userName;
        private readonly string _password;

        public RestTokenManagement(ENSource source, string userName, string password)
        {
            _source = source;
            _userName = userName;
            _password = password;
        }

        /// <summary>
        /// Token of the login's own user.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<string>> GetToken(CancellationToken token = default)
            => RequestTokenAsync("api/Token/Get", token);

        /// <summary>
        /// Token with administrator rights; the server refuses it to a user who is not an admin.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<string>> GetAdminToken(CancellationToken token = default)
            => RequestTokenAsync("api/Token/GetAdmin", token);

        private async Task<ReturnedSaveFuncInfoWithValue<string>> RequestTokenAsync(string path, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(path);
            var ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                if (string.IsNullOrEmpty(_userName) || string.IsNullOrEmpty(_password))
                    return ret.AddError("نام کاربری یا کلمه عبور خالی است");

                var headers = new Dictionary<string, string>
                {
                    { "UserName", _userName },
                    { "Password", _password },
                    { "Source", ((short)_source).ToString() }
                };
                var res = await HttpHelpers.GetFromApi<string>(HttpHelpers.ApiUrl + path, token, headerss: headers);
                ret.AddReturnedValue(res);
                if (ret.HasError)
                    return ret;

                if (string.IsNullOrWhiteSpace(res.value?.Data))
                    return ret.AddError("توکن از سرور دریافت نشد");

                ret.value = res.value.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"User:{_userName}//Source:{_source}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
