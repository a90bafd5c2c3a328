/*
 * Reads the users and the punch records from a fingerprint time-attendance device through one
 * DeviceConnection, cached in the shared fields _eDeviceConnection and _currentDevice.
 * GetRaltenixDeviceConnection builds the device and the connection on first use and hands back the
 * cached connection after that. Both reading methods reach it after OpenDeviceAsync.
 * GetAllUserDataAsync asks the device how many users it holds, probes ids until it has found that
 * many, then queries fingerprints, password, card, name and privilege for each user, closing and
 * reopening the device between users. GetRecordDataAsync pulls the record list and keeps only
 * records that match an employee, and every method gathers statuses and caught exceptions into a
 * ReturnedSaveFuncInfoWithValue instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Attendance.Entities;

using Riss.Devices;
using Serilog;
using Serilog.Events;
using Serilog.Formatting.Json;

namespace TimeAttendanceDevices.Raltenix
{
    /// <summary>
    /// 衝擊指紋機器
    /// 型號:ZD-100, ZD-100 Plus
    /// </summary>
    public partial class ClsRaltenix : IHasContext
    {
        #region 取得使用者資料

        /// <summary>
        /// 取得設備內所有使用者資料
        /// </summary>
        /// <returns>ReturnedSaveFuncInfoWithValue: List of UserInfo</returns>
        public async Task<ReturnedSaveFuncInfoWithValue<List<UserInfo>>> GetAllUserDataAsync()
        {
            // Every sub-call's status is merged into this result through AddReturnedValue. Its
            // value is set to _userinfos at ExitSub on each path, so a caller receives the users
            // read before any failure, or an empty list.
            ReturnedSaveFuncInfoWithValue<List<UserInfo>> returnedValue = new ReturnedSaveFuncInfoWithValue<List<UserInfo>>();
            int _iUser = 0;
            int _iCount = 0;
            // The default of 4 lands in the Undefine branch of the privilege mapping. It is not
            // reset for each user, so the fallback after a failed privilege query uses the last
            // value that any earlier password or card lookup returned.
            int _iPrivilege = 4;
            DeviceConnection _myConn;
            long _UntestedUserId = 0;
            byte[] _byUserFinger;
            bool[] _isUserExist;
            Enroll _enroll;
            List<UserInfo> _userinfos = new List<UserInfo>();
            // _systemStatus is shared class state. It moves through NotReady, NotAllUser,
            // UserExist and DataRead, or to NoData when the capacity reply is not four bytes.
            _systemStatus = Systemcase.NotReady;
            try
            {
                #region 開啟裝置

                ReturnedSaveFuncInfoWithValue<bool> __returnedSaveFuncInfoBool = await OpenDeviceAsync();
                returnedValue.AddReturnedValue(__returnedSaveFuncInfoBool);

                // On a failed open the goto jumps straight to ExitSub, past both CloseDeviceAsync
                // calls, and an empty list is returned.
                if (!__returnedSaveFuncInfoBool.value)
                {
                    goto ExitSub;
                }
                #endregion
                #region 取得設備連線
                // _extraProperty is a shared field that selects the user counter for the capacity
                // query below, so it has to be set before that call.
                _extraProperty = DeviceZd100Status.Users;
                var __returnedDeviceConnection = await GetRaltenixDeviceConnection();
                returnedValue.AddReturnedValue(__returnedDeviceConnection);

                _myConn = __returnedDeviceConnection.value;
                #endregion
                // The device writes its answer into the shared _extraData by ref, and the cast on
                // the next line expects a byte array there.
                _myConn.GetProperty(DeviceProperty.Capacity, _extraProperty, ref _currentDevice, ref _extraData);
                _byUserFinger = (byte[])_extraData;
                // Only a reply of exactly four bytes is read as the user count, in the machine's
                // byte order as BitConverter reads it. Any other length is treated as no data and
                // skips both scans.
                if (_byUserFinger.Length == 4)
                {
                    _iCount = BitConverter.ToInt32(_byUserFinger, 0);
                    _systemStatus = Systemcase.NotAllUser;
                    // The array is indexed directly by user id, so ids 1 through 65534 fit and
                    // slot 0 is never used.
                    _isUserExist = new bool[65535];
                    // Starting at 1 makes the post-increment test stop on the count-th found user.
                    // With _iCount = 3, the hits compare 1>=3, 2>=3 and then 3>=3, which breaks.
                    // With _iCount = 0, the first hit already breaks.
                    _iUser = 1;

                    #region 取得最大使用者編號,取得使用者資料
                    //取得最大使用者編號
                    for (_UntestedUserId = 1; _UntestedUserId < 65535; _UntestedUserId++)
                    {
                        // Each probe is one device round trip, so sparse or high ids can mean up
                        // to 65534 calls before the count is reached.
                        ReturnedSaveFuncInfoWithValue<bool> __bool = await UserCheckAsync(_UntestedUserId);
                        returnedValue.AddReturnedValue(__bool);

                        if (__bool.value)
                        {
                            _isUserExist[_UntestedUserId] = true;
                            if (_iUser++ >= _iCount)
                            {
                                break;
                            }
                        }
                        else
                        {
                            _isUserExist[_UntestedUserId] = false;
                        }
                    }
                    // The value is reset to zero because from here on it serves as both the
                    // insertion index and the number of users read so far.
                    _iUser = 0;
                    //取得使用者資料
                    for (_UntestedUserId = 1; _UntestedUserId < 65535; _UntestedUserId++)
                    {
                        // Only ids marked true in the first pass are read. Ids past the point
                        // where that scan stopped keep the array default of false.
                        if (_isUserExist[_UntestedUserId])
                        {
                            // UserId is a shared field, and every query object below copies it
                            // into DIN.
                            UserId = (ulong)_UntestedUserId;
                            _userInfo = new UserInfo();
                            _userInfo.Id = _UntestedUserId;
                            // The loop index is cast to EnrollType, and the same index selects the
                            // FingerN property, so index 0 fills Finger1 and index 9 fills
                            // Finger10.
                            for (int i = 0; i < 10; i++)
                            {
                                // A fresh User with a single Enroll is built for each query
                                // because GetProperty fills it by ref and the answer is read back
                                // from Enrolls[0].
                                _currentUser = new Riss.Devices.User();
                                _currentUser.DIN = UserId;
                                _enroll = new Enroll();
                                _enroll.DIN = UserId;
                                _enroll.EnrollType = (EnrollType)i;
                                _enroll.Fingerprint = null;
                                _currentUser.Enrolls.Add(_enroll);
                                _extraData = null;
                                if (_myConn.GetProperty(UserProperty.Enroll, null, ref _currentUser, ref _extraData))
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            _userInfo.Finger1 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        case 1:
                                            _userInfo.Finger2 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        case 2:
                                            _userInfo.Finger3 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        case 3:
                                            _userInfo.Finger4 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        case 4:
                                            _userInfo.Finger5 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        case 5:
                                            _userInfo.Finger6 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        case 6:
                                            _userInfo.Finger7 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        case 7:
                                            _userInfo.Finger8 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        case 8:
                                            _userInfo.Finger9 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        case 9:
                                            _userInfo.Finger10 = GetFingerprintString(_currentUser.Enrolls[0].Fingerprint);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // A failed fingerprint query stores an empty string, while
                                    // failed password, card and name queries store null.
                                    switch (i)
                                    {
                                        case 0:
                                            _userInfo.Finger1 = string.Empty;
                                            break;
                                        case 1:
                                            _userInfo.Finger2 = string.Empty;
                                            break;
                                        case 2:
                                            _userInfo.Finger3 = string.Empty;
                                            break;
                                        case 3:
                                            _userInfo.Finger4 = string.Empty;
                                            break;
                                        case 4:
                                            _userInfo.Finger5 = string.Empty;
                                            break;
                                        case 5:
                                            _userInfo.Finger6 = string.Empty;
                                            break;
                                        case 6:
                                            _userInfo.Finger7 = string.Empty;
                                            break;
                                        case 7:
                                            _userInfo.Finger8 = string.Empty;
                                            break;
                                        case 8:
                                            _userInfo.Finger9 = string.Empty;
                                            break;
                                        case 9:
                                            _userInfo.Finger10 = string.Empty;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            // This is the password query. On success it also captures the user's
                            // privilege into _iPrivilege as the fallback for a failed privilege
                            // query.
                            _currentUser = new Riss.Devices.User();
                            _currentUser.DIN = UserId;
                            _enroll = new Enroll();
                            _enroll.DIN = UserId;
                            _enroll.EnrollType = EnrollType.Pwd;
                            _enroll.Fingerprint = null;
                            _currentUser.Enrolls.Add(_enroll);
                            _extraData = null;
                            if (_myConn.GetProperty(UserProperty.Enroll, null, ref _currentUser, ref _extraData))
                            {
                                _userInfo.Password = _currentUser.Enrolls[0].Password;
                                _iPrivilege = _currentUser.Privilege;
                            }
                            else
                            {
                                _userInfo.Password = null;
                            }
                            // This is the card query, built the same way. A success also
                            // overwrites _iPrivilege, so the card lookup's privilege wins over the
                            // password lookup's.
                            _currentUser = new Riss.Devices.User();
                            _currentUser.DIN = UserId;
                            _enroll = new Enroll();
                            _enroll.DIN = UserId;
                            _enroll.EnrollType = EnrollType.Card;
                            _enroll.Fingerprint = null;
                            _currentUser.Enrolls.Add(_enroll);
                            _extraData = null;
                            if (_myConn.GetProperty(UserProperty.Enroll, null, ref _currentUser, ref _extraData))
                            {
                                _userInfo.CardId = _currentUser.Enrolls[0].CardID;
                                _iPrivilege = _currentUser.Privilege;
                            }
                            else
                            {
                                _userInfo.CardId = null;
                            }
                            // The name is fetched with UserProperty.Name and false as the extra
                            // argument. It is read from the User itself rather than from its
                            // Enroll.
                            _currentUser = new Riss.Devices.User();
                            _currentUser.DIN = UserId;
                            _enroll = new Enroll();
                            _enroll.DIN = UserId;
                            _enroll.EnrollType = EnrollType.Name;
                            _enroll.Fingerprint = null;
                            _currentUser.Enrolls.Add(_enroll);
                            _extraData = null;
                            if (_myConn.GetProperty(UserProperty.Name, false, ref _currentUser, ref _extraData))
                            {
                                _userInfo.UserName = _currentUser.UserName;
                            }
                            else
                            {
                                _userInfo.UserName = null;
                            }
                            // This is the privilege query. Device codes 0, 1 and 2 map to User,
                            // Manager and SuperManeger, and any other code maps to Undefine. Only
                            // a success here sets UserExist.
                            _currentUser = new Riss.Devices.User();
                            _currentUser.DIN = UserId;
                            _enroll = new Enroll();
                            _enroll.DIN = UserId;
                            _enroll.EnrollType = EnrollType.Finger1;
                            _enroll.Fingerprint = null;
                            _currentUser.Enrolls.Add(_enroll);
                            _extraData = null;
                            if (_myConn.GetProperty(UserProperty.Privilege, null, ref _currentUser, ref _extraData))
                            {
                                switch (_currentUser.Privilege)
                                {
                                    case 0:
                                        _userInfo.Privilege = UserPrivilege.User;
                                        break;
                                    case 1:
                                        _userInfo.Privilege = UserPrivilege.Manager;
                                        break;
                                    case 2:
                                        _userInfo.Privilege = UserPrivilege.SuperManeger;
                                        break;
                                    default:
                                        _userInfo.Privilege = UserPrivilege.Undefine;
                                        break;
                                }
                                _systemStatus = Systemcase.UserExist;
                            }
                            else
                            {
                                // The fallback uses the privilege captured by the password or card
                                // query, or the initial 4, which gives Undefine.
                                switch (_iPrivilege)
                                {
                                    case 0:
                                        _userInfo.Privilege = UserPrivilege.User;
                                        break;
                                    case 1:
                                        _userInfo.Privilege = UserPrivilege.Manager;
                                        break;
                                    case 2:
                                        _userInfo.Privilege = UserPrivilege.SuperManeger;
                                        break;
                                    default:
                                        _userInfo.Privilege = UserPrivilege.Undefine;
                                        break;
                                }
                            }

                            // _iUser always equals the list's current count at this point, so the
                            // Insert behaves like Add.
                            _userinfos.Insert(_iUser, _userInfo);
                            // The loop stops once the number read reaches the device's count,
                            // before the close and reopen below, so the last user is followed only
                            // by the close after the loop.
                            if (++_iUser >= _iCount)
                            {
                                _systemStatus = Systemcase.DataRead;
                                break;
                            }
                            //關一次連線，臨時對策
                            ReturnedSaveFuncInfo __returnedSaveFuncInfo = await CloseDeviceAsync();
                            // The device is closed, given a 50 ms pause, and reopened between
                            // users. If the reopen fails, the loop ends and the partial list is
                            // returned, and the close after the loop still runs.
                            returnedValue.AddReturnedValue(__returnedSaveFuncInfo);

                            await System.Threading.Tasks.Task.Delay(50);

                            __returnedSaveFuncInfoBool = await OpenDeviceAsync();
                            returnedValue.AddReturnedValue(__returnedSaveFuncInfoBool);

                            if (!__returnedSaveFuncInfoBool.value)
                            {
                                break;
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    _systemStatus = Systemcase.NoData;
                }

                // When an exception is thrown, this close is skipped and the catch closes the
                // device instead.
                ReturnedSaveFuncInfo __closeInfo = await CloseDeviceAsync();
                // This is the only close on the success path, and it also runs when the capacity
                // reply was not four bytes.
                returnedValue.AddReturnedValue(__closeInfo);
            }
            catch (Exception ex)
            {
                // The exception is recorded both in the result and in WebErrorLog, then the device
                // is closed. The list keeps whatever users were read before the throw.
                returnedValue.AddReturnedValue(ex, "");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                ReturnedSaveFuncInfo __closeInfoOnError = await CloseDeviceAsync();
                returnedValue.AddReturnedValue(__closeInfoOnError);
            }

            // ExitSub is reached either by the goto on a failed open or by normal flow after the
            // try/catch.
            ExitSub:;
            returnedValue.value = _userinfos;

            return returnedValue;
        }
        #endregion


        #region 取得特定設備連線
        /// <summary>
        /// 取得特定設備連線
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfoWithValue<DeviceConnection>> GetRaltenixDeviceConnection()
        {

            // The result's value is the cached connection, or null if building it threw.
            ReturnedSaveFuncInfoWithValue<DeviceConnection> returnedValue = new ReturnedSaveFuncInfoWithValue<DeviceConnection>();

            try
            {
                // A cached connection is returned unchanged. A new one is created only while the
                // field is null, so later calls reuse the first connection.
                if (_eDeviceConnection == null)
                {
                    // The device object is built only once, by InitRaltenixDeviceAsync with an
                    // empty string. Its value is taken as is, without checking the status merged
                    // into the result.
                    if (_currentDevice == null)
                    {
                        //只有第一次會需要構建設備
                        var __eDevice = await InitRaltenixDeviceAsync(string.Empty);
                        returnedValue.AddReturnedValue(__eDevice);

                        _currentDevice = __eDevice.value;
                    }

                    //判斷設備型號，ZD-100,ZD-100+,ZD2910 是用，ZD-101 是用，ZD-3000 新增
                    if (!string.IsNullOrEmpty(_currentDevice.Model))
                    {
                        // ZD-100 and ZD2910 models get ConnectionModel 1, ZD-101 gets 2, and
                        // ZD-3000 gets 4. An unmatched or empty model leaves ConnectionModel
                        // unchanged.
                        if (IsZd100(_currentDevice.Model)) _currentDevice.ConnectionModel = 1;
                        else if (IsZd101(_currentDevice.Model)) _currentDevice.ConnectionModel = 2;
                        else if (IsZd2910(_currentDevice.Model)) _currentDevice.ConnectionModel = 1;
                        else if (IsZd3000(_currentDevice.Model)) _currentDevice.ConnectionModel = 4; //N_TCP_JSON
                    }

                    // CreateConnection takes the device by ref, and the connection is cached in
                    // _eDeviceConnection for every later call in both reading methods.
                    _eDeviceConnection = DeviceConnection.CreateConnection(ref _currentDevice);
                    returnedValue.value = _eDeviceConnection;
                }
                else
                {
                    returnedValue.value = _eDeviceConnection;
                }
            }
            catch (Exception ex)
            {
                // On an exception the value stays null. A caller that then calls GetProperty on it
                // throws a NullReferenceException, which that caller's own catch records.
                returnedValue.AddReturnedValue(ex, "");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }


            return returnedValue;
        }
        #endregion


        #region 取得打卡紀錄
        /// <summary>
        /// 取得打卡紀錄
        /// </summary>
        /// <param name="_isDeleteRecord">是否刪除剩餘的記錄資料。</param>
        /// <returns>打卡紀錄集合</returns>
        public async Task<ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>> GetRecordDataAsync(bool _isDeleteRecord)
        {
            // The value is set to _deviceLogOnPerson at ExitSub, so the caller gets an empty list
            // when nothing was read or the open failed.
            ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>> returnedValue = new ReturnedSaveFuncInfoWithValue<List<DeviceLogOnPerson>>();
            List<DeviceLogOnPerson> _deviceLogOnPerson = new List<DeviceLogOnPerson>();
            DeviceConnection _myConn = null;


            try
            {
                // The device is opened here only when no connection is cached. With a cached
                // connection the method goes straight to reading records.
                if (_eDeviceConnection == null)
                {
                    ReturnedSaveFuncInfoWithValue<bool> __isOpen = await OpenDeviceAsync();
                    returnedValue.AddReturnedValue(__isOpen);

                    if (!__isOpen.value)
                    {
                        // This goto leaves the try block, so by C# rules the finally still runs
                        // CloseDeviceAsync before execution reaches ExitSub.
                        goto ExitSub;
                    }
                }

                var __devConn = await GetRaltenixDeviceConnection();
                returnedValue.AddReturnedValue(__devConn);

                _myConn = __devConn.value;

                // _isDeleteRecord is passed as the extra argument of the record query. On success
                // the device places the record list in the shared _extraData.
                if (_myConn.GetProperty(DeviceProperty.Record, _isDeleteRecord, ref _currentDevice, ref _extraData))
                {
                    // The cast expects the device to return a List of Record. Any other type
                    // throws an InvalidCastException, which the catch records.
                    List<Record> _records = (List<Record>)_extraData;

                    foreach (Record record in _records)
                    {
                        // Each record costs one lookup, matching its DIN as a string within the
                        // current institution. Records with no matching employee, where the value
                        // is null, are dropped.
                        var __checkUser = await _EisBll.CheckisReserveEmployeeNumberEmplyee(Global.Inst.InstID, record.DIN.ToString(), "ZKTeco");
                        returnedValue.AddReturnedValue(__checkUser);

                        if (__checkUser.value != null)
                        {
                            // The event time is converted to local time, AttendanceCardNum stays
                            // null, and RecordType takes the employee number, just as EmployeeNum
                            // does.
                            _deviceLogOnPerson.Add(new DeviceLogOnPerson
                            {
                                DeviceSn = _currentDevice.SN,
                                LogOnTime = record.EventTime.ToLocalTime(),
                                EmployeeNum = __checkUser.value.EmployeeNum,
                                AttendanceCardNum = null,
                                RecordType = __checkUser.value.EmployeeNum
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                returnedValue.AddReturnedValue(ex, "");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            finally
            {
                // The finally closes the device on success, after a caught exception, and after
                // the open-failure goto alike.
                ReturnedSaveFuncInfo __isOpen = await CloseDeviceAsync();
                returnedValue.AddReturnedValue(__isOpen);
            }

            ExitSub:;

            // The list may be partial if an exception stopped the loop partway, since matched
            // records already added are kept.
            returnedValue.value = _deviceLogOnPerson;

            return returnedValue;
        }
        #endregion

    }
}
