/*
 * Writes one user record from a UserInfo request into an attendance terminal, choosing between
 * creating a user under a free ID, moving an existing user to a new ID, deleting it, or updating
 * selected fingers, name, privilege, password and card. The one method opens the device, picks a
 * branch from Id, ChangeId and DeleteUser, and for each device call builds a fresh User holding a
 * single Enroll, fetches a DeviceConnection and calls SetProperty or GetProperty on it. The
 * request, the User being sent, the two extra arguments and the outcome all live in class fields
 * (_userInfo, _currentUser, _extraProperty, _extraData, _systemStatus), which the steps reset and
 * overwrite in turn. OpenDeviceAsync must succeed before anything is written, and CloseDeviceAsync
 * ends the session on the normal path or, after an exception, in the catch.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Riss.Devices;
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace TimeAttendanceDevices.Raltenix
{
  public partial class ClsRaltenix
  {
    /// <summary>
    /// Writes one employee record to the terminal and returns a result that logs every device call
    /// made along the way. When Id is above zero, the existing user is edited: the ID is changed,
    /// the user is deleted, or the selected fields are updated. Otherwise the user is created under
    /// a free ID. The outcome is left in _systemStatus rather than in the returned object.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetUserDataAsync(UserInfo userInfo)
    {
      // Every helper result is appended here in call order, so the caller gets a full log even
      // when a later step fails.
      ReturnedSaveFuncInfo returnedInfo = new ReturnedSaveFuncInfo();
      // Marks the window between a successful open and the end of the normal close, so the catch
      // block closes the device only when this call opened it and has not yet closed it.
      bool deviceOpened = false;
      try
      {
        // _systemStatus moves forward as steps succeed. NotReady remains only if the device could
        // not be opened or an exception was thrown before line 34.
        _systemStatus = Systemcase.NotReady;
        // Stored in a field so the helpers called from here and the rest of this method work on
        // the same request; every later read in this method goes through _userInfo rather than the
        // parameter.
        _userInfo = userInfo;
        // Holds only the results of CloseDeviceAsync; each one is appended to the log as soon as
        // it is returned.
        ReturnedSaveFuncInfo returningData;
        // Reassigned before every device call; only its value is used to make the call, while the
        // whole result is appended to the log.
        ReturnedSaveFuncInfoWithValue<DeviceConnection> returningConnection;
        // Nothing is written unless the open succeeds. In that case the close at the end is also
        // skipped, because it sits inside this same branch.
        ReturnedSaveFuncInfoWithValue<bool> returningValues = await OpenDeviceAsync(); returnedInfo.AddReturnedValue(returningValues);

        if (returningValues.value)
        {
          // NoData is the status when the device opened but no write reported success. Each later
          // success overwrites it, and a failed write never resets it.
          deviceOpened = true;
          _systemStatus = Systemcase.NoData;
          // An Id of zero or below means "create new". Any positive Id is treated as an existing
          // user to edit.
          if (_userInfo.Id > 0)
          {
            // Editing requires the user to be present on the device. Otherwise the status becomes
            // UserNotExist and nothing is written.
            returningValues = await UserCheckAsync(_userInfo.Id); returnedInfo.AddReturnedValue(returningValues);

            // The open result in returningValues has been replaced by the existence check for Id,
            // so from here on returningValues.value means "the user exists", not "the device
            // opened".
            if (returningValues.value)
            {
              // ChangeId, DeleteUser and the field update are exclusive, in that priority order. A
              // request with both ChangeId and DeleteUser only changes the ID.
              if (_userInfo.ChangeId)
              {
                // The target ID must be free. If a user already holds NewId, nothing is moved and
                // the status becomes UserExist.
                returningValues = await UserCheckAsync(_userInfo.NewId); returnedInfo.AddReturnedValue(returningValues);

                // For example, moving Id 15 to NewId 40 goes ahead only when UserCheckAsync(40)
                // reports no user; each of the twelve enrollment types is then read from 15 and,
                // if present, written under 40.
                if (!returningValues.value)
                {
                  // Moves enrollment types 0 through 11 one at a time: the ten fingers, the
                  // password and the card, matching the layout used in the create branch below.
                  // Each type is read from the old ID and written under the new one.
                  for (int enrollType = 0; enrollType < 12; enrollType++)
                  {
                    // A fresh User for each type keeps exactly one Enroll in the list, which is
                    // why index 0 is used at line 69.
                    _currentUser = new User()
                    {
                      DIN = (ulong)_userInfo.Id
                    };
                    // Only DIN and EnrollType are filled in before the read; no template, password
                    // or card is set here, so whatever is written later comes from what
                    // GetProperty leaves in _currentUser.
                    Enroll newEnroll = new Enroll()
                    {
                      DIN = (ulong)_userInfo.Id,
                      EnrollType = (EnrollType)enrollType,
                      Fingerprint = null
                    };
                    _currentUser.Enrolls.Add(newEnroll);
                    // _extraData is passed by ref to the read, so it is cleared for each type to
                    // keep one type's output from reaching the next read.
                    _extraData = null;
                    // A connection is fetched again for every device call, and each fetch is added
                    // to the log.
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    // Only the value of the fetch result is used here; its status is kept in the
                    // log alone.
                    DeviceConnection deviceConnection = returningConnection.value;
                    // The read must come before the removal at line 67. Once the old entry is gone
                    // there is nothing left to copy. Types the user does not have fail the read
                    // and are skipped without changing anything.
                    if (deviceConnection.GetProperty(UserProperty.Enroll, null,
                        ref _currentUser, ref _extraData))
                    {
                      // Removes this type from the old ID. SetProperty is passed false here and
                      // true at line 70, and the same pairing is used throughout: false clears and
                      // true writes.
                      deviceConnection.SetProperty(UserProperty.Enroll, false, _currentUser, null);
                      // Both the user and its single enroll are renumbered before the write back,
                      // so the data read from the old ID is stored under NewId.
                      _currentUser.DIN = (ulong)_userInfo.NewId;
                      _currentUser.Enrolls[0].DIN = (ulong)_userInfo.NewId;
                      // One type moved successfully is enough to report DataEdited, even if other
                      // types failed to move. A rejected write puts the entry back under the old ID.
                      if (deviceConnection.SetProperty(UserProperty.Enroll, true, _currentUser, null))
                        _systemStatus = Systemcase.DataEdited;
                      else
                      {
                        // Both DINs must be set back because the renumbered object is the one
                        // written again. The restoring write's result is not checked and does not
                        // change _systemStatus.
                        _currentUser.DIN = (ulong)_userInfo.Id;
                        _currentUser.Enrolls[0].DIN = (ulong)_userInfo.Id;
                        deviceConnection.SetProperty(UserProperty.Enroll, true, _currentUser, null);
                      }
                    }
                  }
                }
                else
                  _systemStatus = Systemcase.UserExist;
              }
              else if (_userInfo.DeleteUser)
              {
                // A deletion uses a single enroll of type All with false, which covers every
                // enrollment of the user in one call.
                _currentUser = new User()
                {
                  DIN = (ulong)_userInfo.Id
                };
                // Type All with only DIN set is the whole request; no name, privilege or template
                // is put on this User before the delete call.
                Enroll newEnroll = new Enroll()
                {
                  DIN = (ulong)_userInfo.Id,
                  EnrollType = EnrollType.All,
                  Fingerprint = null
                };
                _currentUser.Enrolls.Add(newEnroll);
                _extraProperty = false;
                _extraData = null;
                returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                DeviceConnection deviceConnection = returningConnection.value;
                // A refused delete leaves the status at NoData, so the caller can tell a delete
                // the device rejected (NoData) from a user that was not found (UserNotExist).
                if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                  _systemStatus = Systemcase.DataEdited;
              }
              else
              {
                // Each of the ten finger blocks below follows the same rule. A finger is touched
                // only when its Check flag is set. A null template clears that finger, and a
                // non-null template overwrites it. Unchecked fingers are left as they are on the
                // device.
                if (_userInfo.Finger1Check)
                {
                  // The user is rebuilt from scratch for each finger so that only this one
                  // finger's enroll is sent.
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  // Only User, Manager and SuperManeger are mapped. Any other value falls back to
                  // NormalUser, and the same mapping is repeated in every block below.
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  // DIN is copied from _currentUser.DIN, so the enroll and its owning User always
                  // carry the same number.
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger1,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger1),
                  };
                  // _extraData and _extraProperty are fields shared by all blocks, so they are
                  // reset here before each call instead of carrying over the previous block's
                  // values.
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  // _extraProperty starts as null so the read below is made with a null flag; it
                  // becomes false only after the read shows the entry exists.
                  _extraProperty = null;
                  // A null result from GetByteOffFingerprint means there is no template to store,
                  // so the finger is removed.
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    // The entry is read first and then removed at line 143. If the finger is not
                    // on the device, the read fails and no removal is attempted.
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      // _currentUser is passed by ref to the read, so the clearing call sends
                      // whatever object the read leaves there, while _extraData is reset before
                      // that call.
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                      // True writes the supplied template, replacing whatever this finger slot
                      // held.
                      _extraProperty = true;
                    // _extraData was already cleared earlier in this block; it is cleared again so
                    // this write sends null as its last argument.
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    // The status is set from this call alone; a rejected template write leaves
                    // whatever status earlier steps set, NoData if none succeeded.
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }
                }
                // Runs whatever Finger1's outcome: each block builds a new User and resets the
                // shared fields, so a failed Finger1 write does not stop Finger2 from being sent.
                if (_userInfo.Finger2Check)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger2,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger2),
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  // Reset again because the Finger1 block may have left _extraProperty as true or
                  // false.
                  _extraProperty = null;
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    // This null-flag read decides whether a clear is sent at all; a finger 2 that
                    // was never enrolled causes no clearing write and no status change.
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                    _extraProperty = true;
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }
                }
                // For example, with Finger3Check true and a Finger3 template present, the log
                // gains one connection fetch and the device gets one write with true; with
                // Finger3Check false, nothing is logged for this finger.
                if (_userInfo.Finger3Check)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger3,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger3),
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  _extraProperty = null;
                  // Finger3 goes through GetByteOffFingerprint once in this block; the result
                  // stays on the enroll and only its null test picks the path.
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                    _extraProperty = true;
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }
                }
                // When Finger4 has no template, one connection is fetched and used for up to two
                // device calls, the read and then the clear.
                if (_userInfo.Finger4Check)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger4,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger4),
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  _extraProperty = null;
                  // The clear path for Finger4 starts here; the write path below never reads from
                  // the device first.
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                    _extraProperty = true;
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }
                }
                // The status is one field shared by all ten blocks, so with Finger5 failing and
                // Finger6 succeeding the final status is still DataEdited; there is no result per
                // finger.
                if (_userInfo.Finger5Check)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger5,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger5),
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  _extraProperty = null;
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                    _extraProperty = true;
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                      DeviceConnection deviceConnection = returningConnection.value;
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }

                }
                // The blocks run in order from Finger1 to Finger10, and that is the order in which
                // the device receives the finger writes.
                if (_userInfo.Finger6Check)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger6,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger6),
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  _extraProperty = null;
                  // A null Finger6 template after conversion is treated the same as an empty
                  // request: the finger is cleared if the device holds it.
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                    _extraProperty = true;
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }
                }
                // Finger7 uses EnrollType.Finger7 with the Finger7 template; any mistake in
                // pairing a type with a template here would write one finger's data into another
                // finger's slot.
                if (_userInfo.Finger7Check)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger7,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger7),
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  _extraProperty = null;
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                    _extraProperty = true;
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }
                }
                // If all ten Check flags are false, no finger call is made and the edit goes
                // straight on to the name write.
                if (_userInfo.Finger8Check)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger8,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger8),
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  _extraProperty = null;
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                    _extraProperty = true;
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }
                }
                // As in every other block, the User sent for a Finger9 write carries the request's
                // name and the mapped privilege.
                if (_userInfo.Finger9Check)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger9,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger9),
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  _extraProperty = null;
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                    _extraProperty = true;
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }
                }
                // Last finger block; after it the name write runs without any flag, so an edit
                // that only touches fingers also rewrites the name.
                if (_userInfo.Finger10Check)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Finger10,
                    Fingerprint = GetByteOffFingerprint(_userInfo.Finger10),
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraData = null;
                  _extraProperty = null;
                  // For example, Finger10Check true with no Finger10 template and no finger 10 on
                  // the device produces one connection fetch, one failed read and no write.
                  if (newEnroll.Fingerprint == null)
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    if (deviceConnection.GetProperty(UserProperty.Enroll, _extraProperty,
                        ref _currentUser, ref _extraData))
                    {
                      _extraData = null;
                      _extraProperty = false;
                      if (deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                        _systemStatus = Systemcase.DataEdited;
                    }
                  }
                  else
                  {
                    _extraProperty = true;
                    _extraData = null;
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnection = returningConnection.value;
                    bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    if (statusResult)
                      _systemStatus = Systemcase.DataEdited;
                  }
                }
                // The name is written on every plain edit, whatever the Check flags are. An empty
                // UserName is therefore sent as well.
                _currentUser = new User()
                {
                  DIN = (ulong)_userInfo.Id,
                  UserName = _userInfo.UserName
                };
                UserPrivilege userPrivilegeResult2 = _userInfo.Privilege;
                switch (userPrivilegeResult2)
                {
                  case UserPrivilege.User:
                    _currentUser.Privilege = ePrivilege.NormalUser;
                    break;
                  case UserPrivilege.Manager:
                    _currentUser.Privilege = ePrivilege.Manager;
                    break;
                  case UserPrivilege.SuperManeger:
                    _currentUser.Privilege = ePrivilege.SuperManager;
                    break;
                  default:
                    _currentUser.Privilege = ePrivilege.NormalUser;
                    break;
                }
                // The name write carries a single All enroll, the same shape the delete uses, with
                // DIN matching the User.
                Enroll newEnroll2 = new Enroll()
                {
                  DIN = _currentUser.DIN,
                  EnrollType = EnrollType.All,
                  Fingerprint = null
                };
                _currentUser.Enrolls.Add(newEnroll2);
                // _extraProperty is reset here but not passed; the name call takes the literal
                // false and null instead.
                _extraProperty = null;
                returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);
                DeviceConnection deviceConnection2 = returningConnection.value;
                // SetProperty is called with UserName and false. Its result is the only
                // name-related value that sets DataEdited.
                if (deviceConnection2.SetProperty(UserProperty.UserName, false, _currentUser, null))
                  _systemStatus = Systemcase.DataEdited;
                // Privilege was already put on every User object above, but it is only written to
                // the device by this explicit call when PrivilegeCheck is set.
                if (_userInfo.PrivilegeCheck)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  Enroll newEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.All,
                    Fingerprint = null
                  };
                  _currentUser.Enrolls.Add(newEnroll);
                  _extraProperty = null;
                  returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);
                  DeviceConnection deviceConnection = returningConnection.value;
                  // Privilege is sent with a null flag, unlike the enroll writes that pass true or
                  // false; a success here alone is enough to set DataEdited.
                  if (deviceConnection.SetProperty(UserProperty.Privilege, null, _currentUser, null))
                    _systemStatus = Systemcase.DataEdited;
                }
                // The result of the password write is stored but never checked, so it does not
                // affect _systemStatus.
                if (_userInfo.PasswordCheck)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  // The enroll carries the password text in both cases; the flag worked out below
                  // decides whether the device stores it or removes the stored one.
                  Enroll newPasswordEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.Password,
                    Password = _userInfo.Password,
                    Fingerprint = null,
                  };
                  _currentUser.Enrolls.Add(newPasswordEnroll);
                  // An empty or null password makes the flag false, which clears the stored
                  // password instead of writing an empty one.
                  _extraProperty = !string.IsNullOrEmpty(_userInfo.Password);
                  _extraData = null;
                  returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);
                  DeviceConnection deviceConnection = returningConnection.value;
                  bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);
                }
                // The card follows the same pattern as the password. An empty CardId clears the
                // card, and the call's result does not affect the status.
                if (_userInfo.CardIdCheck)
                {
                  _currentUser = new User()
                  {
                    DIN = (ulong)_userInfo.Id,
                    UserName = _userInfo.UserName
                  };
                  UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                  switch (userPrivilegeResult)
                  {
                    case UserPrivilege.User:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                    case UserPrivilege.Manager:
                      _currentUser.Privilege = ePrivilege.Manager;
                      break;
                    case UserPrivilege.SuperManeger:
                      _currentUser.Privilege = ePrivilege.SuperManager;
                      break;
                    default:
                      _currentUser.Privilege = ePrivilege.NormalUser;
                      break;
                  }
                  // CardID is put on the enroll even when empty; the flag below turns an empty
                  // value into a clear rather than a write.
                  Enroll newCardEnroll = new Enroll()
                  {
                    DIN = _currentUser.DIN,
                    EnrollType = EnrollType.CardId,
                    CardID = _userInfo.CardId,
                    Fingerprint = null,
                  };
                  _currentUser.Enrolls.Add(newCardEnroll);
                  // For example, a CardId of "" sends false, which clears the card, while any
                  // non-empty value sends true, which writes it.
                  _extraProperty = !string.IsNullOrEmpty(_userInfo.CardId);
                  _extraData = null;
                  returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);
                  DeviceConnection deviceConnection = returningConnection.value;
                  bool statusResult = deviceConnection.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);
                }
              }
            }
            else
              _systemStatus = Systemcase.UserNotExist;
          }
          else
          {
            // The create path starts again from NoData. Only a successful enroll write below
            // raises the status to UserAdded.
            _systemStatus = Systemcase.NoData;
            // newId takes Item2 below even when no free ID was found, but it is applied to
            // _userInfo.Id only when Item1 is true.
            long newId = 0;
            // Item1 tells whether a free ID was found and Item2 is that ID. When Item1 is false,
            // the device is reported as SpaceIsFull and nothing is written.
            ReturnedSaveFuncInfoWithValue<Tuple<bool, ulong>> returnedID = await NewUserIdAsync(); returnedInfo.AddReturnedValue(returnedID);
            // Item1 is the only test for a free slot; Item2 is not checked for zero or any other
            // value before it is used as the new DIN.
            bool statusResultEmptyId = returnedID.value.Item1;
            // Item2 is a ulong cast to long. Values above long.MaxValue would turn negative, and
            // the cast back to ulong at each DIN restores the original bits.
            newId = (long)returnedID.value.Item2;
            if (statusResultEmptyId)
            {
              // Writing the new ID back into the shared _userInfo means every DIN built below uses
              // it, and the caller also sees the assigned ID.
              _userInfo.Id = newId;
               // The connection is closed and reopened after the ID lookup, with a 300 ms pause
               // between. All of the writes below go through the reopened session. The result of
               // the reopen is logged but not checked.
               returningData = await CloseDeviceAsync(); returnedInfo.AddReturnedValue(returningData);
              await Task.Delay(300);
               // deviceOpened is not changed by this close and reopen, so it stays true across the
               // gap, and an exception thrown after this point still leads the catch to call
               // CloseDeviceAsync.
               returningValues = await OpenDeviceAsync(); returnedInfo.AddReturnedValue(returningValues);

              // Relies on the numeric order of EnrollType: values 0 to 9 are the ten fingers, 10
              // is the password and 11 is the card. For example, a loop value of 4 becomes
              // EnrollType 4, which receives Finger5.
              for (int enrollTypeFromFirstEnroll = 0; enrollTypeFromFirstEnroll < 12; enrollTypeFromFirstEnroll++)
              {
                // Built fresh for each of the twelve types, with name and privilege set exactly as
                // in the edit path.
                _currentUser = new User()
                {
                  DIN = (ulong)_userInfo.Id,
                  UserName = _userInfo.UserName
                };
                UserPrivilege userPrivilegeResult = _userInfo.Privilege;
                switch (userPrivilegeResult)
                {
                  case UserPrivilege.User:
                    _currentUser.Privilege = ePrivilege.NormalUser;
                    break;
                  case UserPrivilege.Manager:
                    _currentUser.Privilege = ePrivilege.Manager;
                    break;
                  case UserPrivilege.SuperManeger:
                    _currentUser.Privilege = ePrivilege.SuperManager;
                    break;
                  default:
                    _currentUser.Privilege = ePrivilege.NormalUser;
                    break;
                }
                // EnrollType comes from the loop counter; Fingerprint, Password or CardID is
                // filled in by the branch below that matches the counter.
                Enroll newEnroll = new Enroll()
                {
                  DIN = _currentUser.DIN,
                  EnrollType = (EnrollType)enrollTypeFromFirstEnroll,
                };
                // Fingers without a template are skipped entirely, so a new user is never sent an
                // empty finger.
                if (enrollTypeFromFirstEnroll < 10)
                {
                  // Cases 0 to 9 cover every counter value allowed by the test above, so the
                  // default case is never reached.
                  switch (enrollTypeFromFirstEnroll)
                  {
                    case 0:

                      // GetByteOffFingerprint is called twice per finger, once to test for null
                      // and once to assign, so it runs twice for every stored template.
                      if (GetByteOffFingerprint(_userInfo.Finger1) != null)
                      {
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger1);
                        // The enroll is added to the User only once the template is known to
                        // exist, so a skipped finger leaves the User empty and makes no device
                        // call or log entry.
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF1 = returningConnection.value;
                        // The first finger write that succeeds sets UserAdded; a later failed
                        // write does not lower it.
                        if (deviceConnectionF1.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData))
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    case 1:

                      if (GetByteOffFingerprint(_userInfo.Finger2) != null)
                      {
                        // Counter 1 gives EnrollType 1 and the Finger2 template, following the
                        // same pairing as case 0.
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger2);
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF2 = returningConnection.value;
                        bool statusResult = deviceConnectionF2.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                        // As with every finger, a success here sets UserAdded even if the Finger1
                        // write failed.
                        if (statusResult)
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    case 2:

                      if (GetByteOffFingerprint(_userInfo.Finger3) != null)
                      {
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger3);
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF3 = returningConnection.value;
                        bool statusResult = deviceConnectionF3.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                        if (statusResult)
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    case 3:

                      if (GetByteOffFingerprint(_userInfo.Finger4) != null)
                      {
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger4);
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF4 = returningConnection.value;
                        bool statusResult = deviceConnectionF4.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                        if (statusResult)
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    case 4:

                      if (GetByteOffFingerprint(_userInfo.Finger5) != null)
                      {
                        // Counter 4 gives EnrollType 4, which takes Finger5; the template is
                        // fetched a second time here for the assignment.
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger5);
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF5 = returningConnection.value;
                        bool statusResult = deviceConnectionF5.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                        if (statusResult)
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    case 5:

                      if (GetByteOffFingerprint(_userInfo.Finger6) != null)
                      {
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger6);
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF6 = returningConnection.value;
                        bool statusResult = deviceConnectionF6.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                        if (statusResult)
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    case 6:

                      if (GetByteOffFingerprint(_userInfo.Finger7) != null)
                      {
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger7);
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF7 = returningConnection.value;
                        bool statusResult = deviceConnectionF7.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                        if (statusResult)
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    case 7:

                      if (GetByteOffFingerprint(_userInfo.Finger8) != null)
                      {
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger8);
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF8 = returningConnection.value;
                        bool statusResult = deviceConnectionF8.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                        if (statusResult)
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    case 8:

                      if (GetByteOffFingerprint(_userInfo.Finger9) != null)
                      {
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger9);
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF9 = returningConnection.value;
                        bool statusResult = deviceConnectionF9.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                        if (statusResult)
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    case 9:

                      if (GetByteOffFingerprint(_userInfo.Finger10) != null)
                      {
                        // Counter 9, the last finger, gives EnrollType 9 with the Finger10
                        // template.
                        newEnroll.Fingerprint = GetByteOffFingerprint(_userInfo.Finger10);
                        _currentUser.Enrolls.Add(newEnroll);
                        _extraProperty = true;
                        _extraData = null;
                        returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                        DeviceConnection deviceConnectionF10 = returningConnection.value;
                        bool statusResult = deviceConnectionF10.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                        if (statusResult)
                          _systemStatus = Systemcase.UserAdded;
                      }
                      break;
                    default:
                      break;
                  }
                }
                else if (enrollTypeFromFirstEnroll == 10)
                {
                  // A new user always receives a password. An empty one is replaced by "0", and
                  // this also changes _userInfo.Password as the caller sees it.
                  if (string.IsNullOrEmpty(_userInfo.Password))
                    _userInfo.Password = "0";
                  newEnroll.Password = _userInfo.Password;
                  newEnroll.Fingerprint = null;
                  _currentUser.Enrolls.Add(newEnroll);
                  // Always true here, unlike the edit path, because the password can no longer be
                  // empty at this point.
                  _extraProperty = true;
                  _extraData = null;
                  returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                  DeviceConnection deviceConnectionP = returningConnection.value;
                  bool statusResult = deviceConnectionP.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                  // A password write alone can set UserAdded, so a new user with no fingers and no
                  // card still gets that status when this write succeeds.
                  if (statusResult)
                    _systemStatus = Systemcase.UserAdded;
                }
                else
                {
                  // The card enroll is built in every case, but it is only sent when CardId is not
                  // empty.
                  newEnroll.CardID = _userInfo.CardId;
                  newEnroll.Fingerprint = null;
                  _currentUser.Enrolls.Add(newEnroll);
                  // _extraProperty is set before the CardId test; when CardId is empty no call is
                  // made and these values go unused.
                  _extraProperty = true;
                  _extraData = null;
                  if (!string.IsNullOrEmpty(_userInfo.CardId))
                  {
                    returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);

                    DeviceConnection deviceConnectionC = returningConnection.value;
                    bool statusResult = deviceConnectionC.SetProperty(UserProperty.Enroll, _extraProperty, _currentUser, _extraData);

                    // For example, a request with no fingers, the default password and CardId ""
                    // sets UserAdded only from the password write, because this card write is
                    // skipped.
                    if (statusResult)
                      _systemStatus = Systemcase.UserAdded;
                  }
                }
              }
              // The name is written after the enrollments, so it applies to the user created by
              // those writes. Its result is stored but does not change the status.
              _currentUser = new User()
              {
                DIN = (ulong)_userInfo.Id,
                UserName = _userInfo.UserName
              };
              UserPrivilege userPrivilegeResult2 = _userInfo.Privilege;
              switch (userPrivilegeResult2)
              {
                case UserPrivilege.User:
                  _currentUser.Privilege = ePrivilege.NormalUser;
                  break;
                case UserPrivilege.Manager:
                  _currentUser.Privilege = ePrivilege.Manager;
                  break;
                case UserPrivilege.SuperManeger:
                  _currentUser.Privilege = ePrivilege.SuperManager;
                  break;
                default:
                  _currentUser.Privilege = ePrivilege.NormalUser;
                  break;
              }
              // The name write is given the same single All enroll as in the edit path.
              Enroll newEnroll2 = new Enroll()
              {
                DIN = _currentUser.DIN,
                EnrollType = EnrollType.All,
                Fingerprint = null
              };
              _currentUser.Enrolls.Add(newEnroll2);
              _extraProperty = null;
              returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);
              DeviceConnection deviceConnection2 = returningConnection.value;
              // Runs whether or not any enrollment write succeeded, so the name is sent even when
              // every enroll write was rejected.
              bool statusResultUserName = deviceConnection2.SetProperty(UserProperty.UserName, false, _currentUser, null);
              // Privilege is always written for a new user, because the create path has no
              // PrivilegeCheck gate. Its result is not checked.
              _currentUser = new User()
              {
                DIN = (ulong)_userInfo.Id,
                UserName = _userInfo.UserName
              };
              UserPrivilege userPrivilegeResult3 = _userInfo.Privilege;
              switch (userPrivilegeResult3)
              {
                case UserPrivilege.User:
                  _currentUser.Privilege = ePrivilege.NormalUser;
                  break;
                case UserPrivilege.Manager:
                  _currentUser.Privilege = ePrivilege.Manager;
                  break;
                case UserPrivilege.SuperManeger:
                  _currentUser.Privilege = ePrivilege.SuperManager;
                  break;
                default:
                  _currentUser.Privilege = ePrivilege.NormalUser;
                  break;
              }
              // Same User shape as the name write, rebuilt so the privilege call does not reuse
              // the object the name call received.
              Enroll newEnroll3 = new Enroll()
              {
                DIN = _currentUser.DIN,
                EnrollType = EnrollType.All,
                Fingerprint = null
              };
              _currentUser.Enrolls.Add(newEnroll3);
              _extraProperty = null;
              returningConnection = await GetRaltenixDeviceConnection(); returnedInfo.AddReturnedValue(returningConnection);
              DeviceConnection deviceConnection3 = returningConnection.value;
              // Privilege is sent with a null flag, as in the edit path; neither this result nor
              // the name result changes _systemStatus, which depends only on the enrollment
              // writes.
              bool statusResultPrivilege = deviceConnection3.SetProperty(UserProperty.Privilege, null, _currentUser, null);
            }
            else
            {
              // SpaceIsFull is used whenever NewUserIdAsync reports that no free ID was found.
              _systemStatus = Systemcase.SpaceIsFull;
            }
          }
          // The device is closed here when the open succeeded and no exception occurred. After
          // an exception, the close is done in the catch below.
          returningData = await CloseDeviceAsync(); returnedInfo.AddReturnedValue(returningData);
          // Cleared only after the close returns; if CloseDeviceAsync throws, deviceOpened is
          // still true and the catch tries to close once more.
          deviceOpened = false;
        }
      }
      catch (Exception err)
      {
        // Any exception is logged and swallowed. The caller still receives returnedInfo holding
        // every step logged before the failure.
        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(err);
        // An exception raised by this second close is not caught here and leaves the method
        // instead of returning returnedInfo.
        if (deviceOpened)
          returnedInfo.AddReturnedValue(await CloseDeviceAsync());
      }
      // The returned object carries the call log only. The caller must read _systemStatus to learn
      // whether anything was written.
      return returnedInfo;
    }
  }
}
