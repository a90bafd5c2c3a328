/*
 * Reads every enrolled user from a Raltenix device and returns them as a list of UserInfo records
 * holding fingerprints, password, card, name and privilege. GetAllUserDataAsync opens the device,
 * reads the user count, and probes IDs from 1 upward to find which ones exist. It then reads each
 * found user's data one enroll type at a time through ReadEnroll, using a connection that
 * GetRaltenixDeviceConnection creates once and caches. ReadEnroll shares the fields UserId,
 * _currentUser and _extraData with the main method: UserId must be set before a read, and each
 * read replaces _currentUser. Progress is reported through _systemStatus, and the outcome of each
 * step is added to the returned result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Riss.Devices;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix
    {
        public async Task<ReturnedSaveFuncInfoWithValue<List<UserInfo>>> GetAllUserDataAsync()
        {
            // Collects the outcome of every open, check, close and connection step, so callers see
            // each one even when a user list is returned.
            var res = new ReturnedSaveFuncInfoWithValue<List<UserInfo>>();
            var index = 0;
            var userCount = 0;
            // Fallback privilege for when the privilege property can't be read; 4 maps to
            // Undefine. A successful password or card read overwrites it, and it is not reset
            // between users, so a later user can fall back to an earlier user's value.
            var privilege = 4;
            long userId = 0;
            var users = new List<UserInfo>();
            _systemStatus = Systemcase.NotReady;
            try
            {
                var openResult = await OpenDeviceAsync();
                res.AddReturnedValue(openResult, ReturnedState.Normal);
                // If the device can't be opened, nothing else runs, no close is attempted and an
                // empty list is returned.
                if (openResult.value)
                {
                    // The Users status is passed as the extra argument of the user-count query
                    // below.
                    _extraProperty = DeviceZd100Status.Users;
                    var connectionResult = await GetRaltenixDeviceConnection();
                    res.AddReturnedValue(connectionResult, ReturnedState.Normal);
                    var connection = connectionResult.value;
                    // Fills _extraData with the user count; a failed read leaves an empty array,
                    // which the length check then treats as NoData.
                    if (!connection.GetProperty(DeviceProperty.DP_USER_LIST_COUNT, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];
                    var data = (byte[])_extraData;
                    // The user count arrives as a 4-byte integer; any other length, or a failed
                    // read, is treated as no data and no user is read.
                    if (data.Length == 4)
                    {
                        userCount = BitConverter.ToInt32(data, 0);
                        _systemStatus = Systemcase.NotAllUser;
                        var exists = new bool[65535];
                        index = 1;
                        // First pass: finds which IDs exist, stopping early once as many users as
                        // the device reported have been found.
                        for (userId = 1; userId < 65535; userId++)
                        {
                            var checkResult = await UserCheckAsync(userId);
                            res.AddReturnedValue(checkResult, ReturnedState.Normal);
                            if (checkResult.value)
                            {
                                exists[userId] = true;
                                // index starts at 1 and is compared before it is incremented, so
                                // the scan stops at the userCount-th existing ID. With userCount
                                // 3, the comparisons are 1, 2 and then 3 against 3, and the loop
                                // breaks on the third user found.
                                if (index++ >= userCount) break;
                            }
                            else
                                exists[userId] = false;
                        }

                        // Second pass: index now counts the users read, and the existing IDs are
                        // visited in ascending order.
                        index = 0;
                        for (userId = 1; userId < 65535; userId++)
                        {
                            if (!exists[userId]) continue;
                            // ReadEnroll takes the user ID from UserId, so it must be set before
                            // any read for this user.
                            UserId = (ulong)userId;
                            _userInfo = default(UserInfo);
                            _userInfo.Id = userId;

                            // Enroll types 0 to 9 are the ten fingerprint slots; a slot that can't
                            // be read is stored as an empty string.
                            for (var finger = 0; finger < 10; finger++)
                            {
                                var found = ReadEnroll(connection, (EnrollType)finger, UserProperty.UP_USER_ENROLLS, null);
                                var fingerprint = found
                                    ? GetFingerprintString(_currentUser.Enrolls[0].Fingerprint)
                                    : string.Empty;
                                switch (finger)
                                {
                                    case 0: _userInfo.Finger1 = fingerprint; break;
                                    case 1: _userInfo.Finger2 = fingerprint; break;
                                    case 2: _userInfo.Finger3 = fingerprint; break;
                                    case 3: _userInfo.Finger4 = fingerprint; break;
                                    case 4: _userInfo.Finger5 = fingerprint; break;
                                    case 5: _userInfo.Finger6 = fingerprint; break;
                                    case 6: _userInfo.Finger7 = fingerprint; break;
                                    case 7: _userInfo.Finger8 = fingerprint; break;
                                    case 8: _userInfo.Finger9 = fingerprint; break;
                                    case 9: _userInfo.Finger10 = fingerprint; break;
                                }
                            }

                            // Enroll type 10 yields the password and type 11 the card ID; either
                            // successful read also updates the fallback privilege.
                            if (ReadEnroll(connection, (EnrollType)10, UserProperty.UP_USER_ENROLLS, null))
                            {
                                _userInfo.Password = _currentUser.Enrolls[0].Password;
                                privilege = _currentUser.Privilege;
                            }
                            else
                            {
                                _userInfo.Password = null;
                            }

                            if (ReadEnroll(connection, (EnrollType)11, UserProperty.UP_USER_ENROLLS, null))
                            {
                                _userInfo.CardId = _currentUser.Enrolls[0].CardID;
                                privilege = _currentUser.Privilege;
                            }
                            else
                            {
                                _userInfo.CardId = null;
                            }

                            // The name is read through the UP_USER_NAME property with false as the
                            // extra argument, while the other reads pass null.
                            if (ReadEnroll(connection, (EnrollType)31, UserProperty.UP_USER_NAME, false))
                            {
                                _userInfo.UserName = _currentUser.UserName;
                            }
                            else
                            {
                                _userInfo.UserName = null;
                            }

                            // A successful privilege read sets the status to UserExist; otherwise
                            // the fallback privilege is mapped.
                            if (ReadEnroll(connection, (EnrollType)0, UserProperty.UP_USER_PRIVILEGE, null))
                            {
                                _userInfo.Privilege = ToUserPrivilege(_currentUser.Privilege);
                                _systemStatus = Systemcase.UserExist;
                            }
                            else
                            {
                                _userInfo.Privilege = ToUserPrivilege(privilege);
                            }

                            // index equals the list's count here, so each user is appended in
                            // ascending ID order.
                            users.Insert(index, _userInfo);
                            index++;
                            // Once userCount users are read, the loop ends before the
                            // close-and-reopen step, and the final close below releases the
                            // device.
                            if (index >= userCount)
                            {
                                _systemStatus = Systemcase.DataRead;
                                break;
                            }

                            // Between users the device is closed, given 50 ms and reopened; if
                            // reopening fails, the loop stops and the users read so far are
                            // returned.
                            var closeResult = await CloseDeviceAsync();
                            res.AddReturnedValue(closeResult, ReturnedState.Normal);
                            await Task.Delay(50);
                            var reopenResult = await OpenDeviceAsync();
                            res.AddReturnedValue(reopenResult, ReturnedState.Normal);
                            if (!reopenResult.value) break;
                        }
                    }
                    else
                    {
                        _systemStatus = Systemcase.NoData;
                    }

                    // Runs however the passes end, whether by break or by running out of IDs, and
                    // also on the NoData path.
                    var finalCloseResult = await CloseDeviceAsync();
                    res.AddReturnedValue(finalCloseResult, ReturnedState.Normal);
                }
            }
            catch (Exception ex)
            {
                // An exception is recorded in the result instead of being thrown, and the partly
                // filled list is still returned; the device is closed in that case.
                res.AddReturnedValue(ex, "");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                var errorCloseResult = await CloseDeviceAsync();
                res.AddReturnedValue(errorCloseResult, ReturnedState.Normal);
            }

            res.value = users;
            return res;
        }

        /// <summary>
        /// Builds a fresh User holding one Enroll of the requested type for UserId and clears
        /// _extraData. It then asks the connection to fill them by ref. Callers read the answer
        /// from _currentUser, mostly from Enrolls[0], before the next call replaces it.
        /// </summary>
        private bool ReadEnroll(DeviceConnection connection, EnrollType enrollType, UserProperty property, object extraProperty)
        {
            _currentUser = new User();
            _currentUser.DIN = UserId;
            var enroll = new Enroll();
            enroll.DIN = UserId;
            enroll.EnrollType = enrollType;
            enroll.Fingerprint = null;
            _currentUser.Enrolls.Add(enroll);
            _extraData = null;
            return connection.GetProperty(property, extraProperty, ref _currentUser, ref _extraData);
        }

        /// <summary>
        /// Maps the device's privilege codes 0, 1 and 2 to User, Manager and SuperManeger; any
        /// other value, such as the default 4, becomes Undefine.
        /// </summary>
        private static UserPrivilege ToUserPrivilege(int privilege)
        {
            switch (privilege)
            {
                case 0:
                    return UserPrivilege.User;
                case 1:
                    return UserPrivilege.Manager;
                case 2:
                    return UserPrivilege.SuperManeger;
                default:
                    return UserPrivilege.Undefine;
            }
        }

        /// <summary>
        /// Returns the cached connection if one exists. Otherwise it initializes the device when
        /// none is held, sets the connection model from the model family, creates the connection
        /// and caches it in _eDeviceConnection for later calls.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<DeviceConnection>> GetRaltenixDeviceConnection()
        {
            var res = new ReturnedSaveFuncInfoWithValue<DeviceConnection>();
            try
            {
                if (_eDeviceConnection == null)
                {
                    if (_currentDevice == null)
                    {
                        var deviceResult = await InitRaltenixDeviceAsync(string.Empty);
                        res.AddReturnedValue(deviceResult, ReturnedState.Normal);
                        _currentDevice = deviceResult.value;
                    }

                    // Models matched by IsZd100 or IsZd2910 use connection model 1, IsZd101 uses 2
                    // and IsZd3000 uses 4; an empty or unmatched model leaves ConnectionModel as
                    // it was.
                    if (!string.IsNullOrEmpty(_currentDevice.Model))
                    {
                        if (IsZd100(_currentDevice.Model))
                            _currentDevice.ConnectionModel = 1;
                        else if (IsZd101(_currentDevice.Model))
                            _currentDevice.ConnectionModel = 2;
                        else if (IsZd2910(_currentDevice.Model))
                            _currentDevice.ConnectionModel = 1;
                        else if (IsZd3000(_currentDevice.Model))
                            _currentDevice.ConnectionModel = 4;
                    }

                    _eDeviceConnection = DeviceConnection.CreateConnection(ref _currentDevice);
                }

                res.value = _eDeviceConnection;
            }
            catch (Exception ex)
            {
                // Failures are recorded and logged instead of thrown; res.value then stays unset,
                // and if creation failed nothing is cached.
                res.AddReturnedValue(ex, "");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }

            return res;
        }
    }
}
