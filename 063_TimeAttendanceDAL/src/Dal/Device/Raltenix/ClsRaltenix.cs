using System.Collections.Generic;
using System.Threading.Tasks;
using Riss.Devices;
using System;
using System.Linq;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix
    {

        #region Declared

        // 預設連線方式(目前有 SERIAL、TCP/IP 及 USB)
        private const CommunicationType DefaultCommunicationType = CommunicationType.Usb;
        // 預設機器號碼
        private const int DefaultDeviceNumber = 1;
        // 預設機器密碼
        private const string DefaultPassword = "0";
        // 預設機器IP
        private const string DefaultIp = "192.168.1.224";
        // 預設機器PORT
        private const string DefaultPort = "5005";
        // 預設機器COM
        private const int DefaultSerialPort = 1;
        // 預設機器BadRate
        private const int DefaultBaudRate = 19200;

        // 系統忙碌中
        protected const int DeviceBusy = 0;
        // 系統可用
        protected const int DeviceIdle = 1;

        // 指紋資料 陣列長度
        private const int Arm9Size = 1404;
        /// <summary>
        /// A 1416-byte template is 12 bytes longer than Arm9Size. GetFingerprintString skips 8
        /// bytes at the start and 4 at the end of it.
        /// </summary>
        private const int Arm7Size = 1416;

        private bool _sb100;
        private DeviceConnection _eDeviceConnection;
        private Riss.Devices.Device _currentDevice;
        private Riss.Devices.User _currentUser;
        private object _extraProperty;
        private object _extraData;
        private CommunicationType _communocationType;
        private int _deviceNumber;
        private string _password;
        private string _ip;
        private string _port;
        private int _serialPort;
        private int _baudRate;
        private Systemcase _systemStatus;
        private UserInfo _userInfo;

        #endregion

        #region constructor and property

        public string ContextGuid { get; set; }

        /// <summary>
        /// 建構式
        /// </summary>
        public ClsRaltenix(string contextGuid)
        {
            ContextGuid = contextGuid;

            _sb100 = false;
            _eDeviceConnection = null;
            _currentDevice = null;
            _currentUser = null;

            _extraProperty = new object();
            _extraData = new object();

            _communocationType = DefaultCommunicationType;
            _deviceNumber = DefaultDeviceNumber;
            _password = DefaultPassword;
            _ip = DefaultIp;
            _port = DefaultPort;
            _serialPort = DefaultSerialPort;
            _baudRate = DefaultBaudRate;

            // Every constructor starts with the status NotReady and an empty UserInfo.
            _systemStatus = Systemcase.NotReady;
            _userInfo = new UserInfo();
        }

        /// <summary>
        /// 建構式 USB連線
        /// </summary>
        /// <param name="deviceNumber">機器號碼</param>
        /// <param name="password">機器密碼</param>
        public ClsRaltenix(string contextGuid, int deviceNumber, string password)
        {
            ContextGuid = contextGuid;

            _sb100 = false;
            _eDeviceConnection = null;
            _currentDevice = null;
            _currentUser = null;

            _extraProperty = new object();
            _extraData = new object();

            // Sets USB as the type and resets the IP, port, serial and baud settings to their
            // defaults.
            UsbConnection(deviceNumber, password);
            _systemStatus = Systemcase.NotReady;
            _userInfo = new UserInfo();
        }

        /// <summary>
        /// 建構式 TCP/IP連線
        /// </summary>
        /// <param name="deviceNumber">機器號碼</param>
        /// <param name="password">密碼</param>
        /// <param name="ip">IP</param>
        /// <param name="port">Port</param>
        public ClsRaltenix(string contextGuid, int deviceNumber, string password, string ip, string port)
        {
            ContextGuid = contextGuid;

            _sb100 = false;
            _eDeviceConnection = null;
            _currentDevice = null;
            _currentUser = null;

            _extraProperty = new object();
            _extraData = new object();

            TcpIpConnection(deviceNumber, password, ip, port);
            _systemStatus = Systemcase.NotReady;
            _userInfo = new UserInfo();
        }


        /// <summary>
        /// 建構式 SERIAL連線
        /// </summary>
        /// <param name="deviceNumber">機器號碼</param>
        /// <param name="password">機器密碼</param>
        /// <param name="comX">連線COM</param>
        /// <param name="baudRate">連線速度</param>
        public ClsRaltenix(string contextGuid, int deviceNumber, string password, int comX, int baudRate)
        {
            ContextGuid = contextGuid;

            _sb100 = false;
            _eDeviceConnection = null;
            _currentDevice = null;
            _currentUser = null;

            _extraProperty = new object();
            _extraData = new object();

            SerialConnection(deviceNumber, password, comX, baudRate);
            _systemStatus = Systemcase.NotReady;
            _userInfo = new UserInfo();
        }
        
        // 連線方式屬性
        public CommunicatinTypeName CommunicationTypeStting
        {
            get
            {
                switch (_communocationType)
                {
                    case CommunicationType.Serial:
                        return CommunicatinTypeName.Serial;
                    case CommunicationType.TcpIp:
                        return CommunicatinTypeName.TcpIp;
                    case CommunicationType.Usb:
                        return CommunicatinTypeName.Usb;
                    default:
                        return CommunicatinTypeName.TypeError;
                }
            }
            set
            {
                switch (value)
                {
                    case CommunicatinTypeName.Serial:
                        _communocationType = CommunicationType.Serial;
                        break;
                    case CommunicatinTypeName.TcpIp:
                        _communocationType = CommunicationType.TcpIp;
                        break;
                    case CommunicatinTypeName.Usb:
                        _communocationType = CommunicationType.Usb;
                        break;
                    // An unknown name falls back to the default connection type, which is USB.
                    default:
                        _communocationType = DefaultCommunicationType;
                        break;
                }
            }
        }
        // 機器號碼
        public int DeviceNumber
        {
            get { return _deviceNumber; }
            set
            {
                try
                {
                    _deviceNumber = value;
                }
                catch
                {
                    _deviceNumber = DefaultDeviceNumber;
                }
            }
        }
        // 機器密碼
        public string Password
        {
            get { return _password; }
            set
            {
                try
                {
                    _password = value;
                }
                catch
                {
                    _password = DefaultPassword;
                }
            }
        }
        // 機器IP
        public string Ip
        {
            get { return _ip; }
            set
            {
                try
                {
                    _ip = value;
                }
                catch
                {
                    _ip = DefaultIp;
                }
            }
        }
        // 機器Port
        public string Port
        {
            get { return _port; }
            set
            {
                // Null gives 0 and non-numeric text throws. Both fall back to DefaultPort, so only
                // positive numeric ports are kept.
                try
                {
                    if (Convert.ToInt32(value) > 0)
                        _port = value;
                    else
                        _port = DefaultPort;
                }
                catch
                {
                    _port = DefaultPort;
                }
            }
        }
        // 機器COM
        public int SerialPort
        {
            get { return _serialPort; }
            set
            {
                try
                {
                    _serialPort = value;
                }
                catch
                {
                    _serialPort = DefaultSerialPort;
                }
            }
        }
        // 機器BADRATE
        public int BaudRate
        {
            get { return _baudRate; }
            set
            {
                try
                {
                    _baudRate = value;
                }
                catch
                {
                    _baudRate = DefaultBaudRate;
                }
            }
        }

        // 機器型號
        public string Model
        {
            // This needs _currentDevice to be set. Reading it before a device has been assigned
            // throws.
            get { return _currentDevice.Model; }
        }
        // 機器狀態
        public Systemcase SystemStatus
        {
            get { return _systemStatus; }
        }

        /// <summary>
        /// Updated on each step of the scan in GetUserDataAsync, so after the scan it holds the
        /// last ID tried.
        /// </summary>
        public ulong UserId { get; set; }
        #endregion

        #region Property

#if OTHER_VERSION // another version of GetUserDataAsync (a user record of other members: Disable, CardEntry, UserValidate); ClsRaltenix.UserDataAndInit.cs is built
        /// <summary>
        /// 取得User的資料(包含指紋)
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfoWithValue<UserInfo>> GetUserDataAsync()
        {
            ReturnedSaveFuncInfoWithValue<UserInfo> result = new ReturnedSaveFuncInfoWithValue<UserInfo>();
            result.value = new UserInfo();
            long userId = 1;
            try
            {
                ReturnedSaveFuncInfoWithValue<DeviceConnection> con = await GetRaltenixDeviceConnection();
                result.AddReturnedValue(con, ReturnedState.ReturnedSaveFuncInfo, "GetUserDataAsync", EntityInformation.ThisFilePath(), EntityInformation.CurrentLine());
                DeviceConnection eDeviceConnection = con.value;
                if (eDeviceConnection is null)
                {
                    result.state = ReturnedState.Project_GeneralFailure;
                    result.message = "(eDeviceConnection is null)";
                    return result;
                }

                object[] fparams = new object[2];

                // Scans user IDs 1 to 10000 one by one. The scan stops at the first ID whose
                // Disable is 0. result.value only ever holds the last user read, not a list of
                // users.
                for (ulong l = 1; l <= 10000; l++)
                {
                    UserId = l;
                    userId = (long)l;
                    // The fparams array is shared by several calls. Its slot 0 is read as a User
                    // here and later as a UserVerify. Its slot 1 is read as the fingerprint text.
                    // Each read depends on the call made just before it.
                    if ((bool)eDeviceConnection.Call(DeviceCommand.SUK_GetUserInfo, fparams, (object)null, (object)l))
                    {
                        UserInfo userInfo = ((User)fparams[0]).ToUserInfo();

                        //Disable : 使用者於機器設定時刪除
                        if (userInfo.Disable == 0)
                            break;

                        if (userInfo.CardNo != 0)
                        {
                            object[] fparams2 = new object[3]
                            {
                                (object)0,
                                (object)0,
                                (object)0
                            };
                            // The same card command is sent twice. The first reply supplies slot 1
                            // (CardEntry) and the second supplies slot 2 (CardUsageType). If a
                            // call fails, its field is set to 0.
                            userInfo.CardEntry = (!(bool)eDeviceConnection.Call(DeviceCommand.SUK_GetUserCardNo, fparams2, (object)null, (object)l)) ? 0 : (int)fparams2[1];
                            userInfo.CardUsageType = ((!(bool)eDeviceConnection.Call(DeviceCommand.SUK_GetUserCardNo, fparams2, (object)null, (object)l)) ? 0 : ((int)fparams2[2]));
                        }
                        if (userInfo.PassWord)
                        {
                            object[] fparams3 = new object[2]
                            {
                                (object)null,
                                (object)0
                            };
                            // PassWord stays true only when the terminal returns a password that
                            // is neither empty nor "0". The second call reads the relation type
                            // from slot 1.
                            userInfo.PassWord = ((!(bool)eDeviceConnection.Call(DeviceCommand.SUK_GetUserPassword, fparams3, (object)null, (object)l)) ? false : ((string)fparams3[0] != "" && (string)fparams3[0] != "0"));
                            userInfo.PrivilegeRelateType = ((!(bool)eDeviceConnection.Call(DeviceCommand.SUK_GetUserPassword, fparams3, (object)null, (object)l)) ? 0 : (int)fparams3[1]);
                        }
                        if ((bool)eDeviceConnection.Call(DeviceCommand.SUK_GetUserFP, fparams, (object)null, (object)l))
                        {
                            string fingerPrint = fparams[1].ToString().Trim();
                            if (fingerPrint.Length >= 32)
                            {
                                // Templates of 2808 characters or more are cut down to their last
                                // 2808 characters. After that, decoding returns null for anything
                                // under 2808 characters, and in that case no Fingerprint is
                                // assigned.
                                if (fingerPrint.Length >= 2808)
                                    fingerPrint = fingerPrint.Substring(fingerPrint.Length - 2808);
                                byte[] data = GetByteOffFingerprint(fingerPrint);
                                if (data != null)
                                    userInfo.Fingerprint = new Fingerprint(data.ToArray());
                            }
                        }
                        if ((bool)eDeviceConnection.Call(DeviceCommand.SUK_QueryUserValidateType, fparams, (object)null, (object)l))
                        {
                            Riss.Devices.UserVerify userVerify = (Riss.Devices.UserVerify)fparams[0];
                            userInfo.VerifyInfo = (new UserValidate(userVerify.No, userVerify.Type)).ToTransaction();
                        }

                        // Only terminals that list the ReservedField property support this call.
                        // Trailing NUL padding is removed from the value that comes back.
                        if (_currentDevice.Properties.Contains("ReservedField"))
                        {
                            object[] fparams4 = new object[1] { "" };
                            userInfo.ReservedField = !(bool)eDeviceConnection.Call(DeviceCommand.SUK_GetUserReserved, fparams4, null, l) ? "" : fparams4[0].ToString().Trim('\0');
                        }
                        result.value = userInfo;
                        result.message = $"Userid-{result.value.Id} 取得使用者資訊";
                    }
                }
                // State is set to OK once the loop finishes, even if no user matched.
                result.state = ReturnedState.CommandResultOK;
                result.debugMessage = $"UserId- {userId} 完成取得所有使用者資訊";

            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "GetUserDataAsync", EntityInformation.ThisFilePath(), EntityInformation.CurrentLine());
                result.debugMessage = ex.Message;
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetUserDataAsync", EntityInformation.ThisFilePath(), EntityInformation.CurrentLine());
            }
            return result;
        }
#endif


#if OTHER_VERSION // another version of SetUserDataAsync (a user record of other members: CardEntry, CardUsageType, UserValidate); ClsRaltenix.SetUserData.cs is built
        /// <summary>
        /// 設定User資料(包含指紋)
        /// </summary>
        /// <param name="userInfo">User資料物件</param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SetUserDataAsync(UserInfo userInfo)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            try
            {
                ReturnedSaveFuncInfoWithValue<DeviceConnection> con = await GetRaltenixDeviceConnection();
                result.AddReturnedValue(con, ReturnedState.ReturnedSaveFuncInfo, "SetUserDataAsync", EntityInformation.ThisFilePath(),
                    EntityInformation.CurrentLine());

                DeviceConnection eDeviceConnection = con.value;
                if (eDeviceConnection is null)
                {
                    result.state = ReturnedState.Project_GeneralFailure;
                    result.message = "(eDeviceConnection is null)";
                    return result;
                }

                result.message = $"Userid-{userInfo.Id} ";
                object[] fparams = new object[7]
                {
                     false,
                     0,
                     0,
                     0,
                     0,
                     false,
                     0
                };
                User obj = userInfo.ToSampleUser();
                bool issetuer = (bool)eDeviceConnection.Call(DeviceCommand.SUK_SetUserInfo, null, obj, userInfo.Id);
                // Only when the basic record is stored are the card, password and fingerprint
                // written. Otherwise the call is reported as a device failure.
                if (issetuer)
                {
                    //CardUsageType 和 PrivilegeRelateType 有2種可能的值：
                    //(1)卡: PrivilegeRelateType=卡, CareUsageType=卡類別
                    //(2)密碼: PrivilegeRelateType=密碼, CaredUsageType=2
                    UInt32 number = userInfo.CardNo;
                    if (userInfo.CardUsageType == UsageType.CardOrPassword || userInfo.CardUsageType == UsageType.Card)
                    {
                        object[] fparams2 = new object[3]
                        {
                             0,
                             Convert.ToInt32(Riss.Devices.StatusType.Suk.UserCardNo),
                             0
                        };
                        // Asks the terminal for its card-number status. The answer in slot 2
                        // (result2) decides which card slots, 1 to 3, get written, and it is also
                        // passed on to SetUserFunction.
                        eDeviceConnection.Call(DeviceCommand.SUK_GetDeviceStatus, fparams2, null, userInfo.Id);
                        int result2 = (int)fparams2[2];

                        if (userInfo.CardUsageType == UsageType.CardOrPassword)
                        {
                            // When card or password is allowed, a card number of 65535 or more is
                            // replaced with 0 before being written.
                            if (number >= 65535)
                                number = 0U;
                            eDeviceConnection.Call(DeviceCommand.SUK_SetUserCardNo, true, number, 1);
                            if (result2 < 3)
                                eDeviceConnection.Call(DeviceCommand.SUK_SetUserCardNo, true, number, 2);
                            if (result2 < 5)
                                eDeviceConnection.Call(DeviceCommand.SUK_SetUserCardNo, true, number, 3);
                        }
                        else if (result2 < 3)
                            eDeviceConnection.Call(DeviceCommand.SUK_SetUserCardNo, true, number, 2);
                        // This array replaces the placeholder above. Slot 2 holds the privilege,
                        // slot 3 the group and slot 6 the card status. SetUserFunction is only
                        // sent if the read succeeds first.
                        fparams = new object[7]
                        {
                             false,
                             0,
                             Convert.ToInt32(userInfo.Privilege),
                             userInfo.Group,
                             0,
                             false,
                             result2
                        };
                        bool re = (bool)eDeviceConnection.Call(DeviceCommand.SUK_GetUserFunction, fparams, null, userInfo.Id);
                        if (re)
                        {
                            fparams[2] = Convert.ToInt32(userInfo.Privilege);
                            fparams[3] = userInfo.Group;
                            fparams[6] = result2;
                            re = (bool)eDeviceConnection.Call(DeviceCommand.SUK_SetUserFunction, fparams, null, userInfo.Id);
                        }
                    }
                    else
                    {
                        object[] fparams3 = new object[2]
                        {
                             "",
                             1
                        };
                        eDeviceConnection.Call(DeviceCommand.SUK_GetUserPassword, fparams3, null, userInfo.Id);
                        int privilegeRelateType = (int)fparams3[1];
                        string text = fparams3[0].ToString().Trim();
                        // The existing password is written back to slot 1 when the terminal
                        // reports type 3, and to slot 2 when it reports type 5. Any other type
                        // leaves it unchanged.
                        if (privilegeRelateType == 3)
                            eDeviceConnection.Call(DeviceCommand.SUK_SetUserPassword, true, text, 1, userInfo.Id);
                        else if (privilegeRelateType == 5)
                            eDeviceConnection.Call(DeviceCommand.SUK_SetUserPassword, true, text, 2, userInfo.Id);
                        fparams = new object[7]
                        {
                             false,
                             privilegeRelateType,
                             Convert.ToInt32(userInfo.Privilege),
                             Convert.ToInt32(userInfo.Group),
                             userInfo.Time_Zone1,
                             userInfo.Time_Zone2,
                             true
                        };
                        // If the write is refused, the current function settings are read back
                        // into fparams.
                        bool re = (bool)eDeviceConnection.Call(DeviceCommand.SUK_SetUserFunction, fparams, null, userInfo.Id);
                        if (!re)
                        {
                            re = (bool)eDeviceConnection.Call(DeviceCommand.SUK_GetUserFunction, fparams, null, userInfo.Id);
                        }
                    }
                    if (userInfo.Fingerprint.FingerPrintCollection.Length > 0)
                    {
                        string fingerprintString = GetFingerprintString(userInfo.Fingerprint.FingerPrintCollection);
                        // Templates that encode to fewer than 2776 characters are rejected. They
                        // mark the result as a ProjectFailure, and that later removes the user.
                        if (!string.IsNullOrEmpty(fingerprintString) &&(fingerprintString.Length >= 2776))
                        {
                            // All stored prints are deleted first (index -1), so a new template
                            // never sits next to stale ones.
                            eDeviceConnection.Call(DeviceCommand.SUK_DeleteUserFP, true, userInfo.Id, -1);
                            // On the sb100 path, a string that is not 2816 characters long is
                            // decoded again and re-encoded. Only the length check runs on it, and
                            // nothing is sent to the terminal in this branch.
                            if (_sb100 && fingerprintString.Length != 2816)
                            {
                                userInfo.Fingerprint.FingerPrintCollection = new byte[] { };
                                byte[] byteOffFingerprint = GetByteOffFingerprint(fingerprintString);
                                if (byteOffFingerprint != null)
                                    userInfo.Fingerprint = new Fingerprint(byteOffFingerprint);
                                string fingerprintString2 = GetFingerprintString(userInfo.Fingerprint.FingerPrintCollection);
                                if ((fingerprintString2.Length != 2816))
                                {
                                    result.state = ReturnedState.ProjectFailure;
                                    result.message += "轉換後的指紋非2808";
                                }
                            }
                            else
                            {
                                //保留欄位啟用時設定保留欄位
                                //ZD2911為AC機器ZDC無 ReservedField
                                if (_currentDevice.Properties.Contains("ReservedField"))
                                {
                                    eDeviceConnection.Call(DeviceCommand.SUK_SetUserReserved, true, userInfo.ReservedField, userInfo.Id);
                                }
                                // The template attributes are corrected for the detected terminal
                                // family before the upload.
                                userInfo.Fingerprint.CorrectFingerprintAttribute(_sb100);
                                object[] fparams4 = new object[4]
                                {
                                     userInfo.Id,
                                     0,
                                     userInfo.Fingerprint.FingerPrintCollection,
                                     userInfo.Fingerprint.Flag
                                };
                                bool re = (bool)eDeviceConnection.Call(DeviceCommand.SUK_SetUserFP, true, fparams4, 0, userInfo.Id);
                                if (!re)
                                {
                                    result.state = ReturnedState.DeviceFailure;
                                    result.message += "無法設置" + userInfo.Fingerprint.FingerPrintCollection.Length + "位元組的指紋資訊\r\n";
                                }
                            }
                        }
                        else
                        {
                            result.state = ReturnedState.ProjectFailure;
                            result.message += "轉換後的指紋非2808";
                        }
                    }
                    // A user whose fingerprint could not be stored is deleted again. This way the
                    // terminal does not keep a half-written record.
                    if (result.state == ReturnedState.ProjectFailure)
                    {
                        eDeviceConnection.Call(DeviceCommand.DeleteEnrollUser, true, userInfo.Id, obj.Privilege);
                        result.message += "因為無法設置正確的指紋資訊 設置使用者作業取消\r\n";
                    }
                    if (result.state == ReturnedState.DeviceFailure)
                    {
                        eDeviceConnection.Call(DeviceCommand.DeleteEnrollUser, true, userInfo.Id, obj.Privilege);
                        result.message += "因為無法設置正確的指紋資訊 設置使用者作業取消\r\n";
                    }
                }
                else
                {
                    result.state = ReturnedState.DeviceFailure;
                    result.message += "無法設置使用者基本資訊";
                }
                // The terminal is always told to refresh, even after a failure, so that any
                // deletes and writes take effect.
                eDeviceConnection.Call(DeviceCommand.RefreshData, true);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "SetUserDataAsync", EntityInformation.ThisFilePath(),
                    EntityInformation.CurrentLine());
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SetUserDataAsync", EntityInformation.ThisFilePath(), EntityInformation.CurrentLine());
            }

            return result;
        }
#endif

        /// <summary>
        /// Returns true when the model string contains any of the listed codes. The match is
        /// case-sensitive, and a null or empty model gives false.
        /// </summary>
        private bool IsZd100(string model)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(model))
            {
                if (model.Contains("SB2880") || model.Contains("ZD2880") || model.Contains("ZD120SD") ||
                    model.Contains("ZD100SD") || model.Contains("ZD30SD") || model.Contains("ZD20SD") ||
                    model.Contains("ZD10XSD") || model.Contains("ZD10SD") || model.Contains("U260") ||
                    model.Contains("ZD2900") || model.Contains("SB2900") || model.Contains("ZD121"))
                {
                    result = true;
                }
                else if (model.Contains("ZD2F2") || model.Contains("AC"))
                    result = true;
                else if (model.Contains("ZD132") || model.Contains("ZD120"))
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// 是否ZD120或ZD121
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsZd101(string model)
        {
            // True only for models that contain both "ZD2F2" and "V" and whose last two characters
            // form a number of 3 or more, as in "…V03" → 3 → true. If those two characters are not
            // a number, the error is logged and the method returns false.
            if (!string.IsNullOrEmpty(model))
            {
                if (model.Contains("ZD2F2") && model.Contains("V"))
                {
                    try
                    {
                        return Convert.ToInt32(model.Substring(model.Length - 2, 2)) >= 3;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex, "", "IsZd101", EntityInformation.ThisFilePath(),
                            EntityInformation.CurrentLine());
                    }
                }
            }
            return false;
        }

        private bool IsZd2910(string model)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(model))
            {

                if (model.Contains("ZDC20") || model.Contains("ZDC30") || model.Contains("ZDC50") ||
                    model.Contains("ZDC60") || model.Contains("ZDC80") || model.Contains("ZDC90") || model.Contains("2910"))
                {

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Upper-cases the model first, so this check, unlike the others, ignores case.
        /// </summary>
        private bool IsZd3000(string mode)
        {
            string text = mode?.ToUpper();
            bool result = false;
            if (!string.IsNullOrEmpty(text) && (text.Contains("ZDC") || text.Contains("CMI800") || text.Contains("CMI820") || text.Contains("AC")))
            {
                result = true;
            }
            return result;
        }

        // Set State   
        private void UsbConnection(int deviceNumber, string password)
        {
            try
            {
                _communocationType = CommunicationType.Usb;
                _deviceNumber = deviceNumber;
                _password = password;
                _ip = DefaultIp;
                _port = DefaultPort;
                _serialPort = DefaultSerialPort;
                _baudRate = DefaultBaudRate;
            }
            catch
            {
                _communocationType = CommunicationType.Usb;
                _deviceNumber = DefaultDeviceNumber;
                _password = DefaultPassword;
                _ip = DefaultIp;
                _port = DefaultPort;
                _serialPort = DefaultSerialPort;
                _baudRate = DefaultBaudRate;
            }
        }
        private void SerialConnection(int deviceNumber, string password, int comX, int baudRate)
        {
            try
            {
                _communocationType = CommunicationType.Serial;
                _deviceNumber = deviceNumber;
                _password = password;
                _ip = DefaultIp;
                _port = DefaultPort;
                _serialPort = comX;
                _baudRate = baudRate;
            }
            catch
            {
                _communocationType = CommunicationType.Usb;
                _deviceNumber = DefaultDeviceNumber;
                _password = DefaultPassword;
                _ip = DefaultIp;
                _port = DefaultPort;
                _serialPort = DefaultSerialPort;
                _baudRate = DefaultBaudRate;
            }
        }

        /// <summary>
        /// A port of 0 or less leaves _port as it was. A port that is not numeric throws, and that
        /// resets every setting to the USB defaults.
        /// </summary>
        private void TcpIpConnection(int deviceNumber, string password, string ip, string port)
        {
            try
            {
                _communocationType = CommunicationType.TcpIp;
                _deviceNumber = deviceNumber;
                _password = password;
                _ip = ip;
                if (Convert.ToInt32(port) > 0)
                    _port = port;
                _serialPort = DefaultSerialPort;
                _baudRate = DefaultBaudRate;
            }
            catch
            {
                _communocationType = CommunicationType.Usb;
                _deviceNumber = DefaultDeviceNumber;
                _password = DefaultPassword;
                _ip = DefaultIp;
                _port = DefaultPort;
                _serialPort = DefaultSerialPort;
                _baudRate = DefaultBaudRate;
            }
        }



        /// <summary>
        /// Turns a hex string back into a template of 1404 bytes (Arm9Size). It reads exactly 351
        /// groups of 8 hex characters, which is 2808 characters, so any characters after that are
        /// ignored. It returns null when the input is too short or a group is not valid hex.
        /// </summary>
        private byte[] GetByteOffFingerprint(string fingerPrint)
        {
            try
            {
                //2808 + 8
                if (fingerPrint.Length < 2808)
                    return null;

                // 機種 Arm9
                int fpsize = _sb100 ? Arm7Size : Arm9Size;
                List<byte> data = new List<byte>();
                // Each group of 8 hex digits becomes one Int32, which BitConverter writes in
                // machine byte order. On the little-endian platforms .NET Framework runs on,
                // "0000000A" becomes the bytes 0A 00 00 00. 351 groups × 4 bytes gives 1404 bytes.
                for (int index = 0; index < 351; index++)
                {
                    data.AddRange(BitConverter.GetBytes(Convert.ToInt32(fingerPrint.Substring(index * 8, 8), 16)));
                }
                return data.ToArray();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetByteOffFingerprint", EntityInformation.ThisFilePath(),
                    EntityInformation.CurrentLine());
                return null;
            }
        }

        /// <summary>
        /// The reverse of GetByteOffFingerprint. A 1404-byte template gives 351 words, which is
        /// 2808 hex characters. Any longer array skips its first 8 bytes and its last 4. For
        /// example, a 1416-byte array runs from word 2 up to (1416-4)/4 = 353, which is again 351
        /// words and 2808 characters. Arrays shorter than 1404 bytes, or null, return an empty
        /// string.
        /// </summary>
        private string GetFingerprintString(byte[] data)
        {
            if (data == null || data.Length < Arm9Size)
                return string.Empty;
            // 機種 Arm9 9500
            int length = data.Length;
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            int start = length == Arm9Size ? 0 : 2;
            int end = length == Arm9Size ? length / 4 : (length - 4) / 4;
            for (int f = start; f < end; f++)
            {
                // PadLeft keeps every word exactly 8 characters wide. GetByteOffFingerprint slices
                // the string at fixed 8-character steps, so the width must not vary.
                strBuilder.Append(BitConverter.ToInt32(data, f * 4).ToString("X").PadLeft(8, '0'));
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Re-enables the terminal before closing, so it is not left locked for local use. The
        /// result of the enable call is not checked.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CloseDeviceAsync()
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            try
            {
                ReturnedSaveFuncInfoWithValue<DeviceConnection> con = await GetRaltenixDeviceConnection();
                result.AddReturnedValue(con, ReturnedState.ReturnedSaveFuncInfo, "CloseDeviceAsync", EntityInformation.ThisFilePath(),
                    EntityInformation.CurrentLine());
                DeviceConnection eDeviceConnection = con.value;
                bool enabled = eDeviceConnection.SetProperty(DeviceProperty.Enable, null, _currentDevice, 1);
                eDeviceConnection.Close();
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "", "CloseDeviceAsync", EntityInformation.ThisFilePath(),
                    EntityInformation.CurrentLine());
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "CloseDeviceAsync", EntityInformation.ThisFilePath(), EntityInformation.CurrentLine());
            }
            return result;
        }


              #endregion
    }
}
