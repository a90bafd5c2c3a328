/*
 * Wraps HTTP calls to a GPS admin service and a host API for department users, GPS points, online
 * connections, the user's department and application settings. Login has to run first: it stores
 * the credentials in _loginInfo, which every request method reads for the user name and password
 * it sends. Each request method opens a JaegerMonitor in a using scope and builds its URL from
 * GpsAdminUrl (joined with a slash) or HostUrl (appended directly). It then maps the HttpHelpers
 * result into its own return value. Exceptions are caught, logged through WebErrorLog and turned
 * into null, false or an error on the returned ReturnedSaveFuncInfoWithValue.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities.Department;
using PacketParser.Entities.Settings;

namespace PacketParser.Entities.GPS;

public class GPSClient : IDisposable
{
    /// <summary>
    /// Supplies GpsAdminUrl, to which paths are added after a "/", and HostUrl, to which paths such
    /// as "api/v1/..." are appended directly, so HostUrl has to end with a slash.
    /// </summary>
    private readonly GPSClientAppSettings appSettings;

    public GPSClient(GPSClientAppSettings appSettings)
    {
        this.appSettings = appSettings;
    }

    /// <summary>
    /// Returns the department's users, or null both when the helper reports an error and when an
    /// exception is logged; with depId 3 the request goes to GpsAdminUrl + "/User_List/3".
    /// Credentials are read through null-conditional access, so before Login they are passed as
    /// null.
    /// </summary>
    public async Task<List<WebUser>> GetUsersAsync(short depId)
    {
        using var channel = new JaegerMonitor();
        const string methodName = nameof(GetUsersAsync);
        try
        {
            var res = await HttpHelpers.GetFromApi<List<WebUser>>($"{appSettings.GpsAdminUrl}/User_List/{depId}", _loginInfo?.UserName, _loginInfo?.Password, ENSource.GpsPortal).ConfigureAwait(false);

            if (res.HasError) return null;

            return res.value.Data;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "", methodName);
            return null;
        }
    }

    /// <summary>
    /// Set by Login and read by every request method; it is replaced on each Login call and kept
    /// even when the token request then fails.
    /// </summary>
    private LoginInfo _loginInfo;

    /// <summary>
    /// Stores the credentials before asking RestTokenManagement for a token, so a failed token
    /// request still leaves them in _loginInfo for later calls. The result carries the token call's
    /// outcome; an exception is logged and its message added as an error.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<string>> Login(string userName, string password)
    {
        using var channel = new JaegerMonitor();
        ReturnedSaveFuncInfoWithValue<string> ret = new();
        try
        {
            _loginInfo = new LoginInfo
            {
                Password = password,
                UserName = userName,
                Source = ENSource.GpsPortal
            };
            var tokenManager = new RestTokenManagement(_loginInfo.Source, _loginInfo.UserName, _loginInfo.Password);

            ret = await tokenManager.GetToken().ConfigureAwait(false);
            if (ret.AddReturnedValue(ret, ReturnedState.GeneralError).HasError)
                return ret;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddError(ex.Message);
        }

        return ret;
    }

    /// <summary>
    /// Sends the delete as a GET with the user id before the department id, e.g. id 12 and depId 3
    /// give "/User_Delete/12/3". It returns false on a helper error or an exception, so a caller
    /// cannot tell a failed call from a false answer.
    /// </summary>
    public async Task<bool> DeleteUserAsync(short depId, int id)
    {
        using var channel = new JaegerMonitor();
        try
        {
            var res = await HttpHelpers.GetFromApi<bool>($"{appSettings.GpsAdminUrl}/User_Delete/{id}/{depId}", _loginInfo).ConfigureAwait(false);
            if (res.HasError) return false;

            return res.value.Data;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return false;
        }
    }

    /// <summary>
    /// Posts a GpsPointsRequest holding the user and the start to end range to "/Gps_List".
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<List<WebGPS>>> GetPointsAsync(int userID, DateTime start, DateTime end)
    {
        using var channel = new JaegerMonitor();
        ReturnedSaveFuncInfoWithValue<List<WebGPS>> ret = new();
        try
        {
            var param = new GpsPointsRequest {
                Finish = end,
                Start = start,
                UserID = userID
            };

            using var client = PacketParser.HttpClients.CacheableHttpClient.CreateClient();
            var res = await HttpHelpers.PostToApiAsync<List<WebGPS>, GpsPointsRequest>(param, appSettings.GpsAdminUrl + "/Gps_List", _loginInfo).ConfigureAwait(false);
            // Helper errors are copied into ret; points are assigned only when there is no error
            // and the status is OK, so any other status leaves value unset with no error recorded.
            ret.AddReturnedValue(res, ReturnedState.GeneralError);
            if (!ret.HasError)
                if (res.value.HttpClietnStatusCode == System.Net.HttpStatusCode.OK)
                    ret.value = res.value.Data;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddError(ex.Message);
        }

        return ret;
    }


    /// <summary>
    /// Reads connection details for a department from the host API; a helper error or any status
    /// other than OK is copied into the result and returned without data.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<List<OnlineUsersDep>>> GetOnlineUsersAsync(short depId)
    {
        using var channel = new JaegerMonitor();
        ReturnedSaveFuncInfoWithValue<List<OnlineUsersDep>> ret = new();
        try
        {
            var res = await HttpHelpers.GetFromApi<List<OnlineUsersDep>>($"{appSettings.HostUrl}api/v1/depAdmin/GetConnectionsDetail/{depId}", _loginInfo).ConfigureAwait(false);
            if (res.HasError || res.value.HttpClietnStatusCode != System.Net.HttpStatusCode.OK)
            {
                ret.AddReturnedValue(res, ReturnedState.GeneralError);
                return ret;
            }

            ret.value = res.value.Data;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddError(ex.Message);
        }
        return ret;
    }



    /// <summary>
    /// Overload keyed by department instead of by user and time range; it reads
    /// "/Gps_ListUsers/{depId}" with the same error handling as GetOnlineUsersAsync.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<List<WebGPS>>> GetPointsAsync(short depId)
    {
        using var channel = new JaegerMonitor();
        ReturnedSaveFuncInfoWithValue<List<WebGPS>> ret = new();
        try
        {
            var res = await HttpHelpers.GetFromApi<List<WebGPS>>($"{appSettings.GpsAdminUrl}/Gps_ListUsers/{depId}", _loginInfo).ConfigureAwait(false);
            if (res.HasError || res.value.HttpClietnStatusCode != System.Net.HttpStatusCode.OK)
            {
                ret.AddReturnedValue(res, ReturnedState.GeneralError);
                return ret;
            }

            ret.value = res.value.Data;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddError(ex.Message);
        }
        return ret;
    }


    /// <summary>
    /// Posts the user to the host API's save route. The response body is an
    /// ApiResponseModel&lt;bool&gt;, so the flag is unwrapped twice through Data.Data, unlike
    /// AppSettings_SaveList, which reads a bare bool.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<bool>> SaveUserAsync(WebUser webUser)
    {
        using var channel = new JaegerMonitor();
        ReturnedSaveFuncInfoWithValue<bool> ret = new();
        try
        {
            var res = await HttpHelpers.PostToApi<ApiResponseModel<bool>, WebUser>(webUser, appSettings.HostUrl + "api/v1/DepUser/save", _loginInfo?.UserName, _loginInfo.Password).ConfigureAwait(false);
            if (res.HasError || res.value.HttpClietnStatusCode != System.Net.HttpStatusCode.OK)
            {
                ret.AddReturnedValue(res, ReturnedState.GeneralError);
                return ret;
            }

            ret.value = res.value.Data.Data;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddError(ex.Message);
        }
        return ret;
    }

    /// <summary>
    /// The route carries no department id; only the credentials from _loginInfo are sent with it.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<WebDepartment>> GetDepartmentAsync()
    {
        using var channel = new JaegerMonitor();
        ReturnedSaveFuncInfoWithValue<WebDepartment> ret = new();
        try
        {
            var res = await HttpHelpers.GetFromApi<WebDepartment>(appSettings.HostUrl + "api/v1/DepAdmin/GetDeparmantByUser/", _loginInfo).ConfigureAwait(false);
            if (res.HasError || res.value.HttpClietnStatusCode != System.Net.HttpStatusCode.OK)
            {
                ret.AddReturnedValue(res, ReturnedState.GeneralError);
                return ret;
            }

            ret.value = res.value.Data;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddError(ex.Message);
        }

        return ret;
    }

    /// <summary>
    /// Posts the request model to the host API and returns the settings list when the status is OK.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<List<WebApplicationSetting>>> GetApplicationSettings(ApplicationSettingsRequestModel model)
    {
        using var channel = new JaegerMonitor();
        ReturnedSaveFuncInfoWithValue<List<WebApplicationSetting>> ret = new();
        try
        {
            var res = await HttpHelpers.PostToApi<List<WebApplicationSetting>, ApplicationSettingsRequestModel>(model, appSettings.HostUrl + "api/v1/AppSettings/GetAppSettings", _loginInfo?.UserName, _loginInfo.Password).ConfigureAwait(false);
            if (res.HasError || res.value.HttpClietnStatusCode != System.Net.HttpStatusCode.OK)
            {
                ret.AddReturnedValue(res, ReturnedState.GeneralError);
                return ret;
            }

            ret.value = res.value.Data;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddError(ex.Message);
        }

        return ret;

    }

    /// <summary>
    /// Posts the whole settings list in one request and returns the server's bool when the status
    /// is OK.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<bool>> AppSettings_SaveList(List<WebApplicationSetting> lstappsetting)
    {
        using var channel = new JaegerMonitor();
        ReturnedSaveFuncInfoWithValue<bool> ret = new();
        try
        {
            var res = await HttpHelpers.PostToApi<bool, List<WebApplicationSetting>>(lstappsetting, appSettings.HostUrl + "api/v1/AppSettings/AppSettingsSaveList", _loginInfo?.UserName, _loginInfo.Password).ConfigureAwait(false);
            if (res.HasError || res.value.HttpClietnStatusCode != System.Net.HttpStatusCode.OK)
            {
                ret.AddReturnedValue(res, ReturnedState.GeneralError);
                return ret;
            }

            ret.value = res.value.Data;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddError(ex.Message);
        }
        return ret;
    }

    /// <summary>
    /// Holds no disposable state, so Dispose does nothing.
    /// </summary>
    public void Dispose()
    {
    }
}


/// <summary>
/// Holds a department id, a token and its expiration date; GPSClient neither fills nor reads it.
/// </summary>
public class GPSLoginResultModel
{
    public short Dep_ID { get; set; }
    public string Token { get; set; }
    public DateTime ExpirationDate { get; set; }
}

/// <summary>
/// Body posted by GetPointsAsync(int, DateTime, DateTime); Finish is taken from that method's end
/// argument.
/// </summary>
public class GpsPointsRequest
{
    public int UserID { get; set; }
    public DateTime Start { get; set; }
    public DateTime Finish { get; set; }
}
