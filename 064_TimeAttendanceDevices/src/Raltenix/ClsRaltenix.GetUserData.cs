/*
 * Reads one user's stored data from a Raltenix device into a UserInfo and reports every step's
 * outcome through a single result wrapper. GetUserDataAsync opens the device, checks that UserId
 * exists, then runs a series of GetProperty queries: ten fingerprint slots, password, card, basic
 * user data and permit. Each query builds a fresh User and Enroll probe in the shared _currentUser
 * field, clears _extraData and fetches the connection again before querying. The shared fields
 * _systemStatus and _userInfo hold the outcome, and the device is closed either at the end of the
 * normal path or in the catch.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Riss.Devices;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix : IHasContext
    {
        /// <summary>
        /// UserId must be set before calling. The returned value is always the _userInfo instance,
        /// even after an exception, so it may be empty or only partly filled; callers have to check
        /// the accumulated results and _systemStatus. _systemStatus moves from NotReady to NoData
        /// once the device opens, then to UserExist as soon as any query succeeds, or to
        /// UserNotExist if the existence check fails.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<UserInfo>> GetUserDataAsync()
        {
            ReturnedSaveFuncInfoWithValue<UserInfo> returnedFunc = new ReturnedSaveFuncInfoWithValue<UserInfo>();
            // Fallback privilege code, used only when the permit query fails. It starts at 3,
            // which lands in the default branch of the fallback switch. So if the password and
            // card queries also fail, the privilege becomes Undefine.
            int _verficationType = 3;
            string _inOut = "";

            // Reset first so that a failed open, or an exception thrown by the open itself, leaves
            // the status at NotReady.
            _systemStatus = Systemcase.NotReady;
            // A new instance on every call keeps fingerprints or names from an earlier user from
            // leaking into this result.
            _userInfo = new UserInfo();
            // Tells the catch block whether the device still needs closing; it only becomes true
            // after a successful open.
            bool deviceOpened = false;

            try
            {
                var openResult = await OpenDeviceAsync();
                // Every sub-result, including the open, the existence check, each connection fetch
                // and the close, is appended so the caller sees all outcomes in one place.
                returnedFunc.AddReturnedValue(openResult);
                bool bRslt = openResult.value;

                if (bRslt)
                {
                    // NoData means the device is open but no query has succeeded yet; any
                    // successful query below raises it to UserExist.
                    _systemStatus = Systemcase.NoData;
                    deviceOpened = true;

                    #region 存在確認
                    var userExistResult = await UserCheckAsync(UserId);
                    returnedFunc.AddReturnedValue(userExistResult);
                    bool bUserExist = userExistResult.value;

                    if (bUserExist)
                    {
                        #region 指紋
                        Enroll _currentEnroll = null;
                        int _intFingerPrintIndex;
                        // The loop counter is cast straight to EnrollType, so slot i queries the
                        // enum member whose value is i, for i from 0 to 9.
                        for (int i = 0; i < 10; i++)
                        {
                            // A fresh User each pass keeps exactly one enroll, the probe added
                            // just below, in Enrolls. That is why the result is read from
                            // Enrolls[0] afterwards.
                            _currentUser = new User();
                            _currentUser.DIN = UserId;

                            _currentEnroll = new Enroll();
                            _currentEnroll.DIN = UserId;
                            _currentEnroll.EnrollType = (EnrollType)i;
                            _currentEnroll.Fingerprint = null;
                            _currentUser.Enrolls.Add(_currentEnroll);

                            // Cleared before every query so no extra data from the previous query
                            // is passed along by ref.
                            _extraData = null;

                            // The connection is fetched again for each of the fourteen queries,
                            // and each fetch result is recorded.
                            var raltenixConnectionResult = await GetRaltenixDeviceConnection();
                            returnedFunc.AddReturnedValue(raltenixConnectionResult);
                            DeviceConnection dvConnection = raltenixConnectionResult.value;

                            // A true result means this slot's enroll data was read into
                            // _currentUser; false leaves the slot treated as empty.
                            bool bRtl = dvConnection.GetProperty(UserProperty.EnrollData, null, ref _currentUser, ref _extraData);
                            if (bRtl)
                            {
                                _intFingerPrintIndex = i;
                                // Maps the slot index to the matching property, for example i = 0
                                // fills Finger1 and i = 9 fills Finger10.
                                switch (_intFingerPrintIndex)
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
                                }
                                // One readable fingerprint slot is enough to mark the user as
                                // existing.
                                _systemStatus = Systemcase.UserExist;
                            }
                            else
                            {
                                // Unread fingerprint slots become String.Empty, whereas a failed
                                // password, card or name query below sets null.
                                _intFingerPrintIndex = i;
                                switch (_intFingerPrintIndex)
                                {
                                    case 0:
                                        _userInfo.Finger1 = String.Empty;
                                        break;
                                    case 1:
                                        _userInfo.Finger2 = String.Empty;
                                        break;
                                    case 2:
                                        _userInfo.Finger3 = String.Empty;
                                        break;
                                    case 3:
                                        _userInfo.Finger4 = String.Empty;
                                        break;
                                    case 4:
                                        _userInfo.Finger5 = String.Empty;
                                        break;
                                    case 5:
                                        _userInfo.Finger6 = String.Empty;
                                        break;
                                    case 6:
                                        _userInfo.Finger7 = String.Empty;
                                        break;
                                    case 7:
                                        _userInfo.Finger8 = String.Empty;
                                        break;
                                    case 8:
                                        _userInfo.Finger9 = String.Empty;
                                        break;
                                    case 9:
                                        _userInfo.Finger10 = String.Empty;
                                        break;
                                }
                            }
                        }
                        #endregion

                        #region 密碼
                        // Same probe pattern as the fingerprint loop, but with the Password enroll
                        // type and a single query.
                        _currentUser = new User();
                        _currentUser.DIN = UserId;

                        _currentEnroll = new Enroll();
                        _currentEnroll.DIN = UserId;
                        _currentEnroll.EnrollType = EnrollType.Password;
                        _currentEnroll.Fingerprint = null;
                        _currentUser.Enrolls.Add(_currentEnroll);

                        _extraData = null;

                        var raltenixConnectionResultPassword = await GetRaltenixDeviceConnection();
                        returnedFunc.AddReturnedValue(raltenixConnectionResultPassword);
                        DeviceConnection dvConnectionPassword = raltenixConnectionResultPassword.value;

                        bool bRtlPassword = dvConnectionPassword.GetProperty(UserProperty.EnrollData, null, ref _currentUser, ref _extraData);
                        if (bRtlPassword)
                        {
                            _userInfo.Password = _currentUser.Enrolls[0].Password;
                            // The user's privilege is also kept from here as the fallback for the
                            // permit step. A successful card query later overwrites it.
                            _verficationType = _currentUser.Privilege;
                            _systemStatus = Systemcase.UserExist;
                        }
                        else
                        {
                            // Null, not empty, marks that no password could be read.
                            _userInfo.Password = null;
                        }
                        #endregion

                        #region Card
                        _currentUser = new User();
                        _currentUser.DIN = UserId;

                        _currentEnroll = new Enroll();
                        _currentEnroll.DIN = UserId;
                        _currentEnroll.EnrollType = EnrollType.Card;
                        _currentEnroll.Fingerprint = null;
                        _currentUser.Enrolls.Add(_currentEnroll);

                        _extraData = null;

                        var raltenixConnectionResultFF = await GetRaltenixDeviceConnection();
                        returnedFunc.AddReturnedValue(raltenixConnectionResultFF);
                        DeviceConnection dvConnectionFF = raltenixConnectionResultFF.value;

                        bool bRtlFF = dvConnectionFF.GetProperty(UserProperty.EnrollData, null, ref _currentUser, ref _extraData);
                        if (bRtlFF)
                        {
                            _userInfo.CardId = _currentUser.Enrolls[0].CardID;
                            // Because this runs after the password step, the card query's
                            // privilege wins when both succeed.
                            _verficationType = _currentUser.Privilege;
                            _systemStatus = Systemcase.UserExist;
                        }
                        else
                        {
                            // Null marks that no card ID could be read.
                            _userInfo.CardId = null;
                        }
                        #endregion

                        #region 基本
                        _currentUser = new User();
                        _currentUser.DIN = UserId;

                        _currentEnroll = new Enroll();
                        _currentEnroll.DIN = UserId;
                        _currentEnroll.EnrollType = EnrollType.Basic;
                        _currentEnroll.Fingerprint = null;
                        _currentUser.Enrolls.Add(_currentEnroll);

                        _extraData = null;

                        var raltenixConnectionResultBasic = await GetRaltenixDeviceConnection();
                        returnedFunc.AddReturnedValue(raltenixConnectionResultBasic);
                        DeviceConnection dvConnectionBasic = raltenixConnectionResultBasic.value;

                        // This query uses BasicUser with false as the second argument, where the
                        // enroll queries pass null. The name is read from the user itself rather
                        // than from its enroll.
                        bool bRtlBasic = dvConnectionBasic.GetProperty(UserProperty.BasicUser, false, ref _currentUser, ref _extraData);
                        if (bRtlBasic)
                        {
                            _userInfo.UserName = _currentUser.UserName;
                            _systemStatus = Systemcase.UserExist;
                        }
                        else
                        {
                            _userInfo.UserName = null;
                        }
                        #endregion

                        #region Permit
                        _currentUser = new User();
                        _currentUser.DIN = UserId;

                        _currentEnroll = new Enroll();
                        _currentEnroll.DIN = UserId;
                        // The probe carries the Fingerprint enroll type, but the query below asks
                        // for the Permit property.
                        _currentEnroll.EnrollType = EnrollType.Fingerprint;
                        _currentEnroll.Fingerprint = null;
                        _currentUser.Enrolls.Add(_currentEnroll);

                        _extraData = null;

                        var raltenixConnectionResultPremit = await GetRaltenixDeviceConnection();
                        returnedFunc.AddReturnedValue(raltenixConnectionResultPremit);
                        DeviceConnection dvConnectionPremit = raltenixConnectionResultPremit.value;

                        bool bRtlPremit = dvConnectionPremit.GetProperty(UserProperty.Permit, null, ref _currentUser, ref _extraData);
                        if (bRtlPremit)
                        {
                            // _intFingerPrintIndex is reused here only as a scratch holder for the
                            // numeric privilege. For example, 1 maps to Manager, and 5 falls to
                            // Undefine.
                            _intFingerPrintIndex = _currentUser.Privilege;
                            switch (_intFingerPrintIndex)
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
                            // Falls back to the privilege captured by the password or card query
                            // using the same 0/1/2 mapping. If neither query succeeded, the value
                            // is still 3 and the result is Undefine.
                            switch (_verficationType)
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
                        #endregion
                    }
                    else
                    {
                        // The user is absent, so _userInfo keeps the default fields of the new
                        // instance created at the start.
                        _systemStatus = Systemcase.UserNotExist;
                    }
                    #endregion

                    // An exception thrown after OpenDeviceAsync skips this close, and the catch
                    // below closes the device instead.
                    deviceOpened = false;
                    // deviceOpened is already false at this point, so an exception from this close
                    // is logged by the catch without a second close attempt.
                    var closeResult = await CloseDeviceAsync();
                    returnedFunc.AddReturnedValue(closeResult);
                }
                else
                {
                    // The open reported failure: nothing is queried and no close is attempted, and
                    // the empty UserInfo is returned.
                    _systemStatus = Systemcase.NotReady;
                }
            }
            catch (Exception ex)
            {
                // The exception is stored in the result instead of rethrown, so callers only learn
                // about it through returnedFunc.
                returnedFunc.AddReturnedValue(ex, "", "GetUserDataAsync");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                // Closes only when the open succeeded and the normal close has not started, so an
                // unopened device is never closed here.
                if (deviceOpened)
                {
                    var closeOnErrorResult = await CloseDeviceAsync();
                    returnedFunc.AddReturnedValue(closeOnErrorResult);
                }
            }

            // Set on every path, so a caller gets whatever was gathered before a failure alongside
            // the recorded errors.
            returnedFunc.value = _userInfo;
            return returnedFunc;
        }
    }
}
