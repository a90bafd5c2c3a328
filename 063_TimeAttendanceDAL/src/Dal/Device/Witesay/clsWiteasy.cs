/*
 * Wraps an attendance device reached through the static FKAttendDLL. A constructor opens a network
 * or USB connection and stores the returned handle in FKAttendDLL.nCommHandleIndex, and every
 * later call reads that field, so all instances share the handle opened most recently. Each data
 * method disables the device with FK_EnableDevice(handle, 0), does its reads or writes, and then
 * re-enables it with 1. Logs and enroll records are pulled by one load or read call, followed by
 * repeated fetch calls until a fetch returns something other than 1. The results are turned into
 * RecordAllDevice and EnrollData objects.
 */
using System;
using TimeAttendanceDevices;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Entities;
using TimeAttendanceDAL.Logger;

namespace TimeAttendanceDAL.Dal.Device.Witesay
{
    public class clsWiteasy
    {
        private readonly int _vnMachineNumber = 1;
        private readonly int _vpszNetPort;
        private readonly int _vnLicense = 1263;
        private readonly string _vpszIPAddress = "";
        private int _vpszNetPassword = 0;
        private int _vnTimeOut = 5000;
        private int _vnProtocolType = 0;
        private bool _connect = false;
        private bool _GetNewTaradodOnly;
        public string ContextGuid { get; set; }

        /// <summary>
        /// Opens a network connection straight away. The handle goes into the shared static
        /// FKAttendDLL.nCommHandleIndex rather than into this instance, so Conected reflects
        /// whichever connection was opened last. Timeout, licence value and protocol type are set
        /// again to the same values as their initializers.
        /// </summary>
        public clsWiteasy(string contextGuid, int deviceNum, int password, string ip, int port, bool getNewTaradodOnly)
        {
            ContextGuid = contextGuid;
            _GetNewTaradodOnly = getNewTaradodOnly;
            _vnMachineNumber = deviceNum;
            _vpszNetPassword = password;
            _vpszIPAddress = ip;
            _vpszNetPort = port;
            _vnTimeOut = 5000;
            _vnLicense = 1263;
            _vnProtocolType = 0;
            FKAttendDLL.nCommHandleIndex = FKAttendDLL.FK_ConnectNet(_vnMachineNumber, _vpszIPAddress, _vpszNetPort, _vnTimeOut, _vnProtocolType, _vpszNetPassword, _vnLicense);

        }

        /// <summary>
        /// Opens a USB connection using only the device number and licence value. IP, port,
        /// password and the new-only flag keep their defaults, so GetAllLogOnPublic then loads logs
        /// with flag 0.
        /// </summary>
        public clsWiteasy(string contextGuid, int deviceNum)
        {
            ContextGuid = contextGuid;
            _vnMachineNumber = deviceNum;
            _vnLicense = 1263;
            FKAttendDLL.nCommHandleIndex = FKAttendDLL.FK_ConnectUSB(_vnMachineNumber, _vnLicense);

        }
        /// <summary>
        /// Treats any shared handle above zero as connected and caches the answer in _connect.
        /// </summary>
        public bool Conected
        {
            get
            {
                _connect = FKAttendDLL.nCommHandleIndex > 0;
                return _connect;
            }
        }

        /// <summary>
        /// Releases the shared handle. Exceptions are logged rather than rethrown.
        /// </summary>
        public bool Disconnect()
        {
            try
            {
                FKAttendDLL.FK_DisConnect(FKAttendDLL.nCommHandleIndex);
                _connect = false;
                return _connect;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public List<RecordAllDevice> GetAllLogOnPublic()
        {
            // log records the last step reached, so the error entry written in the catch block
            // shows where the read stopped. For example, line=4 means FK_GetGeneralLogData threw.
            var ret = 0;
            var log = 0;
            var vSEnrollNumber = 0;
            var vnInOutMode = 0;
            var vnEtryFlag = 0;
            var VDateTime = new DateTime(2020, 12, 21, 17, 52, 0);


            // The native load call takes an int, so the flag is passed as 1 or 0.
            var GetNewTaradodOnly = _GetNewTaradodOnly ? 1 : 0;
            var rec = new List<RecordAllDevice>();
            try
            {
                log = 1;
                // Without a handle, nothing is read and an empty list is returned. The device is
                // not disabled on this path.
                if (!Conected)
                {
                    return rec;
                }
                // Disables the device during the read. The return value is overwritten by the next
                // call and is not checked.
                ret = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);

                log = 2;
                ret = FKAttendDLL.FK_LoadGeneralLogData(FKAttendDLL.nCommHandleIndex, GetNewTaradodOnly);
                log = 3;
                var i = 1;
                // Each FK_GetGeneralLogData call fills the ref variables with the next record, and
                // any return other than 1 ends the loop. For example, three stored records take
                // four calls.
                while (true)
                {
                    log = 4;
                    ret = FKAttendDLL.FK_GetGeneralLogData(FKAttendDLL.nCommHandleIndex, ref vSEnrollNumber, ref vnInOutMode, ref vnEtryFlag, ref VDateTime);
                    log = 5;
                    if (ret != 1)
                        break;
                    if (ret == 1)
                        rec.Add(new RecordAllDevice(ContextGuid, vSEnrollNumber, _vnMachineNumber, vnInOutMode, (short)vnEtryFlag, 0, VDateTime, Guid.NewGuid()));


                    log = 6;
                    i++;
                }

                log = 7;
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                // Disconnect runs only on the success path. After an exception, the device is
                // re-enabled but the handle stays open, and the records gathered so far are still
                // returned.
                Disconnect();
            }
            catch (Exception ex)
            {
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                AttLogger.LoggerException.Error(ex.Message);
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", log));
            }
            return rec;
        }
        public bool TestConnection()
        {
            try
            {
                if (!Conected)
                {
                    return false;
                }

                Disconnect();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public List<EnrollData> FuncGetEnrollData(List<int> pEnrollList)
        {
            int vSEnrollNumber = 0;
            int vnBackupNumber = 0;
            int vnMachinePrivilege = 0;
            int vnEnableFlag = 0;
            // One 100000-byte buffer is reused for every user, and each record keeps only a prefix
            // of it.
            byte[] vEnrollData = new byte[100000];
            int vPassWord = 0;
            var EnrollDataDets = new List<EnrollDataDet>();
            try
            {

                var ret = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);

                if (ret == 1)
                {
                    // FK_ReadAllUserID loads the user list once. FK_GetAllUserID then returns one
                    // user and backup number per call until it returns something other than 1.
                    ret = FKAttendDLL.FK_ReadAllUserID(FKAttendDLL.nCommHandleIndex);
                    if (ret == 1)
                    {
                        ret = FKAttendDLL.FK_GetAllUserID(FKAttendDLL.nCommHandleIndex, ref vSEnrollNumber,
                            ref vnBackupNumber, ref vnMachinePrivilege, ref vnEnableFlag);

                        while (ret == 1)
                        {
                            // Only users in pEnrollList are fetched. Other users are skipped but
                            // still advance the loop, and an empty list fetches none.
                            if (pEnrollList.Any(q => q.Equals(vSEnrollNumber)))
                            {
                                ret = FKAttendDLL.FK_GetEnrollData(FKAttendDLL.nCommHandleIndex, vSEnrollNumber,
                                    vnBackupNumber, ref vnMachinePrivilege, vEnrollData, ref vPassWord);

                                // A failed FK_GetEnrollData leaves ret other than 1, but the next
                                // FK_GetAllUserID reassigns ret before the loop test, so the scan
                                // continues.
                                if (ret == 1)
                                {
                                    int lenght = 1700;
                                    // Backup numbers 0 to 9 keep 1700 bytes, 10 and 11 keep 100,
                                    // 12 keeps 11500, and any other value keeps the 1700 default.
                                    switch (vnBackupNumber)
                                    {
                                        case 0:
                                        case 1:
                                        case 2:
                                        case 3:
                                        case 4:
                                        case 5:
                                        case 6:
                                        case 7:
                                        case 8:
                                        case 9:
                                            lenght = 1700;
                                            break;
                                        case 10:
                                            lenght = 100;
                                            break;
                                        case 11:
                                            lenght = 100;
                                            break;
                                        case 12:
                                            lenght = 11500;
                                            break;
                                    }

                                    var enrollData = vEnrollData.ToList();

                                    // For example, with backup number 12 the 100000-byte list
                                    // loses 88500 bytes starting at index 11500, which leaves the
                                    // first 11500.
                                    enrollData.RemoveRange(lenght, vEnrollData.Length - lenght);

                                    var enrollDataDet = new EnrollDataDet
                                    {
                                        EnrollNo = vSEnrollNumber,
                                        DeviceNo = (short)_vnMachineNumber,
                                        apnBackupNumbar = vnBackupNumber,
                                        MachinPrivilage = vnMachinePrivilege,
                                        EnrollData = enrollData,
                                        Password = vPassWord,
                                        Enabled = vnEnableFlag
                                    };

                                    EnrollDataDets.Add(enrollDataDet);
                                }
                            }

                            ret = FKAttendDLL.FK_GetAllUserID(FKAttendDLL.nCommHandleIndex, ref vSEnrollNumber,
           ref vnBackupNumber, ref vnMachinePrivilege, ref vnEnableFlag);
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            // Runs after the try block, so the device is re-enabled even when reading threw or
            // disabling failed. The connection is left open.
            FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);

            // If an exception occurred, the entries collected before it are still converted and
            // returned.
            return EnrollData.ConvertEnrollDatas(EnrollDataDets);
        }

        public int FuncPutEnrollData(List<EnrollData> pEnrollList)
        {

            int ret = 0;
            try
            {
                // Conversion happens before the device is disabled, so a conversion exception goes
                // straight to logging and the re-enable call.
                var enrollData = EnrollData.ConvertEnrollDataToDets(pEnrollList);

                ret = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);

                if (ret == 1)
                {
                    foreach (var data in enrollData)
                    {
                        ret = FKAttendDLL.FK_PutEnrollData(FKAttendDLL.nCommHandleIndex, data.EnrollNo, data.apnBackupNumbar, data.MachinPrivilage, data.EnrollData.ToArray(), data.Password);

                        // Stops at the first rejected record, so the records after it are not
                        // sent.
                        if (ret != 1) break;
                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);

            // Returns the last native result. That is 1 when every record was accepted, the
            // failing code otherwise, the disable result when the list is empty, and 0 if the
            // conversion threw.
            return ret;
        }

        public int FuncClearEnrollData()
        {
            int ret = 0;
            try
            {
                ret = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                // Each call overwrites ret, so only the FK_EmptySuperLogData result is returned.
                // Both empty calls run even when disabling failed.
                ret = FKAttendDLL.FK_EmptyEnrollData(FKAttendDLL.nCommHandleIndex);
                ret = FKAttendDLL.FK_EmptySuperLogData(FKAttendDLL.nCommHandleIndex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);

            return ret;
        }


        public bool SetDateTime(DateTime pDateTime)
        {
            var ret = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
            // If the device cannot be disabled, the time is not set and nothing is re-enabled.
            if (ret != 1) return false;
            ret = FKAttendDLL.FK_SetDeviceTime(FKAttendDLL.nCommHandleIndex, pDateTime);
            FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
            // Any positive result counts as success here, while the other methods compare with 1.
            return ret > 0;
        }
    }
}
