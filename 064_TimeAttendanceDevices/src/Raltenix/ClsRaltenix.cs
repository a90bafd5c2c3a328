using Newtonsoft.Json;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Riss.Devices;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix : IHasContext
    {
        #region GetAllAttendanceRecord

        /// <summary>
        /// Opens the terminal, reads every attendance log, closes it and converts the records. Each
        /// step's outcome and any exception are added to the result, so the caller gets a value
        /// together with the full list of step outcomes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>> GetAllAttendanceRecordAsync()
        {
            ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>> ret = new ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>();

            bool logAll = false;
            List<Record> retAll = new List<Record>();

            try
            {
                ReturnedSaveFuncInfoWithValue<bool> retBool = await OpenDeviceAsync();
                ret.AddReturnedValue(retBool);
                if (retBool.value)
                {
                    try
                    {
                    ReturnedSaveFuncInfoWithValue<DeviceConnection> raltenixDeviceConnection = await GetRaltenixDeviceConnection();
                    ret.AddReturnedValue(raltenixDeviceConnection);
                    DeviceConnection deviceCon = raltenixDeviceConnection.value;
                    // The logs arrive through the shared _extraData field, not the return value.
                    // The cast only runs when GetProperty reports success; otherwise retAll stays
                    // empty.
                    if (deviceCon.GetProperty(DeviceProperty.ReadAllLog, logAll, ref _currentDevice, ref _extraData))
                        retAll = (List<Record>)_extraData;
                    }
                    finally
                    {
                    // The close also runs when GetProperty or the cast throws, so the device is
                    // not left open.
                    ReturnedSaveFuncInfo retCloseDevice = await CloseDeviceAsync();
                    ret.AddReturnedValue(retCloseDevice);
                    }
                }

                // Runs even when opening failed, so the caller then gets the conversion of an
                // empty list rather than a null value.
                ret.value = RecordAllDevice.GetAllFromRiss(ContextGuid, retAll);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        #endregion

        #region GetNewSuperLog

        /// <summary>
        /// Same flow as GetAllAttendanceRecordAsync but reads with ReadNewSuperLog. If opening
        /// fails it returns at once with value left unset, while the other two log readers still
        /// convert an empty list.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>> GetNewSuperLog()
        {
            ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>> ret = new ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>();

            bool logAll = false;
            List<Record> retAll = new List<Record>();

            try
            {
                ReturnedSaveFuncInfoWithValue<bool> retBool = await OpenDeviceAsync();
                ret.AddReturnedValue(retBool);
                if (!retBool.value) return ret;
                try
                {
                ReturnedSaveFuncInfoWithValue<DeviceConnection> raltenixDeviceConnection = await GetRaltenixDeviceConnection();
                ret.AddReturnedValue(raltenixDeviceConnection);
                DeviceConnection deviceCon = raltenixDeviceConnection.value;
                if (deviceCon.GetProperty(DeviceProperty.ReadNewSuperLog, logAll, ref _currentDevice, ref _extraData))
                    retAll = (List<Record>)_extraData;
                }
                finally
                {
                ReturnedSaveFuncInfo retCloseDevice = await CloseDeviceAsync();
                ret.AddReturnedValue(retCloseDevice);
                }

                ret.value = RecordAllDevice.GetAllFromRiss(ContextGuid, retAll);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        #endregion

        #region GetAllSuperLog

        /// <summary>
        /// Same flow as GetAllAttendanceRecordAsync but reads with ReadAllSuperLog.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>> GetAllSuperLogAsync()
        {
            ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>> ret = new ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>();

            bool logAll = false;
            List<Record> retAll = new List<Record>();

            try
            {
                ReturnedSaveFuncInfoWithValue<bool> retBool = await OpenDeviceAsync();
                ret.AddReturnedValue(retBool);
                if (retBool.value)
                {
                    try
                    {
                    ReturnedSaveFuncInfoWithValue<DeviceConnection> raltenixDeviceConnection = await GetRaltenixDeviceConnection();
                    ret.AddReturnedValue(raltenixDeviceConnection);
                    DeviceConnection deviceCon = raltenixDeviceConnection.value;
                    if (deviceCon.GetProperty(DeviceProperty.ReadAllSuperLog, logAll, ref _currentDevice, ref _extraData))
                        retAll = (List<Record>)_extraData;
                    }
                    finally
                    {
                    ReturnedSaveFuncInfo retCloseDevice = await CloseDeviceAsync();
                    ret.AddReturnedValue(retCloseDevice);
                    }
                }

                ret.value = RecordAllDevice.GetAllFromRiss(ContextGuid, retAll);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        #endregion

        #region GetAllUserData

#if OTHER_VERSION // repeats GetAllUserDataAsync of ClsRaltenix.AllUsers.cs (063)
        /// <summary>
        /// Opens the device, stamps the current time as its start date, refreshes, toggles enable
        /// off and then on, and drains enrolled users through the message and enroll-user property
        /// calls. Each user id is kept once, and the collected list is returned after the device is
        /// closed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<UserInfo>>> GetAllUserDataAsync()
        {
            ReturnedSaveFuncInfoWithValue<List<UserInfo>> ret = new ReturnedSaveFuncInfoWithValue<List<UserInfo>>();

            byte[] bnre = new byte[12];
            int manual1 = 0;
            int male1 = 0;
            // These defaults carry over between users. A property read that fails leaves the
            // previous user's value in place rather than resetting it.
            int privilage1 = 3;
            long pass1 = 0L;
            bool b = false;
            DateTime time = new DateTime();
            List<UserInfo> list = new List<UserInfo>();
            try
            {
                Enroll enroll = new Enroll();
                ReturnedSaveFuncInfoWithValue<bool> retBool1 = await OpenDeviceAsync();
                ret.AddReturnedValue(retBool1);
                // Returning here leaves value unset. All later steps go ahead even if start date,
                // refresh or enable report failure, because only their outcomes are recorded.
                if (!retBool1.value) return ret;
                retBool1 = await SaveStartDateToCurrentDeviceAsync(DateTime.Now);
                ret.AddReturnedValue(retBool1);
                ReturnedSaveFuncInfoWithValue<bool> retBool2 = await RefreshDataAsync();
                ret.AddReturnedValue(retBool2);
                ReturnedSaveFuncInfoWithValue<bool> retEnableDevice = await EnableDeviceAsync(false);
                ret.AddReturnedValue(retEnableDevice);
                ReturnedSaveFuncInfoWithValue<bool> retEnableDevice1 = await EnableDeviceAsync(true);
                ret.AddReturnedValue(retEnableDevice1);
                ReturnedSaveFuncInfoWithValue<DeviceConnection> raltenixDeviceConnection = await GetRaltenixDeviceConnection();
                ret.AddReturnedValue(raltenixDeviceConnection);
                DeviceConnection deviceCon = raltenixDeviceConnection.value;

                deviceCon.SetProperty(DeviceProperty.BeginEnrollUser, _currentDevice);
                VerifyInfo verifyInfo = new VerifyInfo();
                // The outer loop always breaks after one pass, so the inner loop is the real
                // enumeration.
                while (true)
                {
                    deviceCon.SetProperty(DeviceProperty.BeginMessageGet, _currentDevice);
                    while (true)
                    {
                        verifyInfo = new VerifyInfo();
                        try
                        {
                            if (deviceCon.GetProperty(DeviceProperty.GetMessage, verifyInfo, ref _currentDevice, ref _extraData))
                                verifyInfo = (VerifyInfo)_extraData;
                            // These statuses mean the terminal is still busy or waiting, so the
                            // message is polled again. Nothing limits the number of retries, so
                            // the loop ends only on an error, a failed enroll read or an
                            // exception.
                            if (verifyInfo.Status == (int)Riss.Devices.MessageStatus.WaitFinger || verifyInfo.Status == (int)Riss.Devices.MessageStatus.TimeOut || verifyInfo.Status == (int)Riss.Devices.MessageStatus.Finger || verifyInfo.Status == (int)Riss.Devices.MessageStatus.MatchFail || verifyInfo.Status == (int)Riss.Devices.MessageStatus.WaitCard)
                                continue;
                            // A message error ends enumeration, and message get is finished first
                            // so the device is not left in that mode.
                            if (verifyInfo.HasError)
                            {
                                deviceCon.SetProperty(DeviceProperty.FinishMessageGet, _currentDevice);
                                break;
                            }
                            // Message get is finished before the enrolled user is read.
                            deviceCon.SetProperty(DeviceProperty.FinishMessageGet, _currentDevice);
                            enroll = new Enroll();
                            if (deviceCon.GetProperty(DeviceProperty.GetEnrollUser, enroll, ref _currentDevice, ref _extraData))
                                enroll = (Enroll)_extraData;
                            // A failed enroll read is the normal way the loop ends once no users
                            // remain.
                            if (enroll.HasError)
                                break;
                            if (deviceCon.GetProperty(DeviceProperty.CardOnly, user, ref _currentDevice, ref _extraData))
                            {
                                byte fpbuffer1 = (byte)((ComSvrClass)_extraData)._ParVal;
                            }
                            if (deviceCon.GetProperty(DeviceProperty.UserBackup, user, ref _currentDevice, ref _extraData))
                                bnre = (byte[])_extraData;

                            if (deviceCon.GetProperty(DeviceProperty.Manual, manual, ref _currentDevice, ref _extraData))
                                manual1 = Convert.ToInt32(_extraData);
                            if (deviceCon.GetProperty(DeviceProperty.Male, male, ref _currentDevice, ref _extraData))
                                male1 = Convert.ToInt32(_extraData);
                            if (deviceCon.GetProperty(DeviceProperty.Privilage, verifyauthority, ref _currentDevice, ref _extraData))
                                privilage1 = Convert.ToInt32(_extraData);
                            if (deviceCon.GetProperty(DeviceProperty.Password, password, ref _currentDevice, ref _extraData))
                                pass1 = Convert.ToInt64(_extraData);
                            if (deviceCon.GetProperty(DeviceProperty.CardOnly, available, ref _currentDevice, ref _extraData))
                                b = Convert.ToBoolean(_extraData);
                            if (deviceCon.GetProperty(DeviceProperty.Device, lastModified, ref _currentDevice, ref _extraData))
                                time = Convert.ToDateTime(_extraData);
                            // Users whose ADNumber is already in the list are skipped, so only the
                            // first record per id is kept.
                            if (list.FindAll((UserInfo a) => a.UserId == enroll.ADNumber).Count > 0)
                                continue;
                            // Card holds the value read through the Password property, and
                            // TemplatesAvailableMark comes from the CardOnly read, stored as 1 or
                            // 0.
                            list.Add(new UserInfo
                            {
                                SN = enroll.DwEnrollNumber2,
                                UserId = enroll.ADNumber,
                                Name = name,
                                VerifyMethodId = MethodOfRecording_Cache.CvtClassToDB(manual1),
                                GenderId = GenderType_Cache.CvtClassToDB(male1),
                                UserType = privilage1,
                                Card = pass1.ToString(),
                                TemplatesAvailableMark = (short)(b ? 1 : 0),
                                LastUpdateTime = time,
                                newTemplate = bnre,
                                FPBuffer = null
                            });
                            // Goes back to polling messages for the next user.
                            continue;
                        }
                        catch (Exception ex2)
                        {
                            ret.AddReturnedValue(ex2);
                            WebErrorLog.ErrorLogInstance.StartLog(ex2);
                            // An exception inside one iteration is recorded and ends enumeration,
                            // but the method still goes on to finish enrollment and close the
                            // device.
                            break;
                        }
                    }

                    deviceCon.SetProperty(DeviceProperty.BeginEnrollUser, _currentDevice);

                    break;
                }

                // Enroll mode is finished before the connection is closed.
                deviceCon.SetProperty(DeviceProperty.FinishEnrollUser, _currentDevice);

                ReturnedSaveFuncInfo retCloseDevice = await CloseDeviceAsync();
                ret.AddReturnedValue(retCloseDevice);

                // Holds the users gathered before enumeration stopped, so it may be partial or
                // empty. An exception outside the inner loop skips the close and leaves value
                // unset.
                ret.value = list;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }
#endif

        #endregion
    }
}
