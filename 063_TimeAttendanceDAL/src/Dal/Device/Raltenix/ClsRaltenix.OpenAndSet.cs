using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Riss.Devices;
using Serilog;
using SmartAssembly.Attributes;
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading.Tasks;
using TimeAttendanceDAL.Classes;
using TimeAttendanceDAL.Connection;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix
    {
        /// <summary>
        /// Opens the terminal, then reads its product code into _currentDevice.Model and sets
        /// _sb100 from it. Returns true only if the connection opened and the log-filtering
        /// property was accepted.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> OpenDeviceAsync()
        {
            ReturnedSaveFuncInfoWithValue <bool> result = new ReturnedSaveFuncInfoWithValue<bool>();

            bool connectionResult = false;

            try
            {
                // The returned connection is used without a null check; a null value throws here
                // and lands in the general catch.
                ReturnedSaveFuncInfoWithValue<DeviceConnection> resultDevice = await GetRaltenixDeviceConnection();
                result.AddReturnedValue(resultDevice);

                DeviceConnection connection = resultDevice.value;

                int result_ = connection.Open();
                // Open() returning zero or less means the model is not read and _sb100 keeps its
                // previous value.
                if (result_ > 0)
                {
                    // value.value only reflects this SetProperty call, so an opened connection
                    // whose property write fails still reports false.
                    connectionResult = connection.SetProperty(DeviceProperty.LogFilteringSameAttemptTerm, null, this._currentDevice, 0);

                    ReturnedSaveFuncInfoWithValue<string> modelVar = await GetProductCodeAsync();
                    result.AddReturnedValue(modelVar);

                    this._currentDevice.Model = modelVar.value;
                    this._sb100 = this.IsZd100(this._currentDevice.Model) || this.IsZd101(this._currentDevice.Model) || this.IsZd2910(this._currentDevice.Model);
                }

                result.value = connectionResult;
            }
            catch (SocketException SocketException_)
            {
                // Socket failures are recorded in the result but not written to the error log.
                result.AddReturnedValue(SocketException_);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex);

                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "OpenDeviceAsync");
            }

            // Assigned again after the try so the caught paths also return the last known
            // connectionResult.
            result.value = connectionResult;

            return result;
        }

        /// <summary>
        /// Opens the terminal, writes the time, then closes. The result of the time write itself is
        /// not added to the returned info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSystemTimeAsync(DateTime value)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();

            try
            {
                ReturnedSaveFuncInfoWithValue<bool> resultOpenDevice = await this.OpenDeviceAsync();
                result.AddReturnedValue(resultOpenDevice);

                if (resultOpenDevice.value)
                {
                    // SetProperty reads the time from _extraData, so it must be stored before the
                    // call.
                    this._extraData = value;

                    ReturnedSaveFuncInfoWithValue<DeviceConnection> resultConnection = await this.GetRaltenixDeviceConnection();
                    result.AddReturnedValue(resultConnection);

                    DeviceConnection cn = resultConnection.value;
                    bool result_ = cn.SetProperty(DeviceProperty.Time, this._extraProperty, this._currentDevice, this._extraData);

                    ReturnedSaveFuncInfo resultClose = await this.CloseDeviceAsync();
                    result.AddReturnedValue(resultClose);
                }
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex);

                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SetSystemTimeAsync");
                result.AddReturnedValue(await CloseDeviceAsync());
            }

            return result;
        }

#if OTHER_VERSION // another version's SetUserAsync (a user record with userId and userPrivilege, indexed properties, TimeEzer no part holds); SetUserDataAsync (ClsRaltenix.SetUserData.cs) is built
        /// <summary>
        /// Does nothing and returns an empty result when userInfo is null or has no userId.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetUserAsync(UserInfo userInfo)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();

            result._description = "Set User";

            if ((userInfo != null) && (string.IsNullOrEmpty(userInfo.userId) == false))
            {
                try
                {
                    ReturnedSaveFuncInfoWithValue<bool> resultOpenDevice = await OpenDeviceAsync();
                    result.AddReturnedValue(resultOpenDevice);

                    if (resultOpenDevice.value)
                    {
                        // If the plain enroll fails, the new-enroll path is tried; the card is
                        // written only after whichever enroll succeeds.
                        ReturnedSaveFuncInfoWithValue<bool> resultEnroll = await SetEnrollAsync(userInfo, EnrollType.User);
                        result.AddReturnedValue(resultEnroll);

                        if (resultEnroll.value)
                        {
                            ReturnedSaveFuncInfoWithValue<bool> resultSetCard = await SetUserCardAsync(userInfo);
                            result.AddReturnedValue(resultSetCard);
                        }
                        else
                        {
                            ReturnedSaveFuncInfoWithValue<bool> resultEnrollNew = await SetEnrollNewAsync(userInfo, EnrollType.User);
                            result.AddReturnedValue(resultEnrollNew);

                            if (resultEnrollNew.value)
                            {
                                ReturnedSaveFuncInfoWithValue<bool> resultSetCard = await SetUserCardAsync(userInfo);
                                result.AddReturnedValue(resultSetCard);
                            }
                        }

                        // The privilege is written even when both enroll attempts failed.
                        ReturnedSaveFuncInfoWithValue<DeviceConnection> resultConnection = await GetRaltenixDeviceConnection();
                        result.AddReturnedValue(resultConnection);

                        DeviceConnection cn = resultConnection.value;

                        // Encodes the privilege as "<userId>,U<number>", e.g. userId "17" with
                        // privilege 2 gives "17,U2".
                        string extradata = string.Format("{0},U{1}", userInfo.userId, (int)userInfo.userPrivilege);
                        bool resultSetPrivilege = cn.SetPropertyIndexed(DeviceProperty.User, this._extraProperty, this._currentDevice, 8012, extradata);

                        ReturnedSaveFuncInfo resultClose = await CloseDeviceAsync();
                        result.AddReturnedValue(resultClose);
                    }
                }
                catch (Exception ex)
                {
                    result.AddReturnedValue(ex, "SetUser");

                    // The line number passed is offset by 4 from the one TimeEzer reports, so
                    // moving lines here shifts the logged position.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SetUser", TimeEzer.FilePathPersonal, TimeEzer.LineNumberPersonal() - 4);
                }
            }

            return result;
        }
#endif
    }
}
