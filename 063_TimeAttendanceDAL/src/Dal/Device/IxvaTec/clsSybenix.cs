/*
 * Wraps a native attendance-terminal library so the rest of the program can read punch logs, copy
 * user enrollment records to and from a terminal, wipe them, set the clock and test a link. A
 * constructor opens a network or USB link and stores its handle in the static
 * FKAttendDLL.nCommHandleIndex, which every later method reads instead of holding its own copy.
 * Each device operation first disables the terminal with FK_EnableDevice(handle, 0) and re-enables
 * it with 1 afterwards. Native calls report success as 1, and loops stop at the first other value.
 * Exceptions are logged rather than rethrown, so callers get empty, partial or status results.
 */
using PacketParser.Entities;
using System;
using TimeAttendanceDevices;
using System.Collections.Generic;
using System.Linq;
using TimeAttendanceDAL.Logger;

namespace TimeAttendanceDAL.Dal.Device.IxvaTec
{
    public class clsSybenix
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// The initial values here are replaced by the constructors; the USB constructor leaves the
        /// network fields at these values.
        /// </summary>
        private readonly int _vnMachineNumber = 1;
        private readonly int _vnLicense = 1261;
        private readonly string _vpszIPAddress = "";
        private readonly int _vpszNetPort = 0;
        private int _vpszNetPassword = 0;
        private int _vnTimeOut = 5000;
        private int _vnProtocolType = 0;
        private bool _connect = false;
        /// <summary>
        /// Chooses the log-load flag in GetAllLogOnPublic: true passes 1 to FK_LoadGeneralLogData,
        /// false passes 0.
        /// </summary>
        private bool _GetNewTaradodOnly = false;


        /// <summary>
        /// Stores the network settings, then connects at once, so the object is ready to use when
        /// construction ends.
        /// </summary>
        public clsSybenix(string contextGuid, int deviceNum, int password, string ip, int port, bool getNewTaradodOnly)
        {
            ContextGuid = contextGuid;
            _GetNewTaradodOnly = getNewTaradodOnly;
            _vnMachineNumber = deviceNum;
            _vpszNetPassword = password;
            _vpszIPAddress = ip;
            _vpszNetPort = port;
            _vnTimeOut = 5000;
            _vnLicense = 1261;
            _vnProtocolType = 0;
            // The handle is static, so building another instance replaces the handle that every
            // existing instance uses.
            FKAttendDLL.nCommHandleIndex = FKAttendDLL.FK_ConnectNet(_vnMachineNumber, _vpszIPAddress, _vpszNetPort, _vnTimeOut, _vnProtocolType, _vpszNetPassword, _vnLicense);
        }
        /// <summary>
        /// Sets only the machine number and license before connecting over USB; timeout, protocol
        /// and password keep their field initializers.
        /// </summary>
        public clsSybenix(string contextGuid, int deviceNum)
        {
            ContextGuid = contextGuid;
            _vnMachineNumber = deviceNum;
            _vnLicense = 1261;
            FKAttendDLL.nCommHandleIndex = FKAttendDLL.FK_ConnectUSB(_vnMachineNumber, _vnLicense);
        }

        /// <summary>
        /// Tells nothing but whether the shared handle is positive, and refreshes _connect from it
        /// on each read.
        /// </summary>
        public bool Conected
        {
            get
            {
                if (FKAttendDLL.nCommHandleIndex > 0)
                {
                    _connect = true;
                }
                else
                    _connect = false;
                return _connect;
            }
        }

        /// <summary>
        /// Returns false both after a normal disconnect and after a logged exception, so the result
        /// does not show which one happened.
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
                #region insert to WebErrorLog
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                #endregion
                return false;
            }
        }
        /// <summary>
        /// Reads every general log record into a list, then closes the link, so a further read
        /// needs a new instance. On any exception it logs the error and returns the records
        /// gathered so far.
        /// </summary>
        public List<RecordAllDevice> GetAllLogOnPublic()
        {
            // Step marker written into the error log, so a failure can be placed between native
            // calls, for example line=4 means FK_GetGeneralLogData threw.
            int line = 0;
            int vnEnrollNumber = 0; int nManipulation = 0; int nMode = 0;
            // Only a starting value for the ref parameter; each successful read overwrites it
            // before it is stored.
            DateTime dwDateTime = new DateTime(2020, 12, 21, 17, 52, 0);
            int fkgeneral = _GetNewTaradodOnly == true ? 1 : 0;
            var fucRecord = new List<RecordAllDevice>();
            try
            {
                line = 1;
                if (!Conected)
                    return fucRecord;
                // The result of disabling is not checked here, unlike the other operations.
                int vlnValue = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                line = 2;
                vlnValue = FKAttendDLL.FK_LoadGeneralLogData(FKAttendDLL.nCommHandleIndex, fkgeneral);
                line = 3;

                // Ends only when FK_GetGeneralLogData returns something other than 1 or throws.
                while (true)
                {
                    line = 4;

                    vlnValue = FKAttendDLL.FK_GetGeneralLogData(FKAttendDLL.nCommHandleIndex, ref vnEnrollNumber, ref nMode, ref nManipulation, ref dwDateTime);
                    line = 5;
                    if (vlnValue != 1)
                    {
                        break;
                    }
                    else
                    {
                        // Each record gets a new Guid and a fixed 0 in its sixth constructor
                        // argument; the enroll number, mode, manipulation and time come from the
                        // device.
                        if (vlnValue == 1)
                            fucRecord.Add(new RecordAllDevice(ContextGuid, vnEnrollNumber, _vnMachineNumber, nMode, (short)nManipulation, 0, dwDateTime, Guid.NewGuid()));
                    }
                    line = 6;
                }
                line = 7;
                // Re-enables the terminal before disconnecting, because after disconnect the
                // handle is no longer usable for the call.
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                Disconnect();
                return fucRecord;
            }
            catch (Exception ex)
            {
                #region InsertLog
                // Re-enables even on failure, so the terminal is not left disabled.
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                AttLogger.LoggerException.Error(ex.Message);
                WebErrorLog.ErrorLogInstance.StartLog(ex, $@"line={line}");
                return fucRecord;
                #endregion
            }
        }
        /// <summary>
        /// A successful test also disconnects, so the instance cannot be used for further device
        /// calls afterwards.
        /// </summary>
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
                #region insert to WebErrorLog
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                #endregion
                return false;
            }
        }

        /// <summary>
        /// Walks through every user entry on the terminal and keeps only those whose enroll number
        /// is in pEnrollList; an empty list yields no entries. It does not check Conected first. If
        /// disabling or reading the ID list fails, it converts whatever was collected, possibly
        /// nothing.
        /// </summary>
        public List<EnrollData> FuncGetEnrollData(List<int> pEnrollList)
        {
            int vnBackupNumber = 0; int vnMachinePrivilege = 0;
            int vnEnrollNumber = 0; int vnEnabled = 0;
            // One buffer is reused for every FK_GetEnrollData call; each entry copies out its own
            // truncated slice below.
            var pEnrollDataDet = new byte[100000];
            int vnPassWord = 0;
            int vlnValue = 0;
            var enrollList = new List<EnrollDataDet>();
            try
            {
                vlnValue = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                if (vlnValue == 1)
                {
                    vlnValue = FKAttendDLL.FK_ReadAllUserID(FKAttendDLL.nCommHandleIndex);
                    if (vlnValue == 1)
                    {
                        vlnValue = FKAttendDLL.FK_GetAllUserID(FKAttendDLL.nCommHandleIndex, ref vnEnrollNumber, ref vnBackupNumber, ref vnMachinePrivilege, ref vnEnabled);
                        while (vlnValue == 1)
                        {
                            // Every listed number is matched, and a number with several backup
                            // entries gets one record per entry.
                            bool exists = pEnrollList.Any(q => q.Equals(vnEnrollNumber));
                            if (exists == true)
                            {
                                vlnValue = FKAttendDLL.FK_GetEnrollData(FKAttendDLL.nCommHandleIndex, vnEnrollNumber, vnBackupNumber, ref vnMachinePrivilege, pEnrollDataDet, ref vnPassWord);
                                if (vlnValue == 1)
                                {
                                    int val = 100 * 17;
                                    // Picks how many leading bytes of the buffer to keep: backups
                                    // 0–9 keep 1700, 10 and 11 keep 100, 12 keeps 11500, and any
                                    // other number keeps the 1700 set above.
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

                                            val = 100 * 17;
                                            break;
                                        case 10:
                                            val = 100;
                                            break;
                                        case 11:
                                            val = 100;
                                            break;
                                        case 12:
                                            val = 100 * 115;
                                            break;
                                    }

                                    var tmpEnrollDataDet = pEnrollDataDet.ToList();
                                    // Removing from val to the end leaves exactly val bytes; for
                                    // backup 10 that means RemoveRange(100, 99900), keeping 100
                                    // bytes.
                                    tmpEnrollDataDet.RemoveRange(val, 100000 - val);

                                    var enrollDataDet = new EnrollDataDet()
                                    {
                                        EnrollNo = vnEnrollNumber,
                                        DeviceNo = (short)_vnMachineNumber,
                                        apnBackupNumbar = vnBackupNumber,
                                        MachinPrivilage = vnMachinePrivilege,
                                        EnrollData = tmpEnrollDataDet,
                                        Password = vnPassWord,
                                        Enabled = vnEnabled
                                    };

                                    enrollList.Add(enrollDataDet);
                                }
                            }
                            // Advances to the next user entry whether or not this one was in the
                            // list or its data read succeeded.
                            vlnValue = FKAttendDLL.FK_GetAllUserID(FKAttendDLL.nCommHandleIndex, ref vnEnrollNumber, ref vnBackupNumber, ref vnMachinePrivilege, ref vnEnabled);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                #region insert to WebErrorLog
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                #endregion
            }
            // Runs after both success and a logged exception, so the terminal is re-enabled in
            // every case.
            FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
            var enrollData = EnrollData.ConvertEnrollDatas(enrollList);
            return enrollData;
        }
        /// <summary>
        /// Returns the last native status: 1 when every entry was written, the first failing
        /// FK_PutEnrollData result, or the disable result if nothing was written.
        /// </summary>
        public int FuncPutEnrollData(List<EnrollData> pEnrollList)
        {
            int vlnValue = 0;
            try
            {
                var enroolsNew = EnrollData.ConvertEnrollDataToDets(pEnrollList);
                vlnValue = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                if (vlnValue == 1)
                {
                    foreach (EnrollDataDet item in enroolsNew)
                    {
                        // Passes the entry's own privilege in the privilege position of the
                        // call.
                        vlnValue = FKAttendDLL.FK_PutEnrollData(FKAttendDLL.nCommHandleIndex, item.EnrollNo, item.apnBackupNumbar, item.MachinPrivilage, item.EnrollData.ToArray(), item.Password);

                        // Stops at the first failed write; entries already written stay on the
                        // terminal.
                        if (vlnValue != 1) break;

                    }

                }


            }
            catch (Exception ex)
            {
                #region insert to WebErrorLog
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                #endregion
            }
            // Re-enables even when a write failed or threw.
            FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
            return vlnValue;
        }
        /// <summary>
        /// Returns only the status of the last call, FK_EmptySuperLogData; failures of the disable
        /// or enroll-data wipe are overwritten.
        /// </summary>
        public int FuncClearEnrollData()
        {
            int vlnValue = 0;
            try
            {
                vlnValue = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                // Both wipes run even if disabling returned something other than 1.
                vlnValue = FKAttendDLL.FK_EmptyEnrollData(FKAttendDLL.nCommHandleIndex);
                vlnValue = FKAttendDLL.FK_EmptySuperLogData(FKAttendDLL.nCommHandleIndex);
            }
            catch (Exception ex)
            {
                #region insert to WebErrorLog
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                #endregion
            }
            FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
            return vlnValue;
        }
        /// <summary>
        /// Has no exception handling, so native errors reach the caller. Success means
        /// FK_SetDeviceTime returned a value above 0.
        /// </summary>
        public bool SetDateTime(DateTime pDateTime)
        {
            int vlnValue = 0;
            vlnValue = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
            if (vlnValue == 1)
            {
                int vlnvalue2 = FKAttendDLL.FK_SetDeviceTime(FKAttendDLL.nCommHandleIndex, pDateTime);
                // Re-enabling happens only on this path; when disabling fails, the method returns
                // false without calling it.
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                return vlnvalue2 > 0;
            }
            else return false;
        }

    }
}
