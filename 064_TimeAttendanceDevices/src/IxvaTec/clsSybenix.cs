/*
 * Wraps one attendance device reached through FKAttendDLL, either over the network or over USB.
 * Each constructor connects at once and stores the returned handle in the static
 * FKAttendDLL.nCommHandleIndex, which every other method reads, so constructing another instance
 * replaces the handle that all instances use. Most operations follow the same bracket:
 * FK_EnableDevice with 0, the device calls, then FK_EnableDevice with 1, often in a finally block.
 * Log and enrollment reads loop over cursor-style calls that return 1 while another record is
 * available. Failures are mostly logged and returned as empty lists, result codes or error
 * messages rather than thrown, and GetResultMessage maps the codes to text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Entities.WebErrorLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace TimeAttendanceDevices.IxvaTec
{
    public class clsSybenix: IHasContext


    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Passed to both connect calls and copied into DeviceNo on every log and enrollment record
        /// this class builds.
        /// </summary>
        private readonly int _vnMachineNumber = 1;
        /// <summary>
        /// Passed as the license argument to both FK_ConnectNet and FK_ConnectUSB.
        /// </summary>
        private readonly int _vnLicense = 1261;
         private readonly string _vpszIPAddress = "";
        private readonly int _vpszNetPort = 0;
        private int _vpszNetPassword = 0;
        private int _vnTimeOut = 5000;
        private int _vnProtocolType = 0;
        /// <summary>
        /// Caches the last value computed by Conected or Disconnect; no method in this class reads
        /// it back.
        /// </summary>
        private bool _connect = false;
        /// <summary>
        /// Selects the delete flag that GetAllLogOnPublic passes to FK_LoadGeneralLogData: 1 when
        /// true, 0 when false.
        /// </summary>
        private bool _GetNewTaradodOnly = false;
        /// <summary>
        /// Network constructor: connects immediately and stores the FK_ConnectNet result as the
        /// shared handle. A failed connect is not thrown; it only leaves a handle of 0 or less,
        /// which Conected reports as false.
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
            FKAttendDLL.nCommHandleIndex = FKAttendDLL.FK_ConnectNet(
                _vnMachineNumber,
                _vpszIPAddress,
                _vpszNetPort,
                _vnTimeOut,
                _vnProtocolType,
                _vpszNetPassword,
                _vnLicense);
        }

        /// <summary>
        /// USB constructor: sets only the machine number and license, so the network fields keep
        /// their initial values and _GetNewTaradodOnly stays false, making GetAllLogOnPublic pass
        /// delete flag 0.
        /// </summary>
        public clsSybenix(string contextGuid, int deviceNum)
        {
            ContextGuid = contextGuid;
            _vnMachineNumber = deviceNum;
            _vnLicense = 1261;
            FKAttendDLL.nCommHandleIndex = FKAttendDLL.FK_ConnectUSB(_vnMachineNumber, _vnLicense);
        }
        #region Basic Connection Functions
        /// <summary>
        /// Derived only from the sign of the shared handle: a handle of 3 gives true, and 0 or -2
        /// gives false. No call is made to the device.
        /// </summary>
        public bool Conected
        {
            get
            {
                if (FKAttendDLL.nCommHandleIndex <= 0)
                {
                    _connect = false;
                    return _connect;
                }
                else
                {
                    _connect = true;
                    return _connect;
                }


            }
        }

        /// <summary>
        /// Returns false on both paths, whether FK_DisConnect completes or throws, so the result
        /// does not report success.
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
                ErrorLogInstance.StartLog(ex);

                return false;
            }

        }

        /// <summary>
        /// Sends {"cmd":"enter_enroll","param":{"user_id":…,"backup_number":…,"privilege":…}}
        /// through FK_HS_ExecJsonCmd and returns that call's result code, or -1 if anything throws.
        /// </summary>
        public int EnterEnroll(string strUser_id, int backup_number, int privilege = 0)
        {
            try
            {
                JObject outter = new JObject();
                JObject param = new JObject();

                outter.Add("cmd", "enter_enroll");
                param.Add("user_id", strUser_id);
                param.Add("backup_number", backup_number);
                param.Add("privilege", privilege);
                outter.Add("param", param);

                string strJsonCmd = outter.ToString();
                // Local buffer capacity in characters, unrelated to the _vnMachineNumber field
                // despite the similar name.
                int vnMachineNumber = 102400;
                StringBuilder vpszInneroutString = new StringBuilder(vnMachineNumber);
                vpszInneroutString.Append(strJsonCmd);

                // The builder is passed by ref, but whatever the DLL leaves in it is not returned
                // to the caller; only the integer result is.
                return FKAttendDLL.FK_HS_ExecJsonCmd(FKAttendDLL.nCommHandleIndex, ref vpszInneroutString);
            }
            catch
            {
                return -1;
            }
        }
        #endregion




        //Get All Log On Pub
        public List<DeviceLogOnPerson> GetAllLogOnPublic()
        {
            // These locals are receive buffers for FK_GetGeneralLogData; each successful call
            // overwrites all four before a record is built from them.
            var enrollNumber = 0;
            int vbEnabled = 0;
            int pbnVerifyMode = 0;
            DateTime vntime = new DateTime(2020, 12, 21, 17, 52, 00);
            var vbDeleteFlag = _GetNewTaradodOnly ? 1 : 0;
            List<DeviceLogOnPerson> resultList = new List<DeviceLogOnPerson>();
            // Tracks the last step reached so the catch block logs it; an exception thrown by
            // FK_GetGeneralLogData, for example, is logged with line=4.
            int lineNo = 0;
            try
            {
                lineNo = 1;
                // When not connected, returns an empty list without touching the device's enabled
                // state.
                if (!Conected) return resultList;
                // Disables the device while its logs are read. The result is not checked, and the
                // device is enabled again before disconnecting.
                var result = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                lineNo = 2;
                result = FKAttendDLL.FK_LoadGeneralLogData(FKAttendDLL.nCommHandleIndex, vbDeleteFlag);
                lineNo = 3;
                int itemCount = 1;
                // Each call that returns 1 yields one record; the first result other than 1 ends
                // the loop, so an empty log gives an empty list.
                while (true)
                {
                    lineNo = 4;
                    result = FKAttendDLL.FK_GetGeneralLogData(FKAttendDLL.nCommHandleIndex, ref enrollNumber, ref pbnVerifyMode, ref vbEnabled,
      ref vntime);
                    lineNo = 5;
                    if (result != 1) break;

                    if (result == 1)
                        resultList.Add(
                            new DeviceLogOnPerson(ContextGuid)
                            {
                                PersonNo = enrollNumber,
                                DeviceNo = _vnMachineNumber,
                                VerifyMode = pbnVerifyMode.ToString(),
                                IoMode = vbEnabled,
                                DateTimeLogM = vntime,
                            });
                    lineNo = 6;
                    itemCount++;
                }
                lineNo = 7;
                // The normal path re-enables the device and then disconnects, so this instance's
                // handle has been passed to FK_DisConnect once the method returns.
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                Disconnect();
            }
            catch (Exception ex)
            {
                // The exception path re-enables the device but does not disconnect, and the method
                // still returns the records collected before the exception.
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                ErrorLogInstance.StartLog(ex, $"line={lineNo}");
            }
            return resultList;
        }


        /// <summary>
        /// Checks only the stored handle. When it is positive the method disconnects before
        /// returning true, so the check also ends the connection.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                if (!Conected)
                {
                    return false;
                }
                else
                {
                    Disconnect();
                    return true;
                }

            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                return false;
            }
        }
        //Get Enroll Data
        public List<EnrollData> FuncGetEnrollData(List<int> pEnrollList)
        {
            int vSEnrollNumber = 0,
           pnBackupNumber = 0,
           MachinePrivilege = 0,
            vSEnabled = 0;
            // One 100000-byte buffer is reused for every FK_GetEnrollData call; only the kept
            // prefix of it is copied into each record.
            byte[] vAssTemplateString = new byte[100000];
            int pbPassWord = 0;
            List<EnrollDataDet> resultList = new List<EnrollDataDet>();

            try
            {

                int vnResult = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                if (vnResult == 1)
                {
                    vnResult = FKAttendDLL.FK_ReadAllUserID(FKAttendDLL.nCommHandleIndex);
                    if (vnResult == 1)
                    {
                        vnResult = FKAttendDLL.FK_GetAllUserID(FKAttendDLL.nCommHandleIndex, ref vSEnrollNumber, ref pnBackupNumber,
               ref MachinePrivilege, ref vSEnabled);
                        // vnResult is shared with FK_GetEnrollData, so a failed template read for
                        // a listed user ends the loop as well as the end of the user list.
                        while (vnResult == 1)
                        {
                            //برای هر شماره پرسنلی
                            bool isRel = pEnrollList.Any(q => q.Equals(vSEnrollNumber));

                            if (isRel)
                            {
                                //دریافت اطلاعات انگشت نگاری پرسنل
                                vnResult = FKAttendDLL.FK_GetEnrollData(FKAttendDLL.nCommHandleIndex, vSEnrollNumber,
                       pnBackupNumber, ref MachinePrivilege, vAssTemplateString, ref pbPassWord);
                                if (vnResult == 1)
                                {
                                    int num = 1700;
                                    // Chooses how many leading buffer bytes to keep by backup
                                    // number: 0 to 9 keep 1700, 10 and 11 keep 100, and 12 keeps
                                    // 11500. Any other number falls through with the initial 1700.
                                    switch (pnBackupNumber)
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
                                        num = 1700;
                                                break;

                                    case 10:
                                        num = 100;
                                            
                                                break;
                                    case 11:
                                        num = 100;
                                       
                                                break;
                                    case 12:
                                        num = 11500;
                                        
                                            break;
                                    }

                                    List<byte> l = vAssTemplateString.ToList();
                                    // Removes everything after the first num bytes; for backup
                                    // number 10, the range starting at index 100 with 99900 bytes
                                    // is removed, leaving 100 bytes.
                                    l.RemoveRange(num, 100000 - num);

                                    var det = new EnrollDataDet
                                    {
                                        EnrollNo = vSEnrollNumber,
                                        DeviceNo = (short)_vnMachineNumber,
                                        apnBackupNumbar = pnBackupNumber,
                                        MachinPrivilage = MachinePrivilege,
                                        EnrollData = l,
                                        Password = pbPassWord,
                                        Enabled = vSEnabled
                                    };

                                    resultList.Add(det);
                                }

                            }

                            // Advances to the next user only while the last call succeeded,
                            // including for IDs that were skipped by the filter.
                            if (vnResult == 1)
                                vnResult = FKAttendDLL.FK_GetAllUserID(FKAttendDLL.nCommHandleIndex, ref vSEnrollNumber, ref pnBackupNumber,
               ref MachinePrivilege, ref vSEnabled);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
            finally
            {
                // Runs even when the initial disable failed, so the device always receives an
                // enable request at the end.
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
            }

            var result = EnrollData.ConvertEnrollDatas(resultList);
            return result;
        }

        //Put EnrollData
        public int FuncPutEnrollData(List<EnrollData> pEnrollList)
        {
            int vnResult = 0;
            try
            {
                List<EnrollDataDet> enroll = EnrollData.ConvertEnrollDataToDets(pEnrollList);

                vnResult = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                if (vnResult == 1)

                {

                    foreach (var item in enroll)
                    {
                        // The stored privilege is passed in the argument position that
                        // FK_GetEnrollData uses for the privilege.
                        vnResult = FKAttendDLL.FK_PutEnrollData(FKAttendDLL.nCommHandleIndex, item.EnrollNo, item.apnBackupNumbar,
                    item.MachinPrivilage, item.EnrollData.ToArray(), item.Password);

                        // Entries after a failed write are not attempted, and the ones already
                        // written stay on the device.
                        if (vnResult != 1)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);

            }
            finally
            {
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
            }
            return vnResult;
        }

        //Clear enroll
        public int FuncClearEnrollData()
        {
            int vnResult = 0;
            try
            {
                vnResult = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                vnResult = FKAttendDLL.FK_EmptyEnrollData(FKAttendDLL.nCommHandleIndex);
                vnResult = FKAttendDLL.FK_EmptySuperLogData(FKAttendDLL.nCommHandleIndex);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
            finally
            {
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
            }
            return vnResult;


        }

        //Set Date Time
        public bool SetDateTime(DateTime pDateTime)
        {
            int vnResult = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
            if (vnResult == 1)
            {
                var prsSaveDateTimeResult = FKAttendDLL.FK_SetDeviceTime(FKAttendDLL.nCommHandleIndex, pDateTime);
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                return prsSaveDateTimeResult > 0 ? true : false;
            }
            return false;
        }
        //Get User Name
        public ReturnedSaveFuncInfoWithValue<string> GetUserName(int enrollNumber)
        {
            ReturnedSaveFuncInfoWithValue<string> result = new ReturnedSaveFuncInfoWithValue<string>()
            {
                value = ""
            };
            string userName;
            int vnResult;
            try
            {
                vnResult = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                // A failed disable returns immediately with an error message and no enable call.
                if (vnResult != 1)
                {
                    result.AddError("ارتباط با دستگاه برقرار نشد. \r\n کد خطا: No Device");
                    return result;
                }
               
                // Pre-fills 256 spaces as the buffer passed by ref to the name-reading call.
                userName = new string(' ', 256);
                // A support value of 1 or more selects the string-ID variant, which receives the
                // enroll number as decimal text; otherwise the integer variant is used.
                int getStringIdSupport = FKAttendDLL.FK_GetIsSupportStringID(FKAttendDLL.nCommHandleIndex);
                if (getStringIdSupport >= 1)
                    vnResult = FKAttendDLL.FK_GetUserName_StringID(FKAttendDLL.nCommHandleIndex, enrollNumber.ToString(), ref userName);
                else
                    vnResult = FKAttendDLL.FK_GetUserName(FKAttendDLL.nCommHandleIndex, enrollNumber, ref userName);
                // Re-enables before the result is examined, so both the success and the failure
                // branches leave the device enabled.
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                if (vnResult == 1)
                {
                    result.value = userName;
                    return result;
                    
                }
                else
                {
                    result.AddError($"کد  ({enrollNumber})  در دستگاه تعریف نشده است\r\nکد خطا: " + vnResult.ToString());
                    return result;
                }
                   


            }
            catch (Exception ex1)
            {
                // An exception is only logged here, so the caller receives the empty value with no
                // error added, and the device may stay disabled.
                Serilog.Log.Error(ex1, "");
            }
            return result;



        }

        //کستی نیم
        public ReturnedSaveFuncInfoWithValue<bool> SetUserName(int enrollNumber, string name)
        {
            int vnResult;
            ReturnedSaveFuncInfoWithValue<bool> result = new ReturnedSaveFuncInfoWithValue<bool>()
            {
                value = false
            };
            try
            {
                vnResult = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                if (vnResult != 1)
                {
                    result.AddError("ارتباط با دستگاه برقرار نشد.\r\n کد خطا: No Device");
                    return result;
                }
                int getStringIdSupport = FKAttendDLL.FK_GetIsSupportStringID(FKAttendDLL.nCommHandleIndex);
                if (getStringIdSupport >= 1)
                    vnResult = FKAttendDLL.FK_SetUserName_StringID(FKAttendDLL.nCommHandleIndex, enrollNumber.ToString(), name);
                else
                    vnResult = FKAttendDLL.FK_SetUserName(FKAttendDLL.nCommHandleIndex, enrollNumber, name);
                FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
                if (vnResult == 1)
                {
                    result.AddInformation($"کاربر ({name}) ثبت شد", "");
                    result.value = true;
                    return result;
                }

                else
                {
                    // The message includes the raw device code, which GetResultMessage can
                    // translate.
                    result.AddError($"ثبت کاربر ({name})  با کد  ({enrollNumber})  با خطا مواجه شد \r\n خطا: {vnResult}");

                }
            }
            catch (Exception ex)
            {
                // Unlike GetUserName, the exception message is also added to the result, so
                // callers see the failure.
                Serilog.Log.Error(ex, "");
                result.AddError(ex.Message);


            }


            return result;
        }


        /// <summary>
        /// Maps FKAttendDLL result codes to text. -13 and any other unlisted code fall to the
        /// default, which returns the same text as -1.
        /// </summary>
        public string GetResultMessage(long resultNumber)
        {
            switch(resultNumber)
            {
                case 1:
                    return "Successful!";
                case 0:
                    return "No support";
                case -1:
                    return "Unknown error";
                case -2:
                    return "No Open Comm";
                case -3:
                    return "Write Error";
                case -4:
                    return "Read Error";
                case -5:
                    return "Parameter Error";
                case -6:
                    return "execution of command failed";
                case -7:
                    return "End of data";
                case -8:
                    return "Nonexistence data";
                case -9:
                    return "Memory Allocating Error";
                case -10:
                    return "License Error";
                case -11:
                    return "full enrolldata & can`t put enrolldata";
                case -12:
                    return "this ID is already  existed.";
                case -14:
                    return "full manager & can`t put manager.";
                case -15:
                    return "mistake fp data version.";
                default:
                    return "Unknown error";

            }
        }
    }
}
