/*
 * Reads status counters and the current clock from a time-attendance device, with each public
 * method running its own open, query and close sequence. Both methods open the device, get a
 * connection object from GetRaltenixDeviceConnection, then call GetProperty, which reads the
 * shared instance field _extraProperty and writes its results into _currentDevice and _extraData
 * by reference. Each sub-result and any exception is added to a ReturnedSaveFuncInfoWithValue, and
 * the payload is set after the try/catch. The caller therefore gets whatever data was gathered
 * together with the recorded errors.
 */
#region Includes

using System;
using PacketParser.BusinessLayer;
using Riss.Devices;
using System.Net.Sockets;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

#endregion

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix : IHasContext
    {
        #region Get System State - GetSystemData

        /// <summary>
        /// 出退勤装置の情報を取得する
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<SystemInfo>> GetSystemData()
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<SystemInfo> functionReturnValue = default;
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<SystemInfo> returnClass = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<SystemInfo>();
            // Created before the try block so that a failed open or an exception still returns a
            // SystemInfo instead of null.
            SystemInfo systemInfo = new SystemInfo();
            byte[] result;
            // Tracks whether the device is open so the catch block knows whether it must close it.
            var isOpened = false;
            try
            {
                // Status starts at NotReady, becomes NoData once the device opens, and becomes
                // DataRead as soon as any one counter decodes. For example, if only the user count
                // comes back as four bytes, the status still ends as DataRead.
                this._systemStatus = Systemcase.NotReady;
                var _with1 = this;

                var openResult = await _with1.OpenDeviceAsync();
                // The open result is recorded even when it reports failure, so the caller can see
                // why no counters were read.
                returnClass.AddReturnedValue(openResult, "GetSystemData");
                var isSuccess = openResult.value;
                isOpened = isSuccess;
                if (isSuccess)
                {
                    _systemStatus = Systemcase.NoData;
                    // 登録者数の取得
                    this._extraProperty = DeviceZd100Status.Managers;
                    // One connection object serves all eight counter queries below, and its result
                    // is recorded like the open result.
                    var connectionResult = await GetRaltenixDeviceConnection();
                    returnClass.AddReturnedValue(connectionResult, "GetSystemData");
                    var myDevice = connectionResult.value;
                    // When GetProperty returns false, this counter keeps its SystemInfo default
                    // and the status is left unchanged.
                    if (myDevice.GetProperty(DeviceProperty.GetExtraInfo,this. _extraProperty, ref this._currentDevice, ref this._extraData))
                    {
                        // The cast expects a byte array. Any other reply type throws here, and the
                        // outer catch then closes the device.
                        result = (byte[])this._extraData;
                        // Exactly four bytes are needed for an Int32, decoded in host byte order.
                        // On a little-endian machine the bytes 2A 00 00 00 give 42.
                        if (result.Length == 4)
                        {
                            systemInfo.MangerCount = BitConverter.ToInt32(result, 0);
                            _systemStatus = Systemcase.DataRead;
                        }
                        else {
                            // A reply of the wrong length is marked with -1. That keeps it apart
                            // from a failed query, which leaves the default value.
                            systemInfo.MangerCount = -1;
                        }
                    }

                    // ユーザー数の取得
                    this._extraProperty = DeviceZd100Status.Users;
                    // _extraProperty is reassigned before each query because GetProperty reads it
                    // to pick the counter.
                    if (myDevice.GetProperty(DeviceProperty.GetExtraInfo, this._extraProperty, ref this._currentDevice, ref this._extraData))
                    {
                        result = (byte[])this._extraData;
                        if (result.Length == 4)
                        {
                            systemInfo.UserCount = BitConverter.ToInt32(result, 0);
                            _systemStatus = Systemcase.DataRead;
                        }
                        else {
                            systemInfo.UserCount = -1;
                        }
                    }

                    // 指紋数の取得
                    this._extraProperty = DeviceZd100Status.Fingerprints;
                    // This block uses the same decode rule: four bytes give the count, any other
                    // length gives -1.
                    if (myDevice.GetProperty(DeviceProperty.GetExtraInfo,this._extraProperty, ref this._currentDevice, ref this._extraData))
                    {
                        result = (byte[])this._extraData;
                        if (result.Length == 4)
                        {
                            systemInfo.FingerPrintCount = BitConverter.ToInt32(result, 0);
                            _systemStatus = Systemcase.DataRead;
                        }
                        else {
                            systemInfo.FingerPrintCount = -1;
                        }
                    }

                    // パスワード数の取得
                    this._extraProperty = DeviceZd100Status.Passwords;
                    if (myDevice.GetProperty(DeviceProperty.GetExtraInfo,this._extraProperty, ref this._currentDevice, ref this._extraData))
                    {
                        result = (byte[])this._extraData;
                        if (result.Length == 4)
                        {
                            systemInfo.PasswordCount = BitConverter.ToInt32(result, 0);
                            _systemStatus = Systemcase.DataRead;
                        }
                        else
                        {
                            systemInfo.PasswordCount = -1;
                        }
                    }

                    // カード数の取得
                    this._extraProperty = DeviceZd100Status.Cards;
                    if (myDevice.GetProperty(DeviceProperty.GetExtraInfo,this. _extraProperty, ref this._currentDevice, ref this._extraData))
                    {
                        result = (byte[])this._extraData;
                        if (result.Length == 4)
                        {
                            systemInfo.CardIdCount = BitConverter.ToInt32(result, 0);
                            _systemStatus = Systemcase.DataRead;
                        }
                        else
                        {
                            systemInfo.CardIdCount = -1;
                        }
                    }

                    // アクセスログ未取込数の取得
                    this._extraProperty = DeviceZd100Status.NewlyAttendance;
                    // The count of access logs not yet taken in and the total count are read as
                    // two separate queries. This query returns the not-yet-taken count.
                    if (myDevice.GetProperty(DeviceProperty.GetExtraInfo,this._extraProperty, ref this._currentDevice, ref this._extraData))
                    {
                        result = (byte[])this._extraData;
                        if (result.Length == 4)
                        {
                            systemInfo.NewAttendanceCount = BitConverter.ToInt32(result, 0);
                            _systemStatus = Systemcase.DataRead;
                        }
                        else {
                            systemInfo.NewAttendanceCount = -1;
                        }
                    }

                    // アクセスログ総数の取得
                    this._extraProperty = DeviceZd100Status.AllAttendance;
                    if (myDevice.GetProperty(DeviceProperty.GetExtraInfo, this._extraProperty, ref this._currentDevice, ref this._extraData))
                    {
                        result = (byte[])this._extraData;
                        if (result.Length == 4)
                        {
                            systemInfo.AllAttendanceCount = BitConverter.ToInt32(result, 0);
                            _systemStatus = Systemcase.DataRead;
                        }
                        else {
                            systemInfo.AllAttendanceCount = -1;
                        }
                    }

                    // 管理ログ未取込数の取得
                    this._extraProperty = DeviceZd100Status.NewlyManagement;
                    // Management logs follow the same pair of not-yet-taken and total queries as
                    // the access logs.
                    if (myDevice.GetProperty(DeviceProperty.GetExtraInfo,this._extraProperty, ref this._currentDevice, ref this._extraData))
                    {
                        result = (byte[])this._extraData;
                        if (result.Length == 4)
                        {
                            systemInfo.NewManagmentCount = BitConverter.ToInt32(result, 0);
                            _systemStatus = Systemcase.DataRead;
                        }
                        else
                        {
                            systemInfo.NewManagmentCount = -1;
                        }
                    }

                    // 管理ログ総数の取得
                    this._extraProperty = DeviceZd100Status.AllManagement;
                    if (myDevice.GetProperty(DeviceProperty.GetExtraInfo,this._extraProperty, ref this._currentDevice, ref this._extraData))
                    {
                        result = (byte[])this._extraData;
                        if (result.Length == 4)
                        {
                            systemInfo.AllManagmentCount = BitConverter.ToInt32(result, 0);
                            _systemStatus = Systemcase.DataRead;
                        }
                        else {
                            systemInfo.AllManagmentCount = -1;
                        }
                    }

                    // ファームウェアバージョンの取得
                    var productCodeResult = await GetProductCodeAsync();
                    returnClass.AddReturnedValue(productCodeResult, "GetSystemData");
                    systemInfo.FirmwareVersion = productCodeResult.value;

                    // Close is only reached when the open succeeded. An exception thrown between
                    // open and close jumps to the catch block, which closes the device instead.
                    isOpened = false;
                    // isOpened was cleared just before this call. If the close itself throws, the
                    // catch block does not try to close a second time.
                    var closeResult =await _with1.CloseDeviceAsync();
                    returnClass.AddReturnedValue(closeResult);
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded and logged but not rethrown. The method still returns
                // normally with whatever counters were filled.
                returnClass.AddReturnedValue(ex);
              WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetSystemData");
                // The device is closed here only when an exception occurred after a successful
                // open and before the normal close.
                if (isOpened)
                    returnClass.AddReturnedValue(await CloseDeviceAsync());
            }
            // Set after the try/catch, so partly filled counters are returned alongside any
            // recorded errors.
            returnClass.value = systemInfo;
            functionReturnValue = returnClass;
            return functionReturnValue;
        }
        #endregion

        #region Get the device Time - GetSystemTime

        /// <summary>
        /// 出退勤装置の現在時刻を取得する
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<DateTime>> GetSystemTimeAsync()
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<DateTime> functionReturnValue = default;
            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<DateTime> returnClass = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<DateTime>();
            // Stays at default(DateTime), which is DateTime.MinValue, when the open, the query or
            // the cast fails.
            DateTime deviceTime = default(DateTime);
            var isOpened = false;
            try
            {
                //OPEN
                var Openresult = await OpenDeviceAsync();
                returnClass.AddReturnedValue(Openresult);
                var isSuccess = Openresult.value;
                // Drives the close in the catch block, as in GetSystemData.
                isOpened = isSuccess;

                if (isSuccess)
                {
                    var connectionResult = await GetRaltenixDeviceConnection();
                    returnClass.AddReturnedValue(connectionResult);
                    var device = connectionResult.value;
                    // The timer query passes the current _extraProperty without setting it first,
                    // so it carries whatever an earlier call on this instance assigned. The reply
                    // is written into _extraData.
                    var successData = device.GetProperty(DeviceProperty.GetDeviceTimer, this._extraProperty, ref this._currentDevice, ref this._extraData);
                    if (successData)
                    {
                        try
                        {
                            // Unboxing requires _extraData to hold a DateTime. The inner catch
                            // turns a null or a different type into the default, so a bad reply
                            // does not reach the outer catch and the normal close still runs.
                            deviceTime = (DateTime)this._extraData;
                        }
                        catch {
                            deviceTime = default;
                        }
                      
                    }

                    //Close
                    isOpened = false;
                    // Reached only after a successful open. A failed open records its result and
                    // skips the close.
                    var closeResult = await CloseDeviceAsync();
                    returnClass.AddReturnedValue(closeResult);
                }
            }
            catch (Exception ex)
            {
                returnClass.AddReturnedValue(ex);
                // Logged under this method's name so it can be told apart from GetSystemData in
                // the error log.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetSystemTimeAsync");
                if (isOpened)
                    returnClass.AddReturnedValue(await CloseDeviceAsync());
            }
            // The caller can check for DateTime.MinValue to tell that no device time was obtained.
            returnClass.value = deviceTime;
            functionReturnValue = returnClass;
            return functionReturnValue;
        }

        #endregion
    }
}
