/*
 * Reads one user's enrolled data from the device into a UserInfo, builds a device descriptor from
 * the class's connection fields, and finds the lowest user id that is not in use. GetUserDataAsync
 * opens the device and checks that UserId exists. It then runs a chain of GetProperty reads that
 * all share the _currentUser, _extraData, _userInfo and _systemStatus fields, and closes the
 * device at the end. NewUserIdAsync relies on UserCheckAsync alone and probes ids in ascending
 * order. Each method gathers the results of the calls it makes into one
 * ReturnedSaveFuncInfoWithValue, and exceptions raised in its try block are logged and recorded
 * there.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZDC2911;
using Riss.Devices;
using TimeAttendanceDAL.Utility;
using PacketParser.BusinessLayer;
using BackUpDLL;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix
    {
        /// <summary>
        /// Reads one user's enrolled data in separate GetProperty calls: ten finger slots, then the
        /// enroll types in userRecordNumb and passwordRecordNumb, then the user name and the
        /// privilege. Each call gets a new User and a reset _extraData, so nothing left over from
        /// the previous read can be mistaken for this one's result. If a read fails, only its own
        /// field is blanked and the remaining reads still run. An exception stops the remaining
        /// reads, the catch closes the device, and whatever _userInfo holds at that moment is
        /// returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<UserInfo>> GetUserDataAsync()
        {
            // Collects the outcome of every open, check, connection and close call through
            // AddReturnedValue; its value is set to _userInfo only at the end, on both the normal
            // and the exception path.
            var returnedVal = new ReturnedSaveFuncInfoWithValue<UserInfo>();
            // These constants are cast to EnrollType for the reads after the finger loop: 10 feeds
            // Password, 11 feeds CardId, and 31 goes with the user name read. The loop's own
            // values 0 to 9 lie below all three.
            const int userRecordNumb = 10;
            const int cardRecordNumb = 31;
            const int passwordRecordNumb = 11;
            // Fallback for the privilege read. It starts at 3, which the final switch maps to
            // Undefine, and it is overwritten by whichever of the type 10 and type 11 reads
            // succeeds; when both succeed, the type 11 value is kept.
            int privilege = 3;

            // Status and UserInfo are reset on entry because both are instance fields; without the
            // reset, data from an earlier user could come back under this UserId.
            _systemStatus = Systemcase.NotReady;
            _userInfo = new UserInfo();
            try
            {
                var retValue = await OpenDeviceAsync();
                returnedVal.AddReturnedValue(retValue);
                var isOpen = retValue.value;
                // If the open fails, no read runs, the status is set back to NotReady and no close
                // is attempted on this path.
                if (isOpen)
                {
                    // check user
                    _systemStatus = Systemcase.NoData;
                    // The status stays NoData if the user exists but none of the reads below
                    // succeeds, because only a successful read sets UserExist.
                    var retValue2 = await UserCheckAsync((long)this.UserId);
                    returnedVal.AddReturnedValue(retValue2);
                    var isExist = retValue2.value;
                    if (isExist)
                    {
                        // Each pass reads one finger slot, using the loop index as the EnrollType,
                        // so slot 0 fills Finger1 and slot 9 fills Finger10.
                        for (int loop = 0; loop < 10; loop++)
                        {
                            // A fresh User per read keeps data returned for the previous slot out
                            // of this one.
                            _currentUser = new User
                            {
                                DIN = UserId
                            };
                            var enrollInfo = new Enroll
                            {
                                DIN = UserId,
                                EnrollType = (EnrollType)loop,
                                Fingerprint = null,
                            };
                            // The User holds just this one enroll, so Enrolls[0] after the call
                            // refers to the slot being read.
                            _currentUser.Enrolls.Add(enrollInfo);
                            // _extraData is cleared before every read because GetProperty receives
                            // it by ref and may fill it.
                            _extraData = null;
                            // A connection is fetched again before each read and used as returned;
                            // any exception from it or from GetProperty jumps to the catch and
                            // skips every remaining read.
                            var returnedVal01 = await GetRaltenixDeviceConnection();
                            returnedVal.AddReturnedValue(returnedVal01);
                            var deviceConnection = returnedVal01.value;
                            // _currentUser is passed by ref, so the device's answer replaces or
                            // fills it in place, and the result is read from it afterwards.
                            var isUserDataGot = deviceConnection.GetProperty(UserProperty.BasicSetting, null, ref _currentUser, ref _extraData);
                            if (isUserDataGot)
                            {
                                // Example: a successful read with loop at 3 converts the returned
                                // fingerprint with GetFingerprintString and stores it in Finger4.
                                switch (loop)
                                {
                                    case 0:
                                        {
                                            _userInfo.Finger1 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                    case 1:
                                        {
                                            _userInfo.Finger2 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                    case 2:
                                        {
                                            _userInfo.Finger3 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                    case 3:
                                        {
                                            _userInfo.Finger4 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                    case 4:
                                        {
                                            _userInfo.Finger5 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                    case 5:
                                        {
                                            _userInfo.Finger6 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                    case 6:
                                        {
                                            _userInfo.Finger7 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                    case 7:
                                        {
                                            _userInfo.Finger8 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                    case 8:
                                        {
                                            _userInfo.Finger9 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                    case 9:
                                        {
                                            _userInfo.Finger10 =
                                                GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        }
                                }

                                // Any single successful read marks the user as existing, even when
                                // other slots fail.
                                _systemStatus = Systemcase.UserExist;
                            }
                            else
                            {
                                // A failed finger slot is set to an empty string, while a failed
                                // password, card or name read below leaves null, so callers see
                                // the two cases differently.
                                switch (loop)
                                {
                                    case 0:
                                        {
                                            _userInfo.Finger1 = string.Empty;
                                            break;
                                        }
                                    case 1:
                                        {
                                            _userInfo.Finger2 = string.Empty;
                                            break;
                                        }
                                    case 2:
                                        {
                                            _userInfo.Finger3 = string.Empty;
                                            break;
                                        }
                                    case 3:
                                        {
                                            _userInfo.Finger4 = string.Empty;
                                            break;
                                        }
                                    case 4:
                                        {
                                            _userInfo.Finger5 = string.Empty;
                                            break;
                                        }
                                    case 5:
                                        {
                                            _userInfo.Finger6 = string.Empty;
                                            break;
                                        }
                                    case 6:
                                        {
                                            _userInfo.Finger7 = string.Empty;
                                            break;
                                        }
                                    case 7:
                                        {
                                            _userInfo.Finger8 = string.Empty;
                                            break;
                                        }
                                    case 8:
                                        {
                                            _userInfo.Finger9 = string.Empty;
                                            break;
                                        }
                                    case 9:
                                        {
                                            _userInfo.Finger10 = string.Empty;
                                            break;
                                        }
                                }
                            }
                        }

                        // Second stage: enroll type 10 with BasicSetting; the Password of the
                        // returned enroll becomes the user's password.
                        _currentUser = new User
                        {
                            DIN = UserId
                        };
                        var enrollInfoForPwd = new Enroll
                        {
                            DIN = UserId,
                            EnrollType = (EnrollType)userRecordNumb,
                            Fingerprint = null
                        };
                        _currentUser.Enrolls.Add(enrollInfoForPwd);
                        _extraData = null;
                        var returnedVal02 = await GetRaltenixDeviceConnection();
                        returnedVal.AddReturnedValue(returnedVal02);
                        var deviceConnectionV02 = returnedVal02.value;
                        var isPwdDataGot = deviceConnectionV02.GetProperty(UserProperty.BasicSetting, null, ref _currentUser, ref _extraData);
                        if (isPwdDataGot)
                        {
                            _userInfo.Password = _currentUser.Enrolls[0].Password;
                            // The privilege from this read is kept only for the fallback used when
                            // the dedicated privilege read fails.
                            privilege = _currentUser.Privilege;
                            _systemStatus = Systemcase.UserExist;
                        }
                        else
                        {
                            _userInfo.Password = null;
                        }

                        // Third stage: enroll type 11 with BasicSetting; the CardID of the
                        // returned enroll becomes CardId, whatever the local variable names
                        // suggest.
                        _currentUser = new User
                        {
                            DIN = UserId
                        };
                        var enrollInfoForPasswd = new Enroll
                        {
                            DIN = UserId,
                            EnrollType = (EnrollType)passwordRecordNumb,
                            Fingerprint = null,
                        };
                        _currentUser.Enrolls.Add(enrollInfoForPasswd);
                        _extraData = null;
                        var returnedVal03 = await GetRaltenixDeviceConnection();
                        returnedVal.AddReturnedValue(returnedVal03);
                        var deviceConnectionV03 = returnedVal03.value;
                        var isPasswordGot = deviceConnectionV03.GetProperty(UserProperty.BasicSetting, null, ref _currentUser, ref _extraData);
                        if (isPasswordGot)
                        {
                            _userInfo.CardId = _currentUser.Enrolls[0].CardID;
                            // If the type 10 read also succeeded, this value replaces its
                            // privilege in the fallback.
                            privilege = _currentUser.Privilege;
                            _systemStatus = Systemcase.UserExist;
                        }
                        else
                        {
                            _userInfo.CardId = null;
                        }


                        // Fourth stage: enroll type 31 sent with the UserName property and false
                        // as the second argument; only UserName is taken from the result.
                        _currentUser = new User
                        {
                            DIN = UserId
                        };
                        var enrollInfoForQRCode = new Enroll
                        {
                            DIN = UserId,
                            EnrollType = (EnrollType)cardRecordNumb,
                            Fingerprint = null
                        };
                        _currentUser.Enrolls.Add(enrollInfoForQRCode);
                        _extraData = null;
                        var returnedVal04 = await GetRaltenixDeviceConnection();
                        returnedVal.AddReturnedValue(returnedVal04);
                        var deviceConnectionV04 = returnedVal04.value;
                        var isCardIdGot = deviceConnectionV04.GetProperty(UserProperty.UserName, false, ref _currentUser, ref _extraData);
                        if (isCardIdGot)
                        {
                            _userInfo.UserName = _currentUser.UserName;
                            _systemStatus = Systemcase.UserExist;
                        }
                        else
                        {
                            _userInfo.UserName = null;
                        }

                        // Last stage: enroll type 0 with the Privilege property; this read's
                        // privilege takes priority over the fallback.
                        _currentUser = new User
                        {
                            DIN = UserId
                        };
                        var enrollInfoForUserName = new Enroll
                        {
                            DIN = UserId,
                            EnrollType = 0,
                            Fingerprint = null
                        };
                        _currentUser.Enrolls.Add(enrollInfoForUserName);
                        _extraData = null;
                        var returnedVal05 = await GetRaltenixDeviceConnection();
                        returnedVal.AddReturnedValue(returnedVal05);
                        var deviceConnectionV05 = returnedVal05.value;
                        var isUserNameGot = deviceConnectionV05.GetProperty(UserProperty.Privilege, null, ref _currentUser, ref _extraData);
                        if (isUserNameGot)
                        {
                            // Device codes 0, 1 and 2 map to User, Manager and SuperManeger; every
                            // other code becomes Undefine.
                            switch (_currentUser.Privilege)
                            {
                                case 0:
                                    {
                                        _userInfo.Privilege = UserPrivilege.User;
                                        break;
                                    }
                                case 1:
                                    {
                                        _userInfo.Privilege = UserPrivilege.Manager;
                                        break;
                                    }
                                case 2:
                                    {
                                        _userInfo.Privilege = UserPrivilege.SuperManeger;
                                        break;
                                    }
                                default:
                                    {
                                        _userInfo.Privilege = UserPrivilege.Undefine;
                                        break;
                                    }
                            }
                            _systemStatus = Systemcase.UserExist;
                        }
                        else
                        {
                            // Example: the privilege read fails, the type 10 read failed, and the
                            // type 11 read returned 1, so the fallback gives Manager. If neither
                            // earlier read succeeded, privilege is still 3 and gives Undefine.
                            switch (privilege)
                            {
                                case 0:
                                    {
                                        _userInfo.Privilege = UserPrivilege.User;
                                        break;
                                    }
                                case 1:
                                    {
                                        _userInfo.Privilege = UserPrivilege.Manager;
                                        break;
                                    }
                                case 2:
                                    {
                                        _userInfo.Privilege = UserPrivilege.SuperManeger;
                                        break;
                                    }
                                default:
                                    {
                                        _userInfo.Privilege = UserPrivilege.Undefine;
                                        break;
                                    }
                            }

                        }
                    }
                    else
                    {
                        // No reads are made, so every field of _userInfo keeps its default value
                        // from the new UserInfo.
                        _systemStatus = Systemcase.UserNotExist;
                    }

                    // The device is closed here on the normal path; after an exception thrown
                    // while it is open, the catch closes it.
                    var retValue3 = await CloseDeviceAsync();
                    returnedVal.AddReturnedValue(retValue3);
                }
                else
                {
                    _systemStatus = Systemcase.NotReady;
                }
            }
            catch (Exception ex)
            {
                // An exception from any step, including the open itself, lands here; fields read
                // before it keep their values, and later ones keep their defaults.
                returnedVal.AddReturnedValue(ex, "", "GetUserDataAsync");
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // The close runs here even when the exception came from OpenDeviceAsync, before
                // the device was known to be open.
                returnedVal.AddReturnedValue(await CloseDeviceAsync());
            }

            // Callers get _userInfo on every path, so they must check _systemStatus or the
            // recorded results to tell a full read from a partial or empty one.
            returnedVal.value = _userInfo;
            return returnedVal;
        }

        /// <summary>
        /// Fills a Riss.Devices.Device from the class's connection fields, with the model taken
        /// from the argument; nothing is awaited, so the task is already complete when returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Riss.Devices.Device>> InitRaltenixDeviceAsync(string mode)
        {
            var returnedVal = new ReturnedSaveFuncInfoWithValue<Riss.Devices.Device>();
            var deviceInfo = new Riss.Devices.Device();
            try
            {
                deviceInfo.Model = mode;
                deviceInfo.DN = _deviceNumber;
                deviceInfo.IpAddress = _ip;
                deviceInfo.Password = _password;
                // _port is converted at this point, so a conversion exception here leaves Model,
                // DN, IpAddress and Password set and Baudrate, SerialPort and CommunicationType at
                // their defaults.
                deviceInfo.IpPort = Convert.ToInt32(_port);
                deviceInfo.Baudrate = _baudRate;
                deviceInfo.SerialPort = _serialPort;
                deviceInfo.CommunicationType = _communocationType;
                returnedVal.value = deviceInfo;
            }
            catch (Exception ex)
            {
                // The partially filled descriptor is still returned, so a caller gets a value even
                // on failure and must inspect the recorded exception.
                returnedVal.value = deviceInfo;
                returnedVal.AddReturnedValue(ex, "", "InitRaltenixDeviceAsync");
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // Besides logging, a failure shows an error message box tied to this instance's
                // ContextGuid.
                Utility.MessageBoxShowError("Device Initial Fail", this.ContextGuid);
            }
            return returnedVal;
        }

        /// <summary>
        /// Returns the lowest id from 1 to 65535 that UserCheckAsync reports as not existing,
        /// paired with a flag saying whether such an id was found.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Tuple<bool, ulong>>> NewUserIdAsync()
        {
            var returnedVal = new ReturnedSaveFuncInfoWithValue<Tuple<bool, ulong>>();

            // True only after a free id is found; despite its name it does not mean the id is
            // zero.
            var isZero = false;
            ulong userId = 0;

            try
            {
                // Ids are probed one device call at a time. Example: if ids 1 and 2 exist and 3
                // does not, the loop stops at 3 after three checks, and the result is (true, 3).
                for (long loop = 1; loop < 65536; loop++)
                {
                    var retValue = await UserCheckAsync(loop);
                    // Every probe's result is appended, so a long scan adds up to 65535 entries to
                    // returnedVal.
                    returnedVal.AddReturnedValue(retValue);
                    var isExist = retValue.value;
                    if (!isExist)
                    {
                        userId = (ulong)loop;
                        isZero = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                returnedVal.AddReturnedValue(ex, "", "NewUserIdAsync");
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // (false, 0) means that every id from 1 to 65535 exists or that an exception stopped
            // the scan before a free id was found; a caller must check the flag before using the
            // id.
            returnedVal.value = new Tuple<bool, ulong>(isZero, userId);
            return returnedVal;
        }
    }
}
