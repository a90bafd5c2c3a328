using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Riss.Devices;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix : IHasContext
    {
        #region Private Methods

        /// <summary>
        /// Reads clocking records through one open/close cycle. Every step's outcome is folded into
        /// the returned state, so a caller sees open, connection, close and exception results
        /// together.
        /// </summary>
        async Task<ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>> GetNewAttendanceRecordAsync()
        {
            List<Record> recordsFromDevice = new();
            ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>> returnedStateInner = new ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>();
            try
            {
                ReturnedSaveFuncInfoWithValue<bool> openDeviceReturnedState = await OpenDeviceAsync();
                returnedStateInner.AddReturnedValue(openDeviceReturnedState);

                bool blnCheckOnly = true;

                if (openDeviceReturnedState.value)
                {
                    try
                    {
                    ReturnedSaveFuncInfoWithValue<DeviceConnection> getRaltenixDeviceConnectionReturnedState = await GetRaltenixDeviceConnection();
                    returnedStateInner.AddReturnedValue(getRaltenixDeviceConnectionReturnedState);

                    DeviceConnection deviceConnection = getRaltenixDeviceConnectionReturnedState.value;
                    // GetProperty hands its result back through the shared _extraData field by
                    // ref. The cast to List<Record> is only made when the call reports success,
                    // otherwise the empty list is kept.
                    if (deviceConnection.GetProperty(DeviceProperty.AttendanceRecord,
                            blnCheckOnly,
                            ref this._currentDevice,
                            ref this._extraData))
                        recordsFromDevice = (List<Record>)this._extraData;
                    }
                    finally
                    {
                    // Close also runs when GetProperty or the cast throws, before the catch.
                    ReturnedSaveFuncInfo returnedStateLocal = await CloseDeviceAsync();
                    returnedStateInner.AddReturnedValue(returnedStateLocal);
                    }
                }
            }
            catch (Exception exceptionError)
            {
                returnedStateInner.AddReturnedValue(exceptionError, Constants.GetNewAttendanceRecordAsync);
                WebErrorLog.ErrorLogInstance.StartLog(exceptionError, Constants.GetNewAttendanceRecordAsync);
            }
            // Runs after the try/catch on purpose. If opening fails or anything throws,
            // recordsFromDevice is still the empty list from line 26, so the caller always gets a
            // converted list (possibly empty) rather than a null value.
            returnedStateInner.value = RecordAllDevice.GetAllFromRiss(ContextGuid, recordsFromDevice);
            return returnedStateInner;
        }

#if OTHER_VERSION // repeats GetNewSuperLog of ClsRaltenix.cs (064)
        /// <summary>
        /// Same flow as GetNewAttendanceRecordAsync, but it reads administrator log records instead
        /// of clocking records.
        /// </summary>
        async Task<ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>> GetNewSuperLog()
        {
            ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>> returnedStateInner = new ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>();
            bool blnCheckOnly = true;
            List<Record> recordsFromDevice = new();
            try
            {
                ReturnedSaveFuncInfoWithValue<bool> openDeviceReturnedState = await OpenDeviceAsync();
                returnedStateInner.AddReturnedValue(openDeviceReturnedState);

                if (openDeviceReturnedState.value)
                {
                    ReturnedSaveFuncInfoWithValue<DeviceConnection> getRaltenixDeviceConnectionReturnedState = await GetRaltenixDeviceConnection();
                    returnedStateInner.AddReturnedValue(getRaltenixDeviceConnectionReturnedState);
                    DeviceConnection deviceConnection = getRaltenixDeviceConnectionReturnedState.value;

                    if (deviceConnection.GetProperty(DeviceProperty.SuperLogAttRecord,
                            blnCheckOnly,
                            ref this._currentDevice,
                            ref this._extraData))
                        recordsFromDevice = (List<Record>)this._extraData;

                    ReturnedSaveFuncInfo returnedStateLocal = await CloseDeviceAsync();
                    returnedStateInner.AddReturnedValue(returnedStateLocal);
                }
                // Unlike the clocking-record method, this conversion sits inside the try. If an
                // exception is thrown earlier, value keeps whatever the return object holds by
                // default, and no converted list is set.
                returnedStateInner.value = RecordAllDevice.GetAllFromRiss(ContextGuid, recordsFromDevice);
            }
            catch (Exception exceptionError)
            {
                returnedStateInner.AddReturnedValue(exceptionError, Constants.GetNewSuperLog);
                WebErrorLog.ErrorLogInstance.StartLog(exceptionError, Constants.GetNewSuperLog);
            }
            return returnedStateInner;
        }
#endif

        /// <summary>
        /// Reads the product code over the connection without opening or closing the device here.
        /// The caller has to have the device in a usable state first.
        /// </summary>
        async Task<ReturnedSaveFuncInfoWithValue<string>> GetProductCodeAsync()
        {
            ReturnedSaveFuncInfoWithValue<string> returnedStateInner = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                ReturnedSaveFuncInfoWithValue<DeviceConnection> getRaltenixDeviceConnectionReturnedState = await GetRaltenixDeviceConnection();
                returnedStateInner.AddReturnedValue(getRaltenixDeviceConnectionReturnedState);
                DeviceConnection deviceConnection = getRaltenixDeviceConnectionReturnedState.value;

                bool isSuccessfulGetProductCode = deviceConnection.GetProperty(DeviceProperty.ProductCode,
                    this._extraProperty,
                    ref this._currentDevice,
                    ref this._extraData);

                // This runs only when GetProperty reported success, so a value left in _extraData
                // by an earlier call is never returned. A null _extraData throws, and the
                // exception is logged through the catch.
                if (isSuccessfulGetProductCode)
                    returnedStateInner.value = this._extraData.ToString();
            }
            catch (Exception exceptionError)
            {
                returnedStateInner.AddReturnedValue(exceptionError, Constants.GetProductCodeAsync);
                WebErrorLog.ErrorLogInstance.StartLog(exceptionError, Constants.GetProductCodeAsync);
            }
            return returnedStateInner;
        }

#if OTHER_VERSION // another version's system information (Global.ReadIniBool and SystemInfo counts no part holds); GetSystemData (ClsRaltenix.SystemData.cs) is built
        /// <summary>
        /// Opens the device, then fills one SystemInfo with a series of independent property reads,
        /// then closes it. Each read assigns its field only when it reports success. Fields whose
        /// read fails keep the defaults from new SystemInfo().
        /// </summary>
        async Task<ReturnedSaveFuncInfoWithValue<SystemInfo>> GetSystemInformationAsync()
        {
            ReturnedSaveFuncInfoWithValue<SystemInfo> returnedStateInner = new ReturnedSaveFuncInfoWithValue<SystemInfo>();

            // Created outside the try and assigned at line 323 after the catch. This way a partial
            // result survives an exception thrown partway through the reads.
            SystemInfo systemInfo = new SystemInfo();
            try
            {
                ReturnedSaveFuncInfoWithValue<bool> openDeviceReturnedState = await OpenDeviceAsync();
                returnedStateInner.AddReturnedValue(openDeviceReturnedState);
                if (openDeviceReturnedState.value)
                {
                    ReturnedSaveFuncInfoWithValue<DeviceConnection> getRaltenixDeviceConnectionReturnedState = await GetRaltenixDeviceConnection();
                    returnedStateInner.AddReturnedValue(getRaltenixDeviceConnectionReturnedState);
                    DeviceConnection deviceConnection = getRaltenixDeviceConnectionReturnedState.value;

                    // The ini switch chooses where SerialNumber comes from: the SBSerialNumber
                    // property when true, the product code when false. False is used when the key
                    // is absent.
                    bool isUseSBSerialNumber = Global.ReadIniBool(Constants.IniSectionName,
                        Constants.IniIsUseSBSerialNumberKey,
                        false);

                    if (isUseSBSerialNumber)
                    {
                        bool isSuccessfulGetSBSerialNumber = deviceConnection.GetProperty(DeviceProperty.SBSerialNumber,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        // Only this branch checks for null before calling ToString. In the
                        // product-code branch, a null value after a successful read throws.
                        if (isSuccessfulGetSBSerialNumber == true)
                            if (this._extraData is not null)
                                systemInfo.SerialNumber = this._extraData.ToString();
                    }
                    else
                    {
                        bool isSuccessfulGetProductCode = deviceConnection.GetProperty(DeviceProperty.ProductCode,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetProductCode == true)
                            systemInfo.SerialNumber = this._extraData.ToString();
                    }

                    {
                        // Every read below shares the same _extraData field. Each value has to be
                        // converted right after its own GetProperty call, before the next call
                        // replaces it.
                        bool isSuccessfulGetLogCapacity = deviceConnection.GetProperty(DeviceProperty.LogCapacity,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        // Convert.ToInt32 throws on a value it cannot convert, or on one outside
                        // the Int32 range. Convert.ToInt32 of null gives 0.
                        if (isSuccessfulGetLogCapacity == true)
                            systemInfo.MaxAttRecords = Convert.ToInt32(this._extraData);

                        // RECORD COUNT
                        bool isSuccessfulGetLogCountAttendance = deviceConnection.GetProperty(DeviceProperty.LogCountAttendance,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetLogCountAttendance == true)
                            systemInfo.CurAttRecords = Convert.ToInt32(this._extraData);
                    }

                    {
                        bool isSuccessfulGetPersonCapacity = deviceConnection.GetProperty(DeviceProperty.PersonCapacity,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetPersonCapacity == true)
                            systemInfo.MaxUsers = Convert.ToInt32(this._extraData);

                        // RECORD COUNT
                        bool isSuccessfulGetLogCountPerson = deviceConnection.GetProperty(DeviceProperty.PersonCount,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetLogCountPerson == true)
                            systemInfo.CurRegistered = Convert.ToInt32(this._extraData);
                    }

                    {
                        bool isSuccessfulGetFingerCapacity = deviceConnection.GetProperty(DeviceProperty.FingerCapacity,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetFingerCapacity == true)
                            systemInfo.MaxFingerprints = Convert.ToInt32(this._extraData);

                        // RECORD COUNT
                        bool isSuccessfulGetFingerCount = deviceConnection.GetProperty(DeviceProperty.FingerCount,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetFingerCount == true)
                            systemInfo.CurFingerprints = Convert.ToInt32(this._extraData);
                    }

                    {
                        bool isSuccessfulGetFaceCapacity = deviceConnection.GetProperty(DeviceProperty.FaceCapacity,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetFaceCapacity == true)
                            systemInfo.MaxFaceTemplates = Convert.ToInt32(this._extraData);

                        // RECORD COUNT
                        bool isSuccessfulGetFaceCount = deviceConnection.GetProperty(DeviceProperty.FaceCount,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetFaceCount == true)
                            systemInfo.CurFaceTemplates = Convert.ToInt32(this._extraData);
                    }

                    {
                        bool isSuccessfulGetPalmCapacity = deviceConnection.GetProperty(DeviceProperty.PalmCapacity,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetPalmCapacity == true)
                            systemInfo.MaxPalmTemplates = Convert.ToInt32(this._extraData);

                        // RECORD COUNT
                        bool isSuccessfulGetPalmCount = deviceConnection.GetProperty(DeviceProperty.PalmCount,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetPalmCount == true)
                            systemInfo.CurPalmTemplates = Convert.ToInt32(this._extraData);
                    }

                    {
                        bool isSuccessfulGetIPAddress = deviceConnection.GetProperty(DeviceProperty.IPAddress,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetIPAddress == true)
                            systemInfo.IPAddress = this._extraData.ToString();
                    }

                    {
                        bool isSuccessfulGetFirmwareVersion = deviceConnection.GetProperty(DeviceProperty.FirmwareVersion,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetFirmwareVersion == true)
                            systemInfo.FirmwareVersion = this._extraData.ToString();
                    }
                    {
                        bool isSuccessfulGetDateTime = deviceConnection.GetProperty(DeviceProperty.DateTime,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetDateTime == true)
                            systemInfo.DeviceDateTime = Convert.ToDateTime(this._extraData.ToString());
                    }

                    {
                        bool isSuccessfulGetSpeech = deviceConnection.GetProperty(DeviceProperty.SpeechEnabled,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetSpeech == true)
                            systemInfo.Speech = ((bool)this._extraData == true) ? Constants.Enabled : Constants.Disabled;
                    }

                    {
                        bool isSuccessfulGetDefaultLanguage = deviceConnection.GetProperty(DeviceProperty.DefaultLanguage,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetDefaultLanguage == true)
                            systemInfo.DefaultLanguage = (((Language)this._extraData) == Language.English) ? Constants.English : Constants.Local;
                    }

                    {
                        bool isSuccessfulGetRegistration = deviceConnection.GetProperty(DeviceProperty.Registration,
                            this._extraProperty,
                            ref this._currentDevice,
                            ref this._extraData);

                        if (isSuccessfulGetRegistration == true)
                            systemInfo.Registration = this._extraData.ToString();
                    }

                    // An exception in any read skips the close below. The method then returns the
                    // SystemInfo fields filled up to that point.
                    ReturnedSaveFuncInfo returnedStateLocal = await CloseDeviceAsync();
                    returnedStateInner.AddReturnedValue(returnedStateLocal);
                }
            }
            catch (Exception exceptionError)
            {
                returnedStateInner.AddReturnedValue(exceptionError, Constants.SystemInfo);
                WebErrorLog.ErrorLogInstance.StartLog(exceptionError, Constants.SystemInfo);
            }
            // When opening fails, this still returns a SystemInfo, with every field left at its
            // default.
            returnedStateInner.value = systemInfo;
            return returnedStateInner;
        }
#endif
        #endregion
    }
}
