/*
 * Writes one user's record to a device reached through a Riss.Devices DeviceConnection. It opens
 * the device and then does one of four things: creates a new user under an id the device issues,
 * moves an existing user to a new id, sends the delete-style write, or rewrites fingerprints,
 * privilege, password and card one enrollment at a time. The work is shared through instance
 * fields: _userInfo holds the request, _currentUser and _extraData are rebuilt before each device
 * call, _extraProperty carries the SetProperty flag, and _systemStatus records the outcome. Each
 * step's wrapped result is added to one ReturnedSaveFuncInfo, which is returned. The device is
 * closed at the end only when the first open succeeded.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using Riss.Devices;
using System;
using System.Threading.Tasks;
using static TimeAttendanceDevices.Raltenix.ClsRaltenix;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix : IHasContext
    {
        /// <summary>
        /// Callers should read two things after the await: the returned retData, which holds every
        /// step's wrapped result, and _systemStatus, which says which branch ran and whether any
        /// write succeeded. The mode is chosen in this order. Id &lt;= 0 creates a new user.
        /// Otherwise the user must already exist, and then ChangeId wins over DeleteUser, which
        /// wins over the per-field edit. Each device call asks GetRaltenixDeviceConnection for its
        /// connection again rather than keeping one across awaits.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetUserDataAsync(UserInfo userInfo)
        {
            // Collects the result of every open, check, connection lookup and close through
            // AddReturnedValue. It is returned even when an exception ends the work early, so it
            // may hold only part of the steps.
            ReturnedSaveFuncInfo retData = new ReturnedSaveFuncInfo();
            // This single Enroll variable is reassigned by every block below. Each assignment
            // builds a new object, so one block's enroll never carries into the next user record.
            Enroll enroll = null;
            // NotReady stays the final status when OpenDeviceAsync reports false, because no other
            // assignment to _systemStatus runs on that path.
            _systemStatus = Systemcase.NotReady;
            // The request is kept in a field rather than used as a local. The new-user path writes
            // back into it: it assigns Id from the device-issued number and replaces an empty
            // Password with "0".
            _userInfo = userInfo;
            // Any exception is handed to WebErrorLog and not rethrown. The catch sits outside the
            // CloseDeviceAsync call at the end of this block, so an exception thrown after the
            // open skips that close.
            try
            {
                // The device must be opened before any UserCheckAsync, NewUserIdAsync or property
                // call below. Every later step assumes an open session.
                ReturnedSaveFuncInfoWithValue<bool> retBool = await OpenDeviceAsync();
                retData.AddReturnedValue(retBool, ReturnedState.Nothing);
                bool workOk = retBool.value;

                // When the open fails, the whole body is skipped, including the closing
                // CloseDeviceAsync. retData then holds only the open result.
                if (workOk)
                {
                    // NoData is the baseline once the device is open. It survives to the end when
                    // every device write reports false, so the caller can tell "opened but nothing
                    // changed" apart from the other outcomes.
                    _systemStatus = Systemcase.NoData;
                    // A positive Id means the user is expected to exist already. Zero or a
                    // negative Id sends control to the new-user path, which asks the device for a
                    // free number. For example, Id = 0 is never sent to the device as a DIN.
                    if (_userInfo.Id > 0)
                    {
                        // Confirms the user exists before any edit, rename or delete is sent. A
                        // false value routes to UserNotExist and leaves the device untouched.
                        ReturnedSaveFuncInfoWithValue<bool> retIsUserCheck = await UserCheckAsync(_userInfo.Id);
                        retData.AddReturnedValue(retIsUserCheck, ReturnedState.Nothing);
                        bool IsUserCheck = retIsUserCheck.value;

                        if (IsUserCheck)
                        {
                            // ChangeId is checked before DeleteUser. A request with both flags set
                            // is handled as a rename only.
                            if (_userInfo.ChangeId)
                            {
                                // Checks the target id as well. The rename goes ahead only when
                                // NewId is not already taken, so two users never end up sharing
                                // one DIN through this path.
                                ReturnedSaveFuncInfoWithValue<bool> retIsUserCheck2 = await UserCheckAsync(_userInfo.NewId);
                                retData.AddReturnedValue(retIsUserCheck2, ReturnedState.Nothing);


                                bool newId_UserExit = retIsUserCheck2.value;
                                // A false result from the check means the new id is free. A true
                                // result falls to UserExist, and nothing on the device is changed.
                                if (newId_UserExit == false)
                                {
                                    // Walks enroll slots 0 to 11 by casting the index straight to
                                    // EnrollType. Each slot is read and moved on its own, so every
                                    // enrollment the device returns for the old id is carried over
                                    // one at a time.
                                    for (int keyNumber = 0; keyNumber < 12; keyNumber++)
                                    {
                                        // The lookup key is rebuilt each iteration under the old
                                        // Id. _userInfo.Id is not changed inside this loop, so
                                        // every slot is read from the original user even after
                                        // earlier slots were moved.
                                        _currentUser = new User() { DIN = (ulong)_userInfo.Id };
                                        enroll = new Enroll() { DIN = (ulong)_userInfo.Id, EnrollType = (EnrollType)keyNumber, Fingerprint = null };
                                        _currentUser.Enrolls.Add(enroll);
                                        // _extraData is cleared before it is passed by ref, so a
                                        // value left over from the previous slot's read is not
                                        // handed back to the device.
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);

                                        DeviceConnection device = retDevice.value;
                                        // GetProperty fills _currentUser and _extraData by ref
                                        // from the device. A false return means the slot could not
                                        // be read, and nothing is written for it. For example, if
                                        // only slot 0 exists, slots 1 to 11 do nothing.
                                        if (device.GetProperty(UserProperty.User, null, ref _currentUser, ref _extraData))
                                        {
                                            // Sends the record just read back with a false flag
                                            // while it still carries the old DIN. This is the same
                                            // flag the DeleteUser branch passes, and it is sent
                                            // before the record is rewritten under the new id.
                                            device.SetProperty(UserProperty.User, false, _currentUser);
                                            // The user and its first enroll are both retargeted.
                                            // Enrolls[0] assumes the record from the device still
                                            // has at least one enroll in its list.
                                            _currentUser.DIN = (ulong)_userInfo.NewId;
                                            _currentUser.Enrolls[0].DIN = (ulong)_userInfo.NewId;
                                            // Writes the retargeted record with a true flag and
                                            // null extra data, so it lands under NewId.
                                            device.SetProperty(UserProperty.User, true, _currentUser, null);
                                            // A single successfully read slot is enough to mark
                                            // the rename as DataEdited. The return value of this
                                            // write is not checked before the status is set.
                                            _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;

                                    }
                                }
                                else
                                {
                                    // The target id is already taken. The status reports this, and
                                    // the loop never runs.
                                    _systemStatus = Systemcase.UserExist;
                                }
                                retIsUserCheck2 = null;


                            }
                            else if (_userInfo.DeleteUser)
                            {
                                // The delete-style write needs only the DIN and one Reserved
                                // enroll. No name, privilege or template is attached.
                                _currentUser = new User() { DIN = (ulong)_userInfo.Id };
                                enroll = new Enroll() { DIN = (ulong)_userInfo.Id, EnrollType = EnrollType.Reserved, Fingerprint = null };
                                _currentUser.Enrolls.Add(enroll);
                                // The false flag and null extra data form the whole request.
                                // Unlike the rename path, there is no read beforehand.
                                _extraProperty = false;
                                _extraData = null;
                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                DeviceConnection device = retDevice.value;
                                // DataEdited is set only when the device accepts this single
                                // write. Otherwise the status stays NoData.
                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                retDevice = null;
                                device = null;
                            }
                            else
                            {
                                // Finger1 to Finger10 are handled by ten separate if blocks, not
                                // an else-if chain. Each checked finger costs its own device
                                // write. For example, with Finger1Check and Finger3Check set, two
                                // writes happen and the other eight fingers are left alone.
                                if (_userInfo.Finger1Check)
                                {
                                    // _currentUser is replaced, not reused. A ref read from an
                                    // earlier block therefore cannot leak enrollments or a name
                                    // into this write.
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    // Maps the request's privilege to the device's numeric level:
                                    // User to 0, Manager to 1, SuperManeger to 2. Any other value
                                    // also becomes 0, so an unrecognised privilege is sent as the
                                    // lowest level.
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // The template from GetByteOffFingerprint decides the path. A
                                    // null result means there is no template to send, and it
                                    // selects the read-then-write branch below.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger1, Fingerprint = GetByteOffFingerprint(_userInfo.Finger1) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    // null is the flag for the read. The write branches below set
                                    // it to false or true explicitly before calling SetProperty.
                                    _extraProperty = null;
                                    // With no template, the code does not push an empty finger. It
                                    // reads the current record and sends it back with the false
                                    // flag, the same flag used for the delete-style write.
                                    if (enroll.Fingerprint == null)
                                    {
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);

                                        DeviceConnection device = retDevice.value;
                                        // The read replaces _currentUser and _extraData by ref.
                                        // The record written next is therefore whatever the device
                                        // returned, not the one built above.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            // Extra data from the read is discarded, and the flag
                                            // is set to false, before the record goes back.
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            // DataEdited is set only when both the read and the
                                            // write succeed. Once set in this branch, no later
                                            // block resets it.
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // A template is present, so the locally built record is
                                        // written with the true flag. There is no prior read.
                                        _extraProperty = true;
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        // Any one accepted finger write is enough for DataEdited.
                                        // For example, Finger1 fails and Finger2 succeeds: the
                                        // status ends as DataEdited.
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        retDevice = null;
                                        device = null;

                                    }
                                }

                                // Finger2 follows the same rule as Finger1 and runs whether or not
                                // Finger1 was checked or accepted. Its record is rebuilt from the
                                // request, so Finger1's result does not affect it.
                                if (_userInfo.Finger2Check)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // Only the enroll type and the source template differ from the
                                    // Finger1 block. The DIN comes from the rebuilt user, not from
                                    // the request again.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger2, Fingerprint = GetByteOffFingerprint(_userInfo.Finger2) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    _extraProperty = null;
                                    // A missing Finger2 template goes through the read and
                                    // false-flag write. It does not skip the finger.
                                    if (enroll.Fingerprint == null)
                                    {
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // This ref read can return a record that differs from the
                                        // one just built, and that returned record is what gets
                                        // written.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // The true flag goes with a record whose only enroll is
                                        // the Finger2 template.
                                        _extraProperty = true;
                                        _extraData = null;

                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);

                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        retDevice = null;
                                        device = null;

                                    }
                                }

                                // Finger3 block. The record is built the same way, with name and
                                // mapped privilege, so every finger write also repeats those
                                // fields to the device.
                                if (_userInfo.Finger3Check)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // The Finger3 template source decides the path below. A null
                                    // result selects the read-then-false-write branch.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger3, Fingerprint = GetByteOffFingerprint(_userInfo.Finger3) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    _extraProperty = null;
                                    if (enroll.Fingerprint == null)
                                    {
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // Read step for a missing Finger3 template. When it fails,
                                        // nothing is written for this finger.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // With a Finger3 template present, the record is written
                                        // straight away with the true flag.
                                        _extraProperty = true;
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        retDevice = null;
                                        device = null;

                                    }
                                }

                                // Finger4 block, independent of the ones before it. Its status
                                // effect can only raise the result to DataEdited, never lower it.
                                if (_userInfo.Finger4Check)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // EnrollType.Finger4 pairs with _userInfo.Finger4. Swapping
                                    // either one would file a template under the wrong finger.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger4, Fingerprint = GetByteOffFingerprint(_userInfo.Finger4) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    _extraProperty = null;
                                    if (enroll.Fingerprint == null)
                                    {
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // Read for the no-template case. The false return is the
                                        // only signal that the device had nothing to return.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // Template present: a direct write with the true flag, as
                                        // in the earlier fingers.
                                        _extraProperty = true;
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;
                                        retDevice = null;
                                        device = null;

                                    }
                                }

                                // Finger5 block. Each block asks for a new connection wrapper, so
                                // five checked fingers mean five connection requests plus their
                                // results in retData.
                                if (_userInfo.Finger5Check)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // The template is converted before the branch, and the null
                                    // check below tests the converted value, not the raw request
                                    // field.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger5, Fingerprint = GetByteOffFingerprint(_userInfo.Finger5) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    _extraProperty = null;
                                    if (enroll.Fingerprint == null)
                                    {

                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);

                                        DeviceConnection device = retDevice.value;
                                        // Ref read for a missing Finger5 template. It also
                                        // overwrites _extraData, which is cleared again before the
                                        // write.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // Finger5 has a template, so it takes the true-flag write.
                                        _extraProperty = true;
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        retDevice = null;
                                        device = null;

                                    }
                                }

                                // Finger6 block. Same structure: rebuild, map privilege, convert
                                // template, then pick the read path or the write path.
                                if (_userInfo.Finger6Check)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // An enroll of type Finger6 carries the converted Finger6
                                    // template, or null when there is none.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger6, Fingerprint = GetByteOffFingerprint(_userInfo.Finger6) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    _extraProperty = null;
                                    if (enroll.Fingerprint == null)
                                    {

                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // Read for a missing Finger6 template. The following write
                                        // sends back the device's own record with the false flag.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // Finger6 template present: the write uses the true flag.
                                        _extraProperty = true;
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        retDevice = null;
                                        device = null;

                                    }
                                }

                                // Finger7 block. It does not depend on Finger7Check being set
                                // together with any other flag.
                                if (_userInfo.Finger7Check)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // The Finger7 template is converted once here. The null check
                                    // below decides which device call pattern follows.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger7, Fingerprint = GetByteOffFingerprint(_userInfo.Finger7) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    _extraProperty = null;
                                    if (enroll.Fingerprint == null)
                                    {

                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // Read step when Finger7 has no template.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // Finger7 has a template: a true-flag write of the locally
                                        // built record.
                                        _extraProperty = true;
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        retDevice = null;
                                        device = null;

                                    }
                                }

                                // Finger8 block, processed in order after Finger7. Later blocks
                                // see the same _userInfo but rebuild _currentUser.
                                if (_userInfo.Finger8Check)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // The converted Finger8 template, or null, goes into the
                                    // enroll and decides the path.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger8, Fingerprint = GetByteOffFingerprint(_userInfo.Finger8) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    _extraProperty = null;
                                    if (enroll.Fingerprint == null)
                                    {

                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // Read step when Finger8 has no template.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // Finger8 has a template: a direct true-flag write.
                                        _extraProperty = true;
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        retDevice = null;
                                        device = null;

                                    }
                                }

                                // Finger9 block, built like the blocks before it.
                                if (_userInfo.Finger9Check)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // Pairs EnrollType.Finger9 with the Finger9 source field.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger9, Fingerprint = GetByteOffFingerprint(_userInfo.Finger9) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    _extraProperty = null;
                                    if (enroll.Fingerprint == null)
                                    {

                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // Read step for a missing Finger9 template.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // Finger9 has a template: a true-flag write.
                                        _extraProperty = true;
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        retDevice = null;
                                        device = null;

                                    }
                                }

                                // Finger10 is the last finger block. After it, the privilege write
                                // runs whatever finger flags were set.
                                if (_userInfo.Finger10Check)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    // The converted Finger10 template, or null, goes into the
                                    // enroll.
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Finger10, Fingerprint = GetByteOffFingerprint(_userInfo.Finger10) };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraData = null;
                                    _extraProperty = null;
                                    if (enroll.Fingerprint == null)
                                    {

                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // Read step for a missing Finger10 template.
                                        bool PropertyOk = device.GetProperty(UserProperty.User, _extraProperty, ref _currentUser, ref _extraData);
                                        if (PropertyOk)
                                        {
                                            _extraData = null;
                                            _extraProperty = false;
                                            PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                            if (PropertyOk) _systemStatus = Systemcase.DataEdited;
                                        }
                                        retDevice = null;
                                        device = null;
                                    }
                                    else
                                    {
                                        // Finger10 has a template: a direct true-flag write.
                                        _extraProperty = true;
                                        _extraData = null;
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                        retDevice = null;
                                        device = null;
                                    }
                                }

                                // This privilege write has no check flag, so every edit sends the
                                // mapped privilege level. It sends one Reserved enroll that
                                // carries no template.
                                _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                switch (_userInfo.Privilege)
                                {
                                    case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                    case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                    case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                    default: _currentUser.Privilege = 0; break;
                                }
                                enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Reserved, Fingerprint = null };
                                _currentUser.Enrolls.Add(enroll);
                                _extraProperty = null;
                                {
                                    ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                    retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                    DeviceConnection device = retDevice.value;
                                    // Uses UserProperty.Privilege with a false flag and the
                                    // three-argument overload. An accepted write alone is enough
                                    // to turn a no-op edit into DataEdited.
                                    bool PropertyOk = device.SetProperty(UserProperty.Privilege, false, _currentUser);
                                    if (PropertyOk) _systemStatus = Systemcase.DataEdited;

                                    retDevice = null;
                                    device = null;
                                }

                                // PrivilegeCheck adds a second, separate write through
                                // UserProperty.AdminPrivilege, on top of the unconditional
                                // privilege write above.
                                if (_userInfo.PrivilegeCheck)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Reserved, Fingerprint = null };
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraProperty = null;
                                    {
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // The flag is passed as null, not true or false.
                                        // Acceptance sets DataEdited.
                                        bool PropertyOk = device.SetProperty(UserProperty.AdminPrivilege, null, _currentUser);
                                        if (PropertyOk) _systemStatus = Systemcase.DataEdited;


                                        retDevice = null;
                                        device = null;
                                    }

                                }

                                // The password is written as its own UserPassword enroll. The
                                // record still carries name and privilege.
                                if (_userInfo.PasswordCheck)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.UserPassword, Password = _userInfo.Password, Fingerprint = null };
                                    _currentUser.Enrolls.Add(enroll);
                                    // The flag follows whether a password was supplied. For
                                    // example, "1234" gives true and an empty or null password
                                    // gives false, so clearing the password in the request sends a
                                    // false-flag write for this enroll.
                                    _extraProperty = !string.IsNullOrEmpty(_userInfo.Password);
                                    _extraData = null;
                                    {
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // PropertyOk is captured but not used for _systemStatus. A
                                        // password-only edit therefore leaves the status to
                                        // whatever the earlier writes decided.
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);

                                        retDevice = null;
                                        device = null;
                                    }
                                }

                                // The card number is written as its own CardIDNumber enroll, built
                                // the same way as the password block.
                                if (_userInfo.CardIdCheck)
                                {
                                    _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                    switch (_userInfo.Privilege)
                                    {
                                        case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                        case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                        case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                        default: _currentUser.Privilege = 0; break;
                                    }
                                    enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.CardIDNumber, CardID = _userInfo.CardId, Fingerprint = null };
                                    _currentUser.Enrolls.Add(enroll);
                                    // The flag follows whether a card id was supplied. "" or null
                                    // gives false, and any non-empty text gives true.
                                    _extraProperty = !string.IsNullOrEmpty(_userInfo.CardId);
                                    _extraData = null;
                                    {
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        // As with the password write, the result does not affect
                                        // _systemStatus.
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);

                                        retDevice = null;
                                        device = null;
                                    }
                                }
                            }

                        }
                        else
                        {
                            // The user id is not on the device. None of the rename, delete or edit
                            // writes are attempted.
                            _systemStatus = Systemcase.UserNotExist;
                        }
                        retIsUserCheck = null;
                    }
                    else
                    {
                        // New-user path. The request's Id is ignored and replaced with the number
                        // the device issues.
                        _systemStatus = Systemcase.NoData;
                        ulong newId = 0;
                        // Asks the device for a free user number. The tuple's first item says
                        // whether one was available, and the second item is the number.
                        ReturnedSaveFuncInfoWithValue<Tuple<bool, ulong>> retNewNumber = await NewUserIdAsync();
                        retData.AddReturnedValue(retNewNumber, ReturnedState.Nothing);

                        // .value is read without a null check, so a missing result here throws and
                        // goes to the catch.
                        bool ret = retNewNumber.value.Item1;
                        newId = retNewNumber.value.Item2;
                        retNewNumber = null;

                        if (ret)
                        {
                            // The ulong from the device is stored as long in the request. Every
                            // later DIN is cast back from this value.
                            _userInfo.Id = (long)newId;
                            // The session is closed, paused for 300 ms and reopened before the
                            // enroll writes. Moving this sequence or the delay would change what
                            // state the new id is written against.
                            ReturnedSaveFuncInfo retClose = await CloseDeviceAsync();
                            retData.AddReturnedValue(retClose, ReturnedState.Nothing);

                            await Task.Delay(300);
                            ReturnedSaveFuncInfoWithValue<bool> retOpen = await OpenDeviceAsync();
                            retData.AddReturnedValue(retOpen, ReturnedState.Nothing);
                            // The reopen result replaces workOk. The loop below runs after this
                            // line whatever value it holds.
                            workOk = retOpen.value;
                            // Twelve slots, with the index cast to EnrollType. The branches treat
                            // 0 to 9 as the ten fingers, 10 as the password and 11 as the card, so
                            // the enum order must match this mapping.
                            for (int keyNumber = 0; keyNumber < 12; keyNumber++)
                            {
                                // Each slot starts from a new record with name and mapped
                                // privilege, so every accepted write also sends those fields for
                                // the new user.
                                _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                                switch (_userInfo.Privilege)
                                {
                                    case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                    case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                    case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                    default: _currentUser.Privilege = 0; break;
                                }
                                // The enroll type comes from the loop index. The branches below
                                // fill in the template, password or card.
                                enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = (EnrollType)keyNumber };
                                // Indices 0 to 9 go through the finger switch. Index 0 reads
                                // Finger1, so each case number is one less than its finger number.
                                if (keyNumber < 10)
                                {
                                    int Cese = keyNumber;
                                    switch (Cese)
                                    {
                                        case 0:
                                            // GetByteOffFingerprint is called once to test and
                                            // again to assign. A finger without a template is
                                            // skipped entirely, and nothing is written for that
                                            // slot.
                                            if (GetByteOffFingerprint(_userInfo.Finger1) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger1);
                                                // The enroll is added only when a template exists.
                                                // The slot's user then has exactly one enroll.
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                // Any accepted slot marks the new user as UserAdded.
                                                // If every write is rejected, the status stays
                                                // NoData.
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                        // Slot 1 sends Finger2, skipping the write when it has no
                                        // template.
                                        case 1:
                                            if (GetByteOffFingerprint(_userInfo.Finger2) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger2);
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                        // Slot 2 sends Finger3. Its write is independent of
                                        // whether slot 1 was accepted.
                                        case 2:
                                            if (GetByteOffFingerprint(_userInfo.Finger3) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger3);
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                        // Slot 3 sends Finger4. It can set UserAdded on its own.
                                        case 3:
                                            if (GetByteOffFingerprint(_userInfo.Finger4) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger4);
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                        // Slot 4 sends Finger5.
                                        case 4:
                                            if (GetByteOffFingerprint(_userInfo.Finger5) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger5);
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                        // Slot 5 sends Finger6.
                                        case 5:
                                            if (GetByteOffFingerprint(_userInfo.Finger6) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger6);
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                        // Slot 6 sends Finger7.
                                        case 6:
                                            if (GetByteOffFingerprint(_userInfo.Finger7) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger7);
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                        // Slot 7 sends Finger8.
                                        case 7:
                                            if (GetByteOffFingerprint(_userInfo.Finger8) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger8);
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                        // Slot 8 sends Finger9.
                                        case 8:
                                            if (GetByteOffFingerprint(_userInfo.Finger9) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger9);
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                        // Slot 9 sends Finger10, the last finger slot before the
                                        // password.
                                        case 9:
                                            if (GetByteOffFingerprint(_userInfo.Finger10) != null)
                                            {
                                                enroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger10);
                                                _currentUser.Enrolls.Add(enroll);
                                                _extraProperty = true;
                                                _extraData = null;
                                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                                DeviceConnection device = retDevice.value;
                                                bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                                if (PropertyOk) _systemStatus = Systemcase.UserAdded;

                                                retDevice = null;
                                                device = null;
                                            }
                                            break;
                                    }
                                }
                                else if (keyNumber == 10)
                                {
                                    // An empty password is replaced with "0" in the request
                                    // itself. The password slot is therefore always written, and
                                    // later reads of _userInfo.Password return "0".
                                    if (string.IsNullOrEmpty(_userInfo.Password)) _userInfo.Password = "0";

                                    enroll.Password = _userInfo.Password;
                                    enroll.Fingerprint = null;
                                    _currentUser.Enrolls.Add(enroll);
                                    // The password slot takes the true flag. An accepted write
                                    // counts toward UserAdded.
                                    _extraProperty = true;
                                    _extraData = null;
                                    ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                    retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                    DeviceConnection device = retDevice.value;
                                    bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                    if (PropertyOk) _systemStatus = Systemcase.UserAdded;
                                    retDevice = null;
                                    device = null;
                                }
                                else
                                {
                                    // The card slot is added to the record even when CardId is
                                    // empty, but the device write below only runs when a card id
                                    // was given.
                                    enroll.CardID = _userInfo.CardId;
                                    enroll.Fingerprint = null;
                                    _currentUser.Enrolls.Add(enroll);
                                    _extraProperty = true;
                                    _extraData = null;
                                    // For example, CardId "" skips the connection request and the
                                    // write entirely, so retData gets no entry for this slot.
                                    if (!string.IsNullOrEmpty(_userInfo.CardId))
                                    {
                                        ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                        retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                        DeviceConnection device = retDevice.value;
                                        bool PropertyOk = device.SetProperty(UserProperty.User, _extraProperty, _currentUser, _extraData);
                                        if (PropertyOk) _systemStatus = Systemcase.UserAdded;
                                        retDevice = null;
                                        device = null;
                                    }
                                }
                            }

                            // After the slot writes, the new user's privilege level is sent
                            // through UserProperty.Privilege with a Reserved enroll, as in the
                            // edit path.
                            _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                            switch (_userInfo.Privilege)
                            {
                                case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                default: _currentUser.Privilege = 0; break;
                            }
                            enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Reserved, Fingerprint = null };
                            _currentUser.Enrolls.Add(enroll);
                            _extraProperty = null;
                            {
                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);
                                DeviceConnection device = retDevice.value;
                                // The result is not checked, so a rejected privilege write does
                                // not change UserAdded or NoData.
                                bool PropertyOk = device.SetProperty(UserProperty.Privilege, false, _currentUser);

                                retDevice = null;
                                device = null;
                            }

                            // AdminPrivilege is always written for a new user, with no
                            // PrivilegeCheck gate, unlike the edit path.
                            _currentUser = new User() { DIN = (ulong)_userInfo.Id, UserName = _userInfo.UserName };
                            switch (_userInfo.Privilege)
                            {
                                case (UserPrivilege.User): _currentUser.Privilege = 0; break;
                                case (UserPrivilege.Manager): _currentUser.Privilege = 1; break;
                                case (UserPrivilege.SuperManeger): _currentUser.Privilege = 2; break;
                                default: _currentUser.Privilege = 0; break;
                            }
                            enroll = new Enroll() { DIN = _currentUser.DIN, EnrollType = EnrollType.Reserved, Fingerprint = null };
                            _currentUser.Enrolls.Add(enroll);
                            _extraProperty = null;

                            {
                                ReturnedSaveFuncInfoWithValue<DeviceConnection> retDevice = await GetRaltenixDeviceConnection();
                                retData.AddReturnedValue(retDevice, ReturnedState.Nothing);


                                DeviceConnection device = retDevice.value;
                                // The null flag matches the edit path's AdminPrivilege call. The
                                // result does not affect _systemStatus.
                                bool PropertyOk = device.SetProperty(UserProperty.AdminPrivilege, null, _currentUser);

                                retDevice = null;
                                device = null;
                            }
                            retClose = null;
                            retOpen = null;

                        }
                        else
                        {
                            // NewUserIdAsync found no free number, so no close and reopen and no
                            // writes happen.
                            _systemStatus = Systemcase.SpaceIsFull;
                        }
                    }

                    // This close balances the open at the top. It is reached only when the first
                    // open succeeded and nothing threw, and it runs for every mode, including
                    // UserExist and UserNotExist.
                    ReturnedSaveFuncInfo ret2 = await CloseDeviceAsync();
                    retData.AddReturnedValue(ret2, ReturnedState.Nothing);
                    ret2 = null;
                }
                retBool = null;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. The caller sees only retData and the
                // status reached before the failure.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            // On every path, retData holds whichever step results were added before the return or
            // the exception.
            return retData;
        }
    }
}
